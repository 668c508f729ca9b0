namespace DiscReader
{
	partial class DeviceSelectionDialog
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceSelectionDialog));
			this.panel1 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.comboBoxDevices = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.comboBoxBin = new System.Windows.Forms.ComboBox();
			this.labelInfoHeader = new System.Windows.Forms.Label();
			this.pictureBoxDevice = new System.Windows.Forms.PictureBox();
			this.labelDeviceName = new System.Windows.Forms.Label();
			this.labelOperatingMode = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.panelDeviceInfo = new System.Windows.Forms.Panel();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.backgroundPanel1 = new PoINT.Controls.BackgroundPanel();
			this.radioButtonOutputBin = new System.Windows.Forms.RadioButton();
			this.radioButtonRejectBin = new System.Windows.Forms.RadioButton();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxDevice)).BeginInit();
			this.panelDeviceInfo.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackgroundImage = global::DiscReader.Properties.Resources.DialogHeader;
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.UseVisualStyleBackColor = true;
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.BackColor = System.Drawing.Color.FromArgb(84, 84, 84);
			this.label2.ForeColor = System.Drawing.Color.White;
			this.label2.Name = "label2";
			// 
			// comboBoxDevices
			// 
			resources.ApplyResources(this.comboBoxDevices, "comboBoxDevices");
			this.comboBoxDevices.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxDevices.FormattingEnabled = true;
			this.comboBoxDevices.Name = "comboBoxDevices";
			this.comboBoxDevices.SelectionChangeCommitted += new System.EventHandler(this.comboBoxDevices_SelectionChangeCommitted);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.BackColor = System.Drawing.Color.FromArgb(84, 84, 84);
			this.label3.ForeColor = System.Drawing.Color.White;
			this.label3.Name = "label3";
			// 
			// comboBoxBin
			// 
			resources.ApplyResources(this.comboBoxBin, "comboBoxBin");
			this.comboBoxBin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxBin.FormattingEnabled = true;
			this.comboBoxBin.Name = "comboBoxBin";
			// 
			// labelInfoHeader
			// 
			resources.ApplyResources(this.labelInfoHeader, "labelInfoHeader");
			this.labelInfoHeader.BackColor = System.Drawing.Color.FromArgb(84, 84, 84);
			this.labelInfoHeader.ForeColor = System.Drawing.Color.White;
			this.labelInfoHeader.Name = "labelInfoHeader";
			// 
			// pictureBoxDevice
			// 
			resources.ApplyResources(this.pictureBoxDevice, "pictureBoxDevice");
			this.pictureBoxDevice.Name = "pictureBoxDevice";
			this.pictureBoxDevice.TabStop = false;
			// 
			// labelDeviceName
			// 
			resources.ApplyResources(this.labelDeviceName, "labelDeviceName");
			this.labelDeviceName.BackColor = System.Drawing.Color.FromArgb(84, 84, 84);
			this.labelDeviceName.ForeColor = System.Drawing.Color.White;
			this.labelDeviceName.Name = "labelDeviceName";
			// 
			// labelOperatingMode
			// 
			this.labelOperatingMode.BackColor = System.Drawing.Color.FromArgb(84, 84, 84);
			this.labelOperatingMode.ForeColor = System.Drawing.Color.White;
			resources.ApplyResources(this.labelOperatingMode, "labelOperatingMode");
			this.labelOperatingMode.Name = "labelOperatingMode";
			this.toolTip1.SetToolTip(this.labelOperatingMode, resources.GetString("labelOperatingMode.ToolTip"));
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.BackColor = System.Drawing.Color.FromArgb(84, 84, 84);
			this.label4.ForeColor = System.Drawing.Color.White;
			this.label4.Name = "label4";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.BackColor = System.Drawing.Color.FromArgb(84, 84, 84);
			this.label5.ForeColor = System.Drawing.Color.White;
			this.label5.Name = "label5";
			// 
			// panelDeviceInfo
			// 
			resources.ApplyResources(this.panelDeviceInfo, "panelDeviceInfo");
			this.panelDeviceInfo.BackColor = System.Drawing.Color.FromArgb(84, 84, 84);
			this.panelDeviceInfo.Controls.Add(this.pictureBoxDevice);
			this.panelDeviceInfo.Controls.Add(this.label4);
			this.panelDeviceInfo.Controls.Add(this.label5);
			this.panelDeviceInfo.Controls.Add(this.labelInfoHeader);
			this.panelDeviceInfo.Controls.Add(this.labelDeviceName);
			this.panelDeviceInfo.Controls.Add(this.labelOperatingMode);
			this.panelDeviceInfo.Name = "panelDeviceInfo";
			// 
			// toolTip1
			// 
			this.toolTip1.IsBalloon = true;
			this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			this.toolTip1.ToolTipTitle = "Operating Mode";
			// 
			// backgroundPanel1
			// 
			resources.ApplyResources(this.backgroundPanel1, "backgroundPanel1");
			this.backgroundPanel1.Name = "backgroundPanel1";
			// 
			// radioButtonOutputBin
			// 
			resources.ApplyResources(this.radioButtonOutputBin, "radioButtonOutputBin");
			this.radioButtonOutputBin.Name = "radioButtonOutputBin";
			this.radioButtonOutputBin.TabStop = true;
			this.radioButtonOutputBin.UseVisualStyleBackColor = true;
			this.radioButtonOutputBin.CheckedChanged += new System.EventHandler(this.radioButtonOutputBin_CheckedChanged);
			// 
			// radioButtonRejectBin
			// 
			resources.ApplyResources(this.radioButtonRejectBin, "radioButtonRejectBin");
			this.radioButtonRejectBin.Name = "radioButtonRejectBin";
			this.radioButtonRejectBin.TabStop = true;
			this.radioButtonRejectBin.UseVisualStyleBackColor = true;
			// 
			// DeviceSelectionDialog
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.radioButtonRejectBin);
			this.Controls.Add(this.radioButtonOutputBin);
			this.Controls.Add(this.panelDeviceInfo);
			this.Controls.Add(this.comboBoxBin);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.comboBoxDevices);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.backgroundPanel1);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DeviceSelectionDialog";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.DeviceSelectionDialog_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxDevice)).EndInit();
			this.panelDeviceInfo.ResumeLayout(false);
			this.panelDeviceInfo.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Panel panel1;
		private PoINT.Controls.BackgroundPanel backgroundPanel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox comboBoxDevices;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox comboBoxBin;
		private System.Windows.Forms.Label labelInfoHeader;
		private System.Windows.Forms.PictureBox pictureBoxDevice;
		private System.Windows.Forms.Label labelDeviceName;
		private System.Windows.Forms.Label labelOperatingMode;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Panel panelDeviceInfo;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.RadioButton radioButtonOutputBin;
		private System.Windows.Forms.RadioButton radioButtonRejectBin;
	}
}
