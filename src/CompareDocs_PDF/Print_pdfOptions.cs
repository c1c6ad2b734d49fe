/*
 * The chosen range travels back through fields of the frmPrint passed to the constructor, not
 * through a return value, so the caller reads them once this form has closed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CompareDocs_PDF
{
	/// <summary>
	/// Asks which pages of a PDF to print: all, or a range within 1 to the page count. OK sets the
	/// print dialog's pg_start, pg_end and bPrintConfirmed; Cancel leaves bPrintConfirmed false.
	/// </summary>
	public class Print_pdfOptions : System.Windows.Forms.Form
	{
		private frmPrint ofrmPrint;
		private int iPageCount;
		private System.Windows.Forms.RadioButton optAll;
		private System.Windows.Forms.RadioButton optPages;
		private System.Windows.Forms.TextBox txtFrom;
		private System.Windows.Forms.TextBox txtTo;
		private System.Windows.Forms.Label lblTo;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;

		public Print_pdfOptions(frmPrint ofrmPrint1, int iPageCount1, string sTitle)
		{
			ofrmPrint = ofrmPrint1;
			iPageCount = iPageCount1;
			InitializeComponent();
			this.Text = sTitle;
			optAll.Text = "&All " + iPageCount + " pages";
		}

		private void InitializeComponent()
		{
			this.optAll = new System.Windows.Forms.RadioButton();
			this.optPages = new System.Windows.Forms.RadioButton();
			this.txtFrom = new System.Windows.Forms.TextBox();
			this.txtTo = new System.Windows.Forms.TextBox();
			this.lblTo = new System.Windows.Forms.Label();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.optAll.Checked = true;
			this.optAll.Location = new System.Drawing.Point(12, 12);
			this.optAll.Size = new System.Drawing.Size(150, 20);
			this.optPages.Location = new System.Drawing.Point(12, 38);
			this.optPages.Size = new System.Drawing.Size(70, 20);
			this.optPages.Text = "Pa&ges";
			this.txtFrom.Location = new System.Drawing.Point(84, 38);
			this.txtFrom.Size = new System.Drawing.Size(36, 21);
			this.txtFrom.Text = "1";
			this.txtFrom.Enter += new System.EventHandler(this.txtPage_Enter);
			this.lblTo.Location = new System.Drawing.Point(124, 41);
			this.lblTo.Size = new System.Drawing.Size(20, 16);
			this.lblTo.Text = "to";
			this.txtTo.Location = new System.Drawing.Point(146, 38);
			this.txtTo.Size = new System.Drawing.Size(36, 21);
			this.txtTo.Enter += new System.EventHandler(this.txtPage_Enter);
			this.cmdOK.Location = new System.Drawing.Point(196, 10);
			this.cmdOK.Size = new System.Drawing.Size(80, 24);
			this.cmdOK.Text = "&OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(196, 38);
			this.cmdCancel.Size = new System.Drawing.Size(80, 24);
			this.cmdCancel.Text = "&Cancel";
			this.AcceptButton = this.cmdOK;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(288, 72);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.optAll, this.optPages, this.txtFrom, this.lblTo, this.txtTo, this.cmdOK, this.cmdCancel });
			this.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		}

		/// <summary>
		/// Entering either page box selects the Pages option, so a range typed without clicking the
		/// radio button is still used.
		/// </summary>
		private void txtPage_Enter(object sender, System.EventArgs e)
		{
			optPages.Checked = true;
		}

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			// These defaults are what the All option prints; with Pages checked, TryParse
			// overwrites both, and a range such as 3 to 2, 0 to 5 or past the page count is
			// refused while the dialog stays open.
			int iFrom = 1, iTo = iPageCount;
			if (optPages.Checked && (!int.TryParse(txtFrom.Text.Trim(), out iFrom) || !int.TryParse(txtTo.Text.Trim(), out iTo)
				|| iFrom < 1 || iTo > iPageCount || iFrom > iTo))
			{
				MessageBox.Show("Please enter a page range from 1 to " + iPageCount + ".", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			ofrmPrint.pg_start = iFrom;
			ofrmPrint.pg_end = iTo;
			ofrmPrint.bPrintConfirmed = true;
			this.Close();
		}
	}
}
