using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using DotNetRemoting;
using Teltelor.CompareDocs;
using Word = Microsoft.Office.Interop.Word;

namespace CompareDocs_PDF
{
	public partial class CompareDocsMain : System.Windows.Forms.Form
	{
		[STAThread]
		static void Main()
		{
			Application.Run(new CompareDocsMain());
		}

		#region Preference properties
		public bool IgnoreCase { get { return bIgnoreCase; } set { bIgnoreCase = value; } }
		public bool IgnorePageNumberFooter { get { return bIgnorePageNumberFooter; } set { bIgnorePageNumberFooter = value; } }
		public bool IgnorePageNumberHeader { get { return bIgnorePageNumberHeader; } set { bIgnorePageNumberHeader = value; } }
		public bool Skip { get { return bSkip; } set { bSkip = value; } }
		public string TextToSkip { get { return sTextToSkip; } set { sTextToSkip = value; } }
		public bool IgnoreSymbols { get { return bIgnoreSymbols; } set { bIgnoreSymbols = value; } }
		public string[,] PDFSymbol { get { return sSymbol; } set { sSymbol = value; } }
		public bool IgnoreBullet { get { return bIgnoreBullet; } set { bIgnoreBullet = value; } }
		public int IgnoreNoOfDashes { get { return iIgnoreNoOfDashes; } set { iIgnoreNoOfDashes = value; } }
		public bool IgnoreEmDash { get { return bIgnoreEmDash; } set { bIgnoreEmDash = value; } }
		public int IgnoreNoOfUnderScore { get { return iIgnoreNoOfUnderScore; } set { iIgnoreNoOfUnderScore = value; } }
		public int IgnoreNoOfDotLeader { get { return iIgnoreNoOfDotLeader; } set { iIgnoreNoOfDotLeader = value; } }
		public int IgnoreNoOfEquals { get { return iIgnoreNoOfEquals; } set { iIgnoreNoOfEquals = value; } }
		public bool CompareWithASCII { get { return bCompareWithASCII; } set { bCompareWithASCII = value; } }
		public bool CompareWithHTML { get { return bCompareWithHTML; } set { bCompareWithHTML = value; } }
		public bool CompareWithWord { get { return bCompareWithWord; } set { bCompareWithWord = value; } }
		public bool CompareWithPDF { get { return bCompareWithPDF; } set { bCompareWithPDF = value; } }
		public ArrayList HTMLTags { get { return aHTMLTags; } set { aHTMLTags = value; } }
		public ArrayList WordBullet { get { return aWordBullet; } set { aWordBullet = value; } }
		public ArrayList HTMLBullet { get { return aHTMLBullet; } set { aHTMLBullet = value; } }
		public ArrayList ASCIIBullet { get { return aASCIIBullet; } set { aASCIIBullet = value; } }
		public string Signature { get { return sSignature; } set { sSignature = value; } }
		public string From { get { return sFrom; } set { sFrom = value; } }
		public string AccountName { get { return sAcctname; } set { sAcctname = value; } }
		public string MailServer { get { return sMailServer; } set { sMailServer = value; } }
		public string MailPassword { get { return sMailPwd; } set { sMailPwd = value; } }
		public bool Bcc { get { return bBcc; } set { bBcc = value; } }
		#endregion

		#region Preferences kept in Option-PDF.xml
		/// <summary>Option-PDF.xml in the user's temp folder: preferences first, then the temp files in use.</summary>
		public static string OptionFile
		{
			get { return System.IO.Path.GetTempPath() + "Option-PDF.xml"; }
		}

		/// <summary>The Word highlight colours by index 1 to 16, as RGB.</summary>
		private static readonly int[] aWordColorRgb = new int[] { 0x000000, 0x0000FF, 0x00FFFF, 0x00FF00, 0xFF00FF, 0xFF0000, 0xFFFF00, 0xFFFFFF,
			0x000080, 0x008080, 0x008000, 0x800080, 0x800000, 0x808000, 0x808080, 0xC0C0C0 };

		/// <summary>Reads the preferences; a missing file or element takes its default, and a missing file is written.</summary>
		public void ReadPreferences()
		{
			bool bExists = File.Exists(OptionFile);
			XmlNode p = OptionDocument().DocumentElement.ChildNodes[0];
			bIgnoreCase = PrefBool(p, "IgnoreCase", false);
			bSkip = PrefBool(p, "Skip", false);
			sTextToSkip = PrefText(p, "TextToSkip", "");
			bCompareWithWord = PrefBool(p, "CompareWithWord", true);
			bCompareWithASCII = PrefBool(p, "CompareWithASCII", true);
			bCompareWithHTML = PrefBool(p, "CompareWithHTML", true);
			bCompareWithPDF = PrefBool(p, "CompareWithPDF", true);
			aHTMLTags = PrefList(p, "HTMLTags");
			bIgnoreSymbols = PrefBool(p, "IgnoreSymbols", false);
			XmlNodeList xmlSymbols = p.SelectNodes("Symbols/Symbol");
			sSymbol = new string[xmlSymbols.Count, 2];
			for (int i = 0; i < xmlSymbols.Count; i++)
			{
				sSymbol[i, 0] = xmlSymbols[i].Attributes["from"].Value;
				sSymbol[i, 1] = xmlSymbols[i].Attributes["to"].Value;
			}
			bIgnoreBullet = PrefBool(p, "IgnoreBullet", false);
			aWordBullet = PrefList(p, "WordBullet");
			aHTMLBullet = PrefList(p, "HTMLBullet");
			aASCIIBullet = PrefList(p, "ASCIIBullet");
			bIgnorePageNumberFooter = PrefBool(p, "IgnorePageNumberFooter", false);
			bIgnorePageNumberHeader = PrefBool(p, "IgnorePageNumberHeader", false);
			iIgnoreNoOfDashes = PrefInt(p, "IgnoreNoOfDashes", -1);
			bIgnoreEmDash = PrefBool(p, "IgnoreEmDash", false);
			iIgnoreNoOfUnderScore = PrefInt(p, "IgnoreNoOfUnderScore", -1);
			iIgnoreNoOfDotLeader = PrefInt(p, "IgnoreNoOfDotLeader", -1);
			iIgnoreNoOfEquals = PrefInt(p, "IgnoreNoOfEquals", -1);
			int[] aDefaultColor = new int[] { 4, 5, 7 };
			for (int i = 0; i < 3; i++)
				SetMarkingColor(i, PrefInt(p, "MarkingColor" + i, aDefaultColor[i]));
			sSignature = PrefText(p, "Signature", "");
			sFrom = PrefText(p, "From", "");
			sAcctname = PrefText(p, "AccountName", "");
			sMailServer = PrefText(p, "MailServer", "");
			sMailPwd = PrefText(p, "MailPassword", "");
			bBcc = PrefBool(p, "Bcc", false);
			if (!bExists)
				WritePreferences();
		}

