namespace Publisher.Controls
{
    partial class DeviceOverviewControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceOverviewControl));
            this.labelTitle = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.panelTitle = new TexturePanel();
            this.labelDescription = new System.Windows.Forms.Label();
            this.labelComment = new System.Windows.Forms.Label();
            this.panelDriveLEDS = new DeviceOverviewControl.LEDPanel();
            this.panelPrinterLEDS = new DeviceOverviewControl.LEDPanel();
            this.panelTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.AccessibleDescription = null;
            this.labelTitle.AccessibleName = null;
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.ForeColor = System.Drawing.Color.White;
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Paint += new System.Windows.Forms.PaintEventHandler(this.labelTitle_Paint);
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Font = null;
            this.label3.Name = "label3";
            // 
            // panelTitle
            // 
            this.panelTitle.AccessibleDescription = null;
            this.panelTitle.AccessibleName = null;
            resources.ApplyResources(this.panelTitle, "panelTitle");
            this.panelTitle.BackColor = System.Drawing.Color.Transparent;
            this.panelTitle.BackgroundImage = null;
            this.panelTitle.Controls.Add(this.labelDescription);
            this.panelTitle.Controls.Add(this.labelTitle);
            this.panelTitle.Font = null;
            this.panelTitle.Name = "panelTitle";
            // 
            // labelDescription
            // 
            this.labelDescription.AccessibleDescription = null;
            this.labelDescription.AccessibleName = null;
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Font = null;
            this.labelDescription.ForeColor = System.Drawing.Color.White;
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Paint += new System.Windows.Forms.PaintEventHandler(this.labelTitle_Paint);
            // 
            // labelComment
            // 
            this.labelComment.AccessibleDescription = null;
            this.labelComment.AccessibleName = null;
            resources.ApplyResources(this.labelComment, "labelComment");
            this.labelComment.BackColor = System.Drawing.Color.Transparent;
            this.labelComment.Font = null;
            this.labelComment.Name = "labelComment";
            // 
            // panelDriveLEDS
            // 
            this.panelDriveLEDS.AccessibleDescription = null;
            this.panelDriveLEDS.AccessibleName = null;
            resources.ApplyResources(this.panelDriveLEDS, "panelDriveLEDS");
            this.panelDriveLEDS.BackgroundImage = null;
            this.panelDriveLEDS.Font = null;
            this.panelDriveLEDS.Name = "panelDriveLEDS";
            // 
            // panelPrinterLEDS
            // 
            this.panelPrinterLEDS.AccessibleDescription = null;
            this.panelPrinterLEDS.AccessibleName = null;
            resources.ApplyResources(this.panelPrinterLEDS, "panelPrinterLEDS");
            this.panelPrinterLEDS.BackgroundImage = null;
            this.panelPrinterLEDS.Font = null;
            this.panelPrinterLEDS.Name = "panelPrinterLEDS";
            // 
            // DeviceOverviewControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = null;
            this.Controls.Add(this.panelTitle);
            this.Controls.Add(this.labelComment);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panelDriveLEDS);
            this.Controls.Add(this.panelPrinterLEDS);
            this.Font = null;
            this.Name = "DeviceOverviewControl";
            this.panelTitle.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private TexturePanel panelTitle;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.Label labelComment;
        private DeviceOverviewControl.LEDPanel panelDriveLEDS;
        private DeviceOverviewControl.LEDPanel panelPrinterLEDS;
    }
}
