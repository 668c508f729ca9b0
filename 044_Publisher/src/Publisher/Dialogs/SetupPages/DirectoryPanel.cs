using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Publisher.Tools;

namespace Publisher.Dialogs.SetupPages
{
	/// <summary>
	/// Summary description for DirectoryPanel.
	/// </summary>
	public class DirectoryPanel : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label labelTempPath;
		private System.Windows.Forms.TextBox textBoxTempPath;
		private System.Windows.Forms.Button buttonTempPath;
		private System.Windows.Forms.Label labelLogPath;
		private System.Windows.Forms.TextBox textBoxLogPath;
		private System.Windows.Forms.Button buttonLogPath;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
		/// <summary>
		/// Folders shown by Reset; UpdateRegistry writes a folder only when its box differs.
		/// </summary>
		private string m_strInitialTempPath;
		private string m_strInitialLogPath;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public DirectoryPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DirectoryPanel));
			this.label1 = new System.Windows.Forms.Label();
			this.labelTempPath = new System.Windows.Forms.Label();
			this.textBoxTempPath = new System.Windows.Forms.TextBox();
			this.buttonTempPath = new System.Windows.Forms.Button();
			this.labelLogPath = new System.Windows.Forms.Label();
			this.textBoxLogPath = new System.Windows.Forms.TextBox();
			this.buttonLogPath = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// labelTempPath
			// 
			resources.ApplyResources(this.labelTempPath, "labelTempPath");
			this.labelTempPath.Name = "labelTempPath";
			// 
			// textBoxTempPath
			// 
			resources.ApplyResources(this.textBoxTempPath, "textBoxTempPath");
			this.textBoxTempPath.Name = "textBoxTempPath";
			// 
			// buttonTempPath
			// 
			resources.ApplyResources(this.buttonTempPath, "buttonTempPath");
			this.buttonTempPath.Name = "buttonTempPath";
			this.buttonTempPath.Click += new System.EventHandler(this.buttonBrowse_Click);
			// 
			// labelLogPath
			// 
			resources.ApplyResources(this.labelLogPath, "labelLogPath");
			this.labelLogPath.Name = "labelLogPath";
			// 
			// textBoxLogPath
			// 
			resources.ApplyResources(this.textBoxLogPath, "textBoxLogPath");
			this.textBoxLogPath.Name = "textBoxLogPath";
			// 
			// buttonLogPath
			// 
			resources.ApplyResources(this.buttonLogPath, "buttonLogPath");
			this.buttonLogPath.Name = "buttonLogPath";
			this.buttonLogPath.Click += new System.EventHandler(this.buttonBrowse_Click);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.ForeColor = System.Drawing.Color.ForestGreen;
			this.label2.Name = "label2";
			// 
			// DirectoryPanel
			// 
			this.Controls.Add(this.label2);
			this.Controls.Add(this.buttonLogPath);
			this.Controls.Add(this.textBoxLogPath);
			this.Controls.Add(this.labelLogPath);
			this.Controls.Add(this.buttonTempPath);
			this.Controls.Add(this.textBoxTempPath);
			this.Controls.Add(this.labelTempPath);
			this.Controls.Add(this.label1);
			this.Name = "DirectoryPanel";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.DirectoryPanel_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Shows the folders in use: the working folder as StaticTools.GetWorkingDir finds it and
		/// the log folder with the default Reporting uses when none is stored.
		/// </summary>
		public void Reset()
		{
			m_strInitialTempPath = StaticTools.GetWorkingDir();
			m_strInitialLogPath = ApplicationSettings.GetProfileString("Config.Paths", "LogFilePath", Path.Combine(StaticTools.GetConfigPath(), "logfiles"));

			textBoxTempPath.Text = m_strInitialTempPath;
			textBoxLogPath.Text = m_strInitialLogPath;
		}

		public bool UpdateRegistry()
		{
			string tempPath = textBoxTempPath.Text.Trim();
			string logPath = textBoxLogPath.Text.Trim();

			// An emptied box keeps the stored folder.
			bool bTempChanged = tempPath.Length > 0 && tempPath != m_strInitialTempPath;
			bool bLogChanged = logPath.Length > 0 && logPath != m_strInitialLogPath;

			if (bTempChanged)
			{
				ApplicationSettings.WriteProfileValue("Config.Paths", "TempPath", tempPath);
			}

			// The log file keeps its folder until the next start.
			if (bLogChanged)
			{
				ApplicationSettings.WriteProfileValue("Config.Paths", "LogFilePath", logPath);
			}

			return bTempChanged || bLogChanged;
		}

		private void DirectoryPanel_Load(object sender, System.EventArgs e)
		{
			Reset();
		}

		/// <summary>
		/// Both browse buttons share this handler; the text box beside the button gets the folder.
		/// </summary>
		private void buttonBrowse_Click(object sender, System.EventArgs e)
		{
			TextBox textBox = (sender == buttonTempPath) ? textBoxTempPath : textBoxLogPath;

			folderBrowserDialog.SelectedPath = textBox.Text;
			if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
			{
				textBox.Text = folderBrowserDialog.SelectedPath;
			}
		}
	}
}