		/// <summary>Sets marking colour slot i (0 missing in source, 1 missing in processed, 2 mismatch) to a Word colour index.</summary>
		public void SetMarkingColor(int i, int iWordColorIndex)
		{
			if (iWordColorIndex < 1 || iWordColorIndex > aWordColorRgb.Length)
				iWordColorIndex = 7;
			aColorIndex[i] = iWordColorIndex;
			aArgbColor[i] = unchecked((int)0xFF000000) | aWordColorRgb[iWordColorIndex - 1];
			aHex[i] = "#" + aWordColorRgb[iWordColorIndex - 1].ToString("X6");
		}

		/// <summary>Writes the preferences as the first child of Option-PDF.xml, keeping the File list.</summary>
		public void WritePreferences()
		{
			XmlDocument xmld = OptionDocument();
			XmlElement p = xmld.CreateElement("Preferences");
			AddPref(p, "IgnoreCase", bIgnoreCase);
			AddPref(p, "Skip", bSkip);
			AddPref(p, "TextToSkip", sTextToSkip);
			AddPref(p, "CompareWithWord", bCompareWithWord);
			AddPref(p, "CompareWithASCII", bCompareWithASCII);
			AddPref(p, "CompareWithHTML", bCompareWithHTML);
			AddPref(p, "CompareWithPDF", bCompareWithPDF);
			AddPref(p, "HTMLTags", aHTMLTags);
			AddPref(p, "IgnoreSymbols", bIgnoreSymbols);
			XmlNode xmlSymbols = p.AppendChild(xmld.CreateElement("Symbols"));
			for (int i = 0; i < sSymbol.GetLength(0); i++)
			{
				XmlElement xmlSymbol = xmld.CreateElement("Symbol");
				xmlSymbol.SetAttribute("from", sSymbol[i, 0]);
				xmlSymbol.SetAttribute("to", sSymbol[i, 1]);
				xmlSymbols.AppendChild(xmlSymbol);
			}
			AddPref(p, "IgnoreBullet", bIgnoreBullet);
			AddPref(p, "WordBullet", aWordBullet);
			AddPref(p, "HTMLBullet", aHTMLBullet);
			AddPref(p, "ASCIIBullet", aASCIIBullet);
			AddPref(p, "IgnorePageNumberFooter", bIgnorePageNumberFooter);
			AddPref(p, "IgnorePageNumberHeader", bIgnorePageNumberHeader);
			AddPref(p, "IgnoreNoOfDashes", iIgnoreNoOfDashes);
			AddPref(p, "IgnoreEmDash", bIgnoreEmDash);
			AddPref(p, "IgnoreNoOfUnderScore", iIgnoreNoOfUnderScore);
			AddPref(p, "IgnoreNoOfDotLeader", iIgnoreNoOfDotLeader);
			AddPref(p, "IgnoreNoOfEquals", iIgnoreNoOfEquals);
			for (int i = 0; i < 3; i++)
				AddPref(p, "MarkingColor" + i, aColorIndex[i]);
			AddPref(p, "Signature", sSignature);
			AddPref(p, "From", sFrom);
			AddPref(p, "AccountName", sAcctname);
			AddPref(p, "MailServer", sMailServer);
			AddPref(p, "MailPassword", sMailPwd);
			AddPref(p, "Bcc", bBcc);
			xmld.DocumentElement.ReplaceChild(p, xmld.DocumentElement.ChildNodes[0]);
			xmld.Save(OptionFile);
		}

		/// <summary>Option-PDF.xml as it is, or an empty one: no preferences, no files.</summary>
		private static XmlDocument OptionDocument()
		{
			XmlDocument xmld = new XmlDocument();
			if (File.Exists(OptionFile))
				xmld.Load(OptionFile);
			else
				xmld.LoadXml("<CompareDocsPDF><Preferences /><Files /></CompareDocsPDF>");
			return xmld;
		}

		private static string PrefText(XmlNode p, string sName, string sDefault)
		{
			XmlNode n = p.SelectSingleNode(sName);
			return n == null ? sDefault : n.InnerText;
		}

		private static bool PrefBool(XmlNode p, string sName, bool bDefault)
		{
			bool b;
			return bool.TryParse(PrefText(p, sName, ""), out b) ? b : bDefault;
		}

		private static int PrefInt(XmlNode p, string sName, int iDefault)
		{
			int i;
			return int.TryParse(PrefText(p, sName, ""), out i) ? i : iDefault;
		}

		private static ArrayList PrefList(XmlNode p, string sName)
		{
			ArrayList a = new ArrayList();
			foreach (XmlNode n in p.SelectNodes(sName + "/Item"))
				a.Add(n.InnerText);
			return a;
		}

		private static void AddPref(XmlElement p, string sName, object oValue)
		{
			XmlElement e = p.OwnerDocument.CreateElement(sName);
			if (oValue is ArrayList)
			{
				foreach (object o in (ArrayList)oValue)
					e.AppendChild(p.OwnerDocument.CreateElement("Item")).InnerText = o.ToString();
			}
			else
				e.InnerText = Convert.ToString(oValue);
			p.AppendChild(e);
		}
		#endregion

