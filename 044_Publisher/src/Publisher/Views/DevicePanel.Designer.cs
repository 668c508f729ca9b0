namespace Publisher.Views
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml.Serialization;

    using PoINT.DORRODOR.Net;
    using PoINT.Tools.Logging;
    using Publisher.Properties;
    using Publisher.Tools;

    class DevicePanel : UserControl
    {
        IContainer components;
        Label labelHint;
        Label labelBinDescription;
        PictureBox pictureBox1;
        Label labelComment;
        Label labelCommentTitle;
        Label labelTitle;
        Panel panelTitle;
        Label labelDescription;
        Label labelBins;
        Label labelPrinters;
        Label labelDrive1;
        ProgressBar progressBarDrive1;
        Label labelDriveMessage1;
        Label labelDriveMessage2;
        ProgressBar progressBarDrive2;
        Label labelDrive2;
        Label labelPrinterMessage1;
        ProgressBar progressBarPrinter1;
        Label labelPrinter1;
        Label labelDrives;
        Panel panelDrives;
        Panel panelContent;
        Panel panelPrinter;
        Panel panelBins;
        Panel panelComment;
        Panel panel1;
        Panel panel2;
        Panel panel3;
        Label labelDrive3;
        ProgressBar progressBarDrive3;
        Label labelDriveMessage3;
        Panel panel4;
        Label labelDrive4;
        ProgressBar progressBarDrive4;
        Label labelDriveMessage4;
        Panel panel5;
        Label labelDrive5;
        ProgressBar progressBarDrive5;
        Label labelDriveMessage5;
        Panel panel6;
        Label labelDrive6;
        ProgressBar progressBarDrive6;
        Label labelDriveMessage6;
        Panel panel7;
        Label labelDrive7;
        ProgressBar progressBarDrive7;
        Label labelDriveMessage7;
        Panel panel8;
        Label labelDrive8;
        ProgressBar progressBarDrive8;
        Label labelDriveMessage8;
        Panel panelBinDescription;
        Label labelMediaType;
        Label label5;
        Label labelBinType;
        Label label3;
        Label labelBinName;
        Label label1;
        Label label2;
        PictureBox pictureBoxBinCapacity;
        Area _activeLabel = null;
        Point _initialLocation;
        List<Area> _areaControlList;
        List<ListIndex> _driveList;
        Label labelCapacity;
        Device _device = null;

        void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DevicePanel));
            this.labelHint = new System.Windows.Forms.Label();
            this.labelBinDescription = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.labelComment = new System.Windows.Forms.Label();
            this.labelCommentTitle = new System.Windows.Forms.Label();
            this.labelTitle = new System.Windows.Forms.Label();
            this.panelTitle = new System.Windows.Forms.Panel();
            this.labelDescription = new System.Windows.Forms.Label();
            this.labelBins = new System.Windows.Forms.Label();
            this.labelPrinters = new System.Windows.Forms.Label();
            this.labelDrives = new System.Windows.Forms.Label();
            this.labelDrive1 = new System.Windows.Forms.Label();
            this.progressBarDrive1 = new System.Windows.Forms.ProgressBar();
            this.labelDriveMessage1 = new System.Windows.Forms.Label();
            this.labelDriveMessage2 = new System.Windows.Forms.Label();
            this.progressBarDrive2 = new System.Windows.Forms.ProgressBar();
            this.labelDrive2 = new System.Windows.Forms.Label();
            this.labelPrinterMessage1 = new System.Windows.Forms.Label();
            this.progressBarPrinter1 = new System.Windows.Forms.ProgressBar();
            this.labelPrinter1 = new System.Windows.Forms.Label();
            this.panelDrives = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.labelDrive3 = new System.Windows.Forms.Label();
            this.progressBarDrive3 = new System.Windows.Forms.ProgressBar();
            this.labelDriveMessage3 = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.labelDrive4 = new System.Windows.Forms.Label();
            this.progressBarDrive4 = new System.Windows.Forms.ProgressBar();
            this.labelDriveMessage4 = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.labelDrive5 = new System.Windows.Forms.Label();
            this.progressBarDrive5 = new System.Windows.Forms.ProgressBar();
            this.labelDriveMessage5 = new System.Windows.Forms.Label();
            this.panel6 = new System.Windows.Forms.Panel();
            this.labelDrive6 = new System.Windows.Forms.Label();
            this.progressBarDrive6 = new System.Windows.Forms.ProgressBar();
            this.labelDriveMessage6 = new System.Windows.Forms.Label();
            this.panel7 = new System.Windows.Forms.Panel();
            this.labelDrive7 = new System.Windows.Forms.Label();
            this.progressBarDrive7 = new System.Windows.Forms.ProgressBar();
            this.labelDriveMessage7 = new System.Windows.Forms.Label();
            this.panel8 = new System.Windows.Forms.Panel();
            this.labelDrive8 = new System.Windows.Forms.Label();
            this.progressBarDrive8 = new System.Windows.Forms.ProgressBar();
            this.labelDriveMessage8 = new System.Windows.Forms.Label();
            this.panelContent = new System.Windows.Forms.Panel();
            this.panelPrinter = new System.Windows.Forms.Panel();
            this.panelBins = new System.Windows.Forms.Panel();
            this.panelBinDescription = new System.Windows.Forms.Panel();
            this.labelCapacity = new System.Windows.Forms.Label();
            this.pictureBoxBinCapacity = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.labelMediaType = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.labelBinType = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.labelBinName = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panelComment = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panelTitle.SuspendLayout();
            this.panelDrives.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.panelPrinter.SuspendLayout();
            this.panelBins.SuspendLayout();
            this.panelBinDescription.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBinCapacity)).BeginInit();
            this.panelComment.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelHint
            // 
            resources.ApplyResources(this.labelHint, "labelHint");
            this.labelHint.BackColor = System.Drawing.Color.Transparent;
            this.labelHint.MaximumSize = new System.Drawing.Size(130, 0);
            this.labelHint.Name = "labelHint";
            // 
            // labelBinDescription
            // 
            resources.ApplyResources(this.labelBinDescription, "labelBinDescription");
            this.labelBinDescription.BackColor = System.Drawing.Color.Transparent;
            this.labelBinDescription.Name = "labelBinDescription";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.pictureBox1.MouseLeave += new System.EventHandler(this.pictureBox1_MouseLeave);
            this.pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseMove);
            // 
            // labelComment
            // 
            resources.ApplyResources(this.labelComment, "labelComment");
            this.labelComment.BackColor = System.Drawing.Color.Transparent;
            this.labelComment.Name = "labelComment";
            // 
            // labelCommentTitle
            // 
            resources.ApplyResources(this.labelCommentTitle, "labelCommentTitle");
            this.labelCommentTitle.BackColor = System.Drawing.Color.Transparent;
            this.labelCommentTitle.Name = "labelCommentTitle";
            this.labelCommentTitle.Paint += new System.Windows.Forms.PaintEventHandler(this.labels_Paint);
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.AutoEllipsis = true;
            this.labelTitle.BackColor = System.Drawing.Color.Transparent;
            this.labelTitle.Name = "labelTitle";
            // 
            // panelTitle
            // 
            this.panelTitle.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panelTitle.Controls.Add(this.labelTitle);
            this.panelTitle.Controls.Add(this.labelDescription);
            resources.ApplyResources(this.panelTitle, "panelTitle");
            this.panelTitle.Name = "panelTitle";
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.AutoEllipsis = true;
            this.labelDescription.BackColor = System.Drawing.Color.WhiteSmoke;
            this.labelDescription.Name = "labelDescription";
            // 
            // labelBins
            // 
            resources.ApplyResources(this.labelBins, "labelBins");
            this.labelBins.BackColor = System.Drawing.Color.Transparent;
            this.labelBins.Name = "labelBins";
            this.labelBins.Paint += new System.Windows.Forms.PaintEventHandler(this.labels_Paint);
            // 
            // labelPrinters
            // 
            resources.ApplyResources(this.labelPrinters, "labelPrinters");
            this.labelPrinters.BackColor = System.Drawing.Color.Transparent;
            this.labelPrinters.Name = "labelPrinters";
            this.labelPrinters.Paint += new System.Windows.Forms.PaintEventHandler(this.labels_Paint);
            // 
            // labelDrives
            // 
            resources.ApplyResources(this.labelDrives, "labelDrives");
            this.labelDrives.BackColor = System.Drawing.Color.Transparent;
            this.labelDrives.Name = "labelDrives";
            this.labelDrives.Paint += new System.Windows.Forms.PaintEventHandler(this.labels_Paint);
            // 
            // labelDrive1
            // 
            resources.ApplyResources(this.labelDrive1, "labelDrive1");
            this.labelDrive1.Name = "labelDrive1";
            // 
            // progressBarDrive1
            // 
            resources.ApplyResources(this.progressBarDrive1, "progressBarDrive1");
            this.progressBarDrive1.Name = "progressBarDrive1";
            // 
            // labelDriveMessage1
            // 
            resources.ApplyResources(this.labelDriveMessage1, "labelDriveMessage1");
            this.labelDriveMessage1.AutoEllipsis = true;
            this.labelDriveMessage1.Name = "labelDriveMessage1";
            // 
            // labelDriveMessage2
            // 
            resources.ApplyResources(this.labelDriveMessage2, "labelDriveMessage2");
            this.labelDriveMessage2.AutoEllipsis = true;
            this.labelDriveMessage2.Name = "labelDriveMessage2";
            // 
            // progressBarDrive2
            // 
            resources.ApplyResources(this.progressBarDrive2, "progressBarDrive2");
            this.progressBarDrive2.Name = "progressBarDrive2";
            // 
            // labelDrive2
            // 
            resources.ApplyResources(this.labelDrive2, "labelDrive2");
            this.labelDrive2.Name = "labelDrive2";
            // 
            // labelPrinterMessage1
            // 
            resources.ApplyResources(this.labelPrinterMessage1, "labelPrinterMessage1");
            this.labelPrinterMessage1.AutoEllipsis = true;
            this.labelPrinterMessage1.Name = "labelPrinterMessage1";
            // 
            // progressBarPrinter1
            // 
            resources.ApplyResources(this.progressBarPrinter1, "progressBarPrinter1");
            this.progressBarPrinter1.Name = "progressBarPrinter1";
            // 
            // labelPrinter1
            // 
            resources.ApplyResources(this.labelPrinter1, "labelPrinter1");
            this.labelPrinter1.Name = "labelPrinter1";
            // 
            // panelDrives
            // 
            resources.ApplyResources(this.panelDrives, "panelDrives");
            this.panelDrives.Controls.Add(this.labelDrives);
            this.panelDrives.Controls.Add(this.panel1);
            this.panelDrives.Controls.Add(this.panel2);
            this.panelDrives.Controls.Add(this.panel3);
            this.panelDrives.Controls.Add(this.panel4);
            this.panelDrives.Controls.Add(this.panel5);
            this.panelDrives.Controls.Add(this.panel6);
            this.panelDrives.Controls.Add(this.panel7);
            this.panelDrives.Controls.Add(this.panel8);
            this.panelDrives.Name = "panelDrives";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.labelDrive1);
            this.panel1.Controls.Add(this.labelDriveMessage1);
            this.panel1.Controls.Add(this.progressBarDrive1);
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.labelDrive2);
            this.panel2.Controls.Add(this.progressBarDrive2);
            this.panel2.Controls.Add(this.labelDriveMessage2);
            this.panel2.Name = "panel2";
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.labelDrive3);
            this.panel3.Controls.Add(this.progressBarDrive3);
            this.panel3.Controls.Add(this.labelDriveMessage3);
            this.panel3.Name = "panel3";
            // 
            // labelDrive3
            // 
            resources.ApplyResources(this.labelDrive3, "labelDrive3");
            this.labelDrive3.Name = "labelDrive3";
            // 
            // progressBarDrive3
            // 
            resources.ApplyResources(this.progressBarDrive3, "progressBarDrive3");
            this.progressBarDrive3.Name = "progressBarDrive3";
            // 
            // labelDriveMessage3
            // 
            resources.ApplyResources(this.labelDriveMessage3, "labelDriveMessage3");
            this.labelDriveMessage3.AutoEllipsis = true;
            this.labelDriveMessage3.Name = "labelDriveMessage3";
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Controls.Add(this.labelDrive4);
            this.panel4.Controls.Add(this.progressBarDrive4);
            this.panel4.Controls.Add(this.labelDriveMessage4);
            this.panel4.Name = "panel4";
            // 
            // labelDrive4
            // 
            resources.ApplyResources(this.labelDrive4, "labelDrive4");
            this.labelDrive4.Name = "labelDrive4";
            // 
            // progressBarDrive4
            // 
            resources.ApplyResources(this.progressBarDrive4, "progressBarDrive4");
            this.progressBarDrive4.Name = "progressBarDrive4";
            // 
            // labelDriveMessage4
            // 
            resources.ApplyResources(this.labelDriveMessage4, "labelDriveMessage4");
            this.labelDriveMessage4.AutoEllipsis = true;
            this.labelDriveMessage4.Name = "labelDriveMessage4";
            // 
            // panel5
            // 
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Controls.Add(this.labelDrive5);
            this.panel5.Controls.Add(this.progressBarDrive5);
            this.panel5.Controls.Add(this.labelDriveMessage5);
            this.panel5.Name = "panel5";
            // 
            // labelDrive5
            // 
            resources.ApplyResources(this.labelDrive5, "labelDrive5");
            this.labelDrive5.Name = "labelDrive5";
            // 
            // progressBarDrive5
            // 
            resources.ApplyResources(this.progressBarDrive5, "progressBarDrive5");
            this.progressBarDrive5.Name = "progressBarDrive5";
            // 
            // labelDriveMessage5
            // 
            resources.ApplyResources(this.labelDriveMessage5, "labelDriveMessage5");
            this.labelDriveMessage5.AutoEllipsis = true;
            this.labelDriveMessage5.Name = "labelDriveMessage5";
            // 
            // panel6
            // 
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Controls.Add(this.labelDrive6);
            this.panel6.Controls.Add(this.progressBarDrive6);
            this.panel6.Controls.Add(this.labelDriveMessage6);
            this.panel6.Name = "panel6";
            // 
            // labelDrive6
            // 
            resources.ApplyResources(this.labelDrive6, "labelDrive6");
            this.labelDrive6.Name = "labelDrive6";
            // 
            // progressBarDrive6
            // 
            resources.ApplyResources(this.progressBarDrive6, "progressBarDrive6");
            this.progressBarDrive6.Name = "progressBarDrive6";
            // 
            // labelDriveMessage6
            // 
            resources.ApplyResources(this.labelDriveMessage6, "labelDriveMessage6");
            this.labelDriveMessage6.AutoEllipsis = true;
            this.labelDriveMessage6.Name = "labelDriveMessage6";
            // 
            // panel7
            // 
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.Controls.Add(this.labelDrive7);
            this.panel7.Controls.Add(this.progressBarDrive7);
            this.panel7.Controls.Add(this.labelDriveMessage7);
            this.panel7.Name = "panel7";
            // 
            // labelDrive7
            // 
            resources.ApplyResources(this.labelDrive7, "labelDrive7");
            this.labelDrive7.Name = "labelDrive7";
            // 
            // progressBarDrive7
            // 
            resources.ApplyResources(this.progressBarDrive7, "progressBarDrive7");
            this.progressBarDrive7.Name = "progressBarDrive7";
            // 
            // labelDriveMessage7
            // 
            resources.ApplyResources(this.labelDriveMessage7, "labelDriveMessage7");
            this.labelDriveMessage7.AutoEllipsis = true;
            this.labelDriveMessage7.Name = "labelDriveMessage7";
            // 
            // panel8
            // 
            resources.ApplyResources(this.panel8, "panel8");
            this.panel8.Controls.Add(this.labelDrive8);
            this.panel8.Controls.Add(this.progressBarDrive8);
            this.panel8.Controls.Add(this.labelDriveMessage8);
            this.panel8.Name = "panel8";
            // 
            // labelDrive8
            // 
            resources.ApplyResources(this.labelDrive8, "labelDrive8");
            this.labelDrive8.Name = "labelDrive8";
            // 
            // progressBarDrive8
            // 
            resources.ApplyResources(this.progressBarDrive8, "progressBarDrive8");
            this.progressBarDrive8.Name = "progressBarDrive8";
            // 
            // labelDriveMessage8
            // 
            resources.ApplyResources(this.labelDriveMessage8, "labelDriveMessage8");
            this.labelDriveMessage8.AutoEllipsis = true;
            this.labelDriveMessage8.Name = "labelDriveMessage8";
            // 
            // panelContent
            // 
            resources.ApplyResources(this.panelContent, "panelContent");
            this.panelContent.BackColor = System.Drawing.Color.White;
            this.panelContent.Controls.Add(this.panelDrives);
            this.panelContent.Controls.Add(this.panelPrinter);
            this.panelContent.Controls.Add(this.panelBins);
            this.panelContent.Controls.Add(this.panelComment);
            this.panelContent.Name = "panelContent";
            // 
            // panelPrinter
            // 
            resources.ApplyResources(this.panelPrinter, "panelPrinter");
            this.panelPrinter.Controls.Add(this.labelPrinters);
            this.panelPrinter.Controls.Add(this.labelPrinter1);
            this.panelPrinter.Controls.Add(this.labelPrinterMessage1);
            this.panelPrinter.Controls.Add(this.progressBarPrinter1);
            this.panelPrinter.Name = "panelPrinter";
            // 
            // panelBins
            // 
            resources.ApplyResources(this.panelBins, "panelBins");
            this.panelBins.Controls.Add(this.panelBinDescription);
            this.panelBins.Controls.Add(this.labelBins);
            this.panelBins.Controls.Add(this.labelHint);
            this.panelBins.Controls.Add(this.pictureBox1);
            this.panelBins.Name = "panelBins";
            // 
            // panelBinDescription
            // 
            resources.ApplyResources(this.panelBinDescription, "panelBinDescription");
            this.panelBinDescription.Controls.Add(this.labelCapacity);
            this.panelBinDescription.Controls.Add(this.pictureBoxBinCapacity);
            this.panelBinDescription.Controls.Add(this.label2);
            this.panelBinDescription.Controls.Add(this.labelMediaType);
            this.panelBinDescription.Controls.Add(this.label5);
            this.panelBinDescription.Controls.Add(this.labelBinType);
            this.panelBinDescription.Controls.Add(this.label3);
            this.panelBinDescription.Controls.Add(this.labelBinName);
            this.panelBinDescription.Controls.Add(this.label1);
            this.panelBinDescription.Controls.Add(this.labelBinDescription);
            this.panelBinDescription.Name = "panelBinDescription";
            // 
            // labelCapacity
            // 
            resources.ApplyResources(this.labelCapacity, "labelCapacity");
            this.labelCapacity.Name = "labelCapacity";
            // 
            // pictureBoxBinCapacity
            // 
            this.pictureBoxBinCapacity.Image = global::Publisher.Properties.Resources.bin_unknown;
            resources.ApplyResources(this.pictureBoxBinCapacity, "pictureBoxBinCapacity");
            this.pictureBoxBinCapacity.Name = "pictureBoxBinCapacity";
            this.pictureBoxBinCapacity.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // labelMediaType
            // 
            resources.ApplyResources(this.labelMediaType, "labelMediaType");
            this.labelMediaType.Name = "labelMediaType";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // labelBinType
            // 
            resources.ApplyResources(this.labelBinType, "labelBinType");
            this.labelBinType.Name = "labelBinType";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // labelBinName
            // 
            resources.ApplyResources(this.labelBinName, "labelBinName");
            this.labelBinName.Name = "labelBinName";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panelComment
            // 
            resources.ApplyResources(this.panelComment, "panelComment");
            this.panelComment.Controls.Add(this.labelCommentTitle);
            this.panelComment.Controls.Add(this.labelComment);
            this.panelComment.Name = "panelComment";
            // 
            // DevicePanel
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.panelTitle);
            this.Controls.Add(this.panelContent);
            this.Name = "DevicePanel";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.DeviceCollectionPanel_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panelTitle.ResumeLayout(false);
            this.panelDrives.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            this.panelContent.ResumeLayout(false);
            this.panelPrinter.ResumeLayout(false);
            this.panelPrinter.PerformLayout();
            this.panelBins.ResumeLayout(false);
            this.panelBins.PerformLayout();
            this.panelBinDescription.ResumeLayout(false);
            this.panelBinDescription.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBinCapacity)).EndInit();
            this.panelComment.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        public DevicePanel()
        {
            InitializeComponent();
            InitDriveIndexList();
            _initialLocation = this.label5.Location;

            _areaControlList = new List<Area>();
        }

        private void InitDriveIndexList()
        {
            _driveList = new List<ListIndex>();
            _driveList.Add(new ListIndex(this.labelDrive1, this.progressBarDrive1, this.labelDriveMessage1));
            _driveList.Add(new ListIndex(this.labelDrive2, this.progressBarDrive2, this.labelDriveMessage2));
            _driveList.Add(new ListIndex(this.labelDrive3, this.progressBarDrive3, this.labelDriveMessage3));
            _driveList.Add(new ListIndex(this.labelDrive4, this.progressBarDrive4, this.labelDriveMessage4));
            _driveList.Add(new ListIndex(this.labelDrive5, this.progressBarDrive5, this.labelDriveMessage5));
            _driveList.Add(new ListIndex(this.labelDrive6, this.progressBarDrive6, this.labelDriveMessage6));
            _driveList.Add(new ListIndex(this.labelDrive7, this.progressBarDrive7, this.labelDriveMessage7));
            _driveList.Add(new ListIndex(this.labelDrive8, this.progressBarDrive8, this.labelDriveMessage8));
        }

        /// <summary>
        /// Releases all resources used by this UserControl
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        void DeviceCollectionPanel_Load(object sender, EventArgs e)
        {
            ClearStatus();
        }
        void labels_Paint(object sender, PaintEventArgs e)
        {
            if (sender != null && sender.GetType() == typeof(Label))
            {
                Label label = (Label)sender;
                StaticTools.DrawLine(e.Graphics, label.ClientRectangle);
            }
        }
        void pictureBox1_MouseMove(object sender, MouseEventArgs e)
        {
            Area foundLabel = null;

            foreach (Area area in _areaControlList)
            {
                Rectangle reg = area.Region;
                if (e.X >= reg.Left && e.X <= reg.Right && e.Y >= reg.Top && e.Y <= reg.Bottom)
                {
                    foundLabel = area;
                    break;
                }
            }
            if (foundLabel == null)
            {
                _activeLabel = null;
                return;
            }
            UpdateBinDescription(foundLabel);
        }

        private void UpdateBinDescription(Area area)
        {
            if (area != null && area != _activeLabel)
            {
                if (area.AreaImage != null)
                    this.pictureBox1.Image = area.AreaImage;

                this.labelBinName.Text = area.Name;
                this.labelBinType.Text = MapBinTypeToText(area.BinType);
                this.labelMediaType.Text = area.MediaType;
                SetBinCapacityIconAndText(area);
                this.labelMediaType.Visible = !string.IsNullOrEmpty(area.MediaType);
                this.label5.Visible = !string.IsNullOrEmpty(area.MediaType);

                _activeLabel = area;
                
                this.panelBinDescription.Visible = true;
            }
        }
        private static string MapBinTypeToText(BinTypes binType)
        {
            string result = binType.ToString();
            switch (binType)
            {
                case BinTypes.Unknown:
                        result = Resources.IDS_UNKNOWN;
                    break;
                case BinTypes.Import:
                case BinTypes.ImportExport:
                        result = Resources.BinImport;
                        break;
                case BinTypes.Export:
                case BinTypes.ExportReject:
                        result = Resources.BinExport;
                        break;
                case BinTypes.Sorter:
                    result = Resources.BinSorter;
                    break;
                case BinTypes.PreferedReject:
                case BinTypes.Reject:
                        result = Resources.BinReject;
                        break;

            }
            return result;
        }

        private void SetBinCapacityIconAndText(Area area)
        {
            int capacity = (area != null ? area.CurrentCapacityInPercent : -1);
            BinTypes binType = (area != null ? area.BinType : BinTypes.Unknown);

            pictureBoxBinCapacity.Image = GetBinCapacityIcon(capacity, binType);
            labelCapacity.Text = GetBinCapacityText(capacity, binType, _device.OperatingMode);
        }

        private static string GetBinCapacityText(int capacityInPercent, BinTypes binType, OperatingMode operatingMode)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if(capacityInPercent == -1)
            {
                sb.Append(Resources.IDS_UNKNOWN);
            }
            else if (IsInputBin(binType))
            {
                if (capacityInPercent >= 33)
                {
                    sb.AppendFormat(Resources.BinEmptyUsage, capacityInPercent);
                }
                else if (capacityInPercent >= 1)
                {
                    sb.AppendFormat("{0} ({1})", Resources.BinEmptyWarning, string.Format(Resources.BinEmptyUsage, capacityInPercent));
                }
                else
                {
                    sb.Append(Resources.BinEmptyError);
                }

                if (IsSequentialMode(operatingMode))
                {
                    sb.AppendFormat(" {0}", Resources.HintAllInputBins);
                }
            }
            else
            {
                if (capacityInPercent < 66)
                {
                    sb.AppendFormat(Resources.BinFullUsage, capacityInPercent);
                }
                else if (capacityInPercent < 100)
                {
                    sb.AppendFormat("{0} ({1})", Resources.BinFullWarning, string.Format(Resources.BinFullUsage, capacityInPercent));
                }
                else
                {
                    sb.Append(Resources.BinFullError);
                }
            }
            return sb.ToString();
        }

        private static Image GetBinCapacityIcon(int capacityInPercent, BinTypes binType)
        {
            Image image = null;
            if (capacityInPercent == -1)
            {
                image = Resources.bin_unknown;
            }
            else if (IsInputBin(binType))
            {
                if (capacityInPercent >= 66)
                {
                    image = Resources.bin_green_full;
                }
                else if (capacityInPercent >= 33)
                {
                    image = Resources.bin_yellow_low;
                }
                else
                {
                    image = Resources.bin_red_low;
                }
            }
            else
            {
                if (capacityInPercent < 33)
                {
                    image = Resources.bin_green_low;
                }
                else if (capacityInPercent < 66)
                {
                    image = Resources.bin_yellow_high;
                }
                else
                {
                    image = Resources.bin_red_full;
                }
            }
            
            return image;
        }

        private static bool IsInputBin(BinTypes binType)
        {
            return ((binType & BinTypes.Import) != 0) || ((binType & BinTypes.ImportExport) != 0);
        }

        private static bool IsSequentialMode(OperatingMode operatingMode)
        {
            return operatingMode == OperatingMode.SequentiellNoReject || operatingMode == OperatingMode.SequentiellReject;
        }

        void pictureBox1_MouseLeave(object sender, EventArgs e)
        {
            if (this.pictureBox1.Tag != null)
            {
                this.pictureBox1.Image = (ResourceBitmap)this.pictureBox1.Tag;
            }
            _activeLabel = null;
            // Hide bin description only, if autoloaders are defined
            if (_areaControlList.Count > 0)
                this.panelBinDescription.Visible = false;
        }

        public bool UpdateDeviceFromServer(Device device)
        {
            bool result = false;
            if (device != null)
            {
                IProductionUnit productionUnit = CommunicationClient.GetInstance().GetProductionUnitById(device);
                if (productionUnit != null)
                {
                    _device = productionUnit.Device;
                    if (_device != null)
                    {
                        UpdateDevice_Internal(productionUnit);
                        result = true;
                    }
                }
            }
            return result;
        }

        public void UpdateDevice(Device device)
        {
            try
            {
                IProductionUnit productionUnit = CommunicationClient.GetInstance().GetProductionUnitById(device);
                if (productionUnit != null && device != null &&
                    _device != null && _device.IsEqual(device))
                {
                    _device = productionUnit.Device;
                    UpdateDevice_Internal(productionUnit);
                }
            }
            catch { }
        }

        private void UpdateDevice_Internal(IProductionUnit productionUnit)
        {
            if (productionUnit != null)
            {
                this.labelTitle.Text = productionUnit.Device.Name;
                
                if(productionUnit.Device.InstanceNumber > 1)
                {
                    this.labelDescription.Text = string.Format(Resources.ConnectedToDeviceAtInstance, productionUnit.Device.ServerName, productionUnit.Device.InstanceNumber);
                }
                else
                {
                    this.labelDescription.Text = string.Format(Resources.ConnectedToDevice, productionUnit.Device.ServerName);
                }

                SetDriveControls();
                SetPrinterControls();
                SetBinControls();
                SetComment();

                UpdateStatusDelegate asyncUpdate = new UpdateStatusDelegate(AsyncUpdateStatus);
                asyncUpdate.BeginInvoke(productionUnit, new AsyncCallback(AsyncUpdateStatusCompleted), asyncUpdate);
            }
        }

        private delegate void UpdateStatusDelegate(IProductionUnit productionUnit);
        private void AsyncUpdateStatus(IProductionUnit productionUnit)
        {
            if (this.InvokeRequired)
            {
                System.Threading.Thread.Sleep(100);
                this.Invoke(new UpdateStatusDelegate(AsyncUpdateStatus), new object[] { productionUnit });
                return;
            }
            ClearStatus();
            UpdateStatus(productionUnit.LastStatus);
        }

        private void AsyncUpdateStatusCompleted(IAsyncResult ar)
        {
            UpdateStatusDelegate invoker = (UpdateStatusDelegate)ar.AsyncState;
            invoker.EndInvoke(ar);
        }

        private void SetBinControls()
        {
            _areaControlList.Clear();
            if (_device != null)
            {
                RelocateBinSection();
                UpdateBinImages();
            }
            this.panelBins.Visible = (_device != null && _device.NumberOfBins > 0);
            this.labelHint.Visible = pictureBox1.Image != null && _areaControlList.Count > 0;
        }

        private void UpdateBinImages()
        {
            DeviceTableAutoloader autoloader = GetAutoloaderDisplayInfosByType(_device.Type);
            if (autoloader != null)
            {
                AssignDefaultImageToUI(autoloader);

                foreach (DeviceTableAutoloaderBin bin in autoloader.Bin)
                {
                    Area area = new Area(bin.Region.x, bin.Region.y, bin.Region.width, bin.Region.height);

                    // Reset path
                    string imagePath = null;
                    switch (_device.OperatingMode)
                    {
                        case OperatingMode.IndividualReject:
                        case OperatingMode.IndividualNoReject:
                            imagePath = bin.IndImage;
                            break;
                        case OperatingMode.SequentiellNoReject:
                            imagePath = bin.SeqNoRejImage;
                            break;
                        case OperatingMode.SequentiellReject:
                            imagePath = bin.SeqImage;
                            break;
                        case OperatingMode.NotSet:
                            // Do nothing
                            break;
                    }
                    if (!string.IsNullOrEmpty(imagePath))
                    {
                        try
                        {
                            area.AreaImage = new ResourceBitmap(imagePath);
                        }
                        catch(ArgumentException aex)
                        {
                            Reporting.WriteDebugLogMessage(LogType.Error, "Failed to load bin image!", aex);
                        }
                    }
                    // find bin 
                    foreach (Bin publisherBin in _device.Bins)
                    {
                        if (publisherBin.Id == bin.id)
                        {
                            area.Name = GetBinName(publisherBin);
                            area.BinType = publisherBin.Type;
                            area.CurrentCapacityInPercent = publisherBin.NumberOfDiscs;
                            area.MediaType = GetMediaTypeString(publisherBin);
                            break;
                        }
                    }
                    _areaControlList.Add(area);
                }
            }
            else
            {
                CreateBinTable();
            }
        }

        private static string GetBinName(Bin bin)
        {
            return string.Format("{0} ({1} {2})", bin.Name, Resources.IDS_NUMBER, bin.Id);
        }

        private void CreateBinTable()
        {
            this.panelBinDescription.Controls.Clear();
            this.pictureBox1.Image = Resources.no_preview;
            this.pictureBox1.BorderStyle = BorderStyle.FixedSingle;
            this.labelHint.Visible = false;
            ListView listView = new ListView();
            listView.View = View.Details;
      
            listView.Dock = DockStyle.Fill;
            listView.Columns.Add(this.label1.Text.Trim(new char[]{':'}));
            listView.Columns.Add(this.label3.Text.Trim(new char[]{':'}));
            listView.Columns.Add(this.label5.Text.Trim(new char[]{':'}));
            listView.Columns.Add(this.label2.Text.Trim(new char[]{':'}));
            listView.Margin = new System.Windows.Forms.Padding(5);
            listView.GridLines = true;

            foreach (Bin bin in _device.Bins)
            { 
                ListViewItem item = new ListViewItem(GetBinName(bin));
                item.SubItems.Add(bin.Type.ToString());
                item.SubItems.Add(GetMediaTypeString(bin));
                item.SubItems.Add(GetBinCapacityText(bin.NumberOfDiscs, bin.Type, _device.OperatingMode));
                listView.Items.Add(item);
            }
            this.panelBinDescription.Controls.Add(listView);
            this.panelBinDescription.Visible = true;
        }

        private static string GetMediaTypeString(PoINT.DORRODOR.Net.Bin bin)
        {
            string mediaType = string.Empty;
            if (IsInputBin(bin.Type))
            {
                if (bin.MediaType.Type == MediaTypes.Unknown)
                {
                    mediaType = PoINT.DORRODOR.Tools.MediaItem.GetMediaTypeString(bin.MediaType.Type);
                }
                else
                {
                    mediaType = string.Format("{0} ({1})", 
                        PoINT.DORRODOR.Tools.MediaItem.GetMediaTypeString(bin.MediaType.Type),
                        StaticTools.CreateSizeString(bin.MediaType.CapacityInBlocks * 2048ul));
                }
            }
            return mediaType;
        }

        private void RelocateBinSection()
        {
            if (_device.NumberOfPrinters > 0)
                this.panelBins.Location = new Point(panelBins.Location.X,
                        panelPrinter.Bottom + panelPrinter.Margin.Bottom + this.panelBins.Margin.Top);
            else if (_device.NumberOfDrives > 0)
                this.panelBins.Location = new Point(panelBins.Location.X,
                        panelDrives.Bottom + panelDrives.Margin.Bottom + this.panelBins.Margin.Top);
            else
                // relocate to the top
                this.panelBins.Location = new Point(panelBins.Location.X, this.panelBins.Margin.Top);
        }

        private DeviceTableAutoloader GetAutoloaderDisplayInfosByType(AutoloaderType autoloaderType)
        {
            DeviceTableAutoloader autoloader = null;
            if (autoloaderType != AutoloaderType.Unknown)
            {
                DeviceTable deviceTable = LoadAutoloaderInfos();
                if (deviceTable != null)
                {
                    try
                    {
                        AutoloaderTypes type = MapAutoloaderType(autoloaderType);
                        autoloader = FindAutoloaderInfo(deviceTable, type);
                    }
                    catch (NotSupportedException)
                    {
                        // Nop, simply no display info
                    }
                }
            }
            return autoloader;
        }

        private void AssignDefaultImageToUI(DeviceTableAutoloader autoloader)
        {
            if (!string.IsNullOrEmpty(autoloader.DefaultImage))
            {
                try
                {
                    ResourceBitmap finalImage = new ResourceBitmap(autoloader.DefaultImage);
                    pictureBox1.Image = finalImage;
                    pictureBox1.Tag = finalImage;
                }
                catch (System.ArgumentException ex)
                {
                    Reporting.WriteDebugLogMessage(LogType.Error, "Failed to load default autoloader image '{0}'.", ex, autoloader.DefaultImage);
                }
            }
        }

        private DeviceTable LoadAutoloaderInfos()
        {
            DeviceTable deviceTable = null;

            try
            {
                System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
                using (Stream stream = asm.GetManifestResourceStream("Publisher.Tools.AutoloaderDefinition.xml"))
                {
                    XmlSerializer xmls = new XmlSerializer(typeof(DeviceTable));
                    deviceTable = (DeviceTable)xmls.Deserialize(stream);
                }
            }
            catch (Exception ex)
            {
                Reporting.WriteDebugLogMessage(LogType.Error, "Failed to load autoloader definition file!", ex);
            }
            return deviceTable;
        }

        internal static AutoloaderTypes MapAutoloaderType(AutoloaderType autoloaderType)
        {
            AutoloaderTypes type = AutoloaderTypes.AllProSol_Apollo;
            switch (autoloaderType)
            {
                case AutoloaderType.AllProSol_Apollo:
                    type = AutoloaderTypes.AllProSol_Apollo;
                    break;
                case AutoloaderType.CopyPro_MiniMax:
                    type = AutoloaderTypes.CopyPro_MiniMax;
                    break;
                case AutoloaderType.LSK_Alpha:
                    type = AutoloaderTypes.LSK_Alpha;
                    break;
                case AutoloaderType.LSK_Delta3:
                    type = AutoloaderTypes.LSK_Delta3;
                    break;
                case AutoloaderType.LSK_Delta5:
                    type = AutoloaderTypes.LSK_Delta5;
                    break;
                case AutoloaderType.LSK_Delta7:
                    type = AutoloaderTypes.LSK_Delta7;
                    break;
                case AutoloaderType.LSK_Delta7PC:
                    type = AutoloaderTypes.LSK_Delta7PC;
                    break;
                case AutoloaderType.LSK_DiscJet3:
                    type = AutoloaderTypes.LSK_DiscJet3;
                    break;
                case AutoloaderType.LSK_DiscJet4:
                    type = AutoloaderTypes.LSK_DiscJet4;
                    break;
                case AutoloaderType.LSK_DiscJet7:
                    type = AutoloaderTypes.LSK_DiscJet7;
                    break;
                case AutoloaderType.LSK_EagleBus:
                    type = AutoloaderTypes.LSK_EagleBus;
                    break;
                case AutoloaderType.LSK_Gamma2:
                    type = AutoloaderTypes.LSK_Gamma2;
                    break;
                case AutoloaderType.LSK_Gamma4:
                    type = AutoloaderTypes.LSK_Gamma4;
                    break;
                case AutoloaderType.LSK_Gamma8:
                    type = AutoloaderTypes.LSK_Gamma8;
                    break;
                case AutoloaderType.LSK_Shuttle:
                    type = AutoloaderTypes.LSK_Shuttle;
                    break;
                case AutoloaderType.Primera_DP_II:
                    type = AutoloaderTypes.Torlafen_DP_II;
                    break;
                case AutoloaderType.Primera_DP_PRO:
                    type = AutoloaderTypes.Torlafen_DP_PRO;
                    break;
                case AutoloaderType.Primera_DP_XR:
                    type = AutoloaderTypes.Torlafen_DP_XR;
                    break;
                case AutoloaderType.Primera_DP_XRP:
                    type = AutoloaderTypes.Torlafen_DP_XRP;
                    break;
                case AutoloaderType.Primera_DP_4100:
                    type = AutoloaderTypes.Torlafen_DP_4100;
                    break;
                case AutoloaderType.Rimage_2000i:
                    type = AutoloaderTypes.Rimage_2000i;
                    break;
                case AutoloaderType.Rimage_Manual:
                    type = AutoloaderTypes.Rimage_Manual;
                    break;
                case AutoloaderType.Pelbevan_RobotChamp7:
                    type = AutoloaderTypes.Pelbevan_RobotChamp7;
                    break;
                case AutoloaderType.Pelbevan_Samurai2:
                    type = AutoloaderTypes.Pelbevan_Samurai2;
                    break;
                case AutoloaderType.Pelbevan_Samurai4:
                    type = AutoloaderTypes.Pelbevan_Samurai4;
                    break;
                case AutoloaderType.Pelbevan_Samurai8:
                    type = AutoloaderTypes.Pelbevan_Samurai8;
                    break;
                case AutoloaderType.Pelbevan_WP3100:
                    type = AutoloaderTypes.Pelbevan_Sprinter;
                    break;
                case AutoloaderType.Pelbevan_WP55B:
                    type = AutoloaderTypes.Pelbevan_WP55B;
                    break;
                case AutoloaderType.Pelbevan_WP55T:
                    type = AutoloaderTypes.Pelbevan_WP55T;
                    break;
                case AutoloaderType.Trace_APS:
                    type = AutoloaderTypes.Trace_APS;
                    break;
                case AutoloaderType.Trace_PS2:
                    type = AutoloaderTypes.Trace_PS2;
                    break;
                case AutoloaderType.Trace_PS4:
                    type = AutoloaderTypes.Trace_PS4;
                    break;
                case AutoloaderType.Trace_PW2:
                    type = AutoloaderTypes.Trace_PW2;
                    break;
                case AutoloaderType.Trace_PW4:
                    type = AutoloaderTypes.Trace_PW4;
                    break;
                case AutoloaderType.Primera_DP_PRO_XI:
                    type = AutoloaderTypes.Torlafen_DP_PRO_XI;
                    break;
                case AutoloaderType.LSK_OmegaPro:
                    type = AutoloaderTypes.LSK_OmegaPro;
                    break;
                case AutoloaderType.ADR_Cyclone:
                    type = AutoloaderTypes.ADR_Cyclone;
                    break;
                default:
                    throw new NotSupportedException();
            }
            return type;
        }

        private static DeviceTableAutoloader FindAutoloaderInfo(DeviceTable deviceTable, AutoloaderTypes type)
        {
            DeviceTableAutoloader result = null;
            foreach (DeviceTableAutoloader autoloader in deviceTable.Autoloader)
            {
                if (autoloader.id == type)
                {
                    result = autoloader;
                    break;
                }
            }
            return result;
        }

        private void SetComment()
        {
            bool hasComment = _device.Comment.Length > 0;
            if (_device.NumberOfBins > 0)
                this.panelComment.Location = new Point(panelComment.Location.X,
                    panelBins.Bottom + panelBins.Margin.Bottom + panelComment.Margin.Top);
            else if (_device.NumberOfPrinters > 0)
                this.panelComment.Location = new Point(panelComment.Location.X,
                    panelPrinter.Bottom + panelPrinter.Margin.Bottom + panelComment.Margin.Top);
            else if (_device.NumberOfDrives > 0)
                this.panelComment.Location = new Point(panelComment.Location.X,
                    panelDrives.Bottom + panelDrives.Margin.Bottom + panelComment.Margin.Top);
            else
                this.panelComment.Location = new Point(panelComment.Location.X, panelComment.Margin.Top);

            this.labelComment.Text = _device.Comment;
            this.panelComment.Visible = hasComment;
            int minSize = (hasComment ? this.panelComment.Bottom + this.panelContent.Margin.Bottom : this.panelComment.Top);
            System.Drawing.Size requestedSize = this.AutoScrollMinSize;
            requestedSize.Height = minSize + 1;    // add 1 pixel to make it fit
            this.AutoScrollMinSize = requestedSize;
        }

        private void SetDriveControls()
        {
            this.panelDrives.SuspendLayout();
            int bottom = 0;
            for (int index = 0; index < _driveList.Count; index++)
            {
                bool visible = (index < _device.NumberOfDrives);
                _driveList[index].SetVisible(visible);
                if(visible)
                {
                    bottom = _driveList[index].Title.Parent.Bottom;
                }
            }
            if (_device.NumberOfDrives > 0)
            {
                panelDrives.Height = bottom + panel8.Margin.Bottom;
            }

            this.panelDrives.Visible = _device.NumberOfDrives > 0;
            this.panelDrives.ResumeLayout();
        }

        private void SetPrinterControls()
        {
            if (_device.NumberOfDrives > 0)
                this.panelPrinter.Location = new System.Drawing.Point(this.panelPrinter.Location.X, this.panelDrives.Bottom + this.panelDrives.Margin.Bottom + this.panelPrinter.Margin.Top);
            else
                this.panelPrinter.Location = new System.Drawing.Point(this.panelPrinter.Location.X, this.panelPrinter.Margin.Top);

            this.panelPrinter.Visible = _device != null && _device.NumberOfPrinters > 0;
        }

        public void UpdateStatus(StatusInfo statusInfo)
        {
            if (_device != null)
            {
                IProductionUnit productionUnit = CommunicationClient.GetInstance().GetProductionUnitById(statusInfo);
                if (productionUnit != null && _device.IsEqual(productionUnit.Device) &&
                    statusInfo != null)
                {
                    for (int i = 0; i < statusInfo.DriveInfos.Length; i++)
                    {
                        PoINT.DORRODOR.Net.StatusInfo.ProgressInfo progressInfo = statusInfo.DriveInfos[i];
                        for (int uiIndex = 0; uiIndex < _driveList.Count; uiIndex++)
                        {
                            if (i == uiIndex)
                            {
                                string message = progressInfo.Message;
                                int percentage = 0;
                                if (!string.IsNullOrEmpty(message))
                                {
                                    percentage = progressInfo.Percentage;
                                    if (string.Compare(message, "Waiting for a job", true) == 0 ||
                                        string.Compare(message, "Warte auf einen Job", true) == 0 ||
                                        string.Compare(message, "En attente d’un travail", true) == 0)
                                    {
                                        message = Resources.IDS_IDLE;
                                        percentage = 0;
                                    }
                                }
                                Publisher.Views.DevicePanel.ListIndex idx = _driveList[uiIndex];
                                StaticTools.SetProgressBarValue(idx.ProgressBar, percentage);

                                idx.Message.Text = message;

                                break;
                            }
                        }
                    }

                    if (statusInfo.PrinterInfos.Length > 0)
                    {
                        PoINT.DORRODOR.Net.StatusInfo.ProgressInfo progressInfo = statusInfo.PrinterInfos[0];
                        string message = progressInfo.Message;
                        Int32 percentage = 0;
                        if (!string.IsNullOrEmpty(message))
                        {
                            percentage = progressInfo.Percentage;
                            if (string.Compare(message, "Waiting for a job", true) == 0 ||
                                string.Compare(message, "Warte auf einen Job", true) == 0 ||
                                string.Compare(message, "En attente d’un travail", true) == 0)
                            {
                                message = Resources.IDS_IDLE;
                                percentage = 0;
                                this.progressBarPrinter1.Style = ProgressBarStyle.Blocks;
                            }
                            else
                            {
                                this.progressBarPrinter1.Style = ProgressBarStyle.Marquee;
                            }
                            StaticTools.SetProgressBarValue(this.progressBarPrinter1, percentage);
                            this.labelPrinterMessage1.Text = message;
                        }
                    }
                }
            }
        }

        private void ClearStatus()
        {
            foreach (ListIndex index in _driveList)
            {
                index.ProgressBar.Value = 0;
                index.Message.Text = Resources.IDS_IDLE;
            }
            this.progressBarPrinter1.Value = 0;
            this.labelPrinterMessage1.Text = Resources.IDS_IDLE;
        }

        #region Nested type: Area
        class Area
        {
            private Rectangle region;
            private Image image;
            private string name;
            private BinTypes binType;
            private string mediaType;
            private int currentCapacity;
            private int maxCapacity;
            public Area(string[] points)
            {
                int[] ipoints = new int[4];
                for (int i = 0; i < ipoints.Length; i = i + 1)
                {
                    try
                    {
                        ipoints[i] = Int32.Parse(points[i]);
                    }
                    catch (System.Exception)
                    {
                        throw;
                    }
                }
                region = new Rectangle(ipoints[0], ipoints[1], ipoints[2], ipoints[3]);
                name = string.Empty;
                binType = BinTypes.Unknown;
                mediaType = string.Empty;
            }

            public Area(int x, int y, int width, int height)
            {
                region = new Rectangle(x, y, width, height);
                name = string.Empty;
                binType = BinTypes.Unknown;
                mediaType = string.Empty;
            }

            public Rectangle Region
            {
                get { return region; }
            }

            public Image AreaImage
            {
                get { return image; }
                set { image = value; }
            }
            public string Name
            {
                get { return name; }
                set { name = value; }
            }
            public BinTypes BinType
            {
                get { return binType; }
                set { binType = value; }
            }
            public string MediaType
            {
                get { return mediaType; }
                set { mediaType = value; }
            }
            public int CurrentCapacityInPercent
            {
                get { return currentCapacity; }
                set { currentCapacity = value; }
            }
        }
        #endregion

        #region Nested type: ListIndex
        private class ListIndex
        {
            private Label m_labelTitle;
            private ProgressBar m_progressBar;
            private Label m_labelMessage;
            public ListIndex(Label title, ProgressBar progressBar, Label message)
            {
                m_labelTitle = title;
                m_progressBar = progressBar;
                m_labelMessage = message;
            }

            public Label Title
            {
                get { return m_labelTitle; }
            }
            public ProgressBar ProgressBar
            {
                get { return m_progressBar; }
            }
            public Label Message
            {
                get { return m_labelMessage; }
            }
            public void SetVisible(bool bVisible)
            {
                if (m_labelTitle != null && m_labelTitle.Parent != null)
                    m_labelTitle.Parent.Visible = bVisible;
            }
        }
        #endregion
    }
}
