using System;
using System.Drawing;
using System.Windows.Forms;

namespace CompareDocs_PDF
{
	/// <summary>
	/// The progress dialog of a comparison: once shown it has its Owner compare orgText with
	/// ProText, shows how far it got and lets the user stop it. StopProcess is 1 when the user
	/// pressed Stop.
	/// </summary>
	public class Stop : System.Windows.Forms.Form
	{
		public int StopProcess = 0;
		private System.Windows.Forms.ProgressBar prgCompare;
		private System.Windows.Forms.Label lblPercent;
		private System.Windows.Forms.Button cmdStop;

		public Stop()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.prgCompare = new System.Windows.Forms.ProgressBar();
			this.lblPercent = new System.Windows.Forms.Label();
			this.cmdStop = new System.Windows.Forms.Button();
			this.prgCompare.Location = new System.Drawing.Point(12, 16);
			this.prgCompare.Size = new System.Drawing.Size(250, 20);
			this.lblPercent.Location = new System.Drawing.Point(268, 18);
			this.lblPercent.Size = new System.Drawing.Size(44, 20);
			this.lblPercent.Text = "0%";
			this.cmdStop.Location = new System.Drawing.Point(120, 48);
			this.cmdStop.Size = new System.Drawing.Size(80, 24);
			this.cmdStop.Text = "&Stop";
			this.cmdStop.Click += new System.EventHandler(this.cmdStop_Click);
			this.ClientSize = new System.Drawing.Size(320, 84);
			this.Controls.Add(this.prgCompare);
			this.Controls.Add(this.lblPercent);
			this.Controls.Add(this.cmdStop);
			this.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.ControlBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Comparing Documents";
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			((CompareDocsMain)this.Owner).CompareWords(this);
			this.Close();
		}

		/// <summary>Shows the percentage done and lets the window answer the user.</summary>
		public void Progress(int iPercent)
		{
			prgCompare.Value = Math.Max(0, Math.Min(100, iPercent));
			lblPercent.Text = prgCompare.Value + "%";
			Application.DoEvents();
		}

		private void cmdStop_Click(object sender, System.EventArgs e)
		{
			StopProcess = 1;
		}
	}
}