		#region Form events
		private void frmMain_Load(object sender, System.EventArgs e)
		{
			this.Text = MainFormTitle;
			firstPart.AutoSize = StatusBarPanelAutoSize.Contents;
			firstPart.MinWidth = 60;
			secondPart.AutoSize = StatusBarPanelAutoSize.Contents;
			secondPart.MinWidth = 60;
			panMessage.AutoSize = StatusBarPanelAutoSize.Spring;
			panCaps.Width = 50;
			panNum.Width = 50;
			sbrMain.Panels.AddRange(new StatusBarPanel[] { firstPart, secondPart, panMessage, panCaps, panNum });
			firstPart.Text = "Ready";
			try
			{
				ReadPreferences();
			}
			catch (Exception ex)
			{
				MessageBox.Show("Option-PDF.xml cannot be read: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void frmMain_Activated(object sender, System.EventArgs e)
		{
			FitViewers();
		}

		private void frmMain_SizeChanged(object sender, System.EventArgs e)
		{
			FitViewers();
		}

		private void splitter1_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
			FitViewers();
		}

		private void splitter2_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
			FitViewers();
		}

		/// <summary>Fits the Acrobat views to their panels; a resize never fails.</summary>
		private void FitViewers()
		{
			try
			{
				if (oPDFApp != null)
					oPDFApp.Maximize(panel4);
			}
			catch
			{ }
			try
			{
				if (oPDFAppForProcess != null)
					oPDFAppForProcess.Maximize(panel_process);
			}
			catch
			{ }
		}

		private void lblClient_SizeChanged(object sender, System.EventArgs e)
		{
			FitLabel(lblClient, sClientLabel);
		}

		private void lblClient_TextChanged(object sender, System.EventArgs e)
		{
			FitLabel(lblClient, sClientLabel);
		}

		private void lblprocessedFile_SizeChanged(object sender, System.EventArgs e)
		{
			FitLabel(lblprocessedFile, sProcessedLabel);
		}

		private void lblprocessedFile_TextChanged(object sender, System.EventArgs e)
		{
			FitLabel(lblprocessedFile, sProcessedLabel);
		}

		private void lblSummaryReport_SizeChanged(object sender, System.EventArgs e)
		{
			FitLabel(lblSummaryReport, sSummaryReportLabel);
		}

		private string sSummaryReportLabel;

		/// <summary>Shows sFullText in the label, its path shortened in the middle with "..." when it is too wide.</summary>
		private void FitLabel(Label lbl, string sFullText)
		{
			if (sFullText == null || lbl.Width <= 0)
				return;
			string sText = sFullText;
			int iCut = sFullText.Length / 2;
			while (TextRenderer.MeasureText(sText, lbl.Font).Width + 20 > lbl.Width && iCut > 10 && sFullText.Length - iCut > 10)
			{
				sText = sFullText.Substring(0, 20) + "..." + sFullText.Substring(iCut);
				iCut++;
			}
			if (lbl.Text != sText)
				lbl.Text = sText;
		}

		private void keyStateCaps_KeyChanged(object sender, MbKeyState.KeyChangedEventArgs e)
		{
			panCaps.Text = e.IsOn ? "CAPS" : "";
		}

		private void keyStateNum_KeyChanged(object sender, MbKeyState.KeyChangedEventArgs e)
		{
			panNum.Text = e.IsOn ? "NUM" : "";
		}
		#endregion

		#region Menu tips in the status bar
		private void ShowTip(string sTip)
		{
			panMessage.Text = sTip;
		}

		private void mnuMain_MouseLeave(object sender, System.EventArgs e)
		{
			panMessage.Text = "";
		}

		private void MainForm_MouseLeave(object sender, System.EventArgs e)
		{
			panMessage.Text = "";
		}

		/// <summary>Shows the tip of the toolbar button under the mouse.</summary>
		private void MainForm_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			foreach (ToolBarButton btn in tbrMain.Buttons)
			{
				if (btn.Rectangle.Contains(e.X, e.Y))
				{
					panMessage.Text = btn.ToolTipText;
					return;
				}
			}
		}

		private void mnuFile_Select(object sender, System.EventArgs e) { ShowTip("Open, save, mail and print documents and the summary report"); }
		private void mnuOpen_Select(object sender, System.EventArgs e) { ShowTip("Open a source PDF file and the processed file to compare with it"); }
		private void mnuSave_Select(object sender, System.EventArgs e) { ShowTip("Save the summary report to a file"); }
		private void mnuMail_Select(object sender, System.EventArgs e) { ShowTip("Send the summary report by mail"); }
		private void mnuPrint_Select(object sender, System.EventArgs e) { ShowTip("Print the source and/or the processed file"); }
		private void mnuPrintSR_Select(object sender, System.EventArgs e) { ShowTip("Print the summary report"); }
		private void mnuExit_Select(object sender, System.EventArgs e) { ShowTip("Quit CompareDocs-PDF"); }
		private void mnuFind_Select(object sender, System.EventArgs e) { ShowTip("Find a word in the summary report"); }
		private void mnuFilterSource_Select(object sender, System.EventArgs e) { ShowTip("List only the data missing in the source file"); }
		private void mnuFilterProcessed_Select(object sender, System.EventArgs e) { ShowTip("List only the data missing in the processed file"); }
		private void mnuDataMismatch_Select(object sender, System.EventArgs e) { ShowTip("List only the data mismatches"); }
		private void mnuAllMismatch_Select(object sender, System.EventArgs e) { ShowTip("List all mismatches"); }
		private void mnuView_Select(object sender, System.EventArgs e) { ShowTip("Show or hide parts of the window"); }
		private void mnuToolbar_Select(object sender, System.EventArgs e) { ShowTip("Show or hide the toolbar"); }
		private void mnuStatusbar_Select(object sender, System.EventArgs e) { ShowTip("Show or hide the status bar"); }
		private void mnuSummaryReport_Select(object sender, System.EventArgs e) { ShowTip("Show or hide the summary report"); }
		private void mnuSplitter_Select(object sender, System.EventArgs e) { ShowTip("Show the two documents side by side or one above the other"); }
		private void mnuTools_Select(object sender, System.EventArgs e) { ShowTip("Compare the documents and set the options"); }
		private void mnuCompareData_Select(object sender, System.EventArgs e) { ShowTip("Compare the processed file with the source file"); }
		private void mnuOption_Select(object sender, System.EventArgs e) { ShowTip("Set the preferences of the comparison and the mail"); }
		private void mnuInfo_Select(object sender, System.EventArgs e) { ShowTip("Information about CompareDocs-PDF"); }
		private void mnuAbout_Select(object sender, System.EventArgs e) { ShowTip("Show the product name and version"); }
		#endregion

		#region Menu and toolbar commands
		private void tbrMain_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			switch (Convert.ToString(e.Button.Tag))
			{
				case "1": mnuOpen_Click(sender, e); break;
				case "2": mnuCompareData_Click(sender, e); break;
				case "3": mnuMail_Click(sender, e); break;
				case "4": mnuSummaryReport_Click(sender, e); break;
				case "5": mnuSplitter_Click(sender, e); break;
				case "7": mnuPrint_Click(sender, e); break;
				case "9": mnuPrintSR_Click(sender, e); break;
				case "14": mnuAbout_Click(sender, e); break;
				case "15": mnuFilterSource_Click(sender, e); break;
				case "16": mnuFilterProcessed_Click(sender, e); break;
				case "17": mnuDataMismatch_Click(sender, e); break;
				case "18": mnuAllMismatch_Click(sender, e); break;
			}
		}

		private void mnuOpen_Click(object sender, System.EventArgs e)
		{
			ResetMarking();
			SelectDocs oSelectDocs = new SelectDocs();
			oSelectDocs.ShowDialog(this);
			oSelectDocs.Dispose();
		}

