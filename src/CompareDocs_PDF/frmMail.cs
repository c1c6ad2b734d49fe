/*
 * Mails the main form's summary report through SmtpMail, using the settings the main form holds.
 * The constructor fills Subject from the main form's caption and Body from SummaryReport followed
 * by Signature, and both can be edited before sending. Send checks the recipients, the sender and
 * the server, then hands SmtpMail.Send the address arrays and the account details. The dialog
 * closes only after a send that throws nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CompareDocs_PDF;
using CompareDocs_PDF.MailClient;

namespace Teltelor.CompareDocs
{
	/// <summary>
	/// Sends the summary report by mail: To, Cc and Subject to fill in, the report and the
	/// signature as the body, through the mail server of the preferences.
	/// </summary>
	public class frmMail : System.Windows.Forms.Form
	{
		/// <summary>
		/// Server, sender, account, password and Bcc are read from the main form when Send is
		/// clicked, not when the dialog opens.
		/// </summary>
		private CompareDocsMain ofrmMain;
		private System.Windows.Forms.TextBox txtTo;
		private System.Windows.Forms.TextBox txtCc;
		private System.Windows.Forms.TextBox txtSubject;
		private System.Windows.Forms.TextBox txtBody;
		private System.Windows.Forms.Button cmdSend;
		private System.Windows.Forms.Button cmdCancel;

		public frmMail(CompareDocsMain ofrmMain1)
		{
			ofrmMain = ofrmMain1;
			InitializeComponent();
			// Cuts the program's name and version suffix from the main form's caption and trims
			// what is left.
			txtSubject.Text = "Summary Report: " + ofrmMain.Text.Replace("-CompareDocs-PDF v1.10.1", "").Trim();
			txtBody.Text = ofrmMain.SummaryReport() + "\r\n" + ofrmMain.Signature;
		}

		private void InitializeComponent()
		{
			this.txtTo = AddField("&To:", 12);
			this.txtCc = AddField("&Cc:", 40);
			this.txtSubject = AddField("&Subject:", 68);
			this.txtBody = new System.Windows.Forms.TextBox();
			this.txtBody.Location = new System.Drawing.Point(12, 100);
			this.txtBody.Multiline = true;
			this.txtBody.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtBody.Size = new System.Drawing.Size(496, 260);
			this.cmdSend = new System.Windows.Forms.Button();
			this.cmdSend.Location = new System.Drawing.Point(338, 372);
			this.cmdSend.Size = new System.Drawing.Size(80, 24);
			this.cmdSend.Text = "S&end";
			this.cmdSend.Click += new System.EventHandler(this.cmdSend_Click);
			this.cmdCancel = new System.Windows.Forms.Button();
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(428, 372);
			this.cmdCancel.Size = new System.Drawing.Size(80, 24);
			this.cmdCancel.Text = "&Cancel";
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(520, 408);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.txtBody, this.cmdSend, this.cmdCancel });
			this.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Send Mail";
		}

		private System.Windows.Forms.TextBox AddField(string sLabel, int iTop)
		{
			System.Windows.Forms.Label lbl = new System.Windows.Forms.Label();
			lbl.Location = new System.Drawing.Point(12, iTop + 3);
			lbl.Size = new System.Drawing.Size(70, 16);
			lbl.Text = sLabel;
			System.Windows.Forms.TextBox txt = new System.Windows.Forms.TextBox();
			txt.Location = new System.Drawing.Point(84, iTop);
			txt.Size = new System.Drawing.Size(424, 21);
			this.Controls.Add(lbl);
			this.Controls.Add(txt);
			return txt;
		}

		private static string[] Addresses(string sList)
		{
			// Splits on semicolons and commas, trims each part and drops empty parts, so "ann;
			// ,bob " gives ["ann", "bob"] and a blank box gives an empty array.
			return Array.FindAll(Array.ConvertAll(sList.Split(';', ','), sTo => sTo.Trim()), sTo => sTo.Length > 0);
		}

		private void cmdSend_Click(object sender, System.EventArgs e)
		{
			if (Addresses(txtTo.Text).Length == 0)
			{
				MessageBox.Show("Please enter the address to send the mail to.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// Sender and server are required, but account and password may be empty.
			if (ofrmMain.MailServer.Trim().Length == 0 || ofrmMain.From.Trim().Length == 0)
			{
				MessageBox.Show("Please set the sender and the mail server in Tools > Options.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			this.Cursor = Cursors.WaitCursor;
			try
			{
				// Bcc is the sender's own address when that preference is set, otherwise no
				// address.
				new SmtpMail().Send(ofrmMain.MailServer, ofrmMain.AccountName, ofrmMain.MailPassword, ofrmMain.From,
					Addresses(txtTo.Text), Addresses(txtCc.Text), ofrmMain.Bcc ? new string[] { ofrmMain.From } : new string[0],
					txtSubject.Text, txtBody.Text);
				this.Cursor = Cursors.Default;
				MessageBox.Show("The mail has been sent.", "Send Mail", MessageBoxButtons.OK, MessageBoxIcon.Information);
				this.Close();
			}
			catch (Exception ex)
			{
				// After a failure the dialog stays open with its fields kept, so the user can try
				// again.
				this.Cursor = Cursors.Default;
				MessageBox.Show("The mail could not be sent: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
