using System;
using System.Drawing;
using System.Windows.Forms;
using Publisher.Controls;
using Publisher.Tools;

namespace Publisher.Dialogs
{
	/// <summary>
	/// Lets the user put further files and folders on a video disc beside its video data, in
	/// the data browser of the data jobs. The files go into the volume given, as they are added.
	/// </summary>
	public class DVDAddFilesDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panelTitle;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Label labelSubtitle;
		private Publisher.Controls.DataBrowser dataBrowser;
		private System.Windows.Forms.Panel panelBottom;
		private System.Windows.Forms.Button buttonClose;

		private Volume m_volume;
		private bool m_bDataChanged;

		public DVDAddFilesDialog()
		{
			//
			// Required designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// The volume whose files are edited; set it before the dialog is shown.
		/// </summary>
		public Volume Volume
		{
			get { return m_volume; }
			set
			{
				m_volume = value;
				dataBrowser.SetVolume(value);
			}
		}

		/// <summary>
		/// True when files or folders were added, removed or renamed while the dialog was open.
		/// </summary>
		public bool DataChanged
		{
			get { return m_bDataChanged; }
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DVDAddFilesDialog));
			this.panelTitle = new System.Windows.Forms.Panel();
			this.labelSubtitle = new System.Windows.Forms.Label();
			this.labelTitle = new System.Windows.Forms.Label();
			this.dataBrowser = new Publisher.Controls.DataBrowser();
			this.panelBottom = new System.Windows.Forms.Panel();
			this.buttonClose = new System.Windows.Forms.Button();
			this.panelTitle.SuspendLayout();
			this.panelBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelTitle
			// 
			resources.ApplyResources(this.panelTitle, "panelTitle");
			this.panelTitle.BackColor = System.Drawing.Color.WhiteSmoke;
			this.panelTitle.Controls.Add(this.labelSubtitle);
			this.panelTitle.Controls.Add(this.labelTitle);
			this.panelTitle.Name = "panelTitle";
			// 
			// labelSubtitle
			// 
			resources.ApplyResources(this.labelSubtitle, "labelSubtitle");
			this.labelSubtitle.Name = "labelSubtitle";
			// 
			// labelTitle
			// 
			resources.ApplyResources(this.labelTitle, "labelTitle");
			this.labelTitle.Name = "labelTitle";
			// 
			// dataBrowser
			// 
			resources.ApplyResources(this.dataBrowser, "dataBrowser");
			this.dataBrowser.BackColor = System.Drawing.Color.White;
			this.dataBrowser.Name = "dataBrowser";
			this.dataBrowser.ShowClearButton = false;
			this.dataBrowser.ShowOptionsButton = false;
			this.dataBrowser.ListingChanged += new System.EventHandler(this.dataBrowser_ListingChanged);
			// 
			// panelBottom
			// 
			resources.ApplyResources(this.panelBottom, "panelBottom");
			this.panelBottom.BackColor = System.Drawing.Color.WhiteSmoke;
			this.panelBottom.Controls.Add(this.buttonClose);
			this.panelBottom.Name = "panelBottom";
			// 
			// buttonClose
			// 
			resources.ApplyResources(this.buttonClose, "buttonClose");
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonClose.Name = "buttonClose";
			// 
			// DVDAddFilesDialog
			// 
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = this.buttonClose;
			this.Controls.Add(this.dataBrowser);
			this.Controls.Add(this.panelBottom);
			this.Controls.Add(this.panelTitle);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DVDAddFilesDialog";
			this.ShowInTaskbar = false;
			this.panelTitle.ResumeLayout(false);
			this.panelBottom.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void dataBrowser_ListingChanged(object sender, EventArgs e)
		{
			m_bDataChanged = true;
		}
	}
}