		private void mnuCompareData_Click(object sender, System.EventArgs e)
		{
			Compare();
		}

		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void mnuAbout_Click(object sender, System.EventArgs e)
		{
			frmAbout oAbout = new frmAbout();
			oAbout.ShowDialog(this);
			oAbout.Dispose();
		}

		private void mnuPrint_Click(object sender, System.EventArgs e)
		{
			frmPrint oPrint = new frmPrint(this);
			oPrint.ShowDialog(this);
			oPrint.Dispose();
		}

		private void mnuToolbar_Click(object sender, System.EventArgs e)
		{
			tbrMain.Visible = !tbrMain.Visible;
			mnuToolbar.Checked = tbrMain.Visible;
		}

		private void mnuStatusbar_Click(object sender, System.EventArgs e)
		{
			sbrMain.Visible = !sbrMain.Visible;
			mnuStatusbar.Checked = sbrMain.Visible;
		}

		private void mnuSummaryReport_Click(object sender, System.EventArgs e)
		{
			panel2.Visible = !panel2.Visible;
			splitter2.Visible = panel2.Visible;
			mnuSummaryReport.Checked = panel2.Visible;
		}

		/// <summary>Puts the two documents one above the other (checked) or side by side.</summary>
		private void mnuSplitter_Click(object sender, System.EventArgs e)
		{
			mnuSplitter.Checked = !mnuSplitter.Checked;
			groupbox_org.Dock = mnuSplitter.Checked ? DockStyle.Top : DockStyle.Left;
			splitter1.Dock = groupbox_org.Dock;
			splitter1.Size = new Size(4, 4);	// a thin bar across or down; Mono keeps the size it had
			if (mnuSplitter.Checked)
				groupbox_org.Height = panel1.Height / 2;
			else
				groupbox_org.Width = panel1.Width / 2;
			FitViewers();
		}
		#endregion

		#region Controls and viewers
		/// <summary>A new, empty summary report list in the summary panel.</summary>
		private void ImLb_reset()
		{
			if (ImLb != null)
			{
				groupBox_summary.Controls.Remove(ImLb);
				ImLb.Dispose();
			}
			ImLb = new DotNetListBox();
			ImLb.Dock = DockStyle.Fill;
			ImLb.ImageList = imglstMain;
			ImLb.Font = this.Font;
			ImLb.SelectedIndexChanged += new System.EventHandler(this.ImLb_SelectedIndexChanged);
			groupBox_summary.Controls.Add(ImLb);
			ImLb.BringToFront();
		}

		/// <summary>Enables the menus and the toolbar, or disables them while a comparison runs.</summary>
		public void ActivateToolbar(bool bStatus)
		{
			tbrMain.Enabled = bStatus;
			foreach (MenuItem mnu in mnuMain.MenuItems)
				mnu.Enabled = bStatus;
		}

		/// <summary>Compare, Print and the zoom box need a loaded pair.</summary>
		public void ActivateControls(bool bStatus)
		{
			mnuCompareData.Enabled = bStatus;
			tbrbtnCompareData.Enabled = bStatus;
			mnuPrint.Enabled = bStatus;
			tbrbtnPrint.Enabled = bStatus;
			cboZoom.Enabled = bStatus;
			cboZoom.Visible = bStatus;
		}

		/// <summary>Save, Mail and Print Summary Report need a summary report.</summary>
		public void ActivateControlsSummary(bool bStatus)
		{
			mnuSave.Enabled = bStatus;
			mnuMail.Enabled = bStatus;
			tbrbtnMail.Enabled = bStatus;
			mnuPrintSR.Enabled = bStatus;
			tbrbtnPrintSR.Enabled = bStatus;
		}

		/// <summary>Find and the filters of the summary report.</summary>
		public void ActivateSearch(bool bStatus)
		{
			mnuFind.Enabled = bStatus;
			mnuFilterSource.Enabled = bStatus;
			mnuFilterProcessed.Enabled = bStatus;
			mnuDataMismatch.Enabled = bStatus;
			mnuAllMismatch.Enabled = bStatus;
			tbrbtnFilterSource.Enabled = bStatus;
			tbrbtnFilterProcess.Enabled = bStatus;
			tbrbtnFilterMismatch.Enabled = bStatus;
			tbrbtnRefresh.Enabled = bStatus;
		}

		/// <summary>Gives the source document's view the focus.</summary>
		public void ActivateClientFile()
		{
			if (panel4.Controls.Count > 0)
				panel4.Controls[0].Focus();
		}

		/// <summary>
		/// Deletes the temp copies: the two viewers' files when they are copies or merges that
		/// SelectDocs made in the temp folder, and every File that Option-PDF.xml lists.
		/// </summary>
		public void DeleteFiles(string sUrl1, string sUrl2)
		{
			string sTemp = System.IO.Path.GetTempPath();
			foreach (string sUrl in new string[] { sUrl1, sUrl2 })
			{
				string sPath = sUrl == null ? "" : sUrl.Replace("file:///", "").Replace("%20", " ");
				string sName = System.IO.Path.GetFileName(sPath);
				try
				{
					if (sPath == sTemp + sName && (sName.Contains("tempPro") || sName.StartsWith("Merge.")) && File.Exists(sPath))
					{
						File.SetAttributes(sPath, FileAttributes.Normal);
						File.Delete(sPath);
					}
				}
				catch
				{ }
			}
			try
			{
				XmlDocument xmld = new XmlDocument();
				xmld.Load(OptionFile);
				XmlNode xmlFiles = xmld.DocumentElement.ChildNodes[1];
				foreach (XmlNode xmlFile in xmlFiles.SelectNodes("File"))
				{
					try
					{
						if (xmlFile.InnerText.Length > 0 && File.Exists(xmlFile.InnerText))
						{
							File.SetAttributes(xmlFile.InnerText, FileAttributes.Normal);
							File.Delete(xmlFile.InnerText);
						}
						xmlFiles.RemoveChild(xmlFile);
					}
					catch
					{ }
				}
				xmld.Save(OptionFile);
			}
			catch
			{ }
		}

		/// <summary>The Acrobat wrapper of the source PDF, named by the run's guid.</summary>
		public void ObjectInitPDF()
		{
			oPDFApp = new PDFApp(sGuid);
		}

		/// <summary>The Acrobat wrapper of a processed PDF, named by its own guid.</summary>
		public void ObjectInitPDFForProcessed(string sProcessGuid)
		{
			oPDFAppForProcess = new PDFApp(sProcessGuid);
		}

