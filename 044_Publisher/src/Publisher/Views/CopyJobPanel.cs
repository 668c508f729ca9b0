/*
 * Provides the panel for setting up a disc copy. The user picks a local source drive, data and
 * audio read speeds, read-error and tray options, and label printing, plus a production unit or
 * image recorder through the embedded recording options panel. On Load the source list is filled
 * with local drives that are not already listed as server devices. While the panel is visible, a
 * three-second timer checks whether the selected drive holds a disc and enables the record and
 * info buttons to match. Clicking Record builds a job from registry defaults, the bottom panel,
 * the print control and the member job, validates it, pairs it with a stub file and optional image
 * path, and hands it to the copy recording job. On success the options are saved to the profile,
 * the member job is reset and RecordingStarted is raised.
 */
namespace Publisher.Views
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Resources;
    using System.Text;
    using System.Windows.Forms;
    using Publisher.Controls;
    using Publisher.Properties;
    using Publisher.Tools;
    using PoINT.AVSDK;
    using PoINT.DORRODOR.Dialogs;
    using PoINT.DORRODOR.Net;
    using PoINT.DORRODOR.Tools;
	using PoINT.Core;
    using PoINT.Tools.Logging;
    using PoINT.AVSDK.Base;
    using AvDevice = PoINT.AVSDK.Device;
    using Device = PoINT.DORRODOR.Net.Device;

    /// <summary>
    /// Groups various controls to control the characteristics and options of a copy recording job.
    /// </summary>
    internal class CopyJobPanel : UserControl
    {
        #region Constants

        /// <summary>
        /// These two constants serve both as combo box indexes and as stored speed values, mapped
        /// crosswise. Selecting index 0 yields speed 1 (MINIMUM_READ_SPEED), and any other index
        /// yields speed 0 (MAXIMUM_READ_SPEED).
        /// </summary>
        private const int MINIMUM_READ_SPEED = 1;
        private const int MAXIMUM_READ_SPEED = 0;

        #endregion

        #region Fields

        private Label labelTitle;
        private Label labelSubtitle;
        private Label labelSource;
        private CheckBox checkBoxStopOnError;
        private Label labelOptions;
        private Label labelReadSpeed;
        private Label labelData;
        private Label labelAudio;
        private ComboBox comboBoxData;
        private ComboBox comboBoxAudio;
        private Button buttonInfo;
        private PrintControl printSetupControl;
        private RefreshingComboBox comboBoxDevices;
        private Panel panelMain;
        private RecordingOptionsPanel panelBottom;
        private CheckBox checkBoxExportWhenFinished;
        private Timer timerDriveTester;
        private SaveFileDialog saveFileDialogImage;
        private PictureBox pictureBox1;
        private Panel panelTitle;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Holds settings reached through the job settings dialog. CreateRecordingJob copies its
        /// common settings into every new job, and ResetJob replaces it after each successful
        /// recording.
        /// </summary>
        private Job _job;
        /// <summary>
        /// Created once in the constructor and reused for every recording. Its options and source
        /// device are reassigned right before each Record call.
        /// </summary>
        private ICopyRecordingJob _copyRecordingJob;
        /// <summary>
        /// Index of the last handled source selection. It starts at -1 so the first real selection
        /// is processed, and later change notifications that leave the index unchanged are ignored.
        /// </summary>
        private int lastIndex = -1;

        #endregion

        #region Events

        /// <summary>
        /// Occurs when a copy recording job has been started.
        /// </summary>
        public event EventHandler RecordingStarted;

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout. The handlers wired here (section label painting, source selection, the
        /// drive timer, and the four events of the bottom panel) connect the controls to the logic
        /// below. The media type selection in the bottom panel is hidden because the record handler
        /// takes the media type from the source disc.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CopyJobPanel));
            this.labelTitle = new Label();
            this.labelSubtitle = new Label();
            this.labelSource = new Label();
            this.labelOptions = new Label();
            this.checkBoxStopOnError = new CheckBox();
            this.labelReadSpeed = new Label();
            this.labelData = new Label();
            this.labelAudio = new Label();
            this.comboBoxData = new ComboBox();
            this.comboBoxAudio = new ComboBox();
            this.buttonInfo = new Button();
            this.comboBoxDevices = new RefreshingComboBox();
            this.panelMain = new Panel();
            this.checkBoxExportWhenFinished = new CheckBox();
            this.printSetupControl = new PrintControl();
            this.timerDriveTester = new Timer(this.components);
            this.saveFileDialogImage = new SaveFileDialog();
            this.pictureBox1 = new PictureBox();
            this.panelTitle = new Panel();
            this.panelBottom = new RecordingOptionsPanel();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panelTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.AutoEllipsis = true;
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.BackColor = Color.WhiteSmoke;
            this.labelTitle.Name = "labelTitle";
            // 
            // labelSubtitle
            // 
            resources.ApplyResources(this.labelSubtitle, "labelSubtitle");
            this.labelSubtitle.BackColor = Color.WhiteSmoke;
            this.labelSubtitle.Name = "labelSubtitle";
            // 
            // labelSource
            // 
            resources.ApplyResources(this.labelSource, "labelSource");
            this.labelSource.Name = "labelSource";
            this.labelSource.Paint += new PaintEventHandler(this.CopyJobPanel_PaintTitle);
            // 
            // labelOptions
            // 
            resources.ApplyResources(this.labelOptions, "labelOptions");
            this.labelOptions.Name = "labelOptions";
            this.labelOptions.Paint += new PaintEventHandler(this.CopyJobPanel_PaintTitle);
            // 
            // checkBoxStopOnError
            // 
            resources.ApplyResources(this.checkBoxStopOnError, "checkBoxStopOnError");
            this.checkBoxStopOnError.Name = "checkBoxStopOnError";
            // 
            // labelReadSpeed
            // 
            resources.ApplyResources(this.labelReadSpeed, "labelReadSpeed");
            this.labelReadSpeed.Name = "labelReadSpeed";
            this.labelReadSpeed.Paint += new PaintEventHandler(this.CopyJobPanel_PaintTitle);
            // 
            // labelData
            // 
            resources.ApplyResources(this.labelData, "labelData");
            this.labelData.Name = "labelData";
            // 
            // labelAudio
            // 
            resources.ApplyResources(this.labelAudio, "labelAudio");
            this.labelAudio.Name = "labelAudio";
            // 
            // comboBoxData
            // 
            this.comboBoxData.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxData, "comboBoxData");
            this.comboBoxData.Items.AddRange(new object[] {
                resources.GetString("comboBoxData.Items"),
                resources.GetString("comboBoxData.Items1")});
            this.comboBoxData.Name = "comboBoxData";
            // 
            // comboBoxAudio
            // 
            this.comboBoxAudio.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxAudio, "comboBoxAudio");
            this.comboBoxAudio.Items.AddRange(new object[] {
                resources.GetString("comboBoxAudio.Items"),
                resources.GetString("comboBoxAudio.Items1")});
            this.comboBoxAudio.Name = "comboBoxAudio";
            // 
            // buttonInfo
            // 
            resources.ApplyResources(this.buttonInfo, "buttonInfo");
            this.buttonInfo.Name = "buttonInfo";
            this.buttonInfo.Click += new EventHandler(this.buttonInfo_Click);
            // 
            // comboBoxDevices
            // 
            resources.ApplyResources(this.comboBoxDevices, "comboBoxDevices");
            this.comboBoxDevices.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxDevices.Name = "comboBoxDevices";
            this.comboBoxDevices.SelectedIndexChanged += new EventHandler(this.comboBoxDevices_SelectedIndexChanged);
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Controls.Add(this.checkBoxExportWhenFinished);
            this.panelMain.Controls.Add(this.labelOptions);
            this.panelMain.Controls.Add(this.checkBoxStopOnError);
            this.panelMain.Controls.Add(this.labelReadSpeed);
            this.panelMain.Controls.Add(this.labelData);
            this.panelMain.Controls.Add(this.labelAudio);
            this.panelMain.Controls.Add(this.comboBoxData);
            this.panelMain.Controls.Add(this.comboBoxAudio);
            this.panelMain.Controls.Add(this.printSetupControl);
            this.panelMain.Controls.Add(this.comboBoxDevices);
            this.panelMain.Controls.Add(this.labelSource);
            this.panelMain.Controls.Add(this.buttonInfo);
            this.panelMain.Name = "panelMain";
            // 
            // checkBoxExportWhenFinished
            // 
            resources.ApplyResources(this.checkBoxExportWhenFinished, "checkBoxExportWhenFinished");
            this.checkBoxExportWhenFinished.Name = "checkBoxExportWhenFinished";
            // 
            // printSetupControl
            // 
            resources.ApplyResources(this.printSetupControl, "printSetupControl");
            this.printSetupControl.BackColor = Color.White;
            this.printSetupControl.HidePrintBefore = false;
            this.printSetupControl.Name = "printSetupControl";
            // 
            // timerDriveTester
            // 
            this.timerDriveTester.Enabled = true;
            this.timerDriveTester.Interval = 3000;
            this.timerDriveTester.Tick += new EventHandler(this.timerDriveTester_Tick);
            // 
            // saveFileDialogImage
            // 
            resources.ApplyResources(this.saveFileDialogImage, "saveFileDialogImage");
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackColor = Color.WhiteSmoke;
            this.pictureBox1.Image = Resources.JobCopy;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // panelTitle
            // 
            this.panelTitle.BackColor = Color.WhiteSmoke;
            this.panelTitle.Controls.Add(this.labelSubtitle);
            this.panelTitle.Controls.Add(this.labelTitle);
            this.panelTitle.Controls.Add(this.pictureBox1);
            resources.ApplyResources(this.panelTitle, "panelTitle");
            this.panelTitle.Name = "panelTitle";
            // 
            // panelBottom
            // 
            this.panelBottom.Cursor = Cursors.Default;
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.HideAdvancedOptions = false;
            this.panelBottom.HideMediaTypeSelection = true;
            this.panelBottom.HideNumberOfCopiesSelection = false;
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.ShowImageRecorder = true;
            this.panelBottom.ShowLoadBalancingUnits = true;
            this.panelBottom.UseOnlyCDMedia = false;
            this.panelBottom.DeviceChanged += new EventHandler(this.panelBottom_DeviceChanged);
            this.panelBottom.BeforeRecordButtonEnabled += new RecordingOptionsPanel.RecordButtonStatusHandler(this.panelBottom_BeforeRecordButtonEnabled);
            this.panelBottom.LinkJobSettingsClicked += new EventHandler(this.panelBottom_LinkJobSettingsClicked);
            this.panelBottom.RecordClicked += new EventHandler(this.panelBottom_RecordClicked);
            // 
            // CopyJobPanel
            // 
            this.BackColor = Color.White;
            this.Controls.Add(this.panelTitle);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelMain);
            this.Name = "CopyJobPanel";
            resources.ApplyResources(this, "$this");
            this.Load += new EventHandler(this.CopyJobPanel_Load);
            this.VisibleChanged += new EventHandler(this.CopyJobPanel_VisibleChanged);
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panelTitle.ResumeLayout(false);
            this.panelTitle.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        #region Constructors, dispose

        /// <summary>
        /// Order matters here. SelectLastItem needs the combo items created by InitializeComponent,
        /// and LoadUISettingsFromRegistry then overwrites those default selections with stored
        /// values. The device list is filled later, in the Load handler.
        /// </summary>
        public CopyJobPanel()
        {
            InitializeComponent();

            _copyRecordingJob = new CopyRecordingJob();

            InitializeSpeedCombos();
            ResetJob();
            LoadUISettingsFromRegistry();
        }

        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; it owns the drive timer.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Event-related methods

        /// <summary>
        /// Event handler for button event.
        /// </summary>
        private void buttonInfo_Click(object sender, EventArgs e)
        {
            DisplayDiscInfoDialog();
        }

        /// <summary>
        /// Event handler for combo box event.
        /// </summary>
        private void comboBoxDevices_SelectedIndexChanged(object sender, EventArgs e)
        {
            // UpdateButtons queries the selected drive for a medium, so it runs only when the
            // selected index really differs from the last handled one.
            if (comboBoxDevices.SelectedIndex != lastIndex)
            {
                using (new HourGlass(this))
                {
                    UpdateButtons();
                }

                lastIndex = comboBoxDevices.SelectedIndex;
            }
        }

        /// <summary>
        /// Event handler for form event.
        /// </summary>
        private void CopyJobPanel_Load(object sender, EventArgs e)
        {
            // Device list and license are set up on Load rather than in the constructor, so the
            // bottom panel already exists when its selected unit is read.
            UpdateDeviceList();
            UpdateLicense();
        }

        /// <summary>
        /// Initializes the list of available devices.
        /// </summary>
        private void UpdateDeviceList()
        {
            if (!this.DesignMode)
            {
                // do not call the ServerDevices-class in DesignMode
                ServerDevices servers = new ServerDevices();

                try
                {
                    // The list is filled only once; a later Load keeps the existing items and
                    // selection. Drives that ServerDevices reports as known are left out, so only
                    // drives outside its device list are offered as copy sources.
                    if (comboBoxDevices.Items.Count == 0)
                    {
                        //fill the Combo box with all the local devices
                        foreach (AvDevice device in AvSDK.GetInstance().Devices)
                        {
                            if (!servers.IsInDevices(device.DeviceInfo))
                            {
                                comboBoxDevices.Items.Add(new DeviceListItem(device));
                            }
                        }

                        // Selecting the first drive raises SelectedIndexChanged and so the first
                        // button update. With no drives the selection stays at -1 and the source
                        // device is null.
                        if (comboBoxDevices.Items.Count > 0)
                        {
                            comboBoxDevices.SelectedIndex = 0;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures are only logged; the panel keeps whatever items were added before
                    // the error.
                    Reporting.WriteLogMessage(LogType.Error, LogLevel.Error, MessageID.ErrorCopyBuilderUpdateDeviceListFailed, ex);
                }
            }
        }

        /// <summary>
        /// Gets the license of the currently selected production unit and passes it to the PrintControl.
        /// </summary>
        private void UpdateLicense()
        {
            LicenseInfo licenseInfo = null;
            Device device = null;
            // When no production unit is selected, both the license and the device passed to the
            // print control are null.
            IProductionUnit unit = panelBottom.GetSelectedProductionUnit();

            if (unit != null)
            {
                licenseInfo = unit.LicenseInfo;
                device = unit.Device;
            }

            printSetupControl.SetLicenseInfo(licenseInfo, device);
        }

        /// <summary>
        /// Event handler, which is called when the panel title is repainted.
        /// Draws a line on the bottom of the panel title.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        private void CopyJobPanel_PaintTitle(object sender, PaintEventArgs e)
        {
            // This is an exact type comparison, so subclasses of Label get no line. The three
            // section labels share this handler.
            if (sender.GetType() == typeof(Label))
            {
                Label label = (Label)sender;
                StaticTools.DrawLine(e.Graphics, label.ClientRectangle);
            }
        }

        /// <summary>
        /// Event handler for form event.
        /// </summary>
        private void CopyJobPanel_VisibleChanged(object sender, EventArgs e)
        {
            // The drive timer runs only while the panel is visible. When the panel is shown,
            // buttons and device labels are refreshed at once instead of waiting for the first
            // tick.
            if (this.Visible)
            {
                UpdateButtons();
                comboBoxDevices.RefreshItems();
                timerDriveTester.Start();
            }
            else
            {
                timerDriveTester.Stop();
            }
        }

        /// <summary>
        /// Event handler for control event (BCRecordingOptionsPanel).
        /// </summary>
        private void panelBottom_BeforeRecordButtonEnabled(object sender, RecordButtonStatusEventArgs args)
        {
            // The bottom panel asks this before enabling its record button, so recording stays
            // blocked while no source is selected or the selected drive has no disc.
            args.Enable = SelectedDriveContainsDisc();
        }

        /// <summary>
        /// Event handler for control event (BCRecordingOptionsPanel).
        /// </summary>
        private void panelBottom_DeviceChanged(object sender, EventArgs e)
        {
            UpdateLicense();
        }

        /// <summary>
        /// Event handler for control event (BCRecordingOptionsPanel).
        /// </summary>
        private void panelBottom_LinkJobSettingsClicked(object sender, EventArgs e)
        {
            // The dialog receives the member job, whose common settings CreateRecordingJob copies
            // into each job it builds.
            RecordingOptionsDialog.ShowDialog(_job, panelBottom.GetSelectedProductionUnit(), panelBottom.SelectedMediaItem);
        }

        /// <summary>
        /// Event handler for control event (BCRecordingOptionsPanel).
        /// </summary>
        private void panelBottom_RecordClicked(object sender, EventArgs args)
        {
            using (HourGlass hourglass = new HourGlass(this))
            {
                // Each stage below runs only while valid is true. A failure or a user cancel
                // leaves valid false, so the remaining stages are skipped and nothing is stored or
                // reset.
                bool valid, imageRecorderSelected;
                Job job;
                Device device;
                MediaItem mediaItem;
                IProductionUnit unit;
                string stubFilePath, imagePath;

                // data from UI
                valid = true;
                job = CreateRecordingJob();
                device = panelBottom.SelectedDevice;
                // A null item means no source is selected, the drive is empty, or the drive could
                // not be opened or its disc info read.
                mediaItem = GetMediaItemFromSelectedDevice();
                if (mediaItem == null)
                {
                    Reporting.ReportError(Resources.ErrorAddJob, Resources.ErrorAddJobDetail);
                    return;
                }
                job.MediaType = mediaItem.GetMediaType();
                imageRecorderSelected = panelBottom.IsImageRecorderSelected;
                unit = null;

                // With the image recorder, unit stays null; after Record this selects the image
                // log message instead of the unit message.
                if (!imageRecorderSelected)
                {
                    unit = panelBottom.GetSelectedProductionUnit();
                }

                stubFilePath = null;
                imagePath = null;

                if (valid)
                {
                    valid = ValidateForm(job, device);
                }

                if (valid)
                {
                    // On the image recorder path both a stub file and an image file name are
                    // obtained, and only the image path decides validity here.
                    if (imageRecorderSelected)
                    {
                        stubFilePath = GenerateStubFileAndGetPath();
                        imagePath = GetImagePath(mediaItem);
                        valid = !string.IsNullOrEmpty(imagePath);
                    }
                    else
                    {
                        // For a production unit the user is asked whether to also store an image
                        // of the disc. Yes asks for an image path and aborts if that dialog is
                        // cancelled; No records without an image; Cancel or any other result
                        // aborts.
                        DialogResult result = MessageBox.Show(Resources.IDS_QUESTION_STORE_COPY, Program.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                        switch (result)
                        {
                            case DialogResult.Yes:
                                imagePath = GetImagePath(mediaItem);
                                valid = !string.IsNullOrEmpty(imagePath);
                                break;

                            case DialogResult.No:
                                valid = true;
                                break;

                            case DialogResult.Cancel:
                                valid = false;
                                break;

                            default:
                                valid = false;
                                break;
                        }

                        if (valid)
                        {
                            // The stub file is created only after the question, so an abort at the
                            // question leaves no file behind. A null path means creation failed.
                            stubFilePath = GenerateStubFileAndGetPath();
                            valid = !string.IsNullOrEmpty(stubFilePath);
                        }
                    }
                }

                if (valid)
                {
                    _copyRecordingJob.AudioReadSpeed = GetAudioReadSpeed();
                    _copyRecordingJob.DataReadSpeed = GetDataReadSpeed();
                    // An unchecked stop-on-error box means read errors are ignored.
                    _copyRecordingJob.IgnoreReadErrors = !checkBoxStopOnError.Checked;
                    _copyRecordingJob.OpenTrayWhenFinished = checkBoxExportWhenFinished.Checked;
                    _copyRecordingJob.SourceDevice = GetSelectedSourceDevice();
                    _copyRecordingJob.SourceDevice.Open();

                    try
                    {
                        // A PublisherException is reported with a message mapped from its error
                        // code, and any other exception with its message text. Both leave valid
                        // false, so settings are not stored and the member job is not reset.
                        _copyRecordingJob.Record(unit, job, stubFilePath, imagePath);

                        if (unit != null)
                        {
                            // The log names the server when the unit is a load balancing unit,
                            // otherwise the device's full name.
                            Reporting.WriteLogMessage(LogType.Info, LogLevel.Normal, MessageID.MessageCreateCopyRecordingJob,
                                unit.IsLoadBalancingUnit ? unit.ServerName : unit.Device.FullName);
                        }
                        else
                        {
                            Reporting.WriteLogMessage(LogType.Info, LogLevel.Normal, MessageID.MessageCreateCopyImage, imagePath);
                        }
                    }
                    catch (PublisherException ex)
                    {
                        Reporting.ReportError(Resources.ErrorAddJob, string.Format("{0} {1}", Resources.ErrorAddJobDetail, Reporting.MapPublisherErrorToMessage(ex.ErrorCode)));
                        valid = false;
                    }
                    catch (Exception ex)
                    {
                        Reporting.ReportError(Resources.ErrorAddJob, "{0}", ex.Message);
                        valid = false;
                    }
                }

                if (valid)
                {
                    // Runs only after a successful Record. Options are saved, a fresh member job
                    // is built and handed to the bottom panel, the source labels are refreshed,
                    // and listeners are told a recording started.
                    StoreUISettingsToRegistry();
                    ResetJob();
                    panelBottom.SetJob(_job);
                    comboBoxDevices.RefreshItems();
                    TriggerRecordingStartedEvent();
                }
            }
        }

        #endregion
        #region Data recording methods

        /// <summary>
        /// Gets the job settings which are defined in this view part.
        /// </summary>
        /// <returns>A Job object.</returns>
        private Job CreateRecordingJob()
        {
            // Settings are layered in this order: registry defaults, then the bottom panel's
            // choices, then print settings into the job's print job, then the common settings
            // copied from the member job.
            Job job = new Job();

            job.Type = JobType.Copy;

            ApplicationSettings.GetJobDefaultsFromRegistry(job);

            panelBottom.GetJobSettings(job);
            printSetupControl.GetPrintJobSettings(job.PrintJob);

            RecordingOptionsPanel.CopyCommonJobSettings(job, _job);

            return job;
        }

        /// <summary>
        /// Gets the selected recording speed for audio CD recording.
        /// </summary>
        /// <returns>A recording speed value.</returns>
        private int GetAudioReadSpeed()
        {
            // Index 0 maps to speed 1, and every other index maps to speed 0, including -1 for no
            // selection. With the two designer items, index 1 gives 0.
            if (comboBoxAudio.SelectedIndex != MAXIMUM_READ_SPEED)
            {
                return MAXIMUM_READ_SPEED;
            }

            return MINIMUM_READ_SPEED;
        }

        /// <summary>
        /// Gets the selected recording speed for data recording.
        /// </summary>
        /// <returns>A recording speed value.</returns>
        private int GetDataReadSpeed()
        {
            // Same index-to-speed mapping as GetAudioReadSpeed, applied to the data combo box.
            if (comboBoxData.SelectedIndex != MAXIMUM_READ_SPEED)
            {
                return MAXIMUM_READ_SPEED;
            }

            return MINIMUM_READ_SPEED;
        }

        /// <summary>
        /// Creates an empty, uniquely named stub file in the working directory.
        /// </summary>
        /// <returns>The path of the stub file, or null if it could not be created.</returns>
        private static string GenerateStubFileAndGetPath()
        {
            string path = null;
            string workingDir = StaticTools.GetWorkingDir();
            // The working directory is created first if needed, so File.Create has a parent
            // folder.
            StaticTools.SafeCreateDirectory(workingDir);
            string fileName = null;
            bool success = false;

            do
            {
                // The name is a fixed prefix plus the current tick count in 100-nanosecond units.
                // If that file already exists, the loop retries with a later tick value.
                fileName = string.Format("dorrodor_{0}.tmp", DateTime.Now.Ticks);

                try
                {
                    string tempPath = Path.Combine(workingDir, fileName);

                    if (!File.Exists(tempPath))
                    {
                        // File.Create returns an open stream; closing it at once leaves an empty
                        // file on disk.
                        File.Create(tempPath).Close();
                        path = tempPath;
                        success = true;
                    }
                }
                catch
                {
                    // Any I/O or permission error ends the loop with path still null, which the
                    // production unit path of the record handler treats as failure.
                    break;
                }
            }
            while (!success);

            return path;
        }

        #endregion

        #region Device/Medium-related methods

        /// <summary>
        /// Event handler for timer event.
        /// </summary>
        private void timerDriveTester_Tick(object sender, EventArgs e)
        {
            // Stopping the timer during the drive query and restarting it afterwards makes the
            // next tick come a full 3000 ms after this work ends, so slow drive queries do not run
            // back to back.
            timerDriveTester.Stop();
            UpdateButtons();
            comboBoxDevices.RefreshItems();
            timerDriveTester.Start();
        }

        /// <summary>
        /// Gets the device which is selected as copy source.
        /// </summary>
        /// <returns>The selected device, or null if none is selected.</returns>
        private AvDevice GetSelectedSourceDevice()
        {
            AvDevice device = null;
            DeviceListItem item = comboBoxDevices.SelectedItem as DeviceListItem;

            if (item != null)
            {
                // Tag holds the AvDevice the list item was built from.
                device = item.Tag;
            }

            return device;
        }

        /// <summary>
        /// Displays the drive info dialog.
        /// </summary>
        private void DisplayDiscInfoDialog()
        {
            // No selection gets an error and focus moves to the drive list. An empty drive gets a
            // warning. Errors from the drive or the dialog are reported with a mapped message.
            if (comboBoxDevices.SelectedItem == null)
            {
                Reporting.ReportError(Resources.IDS_ERROR_OPEN_DISCINFO_FAILED_INVALID_DRIVESELECTION);
                comboBoxDevices.Focus();
                return;
            }

            using (HourGlass hourGlass = new HourGlass(this))
            {
                try
                {
                    AvDevice device = GetSelectedSourceDevice();

                    if (!device.IsMediumInDrive)
                    {
                        Reporting.ReportWarning(Resources.IDS_ERROR_DRIVE_EMPTY);
                        return;
                    }

                    DiscInfoDialog.ShowDialog(device);
                }
                catch (Exception ex)
                {
                    Reporting.ReportError(string.Format("{0} {1}", Resources.ErrorDisplayDiscInfoFailed, Reporting.MapExceptionToMessage(ex)));
                }
            }
        }

        /// <summary>
        /// Lets the user pick the file name to which the data disc will be saved.
        /// </summary>
        /// <returns>The valid path of the image file.</returns>
        private string GetImagePath(MediaItem mediaItem)
        {
            string path = null;
            bool success = false;

            // The dialog starts in the folder last saved under CopyStorePath, and its file filter
            // comes from the media type of the source disc.
            this.saveFileDialogImage.InitialDirectory = ApplicationSettings.GetProfileString("Config.Paths", "CopyStorePath", string.Empty);
            this.saveFileDialogImage.Filter = DataJobPanel.GetFilterString((avMediaType)mediaItem);
            do
            {
                // Loops until a name passes validation or the user cancels; cancelling returns
                // null.
                if (saveFileDialogImage.ShowDialog() != DialogResult.OK)
                {
                    break;
                }
                else
                {
                    string tempPath = saveFileDialogImage.FileName;

                    // The chosen folder is saved even if validation then fails, so a reopened
                    // dialog starts there.
                    ApplicationSettings.WriteProfileValue("Config.Paths", "CopyStorePath", Path.GetDirectoryName(tempPath));

                    try
                    {
                        DataJobPanel.ValidateAndCleanImagePath(tempPath);
                        path = tempPath;
                        success = true;
                    }
                    catch (Exception)
                    {
                        // After a validation error the loop shows the dialog again.
                        Reporting.ReportError(Resources.IDS_ERROR_VALIDATE_IMAGEPATH_FAILED);
                    }
                }
            }
            while (!success);

            return path;
        }

        /// <summary>
        /// Gets the media type based on the medium in the selected source device.
        /// </summary>
        /// <returns>Best type from media type and capacity.</returns>
        private MediaItem GetMediaItemFromSelectedDevice()
        {
            MediaItem mediaItem = null;
            AvDevice device = GetSelectedSourceDevice();

            // Short-circuit order: the drive is opened only when it has a medium, and disc info is
            // read only when opening worked. The device is closed afterwards whether or not the
            // disc info was read.
            if (device != null && device.IsMediumInDrive && SafeOpenDevice(device))
            {
                DiscInfo discInfo = SafeGetDiscInfo(device);

                if (discInfo != null)
                {
                    // Picks the media item that best fits the disc's media type and capacity.
                    mediaItem = MediaItem.GetBestItem(discInfo.Media, discInfo.Capacity);
                }

                SafeCloseDevice(device);
            }

            return mediaItem;
        }

        /// <summary>
        /// Opens an AVDevice without throwing an exception.
        /// </summary>
        /// <param name="device">The opened device.</param>
        /// <returns>True, if the device is opened; otherwise false.</returns>
		public static bool SafeOpenDevice(AvDevice device)
		{
			// Only AvException is caught, logged as a warning and turned into false; other
			// exception types still propagate to the caller.
			bool deviceIsOpen = true;

			try
			{
				device.Open();
			}
			catch (AvException ex)
			{
				deviceIsOpen = false;
				Reporting.WriteLogMessage(LogType.Warning, LogLevel.Normal, MessageID.ErrorCopyBuilderOpenCloseDeviceFailed, ex);
			}

			return deviceIsOpen;
		}

        /// <summary>
        /// Gets the disc info of an AVDevice without throwing an exception.
        /// </summary>
        /// <param name="device">The device to be queried.</param>
        /// <returns>The disc info, or null if it could not be read.</returns>
        public static DiscInfo SafeGetDiscInfo(AvDevice device)
        {
            // Returns null on AvException, which GetMediaItemFromSelectedDevice treats the same as
            // an unreadable disc.
            DiscInfo discInfo = null;

            try
            {
                discInfo = device.DiscInfo;
            }
            catch (AvException)
            {
                Reporting.WriteLogMessage(LogType.Warning, LogLevel.Normal, MessageID.MessageUnlocalizedString, "Failed to get disc info.");
            }

            return discInfo;
        }

		/// <summary>
		/// Closes an AVDevice without throwing an exception.
		/// </summary>
		/// <param name="device">The closed device.</param>
		public static void SafeCloseDevice(AvDevice device)
		{
			try
			{
				// Close is called only on an open device. An AvException from closing is logged,
				// not thrown.
				if (device.IsOpen)
				{
					device.Close();
				}
			}
			catch (AvException ex)
			{
				Reporting.WriteLogMessage(LogType.Warning, LogLevel.Normal, MessageID.ErrorCopyBuilderCloseDeviceFailed, ex);
			}
		}
        #endregion

        #region Job-manipulation and misc

        /// <summary>
        /// Initializes the ComboBoxes for the reading speed.
        /// </summary>
        private void InitializeSpeedCombos()
        {
			// With the two designer items this selects index 1, which maps to speed 0.
			// LoadUISettingsFromRegistry replaces these selections right after.
			SelectLastItem(comboBoxData);
			SelectLastItem(comboBoxAudio);
        }

        /// <summary>
        /// Selects the internal last item in the given ComboBox.
        /// </summary>
        /// <param name="combobox">The ComboBox to be processed.</param>
        private static void SelectLastItem(ComboBox combobox)
        {
            // An empty combo box gets index -1, meaning no selection.
            combobox.SelectedIndex = combobox.Items.Count - 1;
        }

        /// <summary>
        /// Validates the job.
        /// </summary>
        /// <param name="job">The job to be validated.</param>
        /// <param name="device">The target device.</param>
        /// <returns>True, if the job may be recorded; otherwise false.</returns>
        private bool ValidateForm(Job job, Device device)
        {
            bool success = true;

            // If the print file check fails, the user may still continue by answering Yes; No
            // fails validation.
            if (success && !ViewHelpers.IsPrintfileValidAndSupported(job, device))
            {
                DialogResult result = MessageBox.Show(string.Format(Resources.IDS_QUESTION_INVALID_PRINTFILE,
                    Program.ProductName),
                    Program.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                success = (result == DialogResult.Yes);
            }
            if (success)
            {
                // Simulation is allowed only when the media type read from the source disc is CD_R
                // or Other. A job with simulation on and any other media type fails with an error.
                success = !job.EnableSimulation || (job.MediaType.Type == MediaTypes.CD_R ||
                          job.MediaType.Type == MediaTypes.Other);
                if (!success)
                {
                    Reporting.ReportError(Resources.TitleStartRecordingFailed, Resources.ErrorSimulationNotSupported);
                }
            }
            return success;
        }

        /// <summary>
        /// Resets the member job.
        /// </summary>
        private void ResetJob()
        {
            // Builds a new Copy job from registry defaults, which drops any settings previously
            // made through the job settings dialog.
            _job = new Job();
            _job.Type = JobType.Copy;
            ApplicationSettings.GetJobDefaultsFromRegistry(_job);
        }

        /// <summary>
        /// Resets the settings for the job
        /// </summary>
        public void ResetRecordingOptions()
        {
            // Public entry for other views. It resets only the member job and does not pass it to
            // the bottom panel.
            this.ResetJob();
        }

        /// <summary>
        /// Determines whether a medium is in the selected drive.
        /// </summary>
        /// <returns>True, if a medium is present, false otherwise.</returns>
        private bool SelectedDriveContainsDisc()
        {
            bool containsDisc = false;

            AvDevice device = GetSelectedSourceDevice();
            if (device != null)
            {
                // Stays false when no source device is selected.
                containsDisc = device.IsMediumInDrive;
            }

            return containsDisc;
        }

        /// <summary>
        /// Raises the RecordingStarted event.
        /// </summary>
        private void TriggerRecordingStartedEvent()
        {
            // Raised only when at least one handler is attached.
            if (RecordingStarted != null)
            {
                RecordingStarted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Enables/disables the copy and info buttons.
        /// </summary>
        private void UpdateButtons()
        {
            // The same disc check gates both the record button and the disc info button.
            if (!this.DesignMode)
            {
                bool containsDisc = SelectedDriveContainsDisc();

                panelBottom.EnableRecordButton(containsDisc);
                this.buttonInfo.Enabled = containsDisc;
            }
        }

        /// <summary>
        /// Updates the devices.
        /// </summary>
        public void UpdateDevices()
        {
            this.panelBottom.UpdateDeviceCombo();
        }

        /// <summary>
        /// Stores the speed and some other options on disk.
        /// </summary>
        private void StoreUISettingsToRegistry()
        {
            // Stored values are speeds (0 or 1), not combo indexes; LoadUISettingsFromRegistry
            // converts them back.
            ApplicationSettings.WriteProfileValue("Config.Settings", "ReadingSpeed.Data", GetDataReadSpeed());
            ApplicationSettings.WriteProfileValue("Config.Settings", "ReadingSpeed.Audio", GetAudioReadSpeed());
            ApplicationSettings.WriteProfileValue("Config.Settings", "CopyOptions.StopOnReadError", checkBoxStopOnError.Checked);
            ApplicationSettings.WriteProfileValue("Config.Settings", "CopyOptions.OpenTray", checkBoxExportWhenFinished.Checked);
        }

        /// <summary>
        /// Loads the speed and some other options from disk.
        /// </summary>
        private void LoadUISettingsFromRegistry()
        {
            // Stored speeds are turned back into indexes. Any value other than 0 selects index 0,
            // while 0 or a missing entry (default 0) selects index 1. For example, stored 1 gives
            // index 0, and GetDataReadSpeed then returns 1 again. The check boxes keep their
            // current state when no value is stored.
            comboBoxData.SelectedIndex = (ApplicationSettings.GetProfileInt("Config.Settings", "ReadingSpeed.Data", MAXIMUM_READ_SPEED) != MAXIMUM_READ_SPEED ? MAXIMUM_READ_SPEED : MINIMUM_READ_SPEED);
            comboBoxAudio.SelectedIndex = (ApplicationSettings.GetProfileInt("Config.Settings", "ReadingSpeed.Audio", MAXIMUM_READ_SPEED) != MAXIMUM_READ_SPEED ? MAXIMUM_READ_SPEED : MINIMUM_READ_SPEED);
            checkBoxStopOnError.Checked = ApplicationSettings.GetProfileBool("Config.Settings", "CopyOptions.StopOnReadError", checkBoxStopOnError.Checked);
            checkBoxExportWhenFinished.Checked = ApplicationSettings.GetProfileBool("Config.Settings", "CopyOptions.OpenTray", checkBoxExportWhenFinished.Checked);
        }

        #endregion

        #region ListItem class

        /// <summary>
        /// Represents one device.
        /// </summary>
        private class DeviceListItem : TagItem<AvDevice>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="DeviceListItem"/> class.
            /// </summary>
            public DeviceListItem(AvDevice device)
                : base(CreateLabel(device), device)
            {
            }

            /// <summary>
            /// Builds the display text of a device from vendor, product and drive letter.
            /// </summary>
            private static string CreateLabel(AvDevice device)
            {
                // The label joins the vendor and product IDs, and appends the drive letter in
                // parentheses when the letter is non-zero, so letter E adds " (E:)". A null device
                // yields an empty label.
                StringBuilder sb = new StringBuilder();

                if (device != null)
                {
                    sb.AppendFormat("{0} {1}", device.DeviceInfo.VendorID, device.DeviceInfo.ProductID);

                    if (device.DeviceInfo.Letter != 0)
                    {
                        sb.AppendFormat(" ({0}:)", device.DeviceInfo.Letter);
                    }
                }

                return sb.ToString();
            }

            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(base.ToString());

                // A busy marker is appended while the device is open. The displayed text therefore
                // follows the device's current state rather than being fixed when the item is
                // created.
                if (Tag.IsOpen)
                {
                    sb.Append(" -- busy");
                }

                return sb.ToString();
            }
        }

        #endregion
    }
}
