/*
 * A fixed-size dialog with its text set in InitializeComponent; OK closes it, and Escape does the
 * same because OK is also the cancel button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Teltelor.CompareDocs
{
	/// <summary>The About box: the product's name and version.</summary>
	public class frmAbout : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblProduct;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.Button cmdOK;

		public frmAbout()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.lblProduct = new System.Windows.Forms.Label();
			this.lblDescription = new System.Windows.Forms.Label();
			this.cmdOK = new System.Windows.Forms.Button();
			this.lblProduct.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold);
			this.lblProduct.Location = new System.Drawing.Point(16, 16);
			this.lblProduct.Size = new System.Drawing.Size(300, 24);
			this.lblProduct.Text = "CompareDocs-PDF v1.10.1";
			this.lblDescription.Location = new System.Drawing.Point(16, 48);
			this.lblDescription.Size = new System.Drawing.Size(300, 48);
			this.lblDescription.Text = "Compares a source PDF file with its processed text, HTML, Word or PDF file and lists every mismatch.";
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOK.Location = new System.Drawing.Point(236, 104);
			this.cmdOK.Size = new System.Drawing.Size(80, 24);
			this.cmdOK.Text = "&OK";
			this.AcceptButton = this.cmdOK;
			this.CancelButton = this.cmdOK;
			this.ClientSize = new System.Drawing.Size(332, 140);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblProduct, this.lblDescription, this.cmdOK });
			this.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About CompareDocs-PDF";
		}
	}
}
