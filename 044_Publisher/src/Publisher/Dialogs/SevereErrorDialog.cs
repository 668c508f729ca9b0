using System;
using System.Drawing;
using System.Windows.Forms;

namespace Publisher.Dialogs
{
	/// <summary>
	/// Tells the user that a fatal error ends the program. The main window reads OpenLogViewer
	/// after the dialog is closed and opens the log viewer if the box was checked.
	/// </summary>
	public class SevereErrorDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pictureBoxIcon;
		private System.Windows.Forms.Label labelMessage;
		private System.Windows.Forms.CheckBox checkBoxOpenLogViewer;
		private System.Windows.Forms.Button buttonOk;

		public SevereErrorDialog()
		{
			//
			// Required designer support
			//
			InitializeComponent();

			this.pictureBoxIcon.Image = SystemIcons.Error.ToBitmap();

			// The title and the message from resources are format strings; {0} becomes the
			// product name.
			this.Text = string.Format(this.Text, Program.ProductName);
			this.labelMessage.Text = string.Format(this.labelMessage.Text, Program.ProductName);
		}

		/// <summary>
		/// True if the user asked to see the log file.
		/// </summary>
		public bool OpenLogViewer
		{
			get { return this.checkBoxOpenLogViewer.Checked; }
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SevereErrorDialog));
			this.pictureBoxIcon = new System.Windows.Forms.PictureBox();
			this.labelMessage = new System.Windows.Forms.Label();
			this.checkBoxOpenLogViewer = new System.Windows.Forms.CheckBox();
			this.buttonOk = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBoxIcon
			// 
			resources.ApplyResources(this.pictureBoxIcon, "pictureBoxIcon");
			this.pictureBoxIcon.Name = "pictureBoxIcon";
			this.pictureBoxIcon.TabStop = false;
			// 
			// labelMessage
			// 
			resources.ApplyResources(this.labelMessage, "labelMessage");
			this.labelMessage.Name = "labelMessage";
			// 
			// checkBoxOpenLogViewer
			// 
			resources.ApplyResources(this.checkBoxOpenLogViewer, "checkBoxOpenLogViewer");
			this.checkBoxOpenLogViewer.Name = "checkBoxOpenLogViewer";
			// 
			// buttonOk
			// 
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.buttonOk, "buttonOk");
			this.buttonOk.Name = "buttonOk";
			// 
			// SevereErrorDialog
			// 
			this.AcceptButton = this.buttonOk;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.checkBoxOpenLogViewer);
			this.Controls.Add(this.labelMessage);
			this.Controls.Add(this.pictureBoxIcon);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SevereErrorDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
