/*
 * Lets the user choose comparison, fast media check, full media check and the sorter option, then
 * sends a quality check job to the unit picked in the bottom recording options panel. The bottom
 * panel drives it: DeviceChanged re-enables the media checks by what the selected device supports,
 * and RecordClicked builds the check flags, hands them to the quality check core and raises
 * RecordingStarted on success. GetVerificationTypes is shared by the record button rule and the
 * job itself, so what enables the button is exactly what gets sent.
 */
using System;
using System.Windows.Forms;

using PoINT.Core;
using PoINT.DORRODOR.Net;
using PoINT.Tools.Logging;

using Publisher.Controls;
using Publisher.Properties;
using Publisher.Tools;

namespace Publisher.Views
{
    /// <summary>
    /// Panel that sends a quality check job to the selected production unit: the unit checks
    /// recorded discs with the checks chosen here and can sort them into its sorter bin.
    /// </summary>
    public class QualityCheckJobPanel : UserControl
    {
        #region Public events

        /// <summary>
        /// Raised only after Record returns and the log entry is written; never on an error or when
        /// no unit is selected.
        /// </summary>
        public event EventHandler RecordingStarted;

        #endregion

        #region Private data members

        private Panel panelTitle;
        private PictureBox pictureBoxLogo;
        private Label labelTitle;
        private Label labelSubtitle;
        private Panel panelMain;
        private Label labelChecks;
        private CheckBox checkBoxComparison;
        private CheckBox checkBoxFastMediaCheck;
        private CheckBox checkBoxFullMediaCheck;
        private CheckBox checkBoxSorter;
        private RecordingOptionsPanel panelBottom;

        /// <summary>
        /// Created once in the constructor and used for every job this panel sends.
        /// </summary>
        private IQualityCheck m_qualityCheck;

        #endregion

        #region Public methods

        public QualityCheckJobPanel()
        {
            InitializeComponent();

            m_qualityCheck = new QualityCheckCore();
            // Must follow InitializeComponent, as it reads the bottom panel's selected device and
            // the check boxes; it also sets the record button from the current boxes.
            UpdateCheckBoxes();
        }