		/// <summary>
		/// Keeps a Word document that a viewer loaded: 'P' the processed one (NewBrowseDoc), 'S' the
		/// source one (NewWddoc), each with the EmbedExcel object that ExtractData reads it through.
		/// </summary>
		public bool ObjectInit(ref Word.Document doc, char What)
		{
			if (doc == null)
				return false;
			if (What == 'P')
			{
				NewBrowseDoc = doc;
				oEmbedExcelOfProcess = null;
			}
			else
			{
				NewWddoc = doc;
				oEmbedExcel = new EmbedExcel(doc, ref orgTextWithBellChar, this, ref axWebBrowser2);
			}
			return true;
		}

		/// <summary>Reads the page text of a loaded text or HTML file, as Compare and the marker use it.</summary>
		public void ObjectInitForProcessedFile()
		{
			htmlMain = browProcessed.Document as mshtml.IHTMLDocument2;
			if (htmlMain != null)
			{
				sProcessText = htmlMain.body.innerText;
				LenOfProcessFile = sProcessText.Length;
			}
		}

		/// <summary>A new processed-file viewer, as the designer makes it.</summary>
		public void InitBrowProcessed()
		{
			browProcessed = new AxSHDocVw.AxWebBrowser();
			((System.ComponentModel.ISupportInitialize)(browProcessed)).BeginInit();
			browProcessed.ContainingControl = this;
			browProcessed.Dock = System.Windows.Forms.DockStyle.Fill;
			browProcessed.StatusTextChange += new AxSHDocVw.DWebBrowserEvents2_StatusTextChangeEventHandler(this.browProcessed_StatusTextChange);
			browProcessed.DocumentComplete += new AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEventHandler(this.browProcessed_DocumentComplete);
			panel_process.Controls.Add(browProcessed);
			((System.ComponentModel.ISupportInitialize)(browProcessed)).EndInit();
		}

		/// <summary>A new hidden viewer for the Word companion document, behind the source view.</summary>
		public void InitAxWebBrowser2()
		{
			axWebBrowser2 = new AxSHDocVw.AxWebBrowser();
			((System.ComponentModel.ISupportInitialize)(axWebBrowser2)).BeginInit();
			axWebBrowser2.ContainingControl = this;
			axWebBrowser2.Location = new System.Drawing.Point(16, 56);
			axWebBrowser2.Size = new System.Drawing.Size(300, 150);
			groupbox_org.Controls.Add(axWebBrowser2);
			axWebBrowser2.SendToBack();
			((System.ComponentModel.ISupportInitialize)(axWebBrowser2)).EndInit();
		}

		/// <summary>Releases the Word documents of the previous pair and gives a fresh hidden viewer.</summary>
		public void ResetBrowsers()
		{
			Dummy = null;
			NewBrowseDoc = null;
			oEmbedExcelOfProcess = null;
			axWebBrowser2.Dispose();
			InitAxWebBrowser2();
		}
		#endregion
		#region Comparison
		/// <summary>Moves every pending symbol position after the one replaced (iReplaced) by the replacement's change in length.</summary>
		void UpdateArray(ref int[] aIndex, int iReplaced, int iShift)
		{
			for (int i = 0; i < aIndex.Length; i++)
			{
				if (i != iReplaced && aIndex[i] > aIndex[iReplaced])
					aIndex[i] += iShift;
			}
		}

		/// <summary>The report images of the three mismatch types, as the filter buttons show them.</summary>
		public const int MissingInSource = 13, MissingInProcessed = 12, DataMismatch = 11;

		/// <summary>Resets the comparison: counters, the mismatch table and the report list.</summary>
		public void VarInit()
		{
			iClientFileWordCounter = 0;
			iProcessedFileWordCounter = 0;
			iArrTmp = new int[7];
			mismatchNo = 0;
			PrevPer = 0;
			drCol = null;
			htMismatchIndex = null;
			dtMisMatch = new DataTable("MisMatch");
			foreach (string sColumn in new string[] { "No", "Image", "SrcStart", "SrcLen", "ProStart", "ProLen", "Page" })
				dtMisMatch.Columns.Add(sColumn, typeof(int));
			foreach (string sColumn in new string[] { "Type", "Source", "Processed" })
				dtMisMatch.Columns.Add(sColumn, typeof(string));
			ImLb.Clear();
			sSummaryReportLabel = sSummary;
			lblSummaryReport.Text = sSummary;
		}

		/// <summary>
		/// The words of a text with their offsets: pieces between delimiters (and em dashes when they
		/// are ignored), each SPChar token without spaces a word of its own; bullets are left out when
		/// they are ignored.
		/// </summary>
		private List<int[]> Words(string sText, ArrayList aBullet)
		{
			List<int[]> aWords = new List<int[]>();
			int iStart = -1;
			for (int i = 0; i <= sText.Length; i++)
			{
				bool bDelim = i == sText.Length || sText[i] == cDelim || (bIgnoreEmDash && sText[i] == '\u2014');
				if (!bDelim && iStart < 0)
					iStart = i;
				if (!bDelim || iStart < 0)
					continue;
				int iWord = iStart;
				while (iWord < i)
				{
					int iToken = i, iTokenLen = 0;
					foreach (string sChar in SPChar)
					{
						if (sChar.Trim() != sChar)
							continue;
						int iFound = sText.IndexOf(sChar, iWord, i - iWord, StringComparison.Ordinal);
						if (iFound >= 0 && iFound < iToken)
						{
							iToken = iFound;
							iTokenLen = sChar.Length;
						}
					}
					if (iToken > iWord)
						AddWord(aWords, sText, iWord, iToken - iWord, aBullet);
					if (iTokenLen > 0)
						AddWord(aWords, sText, iToken, iTokenLen, aBullet);
					iWord = iToken + iTokenLen;
				}
				iStart = -1;
			}
			return aWords;
		}

		private void AddWord(List<int[]> aWords, string sText, int iStart, int iLength, ArrayList aBullet)
		{
			if (bIgnoreBullet && aBullet != null && aBullet.Contains(sText.Substring(iStart, iLength)))
				return;
			aWords.Add(new int[] { iStart, iLength });
		}

		private bool SameWord(string sText1, int[] aWord1, string sText2, int[] aWord2)
		{
			return aWord1[1] == aWord2[1] && string.Compare(sText1, aWord1[0], sText2, aWord2[0], aWord1[1],
				bIgnoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) == 0;
		}

