using PoINT.Common;

namespace Publisher.Controls
{
    partial class JobControlPanel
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobControlPanel));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.buttonSetup = new BitmapButton();
            this.buttonStart = new BitmapButton();
            this.buttonStop = new BitmapButton();
            this.buttonDelete = new BitmapButton();
            this.buttonShowLog = new BitmapButton();
            this.SuspendLayout();
            // 
            // toolTip1
            // 
            this.toolTip1.ShowAlways = true;
            // 
            // buttonSetup
            // 
            this.buttonSetup.AccessibleDescription = null;
            this.buttonSetup.AccessibleName = null;
            this.buttonSetup.ActiveBitmap = ((System.Drawing.Bitmap)(resources.GetObject("buttonSetup.ActiveBitmap")));
            resources.ApplyResources(this.buttonSetup, "buttonSetup");
            this.buttonSetup.BackColor = System.Drawing.Color.Transparent;
            this.buttonSetup.BackgroundImage = null;
            this.buttonSetup.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonSetup.Font = null;
            this.buttonSetup.HoverBitmap = null;
            this.buttonSetup.InactiveBitmap = ((System.Drawing.Bitmap)(resources.GetObject("buttonSetup.InactiveBitmap")));
            this.buttonSetup.Name = "buttonSetup";
            this.buttonSetup.PressedBitmap = ((System.Drawing.Bitmap)(resources.GetObject("buttonSetup.PressedBitmap")));
            this.toolTip1.SetToolTip(this.buttonSetup, resources.GetString("buttonSetup.ToolTip"));
            this.buttonSetup.UseVisualStyleBackColor = false;
            this.buttonSetup.Click += new System.EventHandler(this.buttonSetup_Click);
            // 
            // buttonStart
            // 
            this.buttonStart.AccessibleDescription = null;
            this.buttonStart.AccessibleName = null;
            this.buttonStart.ActiveBitmap = ((System.Drawing.Bitmap)(resources.GetObject("buttonStart.ActiveBitmap")));
            resources.ApplyResources(this.buttonStart, "buttonStart");
            this.buttonStart.BackColor = System.Drawing.Color.Transparent;
            this.buttonStart.BackgroundImage = null;
            this.buttonStart.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonStart.Font = null;
            this.buttonStart.ForeColor = System.Drawing.Color.Black;
            this.buttonStart.HoverBitmap = null;
            this.buttonStart.InactiveBitmap = ((System.Drawing.Bitmap)(resources.GetObject("buttonStart.InactiveBitmap")));
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.PressedBitmap = ((System.Drawing.Bitmap)(resources.GetObject("buttonStart.PressedBitmap")));
            this.toolTip1.SetToolTip(this.buttonStart, resources.GetString("buttonStart.ToolTip"));
            this.buttonStart.UseVisualStyleBackColor = false;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // buttonStop
            // 
            this.buttonStop.AccessibleDescription = null;
            this.buttonStop.AccessibleName = null;
            this.buttonStop.ActiveBitmap = ((System.Drawing.Bitmap)(resources.GetObject("buttonStop.ActiveBitmap")));
            resources.ApplyResources(this.buttonStop, "buttonStop");
            this.buttonStop.BackColor = System.Drawing.Color.Transparent;
            this.buttonStop.BackgroundImage = null;
            this.buttonStop.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonStop.Font = null;
            this.buttonStop.HoverBitmap = null;
            this.buttonStop.InactiveBitmap = ((System.Drawing.Bitmap)(resources.GetObject("buttonStop.InactiveBitmap")));
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.PressedBitmap = ((System.Drawing.Bitmap)(resources.GetObject("buttonStop.PressedBitmap")));
            this.toolTip1.SetToolTip(this.buttonStop, resources.GetString("buttonStop.ToolTip"));
            this.buttonStop.UseVisualStyleBackColor = false;
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.AccessibleDescription = null;
            this.buttonDelete.AccessibleName = null;
            this.buttonDelete.ActiveBitmap = ((System.Drawing.Bitmap)(resources.GetObject("buttonDelete.ActiveBitmap")));
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.BackColor = System.Drawing.Color.Transparent;
            this.buttonDelete.BackgroundImage = null;
            this.buttonDelete.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonDelete.Font = null;
            this.buttonDelete.HoverBitmap = null;
            this.buttonDelete.InactiveBitmap = ((System.Drawing.Bitmap)(resources.GetObject("buttonDelete.InactiveBitmap")));
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.PressedBitmap = ((System.Drawing.Bitmap)(resources.GetObject("buttonDelete.PressedBitmap")));
            this.toolTip1.SetToolTip(this.buttonDelete, resources.GetString("buttonDelete.ToolTip"));
            this.buttonDelete.UseVisualStyleBackColor = false;
            this.buttonDelete.Click += new System.EventHandler(this.bitmapButtonDelete_Click);
            // 
            // buttonShowLog
            // 
            this.buttonShowLog.AccessibleDescription = null;
            this.buttonShowLog.AccessibleName = null;
            this.buttonShowLog.ActiveBitmap = Publisher.Properties.Resources.ButtonShowLogActive;
            resources.ApplyResources(this.buttonShowLog, "buttonShowLog");
            this.buttonShowLog.BackColor = System.Drawing.Color.Transparent;
            this.buttonShowLog.BackgroundImage = null;
            this.buttonShowLog.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonShowLog.Font = null;
            this.buttonShowLog.HoverBitmap = null;
            this.buttonShowLog.InactiveBitmap = Publisher.Properties.Resources.ButtonShowLogInactive;
            this.buttonShowLog.Name = "buttonShowLog";
            this.buttonShowLog.PressedBitmap = Publisher.Properties.Resources.ButtonShowLogPressed;
            this.toolTip1.SetToolTip(this.buttonShowLog, resources.GetString("buttonShowLog.ToolTip"));
            this.buttonShowLog.UseVisualStyleBackColor = false;
            this.buttonShowLog.Click += new System.EventHandler(this.bitmapShowLog_Click);
            // 
            // JobControlPanel
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.buttonShowLog);
            this.Controls.Add(this.buttonSetup);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonStop);
            this.Controls.Add(this.buttonStart);
            this.DoubleBuffered = true;
            this.Font = null;
            this.Name = "JobControlPanel";
            this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.SizeChanged += new System.EventHandler(this.JobControlPanel_SizeChanged);
            this.ResumeLayout(false);
        }

        public BitmapButton buttonStart;
        public BitmapButton buttonStop;
        public BitmapButton buttonDelete;
        public BitmapButton buttonSetup;
        public BitmapButton buttonShowLog;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
