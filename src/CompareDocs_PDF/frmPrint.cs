/*
 * Lets the user pick the processed file, the source file or both, then prints each choice through
 * the main form's hosted viewers. For the processed side, if the main form has no PDF object, its
 * embedded browser prints directly. Otherwise, and always for the source side, a Print_pdfOptions
 * dialog is shown with this form, and the public fields pg_start, pg_end and bPrintConfirmed are
 * read after it closes. The flag is reset after each use, so each print needs its own
 * confirmation.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CompareDocs_PDF
{
	/// <summary>
	/// Summary description for frmPrint.
	/// </summary>
	public class frmPrint : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button Print;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.GroupBox gpbPrint;
		private System.Windows.Forms.CheckBox optPrintClient;
		private System.Windows.Forms.CheckBox optPrintProcess;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Main form whose browser and PDF objects are printed from; it is set in the constructor
		/// before any click can use it.
		/// </summary>
		private CompareDocsMain ofrmMain;
		/// <summary>
		/// One-based page range read after the options dialog; printing subtracts 1, so pages 2 to
		/// 5 become 1 to 4.
		/// </summary>
		public int pg_start;
		public int pg_end;
        /// <summary>
        /// Read after the options dialog closes and set back to false after each print attempt.
        /// </summary>
        public bool bPrintConfirmed;

		public frmPrint(CompareDocsMain ofrmMain1)
		{
			//
			// Required for Windows Form Designer support
			//
			ofrmMain = ofrmMain1;
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.Print = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gpbPrint = new System.Windows.Forms.GroupBox();
            this.optPrintProcess = new System.Windows.Forms.CheckBox();
            this.optPrintClient = new System.Windows.Forms.CheckBox();
            this.gpbPrint.SuspendLayout();
            this.SuspendLayout();
            // 
            // Print
            // 
            this.Print.Location = new System.Drawing.Point(170, 25);
            this.Print.Name = "Print";
            this.Print.Size = new System.Drawing.Size(80, 22);
            this.Print.TabIndex = 3;
            this.Print.Text = "&Print";
            this.Print.Click += new System.EventHandler(this.Print_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(170, 53);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 22);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // gpbPrint
            // 
            this.gpbPrint.Controls.Add(this.optPrintProcess);
            this.gpbPrint.Controls.Add(this.optPrintClient);
            this.gpbPrint.Location = new System.Drawing.Point(11, 3);
            this.gpbPrint.Name = "gpbPrint";
            this.gpbPrint.Size = new System.Drawing.Size(149, 72);
            this.gpbPrint.TabIndex = 0;
            this.gpbPrint.Text = "Print";
            // 
            // optPrintProcess
            // 
            this.optPrintProcess.Location = new System.Drawing.Point(22, 22);
            this.optPrintProcess.Name = "optPrintProcess";
            this.optPrintProcess.Size = new System.Drawing.Size(104, 16);
            this.optPrintProcess.TabIndex = 1;
            this.optPrintProcess.Text = "&Processed File";
            // 
            // optPrintClient
            // 
            this.optPrintClient.Location = new System.Drawing.Point(22, 47);
            this.optPrintClient.Name = "optPrintClient";
            this.optPrintClient.Size = new System.Drawing.Size(104, 16);
            this.optPrintClient.TabIndex = 2;
            this.optPrintClient.Text = "&Source File";
            // 
            // frmPrint
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(264, 87);
            this.Controls.Add(this.gpbPrint);
            this.Controls.Add(this.Print);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPrint";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Print";
            this.gpbPrint.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		private void optPrintProcess_CheckedChanged(object sender, System.EventArgs e)
		{
		
		}

		private void Print_Click(object sender, System.EventArgs e)
		{
			// With neither box checked, an error is shown and the dialog stays open.
			if( optPrintClient.Checked || optPrintProcess.Checked )
			{
				// Null is passed by reference as both the input and the output argument of ExecWB.
				object oMissing = null;
				if(optPrintProcess.Checked)	
				{
					try
					{
                        // Without a PDF object for the processed side, the document is printed
                        // from the embedded browser.
                        if (ofrmMain.oPDFAppForProcess == null)
                        {
                            if (ofrmMain.browProcessed.LocationURL.EndsWith(".doc") ||
                                ofrmMain.browProcessed.LocationURL.EndsWith(".rtf") ||
                                ofrmMain.browProcessed.LocationURL.EndsWith(".pdf"))
                            {
                                // UI-activate the hosted document before printing
                                ofrmMain.browProcessed.DoVerb(-4);
                                ofrmMain.browProcessed.ExecWB(SHDocVw.OLECMDID.OLECMDID_PRINT,
                                                              SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_PROMPTUSER,
                                                              ref oMissing,
                                                              ref oMissing);
                            }
                            else
                            {
                                // Any other location prints without the print dialog.
                                ofrmMain.browProcessed.ExecWB(SHDocVw.OLECMDID.OLECMDID_PRINT,
                                             SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER, ref oMissing,
                                             ref oMissing);
                            }
                        }
                        else
                        {//print pdf file
                            // Reset before each options dialog, so a start page left from an
                            // earlier print is not reused.
                            pg_start = 1;
                            Print_pdfOptions oPrint_Option = new Print_pdfOptions(this, ofrmMain.oPDFAppForProcess.PDF_Page_count, "Print Process File");

                            oPrint_Option.ShowDialog();
                            // Print only when bPrintConfirmed is true after the options dialog
                            // closes.
                            if (bPrintConfirmed)
                            {
                                ofrmMain.oPDFAppForProcess.oAVDoc.PrintPages(pg_start-1, pg_end-1, 2, 1, 0);
                            }
                            // Cleared here, so that if both boxes are checked the source print
                            // below needs its own confirmation.
                            bPrintConfirmed = false;
                            oPrint_Option.Dispose();
                            oPrint_Option = null;
                        }
					}
					catch
					{
					
					}
				
				}

				// With both boxes checked, the processed file prints first and then the source
				// file, each through its own options dialog.
				if(optPrintClient.Checked)
				{
                    pg_start = 1;
                    Print_pdfOptions oPrint_Option = new Print_pdfOptions(this, ofrmMain.oPDFApp.PDF_Page_count, "Print Source File");
                    oPrint_Option.ShowDialog();
                    if (bPrintConfirmed)
                    {
                        ofrmMain.oPDFApp.oAVDoc.PrintPages(pg_start-1, pg_end-1, 2, 1, 0);
                    }
                    bPrintConfirmed = false;
                    oPrint_Option.Dispose();
                    oPrint_Option = null;
				}
				// Closes whether or not either print was confirmed.
				this.Close();
			}
			else
			{
				MessageBox.Show("Please select the file to print!","Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Escape also closes the dialog, because this button is the form's CancelButton.
			this.Close();
		}

	}
}