		/// <summary>
		/// Whether the words from iSrc and iPro on agree for NoofWdChk words, or for as many as are
		/// left; at the end of both texts they agree, at the end of one only they do not.
		/// </summary>
		private bool Agree(List<int[]> aSrc, List<int[]> aPro, int iSrc, int iPro)
		{
			int iCount = Math.Min(NoofWdChk, Math.Min(aSrc.Count - iSrc, aPro.Count - iPro));
			if (iCount <= 0)
				return iSrc == aSrc.Count && iPro == aPro.Count;
			for (int k = 0; k < iCount; k++)
			{
				if (!SameWord(orgText, aSrc[iSrc + k], ProText, aPro[iPro + k]))
					return false;
			}
			return true;
		}

		/// <summary>The bullets of the processed file's type.</summary>
		private ArrayList ProcessedBullets()
		{
			string sLabel = sProcessedLabel.ToLower();
			if (sLabel.EndsWith(".txt"))
				return aASCIIBullet;
			if (sLabel.EndsWith(".htm") || sLabel.EndsWith(".html"))
				return aHTMLBullet;
			return aWordBullet;
		}

		/// <summary>
		/// Compares the words of orgText (source) and ProText (processed) in order. At a difference
		/// it looks ahead up to SearchUpToWord words on each side for the nearest place where the
		/// next words agree; the words passed over are one mismatch. When nothing agrees within the
		/// window the two words are a data mismatch. The Stop dialog shows the progress and may end it.
		/// </summary>
		public void CompareWords(Stop oStop)
		{
			List<int[]> aSrc = Words(orgText, aWordBullet);
			List<int[]> aPro = Words(ProText, ProcessedBullets());
			int iLoop = 0;
			while (iClientFileWordCounter < aSrc.Count || iProcessedFileWordCounter < aPro.Count)
			{
				if (oStop.StopProcess == 1)
					break;
				int iPer = aSrc.Count == 0 ? 100 : iClientFileWordCounter * 100 / aSrc.Count;
				if (iPer != PrevPer || ++iLoop % 500 == 0)
				{
					PrevPer = iPer;
					oStop.Progress(iPer);
				}
				int iSrc = iClientFileWordCounter, iPro = iProcessedFileWordCounter;
				if (iSrc < aSrc.Count && iPro < aPro.Count && SameWord(orgText, aSrc[iSrc], ProText, aPro[iPro]))
				{
					iClientFileWordCounter++;
					iProcessedFileWordCounter++;
					continue;
				}
				int iSkipSrc = 1, iSkipPro = 1;
				// When one text has ended, the rest of the other is missing in it.
				bool bFound = iSrc == aSrc.Count || iPro == aPro.Count;
				if (bFound)
				{
					iSkipSrc = aSrc.Count - iSrc;
					iSkipPro = aPro.Count - iPro;
				}
				for (int iDistance = 1; iDistance <= 2 * SearchUpToWord && !bFound; iDistance++)
				{
					for (int a = Math.Max(0, iDistance - SearchUpToWord); a <= Math.Min(iDistance, SearchUpToWord) && !bFound; a++)
					{
						int b = iDistance - a;
						if (iSrc + a > aSrc.Count || iPro + b > aPro.Count)
							continue;
						if (Agree(aSrc, aPro, iSrc + a, iPro + b))
						{
							iSkipSrc = a;
							iSkipPro = b;
							bFound = true;
						}
					}
				}
				if (!bFound)
				{
					// Nothing agrees within the window: the two words differ and both sides move on
					// one word.
					iSkipSrc = 1;
					iSkipPro = 1;
				}
				AddMismatch(aSrc, aPro, iSrc, iSkipSrc, iPro, iSkipPro);
				iClientFileWordCounter += iSkipSrc;
				iProcessedFileWordCounter += iSkipPro;
			}
			oStop.Progress(100);
		}

		/// <summary>
		/// Records the words iSrc..iSrc+iSrcCount and iPro..iPro+iProCount as one mismatch: iArrTmp
		/// holds the source start and length, the processed start and length, the image, and the
		/// two word counts. A side with no words gets an empty span where its next word starts.
		/// </summary>
		private void AddMismatch(List<int[]> aSrc, List<int[]> aPro, int iSrc, int iSrcCount, int iPro, int iProCount)
		{
			iArrTmp[0] = iSrc < aSrc.Count ? aSrc[iSrc][0] : orgText.Length;
			iArrTmp[1] = iSrcCount == 0 ? 0 : aSrc[iSrc + iSrcCount - 1][0] + aSrc[iSrc + iSrcCount - 1][1] - iArrTmp[0];
			iArrTmp[2] = iPro < aPro.Count ? aPro[iPro][0] : ProText.Length;
			iArrTmp[3] = iProCount == 0 ? 0 : aPro[iPro + iProCount - 1][0] + aPro[iPro + iProCount - 1][1] - iArrTmp[2];
			iArrTmp[4] = iSrcCount == 0 ? MissingInSource : iProCount == 0 ? MissingInProcessed : DataMismatch;
			iArrTmp[5] = iSrcCount;
			iArrTmp[6] = iProCount;
			mismatchNo++;
			DataRow dr = dtMisMatch.NewRow();
			dr["No"] = mismatchNo;
			dr["Image"] = iArrTmp[4];
			dr["Type"] = MismatchType(iArrTmp[4]);
			dr["SrcStart"] = iArrTmp[0];
			dr["SrcLen"] = iArrTmp[1];
			dr["ProStart"] = iArrTmp[2];
			dr["ProLen"] = iArrTmp[3];
			dr["Page"] = 0;
			dr["Source"] = System.Text.RegularExpressions.Regex.Replace(orgText.Substring(iArrTmp[0], iArrTmp[1]), @"\s+", " ");
			dr["Processed"] = System.Text.RegularExpressions.Regex.Replace(ProText.Substring(iArrTmp[2], iArrTmp[3]), @"\s+", " ");
			dtMisMatch.Rows.Add(dr);
			ImLb.Add(ReportLine(dr), iArrTmp[4]);
			ShowMismatchCount();
		}

		public static string MismatchType(int iImage)
		{
			return iImage == MissingInSource ? "Data missing in Source file" : iImage == MissingInProcessed ? "Data missing in Processed file" : "Data mismatch";
		}

		/// <summary>The report line of a mismatch: number, type, source page when known, the words on each side.</summary>
		private string ReportLine(DataRow dr)
		{
			return dr["No"] + ". " + dr["Type"] + ((int)dr["Page"] > 0 ? " (Page " + dr["Page"] + ")" : "")
				+ " - Source: \"" + dr["Source"] + "\" Processed: \"" + dr["Processed"] + "\"";
		}

		private void ShowMismatchCount()
		{
			sSummaryReportLabel = sSummary + ": " + ImLb.Count + (ImLb.Count == 1 ? " mismatch" : " mismatches");
			lblSummaryReport.Text = sSummaryReportLabel;
		}

