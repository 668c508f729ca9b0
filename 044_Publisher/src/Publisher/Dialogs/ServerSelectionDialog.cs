using System;
using System.Threading;
using System.Windows.Forms;

using Publisher.Tools;

namespace Publisher.Dialogs
{
	/// <summary>
	/// Asks for the computer that runs the registration service. While the dialog is open the
	/// network is searched for running registration servers, which the user may pick from a
	/// list; any other valid computer name may be typed.
	/// </summary>
	public class ServerSelectionDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelInfo;
		private System.Windows.Forms.Label labelServerName;
		private System.Windows.Forms.TextBox textBoxServerName;
		private System.Windows.Forms.Label labelServers;
		private System.Windows.Forms.ListBox listBoxServers;
		private System.Windows.Forms.Label labelSearching;
		private System.Windows.Forms.Button buttonSearch;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;

		private ServerQueryWorker m_serverQueryWorker;

		public ServerSelectionDialog()
		{
			//
			// Required designer support
			//
			InitializeComponent();

			this.labelInfo.Text = string.Format(this.labelInfo.Text, Program.ProductName);
			this.buttonOk.Enabled = false;
		}

		/// <summary>
		/// The chosen computer name, without surrounding blanks.
		/// </summary>
		public string ServerName
		{
			get { return this.textBoxServerName.Text.Trim(); }
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerSelectionDialog));
			this.labelInfo = new System.Windows.Forms.Label();
			this.labelServerName = new System.Windows.Forms.Label();
			this.textBoxServerName = new System.Windows.Forms.TextBox();
			this.labelServers = new System.Windows.Forms.Label();
			this.listBoxServers = new System.Windows.Forms.ListBox();
			this.labelSearching = new System.Windows.Forms.Label();
			this.buttonSearch = new System.Windows.Forms.Button();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelInfo
			// 
			resources.ApplyResources(this.labelInfo, "labelInfo");
			this.labelInfo.Name = "labelInfo";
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
			this.textBoxServerName.TextChanged += new System.EventHandler(this.textBoxServerName_TextChanged);
			// 
			// labelServers
			// 
			resources.ApplyResources(this.labelServers, "labelServers");
			this.labelServers.Name = "labelServers";
			// 
			// listBoxServers
			// 
			resources.ApplyResources(this.listBoxServers, "listBoxServers");
			this.listBoxServers.Name = "listBoxServers";
			this.listBoxServers.SelectedIndexChanged += new System.EventHandler(this.listBoxServers_SelectedIndexChanged);
			this.listBoxServers.DoubleClick += new System.EventHandler(this.listBoxServers_DoubleClick);
			// 
			// labelSearching
			// 
			resources.ApplyResources(this.labelSearching, "labelSearching");
			this.labelSearching.Name = "labelSearching";
			// 
			// buttonSearch
			// 
			resources.ApplyResources(this.buttonSearch, "buttonSearch");
			this.buttonSearch.Name = "buttonSearch";
			this.buttonSearch.Click += new System.EventHandler(this.buttonSearch_Click);
			// 
			// buttonOk
			// 
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.buttonOk, "buttonOk");
			this.buttonOk.Name = "buttonOk";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			// 
			// ServerSelectionDialog
			// 
			this.AcceptButton = this.buttonOk;
			this.CancelButton = this.buttonCancel;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.buttonSearch);
			this.Controls.Add(this.labelSearching);
			this.Controls.Add(this.listBoxServers);
			this.Controls.Add(this.labelServers);
			this.Controls.Add(this.textBoxServerName);
			this.Controls.Add(this.labelServerName);
			this.Controls.Add(this.labelInfo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ServerSelectionDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.ServerSelectionDialog_Load);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ServerSelectionDialog_FormClosed);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Server search

		/// <summary>
		/// Starts a new search unless one is running. The worker tests this computer and every
		/// computer the network lists.
		/// </summary>
		private void StartServerSearch()
		{
			if (m_serverQueryWorker != null)
			{
				return;
			}

			this.listBoxServers.Items.Clear();
			this.labelSearching.Visible = true;
			this.buttonSearch.Enabled = false;

			m_serverQueryWorker = new ServerQueryWorker(new EventHandler(ServerQueryWorker_Finished));
		}

		/// <summary>
		/// Stops a running search and releases the worker.
		/// </summary>
		private void StopServerSearch()
		{
			if (m_serverQueryWorker != null)
			{
				m_serverQueryWorker.Abort();
				m_serverQueryWorker.Dispose();
				m_serverQueryWorker = null;
			}
		}

		/// <summary>
		/// Called on a pool thread when every computer has been tested; lists the servers that
		/// answered. A dialog closed in the meantime is left alone.
		/// </summary>
		private void ServerQueryWorker_Finished(object sender, EventArgs e)
		{
			if (InvokeRequired)
			{
				try { Invoke(new EventHandler(ServerQueryWorker_Finished), sender, e); }
				catch (ObjectDisposedException) { }
				catch (InvalidOperationException) { }
				return;
			}

			ServerQueryWorker worker = sender as ServerQueryWorker;

			if (worker == null || worker != m_serverQueryWorker)
			{
				return;
			}

			foreach (string server in worker.GetComputers())
			{
				this.listBoxServers.Items.Add(server.TrimStart(new char[] { '\\' }));
			}

			// The worker thread ends right after reporting; it is released once it has.
			m_serverQueryWorker = null;
			worker.Join(Timeout.Infinite);
			worker.Dispose();

			this.labelSearching.Visible = false;
			this.buttonSearch.Enabled = true;

			// The first server found is offered unless a name has been typed already.
			if (this.listBoxServers.Items.Count > 0 && this.ServerName.Length == 0)
			{
				this.listBoxServers.SelectedIndex = 0;
			}
		}

		#endregion

		#region Event handlers

		private void ServerSelectionDialog_Load(object sender, EventArgs e)
		{
			StartServerSearch();
		}

		private void ServerSelectionDialog_FormClosed(object sender, FormClosedEventArgs e)
		{
			StopServerSearch();
		}

		private void buttonSearch_Click(object sender, EventArgs e)
		{
			StartServerSearch();
		}

		private void listBoxServers_SelectedIndexChanged(object sender, EventArgs e)
		{
			string server = this.listBoxServers.SelectedItem as string;

			if (server != null)
			{
				this.textBoxServerName.Text = server;
			}
		}

		private void listBoxServers_DoubleClick(object sender, EventArgs e)
		{
			if (this.listBoxServers.SelectedItem != null && this.buttonOk.Enabled)
			{
				this.DialogResult = DialogResult.OK;
			}
		}

		/// <summary>
		/// OK is offered only for a name the server connection accepts.
		/// </summary>
		private void textBoxServerName_TextChanged(object sender, EventArgs e)
		{
			this.buttonOk.Enabled = StaticTools.IsValidServerName(this.ServerName);
		}

		#endregion
	}
}
