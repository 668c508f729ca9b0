namespace Publisher.Views
{
  partial class WelcomePanel
  {
    private System.ComponentModel.IContainer components;

    #region Component Designer generated code

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WelcomePanel));
      this.labelTitle = new System.Windows.Forms.Label();
      this.labelSubtitle = new System.Windows.Forms.Label();
      this.labelChooseTask = new System.Windows.Forms.Label();
      this.pictureBoxDataCD = new System.Windows.Forms.PictureBox();
      this.pictureBoxCopyJob = new System.Windows.Forms.PictureBox();
      this.pictureBoxPrintJob = new System.Windows.Forms.PictureBox();
      this.pictureBoxImageJob = new System.Windows.Forms.PictureBox();
      this.pictureBoxSetup = new System.Windows.Forms.PictureBox();
      this.linkLabelData = new System.Windows.Forms.LinkLabel();
      this.linkLabelCopyJob = new System.Windows.Forms.LinkLabel();
      this.linkLabelImageJob = new System.Windows.Forms.LinkLabel();
      this.linkLabelPrintJob = new System.Windows.Forms.LinkLabel();
      this.pictureBoxDataDVD = new System.Windows.Forms.PictureBox();
      this.linkLabelAudio = new System.Windows.Forms.LinkLabel();
      this.linkLabelSetup = new System.Windows.Forms.LinkLabel();
      this.panelLeft = new System.Windows.Forms.Panel();
      this.pictureBox2 = new System.Windows.Forms.PictureBox();
      this.linkLabelQualityCheck = new System.Windows.Forms.LinkLabel();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.linkLabelVideo = new System.Windows.Forms.LinkLabel();
      this.panelRight = new System.Windows.Forms.Panel();
      this.labelEditionString = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDataCD)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCopyJob)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPrintJob)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxImageJob)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSetup)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDataDVD)).BeginInit();
      this.panelLeft.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.panelRight.SuspendLayout();
      this.SuspendLayout();
      // 
      // labelTitle
      // 
      resources.ApplyResources(this.labelTitle, "labelTitle");
      this.labelTitle.AutoEllipsis = true;
      this.labelTitle.BackColor = System.Drawing.Color.White;
      this.labelTitle.ForeColor = System.Drawing.Color.Black;
      this.labelTitle.Name = "labelTitle";
      // 
      // labelSubtitle
      // 
      resources.ApplyResources(this.labelSubtitle, "labelSubtitle");
      this.labelSubtitle.Name = "labelSubtitle";
      // 
      // labelChooseTask
      // 
      resources.ApplyResources(this.labelChooseTask, "labelChooseTask");
      this.labelChooseTask.Name = "labelChooseTask";
      // 
      // pictureBoxDataCD
      // 
      this.pictureBoxDataCD.BackColor = System.Drawing.Color.Transparent;
      this.pictureBoxDataCD.Image = global::Publisher.Properties.Resources.JobData;
      resources.ApplyResources(this.pictureBoxDataCD, "pictureBoxDataCD");
      this.pictureBoxDataCD.Name = "pictureBoxDataCD";
      this.pictureBoxDataCD.TabStop = false;
      // 
      // pictureBoxCopyJob
      // 
      this.pictureBoxCopyJob.BackColor = System.Drawing.Color.Transparent;
      this.pictureBoxCopyJob.Image = global::Publisher.Properties.Resources.JobCopy;
      resources.ApplyResources(this.pictureBoxCopyJob, "pictureBoxCopyJob");
      this.pictureBoxCopyJob.Name = "pictureBoxCopyJob";
      this.pictureBoxCopyJob.TabStop = false;
      // 
      // pictureBoxPrintJob
      // 
      this.pictureBoxPrintJob.BackColor = System.Drawing.Color.Transparent;
      this.pictureBoxPrintJob.Image = global::Publisher.Properties.Resources.JobPrint;
      resources.ApplyResources(this.pictureBoxPrintJob, "pictureBoxPrintJob");
      this.pictureBoxPrintJob.Name = "pictureBoxPrintJob";
      this.pictureBoxPrintJob.TabStop = false;
      // 
      // pictureBoxImageJob
      // 
      this.pictureBoxImageJob.BackColor = System.Drawing.Color.Transparent;
      this.pictureBoxImageJob.Image = global::Publisher.Properties.Resources.JobImage;
      resources.ApplyResources(this.pictureBoxImageJob, "pictureBoxImageJob");
      this.pictureBoxImageJob.Name = "pictureBoxImageJob";
      this.pictureBoxImageJob.TabStop = false;
      // 
      // pictureBoxSetup
      // 
      this.pictureBoxSetup.BackColor = System.Drawing.Color.Transparent;
      this.pictureBoxSetup.Image = global::Publisher.Properties.Resources.Toolbox;
      resources.ApplyResources(this.pictureBoxSetup, "pictureBoxSetup");
      this.pictureBoxSetup.Name = "pictureBoxSetup";
      this.pictureBoxSetup.TabStop = false;
      // 
      // linkLabelData
      // 
      this.linkLabelData.ActiveLinkColor = System.Drawing.Color.LightGray;
      resources.ApplyResources(this.linkLabelData, "linkLabelData");
      this.linkLabelData.BackColor = System.Drawing.Color.Transparent;
      this.linkLabelData.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
      this.linkLabelData.LinkColor = System.Drawing.Color.Black;
      this.linkLabelData.Name = "linkLabelData";
      this.linkLabelData.TabStop = true;
      this.linkLabelData.UseCompatibleTextRendering = true;
      this.linkLabelData.VisitedLinkColor = System.Drawing.Color.Black;
      this.linkLabelData.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLinkClicked);
      // 
      // linkLabelCopyJob
      // 
      this.linkLabelCopyJob.ActiveLinkColor = System.Drawing.Color.LightGray;
      resources.ApplyResources(this.linkLabelCopyJob, "linkLabelCopyJob");
      this.linkLabelCopyJob.BackColor = System.Drawing.Color.Transparent;
      this.linkLabelCopyJob.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
      this.linkLabelCopyJob.LinkColor = System.Drawing.Color.Black;
      this.linkLabelCopyJob.Name = "linkLabelCopyJob";
      this.linkLabelCopyJob.TabStop = true;
      this.linkLabelCopyJob.UseCompatibleTextRendering = true;
      this.linkLabelCopyJob.VisitedLinkColor = System.Drawing.Color.Black;
      this.linkLabelCopyJob.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLinkClicked);
      // 
      // linkLabelImageJob
      // 
      this.linkLabelImageJob.ActiveLinkColor = System.Drawing.Color.LightGray;
      resources.ApplyResources(this.linkLabelImageJob, "linkLabelImageJob");
      this.linkLabelImageJob.BackColor = System.Drawing.Color.Transparent;
      this.linkLabelImageJob.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
      this.linkLabelImageJob.LinkColor = System.Drawing.Color.Black;
      this.linkLabelImageJob.Name = "linkLabelImageJob";
      this.linkLabelImageJob.TabStop = true;
      this.linkLabelImageJob.UseCompatibleTextRendering = true;
      this.linkLabelImageJob.VisitedLinkColor = System.Drawing.Color.Black;
      this.linkLabelImageJob.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLinkClicked);
      // 
      // linkLabelPrintJob
      // 
      this.linkLabelPrintJob.ActiveLinkColor = System.Drawing.Color.LightGray;
      resources.ApplyResources(this.linkLabelPrintJob, "linkLabelPrintJob");
      this.linkLabelPrintJob.BackColor = System.Drawing.Color.Transparent;
      this.linkLabelPrintJob.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
      this.linkLabelPrintJob.LinkColor = System.Drawing.Color.Black;
      this.linkLabelPrintJob.Name = "linkLabelPrintJob";
      this.linkLabelPrintJob.TabStop = true;
      this.linkLabelPrintJob.UseCompatibleTextRendering = true;
      this.linkLabelPrintJob.VisitedLinkColor = System.Drawing.Color.Black;
      this.linkLabelPrintJob.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLinkClicked);
      // 
      // pictureBoxDataDVD
      // 
      this.pictureBoxDataDVD.BackColor = System.Drawing.Color.Transparent;
      this.pictureBoxDataDVD.Image = global::Publisher.Properties.Resources.JobAudio;
      resources.ApplyResources(this.pictureBoxDataDVD, "pictureBoxDataDVD");
      this.pictureBoxDataDVD.Name = "pictureBoxDataDVD";
      this.pictureBoxDataDVD.TabStop = false;
      // 
      // linkLabelAudio
      // 
      this.linkLabelAudio.ActiveLinkColor = System.Drawing.Color.LightGray;
      resources.ApplyResources(this.linkLabelAudio, "linkLabelAudio");
      this.linkLabelAudio.BackColor = System.Drawing.Color.Transparent;
      this.linkLabelAudio.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
      this.linkLabelAudio.LinkColor = System.Drawing.Color.Black;
      this.linkLabelAudio.Name = "linkLabelAudio";
      this.linkLabelAudio.TabStop = true;
      this.linkLabelAudio.UseCompatibleTextRendering = true;
      this.linkLabelAudio.VisitedLinkColor = System.Drawing.Color.Black;
      this.linkLabelAudio.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLinkClicked);
      // 
      // linkLabelSetup
      // 
      this.linkLabelSetup.ActiveLinkColor = System.Drawing.Color.LightGray;
      resources.ApplyResources(this.linkLabelSetup, "linkLabelSetup");
      this.linkLabelSetup.BackColor = System.Drawing.Color.Transparent;
      this.linkLabelSetup.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
      this.linkLabelSetup.LinkColor = System.Drawing.Color.Black;
      this.linkLabelSetup.Name = "linkLabelSetup";
      this.linkLabelSetup.TabStop = true;
      this.linkLabelSetup.UseCompatibleTextRendering = true;
      this.linkLabelSetup.VisitedLinkColor = System.Drawing.Color.Black;
      this.linkLabelSetup.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLinkClicked);
      // 
      // panelLeft
      // 
      this.panelLeft.BackColor = System.Drawing.Color.Transparent;
      this.panelLeft.Controls.Add(this.pictureBox2);
      this.panelLeft.Controls.Add(this.linkLabelQualityCheck);
      this.panelLeft.Controls.Add(this.pictureBox1);
      this.panelLeft.Controls.Add(this.linkLabelVideo);
      this.panelLeft.Controls.Add(this.pictureBoxImageJob);
      this.panelLeft.Controls.Add(this.pictureBoxDataCD);
      this.panelLeft.Controls.Add(this.linkLabelSetup);
      this.panelLeft.Controls.Add(this.linkLabelImageJob);
      this.panelLeft.Controls.Add(this.pictureBoxSetup);
      this.panelLeft.Controls.Add(this.linkLabelData);
      resources.ApplyResources(this.panelLeft, "panelLeft");
      this.panelLeft.Name = "panelLeft";
      // 
      // pictureBox2
      // 
      this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
      this.pictureBox2.Image = global::Publisher.Properties.Resources.JobQualityCheck;
      resources.ApplyResources(this.pictureBox2, "pictureBox2");
      this.pictureBox2.Name = "pictureBox2";
      this.pictureBox2.TabStop = false;
      // 
      // linkLabelQualityCheck
      // 
      this.linkLabelQualityCheck.ActiveLinkColor = System.Drawing.Color.LightGray;
      resources.ApplyResources(this.linkLabelQualityCheck, "linkLabelQualityCheck");
      this.linkLabelQualityCheck.BackColor = System.Drawing.Color.Transparent;
      this.linkLabelQualityCheck.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
      this.linkLabelQualityCheck.LinkColor = System.Drawing.Color.Black;
      this.linkLabelQualityCheck.Name = "linkLabelQualityCheck";
      this.linkLabelQualityCheck.TabStop = true;
      this.linkLabelQualityCheck.VisitedLinkColor = System.Drawing.Color.Black;
      this.linkLabelQualityCheck.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLinkClicked);
      // 
      // pictureBox1
      // 
      this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
      this.pictureBox1.Image = global::Publisher.Properties.Resources.JobVideo;
      resources.ApplyResources(this.pictureBox1, "pictureBox1");
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.TabStop = false;
      // 
      // linkLabelVideo
      // 
      this.linkLabelVideo.ActiveLinkColor = System.Drawing.Color.LightGray;
      resources.ApplyResources(this.linkLabelVideo, "linkLabelVideo");
      this.linkLabelVideo.BackColor = System.Drawing.Color.Transparent;
      this.linkLabelVideo.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
      this.linkLabelVideo.LinkColor = System.Drawing.Color.Black;
      this.linkLabelVideo.Name = "linkLabelVideo";
      this.linkLabelVideo.TabStop = true;
      this.linkLabelVideo.UseCompatibleTextRendering = true;
      this.linkLabelVideo.VisitedLinkColor = System.Drawing.Color.Black;
      this.linkLabelVideo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLinkClicked);
      // 
      // panelRight
      // 
      this.panelRight.BackColor = System.Drawing.Color.Transparent;
      this.panelRight.Controls.Add(this.pictureBoxDataDVD);
      this.panelRight.Controls.Add(this.pictureBoxCopyJob);
      this.panelRight.Controls.Add(this.pictureBoxPrintJob);
      this.panelRight.Controls.Add(this.linkLabelAudio);
      this.panelRight.Controls.Add(this.linkLabelPrintJob);
      this.panelRight.Controls.Add(this.linkLabelCopyJob);
      resources.ApplyResources(this.panelRight, "panelRight");
      this.panelRight.Name = "panelRight";
      // 
      // labelEditionString
      // 
      resources.ApplyResources(this.labelEditionString, "labelEditionString");
      this.labelEditionString.Name = "labelEditionString";
      // 
      // WelcomePanel
      // 
      resources.ApplyResources(this, "$this");
      this.BackColor = System.Drawing.Color.White;
      this.Controls.Add(this.labelEditionString);
      this.Controls.Add(this.panelRight);
      this.Controls.Add(this.panelLeft);
      this.Controls.Add(this.labelChooseTask);
      this.Controls.Add(this.labelSubtitle);
      this.Controls.Add(this.labelTitle);
      this.Name = "WelcomePanel";
      this.Paint += new System.Windows.Forms.PaintEventHandler(this.WelcomePanel_Paint);
      this.Resize += new System.EventHandler(this.WelcomePanel_Resize);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDataCD)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCopyJob)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPrintJob)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxImageJob)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSetup)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDataDVD)).EndInit();
      this.panelLeft.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      this.panelRight.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Label labelTitle;
    private System.Windows.Forms.Label labelSubtitle;
    private System.Windows.Forms.Label labelChooseTask;
    private System.Windows.Forms.PictureBox pictureBoxCopyJob;
    private System.Windows.Forms.PictureBox pictureBoxPrintJob;
    private System.Windows.Forms.PictureBox pictureBoxImageJob;
    private System.Windows.Forms.PictureBox pictureBoxSetup;
    private System.Windows.Forms.LinkLabel linkLabelCopyJob;
    private System.Windows.Forms.LinkLabel linkLabelImageJob;
    private System.Windows.Forms.LinkLabel linkLabelPrintJob;
    private System.Windows.Forms.PictureBox pictureBoxDataCD;
    private System.Windows.Forms.PictureBox pictureBoxDataDVD;
    private System.Windows.Forms.LinkLabel linkLabelAudio;
    private System.Windows.Forms.LinkLabel linkLabelData;
    private System.Windows.Forms.LinkLabel linkLabelSetup;
    private System.Windows.Forms.Panel panelLeft;
    private System.Windows.Forms.Panel panelRight;
    private System.Windows.Forms.PictureBox pictureBox1;
    private System.Windows.Forms.LinkLabel linkLabelVideo;
    private System.Windows.Forms.Label labelEditionString;
    private System.Windows.Forms.PictureBox pictureBox2;
    private System.Windows.Forms.LinkLabel linkLabelQualityCheck;
  }
}