		/// <summary>The source offset in orgTextWithBellChar, taking back the length changes of ReplaceSymbols.</summary>
		private int SourceOffset(int iPos)
		{
			int iShift = 0;
			if (iSymbolCount != null)
			{
				for (int k = 0; k < iSymbolCount.GetLength(0) && iSymbolCount[k, 0] < iPos; k++)
					iShift = iSymbolCount[k, 1];
			}
			return Math.Max(0, iPos - iShift);
		}

		/// <summary>Adds to each mismatch the source page that it starts on, from the PDF's page ends.</summary>
		public void UpdateListBoxPdfpageNo()
		{
			if (dtMisMatch == null || oPDFApp == null || oPDFApp.aPageDetail == null)
				return;
			foreach (DataRow dr in dtMisMatch.Rows)
			{
				int iPos = SourceOffset((int)dr["SrcStart"]);
				int iPage = oPDFApp.aPageDetail.Length;
				for (int i = 0; i < oPDFApp.aPageDetail.Length; i++)
				{
					if (iPos < oPDFApp.aPageDetail[i])
					{
						iPage = i + 1;
						break;
					}
				}
				dr["Page"] = iPage;
			}
			RefreshList();
		}

		/// <summary>Lists the mismatches of the current filter (drCol), or all of them.</summary>
		private void RefreshList()
		{
			ImLb.Clear();
			foreach (DataRow dr in ListedRows())
				ImLb.Add(ReportLine(dr), (int)dr["Image"]);
			ShowMismatchCount();
		}

