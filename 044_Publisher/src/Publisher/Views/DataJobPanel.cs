/*
 * Hosts the form for building a data disc job and sending it either to a recorder or to an image
 * file. A combo box holds the volumes: one untagged entry stands for the working job kept in a
 * field, and tagged entries carry their own jobs. Each time the selection changes, the edits shown
 * in the child panels are written back into the job that was shown before, and then the newly
 * selected job is loaded. Recording runs in this order: read the UI into the job, validate it,
 * pick the stub and image paths, and record. If recording fails, any files already written are
 * removed. Showing or hiding the volume row moves the main group by a fixed pixel offset, either
 * at once or one pixel per timer tick.
 */
using PoINT.AVSDK.Base;
using PoINT.Core;
using PoINT.DORRODOR.Dialogs;
using PoINT.DORRODOR.Net;
using PoINT.DORRODOR.Tools;
using Publisher.Controls;
using Publisher.Dialogs;
using PoINT.Tools.Logging;
using Publisher.Tools;
using PoINT.AVSDK;
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Device = PoINT.DORRODOR.Net.Device;
using Volume = Publisher.Tools.Volume;

namespace Publisher.Views
{
    public class DataJobPanel : UserControl
    {
        /// <summary>
        /// Combo box entry whose optional tag is a job; an entry without a tag stands for
        /// m_dataRecordingJob, as resolved in GetRecordingJob and GetSelectedRecordingJob.
        /// </summary>
        private class ListItem : TagItem<IDataRecordingJob>
        {
            public ListItem(string message) : base(message)
            {
            }

            public ListItem(string message, IDataRecordingJob tag) : base(message, tag)
            {
            }
        }

        /// <summary>
        /// Vertical distance between the main group and the volume row in the designer layout,
        /// measured in the constructor before any panel is moved; showing and hiding the volume row
        /// shift the main group by exactly this amount.
        /// </summary>
        private readonly int m_panelOffset = 0;
        /// <summary>
        /// Media item preselected in the bottom panel by the constructor, so OnLoad can build the
        /// first job from a non-null selection.
        /// </summary>
        private readonly MediaItem m_defaultMediaType = MediaItem.GetItem(PoINT.AVSDK.Base.avMediaType.avMT_DvdR, 2298496);
        /// <summary>
        /// Starts true so the first ShowVolumeSelection(false, ...) call from InitVolumeCombo
        /// actually moves the main group up; every later call returns early if the row is already
        /// in the requested state.
        /// </summary>
        private bool m_bVolumeGroupVisible = true;
        /// <summary>
        /// Direction for timerAnimate_Tick: true moves the main group up over the hidden volume
        /// row, false moves it back down.
        /// </summary>
        private bool m_bShrinkPanel = false;
        /// <summary>
        /// Working job created by InitRecordingJob and returned for the untagged combo entry; it is
        /// disposed by CleanUp, not by DisposeRecorders.
        /// </summary>
        private IDataRecordingJob m_dataRecordingJob = null;
        /// <summary>
        /// Combo index whose job was last loaded into the UI, so its edits can be saved back before
        /// another entry is shown.
        /// </summary>
        private int m_lastSelectedIndex = 0;

        public event EventHandler RecordingStarted;

        #region Public members

        /// <summary>
        /// The offset must be measured before InitVolumeCombo hides the volume row, because hiding
        /// moves panelMainGroup up by that same offset.
        /// </summary>
        public DataJobPanel()
        {
            InitializeComponent();

            m_panelOffset = panelMainGroup.Location.Y - panelVolumeGroup.Location.Y;
            panelBottom.SelectMediaType(m_defaultMediaType);

            InitVolumeCombo();
        }

        protected override void OnLoad(EventArgs e)
        {
            // The first job is built here rather than in the constructor, so the designer surface
            // never creates one; it also needs the media item preselected in the constructor.
            base.OnLoad(e);

            if (!this.DesignMode) InitRecordingJob();

            // If the main group extends below the scrollable area, the minimum scroll height grows
            // to its bottom, and the group height is then reset to fill the space from its top to
            // that height.
            int bottom = panelMainGroup.Top + panelMainGroup.Height;
            if (panelMain.AutoScrollMinSize.Height < bottom)
            {
                Size scrollSize = panelMain.AutoScrollMinSize;
                scrollSize.Height = bottom;
                panelMain.AutoScrollMinSize = scrollSize;
                panelMainGroup.Height = panelMain.AutoScrollMinSize.Height - panelMainGroup.Location.Y;
            }

            UpdateLicense();
        }

        /// <summary>
        /// Passes null license and device to the print panel when no production unit is selected,
        /// for example when the image recorder is chosen.
        /// </summary>
        private void UpdateLicense()
        {
            LicenseInfo licenseInfo = null;
            Device device = null;

            IProductionUnit unit = panelBottom.GetSelectedProductionUnit();
            if (unit != null)
            {
                licenseInfo = unit.LicenseInfo;
                device = unit.Device;
            }
            panelPrintSetup.SetLicenseInfo(licenseInfo, device);
        }

        /// <summary>
        /// Tagged jobs are disposed first and the working job afterwards; designer components are
        /// released only on an explicit dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DisposeRecorders();
            CleanUp();

