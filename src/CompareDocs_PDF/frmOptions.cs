/*
 * Edits the main form's comparison and mail preferences in a tabbed dialog. The constructor copies
 * every setting into a control and converts it on the way: the symbol table becomes "symbol=text"
 * lines, the bullet and tag lists become space-separated text, a negative run count becomes an
 * empty box, and 1-based colour numbers become 0-based combo indexes. The OK handler reverses each
 * conversion. It validates the run counts, the file types and the symbol lines before it assigns
 * anything, so a rejected OK leaves the main form unchanged. It then stores everything and writes
 * the preferences file. Cancel assigns nothing.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using CompareDocs_PDF;

namespace Teltelor.CompareDocs
{
	/// <summary>
	/// The preferences that steer the comparison and the mail. OK gives them to the main form and
	/// writes them to Option-PDF.xml; Cancel leaves both as they were.
	/// </summary>
	public class frmOptions : System.Windows.Forms.Form
	{
		/// <summary>
		/// A combo's SelectedIndex plus 1 is the colour number kept in aColorIndex: the constructor
		/// subtracts 1 and OK adds it back.
		/// </summary>
		private static readonly string[] aColorNames = new string[] { "Black", "Blue", "Turquoise", "Bright Green", "Pink", "Red", "Yellow", "White",
			"Dark Blue", "Teal", "Green", "Violet", "Dark Red", "Dark Yellow", "Gray 50%", "Gray 25%" };
		private CompareDocsMain ofrmMain;
		private System.Windows.Forms.TabControl tabOptions;
		private System.Windows.Forms.CheckBox chkWord, chkASCII, chkHTML, chkPDF, chkIgnoreCase, chkSkip, chkIgnoreSymbols, chkIgnoreBullet;
		private System.Windows.Forms.CheckBox chkPageHeader, chkPageFooter, chkEmDash, chkBcc;
		private System.Windows.Forms.TextBox txtSkip, txtSymbols, txtWordBullet, txtHTMLBullet, txtASCIIBullet, txtHTMLTags;
		private System.Windows.Forms.TextBox txtDashes, txtUnderScore, txtDotLeader, txtEquals;
		private System.Windows.Forms.TextBox txtFrom, txtMailServer, txtAccount, txtPassword, txtSignature;
		/// <summary>
		/// Index 0 is the missing-in-source colour, 1 missing-in-processed and 2 mismatch, matching
		/// aColorIndex and SetMarkingColor.
		/// </summary>
		private System.Windows.Forms.ComboBox[] cboColor = new System.Windows.Forms.ComboBox[3];
		private System.Windows.Forms.Button cmdOK, cmdCancel;

		public frmOptions(CompareDocsMain ofrmMain1)
		{
			ofrmMain = ofrmMain1;
			InitializeComponent();
			chkWord.Checked = ofrmMain.CompareWithWord;
			chkASCII.Checked = ofrmMain.CompareWithASCII;
			chkHTML.Checked = ofrmMain.CompareWithHTML;
			chkPDF.Checked = ofrmMain.CompareWithPDF;
			chkIgnoreCase.Checked = ofrmMain.IgnoreCase;
			chkSkip.Checked = ofrmMain.Skip;
			txtSkip.Text = ofrmMain.TextToSkip;
			chkIgnoreSymbols.Checked = ofrmMain.IgnoreSymbols;
			string[,] sSymbol = ofrmMain.PDFSymbol;
			// Each row of the two-column table becomes one line, so the row ("x", "y") gives
			// "x=y\r\n", which the OK handler splits again at the first '='.
			for (int i = 0; i < sSymbol.GetLength(0); i++)
				txtSymbols.Text += sSymbol[i, 0] + "=" + sSymbol[i, 1] + "\r\n";
			chkIgnoreBullet.Checked = ofrmMain.IgnoreBullet;
			// ToArray(typeof(string)) throws InvalidCastException if the list holds anything that
			// is not a string.
			txtWordBullet.Text = string.Join(" ", (string[])ofrmMain.WordBullet.ToArray(typeof(string)));
			txtHTMLBullet.Text = string.Join(" ", (string[])ofrmMain.HTMLBullet.ToArray(typeof(string)));
			txtASCIIBullet.Text = string.Join(" ", (string[])ofrmMain.ASCIIBullet.ToArray(typeof(string)));
			txtHTMLTags.Text = string.Join(" ", (string[])ofrmMain.HTMLTags.ToArray(typeof(string)));
			chkPageHeader.Checked = ofrmMain.IgnorePageNumberHeader;
			chkPageFooter.Checked = ofrmMain.IgnorePageNumberFooter;
			// A negative count shows as an empty box, meaning off.
			txtDashes.Text = Count(ofrmMain.IgnoreNoOfDashes);
			chkEmDash.Checked = ofrmMain.IgnoreEmDash;
			txtUnderScore.Text = Count(ofrmMain.IgnoreNoOfUnderScore);
			txtDotLeader.Text = Count(ofrmMain.IgnoreNoOfDotLeader);
			txtEquals.Text = Count(ofrmMain.IgnoreNoOfEquals);
			for (int i = 0; i < 3; i++)
				cboColor[i].SelectedIndex = ofrmMain.aColorIndex[i] - 1;
			txtFrom.Text = ofrmMain.From;
			txtMailServer.Text = ofrmMain.MailServer;
			txtAccount.Text = ofrmMain.AccountName;
			txtPassword.Text = ofrmMain.MailPassword;
			txtSignature.Text = ofrmMain.Signature;
			chkBcc.Checked = ofrmMain.Bcc;
		}

		private static string Count(int iCount)
		{
			// -1 gives "" and 3 gives "3". A stored 0 shows as "0", which ReadCount rejects, so OK
			// then asks for another value.
			return iCount < 0 ? "" : iCount.ToString();
		}

		/// <summary>
		/// AddPage needs tabOptions to exist, so the tab control is created before any page. Each
		/// page's controls go onto that page, and only the tab control and the two buttons are
		/// added to the form itself.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabOptions = new System.Windows.Forms.TabControl();
			this.tabOptions.Location = new System.Drawing.Point(8, 8);
			this.tabOptions.Size = new System.Drawing.Size(456, 330);
			TabPage tabCompare = AddPage("Compare");
			this.chkWord = AddCheck(tabCompare, "&Word (*.doc, *.rtf)", 12, 12);
			this.chkASCII = AddCheck(tabCompare, "&ASCII (*.txt)", 12, 36);
			this.chkHTML = AddCheck(tabCompare, "&HTML (*.htm, *.html)", 230, 12);
			this.chkPDF = AddCheck(tabCompare, "&PDF (*.pdf)", 230, 36);
			this.chkIgnoreCase = AddCheck(tabCompare, "Ignore &case", 12, 68);
			this.chkSkip = AddCheck(tabCompare, "S&kip text (';' between texts):", 12, 96);
			this.txtSkip = AddText(tabCompare, 230, 96, 200, 21);
			this.chkIgnoreSymbols = AddCheck(tabCompare, "Ignore s&ymbols (a line each, symbol=text):", 12, 124);
			this.txtSymbols = AddText(tabCompare, 12, 148, 418, 40);
			this.txtSymbols.Multiline = true;
			this.chkIgnoreBullet = AddCheck(tabCompare, "Ignore &bullets (' ' between bullets):", 12, 196);
			AddLabel(tabCompare, "Word, PDF:", 12, 224);
			this.txtWordBullet = AddText(tabCompare, 110, 222, 320, 21);
			AddLabel(tabCompare, "HTML:", 12, 250);
			this.txtHTMLBullet = AddText(tabCompare, 110, 248, 320, 21);
			AddLabel(tabCompare, "ASCII:", 12, 276);
			this.txtASCIIBullet = AddText(tabCompare, 110, 274, 320, 21);
			TabPage tabFilter = AddPage("Filters");
			this.chkPageHeader = AddCheck(tabFilter, "Ignore page numbers in the &header", 12, 12);
			this.chkPageFooter = AddCheck(tabFilter, "Ignore page numbers in the &footer", 12, 36);
			AddLabel(tabFilter, "Ignore runs of at least (empty: off):", 12, 68);
			AddLabel(tabFilter, "&Dashes:", 12, 94);
			this.txtDashes = AddText(tabFilter, 130, 92, 40, 21);
			this.chkEmDash = AddCheck(tabFilter, "Ignore &em dashes", 230, 92);
			AddLabel(tabFilter, "&Underscores:", 12, 120);
			this.txtUnderScore = AddText(tabFilter, 130, 118, 40, 21);
			AddLabel(tabFilter, "D&ot leaders:", 12, 146);
			this.txtDotLeader = AddText(tabFilter, 130, 144, 40, 21);
			AddLabel(tabFilter, "E&quals signs:", 12, 172);
			this.txtEquals = AddText(tabFilter, 130, 170, 40, 21);
			AddLabel(tabFilter, "HTML &tags filtered in text files (' ' between tags):", 12, 204);
			this.txtHTMLTags = AddText(tabFilter, 12, 224, 418, 21);
			string[] aTypes = new string[] { "Missing in source:", "Missing in processed:", "Mismatch:" };
			for (int i = 0; i < 3; i++)
			{
				AddLabel(tabFilter, aTypes[i], 12 + 142 * i, 256);
				this.cboColor[i] = new System.Windows.Forms.ComboBox();
				this.cboColor[i].DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
				this.cboColor[i].Items.AddRange(aColorNames);
				this.cboColor[i].Location = new System.Drawing.Point(12 + 142 * i, 276);
				this.cboColor[i].Size = new System.Drawing.Size(130, 21);
				tabFilter.Controls.Add(this.cboColor[i]);
			}
			TabPage tabMail = AddPage("Mail");
			AddLabel(tabMail, "&From:", 12, 14);
			this.txtFrom = AddText(tabMail, 160, 12, 270, 21);
			AddLabel(tabMail, "Mail &server (host:port):", 12, 40);
			this.txtMailServer = AddText(tabMail, 160, 38, 270, 21);
			AddLabel(tabMail, "&Account:", 12, 66);
			this.txtAccount = AddText(tabMail, 160, 64, 270, 21);
			AddLabel(tabMail, "&Password:", 12, 92);
			this.txtPassword = AddText(tabMail, 160, 90, 270, 21);
			this.txtPassword.PasswordChar = '*';
			this.chkBcc = AddCheck(tabMail, "&Bcc to the sender", 160, 118);
			AddLabel(tabMail, "Si&gnature:", 12, 148);
			this.txtSignature = AddText(tabMail, 12, 168, 418, 120);
			this.txtSignature.Multiline = true;
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdOK.Location = new System.Drawing.Point(294, 346);
			this.cmdOK.Size = new System.Drawing.Size(80, 24);
			this.cmdOK.Text = "&OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			this.cmdCancel = new System.Windows.Forms.Button();
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(384, 346);
			this.cmdCancel.Size = new System.Drawing.Size(80, 24);
			this.cmdCancel.Text = "&Cancel";
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(472, 380);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.tabOptions, this.cmdOK, this.cmdCancel });
			this.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Options";
		}

		private TabPage AddPage(string sText)
		{
			TabPage tab = new TabPage(sText);
			this.tabOptions.TabPages.Add(tab);
			return tab;
		}

		private System.Windows.Forms.CheckBox AddCheck(Control parent, string sText, int x, int y)
		{
			System.Windows.Forms.CheckBox chk = new System.Windows.Forms.CheckBox();
			chk.Location = new System.Drawing.Point(x, y);
			// AutoSize lets the long option captions take their full width instead of being
			// clipped.
			chk.AutoSize = true;
			chk.Text = sText;
			parent.Controls.Add(chk);
			return chk;
		}

		private System.Windows.Forms.TextBox AddText(Control parent, int x, int y, int w, int h)
		{
			System.Windows.Forms.TextBox txt = new System.Windows.Forms.TextBox();
			txt.Location = new System.Drawing.Point(x, y);
			txt.Size = new System.Drawing.Size(w, h);
			parent.Controls.Add(txt);
			return txt;
		}

		private void AddLabel(Control parent, string sText, int x, int y)
		{
			System.Windows.Forms.Label lbl = new System.Windows.Forms.Label();
			lbl.Location = new System.Drawing.Point(x, y);
			lbl.AutoSize = true;
			lbl.Text = sText;
			parent.Controls.Add(lbl);
		}

		/// <summary>A run count: empty is off (-1), else a whole number of at least 1.</summary>
		private static bool ReadCount(System.Windows.Forms.TextBox txt, out int iCount)
		{
			// Starts at -1 so an empty box returns true with the off value. "5" gives 5 and true.
			// " 7 " is trimmed to 7. "0" or "x" returns false.
			iCount = -1;
			return txt.Text.Trim().Length == 0 || (int.TryParse(txt.Text.Trim(), out iCount) && iCount >= 1);
		}

		private static ArrayList ReadList(System.Windows.Forms.TextBox txt)
		{
			// Only spaces separate items, and runs of spaces give no empty items: "a  b" gives
			// ["a", "b"] and an empty box gives an empty list.
			return new ArrayList(txt.Text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
		}

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			int iDashes, iUnderScore, iDotLeader, iEquals;
			// All four counts are checked before anything else, and any failure returns with
			// nothing assigned.
			if (!ReadCount(txtDashes, out iDashes) || !ReadCount(txtUnderScore, out iUnderScore) || !ReadCount(txtDotLeader, out iDotLeader) || !ReadCount(txtEquals, out iEquals))
			{
				MessageBox.Show("A run to ignore is a whole number of at least 1, or empty.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if (!chkWord.Checked && !chkASCII.Checked && !chkHTML.Checked && !chkPDF.Checked)
			{
				MessageBox.Show("Please choose at least one processed file type.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// Blank lines are dropped, so empty lines in the box are allowed.
			string[] aLines = txtSymbols.Text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
			string[,] sSymbol = new string[aLines.Length, 2];
			for (int i = 0; i < aLines.Length; i++)
			{
				// The search starts at index 1, so a symbol may itself be "=": "==eq" gives symbol
				// "=" and text "eq". A one-character line finds no '=' and is rejected. Text after
				// the first '=' may hold further '=' or be empty, and nothing is trimmed.
				int iEquals1 = aLines[i].IndexOf('=', 1);
				if (iEquals1 < 0)
				{
					MessageBox.Show("Please write each symbol as symbol=text: " + aLines[i], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				sSymbol[i, 0] = aLines[i].Substring(0, iEquals1);
				sSymbol[i, 1] = aLines[i].Substring(iEquals1 + 1);
			}
			// Assignment begins only once every check has passed.
			ofrmMain.CompareWithWord = chkWord.Checked;
			ofrmMain.CompareWithASCII = chkASCII.Checked;
			ofrmMain.CompareWithHTML = chkHTML.Checked;
			ofrmMain.CompareWithPDF = chkPDF.Checked;
			ofrmMain.IgnoreCase = chkIgnoreCase.Checked;
			ofrmMain.Skip = chkSkip.Checked;
			ofrmMain.TextToSkip = txtSkip.Text;
			ofrmMain.IgnoreSymbols = chkIgnoreSymbols.Checked;
			ofrmMain.PDFSymbol = sSymbol;
			ofrmMain.IgnoreBullet = chkIgnoreBullet.Checked;
			ofrmMain.WordBullet = ReadList(txtWordBullet);
			ofrmMain.HTMLBullet = ReadList(txtHTMLBullet);
			ofrmMain.ASCIIBullet = ReadList(txtASCIIBullet);
			ofrmMain.HTMLTags = ReadList(txtHTMLTags);
			ofrmMain.IgnorePageNumberHeader = chkPageHeader.Checked;
			ofrmMain.IgnorePageNumberFooter = chkPageFooter.Checked;
			ofrmMain.IgnoreNoOfDashes = iDashes;
			ofrmMain.IgnoreEmDash = chkEmDash.Checked;
			ofrmMain.IgnoreNoOfUnderScore = iUnderScore;
			ofrmMain.IgnoreNoOfDotLeader = iDotLeader;
			ofrmMain.IgnoreNoOfEquals = iEquals;
			for (int i = 0; i < 3; i++)
				ofrmMain.SetMarkingColor(i, cboColor[i].SelectedIndex + 1);
			// Address, server and account are trimmed, while password and signature are stored
			// exactly as typed.
			ofrmMain.From = txtFrom.Text.Trim();
			ofrmMain.MailServer = txtMailServer.Text.Trim();
			ofrmMain.AccountName = txtAccount.Text.Trim();
			ofrmMain.MailPassword = txtPassword.Text;
			ofrmMain.Signature = txtSignature.Text;
			ofrmMain.Bcc = chkBcc.Checked;
			try
			{
				// Written after every value is assigned, so the file holds the new settings.
				ofrmMain.WritePreferences();
			}
			catch (Exception ex)
			{
				// A write failure is only reported: the new values stay in the main form and the
				// dialog still closes with OK.
				MessageBox.Show("Option-PDF.xml cannot be written: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}
}
