/*
 * Main comparison window as a Windows Forms form, holding the state that a word-by-word document
 * comparison, its PDF, Excel and web-browser viewers, the mail feature and the ignore preferences
 * share across the class. The constructor builds the designer controls, resets the list box and
 * keeps the summary label's starting text. Dispose shuts things down in a set order: it clears the
 * list box and any Excel marking, releases both PDF wrappers, kills Acrobat when it reports no
 * open documents, and reads both browser locations. Only after base disposal does it hand those
 * locations to DeleteFiles.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Word=Microsoft.Office.Interop.Word;
using Excel=Microsoft.Office.Interop.Excel;
using System.Threading;
using DotNetRemoting;
using Microsoft.Win32;
using SHDocVw;
using mshtml;
using Teltelor.CompareDocs;

using System.Net.Sockets;
using CompareDocs_PDF.MailClient;
using CompareDocs_PDF;
using CryptoDll;

namespace CompareDocs_PDF
{
	public partial class CompareDocsMain : System.Windows.Forms.Form
	{
		public CompareDocsMain()
		{
			// Must run first, because ImLb_reset and the read of lblSummaryReport below use
			// controls that exist only after InitializeComponent has created them.
			InitializeComponent();
			ImLb_reset ();
			// Keeps the label text that the designer set, before any comparison changes it.
			sSummary=this.lblSummaryReport.Text;
		}

        #region Private Data Members
        
        /// <summary>
        /// Two-dimensional counter array that is not allocated here, so it stays null until other
        /// code assigns it.
        /// </summary>
        private int[,] iSymbolCount;
        private System.Text.StringBuilder sProcessedFileText;
        private Hashtable htMismatchIndex;
        private IHTMLDocument2 htmlMain;
        private string sSummary;
        private ArrayList aIndex;
        /// <summary>
        /// The only data field created at construction; the other collections here start out null.
        /// </summary>
        private DataTable dtMisMatch=new DataTable(); 
        public bool bDocument=false;
        private bool bStatus=false;
        private double PrevPer=0;
        private int mismatchNo=0;
        private int PageNo =0;
        public  bool SRFile =false;
        /// <summary>
        /// aColorIndex, aArgbColor and aHex are parallel arrays that each hold three entries.
        /// </summary>
        public int[] aColorIndex = new int[3];
        public int[] aArgbColor = new int[3];
        public string[] aHex = new string[3];
        #endregion

        #region segment zero productcategoryname and product id change for optimisation
        public string ProdCategory ="";
        public string ProdSrNo="";
        #endregion

        #region segment 1  Change copy right // 24/feb/05
        private CryptoManager crm = new CryptoManager();
        public string MainFormTitle ="No Files Loaded - CompareDocs-PDF v1.10.1";
        #endregion 

        #region Definition
        private General GNO = new General();
        public string[] ProcessedFilePath;
        private System.Data.DataRow[] drCol;
        private MainMenu mnuMain;
        protected internal MenuItem mnuFile;
        private MenuItem mnuView;
        private MenuItem mnuTools;
        private MenuItem mnuAbout;
        private MenuItem mnuCompareData;
        private MenuItem mnuStatusbar;
        private MenuItem mnuOpen;
        private MenuItem mnuSep1;
        private MenuItem mnuExit;
        public ToolBar tbrMain;
        private StatusBar sbrMain;
        private ToolBarButton tbrbtnOpen;
        private ImageList imglstMain;
        public RichTextBox rtbPFile2;
        private IContainer components;
        public DotNetListBox ImLb;
        /// <summary>
        /// A single space, so by default words are split on spaces.
        /// </summary>
        private char cDelim=' ';
        /// <summary>
        /// SearchUpToWord (10) and NoofWdChk (6) are fixed at these values unless other code
        /// changes them.
        /// </summary>
        private int SearchUpToWord=10;  
        private int NoofWdChk=6;
        private int iClientFileWordCounter=0;
        private int iProcessedFileWordCounter=0;
        /// <summary>
        /// Scratch array with a fixed length of seven entries.
        /// </summary>
        private int[] iArrTmp=new int[7];  
        public string orgText;
        public string ProText;
        public string orgTextWithBellChar;
        public string prevTextWithBellChar;
        private string sProcessText;
        private int LenOfProcessFile=0;
        private Stop StWd;
        /// <summary>
        /// Five strings, one of which (" - ") includes surrounding spaces and so matches only a
        /// spaced dash.
        /// </summary>
        public string[] SPChar = new string[]{"$","%","/"," - ",")"}; 
        private System.Collections.ArrayList FilePointer = new System.Collections.ArrayList() ;
        /// <summary>
        /// Word documents start as null, so code that uses them must check for null first.
        /// </summary>
        public Word.Document NewWddoc = null ;
        /// <summary>
        /// Status bar panels are created when the field is set, not in InitializeComponent, so they
        /// exist before the designer code runs.
        /// </summary>
        public System.Windows.Forms.StatusBarPanel firstPart = new System.Windows.Forms.StatusBarPanel();
        public System.Windows.Forms.StatusBarPanel secondPart = new System.Windows.Forms.StatusBarPanel();
        public System.Windows.Forms.StatusBarPanel panCaps= new System.Windows.Forms.StatusBarPanel();
        public System.Windows.Forms.StatusBarPanel panMessage=new System.Windows.Forms.StatusBarPanel();
        private System.Windows.Forms.StatusBarPanel panNum= new System.Windows.Forms.StatusBarPanel();
        public Word.Document NewBrowseDoc = null ;
        public Word.Document Dummy = null ;
        public System.DateTime dtNow;
        public MarkDocuments.Marker oMarker1;
        public PDFApp oPDFApp ;
        public PDFApp oPDFAppForProcess;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Splitter splitter2;
        public System.Windows.Forms.GroupBox groupbox_mod;
        public System.Windows.Forms.GroupBox groupbox_org;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.MenuItem mnuPrint;
        private System.Windows.Forms.MenuItem mnuInfo;
        private MenuItem mnuToolbar;
        private MenuItem menuItem2;
        public AxSHDocVw.AxWebBrowser browProcessed;
        public System.Windows.Forms.GroupBox groupBox_summary;
        private ToolBarButton tbrbtnCompareData;
        private ToolBarButton tbrbtnSummaryReport;
        private ToolBarButton tbrbtnToggle;
        private ToolBarButton tbrbtnPrint;
        private ToolBarButton tbrbtnInfo;
        private MbKeyState.keyState keyStateCaps;
        private MbKeyState.keyState keyStateNum;
        public Label lblprocessedFile;
        public Label lblSummaryReport;
        public string sProcessedLabel;
        public string sClientLabel;
        public MenuItem mnuSummaryReport;
        private System.Windows.Forms.MenuItem mnuSplitter;
        public  string sGuid;
        public System.Windows.Forms.RichTextBox richTextBox1;
        
        public EmbedExcel oEmbedExcel ;
        EmbedExcel oEmbedExcelOfProcess ;
		private int iDelimiterPosition=0;
		private int iCounterCase=0;

		private int ImageIndex=0;
		private int CmpStrMatch=0;
		private string TextToMark_process;
        #endregion 
    
		#region SegmentThree  ///For test of Loaded Pdf in Readonly Mode
		public string sLoadedPdfFileName;
		#endregion
		#region SegmentEight preferences variables declaration
		private string sPreferenceName;
		private System.Collections.ArrayList aPreference;
		private System.Windows.Forms.MenuItem mnuTop;
		private System.Windows.Forms.MenuItem mnuBottom;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem mnuPageUp;
		private System.Windows.Forms.MenuItem mnuPageDown;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem mnuScrollUp;
		private System.Windows.Forms.MenuItem mnuScrollDown;
		private System.Windows.Forms.MenuItem mnuLeftEdge;
		private System.Windows.Forms.MenuItem mnuRightEdge;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem mnuPageLeft;
		private System.Windows.Forms.MenuItem mnuPageRight;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem mnuScrollLeft;
		private System.Windows.Forms.MenuItem mnuScrollRight;
		public AxSHDocVw.AxWebBrowser axWebBrowser2;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.MenuItem mnuOption;
		private System.Windows.Forms.MenuItem menuItem5;
		public System.Windows.Forms.MenuItem mnuMail;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem mnuPrintSR;
		private System.Windows.Forms.ToolBarButton tbrbtnPrintSR;
		private System.Windows.Forms.ToolBarButton tbrbtnSep2;
		private System.Windows.Forms.ToolBarButton tbrbtnMail;
		private System.Windows.Forms.ToolBarButton tbrbtnSep4;
		private System.Windows.Forms.ToolBarButton tbrbtnFilterSource;
		private System.Windows.Forms.ToolBarButton tbrbtnFilterProcess;
		private System.Windows.Forms.ToolBarButton tbrbtnFilterMismatch;
		private System.Windows.Forms.ToolBarButton tbrbtnRefresh;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem mnuFind;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem mnuFilterSource;
		private System.Windows.Forms.MenuItem mnuFilterProcessed;
		private System.Windows.Forms.MenuItem mnuDataMismatch;
		private System.Windows.Forms.MenuItem mnuAllMismatch;
		private System.Windows.Forms.MenuItem mnuSave;
		private System.Windows.Forms.ToolBarButton tbrbtnSep5;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.ComboBox cboZoom;
		private System.Windows.Forms.Timer timer1;
		public System.Windows.Forms.Label lblClient;
		private System.Windows.Forms.Timer timer2;
		public System.Windows.Forms.Panel panel4;
		public System.Windows.Forms.Panel panel_process;
		private System.Windows.Forms.MenuItem mnuEdit;
		#endregion
		#region private memebers for "EMail" funcionality(Taken from SmartMail)
		private string sSignature;
		private string sFrom;
		private string sAcctname;
		private string sMailServer;
		private string sMailPwd;
		private bool bBcc;
		#endregion
		#region private members for check in  color-by-word?
		private bool bIgnoreCase;
		private string sTextToSkip;
		private bool bSkip;
		private bool bCompareWithWord;
		private bool bCompareWithASCII;
		private bool bCompareWithPDF;
		private bool bCompareWithHTML;
		#endregion
		#region private members for html migration
		private System.Collections.ArrayList aHTMLTags;
		#endregion
		#region private members for "IgnoreSymbols"
		private bool bIgnoreSymbols;
		private string[,] sSymbol;
		#endregion
		#region private members for "IgnoreBullets"
		private bool bIgnoreBullet;
		private System.Collections.ArrayList aWordBullet;
		private System.Collections.ArrayList aHTMLBullet;
		private System.Collections.ArrayList aASCIIBullet;
		#endregion
		#region private members for "IgnorePageNumbers"
		private bool bIgnorePageNumberFooter;
		private bool bIgnorePageNumberHeader;
		#endregion
		#region private members for "IgnoreHyphens"
		private int iIgnoreNoOfDashes;
		private bool bIgnoreEmDash;
		#endregion
		#region private members for "IgnoreUnderlineandDotLeaders"
		private int iIgnoreNoOfUnderScore;
		private int iIgnoreNoOfDotLeader;
		#endregion
		#region private members for "DoubleLineDividers"
		private int iIgnoreNoOfEquals;
		#endregion
		#region Functions
		/// <summary>
		/// Looks up processes by the name "Acrobat" and kills only the first one in the returned
		/// array, even if there are more. It does nothing when there are none, and any exception,
		/// such as access denied or the process already gone, is swallowed.
		/// </summary>
		public void KillProcess()
		{
			try
			{
				System.Diagnostics.Process[]  myProc = System.Diagnostics.Process.GetProcessesByName("Acrobat");
				if(myProc.Length>0)
				{
					myProc[0].Kill();
				}
			}
			catch
			{}
		}

		/// <summary>
		/// Gets a late-bound Acrobat automation object through CreateObject with the "AcroExch.App"
		/// ProgID and asks how many AV documents it has open. If Acrobat can't be created or
		/// queried, the exception is swallowed and the method returns 0.
		/// </summary>
		private int pdfCountDoc()
		{
			int DocCount=0;
			try
			{
				Acrobat.CAcroApp app = (Acrobat.CAcroApp) Microsoft.VisualBasic.Interaction.CreateObject("AcroExch.App", "");
				DocCount =app.GetNumAVDocs();		
			}
			catch
			{ }

			return DocCount;
		}
		#endregion
		#region //Dispose.
		/// <summary>
		/// The Excel and list-box cleanup runs on every call, whether disposing is true or false.
		/// Managed objects are released only when disposing is true.
		/// </summary>
		protected override void Dispose( bool disposing )
		{

			// Repaints the form once before the slow shutdown steps.
			this.Refresh();
			//BugID:5 " Close Process correctly after exit"
			ImLb.Clear();
			// If oEmbedExcel was never created, the member access throws, and the empty catch lets
			// disposal go on.
			try
			{
				// Clears the Excel marking only when a previous worksheet name has been recorded.
				if(oEmbedExcel.sPreviousWorksheetName!= null)
				{
					oEmbedExcel.ClearMarking() ;
				}
			}
			catch{	}

			// Shows the wait cursor while Acrobat and the browsers are shut down.
			this.Cursor = Cursors.WaitCursor;
			// These names stay empty when disposing is false or when reading the browser locations
			// fails.
			string sTempName ="";
			string sTempName2 ="";
		
			if( disposing )
			{
				// Each PDF wrapper is set to null after it is disposed, so a second call to
				// Dispose skips it instead of disposing it twice.
				if(oPDFApp != null )
				{
					oPDFApp.Dispose();
					oPDFApp = null ;
				}
				if(oPDFAppForProcess != null )
				{
					oPDFAppForProcess.Dispose();
					oPDFAppForProcess = null ;
				}            
				// The Acrobat check, the browser reads and ImLb disposal all depend on the
				// designer container being non-null.
				if(components != null)
				{	
					// Both wrappers are already disposed here. If Acrobat reports 0 documents, or
					// if the count fails and pdfCountDoc returns 0, the Acrobat process is killed.
					// With one or more documents open it is left running.
					int iDocCount= pdfCountDoc() ;
					if( iDocCount == 0 )
					{
						this.KillProcess();
					}

					try
					{
						// Both locations must be read before components.Dispose releases the
						// browser controls. If either read throws, the catch keeps whatever was
						// assigned before the failure.
						sTempName  = browProcessed.LocationURL.ToString();
						sTempName2 = axWebBrowser2.LocationURL.ToString();
					}
					catch
					{ }
					// ImLb is disposed on its own here, before the container is disposed.
					if(ImLb!=null)
						ImLb.Dispose();
					components.Dispose();
				}

			}
			// The base form releases its handle and child controls before DeleteFiles is called.
			base.Dispose( disposing );
			
			// Runs on every Dispose call and receives the two locations read above, which may be
			// empty.
			this.DeleteFiles(sTempName,sTempName2);
		}
		#endregion
	}
}