            if (disposing && components != null) components.Dispose();

            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataJobPanel));
            this.components = new System.ComponentModel.Container();
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelSubtitle = new System.Windows.Forms.Label();
            this.labelVolumeLabel = new System.Windows.Forms.Label();
            this.saveFileDialogImage = new System.Windows.Forms.SaveFileDialog();
            this.panelMain = new System.Windows.Forms.Panel();
            this.panelMainGroup = new System.Windows.Forms.Panel();
            this.panelDataBrowser = new Publisher.Controls.DataBrowser();
            this.panelPrintSetup = new Publisher.Controls.PrintControl();
            this.panelVolumeGroup = new System.Windows.Forms.Panel();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.labelVolumes = new System.Windows.Forms.Label();
            this.comboBoxVolumes = new System.Windows.Forms.ComboBox();
            this.panelTitle = new System.Windows.Forms.Panel();
            this.pictureBoxLogo = new System.Windows.Forms.PictureBox();
            this.timerAnimate = new System.Windows.Forms.Timer(this.components);
            this.panelBottom = new Publisher.Controls.RecordingOptionsPanel();
            this.panelMain.SuspendLayout();
            this.panelMainGroup.SuspendLayout();
            this.panelVolumeGroup.SuspendLayout();
            this.panelTitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.AutoEllipsis = true;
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
            // labelVolumeLabel
            // 
            resources.ApplyResources(this.labelVolumeLabel, "labelVolumeLabel");
            this.labelVolumeLabel.BackColor = System.Drawing.Color.White;
            this.labelVolumeLabel.Name = "labelVolumeLabel";
            this.labelVolumeLabel.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaintTitle);
            // 
            // saveFileDialogImage
            // 
            resources.ApplyResources(this.saveFileDialogImage, "saveFileDialogImage");
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.BackColor = System.Drawing.Color.White;
            this.panelMain.Controls.Add(this.panelMainGroup);
            this.panelMain.Controls.Add(this.panelVolumeGroup);
            this.panelMain.Name = "panelMain";
            // 
            // panelMainGroup
            // 
            resources.ApplyResources(this.panelMainGroup, "panelMainGroup");
            this.panelMainGroup.BackColor = System.Drawing.Color.White;
            this.panelMainGroup.Controls.Add(this.labelVolumeLabel);
            this.panelMainGroup.Controls.Add(this.panelDataBrowser);
            this.panelMainGroup.Controls.Add(this.panelPrintSetup);
            this.panelMainGroup.Name = "panelMainGroup";
            // 
            // panelDataBrowser
            // 
            this.panelDataBrowser.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.panelDataBrowser, "panelDataBrowser");
            this.panelDataBrowser.Name = "panelDataBrowser";
            this.panelDataBrowser.ShowClearButton = true;
            this.panelDataBrowser.ShowOptionsButton = true;
            this.panelDataBrowser.ClearClicked += new System.EventHandler(this.panelDataBrowser_ClearVolumeClicked);
            this.panelDataBrowser.OptionsClicked += new System.EventHandler(this.panelDataBrowser_OptionsClicked);
            this.panelDataBrowser.ListingChanged += new System.EventHandler(this.panelDataBrowser_VolumeListingChanged);
            // 
            // panelPrintSetup
            // 
            this.panelPrintSetup.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.panelPrintSetup, "panelPrintSetup");
            this.panelPrintSetup.HidePrintBefore = false;
            this.panelPrintSetup.Name = "panelPrintSetup";
            // 
            // panelVolumeGroup
            // 
            resources.ApplyResources(this.panelVolumeGroup, "panelVolumeGroup");
            this.panelVolumeGroup.Controls.Add(this.buttonRemove);
            this.panelVolumeGroup.Controls.Add(this.labelVolumes);
            this.panelVolumeGroup.Controls.Add(this.comboBoxVolumes);
            this.panelVolumeGroup.Name = "panelVolumeGroup";
            this.panelVolumeGroup.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaintTitle);
            // 
            // buttonRemove
            // 
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // labelVolumes
            // 
            resources.ApplyResources(this.labelVolumes, "labelVolumes");
            this.labelVolumes.Name = "labelVolumes";
            // 
            // comboBoxVolumes
            // 
            resources.ApplyResources(this.comboBoxVolumes, "comboBoxVolumes");
            this.comboBoxVolumes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxVolumes.Name = "comboBoxVolumes";
            this.comboBoxVolumes.SelectionChangeCommitted += new System.EventHandler(this.comboBoxVolumes_SelectionChangeCommitted);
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
            this.pictureBoxLogo.Image = global::Publisher.Properties.Resources.JobData;
            this.pictureBoxLogo.Name = "pictureBoxLogo";
            this.pictureBoxLogo.TabStop = false;
            // 
            // timerAnimate
            // 
            this.timerAnimate.Interval = 20;
            this.timerAnimate.Tick += new System.EventHandler(this.timerAnimate_Tick);
            // 
            // panelBottom
            // 
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Cursor = System.Windows.Forms.Cursors.Default;
            this.panelBottom.HideAdvancedOptions = false;
            this.panelBottom.HideMediaTypeSelection = false;
            this.panelBottom.HideNumberOfCopiesSelection = false;
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.ShowImageRecorder = true;
            this.panelBottom.ShowLoadBalancingUnits = true;
            this.panelBottom.UseOnlyCDMedia = false;
            this.panelBottom.BeforeDeviceChanged += new Publisher.Controls.RecordingOptionsPanel.CancelEventHandler(this.panelBottom_BeforeDeviceChanged);
            this.panelBottom.DeviceChanged += new System.EventHandler(this.panelBottom_DeviceChanged);
            this.panelBottom.LinkJobSettingsClicked += new System.EventHandler(this.panelBottom_LinkJobSettingsClicked);
            this.panelBottom.RecordClicked += new System.EventHandler(this.panelBottom_RecordClicked);
            this.panelBottom.MediaTypeChanged += new System.EventHandler(this.panelBottom_MediaTypeChanged);
            // 
            // DataJobPanel
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panelTitle);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelMain);
            this.Name = "DataJobPanel";
            resources.ApplyResources(this, "$this");
            this.panelMain.ResumeLayout(false);
            this.panelMainGroup.ResumeLayout(false);
            this.panelVolumeGroup.ResumeLayout(false);
            this.panelTitle.ResumeLayout(false);
            this.panelTitle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).EndInit();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Label labelSubtitle;
        private System.Windows.Forms.Label labelVolumeLabel;
        private Publisher.Controls.PrintControl panelPrintSetup;
        private Publisher.Controls.DataBrowser panelDataBrowser;
        private System.Windows.Forms.Panel panelMain;
        private Publisher.Controls.RecordingOptionsPanel panelBottom;
        private System.Windows.Forms.SaveFileDialog saveFileDialogImage;
        private System.Windows.Forms.Label labelVolumes;
        private System.Windows.Forms.ComboBox comboBoxVolumes;
        private System.Windows.Forms.Panel panelVolumeGroup;
        private System.Windows.Forms.Panel panelMainGroup;
        private System.Windows.Forms.Timer timerAnimate;
        private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.Panel panelTitle;
        private System.Windows.Forms.PictureBox pictureBoxLogo;

        #endregion

        #region Private members

        /// <summary>
        /// Compares exact runtime types, so only plain Panel and Label senders get the line drawn;
        /// subclasses of either are ignored.
        /// </summary>
        private void OnPaintTitle(object sender, PaintEventArgs e)
        {
            if (sender.GetType() == typeof(Panel))
            {
                Panel panel = (Panel)sender;
                StaticTools.DrawLine(e.Graphics, panel.ClientRectangle);
            }
            else if (sender.GetType() == typeof(Label))
            {
                Label label = (Label)sender;
                StaticTools.DrawLine(e.Graphics, label.ClientRectangle);
            }
        }

        /// <summary>
        /// Answering No sets Cancel and keeps the current device; Yes lets the device change go
        /// ahead even though the media type may not fit it.
        /// </summary>
        private void panelBottom_BeforeDeviceChanged(object sneder, Publisher.Controls.CancelEventArgs args)
        {
            DialogResult result = MessageBox.Show(Publisher.Properties.Resources.IDS_QUESTION_MEDIATYPE_NOTSUPPORTED_BY_DEVICE, Program.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            args.Cancel = (result == DialogResult.No);
        }

        /// <summary>
        /// With the image recorder selected no production unit is fetched, so unit stays null, and
        /// after recording that null decides which log message is written.
        /// </summary>
        private void panelBottom_RecordClicked(object sender, EventArgs args)
        {
            IDataRecordingJob recordingJob = GetSelectedRecordingJob();
            if (recordingJob == null)
            {
                Reporting.ReportError(Publisher.Properties.Resources.IDS_ERROR_INVALID_DATAVOLUME_SELECTION);
                return;
            }
            bool bAllowRecording = true;
            string tmpStubPath = null;
            string imagePath = null;
            bool bWriteToFile = panelBottom.IsImageRecorderSelected;
            IProductionUnit unit = null;
            if (!bWriteToFile) unit = panelBottom.GetSelectedProductionUnit();

            // The UI must be copied into the job before validation, so capacity, print file and
            // simulation checks see the user's current settings.
            GetDataFromUI(recordingJob);
            bAllowRecording = ValidateForm(recordingJob, panelBottom.SelectedDevice);

            if (bAllowRecording) 
            {
                if (bWriteToFile)
                {
                    // Image recorder path: a stub of the volume is saved first, then the user
                    // picks the image file; cancelling that dialog stops recording.
                    tmpStubPath = GenerateStubFileAndGetPath(recordingJob);
                    imagePath = GetImagePath(recordingJob);
                    bAllowRecording = !string.IsNullOrEmpty(imagePath);
                }
                else
                {
                    // Recorder path: Yes also asks for an image copy path, No records to disc
                    // only, and Cancel or a closed dialog aborts.
                    DialogResult result = MessageBox.Show(Publisher.Properties.Resources.IDS_QUESTION_STORE_COPY, Program.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    switch (result)
                    {
                        case DialogResult.Yes: 
                            imagePath = GetImagePath(recordingJob);
                            bAllowRecording = !string.IsNullOrEmpty(imagePath);
                            break;
                        case DialogResult.No: 
                            bAllowRecording = true;
                            break;
                        case DialogResult.Cancel: 
                            bAllowRecording = false;
                            break;
                        default: 
                            bAllowRecording = false;
                            break;
                    }
                    if (bAllowRecording) 
                    {
                        // The stub is written only once every question has been answered
                        // positively, so no temporary file is left behind after a cancel.
                        tmpStubPath = GenerateStubFileAndGetPath(recordingJob);
                        bAllowRecording = !string.IsNullOrEmpty(tmpStubPath);
                    }
                }
            }
            if (bAllowRecording) 
            {
                bool bCreateNewVolume = false;
                try
                {
                    // Null unit together with an image path means writing to a file; otherwise the
                    // production unit receives the job.
                    recordingJob.Record(unit, tmpStubPath, imagePath);
                    if (unit != null)
                    {
                        Reporting.WriteLogMessage(LogType.Info, LogLevel.Full, MessageID.MessageCreateDataRecordingJob, unit.IsLoadBalancingUnit ? unit.ServerName : unit.Device.FullName);
                    }
                    else
                    {
                        Reporting.WriteLogMessage(LogType.Info, LogLevel.Full, MessageID.MessageCreateDataImage, imagePath);
                    }
                }
                catch (PublisherException ex)
                {
                    Reporting.ReportError(Publisher.Properties.Resources.ErrorAddJob, "{0} {1}", Publisher.Properties.Resources.ErrorAddJobDetail, Reporting.MapPublisherErrorToMessage(ex.ErrorCode));
                    bAllowRecording = false;
                }
                catch (Exception ex)
                {
                    Reporting.ReportError(Publisher.Properties.Resources.ErrorAddJob, "{0}", ex.Message);
                    bAllowRecording = false;
                }
                // After a failed record call, both the stub and the image target are removed so no
                // partial files are left behind.
                if (!bAllowRecording)
                {
                    StaticTools.SafeRemoveFile(tmpStubPath);
                    StaticTools.SafeRemoveFile(imagePath);
                }

                if (bCreateNewVolume)
                {
                    // add job if everything went fine
                    AddJobToVolumeCombo(m_dataRecordingJob);
                    // create new volume if everything went fine
                    InitRecordingJob();
                }
                else
                {
                    // Reloads the selected job so the panels show any state that recording
                    // changed.
                    UpdateUIFromSelectedRecordingJob();
                }
            }
            // trigger event if everything went fine
            if (bAllowRecording) TriggerRecordingStartedEvent();
        }

        // some validation stuff from Form_Validating
        private static bool ValidateForm(IDataRecordingJob recordingJob, Device device)
        {
            // Checks run in order and stop at the first refusal: volume capacity, then print file
            // support (the user may override), then the simulation restriction.
            bool bResult = true;

            if (recordingJob == null)
            {
                bResult = false;
            }
            if (bResult)
            {
                bResult = ValidateVolumeCapacity(recordingJob);
            }
            if (bResult && !ViewHelpers.IsPrintfileValidAndSupported(recordingJob.Job, device))
            {
                DialogResult result = MessageBox.Show(String.Format(Publisher.Properties.Resources.IDS_QUESTION_INVALID_PRINTFILE, Program.ProductName), Program.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                bResult = result == DialogResult.Yes;
            }
            if (bResult)
            {
                // #29569 - return "not allowed" for all but the valid media types
                bResult =   !recordingJob.Job.EnableSimulation ||
                            (recordingJob.MediaType == avMediaType.avMT_CdR ||
                                recordingJob.MediaType == avMediaType.avMT_DvdR ||
                                    recordingJob.MediaType == avMediaType.avMT_DvdRDLJR ||
                                        recordingJob.MediaType == avMediaType.avMT_DvdRDLSR);

                if (!bResult)
                {
                    Reporting.ReportError(Publisher.Properties.Resources.TitleStartRecordingFailed, Publisher.Properties.Resources.ErrorSimulationNotSupported);
                }
            }
            return bResult;
        }

        /// <summary>
        /// Over capacity, the result depends on the oversizing setting: if it is off, a warning is
        /// shown and the check fails; if it is on, the user is asked. A volume within capacity is
        /// then checked against the defect management limit, and the user may choose to ignore that
        /// limit.
        /// </summary>
        private static bool ValidateVolumeCapacity(IDataRecordingJob recordingJob)
        {
            bool bResult = true;
            if (recordingJob == null)
            {
                bResult = false;
            }
            else if (IsRecordingJobFull(recordingJob))
            {
                if (!StaticTools.IsOversizingAllowed())
                {
                    Reporting.ReportWarning(Publisher.Properties.Resources.IDS_WARNING_VOLUME_TOO_LARGE);
                    bResult = false;
                }
                else
                {
                    // Question whether oversizing is really allowed
                    DialogResult result = MessageBox.Show(Publisher.Properties.Resources.IDS_QUESTION_VOLUME_TOO_LARGE, Program.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    bResult = result == DialogResult.Yes;
                }
            }
            else if (IsDefectManagementLimitReached(recordingJob))
            {
                // Question whether the limit can be ignored
                DialogResult result = MessageBox.Show(Publisher.Properties.Resources.IDS_QUESTION_IGNORE_DEFECTMANAGEMENT_LIMIT, Program.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                bResult = result == DialogResult.Yes;
            }
            return bResult;
        }

        /// <summary>
        /// The license shown in the print panel depends on the selected unit, so it is refreshed
        /// whenever the device changes.
        /// </summary>
        private void panelBottom_DeviceChanged(object sender, EventArgs e)
        {
            UpdateLicense();
        }

        private void panelBottom_MediaTypeChanged(object sender, EventArgs e)
        {
            ChangeMediaType();
        }

        private void panelBottom_LinkJobSettingsClicked(object sender, EventArgs e)
        {
            IDataRecordingJob recordingJob = GetSelectedRecordingJob();
            // Opens the job options dialog only when a volume is selected, passing the current
            // unit and media item for context.
            if (recordingJob != null) RecordingOptionsDialog.ShowDialog(recordingJob.Job, panelBottom.GetSelectedProductionUnit(), panelBottom.SelectedMediaItem);
        }

        /// <summary>
        /// Each tick, which is at least 20 ms apart, moves panelMainGroup by one pixel and changes
        /// its height by the opposite amount, so its bottom edge stays in place. With an offset of
        /// 30 pixels, a full slide takes 30 ticks. The timer stops once the target position is
        /// reached.
        /// </summary>
        private void timerAnimate_Tick(object sender, EventArgs e)
        {
            bool bReady = false;
            if (m_bShrinkPanel)
            {
                if (panelMainGroup.Location.Y > panelVolumeGroup.Location.Y)
                {
                    Point point;
                    point = panelMainGroup.Location; point.Y -= 1; panelMainGroup.Location = point;
                    panelMainGroup.Height += 1;
                }
                else
                {
                    bReady = true;
                }
            }
            else
            {
                // When expanding, the volume row becomes visible only after the main group has
                // moved fully down, so the two panels never overlap.
                if (panelMainGroup.Location.Y < panelVolumeGroup.Location.Y + m_panelOffset)
                {
                    Point point;
                    point = panelMainGroup.Location; point.Y += 1; panelMainGroup.Location = point;
                    panelMainGroup.Height -= 1;
                }
                else
                {
                    bReady = true;
                    panelVolumeGroup.Visible = true;
                }
            }
            if (bReady) timerAnimate.Stop();
        }

        /// <summary>
        /// The remove button is enabled only for tagged jobs (see
        /// UpdateUIFromSelectedRecordingJob), so this path never removes the untagged working
        /// entry.
        /// </summary>
        private void buttonRemove_Click(object sender, EventArgs e)
        {
            lock (comboBoxVolumes)
            {
                IDataRecordingJob recordingJob = GetSelectedRecordingJob();
                if (recordingJob != null) RemoveJobFromVolumeCombo(recordingJob);
            }
        }

        private void panelDataBrowser_VolumeListingChanged(object sender, EventArgs args)
        {
            UpdateRecordButton();
        }

        private void panelDataBrowser_ClearVolumeClicked(object sender, EventArgs e)
        {
            ClearVolume();
        }

        private void panelDataBrowser_OptionsClicked(object sender, EventArgs e)
        {
            ShowOptionsDialog();
        }

        /// <summary>
        /// SelectionChangeCommitted fires only for user changes, so setting SelectedIndex in code
        /// does not re-enter this handler.
        /// </summary>
        private void comboBoxVolumes_SelectionChangeCommitted(object sender, EventArgs e)
        {
            lock (comboBoxVolumes)
            {
                UpdateUIFromSelectedRecordingJob();
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Removes items one at a time and restarts the foreach after each removal, so the
        /// collection is never changed while it is being enumerated. Tagged jobs are disposed as
        /// they are removed; the untagged entry's job is left for CleanUp.
        /// </summary>
        public void DisposeRecorders()
        {
            lock (comboBoxVolumes)
            {
                while (comboBoxVolumes.Items.Count > 0)
                {
                    foreach (ListItem item in comboBoxVolumes.Items)
                    {
                        if (item.Tag == null)
                        {
                            comboBoxVolumes.Items.Remove(item);
                            break;
                        }
                        else
                        {
                            item.Tag.Dispose();
                            comboBoxVolumes.Items.Remove(item);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets only the job settings of the selected job; the panels are not refreshed here.
        /// </summary>
        public void ResetRecordingOptions()
        {
            IDataRecordingJob recordingJob = GetSelectedRecordingJob();
            if (recordingJob != null)
            {
                recordingJob.ReinitializeJobSettings();
            }
        }

        /// <summary>
        /// After the device list is rebuilt, the selected media item may have changed, so the job's
        /// media type is updated to match.
        /// </summary>
        public void UpdateDeviceList()
        {
            panelBottom.UpdateDeviceCombo();
            ChangeMediaType();
        }

        #endregion

        #region Private Methods
        private void CleanUp()
        {
            if (m_dataRecordingJob != null)
            {
                m_dataRecordingJob.Dispose();
                m_dataRecordingJob = null;
            }
        }

        /// <summary>
        /// Returns false when nothing is selected; otherwise the answer comes from the static
        /// overload applied to the selected job's volume.
        /// </summary>
        private bool IsVolumeWritable()
        {
            bool bResult = false;
            lock (comboBoxVolumes)
            {
                IDataRecordingJob recordingJob = GetSelectedRecordingJob();
                if (recordingJob != null)
                {
                    bResult = IsVolumeWritable(recordingJob.Volume);
                }
            }
            return bResult;
        }

        /// <summary>
        /// Creates the working job from the bottom panel's media item and capacity; with no media
        /// item nothing is created. A media SDK failure is only logged, which leaves
        /// m_dataRecordingJob as it was.
        /// </summary>
        private void InitRecordingJob()
        {
            try
            {
                MediaItem mediaItem = panelBottom.SelectedMediaItem;
                if (mediaItem != null)
                {
                    m_dataRecordingJob = new DataRecordingJob((avMediaType)mediaItem, mediaItem.CapacityInBlocks);
                    UpdateUIFromSelectedRecordingJob();
                }
            }
            catch (AvException e)
            {
                Reporting.WriteLogMessage(LogType.Error, LogLevel.Normal, MessageID.ErrorInitializeVolumeFailed, e);
            }
        }

        /// <summary>
        /// Resets the combo box to the single untagged entry for the working job and hides the
        /// volume row without animation, because with one entry there is nothing to choose.
        /// </summary>
        private void InitVolumeCombo()
        {
            lock (comboBoxVolumes)
            {
                comboBoxVolumes.Items.Clear();

                int nIndex = comboBoxVolumes.Items.Add(new ListItem(Publisher.Properties.Resources.IDS_CURRENT_VOLUME_NAME));
                if (nIndex > -1) comboBoxVolumes.SelectedIndex = nIndex;

                m_lastSelectedIndex = nIndex;
                ShowVolumeSelection(false, false);
            }
        }

        /// <summary>
        /// Appends a tagged entry, selects it, and shows the volume row once there are two or more
        /// entries; the slide is animated only if the panel is visible.
        /// </summary>
        private void AddJobToVolumeCombo(IDataRecordingJob recordingJob)
        {
            if (recordingJob != null)
            {
                lock (comboBoxVolumes)
                {
                    int nIndex = comboBoxVolumes.Items.Add(new ListItem(recordingJob.VolumeName, recordingJob));
                    if (nIndex > -1)
                    {
                        comboBoxVolumes.SelectedIndex = nIndex;
                        m_lastSelectedIndex = nIndex;
                    }
                    ShowVolumeSelection(comboBoxVolumes.Items.Count > 1, this.Visible);
                }
            }
        }

        /// <summary>
        /// Selects the entry before the removed one, or index 0 if the first entry was removed; for
        /// example, removing index 2 selects 1. m_lastSelectedIndex is set before the UI is
        /// reloaded so that the removed job is not written back.
        /// </summary>
        private void RemoveJobFromVolumeCombo(IDataRecordingJob recordingJob)
        {
            if (recordingJob != null)
            {
                lock (comboBoxVolumes)
                {
                    // first get index to be selected after removing current item
                    int nIndex = 0;
                    foreach (ListItem item in comboBoxVolumes.Items)
                    {
                        if (item.Tag == recordingJob)
                        {
                            nIndex = comboBoxVolumes.Items.IndexOf(item);
                            if (nIndex > 0) nIndex--;
                            comboBoxVolumes.Items.Remove(item);
                            break;
                        }
                    }
                    comboBoxVolumes.SelectedIndex = nIndex;
                    m_lastSelectedIndex = nIndex;
                    UpdateUIFromSelectedRecordingJob();
                    ShowVolumeSelection(comboBoxVolumes.Items.Count > 1, this.Visible);
                }
            }
        }

        /// <summary>
        /// Showing moves the main group down by m_panelOffset and shrinks it by the same amount;
        /// hiding does the reverse. When animated, the volume row becomes visible only after the
        /// slide ends, but it is hidden at once when sliding up.
        /// </summary>
        private void ShowVolumeSelection(bool bShow, bool bAnimate)
        {
            Point point = panelMainGroup.Location;
            if (bShow)
            {
                if (m_bVolumeGroupVisible) return;
                if (bAnimate)
                {
                    m_bShrinkPanel = false;
                    timerAnimate.Start();
                }
                else
                {
                    point.Y += m_panelOffset;
                    panelMainGroup.Location = point;
                    panelMainGroup.Height -= m_panelOffset;
                    panelVolumeGroup.Visible = true;
                }
                m_bVolumeGroupVisible = true;
            }
            else
            {
                if (!m_bVolumeGroupVisible) return;
                panelVolumeGroup.Visible = false;
                m_bVolumeGroupVisible = false;
                if (bAnimate)
                {
                    m_bShrinkPanel = true;
                    timerAnimate.Start();
                }
                else
                {
                    point.Y -= m_panelOffset;
                    panelMainGroup.Location = point;
                    panelMainGroup.Height += m_panelOffset;
                }
            }
        }

        /// <summary>
        /// Raised only after a successful record call, never when validation fails or a dialog is
        /// cancelled.
        /// </summary>
        private void TriggerRecordingStartedEvent()
        {
            if (RecordingStarted != null) RecordingStarted(this, EventArgs.Empty);
        }

        /// <summary>
        /// Volume title is copied only when the browser returns one, and the recording speed is
        /// clamped last so values just read from the bottom panel are brought within the media
        /// item's limits.
        /// </summary>
        private void GetDataFromUI(IDataRecordingJob recordingJob)
        {
            if (recordingJob != null)
            {
                string volumeTitle = panelDataBrowser.VolumeTitle;
                if (volumeTitle != null) recordingJob.VolumeName = volumeTitle;
                panelBottom.GetJobSettings(recordingJob.Job);
                panelPrintSetup.GetPrintJobSettings(recordingJob.Job.PrintJob);

                // #26334 - make sure the recording speed is within the limits of the MediaItem
                RecordingOptionsPanel.CheckAndAssignRecordingSpeed(recordingJob.Job);
            }
        }

        /// <summary>
        /// Asks for confirmation first, then rebuilds the selected job; if rebuilding fails, a
        /// warning is shown and the panels are still reloaded from the job.
        /// </summary>
        private void ClearVolume()
        {
            DialogResult result = MessageBox.Show(Publisher.Properties.Resources.IDS_QUESTION_RESET_IMAGE, Program.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result != DialogResult.Yes) return;

            Reporting.WriteLogMessage(LogType.Info, LogLevel.Debug, MessageID.MessageResetVolume);
            lock (comboBoxVolumes)
            {
                IDataRecordingJob recordingJob = GetSelectedRecordingJob();
                if (recordingJob == null) return;

                try
                {
                    recordingJob.ReinitializeJob();
                }
                catch (AvException e)
                {
                    Reporting.ReportWarning(Publisher.Properties.Resources.ErrorInitializeJobFailed);
                    Reporting.WriteLogMessage(LogType.Error, LogLevel.Normal, MessageID.ErrorInitializeJobFailed, e);
                }
                UpdateUIFromSelectedRecordingJob();
            }
        }

        /// <summary>
        /// Full means used space strictly greater than capacity; for example, 1000 blocks used on
        /// 1000 is not full, but 1001 is. If reading the space fails, the error is logged and the
        /// job counts as not full.
        /// </summary>
        private static bool IsRecordingJobFull(IDataRecordingJob recordingJob)
        {
            bool bResult = false;
            if (recordingJob != null)
            {
                try
                {
                    bResult = recordingJob.UsedSpace > recordingJob.Capacity;
                }
                catch (AvException e)
                {
                    Reporting.WriteLogMessage(LogType.Error, LogLevel.Full, MessageID.ErrorGetFreeSpaceFailed, e);
                }
            }
            return bResult;
        }

        // #29648 - check whether the defectmanagement limit (if exists) is exceeded
        private static bool IsDefectManagementLimitReached(IDataRecordingJob recordingJob)
        {
            bool bResult = true;
            if (recordingJob != null)
            {
                try
                {
                    MediaItem mediaItem = MediaItem.GetItem(recordingJob.MediaType, recordingJob.Capacity);
                    if (mediaItem != null)
                    {
                        if (mediaItem.SupportsDefectManagement)
                        {
                            bResult = recordingJob.UsedSpace > mediaItem.DefectCapacityInBlocks;
                        }
                        else
                        {
                            bResult = false;
                        }
                    }
                }
                catch (AvException e)
                {
                    Reporting.WriteLogMessage(LogType.Error, LogLevel.Full, MessageID.ErrorGetFreeSpaceFailed, e);
                }
            }
            return bResult;
        }

        /// <summary>
        /// The UI is read into the job before the dialog opens, so the dialog starts from current
        /// values; the hourglass cursor covers the whole sequence.
        /// </summary>
        private void ShowOptionsDialog()
        {
            using (new HourGlass(this))
            {
                IDataRecordingJob recordingJob = GetSelectedRecordingJob();
                if (recordingJob != null)
                {
                    bool bReady = true;
                    ImageOptionsDialog dialog = new ImageOptionsDialog();
                    GetDataFromUI(recordingJob);
                    try
                    {
                        dialog.SetVolume(recordingJob.Volume);
                        dialog.IsMultiSessionSelected = recordingJob.IsMultiSession;
                    }
                    catch (AvException e)
                    {
                        Reporting.ReportError(String.Format("{0} {1}", Publisher.Properties.Resources.ErrorInitOptionsDialogFailed, Reporting.MapAvErrorCodeToMessage(e.ErrorCode)));
                        bReady = false;
                    }
                    if (bReady && dialog.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            // The volume is reinitialized only when the chosen file systems
                            // differ; if that fails, the dialog's attributes and multisession
                            // choice are still applied.
                            if (recordingJob.Volume.FileSystems != dialog.FileSystems) recordingJob.ReinitializeVolume(dialog.FileSystems);
                        }
                        catch (AvException e)
                        {
                            Reporting.ReportError(String.Format("{0} {1}", Publisher.Properties.Resources.ErrorChangeFileSystemFailed, Reporting.MapAvErrorCodeToMessage(e.ErrorCode)));
                        }
                        dialog.GetVolumeAttributes(recordingJob.Volume);
                        recordingJob.IsMultiSession = dialog.IsMultiSessionSelected;
                        UpdateUIFromSelectedRecordingJob();
                    }
                }
            }
        }

        /// <summary>
        /// Asks repeatedly until the chosen path passes ValidateAndCleanImagePath or the user
        /// cancels. The chosen folder is stored as the next starting directory even when validation
        /// later fails. Returns null on cancel.
        /// </summary>
        private string GetImagePath(IDataRecordingJob recordingJob)
        {
            string imagePath = null;
            if (recordingJob != null)
            {
                bool bResult = false;
                do
                {
                    saveFileDialogImage.InitialDirectory = ApplicationSettings.GetProfileString("Config.Paths", "DataStorePath", String.Empty);
                    saveFileDialogImage.Filter = GetFilterString(recordingJob.MediaType);
                    if (saveFileDialogImage.ShowDialog() != DialogResult.OK) break;
                    string path = saveFileDialogImage.FileName;
                    ApplicationSettings.WriteProfileValue("Config.Paths", "DataStorePath", Path.GetDirectoryName(path));
                    try
                    {
                        ValidateAndCleanImagePath(path);
                        imagePath = path;
                        bResult = true;
                    }
                    catch (Exception)
                    {
                        Reporting.ReportError(Publisher.Properties.Resources.IDS_ERROR_VALIDATE_IMAGEPATH_FAILED);
                    }
                } while (!bResult);
            }
            return imagePath;
        }

        /// <summary>
        /// Saves the volume to a working directory under a file name built from the current tick
        /// count. On an IOException it retries with a fresh tick value; on a media SDK error it
        /// gives up and returns null.
        /// </summary>
        private static string GenerateStubFileAndGetPath(IDataRecordingJob recordingJob)
        {
            string tmpStubPath = null;
            if (recordingJob != null)
            {
                string stubFileLocation = StaticTools.GetWorkingDir();
                StaticTools.SafeCreateDirectory(stubFileLocation);
                string stubFileName = null;
                bool bReady = false;
                do
                {
                    stubFileName = String.Format("dorrodor_{0}.img", DateTime.Now.Ticks);
                    // try to save immediately
                    try
                    {
                        recordingJob.Volume.SafeToDisc(Path.Combine(stubFileLocation, stubFileName));
                        bReady = true;
                    }
                    catch (IOException)
                    {
                        bReady = false;
                    }
                    // Unable to save volume
                    catch (AvException)
                    {
                        break;
                    }
                } while (!bReady);
                if (bReady)
                {
                    tmpStubPath = Path.Combine(stubFileLocation, stubFileName);
                }
            }
            return tmpStubPath;
        }

        /// <summary>
        /// Recording is allowed only for a writable volume whose media type the selected device
        /// supports; with no media item for the job the button is disabled.
        /// </summary>
        private void UpdateRecordButton()
        {
            bool bResult = this.IsVolumeWritable();
            MediaItem mediaItem = GetMediaItemOfSelectedJob();
            if (mediaItem == null)
            {
                bResult = false;
            }
            else
            {
                bResult &= IsMediaTypeSupported(panelBottom.SelectedDevice, (avMediaType)mediaItem);
            }
            panelBottom.EnableRecordButton(bResult);
        }

        /// <summary>
        /// Loads job settings, print settings and the volume into the three child panels, then
        /// recomputes the record button even when the job is null.
        /// </summary>
        private void UpdateUIFromRecordingJob(IDataRecordingJob recordingJob)
        {
            if (recordingJob != null)
            {
                panelBottom.SetJob(recordingJob.Job);
                panelPrintSetup.SetPrintJobSettings(recordingJob.Job);
                panelDataBrowser.SetVolume(recordingJob.Volume);
            }
            UpdateRecordButton();
        }

        /// <summary>
        /// Before the newly selected job is shown, the UI contents are written into the job at
        /// m_lastSelectedIndex, so switching entries keeps edits. The remove button stays disabled
        /// for the working job's entry.
        /// </summary>
        private void UpdateUIFromSelectedRecordingJob()
        {
            lock (comboBoxVolumes)
            {
                IDataRecordingJob selectedJob = GetSelectedRecordingJob();
                if (selectedJob != null)
                {
                    bool bLocked = false;

                    panelBottom.Enabled = !bLocked;
                    panelPrintSetup.Enabled = !bLocked;
                    panelDataBrowser.Enabled = !bLocked;

                    buttonRemove.Enabled = selectedJob != m_dataRecordingJob && !bLocked;

                    int index = comboBoxVolumes.SelectedIndex;
                    if (m_lastSelectedIndex != index)
                    {
                        IDataRecordingJob lastJob = GetRecordingJob(m_lastSelectedIndex);
                        if (lastJob != null) GetDataFromUI(lastJob);
                        m_lastSelectedIndex = index;
                    }

                    UpdateUIFromRecordingJob(selectedJob);
                }
            }
        }

        /// <summary>
        /// Maps the untagged entry to m_dataRecordingJob; an out-of-range index is caught and
        /// yields null.
        /// </summary>
        private IDataRecordingJob GetRecordingJob(int index)
        {
            IDataRecordingJob result = null;
            ListItem item;
            lock (comboBoxVolumes)
            {
                try
                {
                    item = (ListItem)comboBoxVolumes.Items[index];
                    if (item != null)
                    {
                        if (item.Tag == null)
                        {
                            result = m_dataRecordingJob;
                        }
                        else
                        {
                            result = item.Tag;
                        }
                    }
                }
                catch (ArgumentOutOfRangeException)
                {
                }
            }
            return result;
        }

        /// <summary>
        /// Returns null when nothing is selected, otherwise the same job that GetRecordingJob gives
        /// for the selected index.
        /// </summary>
        private IDataRecordingJob GetSelectedRecordingJob()
        {
            IDataRecordingJob result = null;
            ListItem item;
            lock (comboBoxVolumes)
            {
                item = (ListItem)comboBoxVolumes.SelectedItem;
                if (item != null)
                {
                    if (item.Tag == null)
                    {
                        result = m_dataRecordingJob;
                    }
                    else
                    {
                        result = item.Tag;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Looks up the media item from the selected job's own media type and capacity rather than
        /// from the bottom panel.
        /// </summary>
        private MediaItem GetMediaItemOfSelectedJob()
        {
            MediaItem result = null;
            lock (comboBoxVolumes)
            {
                IDataRecordingJob fullRecordingJob = GetSelectedRecordingJob();
                if (fullRecordingJob != null)
                {
                    result = MediaItem.GetItem(fullRecordingJob.MediaType, fullRecordingJob.Capacity);
                }
            }
            return result;
        }

        /// <summary>
        /// With no job selected, focus moves to the volume combo box instead. Nothing changes when
        /// the panel's media type and capacity already match the job. If the change fails, the
        /// bottom panel is set back to the job's old media, and its settings are then reread into
        /// the job.
        /// </summary>
        private void ChangeMediaType()
        {
            lock (comboBoxVolumes)
            {
                IDataRecordingJob recordingJob = GetSelectedRecordingJob();
                if (recordingJob == null)
                {
                    comboBoxVolumes.Focus();
                }
                else
                {
                    GetDataFromUI(recordingJob);
                    MediaItem mediaItem = panelBottom.SelectedMediaItem;
                    if (mediaItem == null)
                    {
                        Reporting.ReportError(Publisher.Properties.Resources.IDS_ERROR_INVALID_MEDIATYPE_SELECTION);
                    }
                    else
                    {
                        if ((avMediaType)mediaItem == recordingJob.MediaType && mediaItem.CapacityInBlocks == recordingJob.Capacity) return;

                        try
                        {
                            recordingJob.ChangeMediaType((avMediaType)mediaItem, mediaItem.CapacityInBlocks);
                        }
                        catch (AvException e)
                        {
                            Reporting.WriteLogMessage(LogType.Error, LogLevel.Normal, MessageID.ErrorChangeMediaTypeFailed, e);
                            // workaround: reset media type corresponding to recordingJob parameters
                            MediaItem oldMediaItem = MediaItem.GetItem(recordingJob.MediaType, recordingJob.Capacity);
                            if (oldMediaItem != null) panelBottom.SelectMediaType(oldMediaItem);
                        }
                        catch (IOException e)
                        {
                            Reporting.WriteLogMessage(LogType.Error, LogLevel.Normal, MessageID.ErrorChangeMediaTypeFailed, e);
                            // workaround: reset media type corresponding to recordingJob parameters
                            MediaItem oldMediaItem = MediaItem.GetItem(recordingJob.MediaType, recordingJob.Capacity);
                            if (oldMediaItem != null) panelBottom.SelectMediaType(oldMediaItem);
                        }
                        panelBottom.GetJobSettings(recordingJob.Job);
                        UpdateUIFromSelectedRecordingJob();
                    }
                }
            }
        }

        #endregion

        #region Static members

        /// <summary>
        /// Picks the save dialog filter for the CD, DVD, BD or HD DVD family; media types not
        /// listed append nothing.
        /// </summary>
        public static string GetFilterString(avMediaType mediaType)
        {
            StringBuilder sb = new StringBuilder();
            switch (mediaType)
            {
                case avMediaType.avMT_CdR:
                case avMediaType.avMT_CdRW:
                case avMediaType.avMT_CdRom: sb.Append(Publisher.Properties.Resources.IDS_CD_IMAGE_FILTERS); break;
                case avMediaType.avMT_DvdRam:
                case avMediaType.avMT_DvdPlusR:
                case avMediaType.avMT_DvdPlusRW:
                case avMediaType.avMT_DvdPlusRDL:
                case avMediaType.avMT_DvdRom:
                case avMediaType.avMT_DvdR:
                case avMediaType.avMT_DvdRW:
                case avMediaType.avMT_DvdRDLSR:
                case avMediaType.avMT_DvdRDLJR: sb.Append(Publisher.Properties.Resources.IDS_DVD_IMAGE_FILTERS); break;
                case avMediaType.avMT_BdRom:
                case avMediaType.avMT_BdRSR:
                case avMediaType.avMT_BdRam: sb.Append(Publisher.Properties.Resources.IDS_BD_IMAGE_FILTERS); break;
                case avMediaType.avMT_HdDvdRom:
                case avMediaType.avMT_HdDvdR:
                case avMediaType.avMT_HdDvdRam: sb.Append(Publisher.Properties.Resources.IDS_HDDVD_IMAGE_FILTERS); break;
            }
            return sb.ToString();
        }

        /// <summary>
        /// A null device counts as supported, and so does a cluster production unit. Otherwise the
        /// device needs at least one recorder for that media type; for example, DVD-RW is not
        /// listed, so it is unsupported.
        /// </summary>
        public static bool IsMediaTypeSupported(Device device, avMediaType mediaType)
        {
            bool bResult = false;
            if (device == null)
            {
                bResult = true;
            }
            else
            {
                IProductionUnit productionUnit = CommunicationClient.GetInstance().GetProductionUnitById(device);
                if (productionUnit != null) bResult = productionUnit.IsClusterUnit;
                if (!bResult)
                {
                    switch (mediaType)
                    {
                        case avMediaType.avMT_CdR:
                            bResult = device.NumCDRecorders > 0;
                            break;

                        case avMediaType.avMT_DvdR:
                            bResult = device.NumDVDMinusRRecorders > 0;
                            break;
                        case avMediaType.avMT_DvdPlusR:
                            bResult = device.NumDVDPlusRRecorders > 0;
                            break;
                        case avMediaType.avMT_DvdPlusRDL:
                            bResult = device.NumDVDPlusRDLRecorders > 0;
                            break;
                        case avMediaType.avMT_DvdRDLSR:
                        case avMediaType.avMT_DvdRDLJR:
                            bResult = device.NumDVDMinusRDLRecorders > 0;
                            break;

                        case avMediaType.avMT_BdRSR:
                            bResult = device.NumBDRRecorders > 0;
                            break;
                        case avMediaType.avMT_BdRam:
                            bResult = device.NumBDRamRecorders > 0;
                            break;

                        case avMediaType.avMT_HdDvdR:
                            bResult = device.NumHDDVDRRecorders > 0;
                            break;
                    }
                }
            }
            return bResult;
        }

        /// <summary>
        /// Writable means non-empty, and, when oversizing is disabled, used space at most capacity:
        /// 100 of 100 blocks passes, 101 fails. Failing to read the space also returns false.
        /// </summary>
        public static bool IsVolumeWritable(Volume volume)
        {
            bool bResult = false;
            if (volume != null)
            {
                bResult = !DataBrowser.IsVolumeEmpty(volume);
                if (!StaticTools.IsOversizingAllowed())
                {
                    try
                    {
                        bResult &= volume.UsedSpace <= volume.Capacity;
                    }
                    catch (AvException e)
                    {
                        Reporting.WriteLogMessage(LogType.Error, LogLevel.Normal, MessageID.ErrorGetFreeSpaceFailed, e);
                        bResult = false;
                    }
                }
            }
            return bResult;
        }

        /// <summary>
        /// Throws for a null or empty path. If the folder exists, any existing file at the path is
        /// deleted; otherwise the folder is created. Other I/O failures propagate to the caller.
        /// </summary>
        public static void ValidateAndCleanImagePath(string imagePath)
        {
            if (String.IsNullOrEmpty(imagePath)) throw new ArgumentNullException("imagePath");
            FileInfo pathInfo = new FileInfo(imagePath);
            if (pathInfo.Directory.Exists)
            {
                if (pathInfo.Exists) pathInfo.Delete();
            }
            else
            {
                pathInfo.Directory.Create();
            }
        }
        #endregion

    }
}
