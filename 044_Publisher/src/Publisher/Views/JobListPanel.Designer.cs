namespace Publisher.Views
{
    partial class JobListPanel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobListPanel));
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelSubtitle = new System.Windows.Forms.Label();
            this.panelContent = new System.Windows.Forms.Panel();
            this.listView = new PoINT.DORRODOR.Views.ListView();
            this.columnHeaderJob = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderType = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderOwner = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderCreationTime = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderProgress = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderMessage = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.panelTitel = new System.Windows.Forms.Panel();
            this.checkBoxFilterOwnJobs = new System.Windows.Forms.CheckBox();
            this.imageListJobStatus = new System.Windows.Forms.ImageList(this.components);
            this.jobControlPanel1 = new Publisher.Controls.JobControlPanel();
            this.panelContent.SuspendLayout();
            this.panelTitel.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.Name = "labelTitle";
            // 
            // labelSubtitle
            // 
            resources.ApplyResources(this.labelSubtitle, "labelSubtitle");
            this.labelSubtitle.BackColor = System.Drawing.Color.WhiteSmoke;
            this.labelSubtitle.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelSubtitle.Name = "labelSubtitle";
            // 
            // panelContent
            // 
            resources.ApplyResources(this.panelContent, "panelContent");
            this.panelContent.Controls.Add(this.listView);
            this.panelContent.Name = "panelContent";
            // 
            // listView
            // 
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderJob,
            this.columnHeaderType,
            this.columnHeaderOwner,
            this.columnHeaderCreationTime,
            this.columnHeaderProgress,
            this.columnHeaderMessage});
            resources.ApplyResources(this.listView, "listView");
            this.listView.FullRowSelect = true;
            this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView.HideSelection = false;
            this.listView.Name = "listView";
            this.listView.SmallImageList = this.imageListJobStatus;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
            this.listView.DoubleClick += new System.EventHandler(this.listView_DoubleClick);
            this.listView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listView_KeyUp);
            // 
            // columnHeaderJob
            // 
            resources.ApplyResources(this.columnHeaderJob, "columnHeaderJob");
            // 
            // columnHeaderType
            // 
            resources.ApplyResources(this.columnHeaderType, "columnHeaderType");
            // 
            // columnHeaderOwner
            // 
            resources.ApplyResources(this.columnHeaderOwner, "columnHeaderOwner");
            // 
            // columnHeaderCreationTime
            // 
            resources.ApplyResources(this.columnHeaderCreationTime, "columnHeaderCreationTime");
            // 
            // columnHeaderProgress
            // 
            resources.ApplyResources(this.columnHeaderProgress, "columnHeaderProgress");
            // 
            // columnHeaderMessage
            // 
            resources.ApplyResources(this.columnHeaderMessage, "columnHeaderMessage");
            // 
            // panelTitel
            // 
            this.panelTitel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panelTitel.Controls.Add(this.labelTitle);
            this.panelTitel.Controls.Add(this.labelSubtitle);
            resources.ApplyResources(this.panelTitel, "panelTitel");
            this.panelTitel.Name = "panelTitel";
            // 
            // checkBoxFilterOwnJobs
            // 
            resources.ApplyResources(this.checkBoxFilterOwnJobs, "checkBoxFilterOwnJobs");
            this.checkBoxFilterOwnJobs.Name = "checkBoxFilterOwnJobs";
            this.checkBoxFilterOwnJobs.UseVisualStyleBackColor = true;
            this.checkBoxFilterOwnJobs.CheckedChanged += new System.EventHandler(this.checkBoxFilterOwnJobs_CheckedChanged);
            // 
            // imageListJobStatus
            // 
            this.imageListJobStatus.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageListJobStatus, "imageListJobStatus");
            this.imageListJobStatus.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // deviceControlPanel1
            // 
            this.jobControlPanel1.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.jobControlPanel1, "deviceControlPanel1");
            this.jobControlPanel1.Name = "deviceControlPanel1";
            this.jobControlPanel1.DeleteClicked += new System.EventHandler(this.jobControlPanel1_DeleteClicked);
            this.jobControlPanel1.StartClicked += new System.EventHandler(this.jobControlPanel1_StartClicked);
            this.jobControlPanel1.StopClicked += new System.EventHandler(this.jobControlPanel1_StopClicked);
            this.jobControlPanel1.SetupClicked += new System.EventHandler(this.jobControlPanel1_SetupClicked);
            this.jobControlPanel1.ShowLogClicked += new System.EventHandler(this.jobControlPanel1_ShowLogClicked);
            // 
            // this
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.checkBoxFilterOwnJobs);
            this.Controls.Add(this.panelTitel);
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.jobControlPanel1);
            this.DoubleBuffered = true;
            this.Name = "JobListCollectionPanel";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.JobListControl_Load);
            this.panelContent.ResumeLayout(false);
            this.panelTitel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.ColumnHeader columnHeaderJob;
        private System.Windows.Forms.ColumnHeader columnHeaderType;
        private System.Windows.Forms.ColumnHeader columnHeaderCreationTime;
        private System.Windows.Forms.ColumnHeader columnHeaderProgress;
        private System.Windows.Forms.Label labelSubtitle;
        private System.Windows.Forms.ColumnHeader columnHeaderMessage;
        private System.Windows.Forms.Panel panelContent;
        private System.Windows.Forms.Panel panelTitel;
        private System.Windows.Forms.ColumnHeader columnHeaderOwner;
        private System.Windows.Forms.ImageList imageListJobStatus;
        private System.Windows.Forms.CheckBox checkBoxFilterOwnJobs;      
        private PoINT.DORRODOR.Views.ListView listView;      
        private Publisher.Controls.JobControlPanel jobControlPanel1;
    }
}