        public void UpdateDevices()
        {
            panelBottom.UpdateDeviceCombo();
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QualityCheckJobPanel));
            this.panelTitle = new System.Windows.Forms.Panel();
            this.pictureBoxLogo = new System.Windows.Forms.PictureBox();
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelSubtitle = new System.Windows.Forms.Label();
            this.panelMain = new System.Windows.Forms.Panel();
            this.labelChecks = new System.Windows.Forms.Label();
            this.checkBoxComparison = new System.Windows.Forms.CheckBox();
            this.checkBoxFastMediaCheck = new System.Windows.Forms.CheckBox();
            this.checkBoxFullMediaCheck = new System.Windows.Forms.CheckBox();
            this.checkBoxSorter = new System.Windows.Forms.CheckBox();
            this.panelBottom = new Publisher.Controls.RecordingOptionsPanel();
            this.panelTitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTitle
            // 
            this.panelTitle.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panelTitle.Controls.Add(this.pictureBoxLogo);
            this.panelTitle.Controls.Add(this.labelTitle);
            this.panelTitle.Controls.Add(this.labelSubtitle);
            resources.ApplyResources(this.panelTitle, "panelTitle");
            this.panelTitle.Name = "panelTitle";
            // 
            // pictureBoxLogo
            // 
            resources.ApplyResources(this.pictureBoxLogo, "pictureBoxLogo");
            this.pictureBoxLogo.Image = global::Publisher.Properties.Resources.JobQualityCheck;
            this.pictureBoxLogo.Name = "pictureBoxLogo";
            this.pictureBoxLogo.TabStop = false;
            // 
            // labelTitle
            // 
            this.labelTitle.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.Name = "labelTitle";
            // 
            // labelSubtitle
            // 
            this.labelSubtitle.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.labelSubtitle, "labelSubtitle");
            this.labelSubtitle.Name = "labelSubtitle";
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.BackColor = System.Drawing.Color.White;
            this.panelMain.Controls.Add(this.labelChecks);
            this.panelMain.Controls.Add(this.checkBoxComparison);
            this.panelMain.Controls.Add(this.checkBoxFastMediaCheck);
            this.panelMain.Controls.Add(this.checkBoxFullMediaCheck);
            this.panelMain.Controls.Add(this.checkBoxSorter);
            this.panelMain.Name = "panelMain";
            // 
            // labelChecks
            // 
            resources.ApplyResources(this.labelChecks, "labelChecks");
            this.labelChecks.Name = "labelChecks";
            this.labelChecks.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaintTitle);
            // 
            // checkBoxComparison
            // 
            resources.ApplyResources(this.checkBoxComparison, "checkBoxComparison");
            this.checkBoxComparison.Name = "checkBoxComparison";
            this.checkBoxComparison.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // checkBoxFastMediaCheck
            // 
            resources.ApplyResources(this.checkBoxFastMediaCheck, "checkBoxFastMediaCheck");
            this.checkBoxFastMediaCheck.Name = "checkBoxFastMediaCheck";
            this.checkBoxFastMediaCheck.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // checkBoxFullMediaCheck
            // 
            resources.ApplyResources(this.checkBoxFullMediaCheck, "checkBoxFullMediaCheck");
            this.checkBoxFullMediaCheck.Name = "checkBoxFullMediaCheck";
            this.checkBoxFullMediaCheck.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // checkBoxSorter
            // 
            resources.ApplyResources(this.checkBoxSorter, "checkBoxSorter");
            this.checkBoxSorter.Name = "checkBoxSorter";
            // 
            // panelBottom
            // 
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Cursor = System.Windows.Forms.Cursors.Default;
            this.panelBottom.HideAdvancedOptions = true;
            this.panelBottom.HideMediaTypeSelection = true;
            this.panelBottom.HideNumberOfCopiesSelection = true;
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.ShowImageRecorder = false;
            this.panelBottom.ShowLoadBalancingUnits = false;
            this.panelBottom.UseOnlyCDMedia = false;
            this.panelBottom.DeviceChanged += new System.EventHandler(this.panelBottom_DeviceChanged);
            this.panelBottom.RecordClicked += new System.EventHandler(this.panelBottom_RecordClicked);
            // 
            // QualityCheckJobPanel
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panelTitle);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelMain);
            this.Name = "QualityCheckJobPanel";
            resources.ApplyResources(this, "$this");
            this.panelTitle.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        #region Private members

        private void OnPaintTitle(object sender, PaintEventArgs e)
        {
            Label label = (Label)sender;
            StaticTools.DrawLine(e.Graphics, label.ClientRectangle);
        }

        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            // A quality check job needs at least one check.
            panelBottom.EnableRecordButton(GetVerificationTypes() != VerificationTypes.NotSet);
        }

        private void panelBottom_DeviceChanged(object sender, EventArgs e)
        {
            UpdateCheckBoxes();
        }

        private void panelBottom_RecordClicked(object sender, EventArgs e)
        {
            // The hourglass is disposed when the block ends, including the early return for a
            // missing unit.
            using (new HourGlass(this))
            {
                IProductionUnit productionUnit = panelBottom.GetSelectedProductionUnit();
                // Refreshes the device list so the user can pick another unit after this error.
                if (productionUnit == null)
                {
                    Reporting.ReportError(Resources.IDS_ERROR_CREATE_IMAGEJOB_FAILED_SERVEROFFLINE);
                    panelBottom.UpdateDeviceCombo();
                    return;
                }

                try
                {
                    // Flags and the sorter box are read at click time; the sorter choice is sent
                    // whatever the device supports.
                    m_qualityCheck.Record(GetVerificationTypes(), productionUnit, checkBoxSorter.Checked);

                    Reporting.WriteLogMessage(LogType.Info, LogLevel.Normal, MessageID.MessageCreateQualityCheckJob, productionUnit.Device.FullName);

                    TriggerRecordingStartedEvent();
                }
                catch (PublisherException ex)
                {
                    // The specific catch must come before the general one; publisher errors are
                    // turned into text from their error code, while any other error shows its own
                    // message.
                    Reporting.ReportError(Resources.ErrorAddJob, string.Format("{0} {1}", Resources.ErrorAddJobDetail, Reporting.MapPublisherErrorToMessage(ex.ErrorCode)));
                }
                catch (Exception ex)
                {
                    Reporting.ReportError(Resources.ErrorAddJob, "{0}", ex.Message);
                }
            }
        }

        /// <summary>
        /// The media checks are offered only by devices that support advanced verification.
        /// </summary>
        private void UpdateCheckBoxes()
        {
            Device device = panelBottom.SelectedDevice;
            bool supportsAdvVerification = (device != null) && device.IsAdvancedVerificationSupported;
            checkBoxFastMediaCheck.Enabled = supportsAdvVerification;
            checkBoxFullMediaCheck.Enabled = supportsAdvVerification;
            // Called directly because disabling a media box can change the flags. Example: only
            // fast media check is checked and the new device lacks advanced verification, so the
            // flags become NotSet and the record button is disabled.
            checkBox_CheckedChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// A media check is taken only while its box is enabled, so a check the device does not
        /// support is never sent.
        /// </summary>
        private VerificationTypes GetVerificationTypes()
        {
            VerificationTypes verificationTypes = VerificationTypes.NotSet;
            if (checkBoxComparison.Checked)
            {
                verificationTypes |= VerificationTypes.Comparison;
            }
            // Example: comparison and fast media check are checked on a device without advanced
            // verification; the result holds Comparison alone.
            if (checkBoxFastMediaCheck.Enabled && checkBoxFastMediaCheck.Checked)
            {
                verificationTypes |= VerificationTypes.FastMediaCheck;
            }
            if (checkBoxFullMediaCheck.Enabled && checkBoxFullMediaCheck.Checked)
            {
                verificationTypes |= VerificationTypes.FullMediaCheck;
            }
            return verificationTypes;
        }

        private void TriggerRecordingStartedEvent()
        {
            // The null check covers a panel with no subscriber.
            if (RecordingStarted != null) RecordingStarted(this, EventArgs.Empty);
        }

        #endregion
    }
}
