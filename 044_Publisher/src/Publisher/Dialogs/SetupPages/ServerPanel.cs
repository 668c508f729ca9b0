using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Publisher.Properties;
using Publisher.Tools;

namespace Publisher.Dialogs.SetupPages
{
	/// <summary>
	/// Summary description for ServerPanel.
	/// </summary>
	public class ServerPanel : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label labelServerName;
		private System.Windows.Forms.TextBox textBoxServerName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ErrorProvider errorProvider;
		/// <summary>
		/// The server name shown by Reset; a name that differs only in case is the same server.
		/// </summary>
		private string m_strInitialServerName;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public ServerPanel()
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerPanel));
			this.label1 = new System.Windows.Forms.Label();
			this.labelServerName = new System.Windows.Forms.Label();
			this.textBoxServerName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// labelServerName
			// 
			resources.ApplyResources(this.labelServerName, "labelServerName");
			this.labelServerName.Name = "labelServerName";
			// 
			// textBoxServerName
			// 
			resources.ApplyResources(this.textBoxServerName, "textBoxServerName");
			this.textBoxServerName.Name = "textBoxServerName";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.ForeColor = System.Drawing.Color.ForestGreen;
			this.label2.Name = "label2";
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// ServerPanel
			// 
			this.Controls.Add(this.label2);
			this.Controls.Add(this.textBoxServerName);
			this.Controls.Add(this.labelServerName);
			this.Controls.Add(this.label1);
			this.Name = "ServerPanel";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.ServerPanel_Load);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Shows the stored server name, or "localhost", the server MainForm connects to when none
		/// is stored.
		/// </summary>
		public void Reset()
		{
			m_strInitialServerName = ApplicationSettings.GetProfileString("Config.Settings", "ServerName", "localhost");
			textBoxServerName.Text = m_strInitialServerName;
			errorProvider.SetError(textBoxServerName, string.Empty);
		}

		/// <summary>
		/// True when the box holds a valid server name; otherwise the box is marked with the error.
		/// </summary>
		public bool IsFormValid
		{
			get
			{
				bool isValid = StaticTools.IsValidServerName(textBoxServerName.Text.Trim());
				errorProvider.SetError(textBoxServerName, isValid ? string.Empty : Resources.IDS_PUB_BAD_SERVER);
				return isValid;
			}
		}

		/// <summary>
		/// Returns true when another server was stored, so the caller connects again.
		/// </summary>
		public bool UpdateRegistry()
		{
			string serverName = textBoxServerName.Text.Trim();
			bool bServerChanged = String.Compare(serverName, m_strInitialServerName, true) != 0;

			if (bServerChanged)
			{
				ApplicationSettings.WriteProfileValue("Config.Settings", "ServerName", serverName);
			}

			return bServerChanged;
		}

		private void ServerPanel_Load(object sender, System.EventArgs e)
		{
			Reset();
		}
	}
}
