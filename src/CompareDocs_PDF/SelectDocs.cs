/*
 * A modal dialog picks one source PDF and one or more processed files (text, HTML, Word/RTF or
 * PDF), then loads both into the owning CompareDocsMain form. The owner is captured on Load, and
 * the browse buttons fill the text box and the list; OK is enabled only when both have content. On
 * OK, cmdOK_Click checks the choices and copies the list into the owner. MergeProcessFiles joins
 * several text or HTML files into one. The source PDF is copied to a read-only temp file, opened
 * in the owner's viewer and recorded in Option-PDF.xml by WriteXML. LoadHtml then shows the
 * processed file and updates titles and labels, and the fields oTempFile, ProcessFilePath and
 * bProcessIsWordDoc carry state between these steps in that order.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Text;
using Word=Microsoft.Office.Interop.Word;
using Microsoft.Office.Interop.Word;
using mshtml;
using SHDocVw;
using Microsoft.Win32;
namespace CompareDocs_PDF
{
	/// <summary>
	/// Summary description for SelectDocs.
	/// </summary>
	public class SelectDocs : System.Windows.Forms.Form
	{
		#region Form Member Declarations
			private System.Windows.Forms.Button cmdOK;
			private System.Windows.Forms.Button cmdCancel;
			private System.Windows.Forms.GroupBox grpInput;
			private System.Windows.Forms.GroupBox grpOutput;
			private System.Windows.Forms.TextBox txtFilePath;
			private System.Windows.Forms.ListBox lstFileList;
			private System.Windows.Forms.Button cmdInput;
			private System.Windows.Forms.Button cmdOutput;
			#region Object Declarations
			/// <summary>
			/// Path of the current temp copy. cmdOK_Click first sets it to the source PDF copy, and
			/// LoadHtml then overwrites it with the processed copy. It is typed object because the
			/// outer catch passes it by ref to Navigate2.
			/// </summary>
			private object oTempFile = null;
			/// <summary>
			/// Recreated on every browse click, so no filter or selection carries over between
			/// clicks.
			/// </summary>
			private System.Windows.Forms.OpenFileDialog filMain;
			/// <summary>
			/// Set from Owner in frmSelectDocs_Load, so the dialog must be shown with a
			/// CompareDocsMain owner before any button handler runs.
			/// </summary>
			private CompareDocsMain ofrmMain;
		#endregion
		internal System.Windows.Forms.PictureBox pictureBox2;
		internal System.Windows.Forms.PictureBox pictureBox1;
		internal System.Windows.Forms.PictureBox PictureBox4;
		#endregion
		/// <summary>
		/// Path the processed browser navigates to. MergeProcessFiles sets it first, and LoadHtml
		/// replaces it only for .doc, .rtf and .pdf copies. It is object because Navigate2 takes it
		/// by ref.
		/// </summary>
		object ProcessFilePath;
		/// <summary>
		/// Set only to true, in LoadHtml, when the processed copy is .doc or .rtf. WriteXML and the
		/// D.doc step in cmdOK_Click read it after LoadHtml has run.
		/// </summary>
		private bool bProcessIsWordDoc;
		/// <summary>
		/// Null value passed by ref for the optional Navigate2 arguments.
		/// </summary>
		object oNone=null;
		internal System.Windows.Forms.PictureBox pictureBox3;
		internal System.Windows.Forms.PictureBox pictureBox5;
		private System.ComponentModel.Container components = null;

		#region Form Constructor and Destructor
			public SelectDocs()
			{
				InitializeComponent();
			}
			//Clean up any resources being used.
			protected override void Dispose( bool disposing )
			{
				if( disposing )
				{
					if (components != null) 
					{
						components.Dispose();
					}
				}
				base.Dispose( disposing );
			}
		#endregion
		#region Component Designer Generated Code
			/// <summary>
			/// Required method for Designer support - do not modify
			/// the contents of this method with the code editor.
			/// </summary>
			private void InitializeComponent()
			{
				System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SelectDocs));
				this.cmdOK = new System.Windows.Forms.Button();
				this.cmdCancel = new System.Windows.Forms.Button();
				this.grpInput = new System.Windows.Forms.GroupBox();
				this.pictureBox2 = new System.Windows.Forms.PictureBox();
				this.cmdInput = new System.Windows.Forms.Button();
				this.txtFilePath = new System.Windows.Forms.TextBox();
				this.grpOutput = new System.Windows.Forms.GroupBox();
				this.pictureBox5 = new System.Windows.Forms.PictureBox();
				this.pictureBox3 = new System.Windows.Forms.PictureBox();
				this.PictureBox4 = new System.Windows.Forms.PictureBox();
				this.pictureBox1 = new System.Windows.Forms.PictureBox();
				this.cmdOutput = new System.Windows.Forms.Button();
				this.lstFileList = new System.Windows.Forms.ListBox();
				this.grpInput.SuspendLayout();
				this.grpOutput.SuspendLayout();
				this.SuspendLayout();
				// 
				// cmdOK
				// 
				this.cmdOK.Enabled = false;
				this.cmdOK.Location = new System.Drawing.Point(210, 194);
				this.cmdOK.Name = "cmdOK";
				this.cmdOK.Size = new System.Drawing.Size(80, 24);
				this.cmdOK.TabIndex = 8;
				this.cmdOK.Text = "&OK";
				this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
				// 
				// cmdCancel
				// 
				this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
				this.cmdCancel.Location = new System.Drawing.Point(300, 194);
				this.cmdCancel.Name = "cmdCancel";
				this.cmdCancel.Size = new System.Drawing.Size(80, 24);
				this.cmdCancel.TabIndex = 9;
				this.cmdCancel.Text = "&Cancel";
				this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
				// 
				// grpInput
				// 
				this.grpInput.Controls.Add(this.pictureBox2);
				this.grpInput.Controls.Add(this.cmdInput);
				this.grpInput.Controls.Add(this.txtFilePath);
				this.grpInput.Location = new System.Drawing.Point(8, 3);
				this.grpInput.Name = "grpInput";
				this.grpInput.Size = new System.Drawing.Size(372, 72);
				this.grpInput.TabIndex = 4;
				this.grpInput.TabStop = false;
				this.grpInput.Text = "Source File";
				// 
				// pictureBox2
				// 
				this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
				this.pictureBox2.Location = new System.Drawing.Point(319, 16);
				this.pictureBox2.Name = "pictureBox2";
				this.pictureBox2.Size = new System.Drawing.Size(20, 16);
				this.pictureBox2.TabIndex = 8;
				this.pictureBox2.TabStop = false;
				// 
				// cmdInput
				// 
				this.cmdInput.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
				this.cmdInput.Location = new System.Drawing.Point(340, 40);
				this.cmdInput.Name = "cmdInput";
				this.cmdInput.Size = new System.Drawing.Size(22, 21);
				this.cmdInput.TabIndex = 5;
				this.cmdInput.Text = "...";
				this.cmdInput.Click += new System.EventHandler(this.cmdInput_Click);
				// 
				// txtFilePath
				// 
				this.txtFilePath.BackColor = System.Drawing.Color.White;
				this.txtFilePath.Location = new System.Drawing.Point(8, 40);
				this.txtFilePath.Name = "txtFilePath";
				this.txtFilePath.Size = new System.Drawing.Size(328, 21);
				this.txtFilePath.TabIndex = 4;
				this.txtFilePath.Text = "";
				this.txtFilePath.Leave += new System.EventHandler(this.txtFilePath_Leave);
				// 
				// grpOutput
				// 
				this.grpOutput.Controls.Add(this.pictureBox5);
				this.grpOutput.Controls.Add(this.pictureBox3);
				this.grpOutput.Controls.Add(this.PictureBox4);
				this.grpOutput.Controls.Add(this.pictureBox1);
				this.grpOutput.Controls.Add(this.cmdOutput);
				this.grpOutput.Controls.Add(this.lstFileList);
				this.grpOutput.Location = new System.Drawing.Point(8, 77);
				this.grpOutput.Name = "grpOutput";
				this.grpOutput.Size = new System.Drawing.Size(372, 107);
				this.grpOutput.TabIndex = 6;
				this.grpOutput.TabStop = false;
				this.grpOutput.Text = "Processed File";
				// 
				// pictureBox5
				// 
				this.pictureBox5.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox5.Image")));
				this.pictureBox5.Location = new System.Drawing.Point(319, 16);
				this.pictureBox5.Name = "pictureBox5";
				this.pictureBox5.Size = new System.Drawing.Size(20, 16);
				this.pictureBox5.TabIndex = 11;
				this.pictureBox5.TabStop = false;
				// 
				// pictureBox3
				// 
				this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
				this.pictureBox3.Location = new System.Drawing.Point(296, 16);
				this.pictureBox3.Name = "pictureBox3";
				this.pictureBox3.Size = new System.Drawing.Size(20, 16);
				this.pictureBox3.TabIndex = 10;
				this.pictureBox3.TabStop = false;
				// 
				// PictureBox4
				// 
				this.PictureBox4.Image = ((System.Drawing.Image)(resources.GetObject("PictureBox4.Image")));
				this.PictureBox4.Location = new System.Drawing.Point(272, 16);
				this.PictureBox4.Name = "PictureBox4";
				this.PictureBox4.Size = new System.Drawing.Size(16, 16);
				this.PictureBox4.TabIndex = 9;
				this.PictureBox4.TabStop = false;
				// 
				// pictureBox1
				// 
				this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
				this.pictureBox1.Location = new System.Drawing.Point(248, 16);
				this.pictureBox1.Name = "pictureBox1";
				this.pictureBox1.Size = new System.Drawing.Size(16, 16);
				this.pictureBox1.TabIndex = 8;
				this.pictureBox1.TabStop = false;
				// 
				// cmdOutput
				// 
				this.cmdOutput.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
				this.cmdOutput.Location = new System.Drawing.Point(340, 40);
				this.cmdOutput.Name = "cmdOutput";
				this.cmdOutput.Size = new System.Drawing.Size(22, 21);
				this.cmdOutput.TabIndex = 6;
				this.cmdOutput.Text = "...";
				this.cmdOutput.Click += new System.EventHandler(this.cmdOutput_Click);
				// 
				// lstFileList
				// 
				this.lstFileList.HorizontalScrollbar = true;
				this.lstFileList.Location = new System.Drawing.Point(8, 40);
				this.lstFileList.Name = "lstFileList";
				this.lstFileList.Size = new System.Drawing.Size(328, 56);
				this.lstFileList.TabIndex = 7;
				this.lstFileList.DoubleClick += new System.EventHandler(this.lstFileList_DoubleClick);
				// 
				// SelectDocs
				// 
				this.AcceptButton = this.cmdOK;
				this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
				this.CancelButton = this.cmdCancel;
				this.ClientSize = new System.Drawing.Size(389, 229);
				this.Controls.Add(this.grpOutput);
				this.Controls.Add(this.grpInput);
				this.Controls.Add(this.cmdCancel);
				this.Controls.Add(this.cmdOK);
				this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
				this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
				this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
				this.MaximizeBox = false;
				this.MinimizeBox = false;
				this.Name = "SelectDocs";
				this.ShowInTaskbar = false;
				this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
				this.Text = "Open";
				this.Load += new System.EventHandler(this.frmSelectDocs_Load);
				this.grpInput.ResumeLayout(false);
				this.grpOutput.ResumeLayout(false);
				this.ResumeLayout(false);

			}
		#endregion

		#region Input Button Click Events
			private void cmdCancel_Click(object sender, System.EventArgs e)
			{
				
				Close();
			}
			//Select Source file button click
			private void cmdInput_Click(object sender, System.EventArgs e)
			{
				// The source must be a PDF. Picking a file enables OK only if a processed file is
				// already listed.
				this.filMain = new OpenFileDialog();
				this.filMain.Filter="PDF Files(*.pdf)|*.pdf";
				DialogResult filResult=filMain.ShowDialog();
				if(filResult==System.Windows.Forms.DialogResult.OK)
				{
					txtFilePath.Text=filMain.FileName;

					if(lstFileList.Items.Count>0)
					{
						cmdOK.Enabled=true;
					}
					else
					{
						cmdOK.Enabled=false;
					}	
				}
			}
			//Select processed file button click
			private void cmdOutput_Click(object sender, System.EventArgs e)
			{
				this.filMain= new OpenFileDialog();
				// The filter is built from the owner's comparison flags. For example, ASCII plus
				// Word gives two entries, "ASCII (*.txt;)|*.txt" and the Doc/Rtf pair. With no
				// flag set, the filter stays empty.
				if(ofrmMain.CompareWithASCII && ofrmMain.CompareWithHTML)
				{
					filMain.Filter="ASCII or HTML files(*.txt;*.htm;*.html)|*.txt;*.htm;*.html";
				}
				else if(ofrmMain.CompareWithASCII)
				{
					filMain.Filter="ASCII (*.txt;)|*.txt";
				}
				else if(ofrmMain.CompareWithHTML)
				{
					filMain.Filter="HTML files(*.htm;*.html)|*.htm;*.html";
				}
				if(ofrmMain.CompareWithWord)
				{
					// A leading "|" is added only when an entry already exists, so the string
					// keeps alternating description|pattern pairs.
					filMain.Filter+=filMain.Filter.Length>0? "|Doc or Rtf files(*.doc;*.rtf;)|*.doc;*.rtf":"Doc or Rtf files(*.doc;*.rtf;)|*.doc;*.rtf";
				}
				if(ofrmMain.CompareWithPDF)
				{
					filMain.Filter+=filMain.Filter.Length>0? "|PDF files(*.pdf)|*.pdf;":"PDF files(*.pdf)|*.pdf";
				}
				filMain.Multiselect=true;
				DialogResult filResult=filMain.ShowDialog();
				if(filResult==System.Windows.Forms.DialogResult.OK)
				{
					string sExt=""; 
					// Each chosen file is checked against the extension of the list's first entry.
					// If the list is empty, the file is added unconditionally and becomes that
					// reference. For example, choosing a.txt and b.txt into an empty list adds
					// both. Choosing a.doc and b.doc adds a.doc, then rejects b.doc with the merge
					// message.
					for(int idx=0;idx<filMain.FileNames.Length;idx++)
					{
						if(lstFileList.Items.Count>0)
						{
							// The extension is re-read from the list's first entry on every pass,
							// after the LastIndexOf(".") position, and lowercased.
							sExt=lstFileList.Items[0].ToString().Substring(lstFileList.Items[0].ToString().LastIndexOf(".")+1).ToLower();
						}
						if(lstFileList.Items.Count<=0)
						{
							lstFileList.Items.Add(filMain.FileNames[idx]);
							sExt=filMain.FileNames[0].Substring(filMain.FileNames[0].LastIndexOf(".")+1).ToLower();
						}
						else if(sExt=="htm" || sExt=="html")
						{
							// When the reference is HTML, htm and html may be mixed.
							if(filMain.FileNames[idx].Substring(filMain.FileNames[idx].LastIndexOf(".")+1).ToLower()=="htm" || filMain.FileNames[idx].Substring(filMain.FileNames[idx].LastIndexOf(".")+1).ToLower()=="html")
							{
								lstFileList.Items.Add(filMain.FileNames[idx]);
							}
							else
							{
								// Returning here keeps files already added from this selection and
								// skips the OK update below.
								MessageBox.Show("Please select same file type!","Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
								return;
							}
						}
						else
						{
							// Doc, RTF and PDF files cannot be merged, so any of them after the
							// first entry is refused.
							if(filMain.FileNames[idx].Substring(filMain.FileNames[idx].LastIndexOf(".")+1).ToLower()=="doc" || filMain.FileNames[idx].Substring(filMain.FileNames[idx].LastIndexOf(".")+1).ToLower()=="rtf" || filMain.FileNames[idx].Substring(filMain.FileNames[idx].LastIndexOf(".")+1).ToLower()=="pdf")
							{
								MessageBox.Show("PDF, Doc or Rtf files cannot be merged!","Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
								return;
							}
							if(sExt!=filMain.FileNames[idx].Substring(filMain.FileNames[idx].LastIndexOf(".")+1).ToLower())
							{
								MessageBox.Show("Please select same file type!","Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
								return;
							
							}
							lstFileList.Items.Add(filMain.FileNames[idx]);
						}
					}

					// After adding, OK depends on the source text box, since the list now has at
					// least one entry.
					if(txtFilePath.Text.Trim().Length>0)
					{
						cmdOK.Enabled=true;
					}
					else
					{
						cmdOK.Enabled=false;
					}	
				}
		}
		private void lstFileList_DoubleClick(object sender, System.EventArgs e)
		{
			lstFileList.Items.Remove(lstFileList.SelectedItem);
			// Removing the last entry disables OK.
			if(lstFileList.Items.Count>0)
				{
					cmdOK.Enabled=true;
				}
				else
				{
					cmdOK.Enabled=false;
				}	
		}
		#endregion
		#region Document Compare
			private void cmdOK_Click(object sender, System.EventArgs e)
			{
				this.Cursor = System.Windows.Forms.Cursors.AppStarting;

				// The check is case-insensitive, and an empty box also fails here because "" does
				// not end with ".pdf".
				if(!txtFilePath.Text.ToLower().EndsWith(".pdf"))
				{
					MessageBox.Show("Source File can be only PDF File. ","Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
					txtFilePath.Text="";
					this.Cursor = System.Windows.Forms.Cursors.Default;
					return;
				}
				// Only the first entry with an unaccepted extension is removed per click, and the
				// handler stops there.
				for(int idx=0;idx<lstFileList.Items.Count;idx++)
				{
					if(!lstFileList.Items[idx].ToString().ToLower().EndsWith(".txt") && !lstFileList.Items[idx].ToString().ToLower().EndsWith(".htm") && !lstFileList.Items[idx].ToString().ToLower().EndsWith(".html") && !lstFileList.Items[idx].ToString().ToLower().EndsWith(".doc")
						&& !lstFileList.Items[idx].ToString().ToLower().EndsWith(".rtf") && !lstFileList.Items[idx].ToString().ToLower().EndsWith(".pdf"))
					{
						MessageBox.Show("Processed File can be only PDF, Word, Text or HTML File.","Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
						lstFileList.Items.RemoveAt(idx);
						this.Cursor = System.Windows.Forms.Cursors.Default;
						return;
					}
				}
				if(txtFilePath.Text.Trim().Length==0)
				{
					MessageBox.Show("Please select Source file","Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
					return;
				}
				if(lstFileList.Items.Count==0)
				{
					MessageBox.Show("Please select Processed file","Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
					return;
				}
				if(!File.Exists(txtFilePath.Text.Trim()))
				{
					MessageBox.Show("Source file does not exist! Please select Browse button to select the file" ,"Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
					txtFilePath.Text="";
					cmdOK.Enabled=false;
					this.Cursor = System.Windows.Forms.Cursors.Default;
					return;
				}
				// Only the first processed entry is compared with the source, as exact text after
				// trimming.
				if(txtFilePath.Text.Trim()==lstFileList.Items[0].ToString().Trim())
				{
					MessageBox.Show("You have selected the same file for Source and Processed file.","Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
					lstFileList.Items.RemoveAt(0);
					cmdOK.Enabled=false;
					this.Cursor = System.Windows.Forms.Cursors.Default;
					return;
				}
				// The owner receives every listed path in list order, trimmed.
				ofrmMain.ProcessedFilePath=new string[lstFileList.Items.Count];
				for(int idx=0;idx<lstFileList.Items.Count;idx++)
				{
					ofrmMain.ProcessedFilePath[idx]=lstFileList.Items[idx].ToString().Trim();
				}
				//Added this for merging to text files
				MergeProcessFiles();
				// Owner state from any previous comparison is cleared before loading.
				ofrmMain.bDocument=false;
				ofrmMain.ImLb.Clear();
				if(ofrmMain.oEmbedExcel!=null && ofrmMain.oEmbedExcel.sPreviousWorksheetName!=null)
					ofrmMain.oEmbedExcel.ClearMarking();
				// The dialog buttons and the owner's controls stay disabled while loading. The
				// success path turns ActivateControls back on.
				cmdOK.Enabled=false;
				cmdCancel.Enabled=false;
				ofrmMain.mnuMail .Enabled=false;

				ofrmMain.ActivateControls(false);
				ofrmMain.ActivateControlsSummary(false);
				ofrmMain.ActivateSearch(false);

				try
				{
					FileAttributes oAttributes=FileAttributes.Normal ;
				
					ofrmMain.secondPart.ToolTipText=null;
					ofrmMain.secondPart.Text="";
					//sGuid defines the uniqueness of each file
					string sGuid=System.Guid.NewGuid().ToString().Replace("-","");
					// LoadHtml builds the processed temp names from ofrmMain.sGuid, so it must be
					// stored before LoadHtml runs.
					ofrmMain.sGuid=sGuid;
			
					try
					{
						string sThisFile=txtFilePath.Text ;
						//remember the previously loaded pdf file
						string sPreviousPdf="";
						if(ofrmMain.sLoadedPdfFileName!=null)
							sPreviousPdf=ofrmMain.sLoadedPdfFileName;
						// Both viewers are disposed and only the source viewer is rebuilt here.
						// LoadHtml rebuilds the processed one when that file is a PDF.
						if(ofrmMain.oPDFApp!=null)
						{
							ofrmMain.oPDFApp.Dispose();
							ofrmMain.oPDFApp=null;
						}
						if(ofrmMain.oPDFAppForProcess!=null)
						{
							ofrmMain.oPDFAppForProcess.Dispose();
							ofrmMain.oPDFAppForProcess=null;
						}
						ofrmMain.ObjectInitPDF();

						// The user's temp folder, e.g. "/tmp/".
						string Path=System.IO.Path.GetTempPath();
					
						if(!Directory.Exists(Path))
						{
							Directory.CreateDirectory(Path);    
						}
						// The copy is named GUID plus the lowercased extension, e.g.
						// "C:\in\Report.PDF" becomes Temp\<guid>.pdf, and the same name is rebuilt
						// on the next line.
						File.Copy(sThisFile,Path + sGuid + sThisFile.ToLower().Trim().Substring(sThisFile.LastIndexOf(".")),true);
						oTempFile=Path + sGuid + sThisFile.ToLower().Trim().Substring(sThisFile.LastIndexOf("."));

						ofrmMain.sLoadedPdfFileName=(string)oTempFile ;
						
						oAttributes =FileAttributes.ReadOnly;
						File.SetAttributes(oTempFile.ToString (),oAttributes);
						// The viewer is hosted inside the owner's panel4 through its window
						// handle.
						ofrmMain.oPDFApp.oAVDoc.OpenInWindowEx((string)oTempFile ,ofrmMain.panel4.Handle .ToInt32 (),2,1,0,5,(short)2,0,50,50);
						//telling pdf acrobat is not in fullscreen mode
						ofrmMain.oPDFApp.IntAvDoc();
						this.Refresh();
						// The cached texts are cleared so the next comparison does not reuse text
						// from the previous pair.
						ofrmMain.orgText=null;
						ofrmMain.ProText =null;
						string sDocFilePath="";
						try
						{
							// If deleting the old copy throws, sDocFilePath falls back to "", so
							// WriteXML only appends the new entry.
							if(sPreviousPdf.ToLower().EndsWith(".pdf"))
							{
								sDocFilePath=sPreviousPdf ;
								if(File.Exists(sDocFilePath))
									File.Delete(sDocFilePath);
							}
						}
						catch
						{
							sDocFilePath="";
						}
						WriteXML(oTempFile.ToString(),sDocFilePath);
						oAttributes=FileAttributes.Normal ;
						File.SetAttributes(oTempFile.ToString (),oAttributes);
						//assign label text for source file
						ofrmMain.sClientLabel =txtFilePath.Text ;
						// This must follow the source load, because it uses sGuid and sets
						// bProcessIsWordDoc, oTempFile and the processed viewer that the next
						// lines read.
						LoadHtml();

						// oTempFile now holds the processed copy, so "Temp\<guid>tempPro.doc"
						// becomes "Temp\<guid>tempProD.doc", the file WriteXML copied. The loop
						// pumps messages until the page is complete, then the hosted Word document
						// is kept as Dummy.
						if( bProcessIsWordDoc && ofrmMain.axWebBrowser2.LocationURL =="")
						{
							object oPath;
							oPath=oTempFile.ToString().Replace(".rtf","").Replace(".doc","") +"D.doc";
							ofrmMain.axWebBrowser2.Navigate2(ref  oPath, ref oNone, ref oNone, ref oNone, ref oNone);   
							while(ofrmMain.axWebBrowser2.ReadyState!=tagREADYSTATE.READYSTATE_COMPLETE )
								Application.DoEvents();
							ofrmMain.Dummy=(Document)ofrmMain.axWebBrowser2.Document;

						}
						// For a PDF, LoadHtml leaves browProcessed null, so this step is skipped.
						if(ofrmMain.browProcessed !=null)
						{
							ofrmMain.ObjectInitForProcessedFile();
						}

						ofrmMain.firstPart.Text="Done";
						ofrmMain.secondPart.Text=" ";
						ofrmMain.panMessage.Text=" ";
						ofrmMain.ActivateControls(true);
						ofrmMain.oMarker1=new MarkDocuments.Marker();
					}
					catch // source PDF file doesn't open
					{
						// On a failed source open, the owner's title, labels and processed browser
						// are reset to empty, and the controls stay disabled. The finally block
						// still runs.
						ofrmMain.firstPart.Text="Done";
						ofrmMain.secondPart.Text="";
						ofrmMain.panMessage.Text="";

						// Clear the PDF from opened file
						ofrmMain.sClientLabel= null;
						ofrmMain.Text = ofrmMain.MainFormTitle;
						ofrmMain.lblClient.Text ="     Source File:" ; 
						ofrmMain.sProcessedLabel= null;
						ofrmMain.lblprocessedFile.Text = "     Processed File:";

						// Clearing the processed Document
						object Url = "about:blank";
						object NullVal = null;
						if(ofrmMain.browProcessed!=null)
							ofrmMain.browProcessed.Dispose();
						ofrmMain.InitBrowProcessed();
						ofrmMain.browProcessed.Navigate2(ref Url, ref NullVal, ref NullVal, ref NullVal, ref NullVal);
						
						MessageBox.Show("Failed to open the document'" + txtFilePath.Text + "'","Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
						ofrmMain.ActivateControls(false);
						return;
					}
				}//End of Try
				catch(Exception ex)
				{
					// oNone and oTempFile are reused as the by-ref Navigate2 arguments to blank
					// the processed browser.
					oNone=null;
					oTempFile="about:blank";
					ofrmMain.NewWddoc=null;
					if(ofrmMain.browProcessed!=null)
						ofrmMain.browProcessed.Dispose();
					ofrmMain.InitBrowProcessed();
					ofrmMain.browProcessed.Navigate2(ref oTempFile, ref oNone, ref oNone, ref oNone, ref oNone);

					MessageBox.Show(ex.Message,"Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
				}
				finally
				{
					// This runs on every path that reaches the try, including both failure
					// branches, so the dialog always closes afterwards. The validation returns
					// above it leave the dialog open.
					this.Cursor = System.Windows.Forms.Cursors.Default;
					Close();
					ofrmMain.oPDFApp.CheckEncrypted();

				}
			
			}
			//write the xml to mark the process information
			private void WriteXML(string sCurrentFile,string sPreviousFile)
			{
				// Option-PDF.xml in the temp folder lists temp files as File elements. The index
				// of the last match among all File nodes is taken, and the node at that index is
				// removed from the document element's second child, where new entries are also
				// appended. Every exception is swallowed, so a missing XML file means nothing is
				// recorded and no copy is made.
				int iPos=-1;
				try
				{
					string Path=System.IO.Path.GetTempPath();

					XmlTextReader xmltx = new XmlTextReader(Path +"Option-PDF.xml");
					// With a null resolver, no external entities or DTDs are fetched while
					// loading.
					xmltx.XmlResolver=null;
					XmlDocument xmld=new XmlDocument();

					
					xmld.Load ( xmltx);
					xmltx.Close();
					
					//Read the xml file into a memory and find the previous file and index if( it exist
					//Delete that child node having that information or clear the record /
					if(sPreviousFile!=null && sPreviousFile !="")
					{
						XmlNodeList xmlOldNodes=xmld.DocumentElement.SelectNodes("//File");
						for(int idx=0;idx<xmlOldNodes.Count ;idx++)
						{
							if(xmlOldNodes[idx].InnerText ==sPreviousFile)
							{
								iPos=idx;
							}
						}
						if(iPos >-1)
						{
							xmld.DocumentElement.ChildNodes.Item (1).RemoveChild(xmld.DocumentElement.ChildNodes.Item (1).ChildNodes[iPos]);

						}

					}
					const string sFileElement ="File";
					XmlNode xmln =xmld.CreateNode(XmlNodeType.Element, sFileElement, xmld.NamespaceURI);

					xmln.InnerText =sCurrentFile ;
					xmld.DocumentElement.ChildNodes.Item (1).AppendChild(xmln);
					// When the second browser shows no page, the matching "D.doc" name is recorded
					// as well, e.g. "x.doc" becomes "xD.doc".
					if(ofrmMain.axWebBrowser2.LocationURL =="")
					{
						xmln =xmld.CreateNode(XmlNodeType.Element, sFileElement, xmld.NamespaceURI);

						xmln.InnerText =sCurrentFile.Replace(".rtf","").Replace(".doc","") + "D.doc" ;
						xmld.DocumentElement.ChildNodes.Item (1).AppendChild(xmln);

					}

					xmld.Save(Path +"Option-PDF.xml");
					//Copy the doc file to WDD file
					if(ofrmMain.axWebBrowser2.LocationURL=="")
					{
						// \bin, \Debug and \Release are stripped so that Icons resolves beside the
						// project folder during development. For example, "C:\App" becomes
						// "C:\App\Icons\".
						string TargPath=System.Windows .Forms .Application  .StartupPath .Replace ("\\bin","\\").Replace ("\\Debug","\\").Replace ("\\Release","\\");
						if(TargPath.EndsWith("\\"))
							TargPath+="Icons\\";
						else
							TargPath+="\\Icons\\";
						if(bProcessIsWordDoc)
						{
							// A fixed .DOC from the Icons folder is copied over the D.doc name
							// recorded above, replacing any earlier one.
							TargPath += "8e77a49c.DOC";
							File.Copy(TargPath,sCurrentFile.Replace(".rtf","").Replace(".doc","") + "D.doc",true);
						}
					}
				}
				catch
				{
				}

			}
			//function to create and load the html from word document using word object model
			private void LoadHtml()
			{
				try
				{
					// If the second browser has a page, the owner resets its browsers first.
					// Failures are ignored.
					if(ofrmMain.axWebBrowser2.LocationURL.ToString() != "")
					{
						ofrmMain.ResetBrowsers();
					}
				}
				catch
				{
				}
				try
				{
					// This GUID is used only for a processed PDF copy and its viewer. The .doc and
					// .rtf copies use the owner's sGuid.
					string sThisGuid=System.Guid.NewGuid().ToString().Replace("-","");
					string sThisFile=lstFileList.Items[0].ToString();
					string sBrowserDoc="";
					if(ofrmMain.browProcessed!=null)
					{
						sBrowserDoc=ofrmMain.browProcessed.LocationURL.ToString();
					}
					string Path=System.IO.Path.GetTempPath();
					FileAttributes oAttributes=FileAttributes.Normal ;
					if(sThisFile.ToLower().EndsWith(".doc"))
					{

						if("file:///" + Path.Replace(" ","%20").Replace ("\\","/") + ofrmMain.sGuid +"tempPro.doc"!=sBrowserDoc)
						{
							File.Copy(sThisFile,Path + ofrmMain.sGuid +"tempPro.doc",true);
							oTempFile=Path + ofrmMain.sGuid +"tempPro.doc";
						}
						else
						{
							File.Copy(sThisFile,Path + ofrmMain.sGuid +"tempPro1.doc",true);
							oTempFile=Path + ofrmMain.sGuid +"tempPro1.doc";
						}
						ProcessFilePath=oTempFile ;
				
						oAttributes =FileAttributes.ReadOnly;
						File.SetAttributes(oTempFile.ToString (),oAttributes);
					}
					else if(sThisFile.ToLower().EndsWith(".rtf"))
					{
						if("file:///" + Path.Replace(" ","%20").Replace ("\\","/") + ofrmMain.sGuid +"tempPro.rtf"!=sBrowserDoc)
						{
							File.Copy(sThisFile,Path + ofrmMain.sGuid +"tempPro.rtf",true);
							oTempFile=Path + ofrmMain.sGuid +"tempPro.rtf";
						}
						else
						{
							File.Copy(sThisFile,Path + ofrmMain.sGuid +"tempPro1.rtf",true);
							oTempFile=Path + ofrmMain.sGuid +"tempPro1.rtf";
						}
						ProcessFilePath=oTempFile ;
				
						oAttributes =FileAttributes.ReadOnly;
						File.SetAttributes(oTempFile.ToString (),oAttributes);
					}
					else if(sThisFile.ToLower().EndsWith(".pdf"))
					{
						// Any earlier processed PDF viewer and its browser are discarded before
						// the new copy is made.
						if(ofrmMain.oPDFAppForProcess!=null)
						{
							ofrmMain.oPDFAppForProcess.Dispose();
							ofrmMain.oPDFAppForProcess=null;
							ofrmMain.browProcessed.Dispose();
							ofrmMain.InitBrowProcessed();
						}
						File.Copy(sThisFile,Path + sThisGuid +"tempPro.pdf",true);
						oTempFile=Path + sThisGuid +"tempPro.pdf";
						ProcessFilePath=oTempFile ;
					}
					
					try
					{
						// The processed browser is recreated if it is missing or already has a
						// page, so navigation starts from a fresh control.
						if(ofrmMain.browProcessed==null)
						{
							ofrmMain.InitBrowProcessed();
							ofrmMain.NewBrowseDoc=null;
						}
						else if(ofrmMain.browProcessed.LocationURL.ToString()!="")
						{
							ofrmMain.browProcessed.Dispose();
							ofrmMain.InitBrowProcessed();
							ofrmMain.NewBrowseDoc=null;
						}
					}
					catch
					{}
					// For .txt and .html files, ProcessFilePath is still the value from
					// MergeProcessFiles, which is either the single file or Merge.txt/Merge.html.
					// The loop pumps messages until loading completes.
					if(!ProcessFilePath.ToString().ToLower().EndsWith(".pdf"))
					{
							ofrmMain.browProcessed.Navigate2(ref  ProcessFilePath, ref oNone, ref oNone, ref oNone, ref oNone); 
						
						while(ofrmMain.browProcessed.ReadyState!=tagREADYSTATE.READYSTATE_COMPLETE)
							Application.DoEvents();
					}
					
					if(ProcessFilePath.ToString().ToLower().EndsWith(".pdf"))
					{
						// A processed PDF is shown in a second viewer hosted in panel_process
						// instead of the browser, which is disposed and set to null.
						if(ofrmMain.browProcessed!=null)
						{
							ofrmMain.browProcessed.Dispose();
							ofrmMain.browProcessed=null;
						}
						ofrmMain.ObjectInitPDFForProcessed(sThisGuid);

						ofrmMain.oPDFAppForProcess.oAVDoc.OpenInWindowEx((string)ProcessFilePath,ofrmMain.panel_process.Handle.ToInt32 (),2,1,0,5,(short)2,0,50,50);
						//telling pdf acrobat is not in fullscreen mode
						ofrmMain.oPDFAppForProcess.IntAvDoc();
						ofrmMain.oPDFAppForProcess.CheckEncrypted();

					}
					// The Word copy is made writable again, and the flag tells WriteXML and
					// cmdOK_Click to prepare the D.doc companion.
					if(oTempFile.ToString().ToLower().EndsWith(".doc") || oTempFile.ToString().ToLower().EndsWith(".rtf"))
					{
						oAttributes =FileAttributes.Normal;
						File.SetAttributes(oTempFile.ToString (),oAttributes);
						bProcessIsWordDoc=true;
					}
					//delete the xml and associated files
					if(sBrowserDoc.ToLower().EndsWith(".doc")||sBrowserDoc.ToLower().EndsWith(".rtf") || sBrowserDoc.ToLower().EndsWith(".pdf"))
					{
						try
						{
							string sPath=sBrowserDoc.Substring(sBrowserDoc.IndexOf("///")+3).Replace("%20"," ").Replace("/","\\");
							if(File.Exists(sPath))
								File.Delete(sPath);
							if(ProcessFilePath.ToString().ToLower().EndsWith(".doc") || ProcessFilePath.ToString().ToLower().EndsWith(".rtf") || ProcessFilePath.ToString().ToLower().EndsWith(".pdf") )
							{
								WriteXML(ProcessFilePath.ToString(),sPath);

							}
							else
							{
								// A text or HTML file has no copy to record: an empty current name
								// appends a File element with empty text.
								WriteXML("",sPath);
							}

						}
						catch{}
					}
					else if(ProcessFilePath.ToString().ToLower().EndsWith(".doc") || ProcessFilePath.ToString().ToLower().EndsWith(".rtf")  || ProcessFilePath.ToString().ToLower().EndsWith(".pdf") )
					{
						// With no earlier temp document in the browser, the new copy is only
						// added.
						WriteXML(ProcessFilePath.ToString(),"");
					}
					string NewFile, OldFile;
					// The title uses only the text after the last backslash of each path.
					NewFile=txtFilePath.Text.Trim().Substring(txtFilePath.Text.LastIndexOf("\\")+1);
					OldFile=lstFileList.Items[0].ToString().Substring(lstFileList.Items[0].ToString().LastIndexOf("\\")+1);
					ofrmMain.sProcessedLabel  =lstFileList.Items[0].ToString();
					if(OldFile.ToLower().EndsWith(".doc") || OldFile.ToLower ().EndsWith(".rtf"))
					{
						try
						{
							// The Word document hosted in the browser goes to the owner with 'P'.
							// If ObjectInit returns false, the title and labels below are not
							// updated.
							Document objDocN=(Word.Document)ofrmMain.browProcessed.Document;
							
							if(!ofrmMain.ObjectInit(ref objDocN,'P'))
							{
								return;
							}
						}
						catch
						{
							ofrmMain.browProcessed.Dispose();
						}
					}
					ofrmMain.Text =" [" + NewFile + "][" + OldFile + "]" + "-CompareDocs-PDF v1.10.1" + ofrmMain.ProdCategory ;
					// The five-space prefix matches the label texts restored in cmdOK_Click's
					// failure branch.
					string strName = "     "; 
					string strNewFile=strName + "Source File:" + txtFilePath.Text.Trim();
					ofrmMain.sClientLabel=strNewFile;
					ofrmMain.lblClient .Text =strNewFile ;
					string strOldFile=strName + "Processed File:" + lstFileList.Items[0].ToString();
					ofrmMain.sProcessedLabel =strOldFile;
					ofrmMain.lblprocessedFile .Text =strOldFile;

				}
				catch
				{
				}
			}
			/// <summary>
			/// With one entry, ProcessFilePath is that file as it stands. With more, each file's
			/// full text followed by CRLF is written to a fresh temp Merge file; for example, "x"
			/// and "y" give "x\r\ny\r\n". An empty list changes nothing, and cmdOK_Click rejects
			/// that case before calling.
			/// </summary>
			private void MergeProcessFiles()
			{
				if(lstFileList.Items.Count ==1)
				{
					string sProcessFilesName=lstFileList.Items[0].ToString();
					ProcessFilePath=sProcessFilesName;
				}
				else if(lstFileList.Items.Count >1)
				{
					string Path=System.IO.Path.GetTempPath();
					StringBuilder sb=new StringBuilder("");
					// Anything whose first file does not end in ".txt", in any case, is written as
					// Merge.html.
					if(lstFileList.Items[0].ToString().ToLower().EndsWith(".txt"))
					{
						for(int idx=0;idx<lstFileList.Items.Count;idx++)
						{
							StreamReader sr=new StreamReader(lstFileList.Items[idx].ToString());

							sb.Append(sr.ReadToEnd() + "\r\n");
							sr.Close();
						}
						if(File.Exists(Path +"Merge.txt"))
							File.Delete(Path +"Merge.txt");
						StreamWriter sw=new StreamWriter(Path + "Merge.txt");
						sw.Write (sb); 
						sw.Close();
						ProcessFilePath=Path +"Merge.txt";
					}
					else
					{
						for(int idx=0;idx<lstFileList.Items.Count;idx++)
						{
							StreamReader sr=new StreamReader(lstFileList.Items[idx].ToString());
							sb.Append(sr.ReadToEnd() + "\r\n");
							sr.Close();
						}
						if(File.Exists(Path +"Merge.html"))
							File.Delete(Path +"Merge.html");
						StreamWriter sw=new StreamWriter(Path + "Merge.html");
						sw.Write (sb); 
						sw.Close();
						ProcessFilePath=Path + "Merge.html";

					}
				}
			}
		#endregion

			/// <summary>
			/// Leaving the box empty disables OK. Typing a path never enables it, since only the
			/// browse handlers and the list double-click do.
			/// </summary>
			private void txtFilePath_Leave(object sender, System.EventArgs e)
			{
				if(txtFilePath.Text.Trim() =="")
				{
					cmdOK.Enabled=false;
				}
			}

			/// <summary>
			/// The cast requires the owner to be a CompareDocsMain.
			/// </summary>
			private void frmSelectDocs_Load(object sender, System.EventArgs e)
			{
				ofrmMain=(CompareDocsMain)this.Owner;
			}
	}
}
