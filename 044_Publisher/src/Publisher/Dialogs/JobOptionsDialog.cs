/*
 * Shows the recording and print options of one Job in a modal form and lets the user edit them.
 * Each constructor copies the job into the controls through UpdateUIFromJob. That method finds the
 * production unit either from the one passed in or by asking CommunicationClient. It then fills
 * the single-entry device combo, whose selection handler fills the media combo. Pressing OK runs
 * GetJobSettings, which writes the controls back into the same Job instance that the Job property
 * returns; Cancel leaves it untouched. A write-protected dialog disables editing and keeps one
 * closing button. A warning panel is hidden at load by shrinking the form, and a timer grows it
 * back into view when DisplayWarningPanel is given another job.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Publisher.Common;
using Publisher.Controls;
using Publisher.Properties;
using Publisher.Tools;
using PoINT.DORRODOR.Net;
using PoINT.DORRODOR.Tools;

namespace Publisher.Dialogs
{
	/// <summary>
    /// Job options dialog
	/// </summary>
    public class JobOptionsDialog : System.Windows.Forms.Form
	{
        #region Class members
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panelWarning;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Label labelSubtitle;
        private System.Windows.Forms.Label labelImageFile;
        private System.Windows.Forms.Label labelNumCopies;
        private System.Windows.Forms.Label labelTargetDevice;
        private System.Windows.Forms.Label labelMediaType;
        private System.Windows.Forms.TextBox textBoxImageFile;
        private System.Windows.Forms.CheckBox checkBoxSimulate;
        private System.Windows.Forms.CheckBox checkBoxBurnProof;
        private System.Windows.Forms.CheckBox checkBoxVerify;
        private System.Windows.Forms.CheckBox checkBoxNumSpare;
        private System.Windows.Forms.NumericUpDown numericUpDownCopies;
        private System.Windows.Forms.NumericUpDown numericUpDownSpare;
        private System.Windows.Forms.ComboBox comboBoxRecordingSpeed;
        private System.Windows.Forms.ComboBox comboBoxTargetDevice;
        private System.Windows.Forms.ComboBox comboBoxMediaType;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Timer timerAnimate;
        private PrintControl panelPrintControl;
        /// <summary>
        /// The same instance the caller passed in; GetJobSettings changes it in place rather than
        /// building a copy.
        /// </summary>
        private Job m_job;                          // The job to be printed
        /// <summary>
        /// Set by DisplayWarningPanel so the grow animation starts once; write-protected dialogs
        /// ignore it and restart the timer on every call.
        /// </summary>
        private bool m_bWarningDisplayed;           // true if warning message is displayed
        /// <summary>
        /// Full form height including the warning panel, recorded in the Load handler before the
        /// form is shrunk; timerAnimate_Tick grows the form back up to it.
        /// </summary>
        private int m_defaultHeight;                // The default height of the dialog
        private System.Windows.Forms.CheckBox checkBoxFullMediaCheck;
        private System.Windows.Forms.CheckBox checkBoxFastMediaCheck;
        #endregion

        /// <summary>
        /// Constructs a job options dialog
        /// </summary>
        /// <param name="job">The job to be modified</param>
        public JobOptionsDialog( Job job, bool bWriteProtected )
		{
            // A null job fails before any control is created.
            if (job == null)
            {
                throw new ArgumentNullException("job");
            }

			InitializeComponent();
            
            // Adjust window title
            Text = Program.ProductName;

            StaticTools.CenterControl(this);

            m_job = job;
            // At this point m_productionUnit is still null, so UpdateUIFromJob looks the unit up
            // through CommunicationClient.
            UpdateUIFromJob(job);
            // Stored after UpdateUIFromJob, which does not read it; DisplayWarningPanel does.
            m_bIsWriteProtected = bWriteProtected;

            if (bWriteProtected)
            {
                EnableWriteProtection();
            }

            // File lists in the print control stay read-only in every mode; GetJobSettings
            // likewise uses GetPrintJobSettingsWithoutFiles, so files are not written back.
            panelPrintControl.SetFilesReadOnly(true);
        }

        /// <summary>
        /// Constructs a job options dialog for a job that is not on a production unit yet
        /// </summary>
        /// <param name="job">The job to be modified</param>
        /// <param name="productionUnit">The unit the job is meant for; it stands in for the job's own</param>
        /// <param name="bUseOnlyCDMedia">true if only CD media suit the job, e.g. an audio CD</param>
        public JobOptionsDialog(Job job, IProductionUnit productionUnit, bool bUseOnlyCDMedia)
            : this(job, false)
        {
            m_productionUnit = productionUnit;
            m_bUseOnlyCDMedia = bUseOnlyCDMedia;
            // Second pass over the controls, now using the supplied unit's device and license and
            // applying the CD-only filter to the media combo; the first pass inside this(job,
            // false) ran before these fields were set.
            UpdateUIFromJob(job);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobOptionsDialog));
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.labelSubtitle = new System.Windows.Forms.Label();
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelImageFile = new System.Windows.Forms.Label();
            this.textBoxImageFile = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBoxSimulate = new System.Windows.Forms.CheckBox();
            this.checkBoxBurnProof = new System.Windows.Forms.CheckBox();
            this.checkBoxVerify = new System.Windows.Forms.CheckBox();
            this.labelNumCopies = new System.Windows.Forms.Label();
            this.numericUpDownCopies = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownSpare = new System.Windows.Forms.NumericUpDown();
            this.checkBoxNumSpare = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxRecordingSpeed = new System.Windows.Forms.ComboBox();
            this.labelTargetDevice = new System.Windows.Forms.Label();
            this.labelMediaType = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.comboBoxTargetDevice = new System.Windows.Forms.ComboBox();
            this.comboBoxMediaType = new System.Windows.Forms.ComboBox();
            this.panelWarning = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.timerAnimate = new System.Windows.Forms.Timer(this.components);
            this.checkBoxFullMediaCheck = new System.Windows.Forms.CheckBox();
            this.checkBoxFastMediaCheck = new System.Windows.Forms.CheckBox();
            this.panelPrintControl = new Publisher.Controls.PrintControl();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCopies)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSpare)).BeginInit();
            this.panelWarning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.AccessibleDescription = null;
            this.buttonOk.AccessibleName = null;
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.BackgroundImage = null;
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Font = null;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleDescription = null;
            this.buttonCancel.AccessibleName = null;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.BackgroundImage = null;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Font = null;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // panel1
            // 
            this.panel1.AccessibleDescription = null;
            this.panel1.AccessibleName = null;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel1.BackgroundImage = null;
            this.panel1.Controls.Add(this.buttonOk);
            this.panel1.Controls.Add(this.buttonCancel);
            this.panel1.Font = null;
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            this.panel2.AccessibleDescription = null;
            this.panel2.AccessibleName = null;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel2.BackgroundImage = null;
            this.panel2.Controls.Add(this.labelSubtitle);
            this.panel2.Controls.Add(this.labelTitle);
            this.panel2.Font = null;
            this.panel2.Name = "panel2";
            // 
            // labelSubtitle
            // 
            this.labelSubtitle.AccessibleDescription = null;
            this.labelSubtitle.AccessibleName = null;
            resources.ApplyResources(this.labelSubtitle, "labelSubtitle");
            this.labelSubtitle.Font = null;
            this.labelSubtitle.Name = "labelSubtitle";
            // 
            // labelTitle
            // 
            this.labelTitle.AccessibleDescription = null;
            this.labelTitle.AccessibleName = null;
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.Name = "labelTitle";
            // 
            // labelImageFile
            // 
            this.labelImageFile.AccessibleDescription = null;
            this.labelImageFile.AccessibleName = null;
            resources.ApplyResources(this.labelImageFile, "labelImageFile");
            this.labelImageFile.Font = null;
            this.labelImageFile.Name = "labelImageFile";
            this.labelImageFile.Paint += new System.Windows.Forms.PaintEventHandler(this.panelTitle_Paint);
            // 
            // textBoxImageFile
            // 
            this.textBoxImageFile.AccessibleDescription = null;
            this.textBoxImageFile.AccessibleName = null;
            resources.ApplyResources(this.textBoxImageFile, "textBoxImageFile");
            this.textBoxImageFile.BackgroundImage = null;
            this.textBoxImageFile.Font = null;
            this.textBoxImageFile.Name = "textBoxImageFile";
            this.textBoxImageFile.ReadOnly = true;
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            this.label1.Paint += new System.Windows.Forms.PaintEventHandler(this.panelTitle_Paint);
            // 
            // checkBoxSimulate
            // 
            this.checkBoxSimulate.AccessibleDescription = null;
            this.checkBoxSimulate.AccessibleName = null;
            resources.ApplyResources(this.checkBoxSimulate, "checkBoxSimulate");
            this.checkBoxSimulate.BackgroundImage = null;
            this.checkBoxSimulate.Font = null;
            this.checkBoxSimulate.Name = "checkBoxSimulate";
            // 
            // checkBoxBurnProof
            // 
            this.checkBoxBurnProof.AccessibleDescription = null;
            this.checkBoxBurnProof.AccessibleName = null;
            resources.ApplyResources(this.checkBoxBurnProof, "checkBoxBurnProof");
            this.checkBoxBurnProof.BackgroundImage = null;
            this.checkBoxBurnProof.Font = null;
            this.checkBoxBurnProof.Name = "checkBoxBurnProof";
            // 
            // checkBoxVerify
            // 
            this.checkBoxVerify.AccessibleDescription = null;
            this.checkBoxVerify.AccessibleName = null;
            resources.ApplyResources(this.checkBoxVerify, "checkBoxVerify");
            this.checkBoxVerify.BackgroundImage = null;
            this.checkBoxVerify.Font = null;
            this.checkBoxVerify.Name = "checkBoxVerify";
            // 
            // labelNumCopies
            // 
            this.labelNumCopies.AccessibleDescription = null;
            this.labelNumCopies.AccessibleName = null;
            resources.ApplyResources(this.labelNumCopies, "labelNumCopies");
            this.labelNumCopies.Font = null;
            this.labelNumCopies.Name = "labelNumCopies";
            // 
            // numericUpDownCopies
            // 
            this.numericUpDownCopies.AccessibleDescription = null;
            this.numericUpDownCopies.AccessibleName = null;
            resources.ApplyResources(this.numericUpDownCopies, "numericUpDownCopies");
            this.numericUpDownCopies.Font = null;
            this.numericUpDownCopies.Name = "numericUpDownCopies";
            // 
            // numericUpDownSpare
            // 
            this.numericUpDownSpare.AccessibleDescription = null;
            this.numericUpDownSpare.AccessibleName = null;
            resources.ApplyResources(this.numericUpDownSpare, "numericUpDownSpare");
            this.numericUpDownSpare.Font = null;
            this.numericUpDownSpare.Name = "numericUpDownSpare";
            // 
            // checkBoxNumSpare
            // 
            this.checkBoxNumSpare.AccessibleDescription = null;
            this.checkBoxNumSpare.AccessibleName = null;
            resources.ApplyResources(this.checkBoxNumSpare, "checkBoxNumSpare");
            this.checkBoxNumSpare.BackgroundImage = null;
            this.checkBoxNumSpare.Font = null;
            this.checkBoxNumSpare.Name = "checkBoxNumSpare";
            this.checkBoxNumSpare.CheckedChanged += new System.EventHandler(this.checkBoxNumSpare_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            // 
            // comboBoxRecordingSpeed
            // 
            this.comboBoxRecordingSpeed.AccessibleDescription = null;
            this.comboBoxRecordingSpeed.AccessibleName = null;
            resources.ApplyResources(this.comboBoxRecordingSpeed, "comboBoxRecordingSpeed");
            this.comboBoxRecordingSpeed.BackgroundImage = null;
            this.comboBoxRecordingSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRecordingSpeed.Font = null;
            this.comboBoxRecordingSpeed.Name = "comboBoxRecordingSpeed";
            // 
            // labelTargetDevice
            // 
            this.labelTargetDevice.AccessibleDescription = null;
            this.labelTargetDevice.AccessibleName = null;
            resources.ApplyResources(this.labelTargetDevice, "labelTargetDevice");
            this.labelTargetDevice.Font = null;
            this.labelTargetDevice.Name = "labelTargetDevice";
            // 
            // labelMediaType
            // 
            this.labelMediaType.AccessibleDescription = null;
            this.labelMediaType.AccessibleName = null;
            resources.ApplyResources(this.labelMediaType, "labelMediaType");
            this.labelMediaType.Font = null;
            this.labelMediaType.Name = "labelMediaType";
            // 
            // label5
            // 
            this.label5.AccessibleDescription = null;
            this.label5.AccessibleName = null;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Font = null;
            this.label5.Name = "label5";
            this.label5.Paint += new System.Windows.Forms.PaintEventHandler(this.panelTitle_Paint);
            // 
            // comboBoxTargetDevice
            // 
            this.comboBoxTargetDevice.AccessibleDescription = null;
            this.comboBoxTargetDevice.AccessibleName = null;
            resources.ApplyResources(this.comboBoxTargetDevice, "comboBoxTargetDevice");
            this.comboBoxTargetDevice.BackgroundImage = null;
            this.comboBoxTargetDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTargetDevice.Font = null;
            this.comboBoxTargetDevice.Name = "comboBoxTargetDevice";
            this.comboBoxTargetDevice.SelectedIndexChanged += new System.EventHandler(this.comboBoxTargetDevice_SelectedIndexChanged);
            // 
            // comboBoxMediaType
            // 
            this.comboBoxMediaType.AccessibleDescription = null;
            this.comboBoxMediaType.AccessibleName = null;
            resources.ApplyResources(this.comboBoxMediaType, "comboBoxMediaType");
            this.comboBoxMediaType.BackgroundImage = null;
            this.comboBoxMediaType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMediaType.Font = null;
            this.comboBoxMediaType.Name = "comboBoxMediaType";
            // 
            // panelWarning
            // 
            this.panelWarning.AccessibleDescription = null;
            this.panelWarning.AccessibleName = null;
            resources.ApplyResources(this.panelWarning, "panelWarning");
            this.panelWarning.BackgroundImage = null;
            this.panelWarning.Controls.Add(this.label4);
            this.panelWarning.Controls.Add(this.label3);
            this.panelWarning.Controls.Add(this.pictureBox1);
            this.panelWarning.Font = null;
            this.panelWarning.Name = "panelWarning";
            this.panelWarning.Paint += new System.Windows.Forms.PaintEventHandler(this.panelWarning_Paint);
            // 
            // label4
            // 
            this.label4.AccessibleDescription = null;
            this.label4.AccessibleName = null;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Font = null;
            this.label4.ForeColor = System.Drawing.Color.Red;
            this.label4.Name = "label4";
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.Red;
            this.label3.Name = "label3";
            // 
            // pictureBox1
            // 
            this.pictureBox1.AccessibleDescription = null;
            this.pictureBox1.AccessibleName = null;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackgroundImage = null;
            this.pictureBox1.Font = null;
            this.pictureBox1.ImageLocation = null;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // timerAnimate
            // 
            this.timerAnimate.Interval = 20;
            this.timerAnimate.Tick += new System.EventHandler(this.timerAnimate_Tick);
            // 
            // checkBoxFullMediaCheck
            // 
            this.checkBoxFullMediaCheck.AccessibleDescription = null;
            this.checkBoxFullMediaCheck.AccessibleName = null;
            resources.ApplyResources(this.checkBoxFullMediaCheck, "checkBoxFullMediaCheck");
            this.checkBoxFullMediaCheck.BackgroundImage = null;
            this.checkBoxFullMediaCheck.Font = null;
            this.checkBoxFullMediaCheck.Name = "checkBoxFullMediaCheck";
            // 
            // checkBoxFastMediaCheck
            // 
            this.checkBoxFastMediaCheck.AccessibleDescription = null;
            this.checkBoxFastMediaCheck.AccessibleName = null;
            resources.ApplyResources(this.checkBoxFastMediaCheck, "checkBoxFastMediaCheck");
            this.checkBoxFastMediaCheck.BackgroundImage = null;
            this.checkBoxFastMediaCheck.Font = null;
            this.checkBoxFastMediaCheck.Name = "checkBoxFastMediaCheck";
            // 
            // panelPrintControl
            // 
            this.panelPrintControl.AccessibleDescription = null;
            this.panelPrintControl.AccessibleName = null;
            resources.ApplyResources(this.panelPrintControl, "panelPrintControl");
            this.panelPrintControl.BackColor = System.Drawing.Color.White;
            this.panelPrintControl.BackgroundImage = null;
            this.panelPrintControl.Font = null;
            this.panelPrintControl.HidePrintBefore = false;
            this.panelPrintControl.Name = "panelPrintControl";
            // 
            // JobOptionsDialog
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = null;
            this.Controls.Add(this.checkBoxFastMediaCheck);
            this.Controls.Add(this.checkBoxFullMediaCheck);
            this.Controls.Add(this.panelWarning);
            this.Controls.Add(this.comboBoxMediaType);
            this.Controls.Add(this.comboBoxTargetDevice);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.labelMediaType);
            this.Controls.Add(this.labelTargetDevice);
            this.Controls.Add(this.comboBoxRecordingSpeed);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.checkBoxNumSpare);
            this.Controls.Add(this.numericUpDownSpare);
            this.Controls.Add(this.numericUpDownCopies);
            this.Controls.Add(this.labelNumCopies);
            this.Controls.Add(this.checkBoxVerify);
            this.Controls.Add(this.checkBoxBurnProof);
            this.Controls.Add(this.checkBoxSimulate);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panelPrintControl);
            this.Controls.Add(this.textBoxImageFile);
            this.Controls.Add(this.labelImageFile);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "JobOptionsDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.JobOptionsDialog_Load);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCopies)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSpare)).EndInit();
            this.panelWarning.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Event handlers
        private void buttonOk_Click(object sender, System.EventArgs e)
        {
            // GetJobSettings runs inside this handler, so the job is updated before the form
            // closes; Cancel and the write-protected closing button skip it, leaving the job as it
            // was.
            DialogResult = DialogResult.OK;
            GetJobSettings();
            Close();
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void checkBoxNumSpare_CheckedChanged(object sender, System.EventArgs e)
        {
            // The spare count is editable only when a limit is set; when unchecked, GetJobSettings
            // marks spares unlimited and keeps the job's previous NumberOfSpareMedia.
            numericUpDownSpare.Enabled = checkBoxNumSpare.Checked;
        }

        private void comboBoxTargetDevice_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Also raised when UpdateDeviceCombo selects its single device, which is how the media
            // combo gets filled during construction.
            UpdateMediaTypeCombo();
        }

        private void JobOptionsDialog_Load(object sender, System.EventArgs e)
        {
            // Hides the warning panel and shortens the form by its height; for example, a
            // 400-pixel form with a 60-pixel panel opens at 340 pixels while m_defaultHeight keeps
            // 400.
            m_defaultHeight = this.Height;
            panelWarning.Visible = false;
            this.Height -= panelWarning.Height;
        }

        private void panelTitle_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // Draws a separator line for the heading labels wired to this handler; the exact type
            // test skips controls derived from Label.
            if (sender != null && sender.GetType() == typeof(Label))
            {
                Label label = (Label)sender;
                StaticTools.DrawLine(e.Graphics, label.ClientRectangle);
            }
        }

        private void panelWarning_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Rectangle rect = panelWarning.ClientRectangle;
            // Only a one-pixel-high strip at the top of the panel is passed, so the line acts as a
            // top border.
            rect.Height = 1;
            
            StaticTools.DrawLine(e.Graphics, rect);
        }

        private void timerAnimate_Tick(object sender, System.EventArgs e)
        {
            // Each 20 ms tick adds 2 pixels; the 60-pixel gap from the Load example takes 30
            // ticks, about 0.6 seconds. The panel becomes visible only on the first tick that
            // finds the form no longer shorter than m_defaultHeight.
            if (this.Height < m_defaultHeight)
            {
                this.Height += 2;
            }
            else
            {
                timerAnimate.Stop();
                panelWarning.Visible = true;
            }
        }

        #endregion

        #region Public methods/properties
        public Job Job
        {
            get
            {
                // The instance given to the constructor; it carries the edits only if OK was
                // pressed.
                return m_job;
            }
        }

        public void DisplayWarningPanel(Job job)
        {
            // Reacts only to a non-null job that is not the dialog's own; disabling OK then
            // prevents these settings from being saved.
            if (job != null && m_job != job)
            {
                if (!m_bWarningDisplayed || m_bIsWriteProtected)
                {
                    m_bWarningDisplayed = true;
                    timerAnimate.Start();
                    buttonOk.Enabled = false;
                }
            }
        }

        private void EnableWriteProtection()
        {
            panelPrintControl.Enabled = false;
            checkBoxBurnProof.Enabled = false;
            checkBoxSimulate.Enabled = false;
            checkBoxVerify.Enabled = false;
            checkBoxNumSpare.Enabled = false;
            numericUpDownCopies.Enabled = false;
            numericUpDownSpare.Enabled = false;
            comboBoxMediaType.Enabled = false;
            comboBoxRecordingSpeed.Enabled = false;
            comboBoxTargetDevice.Enabled = false;
            labelNumCopies.Enabled = false;

            // With OK hidden, Cancel takes its caption, so the one remaining button closes with a
            // Cancel result and GetJobSettings never runs.
            buttonOk.Visible = false;
            buttonCancel.Text = buttonOk.Text;
        }
            
        private void GetJobSettings()
        {
            // Copies print settings back without the file list, matching the read-only files set
            // in the constructor.
            panelPrintControl.GetPrintJobSettingsWithoutFiles(m_job.PrintJob);
            m_job.EnableBURNProof = checkBoxBurnProof.Checked;
            m_job.EnableSimulation = checkBoxSimulate.Checked;
            m_job.EnableVerification = checkBoxVerify.Checked;
            // A disabled box counts as false whatever its check state, so a device without
            // advanced verification always clears these flags.
            m_job.EnableFastMediaCheck = checkBoxFastMediaCheck.Enabled && checkBoxFastMediaCheck.Checked;
            m_job.EnableFullMediaCheck = checkBoxFullMediaCheck.Enabled && checkBoxFullMediaCheck.Checked;
            m_job.NumberOfCopies = (int)numericUpDownCopies.Value;
            m_job.SpareType = checkBoxNumSpare.Checked ? SpareType.Limited : SpareType.Unlimited;
            // The spare count is written only for a limited spare type; otherwise the old value
            // stays in the job.
            if (checkBoxNumSpare.Checked)
            {
                m_job.NumberOfSpareMedia = (int)numericUpDownSpare.Value;
            }

            // Speed and media type are overwritten only when something is selected; an empty combo
            // keeps the job's existing value.
            if (comboBoxRecordingSpeed.SelectedItem != null)
            {
                TagItem<Int32> tag = (TagItem<Int32>)comboBoxRecordingSpeed.SelectedItem;
                m_job.Speed = tag.Tag;
            }

            if (comboBoxMediaType.SelectedItem != null)
            {
                m_job.MediaType = GetMediaItemForJob();
            }
        }

        private MediaType GetMediaItemForJob()
        {
            // Null when nothing is selected or the entry is not a MediaItem.
            MediaType mediaType = null;
            if (comboBoxMediaType.SelectedItem != null)
            {
                MediaItem item = comboBoxMediaType.SelectedItem as MediaItem;
                if (item != null)
                {
                    // BD entries take the selected device's defect-management setting; with no
                    // device, the parameterless overload is used as for all other media.
                    if (item.IsBDMediaType)
                    {
                        Device selDevice = GetSelectedDevice();
                        if (selDevice != null)
                        {
                            mediaType = item.GetMediaType(selDevice.IsDefectManagementEnabled);
                        }
                        else
                        {
                            mediaType = item.GetMediaType();
                        }                        
                    }
                    else
                    {
                        mediaType = item.GetMediaType();
                    }
                }
            }
            return mediaType;
        }

        private Device GetSelectedDevice()
        {
            // Null when no device is selected or the entry is not a TagItem<Device>.
            Device device = null;
            if (comboBoxTargetDevice.SelectedItem != null)
            {
                TagItem<Device> tag = comboBoxTargetDevice.SelectedItem as TagItem<Device>;
                if (tag != null)
                {
                    device = tag.Tag;
                }
            }
            return device;
        }
        
        private void UpdateDeviceCombo(Device device, MediaType mediaType)
        {
            comboBoxTargetDevice.Items.Clear();

            // Clear media combo as well
            comboBoxMediaType.Items.Clear();

            // A null device leaves both combos empty and the device combo enabled.
            if (device != null)
            {
                comboBoxTargetDevice.Items.Add(new TagItem<Device>(device.Name, device));

                // Select the (single) device
                if (comboBoxTargetDevice.Items.Count > 0)
                {
                    // After the Clear above the index is -1, so this raises SelectedIndexChanged,
                    // which calls UpdateMediaTypeCombo and fills the media combo from the device's
                    // capacities. The loop below depends on that having happened.
                    comboBoxTargetDevice.SelectedIndex = 0;
                }
                // Only one device is ever listed, so there is nothing to choose.
                comboBoxTargetDevice.Enabled = false;

                // Take care of default media type by selecting it in the media combo
                if (mediaType != null)
                {
                    // Selects the first entry matching the job's media type; if none matches, the
                    // first entry preselected by UpdateMediaTypeCombo stays selected.
                    foreach (MediaItem item in comboBoxMediaType.Items)
                    {
                        if (item.IsEqual(mediaType))
                        {
                            comboBoxMediaType.SelectedItem = item;
                            break;
                        }
                    }
                }

            }
        }

        private void UpdateMediaTypeCombo()
        {
            // Rebuilds the media list from the selected device every time the device selection
            // changes.
            comboBoxMediaType.Items.Clear();
            if (comboBoxTargetDevice.SelectedItem == null)
            {
                return;
            }
            // The direct cast expects every device entry to be a TagItem<Device>, as
            // UpdateDeviceCombo adds them.
            TagItem<Device> tag = (TagItem<Device>)comboBoxTargetDevice.SelectedItem;
            if (tag.Tag == null)
            {
                return; 
            }
            Device device = tag.Tag;
            foreach (MediaType mt in device.Capacities)
            {
                MediaItem mti = MediaItem.GetItem(mt);
                // Capacities without a MediaItem are skipped; in CD-only mode, entries whose data
                // mode is not CD are skipped too.
                if (mti != null && (!m_bUseOnlyCDMedia || MediaItem.GetDataModeFromMediaType(mti) == DataMode.CD))
                {
                    comboBoxMediaType.Items.Add(mti);
                }
            }

            // Preselect the first item
            if (comboBoxMediaType.SelectedItem == null)
            {
                // After the Clear above nothing is selected, so the first entry is preselected
                // whenever the list is not empty.
                if (comboBoxMediaType.Items.Count > 0)
                {
                    comboBoxMediaType.SelectedIndex = 0;
                }
            }
            // An empty list disables both the combo and its label.
            comboBoxMediaType.Enabled = (comboBoxMediaType.Items.Count > 0);
            labelMediaType.Enabled = (comboBoxMediaType.Items.Count > 0);
        }
        
        private void UpdateUIFromJob(Job job)
        {
            // A null job leaves every control as it is.
            if (job != null)
            {
                bool supportsAdvVerification = false;
                LicenseInfo licenseInfo = null;
                Device device = null;

                if (job.IsTemporaryImage)
                {
                    // Temporary images show a resource string instead of a path.
                    textBoxImageFile.Text = Resources.IDS_TEMPORARY;
                }
                else
                {
                    textBoxImageFile.Text = job.ImageFile;
                }

                PoINT.DORRODOR.Net.IProductionUnit pu = m_productionUnit;
                // Falls back to looking the unit up by job when none was supplied. If none is
                // found, license and device stay null and advanced verification counts as
                // unsupported.
                if (pu == null) pu = CommunicationClient.GetInstance().GetProductionUnitById(job);
                if (pu != null)
                {
                    licenseInfo = pu.LicenseInfo;
                    device = pu.Device;
                    supportsAdvVerification = device.IsAdvancedVerificationSupported;
                }

                // Print Control
                panelPrintControl.SetPrintJobSettings(job);
                panelPrintControl.SetLicenseInfo(licenseInfo, device);

                // Job options
                checkBoxBurnProof.Checked = job.EnableBURNProof;
                checkBoxSimulate.Checked = job.EnableSimulation;
                checkBoxVerify.Checked = job.EnableVerification;
                // A media check is shown checked only when the device supports advanced
                // verification and the job asks for it; otherwise the box is also disabled.
                checkBoxFastMediaCheck.Checked = supportsAdvVerification && job.EnableFastMediaCheck;
                checkBoxFullMediaCheck.Checked = supportsAdvVerification && job.EnableFullMediaCheck;
                checkBoxFastMediaCheck.Enabled = supportsAdvVerification;
                checkBoxFullMediaCheck.Enabled = supportsAdvVerification;

                // For example, with 3 media completed the minimum becomes 4, so the copy count
                // cannot be set to or below what has already been produced.
                numericUpDownCopies.Minimum = job.NumberOfCompletedMedia + 1;
                StaticTools.SetNumericUpDownValue(numericUpDownCopies, (decimal)job.NumberOfCopies); 

                checkBoxNumSpare.Checked = (job.SpareType == SpareType.Limited);
                numericUpDownSpare.Enabled = checkBoxNumSpare.Checked;
                StaticTools.SetNumericUpDownValue(numericUpDownSpare, (decimal)job.NumberOfSpareMedia);

                // The job's media family decides which data mode's speed list is offered; media
                // types not listed here leave the speed combo as it is.
                switch (job.MediaType.Type)
                {
                    case MediaTypes.CD_R:
                        comboBoxRecordingSpeed.Set(DataMode.CD, job.Speed);
                        break;

                    case MediaTypes.DVD_R:
                    case MediaTypes.DVD_PLUS_R:
                    case MediaTypes.DVD_R_DL:
                    case MediaTypes.DVD_PLUS_R_DL:
                        comboBoxRecordingSpeed.Set(DataMode.DVD, job.Speed);
                        break;

                    case MediaTypes.BD_RSR:
                    case MediaTypes.BD_RAM:
                        comboBoxRecordingSpeed.Set(DataMode.BD, job.Speed);
                        break;
                    case MediaTypes.HDDVD_R:
                        comboBoxRecordingSpeed.Set(DataMode.HDDVD, job.Speed);
                        break;
                       
                }

                // Done last, so the device and media combos use the device resolved above, with
                // the job's media type preselected where the device offers it.
                UpdateDeviceCombo(device, job.MediaType);
            }
        }

        #endregion

        /// <summary>
        /// Read by DisplayWarningPanel to rerun the warning animation on every call.
        /// </summary>
        private bool m_bIsWriteProtected;
        private IProductionUnit m_productionUnit;     // unit of a job not on one yet
        private bool m_bUseOnlyCDMedia;               // true to offer CD media only
    }
}
