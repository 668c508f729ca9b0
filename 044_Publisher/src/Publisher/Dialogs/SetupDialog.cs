/*
 * A settings dialog that stacks six setting pages in one background panel and switches between
 * them with a row of tab buttons, showing a page by bringing it to the front and marking its
 * button active. OK first checks the server page; if it is invalid, that page is shown and the
 * dialog stays open. Otherwise each of the six pages writes its settings through UpdateRegistry,
 * and two flags record what changed. Cancel resets four of the pages and closes. Callers read
 * UpdateRequired and ServerChanged once the dialog has closed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Publisher.Tools;
using Publisher.Controls;
using Publisher.Dialogs.SetupPages;

namespace Publisher.Dialogs
{
	public class SetupDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panelTitle;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private Publisher.Controls.TabButton tabButtonDirectories;
		private Publisher.Controls.TabButton tabButtonSpeed;
		private Publisher.Controls.TabButton tabButtonPrinting;
		private System.Windows.Forms.Panel panelBackground;
		private Publisher.Controls.TabButton tabButtonRecording;
		private System.Windows.Forms.Panel panelBottom;
		private Publisher.Dialogs.SetupPages.RecordingPanel recordingPanel;
		private Publisher.Dialogs.SetupPages.PrintingPanel printingPanel;
		private Publisher.Dialogs.SetupPages.RecordingSpeedPanel recordingSpeedPanel;
		private Publisher.Dialogs.SetupPages.DirectoryPanel directoryPanel;
		private Publisher.Dialogs.SetupPages.LanguagePanel languagePanel;
		private Publisher.Controls.TabButton tabButtonServer;
		private Publisher.Dialogs.SetupPages.ServerPanel serverPanel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components=null; 
		/// <summary>
		/// Set only by OK: true when the recording, speed, printing or directory page reports a
		/// change.
		/// </summary>
		private bool m_updateRequired;
		private Publisher.Controls.TabButton tabButtonLanguage;
		/// <summary>
		/// Set only by OK from the server page's UpdateRegistry result, kept apart from
		/// m_updateRequired.
		/// </summary>
		private bool m_serverChanged;

		public SetupDialog()
		{
			//
			// Required designer support
			//
			InitializeComponent();
			this.components=new System.ComponentModel.Container();

            // The title from resources is used as a format string, so a "{0}" in it becomes the
            // product name.
            this.Text = string.Format(this.Text, Program.ProductName);
			// 
			// Initialize the pages
			//
			InitializePanels();

            DialogResult = DialogResult.Cancel;

			//Start with the first page
			this.recordingPanel.BringToFront();
			this.tabButtonRecording.Active=true;
		}

		/// <summary>
		/// Every page fills panelBackground, so the pages overlap exactly and only z-order decides
		/// which one is visible.
		/// </summary>
		private void InitializePanels()
		{
			//Set up posistions for the panels
			this.recordingPanel.Dock=System.Windows.Forms.DockStyle.Fill;
			this.directoryPanel.Dock=System.Windows.Forms.DockStyle.Fill;
			this.recordingSpeedPanel.Dock=System.Windows.Forms.DockStyle.Fill;
			this.printingPanel.Dock=System.Windows.Forms.DockStyle.Fill;
            this.serverPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.languagePanel.Dock=System.Windows.Forms.DockStyle.Fill;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
                if (components != null) components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetupDialog));
            this.panelTitle = new System.Windows.Forms.Panel();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panelBackground = new System.Windows.Forms.Panel();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.languagePanel = new Publisher.Dialogs.SetupPages.LanguagePanel();
            this.serverPanel = new Publisher.Dialogs.SetupPages.ServerPanel();
            this.directoryPanel = new Publisher.Dialogs.SetupPages.DirectoryPanel();
            this.recordingSpeedPanel = new Publisher.Dialogs.SetupPages.RecordingSpeedPanel();
            this.printingPanel = new Publisher.Dialogs.SetupPages.PrintingPanel();
            this.recordingPanel = new Publisher.Dialogs.SetupPages.RecordingPanel();
            this.tabButtonLanguage = new Publisher.Controls.TabButton();
            this.tabButtonServer = new Publisher.Controls.TabButton();
            this.tabButtonDirectories = new Publisher.Controls.TabButton();
            this.tabButtonSpeed = new Publisher.Controls.TabButton();
            this.tabButtonPrinting = new Publisher.Controls.TabButton();
            this.tabButtonRecording = new Publisher.Controls.TabButton();
            this.panelTitle.SuspendLayout();
            this.panelBackground.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTitle
            // 
            this.panelTitle.BackColor = System.Drawing.Color.White;
            this.panelTitle.Controls.Add(this.tabButtonLanguage);
            this.panelTitle.Controls.Add(this.tabButtonServer);
            this.panelTitle.Controls.Add(this.tabButtonDirectories);
            this.panelTitle.Controls.Add(this.tabButtonSpeed);
            this.panelTitle.Controls.Add(this.tabButtonPrinting);
            this.panelTitle.Controls.Add(this.tabButtonRecording);
            resources.ApplyResources(this.panelTitle, "panelTitle");
            this.panelTitle.Name = "panelTitle";
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // panelBackground
            // 
            this.panelBackground.Controls.Add(this.languagePanel);
            this.panelBackground.Controls.Add(this.serverPanel);
            this.panelBackground.Controls.Add(this.directoryPanel);
            this.panelBackground.Controls.Add(this.recordingSpeedPanel);
            this.panelBackground.Controls.Add(this.printingPanel);
            this.panelBackground.Controls.Add(this.recordingPanel);
            resources.ApplyResources(this.panelBackground, "panelBackground");
            this.panelBackground.Name = "panelBackground";
            // 
            // panelBottom
            // 
            this.panelBottom.BackColor = System.Drawing.Color.White;
            this.panelBottom.Controls.Add(this.buttonOk);
            this.panelBottom.Controls.Add(this.buttonCancel);
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            // 
            // languagePanel
            // 
            resources.ApplyResources(this.languagePanel, "languagePanel");
            this.languagePanel.Name = "languagePanel";
            // 
            // serverPanel
            // 
            resources.ApplyResources(this.serverPanel, "serverPanel");
            this.serverPanel.Name = "serverPanel";
            // 
            // directoryPanel
            // 
            resources.ApplyResources(this.directoryPanel, "directoryPanel");
            this.directoryPanel.Name = "directoryPanel";
            // 
            // recordingSpeedPanel
            // 
            resources.ApplyResources(this.recordingSpeedPanel, "recordingSpeedPanel");
            this.recordingSpeedPanel.Name = "recordingSpeedPanel";
            // 
            // printingPanel
            // 
            resources.ApplyResources(this.printingPanel, "printingPanel");
            this.printingPanel.Name = "printingPanel";
            // 
            // recordingPanel
            // 
            resources.ApplyResources(this.recordingPanel, "recordingPanel");
            this.recordingPanel.Name = "recordingPanel";
            // 
            // tabButtonLanguage
            // 
            this.tabButtonLanguage.Active = false;
            this.tabButtonLanguage.ActiveColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.tabButtonLanguage, "tabButtonLanguage");
            this.tabButtonLanguage.ForeColor = System.Drawing.Color.DarkGreen;
            this.tabButtonLanguage.HighlightColor = System.Drawing.SystemColors.Control;
            this.tabButtonLanguage.Image = global::Publisher.Properties.Resources.earth2_40x30;
            this.tabButtonLanguage.Name = "tabButtonLanguage";
            this.tabButtonLanguage.Click += new System.EventHandler(this.tabButton_Click);
            // 
            // tabButtonServer
            // 
            this.tabButtonServer.Active = false;
            this.tabButtonServer.ActiveColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.tabButtonServer, "tabButtonServer");
            this.tabButtonServer.ForeColor = System.Drawing.Color.DarkGreen;
            this.tabButtonServer.HighlightColor = System.Drawing.SystemColors.Control;
            this.tabButtonServer.Image = global::Publisher.Properties.Resources.server_client2_40x30;
            this.tabButtonServer.Name = "tabButtonServer";
            this.tabButtonServer.Click += new System.EventHandler(this.tabButton_Click);
            // 
            // tabButtonDirectories
            // 
            this.tabButtonDirectories.Active = false;
            this.tabButtonDirectories.ActiveColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.tabButtonDirectories, "tabButtonDirectories");
            this.tabButtonDirectories.ForeColor = System.Drawing.Color.DarkGreen;
            this.tabButtonDirectories.HighlightColor = System.Drawing.SystemColors.Control;
            this.tabButtonDirectories.Name = "tabButtonDirectories";
            this.tabButtonDirectories.Click += new System.EventHandler(this.tabButton_Click);
            // 
            // tabButtonSpeed
            // 
            this.tabButtonSpeed.Active = false;
            this.tabButtonSpeed.ActiveColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.tabButtonSpeed, "tabButtonSpeed");
            this.tabButtonSpeed.ForeColor = System.Drawing.Color.DarkGreen;
            this.tabButtonSpeed.HighlightColor = System.Drawing.SystemColors.Control;
            this.tabButtonSpeed.Name = "tabButtonSpeed";
            this.tabButtonSpeed.Click += new System.EventHandler(this.tabButton_Click);
            // 
            // tabButtonPrinting
            // 
            this.tabButtonPrinting.Active = false;
            this.tabButtonPrinting.ActiveColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.tabButtonPrinting, "tabButtonPrinting");
            this.tabButtonPrinting.ForeColor = System.Drawing.Color.DarkGreen;
            this.tabButtonPrinting.HighlightColor = System.Drawing.SystemColors.Control;
            this.tabButtonPrinting.Name = "tabButtonPrinting";
            this.tabButtonPrinting.Click += new System.EventHandler(this.tabButton_Click);
            // 
            // tabButtonRecording
            // 
            this.tabButtonRecording.Active = false;
            this.tabButtonRecording.ActiveColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.tabButtonRecording, "tabButtonRecording");
            this.tabButtonRecording.ForeColor = System.Drawing.Color.DarkGreen;
            this.tabButtonRecording.HighlightColor = System.Drawing.SystemColors.Control;
            this.tabButtonRecording.Name = "tabButtonRecording";
            this.tabButtonRecording.Click += new System.EventHandler(this.tabButton_Click);
            // 
            // SetupDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelBackground);
            this.Controls.Add(this.panelTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetupDialog";
            this.Load += new System.EventHandler(this.SetupDialog_Load);
            this.panelTitle.ResumeLayout(false);
            this.panelBackground.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
		
		private void SetupDialog_Load(object sender, System.EventArgs e)
		{
            // Centering is left to StaticTools.CenterControl when the form loads.
            StaticTools.CenterControl( this );
        }

        private void buttonOk_Click(object sender, System.EventArgs e)
        {
            // Validation comes before any page writes, so an invalid server page leaves every
            // setting unwritten.
            if (!serverPanel.IsFormValid)
            {
                ShowTabPage(tabButtonServer);
                // buttonOk carries DialogResult OK from the designer, so resetting it to None here
                // keeps the form from closing.
                DialogResult = DialogResult.None;
                return;
            }

            // Plain assignment drops any result from an earlier OK. The |= below still calls every
            // page's UpdateRegistry; for example, results false, true, false, false give true.
            m_updateRequired = recordingPanel.UpdateRegistry();
            m_updateRequired |= recordingSpeedPanel.UpdateRegistry();
            m_updateRequired |= printingPanel.UpdateRegistry();
            m_updateRequired |= directoryPanel.UpdateRegistry();
            m_serverChanged = serverPanel.UpdateRegistry();
            // The language page's result feeds neither flag.
            languagePanel.UpdateRegistry();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonClose_Click(object sender, System.EventArgs e)
        {
            // Only these four pages are reset; the server and language pages keep whatever was
            // entered.
            recordingPanel.Reset();
            recordingSpeedPanel.Reset();
            printingPanel.Reset();
            directoryPanel.Reset();
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void tabButton_Click(object sender, EventArgs e)
        {
            // A sender that is not a TabButton becomes null, which ShowTabPage ignores.
            ShowTabPage(sender as Publisher.Controls.TabButton);
        }

        private void ShowTabPage(Publisher.Controls.TabButton tabButton)
        {
            if (tabButton != null)
            {
                if (tabButton == tabButtonRecording)
                {
                    recordingPanel.BringToFront();
                }
                else if (tabButton == tabButtonPrinting)
                {
                    printingPanel.BringToFront();
                }
                else if (tabButton == tabButtonSpeed)
                {
                    recordingSpeedPanel.BringToFront();
                }
                else if (tabButton == tabButtonDirectories)
                {
                    directoryPanel.BringToFront();
                }
                else if (tabButton == tabButtonServer)
                {
                    serverPanel.BringToFront();
                }
                else if (tabButton == tabButtonLanguage)
                {
                    languagePanel.BringToFront();
                }
                // Runs even when the button matches no page; SetTabButtonActive then clears all
                // six buttons.
                SetTabButtonActive(tabButton);
            }
        }

        private void SetTabButtonActive(Publisher.Controls.TabButton tabButton)
        {
            foreach (Publisher.Controls.TabButton button in new Publisher.Controls.TabButton[] { tabButtonDirectories, tabButtonPrinting, tabButtonRecording, tabButtonSpeed, tabButtonServer, tabButtonLanguage })
            {
                // Given one of the six buttons, exactly one ends up active and the rest inactive.
                button.Active = button == tabButton;
            }
        }

        /// <summary>
        /// Meaningful only after OK has been pressed.
        /// </summary>
        public bool UpdateRequired
		{
			get{return m_updateRequired;}
		}

        public bool ServerChanged
        {
            get { return m_serverChanged; }
        }

    }
}
