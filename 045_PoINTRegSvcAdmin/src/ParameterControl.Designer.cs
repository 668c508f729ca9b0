namespace PoINT.RegSvc.Admin
{
    partial class ParameterControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParameterControl));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.numericUpDownMinimalExecutionTime = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBoxIsJobSplittingAllowed = new System.Windows.Forms.CheckBox();
            this.checkBoxActivateJobSplitting = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.checkBoxDeviceStopped = new System.Windows.Forms.CheckBox();
            this.checkBoxConnectionLost = new System.Windows.Forms.CheckBox();
            this.checkBoxOutOfInk = new System.Windows.Forms.CheckBox();
            this.checkBoxBinFullOrEmpty = new System.Windows.Forms.CheckBox();
            this.checkBoxActivateFailover = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.textBoxWorkingDirectory = new System.Windows.Forms.TextBox();
            this.checkBoxAllowDeviceSelection = new System.Windows.Forms.CheckBox();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinimalExecutionTime)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.AccessibleDescription = null;
            this.groupBox1.AccessibleName = null;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackgroundImage = null;
            this.groupBox1.Controls.Add(this.numericUpDownMinimalExecutionTime);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.checkBoxIsJobSplittingAllowed);
            this.groupBox1.Controls.Add(this.checkBoxActivateJobSplitting);
            this.groupBox1.Font = null;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // numericUpDownMinimalExecutionTime
            // 
            this.numericUpDownMinimalExecutionTime.AccessibleDescription = null;
            this.numericUpDownMinimalExecutionTime.AccessibleName = null;
            resources.ApplyResources(this.numericUpDownMinimalExecutionTime, "numericUpDownMinimalExecutionTime");
            this.numericUpDownMinimalExecutionTime.Font = null;
            this.numericUpDownMinimalExecutionTime.Name = "numericUpDownMinimalExecutionTime";
            this.numericUpDownMinimalExecutionTime.ValueChanged += new System.EventHandler(this.numericUpDownMinimalExecutionTime_ValueChanged);
            this.numericUpDownMinimalExecutionTime.KeyUp += new System.Windows.Forms.KeyEventHandler(this.numericUpDownMinimalExecutionTime_KeyUp);
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // checkBoxIsJobSplittingAllowed
            // 
            this.checkBoxIsJobSplittingAllowed.AccessibleDescription = null;
            this.checkBoxIsJobSplittingAllowed.AccessibleName = null;
            resources.ApplyResources(this.checkBoxIsJobSplittingAllowed, "checkBoxIsJobSplittingAllowed");
            this.checkBoxIsJobSplittingAllowed.BackgroundImage = null;
            this.checkBoxIsJobSplittingAllowed.Font = null;
            this.checkBoxIsJobSplittingAllowed.Name = "checkBoxIsJobSplittingAllowed";
            this.checkBoxIsJobSplittingAllowed.UseVisualStyleBackColor = true;
            this.checkBoxIsJobSplittingAllowed.Click += new System.EventHandler(this.CheckBox_Clicked);
            // 
            // checkBoxActivateJobSplitting
            // 
            this.checkBoxActivateJobSplitting.AccessibleDescription = null;
            this.checkBoxActivateJobSplitting.AccessibleName = null;
            resources.ApplyResources(this.checkBoxActivateJobSplitting, "checkBoxActivateJobSplitting");
            this.checkBoxActivateJobSplitting.BackgroundImage = null;
            this.checkBoxActivateJobSplitting.Font = null;
            this.checkBoxActivateJobSplitting.Name = "checkBoxActivateJobSplitting";
            this.checkBoxActivateJobSplitting.UseVisualStyleBackColor = true;
            this.checkBoxActivateJobSplitting.Click += new System.EventHandler(this.CheckBox_Clicked);
            this.checkBoxActivateJobSplitting.CheckedChanged += new System.EventHandler(this.checkBoxActivateJobSplitting_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.AccessibleDescription = null;
            this.groupBox2.AccessibleName = null;
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.BackgroundImage = null;
            this.groupBox2.Controls.Add(this.checkBoxDeviceStopped);
            this.groupBox2.Controls.Add(this.checkBoxConnectionLost);
            this.groupBox2.Controls.Add(this.checkBoxOutOfInk);
            this.groupBox2.Controls.Add(this.checkBoxBinFullOrEmpty);
            this.groupBox2.Controls.Add(this.checkBoxActivateFailover);
            this.groupBox2.Font = null;
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // checkBoxDeviceStopped
            // 
            this.checkBoxDeviceStopped.AccessibleDescription = null;
            this.checkBoxDeviceStopped.AccessibleName = null;
            resources.ApplyResources(this.checkBoxDeviceStopped, "checkBoxDeviceStopped");
            this.checkBoxDeviceStopped.BackgroundImage = null;
            this.checkBoxDeviceStopped.Font = null;
            this.checkBoxDeviceStopped.Name = "checkBoxDeviceStopped";
            this.checkBoxDeviceStopped.UseVisualStyleBackColor = true;
            this.checkBoxDeviceStopped.Click += new System.EventHandler(this.CheckBox_Clicked);
            // 
            // checkBoxConnectionLost
            // 
            this.checkBoxConnectionLost.AccessibleDescription = null;
            this.checkBoxConnectionLost.AccessibleName = null;
            resources.ApplyResources(this.checkBoxConnectionLost, "checkBoxConnectionLost");
            this.checkBoxConnectionLost.BackgroundImage = null;
            this.checkBoxConnectionLost.Font = null;
            this.checkBoxConnectionLost.Name = "checkBoxConnectionLost";
            this.checkBoxConnectionLost.UseVisualStyleBackColor = true;
            this.checkBoxConnectionLost.Click += new System.EventHandler(this.CheckBox_Clicked);
            // 
            // checkBoxOutOfInk
            // 
            this.checkBoxOutOfInk.AccessibleDescription = null;
            this.checkBoxOutOfInk.AccessibleName = null;
            resources.ApplyResources(this.checkBoxOutOfInk, "checkBoxOutOfInk");
            this.checkBoxOutOfInk.BackgroundImage = null;
            this.checkBoxOutOfInk.Font = null;
            this.checkBoxOutOfInk.Name = "checkBoxOutOfInk";
            this.checkBoxOutOfInk.UseVisualStyleBackColor = true;
            this.checkBoxOutOfInk.Click += new System.EventHandler(this.CheckBox_Clicked);
            // 
            // checkBoxBinFullOrEmpty
            // 
            this.checkBoxBinFullOrEmpty.AccessibleDescription = null;
            this.checkBoxBinFullOrEmpty.AccessibleName = null;
            resources.ApplyResources(this.checkBoxBinFullOrEmpty, "checkBoxBinFullOrEmpty");
            this.checkBoxBinFullOrEmpty.BackgroundImage = null;
            this.checkBoxBinFullOrEmpty.Font = null;
            this.checkBoxBinFullOrEmpty.Name = "checkBoxBinFullOrEmpty";
            this.checkBoxBinFullOrEmpty.UseVisualStyleBackColor = true;
            this.checkBoxBinFullOrEmpty.Click += new System.EventHandler(this.CheckBox_Clicked);
            // 
            // checkBoxActivateFailover
            // 
            this.checkBoxActivateFailover.AccessibleDescription = null;
            this.checkBoxActivateFailover.AccessibleName = null;
            resources.ApplyResources(this.checkBoxActivateFailover, "checkBoxActivateFailover");
            this.checkBoxActivateFailover.BackgroundImage = null;
            this.checkBoxActivateFailover.Font = null;
            this.checkBoxActivateFailover.Name = "checkBoxActivateFailover";
            this.checkBoxActivateFailover.UseVisualStyleBackColor = true;
            this.checkBoxActivateFailover.Click += new System.EventHandler(this.CheckBox_Clicked);
            this.checkBoxActivateFailover.CheckedChanged += new System.EventHandler(this.checkBoxActivateFailover_CheckedChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.AccessibleDescription = null;
            this.groupBox3.AccessibleName = null;
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.BackgroundImage = null;
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.buttonBrowse);
            this.groupBox3.Controls.Add(this.textBoxWorkingDirectory);
            this.groupBox3.Controls.Add(this.checkBoxAllowDeviceSelection);
            this.groupBox3.Font = null;
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.AccessibleDescription = null;
            this.buttonBrowse.AccessibleName = null;
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.BackgroundImage = null;
            this.buttonBrowse.Font = null;
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // textBoxWorkingDirectory
            // 
            this.textBoxWorkingDirectory.AccessibleDescription = null;
            this.textBoxWorkingDirectory.AccessibleName = null;
            resources.ApplyResources(this.textBoxWorkingDirectory, "textBoxWorkingDirectory");
            this.textBoxWorkingDirectory.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.textBoxWorkingDirectory.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystemDirectories;
            this.textBoxWorkingDirectory.BackgroundImage = null;
            this.textBoxWorkingDirectory.Font = null;
            this.textBoxWorkingDirectory.Name = "textBoxWorkingDirectory";
            this.textBoxWorkingDirectory.TextChanged += new System.EventHandler(this.textBoxWorkingDirectory_TextChanged);
            // 
            // checkBoxAllowDeviceSelection
            // 
            this.checkBoxAllowDeviceSelection.AccessibleDescription = null;
            this.checkBoxAllowDeviceSelection.AccessibleName = null;
            resources.ApplyResources(this.checkBoxAllowDeviceSelection, "checkBoxAllowDeviceSelection");
            this.checkBoxAllowDeviceSelection.BackgroundImage = null;
            this.checkBoxAllowDeviceSelection.Font = null;
            this.checkBoxAllowDeviceSelection.Name = "checkBoxAllowDeviceSelection";
            this.checkBoxAllowDeviceSelection.UseVisualStyleBackColor = true;
            this.checkBoxAllowDeviceSelection.Click += new System.EventHandler(this.CheckBox_Clicked);
            // 
            // folderBrowserDialog1
            // 
            resources.ApplyResources(this.folderBrowserDialog1, "folderBrowserDialog1");
            // 
            // ParameterControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Font = null;
            this.Name = "ParameterControl";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinimalExecutionTime)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.NumericUpDown numericUpDownMinimalExecutionTime;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox checkBoxIsJobSplittingAllowed;
        private System.Windows.Forms.CheckBox checkBoxActivateJobSplitting;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox checkBoxActivateFailover;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox textBoxWorkingDirectory;
        private System.Windows.Forms.CheckBox checkBoxAllowDeviceSelection;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.CheckBox checkBoxConnectionLost;
        private System.Windows.Forms.CheckBox checkBoxOutOfInk;
        private System.Windows.Forms.CheckBox checkBoxBinFullOrEmpty;
        private System.Windows.Forms.CheckBox checkBoxDeviceStopped;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
    }
}
