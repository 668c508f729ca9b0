using System;
using System.Windows.Forms;

namespace Publisher.Dialogs
{
	/// <summary>
	/// Borderless window with the product name and version, shown by the main window while it
	/// connects to the server. The main window closes it when the attempt is over.
	/// </summary>
	public class SplashScreen : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panelFrame;
		private System.Windows.Forms.Label labelProductName;
		private System.Windows.Forms.Label labelVersion;
		private System.Windows.Forms.Label labelStatus;

		public SplashScreen()
		{
			//
			// Required designer support
			//
			InitializeComponent();

			// The version line from resources is a format string.
			this.Text = Program.ProductName;
			this.labelProductName.Text = Program.ProductName;
			this.labelVersion.Text = string.Format(this.labelVersion.Text, Application.ProductVersion);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashScreen));
			this.panelFrame = new System.Windows.Forms.Panel();
			this.labelProductName = new System.Windows.Forms.Label();
			this.labelVersion = new System.Windows.Forms.Label();
			this.labelStatus = new System.Windows.Forms.Label();
			this.panelFrame.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelFrame
			// 
			this.panelFrame.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelFrame.Controls.Add(this.labelStatus);
			this.panelFrame.Controls.Add(this.labelVersion);
			this.panelFrame.Controls.Add(this.labelProductName);
			resources.ApplyResources(this.panelFrame, "panelFrame");
			this.panelFrame.Name = "panelFrame";
			// 
			// labelProductName
			// 
			resources.ApplyResources(this.labelProductName, "labelProductName");
			this.labelProductName.ForeColor = System.Drawing.Color.FromArgb(0, 102, 0);
			this.labelProductName.Name = "labelProductName";
			// 
			// labelVersion
			// 
			resources.ApplyResources(this.labelVersion, "labelVersion");
			this.labelVersion.Name = "labelVersion";
			// 
			// labelStatus
			// 
			resources.ApplyResources(this.labelStatus, "labelStatus");
			this.labelStatus.Name = "labelStatus";
			// 
			// SplashScreen
			// 
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.panelFrame);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "SplashScreen";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.panelFrame.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
