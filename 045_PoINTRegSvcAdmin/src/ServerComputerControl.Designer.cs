namespace PoINT.RegSvc.Admin
{
    partial class ServerComputerControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerComputerControl));
            this.panelComputerList = new System.Windows.Forms.Panel();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // panelComputerList
            // 
            this.panelComputerList.AccessibleDescription = null;
            this.panelComputerList.AccessibleName = null;
            resources.ApplyResources(this.panelComputerList, "panelComputerList");
            this.panelComputerList.BackColor = System.Drawing.Color.White;
            this.panelComputerList.BackgroundImage = null;
            this.panelComputerList.Font = null;
            this.panelComputerList.Name = "panelComputerList";
            this.panelComputerList.Paint += new System.Windows.Forms.PaintEventHandler(this.panelComputerList_Paint);
            // 
            // buttonAdd
            // 
            this.buttonAdd.AccessibleDescription = null;
            this.buttonAdd.AccessibleName = null;
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.BackgroundImage = null;
            this.buttonAdd.Font = null;
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // ServerComputerControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.panelComputerList);
            this.Font = null;
            this.Name = "ServerComputerControl";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panelComputerList;
        private System.Windows.Forms.Button buttonAdd;
    }
}