		private DataRow[] ListedRows()
		{
			if (drCol != null)
				return drCol;
			DataRow[] aRows = new DataRow[dtMisMatch.Rows.Count];
			dtMisMatch.Rows.CopyTo(aRows, 0);
			return aRows;
		}
		#endregion
		#region Showing a mismatch
		private void ImLb_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The marking waits for the list to settle, so that keys held down mark only where they stop.
			timer1.Stop();
			timer1.Start();
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			timer1.Stop();
			if (ImLb.SelectedIndex >= 0)
				MarkMismatch(ImLb.SelectedIndex);
		}

		/// <summary>Marks the listed mismatch iIndex in both documents in its type's colour and scrolls both to it.</summary>
		public void MarkMismatch(int iIndex)
		{
			DataRow dr = ListedRows()[iIndex];
			int iColor = MissingInSource - (int)dr["Image"];
			int iSrcStart = SourceOffset((int)dr["SrcStart"]);
			int iSrcLen = SourceOffset((int)dr["SrcStart"] + (int)dr["SrcLen"]) - iSrcStart;
			int iProStart = (int)dr["ProStart"], iProLen = (int)dr["ProLen"];
			secondPart.Text = "Mismatch " + dr["No"] + " of " + dtMisMatch.Rows.Count;
			this.Cursor = Cursors.WaitCursor;
			try
			{
				MarkPDF(oPDFApp, orgTextWithBellChar, iSrcStart, iSrcLen);
			}
			catch
			{ }
			try
			{
				string sLabel = sProcessedLabel.ToLower();
				if (sLabel.EndsWith(".pdf"))
				{
					MarkPDF(oPDFAppForProcess, prevTextWithBellChar, iProStart, iProLen);
				}
				else if (sLabel.EndsWith(".doc") || sLabel.EndsWith(".rtf"))
				{
					// A position in the text with the Excel cells read in is turned back into a
					// position in the document, or into a position in one Excel object's cells.
					TextToMark_process = prevTextWithBellChar.Substring(iProStart, iProLen);
					int[] aPos = new int[] { iProStart, -1 };
					int iLen = iProLen;
					if (oEmbedExcelOfProcess != null)
					{
						oEmbedExcelOfProcess.ClearMarking();
						oEmbedExcelOfProcess.GetOrgPos(ref aPos, ref iLen, aColorIndex[iColor]);
					}
					if (aPos[1] >= 0)
					{
						string sNone = "";
						oMarker1.WordHighlight_Range(ref NewBrowseDoc, 0, 0, Word.WdUnits.wdCharacter, -1, ref sNone, iIndex);
						oEmbedExcelOfProcess.MarkEmbedData(ref aPos[0], ref iLen, aPos[1], aColorIndex[iColor]);
					}
					else
						oMarker1.WordHighlight_Range(ref NewBrowseDoc, aColorIndex[iColor], iLen, Word.WdUnits.wdCharacter, aPos[0], ref TextToMark_process, iIndex);
				}
				else
				{
					oMarker1.HighLightText(browProcessed, iProStart, iProLen, aHex[iColor], sProcessText, ref LenOfProcessFile);
				}
			}
			catch
			{ }
			this.Cursor = Cursors.Default;
		}

		/// <summary>Marks [iStart, iStart+iLength) of a PDF's text in its view, its previous marks cleared.</summary>
		private static void MarkPDF(PDFApp oApp, string sTextWithBellChar, int iStart, int iLength)
		{
			oApp.orgTextWithBellChar = sTextWithBellChar;
			string sMark = sTextWithBellChar.Substring(iStart, iLength);
			oApp.ClearAnnotation();
			oApp.HighLightPDF(iStart, iLength, ref sMark);
		}

		/// <summary>Clears every mark in both documents.</summary>
		public void ResetMarking()
		{
			try
			{
				if (oPDFApp != null)
					oPDFApp.ClearAnnotation();
				if (oPDFAppForProcess != null)
					oPDFAppForProcess.ClearAnnotation();
				if (oMarker1 != null && sProcessedLabel != null)
				{
					string sLabel = sProcessedLabel.ToLower();
					if ((sLabel.EndsWith(".doc") || sLabel.EndsWith(".rtf")) && NewBrowseDoc != null)
					{
						string sNone = "";
						oMarker1.WordHighlight_Range(ref NewBrowseDoc, 0, 0, Word.WdUnits.wdCharacter, -1, ref sNone, 0);
					}
					else if (browProcessed != null && browProcessed.Document is mshtml.IHTMLDocument2)
					{
						oMarker1.HighLightText(browProcessed, 0, 0, "#FFFFFF", sProcessText, ref LenOfProcessFile);
					}
				}
				if (oEmbedExcelOfProcess != null)
					oEmbedExcelOfProcess.ClearMarking();
			}
			catch
			{ }
		}
		#endregion

		#region Filtering, finding and saving the summary report
		/// <summary>Lists only the mismatches with report image iImage, or all of them for 0.</summary>
		private void FilterReport(int iImage)
		{
			if (dtMisMatch == null)
				return;
			drCol = iImage == 0 ? null : dtMisMatch.Select("Image = " + iImage, "No");
			RefreshList();
		}

		private void mnuFilterSource_Click(object sender, System.EventArgs e)
		{
			FilterReport(MissingInSource);
		}

		private void mnuFilterProcessed_Click(object sender, System.EventArgs e)
		{
			FilterReport(MissingInProcessed);
		}

		private void mnuDataMismatch_Click(object sender, System.EventArgs e)
		{
			FilterReport(DataMismatch);
		}

		private void mnuAllMismatch_Click(object sender, System.EventArgs e)
		{
			FilterReport(0);
		}

		/// <summary>Selects, and so marks, the next listed mismatch after the selected one that holds a word.</summary>
		private void mnuFind_Click(object sender, System.EventArgs e)
		{
			string sWord = Microsoft.VisualBasic.Interaction.InputBox("Find what:", "Find in Summary Report", "", -1, -1);
			if (sWord.Trim().Length == 0)
				return;
			int iFound = FindInReport(sWord, ImLb.SelectedIndex + 1);
			if (iFound < 0)
				MessageBox.Show("\"" + sWord + "\" not found.", "Find in Summary Report", MessageBoxButtons.OK, MessageBoxIcon.Information);
			else
				ImLb.SelectedIndex = iFound;
		}

		/// <summary>The index of the first listed item from iFrom on that holds sWord, case ignored, or -1.</summary>
		public int FindInReport(string sWord, int iFrom)
		{
			for (int i = Math.Max(0, iFrom); i < ImLb.Count; i++)
			{
				if (ImLb.GetText(i).IndexOf(sWord.Trim(), StringComparison.OrdinalIgnoreCase) >= 0)
					return i;
			}
			return -1;
		}

		private void mnuSave_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog dlgSave = new SaveFileDialog();
			dlgSave.Filter = "Text files (*.txt)|*.txt";
			dlgSave.FileName = "Summary Report.txt";
			if (dlgSave.ShowDialog(this) == DialogResult.OK)
				File.WriteAllText(dlgSave.FileName, SummaryReport());
		}

		/// <summary>The summary report as listed: the two files, the date, the counts by type, a line a mismatch.</summary>
		public string SummaryReport()
		{
			DataRow[] aRows = ListedRows();
			StringBuilder sb = new StringBuilder();
			sb.Append("CompareDocs-PDF v1.10.1 Summary Report\r\n");
			sb.Append("Source File: " + FileOfLabel(sClientLabel) + "\r\n");
			sb.Append("Processed File: " + FileOfLabel(sProcessedLabel) + "\r\n");
			sb.Append("Date: " + DateTime.Now.ToString("yyyy-MM-dd HH:mm") + "\r\n");
			foreach (int iImage in new int[] { MissingInSource, MissingInProcessed, DataMismatch })
				sb.Append(MismatchType(iImage) + ": " + Array.FindAll(aRows, dr => (int)dr["Image"] == iImage).Length + "\r\n");
			sb.Append("Total: " + aRows.Length + "\r\n\r\n");
			sb.Append("No\tType\tPage\tSource\tProcessed\r\n");
			foreach (DataRow dr in aRows)
				sb.Append(dr["No"] + "\t" + dr["Type"] + "\t" + dr["Page"] + "\t" + dr["Source"] + "\t" + dr["Processed"] + "\r\n");
			return sb.ToString();
		}

		private static string FileOfLabel(string sLabel)
		{
			if (sLabel == null)
				return "";
			int iColon = sLabel.IndexOf("File:");
			return iColon < 0 ? sLabel.Trim() : sLabel.Substring(iColon + 5).Trim();
		}
		#endregion
		#region Zoom, options, mail and printing the report
		private void timer2_Tick(object sender, System.EventArgs e)
		{
			// The HTML page has stopped changing: its text is read again.
			timer2.Stop();
			ObjectInitForProcessedFile();
		}

		private void cboZoom_MouseEnter(object sender, System.EventArgs e)
		{
			ShowTip("Zoom of the PDF documents");
		}

		private void cboZoom_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			ZoomPDF(Convert.ToString(cboZoom.SelectedItem));
		}

		private void cboZoom_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
				ZoomPDF(cboZoom.Text);
		}

		private void cboZoom_LostFocus(object sender, System.EventArgs e)
		{
			ZoomPDF(cboZoom.Text);
		}

		private int iZoom = 100;

		/// <summary>Zooms the PDF views to a percentage from 10% to 500%; anything else is refused.</summary>
		public void ZoomPDF(string sZoom)
		{
			int iPercent;
			if (!int.TryParse(sZoom.Trim().TrimEnd('%').Trim(), out iPercent) || iPercent < 10 || iPercent > 500)
			{
				cboZoom.Text = iZoom + "%";	// before the message takes the focus, so that LostFocus finds a right zoom
				MessageBox.Show("Please enter a zoom from 10% to 500%.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			iZoom = iPercent;
			cboZoom.Text = iZoom + "%";
			foreach (PDFApp oApp in new PDFApp[] { oPDFApp, oPDFAppForProcess })
			{
				if (oApp != null && oApp.oAVDoc != null)
					((Acrobat.CAcroAVPageView)oApp.oAVDoc.GetAVPageView()).ZoomTo(0, (short)iZoom);
			}
		}

		private void mnuOption_Click(object sender, System.EventArgs e)
		{
			frmOptions oOptions = new frmOptions(this);
			oOptions.ShowDialog(this);
			oOptions.Dispose();
		}

		private void mnuMail_Click(object sender, System.EventArgs e)
		{
			frmMail oMail = new frmMail(this);
			oMail.ShowDialog(this);
			oMail.Dispose();
		}

		/// <summary>Prints the summary report as listed, through a browser of its own.</summary>
		private void mnuPrintSR_Click(object sender, System.EventArgs e)
		{
			string sReport = System.IO.Path.GetTempPath() + sGuid + "SummaryReport.txt";
			AxSHDocVw.AxWebBrowser browReport = new AxSHDocVw.AxWebBrowser();
			try
			{
				File.WriteAllText(sReport, SummaryReport());
				object oUrl = sReport, oMissing = null;
				browReport.Navigate2(ref oUrl, ref oMissing, ref oMissing, ref oMissing, ref oMissing);
				while (browReport.ReadyState != SHDocVw.tagREADYSTATE.READYSTATE_COMPLETE)
					Application.DoEvents();
				browReport.ExecWB(SHDocVw.OLECMDID.OLECMDID_PRINT, SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_PROMPTUSER, ref oMissing, ref oMissing);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				browReport.Dispose();
				File.Delete(sReport);
			}
		}
		#endregion
	}
}
