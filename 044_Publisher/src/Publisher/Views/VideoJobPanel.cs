/*
 * A WinForms panel for building video disc jobs (VCD, SVCD, DVD-Video, BD-Video) and sending them
 * to a recorder or saving them as an image file. The panel keeps one editable "current" job in
 * m_videoRecordingJob; comboBoxVolumes lists entries whose null Tag stands for that current job
 * and whose other Tags hold further jobs, and GetSelectedRecordingJob resolves the selection to a
 * job. Most handlers work on that selected job, change it through the disc type combo, media
 * panel, path or volume name, and then call UpdateUIFromJob to copy the job's state back into the
 * controls. Recording pulls the settings from the UI into the job, validates them, writes a stub
 * file and optionally asks for an image path, then calls Record and raises RecordingStarted on
 * success. Access to the volume list is wrapped in lock(comboBoxVolumes); the lock is re-entrant,
 * so handlers can call UpdateUIFromJob while they hold it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PoINT.AVSDK;
using PoINT.AVSDK.Base;
using PoINT.Common;
using PoINT.Core;
using PoINT.DORRODOR.Dialogs;
using PoINT.DORRODOR.Net;
using PoINT.DORRODOR.Tools;
using PoINT.Tools.Logging;
using Publisher.Controls;
using Publisher.Dialogs;
using Publisher.Properties;
using Publisher.Tools;
using ProgressBar = PoINT.Common.ProgressBar;
using Device = PoINT.DORRODOR.Net.Device;

namespace Publisher.Views
{
    /// <summary>
    /// User control whose instances own the current recording job and every job held in the volume
    /// combo, and dispose them in Dispose.
    /// </summary>
    public class VideoJobPanel : UserControl
    {
        /// <summary>
        /// Volume combo entry; a null Tag marks the entry for the current job in
        /// m_videoRecordingJob, and a non-null Tag holds another job that the entry owns.
        /// </summary>
        private class ListItem : TagItem<IVideoRecordingJob> 
        {
            /// <summary>
            /// Used for the current-volume entry, which carries no job.
            /// </summary>
            public ListItem(string message) : base(message)
            {
            }

            /// <summary>
            /// Used by AddJobToVolumeCombo for an entry that carries its own job.
            /// </summary>
            public ListItem(string message, IVideoRecordingJob tag) : base(message, tag)
            {
            }
        }

        private IContainer components;

        private Label labelTitle;
        private Label labelSubtitle;
        private Label labelSelectImage;

        private TextBox textBoxSelectImage;
        private Button buttonSelectImage;

        private Panel panelMain;
        private RecordingOptionsPanel panelBottom;

        private PictureBox pictureBox1;
        private Panel panelTitle;
        private PrintControl printSetupControl;

        private FolderBrowserDialog folderBrowserDialog1;

        /// <summary>
        /// The editable current job, created in InitRecordingJob and disposed in CleanUp; it may
        /// stay null if no medium was selected when it was created.
        /// </summary>
        private IVideoRecordingJob m_videoRecordingJob;
        /// <summary>
        /// Vertical distance in pixels between panelMain and panelVolumeGroup as laid out by the
        /// designer; panelMain is moved by this amount to hide or reveal the volume group.
        /// </summary>
        private readonly int m_panelOffset;
        /// <summary>
        /// Direction for timerAnimate_Tick: true moves panelMain up over the hidden volume group,
        /// false moves it back down.
        /// </summary>
        private bool m_bShrinkPanel;
        /// <summary>
        /// The last medium chosen for each disc family, restored when the user switches back to
        /// that disc type.
        /// </summary>
        private MediaItem m_lastDVDVMedium;
        private MediaItem m_lastVCDMedium;
        private MediaItem m_lastBDMedium;

        private Panel panelVolumeGroup;
        private Button buttonRemove;
        private Button buttonClearVolume;
        private Button buttonAddFiles;
        private Label labelVolumes;
        private Label label1;
        private Label label3;
        private Label label2;
        private Label label4;
        private Label labelUsedSpace;
        private Label labelMaxCapacity;
        private Label label5;
        /// <summary>
        /// Starts true because the designer layout shows the group; VideoJobPanel_Load hides it,
        /// and ShowVolumeSelection uses the flag to ignore repeated show or hide calls.
        /// </summary>
        private bool m_bVolumeGroupVisible = true;
        private Label label6;
        private Label label7;
        private ProgressBar progressBarUsedSpace;
        private SaveFileDialog saveFileDialogImage;
        private Timer timerAnimate;
        private ComboBox comboBoxDiscType;
        private ComboBox comboBoxVolumes;
        private TextBox textBoxVolumeName;
        private Panel panel1;
        private Label labelBDOptions;
        private CheckBox checkBoxBDStandardMedia;
        private ToolTip toolTip1;
        /// <summary>
        /// Set when the add-files dialog reports changes; a disc type change then asks before
        /// resetting the volume.
        /// </summary>
        private bool m_bContainsData;
        /// <summary>
        /// Raised after Record succeeds, so that other modules can react to a started job.
        /// </summary>
        public event EventHandler RecordingStarted;

        public VideoJobPanel()
        {
            InitializeComponent();
            // Measured after InitializeComponent, because the designer resources set the panel
            // positions. For example, panelMain at Y 60 and the volume group at Y 20 give an
            // offset of 40.
            m_panelOffset = panelMain.Location.Y - panelVolumeGroup.Location.Y;
            // The current-volume entry must exist before anything calls GetSelectedRecordingJob.
            InitVolumeCombo();
            MediaItem lastSelectedMedium = null;
            // The stored disc type index defaults to 2 when no profile value exists.
            int videoType = ApplicationSettings.GetProfileInt("Config.Views", "VideoType", 2);
            checkBoxBDStandardMedia.Checked = ApplicationSettings.GetProfileBool("Config.Views", "Video.StandardCompliant", checkBoxBDStandardMedia.Checked);
            // The combo has no selection after InitializeComponent, so the saved setting is
            // applied here.
            if (comboBoxDiscType.SelectedIndex == -1)
            {
                // Init control accoring last setting
                if (videoType >= 0 && videoType + 1 <= comboBoxDiscType.Items.Count)
                {
                    // The check keeps the index inside 0..Count-1. With four items, a stored 3 is
                    // used, while 4 or -1 fall back to VCD.
                    comboBoxDiscType.SelectedIndex = videoType;
                }
                else
                {
                    comboBoxDiscType.SelectedIndex = (int) VideoJobType.VCD;
                }
            }
            VideoJobType videoJobType = (VideoJobType)comboBoxDiscType.SelectedIndex;
            // Picks a default medium for the chosen disc family and records it as that family's
            // last medium, so a later switch back to the family restores it.
            switch (videoJobType)
            {
                case VideoJobType.VCD:
                case VideoJobType.SVCD:
                    lastSelectedMedium = MediaItem.GetItem(avMediaType.avMT_CdR, 359999U);
                    m_lastVCDMedium = lastSelectedMedium;
                    break;
                case VideoJobType.DVDVideo:
                    lastSelectedMedium = MediaItem.GetItem(avMediaType.avMT_DvdR, 2298496U);
                    m_lastDVDVMedium = lastSelectedMedium;
                    break;
                case VideoJobType.BDVideo:
                    lastSelectedMedium = MediaItem.GetItem(avMediaType.avMT_BdRam, 12219392U);
                    m_lastBDMedium = lastSelectedMedium;
                    break;
            }
            // VCD and SVCD are limited to CD media; the flag is set before the medium is selected.
            panelBottom.UseOnlyCDMedia = (videoJobType == VideoJobType.VCD || videoJobType == VideoJobType.SVCD);
            panelBottom.SelectMediaType(lastSelectedMedium);
        }

        /// <summary>
        /// Disposes the volume list jobs and the current job whatever the disposing flag is; only
        /// the designer container depends on the flag.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Dispose all recording jobs of the volume list
            DisposeRecorders();
            // Dispose the current recording job
            CleanUp();
            // Dispose any designer components
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Empties the volume combo and disposes each job it holds. Removing an item invalidates
        /// the foreach enumerator, so each pass removes only the first item, breaks out, and the
        /// while loop starts a new enumeration until the list is empty.
        /// </summary>
        public void DisposeRecorders()
        {
            lock (comboBoxVolumes)
            {
                while (comboBoxVolumes.Items.Count > 0)
                {
                    foreach (ListItem item in comboBoxVolumes.Items)
                    {
                        // The current-volume entry has no job to dispose; m_videoRecordingJob is
                        // released by CleanUp instead.
                        if (item.Tag == null)
                        {
                            // This is the default entry, skip this
                            comboBoxVolumes.Items.Remove(item);
                            break;
                        }
                        item.Tag.Dispose();
                        comboBoxVolumes.Items.Remove(item);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Safe to call twice, because the field is set to null after the first dispose.
        /// </summary>
        private void CleanUp()
        {
            if (m_videoRecordingJob != null) { m_videoRecordingJob.Dispose(); }
            m_videoRecordingJob = null;
        }


        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(VideoJobPanel));
            labelTitle = new Label();
            labelSubtitle = new Label();
            saveFileDialogImage = new SaveFileDialog();
            labelSelectImage = new Label();
            textBoxSelectImage = new TextBox();
            buttonSelectImage = new Button();
            panelMain = new Panel();
            labelBDOptions = new Label();
            checkBoxBDStandardMedia = new CheckBox();
            textBoxVolumeName = new TextBox();
            label7 = new Label();
            comboBoxDiscType = new ComboBox();
            label6 = new Label();
            labelUsedSpace = new Label();
            labelMaxCapacity = new Label();
            label5 = new Label();
            progressBarUsedSpace = new ProgressBar();
            label4 = new Label();
            label3 = new Label();
            label2 = new Label();
            buttonClearVolume = new Button();
            label1 = new Label();
            buttonAddFiles = new Button();
            printSetupControl = new PrintControl();
            pictureBox1 = new PictureBox();
            panelTitle = new Panel();
            folderBrowserDialog1 = new FolderBrowserDialog();
            panelVolumeGroup = new Panel();
            buttonRemove = new Button();
            labelVolumes = new Label();
            comboBoxVolumes = new ComboBox();
            timerAnimate = new Timer(components);
            panel1 = new Panel();
            toolTip1 = new ToolTip(components);
            panelBottom = new RecordingOptionsPanel();
            panelMain.SuspendLayout();
            ((ISupportInitialize)(pictureBox1)).BeginInit();
            panelTitle.SuspendLayout();
            panelVolumeGroup.SuspendLayout();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // labelTitle
            // 
            resources.ApplyResources(labelTitle, "labelTitle");
            labelTitle.AutoEllipsis = true;
            labelTitle.BackColor = Color.WhiteSmoke;
            labelTitle.Name = "labelTitle";
            // 
            // labelSubtitle
            // 
            resources.ApplyResources(labelSubtitle, "labelSubtitle");
            labelSubtitle.BackColor = Color.WhiteSmoke;
            labelSubtitle.Name = "labelSubtitle";
            // 
            // labelSelectImage
            // 
            resources.ApplyResources(labelSelectImage, "labelSelectImage");
            labelSelectImage.Name = "labelSelectImage";
            labelSelectImage.Paint += OnPaintTitle;
            // 
            // textBoxSelectImage
            // 
            resources.ApplyResources(textBoxSelectImage, "textBoxSelectImage");
            textBoxSelectImage.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            textBoxSelectImage.AutoCompleteSource = AutoCompleteSource.FileSystem;
            textBoxSelectImage.Name = "textBoxSelectImage";
            textBoxSelectImage.ReadOnly = true;
            textBoxSelectImage.TextChanged += textBoxSelectImage_TextChanged;
            // 
            // buttonSelectImage
            // 
            resources.ApplyResources(buttonSelectImage, "buttonSelectImage");
            buttonSelectImage.Name = "buttonSelectImage";
            buttonSelectImage.Click += buttonSelectImage_Click;
            // 
            // panelMain
            // 
            resources.ApplyResources(panelMain, "panelMain");
            panelMain.Controls.Add(labelBDOptions);
            panelMain.Controls.Add(checkBoxBDStandardMedia);
            panelMain.Controls.Add(textBoxVolumeName);
            panelMain.Controls.Add(label7);
            panelMain.Controls.Add(comboBoxDiscType);
            panelMain.Controls.Add(label6);
            panelMain.Controls.Add(labelUsedSpace);
            panelMain.Controls.Add(labelMaxCapacity);
            panelMain.Controls.Add(label5);
            panelMain.Controls.Add(progressBarUsedSpace);
            panelMain.Controls.Add(label4);
            panelMain.Controls.Add(label3);
            panelMain.Controls.Add(label2);
            panelMain.Controls.Add(buttonClearVolume);
            panelMain.Controls.Add(label1);
            panelMain.Controls.Add(buttonAddFiles);
            panelMain.Controls.Add(textBoxSelectImage);
            panelMain.Controls.Add(printSetupControl);
            panelMain.Controls.Add(buttonSelectImage);
            panelMain.Controls.Add(labelSelectImage);
            panelMain.Name = "panelMain";
            // 
            // labelBDOptions
            // 
            resources.ApplyResources(labelBDOptions, "labelBDOptions");
            labelBDOptions.Name = "labelBDOptions";
            // 
            // checkBoxBDStandardMedia
            // 
            resources.ApplyResources(checkBoxBDStandardMedia, "checkBoxBDStandardMedia");
            checkBoxBDStandardMedia.Checked = true;
            checkBoxBDStandardMedia.CheckState = CheckState.Checked;
            checkBoxBDStandardMedia.Name = "checkBoxBDStandardMedia";
            checkBoxBDStandardMedia.UseVisualStyleBackColor = true;
            checkBoxBDStandardMedia.CheckedChanged += checkBoxBDStandardMedia_CheckedChanged;
            // 
            // textBoxVolumeName
            // 
            resources.ApplyResources(textBoxVolumeName, "textBoxVolumeName");
            textBoxVolumeName.Name = "textBoxVolumeName";
            textBoxVolumeName.TextChanged += textBoxVolumeName_TextChanged;
            // 
            // label7
            // 
            resources.ApplyResources(label7, "label7");
            label7.Name = "label7";
            // 
            // comboBoxDiscType
            // 
            resources.ApplyResources(comboBoxDiscType, "comboBoxDiscType");
            comboBoxDiscType.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxDiscType.FormattingEnabled = true;
            comboBoxDiscType.Items.AddRange(new object[] {
            resources.GetString("comboBoxDiscType.Items"),
            resources.GetString("comboBoxDiscType.Items1"),
            resources.GetString("comboBoxDiscType.Items2"),
            resources.GetString("comboBoxDiscType.Items3")});
            comboBoxDiscType.Name = "comboBoxDiscType";
            comboBoxDiscType.SelectionChangeCommitted += comboBoxDiscType_SelectionChangeCommitted;
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";
            // 
            // labelUsedSpace
            // 
            resources.ApplyResources(labelUsedSpace, "labelUsedSpace");
            labelUsedSpace.Name = "labelUsedSpace";
            // 
            // labelMaxCapacity
            // 
            resources.ApplyResources(labelMaxCapacity, "labelMaxCapacity");
            labelMaxCapacity.Name = "labelMaxCapacity";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // progressBarUsedSpace
            // 
            resources.ApplyResources(progressBarUsedSpace, "progressBarUsedSpace");
            progressBarUsedSpace.Name = "progressBarUsedSpace";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            label4.Paint += OnPaintTitle;
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // buttonClearVolume
            // 
            resources.ApplyResources(buttonClearVolume, "buttonClearVolume");
            buttonClearVolume.Name = "buttonClearVolume";
            buttonClearVolume.UseVisualStyleBackColor = true;
            buttonClearVolume.Click += buttonClearVolume_Click;
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            label1.Paint += OnPaintTitle;
            // 
            // buttonAddFiles
            // 
            resources.ApplyResources(buttonAddFiles, "buttonAddFiles");
            buttonAddFiles.Name = "buttonAddFiles";
            buttonAddFiles.UseVisualStyleBackColor = true;
            buttonAddFiles.Click += buttonAddFiles_Click;
            // 
            // printSetupControl
            // 
            resources.ApplyResources(printSetupControl, "printSetupControl");
            printSetupControl.BackColor = Color.White;
            printSetupControl.HidePrintBefore = false;
            printSetupControl.Name = "printSetupControl";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(pictureBox1, "pictureBox1");
            pictureBox1.BackColor = Color.WhiteSmoke;
            pictureBox1.Image = Resources.JobVideo;
            pictureBox1.Name = "pictureBox1";
            pictureBox1.TabStop = false;
            // 
            // panelTitle
            // 
            panelTitle.BackColor = Color.WhiteSmoke;
            panelTitle.Controls.Add(labelSubtitle);
            panelTitle.Controls.Add(labelTitle);
            panelTitle.Controls.Add(pictureBox1);
            resources.ApplyResources(panelTitle, "panelTitle");
            panelTitle.Name = "panelTitle";
            // 
            // panelVolumeGroup
            // 
            resources.ApplyResources(panelVolumeGroup, "panelVolumeGroup");
            panelVolumeGroup.Controls.Add(buttonRemove);
            panelVolumeGroup.Controls.Add(labelVolumes);
            panelVolumeGroup.Controls.Add(comboBoxVolumes);
            panelVolumeGroup.Name = "panelVolumeGroup";
            // 
            // buttonRemove
            // 
            resources.ApplyResources(buttonRemove, "buttonRemove");
            buttonRemove.Name = "buttonRemove";
            buttonRemove.Click += buttonRemove_Click;
            // 
            // labelVolumes
            // 
            resources.ApplyResources(labelVolumes, "labelVolumes");
            labelVolumes.Name = "labelVolumes";
            // 
            // comboBoxVolumes
            // 
            resources.ApplyResources(comboBoxVolumes, "comboBoxVolumes");
            comboBoxVolumes.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxVolumes.Name = "comboBoxVolumes";
            comboBoxVolumes.SelectionChangeCommitted += comboBoxVolumes_SelectionChangeCommitted;
            // 
            // timerAnimate
            // 
            timerAnimate.Interval = 20;
            timerAnimate.Tick += timerAnimate_Tick;
            // 
            // panel1
            // 
            resources.ApplyResources(panel1, "panel1");
            panel1.BackColor = Color.White;
            panel1.Controls.Add(panelVolumeGroup);
            panel1.Controls.Add(panelMain);
            panel1.Name = "panel1";
            // 
            // toolTip1
            // 
            toolTip1.IsBalloon = true;
            toolTip1.ToolTipIcon = ToolTipIcon.Warning;
            // 
            // panelBottom
            // 
            resources.ApplyResources(panelBottom, "panelBottom");
            panelBottom.Cursor = Cursors.Default;
            panelBottom.HideAdvancedOptions = false;
            panelBottom.HideMediaTypeSelection = false;
            panelBottom.HideNumberOfCopiesSelection = false;
            panelBottom.Name = "panelBottom";
            panelBottom.ShowImageRecorder = true;
            panelBottom.ShowLoadBalancingUnits = true;
            panelBottom.UseOnlyCDMedia = false;
            panelBottom.BeforeDeviceChanged += panelBottom_BeforeDeviceChanged;
            panelBottom.DeviceChanged += panelBottom_DeviceChanged;
            panelBottom.BeforeRecordButtonEnabled += panelBottom_RecordButtonEnabled;
            panelBottom.LinkJobSettingsClicked += panelBottom_LinkJobSettingsClicked;
            panelBottom.RecordClicked += panelBottom_RecordClicked;
            panelBottom.MediaTypeChanged += panelBottom_MediaTypeChanged;
            // 
            // VideoJobPanel
            // 
            BackColor = Color.White;
            // 
            // VideoJobPanel
            // 
            Controls.Add(panel1);
            Controls.Add(panelTitle);
            Controls.Add(panelBottom);
            Name = "VideoJobPanel";
            resources.ApplyResources(this, "$this");
            Load += VideoJobPanel_Load;
            panelMain.ResumeLayout(false);
            panelMain.PerformLayout();
            ((ISupportInitialize)(pictureBox1)).EndInit();
            panelTitle.ResumeLayout(false);
            panelTitle.PerformLayout();
            panelVolumeGroup.ResumeLayout(false);
            panel1.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        #region Control event handlers

        /// <summary>
        /// Creates the current job only at run time, so the designer never builds a recording job,
        /// then shows its state and starts with the volume group hidden and no animation.
        /// </summary>
        private void VideoJobPanel_Load(object sender, EventArgs e)
        {
            if (!DesignMode) { InitRecordingJob(); }
            UpdateUIFromJob();

            // The last video folder is restored only when not running on Mono.
            if(!StaticTools.IsMono())
            {
                string path = ApplicationSettings.GetProfileString("Config.Paths", "VideoPath", string.Empty);
                folderBrowserDialog1.SelectedPath = path;
            }
            ShowVolumeSelection(false, false);
        }

        /// <summary>
        /// Sets the source folder of the current job. The folder is written to the profile before
        /// the job accepts it, so a rejected folder is still remembered as the start folder for the
        /// next dialog.
        /// </summary>
        private void buttonSelectImage_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                using (new HourGlass(this))
                {
                    ApplicationSettings.WriteProfileValue("Config.Paths", "VideoPath", folderBrowserDialog1.SelectedPath);
                    try
                    {
                        // Assigning the path may throw AvException or IOException; the text box
                        // and buttons change only if it succeeds.
                        m_videoRecordingJob.Path = folderBrowserDialog1.SelectedPath;
                        textBoxSelectImage.Text = folderBrowserDialog1.SelectedPath;
                        UpdateVolumeUsage(m_videoRecordingJob);

                        // Update State of Buttons since we have now a path set
                        buttonSelectImage.Enabled = false; // We have now a path
                        // A non-empty path also enables the record button through
                        // textBoxSelectImage_TextChanged.
                        comboBoxDiscType.Enabled = false; // As soon we have a path set, we must not change the MediumType anymore
                    }
                    catch (AvException exception)
                    {
                        Reporting.ReportError(string.Format("{0} {1}", Resources.ErrorAddVideoDataFailed, Reporting.MapAvErrorCodeToMessage(exception.ErrorCode)));
                    }
                    catch (IOException exception)
                    {
                        Reporting.ReportError(string.Format("{0} {1}", Resources.ErrorAddVideoDataFailed, Reporting.MapExceptionToMessage(exception)));
                    }
                }
            }
        }

        /// <summary>
        /// Applies the BD standard-compliance choice to the selected job; the choice is saved to
        /// the profile only when a job exists.
        /// </summary>
        private void checkBoxBDStandardMedia_CheckedChanged(object sender, EventArgs e)
        {
            IVideoRecordingJob recJob = GetSelectedRecordingJob();
            if (recJob != null)
            {
                recJob.CreateStanardCompliantBDVideoMedia(checkBoxBDStandardMedia.Checked);
                // Save User Profile
                ApplicationSettings.WriteProfileValue("Config.Views", "Video.StandardCompliant", checkBoxBDStandardMedia.Checked);
            }
        }

        /// <summary>
        /// Draws a line across a title label. The exact type check skips classes derived from
        /// Label.
        /// </summary>
        private void OnPaintTitle(object sender, PaintEventArgs e)
        {
            if (sender != null
                && sender.GetType() == typeof(Label))
            {
                Label label = (Label)sender;
                StaticTools.DrawLine(e.Graphics, label.ClientRectangle);
            }
        }

        /// <summary>
        /// Asks whether to continue when the new device does not support the media type; answering
        /// No cancels the device change.
        /// </summary>
        private void panelBottom_BeforeDeviceChanged(object sneder, Publisher.Controls.CancelEventArgs args)
        {
            DialogResult result = MessageBox.Show(Resources.IDS_QUESTION_MEDIATYPE_NOTSUPPORTED_BY_DEVICE, Program.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
            args.Cancel = (result == DialogResult.No);
        }

        /// <summary>
        /// Records the selected job. A local save (image recorder selected) needs a stub file and
        /// an image path; a device job needs a stub file and, if the user asks for a stored copy,
        /// also an image path. Files made for a failed attempt are removed again.
        /// </summary>
        private void panelBottom_RecordClicked(object sender, EventArgs args)
        {
            IVideoRecordingJob recJob = GetSelectedRecordingJob();
            if (recJob == null) { return; }

            bool b = true;
            string stubPath = null;
            string imagePath = null;

            // When saving locally, productionUnit stays null, and Record and the log message below
            // rely on that to tell the two cases apart.
            bool bDoLocalSave = panelBottom.IsImageRecorderSelected;
            IProductionUnit productionUnit = null;
            if (!bDoLocalSave)
            {
                productionUnit = panelBottom.GetSelectedProductionUnit();
            }

            // Settings must be pulled from the UI before validation, because ValidateForm reads
            // recordingJob.Job.
            GetDataFromUI(recJob);

            b = ValidateForm(recJob, panelBottom.SelectedDevice);

            if (b)
            {
                if (bDoLocalSave)
                {
                    stubPath = GenerateStubFileAndGetPath(recJob);
                    imagePath = GetImagePath(recJob);
                    // Only the image path is checked here; the stub path from the line above may
                    // be null.
                    b = !string.IsNullOrEmpty(imagePath);
                }
                else
                {
                    DialogResult result = MessageBox.Show(Resources.IDS_QUESTION_STORE_COPY, Program.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    // Yes asks for an image path for a stored copy, No records without a copy, and
                    // Cancel or any other result aborts.
                    switch (result)
                    {
                        case DialogResult.Yes:
                            imagePath = GetImagePath(recJob);
                            b = !string.IsNullOrEmpty(imagePath);
                            break;
                        case DialogResult.No:
                            b = true;
                            break;
                        case DialogResult.Cancel:
                            b = false;
                            break;
                        default:
                            b = false;
                            break;
                    }
                    if (b)
                    {
                        stubPath = GenerateStubFileAndGetPath(recJob);
                        b = !string.IsNullOrEmpty(stubPath);
                    }
                }
            }

            if (b)
            {
                bool createRecordingJob = false;
                try
                {
                    // Either path may be null: imagePath when no copy was requested, stubPath when
                    // a local save could not write the stub.
                    recJob.Record(productionUnit, stubPath, imagePath);
                    if (productionUnit != null)
                    {
                        Reporting.WriteLogMessage(LogType.Info, LogLevel.Normal, MessageID.MessageCreateVideoRecordingJob, productionUnit.IsLoadBalancingUnit ? productionUnit.ServerName : productionUnit.Device.FullName);
                    }
                    else
                    {
                        Reporting.WriteLogMessage(LogType.Info, LogLevel.Normal, MessageID.MessageCreateVideoImage, imagePath);
                    }
                }
                catch (PublisherException ex)
                {
                    Reporting.ReportError(Resources.ErrorAddJob, string.Format("{0} {1}", Resources.ErrorAddJobDetail, Reporting.MapPublisherErrorToMessage(ex.ErrorCode)));
                    b = false;
                }
                catch (Exception ex)
                {
                    Reporting.ReportError(Resources.ErrorAddJob, "{0}", ex.Message);
                    b = false;
                }
                // Removes the stub and image files of a failed attempt; SafeRemoveFile receives
                // whichever paths were set, null included.
                if (!b)
                {
                    StaticTools.SafeRemoveFile(stubPath);
                    StaticTools.SafeRemoveFile(imagePath);
                }
                if (createRecordingJob)
                {
                    AddJobToVolumeCombo(m_videoRecordingJob);
                    InitRecordingJob();
                }
                else
                {
                    // Refreshes the controls from the job after the attempt, whether it failed or
                    // succeeded.
                    UpdateUIFromJob();
                }
                if (b)
                {
                    // Notify registered Modules for started recording jobs
                    TriggerRecordingStartedEvent();
                }
            }
        }

        /// <summary>
        /// Returns false for a null job. Otherwise it checks in order: an oversized volume
        /// (rejected unless oversizing is allowed and the user agrees), a passed defect-management
        /// limit (user may go on), an invalid or unsupported print file (user may go on), and
        /// simulation, which is allowed only on CD-R, DVD-R and DVD-RW media.
        /// </summary>
        private static bool ValidateForm(IVideoRecordingJob recordingJob, Device device)
        {
            bool bValid = true;
            if (recordingJob == null)
            {
                bValid = false;
            }
            if (bValid)
            {
                // A full volume and the defect-management limit are exclusive checks; an oversized
                // volume is never asked about the defect limit.
                if (IsRecordingJobFull(recordingJob))
                {
                    if (!StaticTools.IsOversizingAllowed())
                    {
                        Reporting.ReportWarning(Resources.IDS_WARNING_VOLUME_TOO_LARGE);
                        bValid = false;
                    }
                    else
                    {
                        DialogResult result = MessageBox.Show(Resources.IDS_QUESTION_VOLUME_TOO_LARGE, Program.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                        bValid = (result == DialogResult.Yes);
                    }

                }
                else if (IsDefectManagementLimitReached(recordingJob))
                {
                    DialogResult result = MessageBox.Show(Resources.IDS_QUESTION_IGNORE_DEFECTMANAGEMENT_LIMIT, Program.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    bValid = (result == DialogResult.Yes);
                }
            }
            // The bValid test comes first, so recordingJob.Job is not read for a null job.
            if (bValid && !ViewHelpers.IsPrintfileValidAndSupported(recordingJob.Job, device))
            {
                DialogResult result = MessageBox.Show(string.Format(Resources.IDS_QUESTION_INVALID_PRINTFILE, Program.ProductName), Program.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                bValid = (result == DialogResult.Yes);
            }
            if (bValid)
            {
                bValid = (!recordingJob.Job.EnableSimulation || 
                    recordingJob.MediaType == avMediaType.avMT_CdR || 
                    recordingJob.MediaType == avMediaType.avMT_DvdR ||
                    recordingJob.MediaType == avMediaType.avMT_DvdRW);
                if (!bValid)
                {
                    Reporting.ReportError(Resources.TitleStartRecordingFailed, Resources.ErrorSimulationNotSupported);
                }
            }
            return bValid;
        }

        /// <summary>
        /// The record button is allowed only once a source path is shown.
        /// </summary>
        private void panelBottom_RecordButtonEnabled(object sender, RecordButtonStatusEventArgs args)
        {
            bool bEnable = (textBoxSelectImage.Text.Length > 0);

            args.Enable = bEnable;
        }

        /// <summary>
        /// Applies the medium chosen for the new device to the selected job, then gives the print
        /// setup the license and device of the selected production unit, or nulls when there is
        /// none.
        /// </summary>
        private void panelBottom_DeviceChanged(object sender, EventArgs e)
        {
            lock (comboBoxVolumes)
            {
                IVideoRecordingJob recJob = GetSelectedRecordingJob();
                if (recJob != null)
                {
                    MediaItem medium = panelBottom.SelectedMediaItem;
                    recJob.ChangeMediaType((avMediaType)medium, medium.CapacityInBlocks);
                }
            }
            LicenseInfo licenseInfo = null;
            Device device = null;
            IProductionUnit prodUnit = panelBottom.GetSelectedProductionUnit();
            if (prodUnit != null)
            {
                licenseInfo = prodUnit.LicenseInfo;
                device = prodUnit.Device;
            }
            printSetupControl.SetLicenseInfo(licenseInfo, device);
        }

        /// <summary>
        /// Opens the recording options for the selected job's settings; nothing happens without a
        /// job.
        /// </summary>
        private void panelBottom_LinkJobSettingsClicked(object sender, EventArgs e)
        {
            IVideoRecordingJob recJob = GetSelectedRecordingJob();
            if (recJob != null)
            {
                RecordingOptionsDialog.ShowDialog(recJob.Job, panelBottom.GetSelectedProductionUnit(), panelBottom.SelectedMediaItem);
            }
        }

        /// <summary>
        /// Applies the new medium to the selected job and stores it as the last medium of the
        /// current disc family, so comboBoxDiscType_SelectionChangeCommitted can restore it on a
        /// later switch.
        /// </summary>
        private void panelBottom_MediaTypeChanged(object sender, EventArgs e)
        {
            //Find Recording Job
            //Init Volume
            lock (comboBoxVolumes)
            {
                IVideoRecordingJob recJob = GetSelectedRecordingJob();
                MediaItem selectedMediaItem = panelBottom.SelectedMediaItem;
                if (recJob != null)
                {
                    recJob.ChangeMediaType((avMediaType)selectedMediaItem, selectedMediaItem.CapacityInBlocks);
                }

                VideoJobType videoJobType = (VideoJobType)comboBoxDiscType.SelectedIndex;
                switch (videoJobType)
                {
                    case VideoJobType.VCD:
                    case VideoJobType.SVCD:
                        m_lastVCDMedium = selectedMediaItem;
                        break;
                    case VideoJobType.DVDVideo:
                        m_lastDVDVMedium = selectedMediaItem;
                        break;
                    case VideoJobType.BDVideo:
                        m_lastBDMedium = selectedMediaItem;
                        break;
                }
                // Update Volume Usage According selected Media Type
                UpdateUIFromJob();
            }
        }

        /// <summary>
        /// Keeps the record button in step with the path box; panelBottom_RecordButtonEnabled
        /// applies the same rule.
        /// </summary>
        private void textBoxSelectImage_TextChanged(object sender, EventArgs e)
        {
            panelBottom.EnableRecordButton((textBoxSelectImage.Text.Length > 0));
        }

        /// <summary>
        /// Both branches refresh the same way, because GetSelectedRecordingJob already maps the
        /// current-volume entry to m_videoRecordingJob.
        /// </summary>
        private void comboBoxVolumes_SelectionChangeCommitted(object sender, EventArgs e)
        {
            lock (comboBoxVolumes)
            {
                ListItem item = (ListItem)comboBoxVolumes.SelectedItem;
                if (item.Tag == null)
                {
                    // Current Volume Selected
                    UpdateUIFromJob();
                }
                else
                {
                    // Retrieve Volume Info
                    UpdateUIFromJob();
                }
            }
        }

        /// <summary>
        /// Lets the user edit the files of the selected volume, either the current job's volume or
        /// one held by a list entry. Returning inside the lock statement still releases the lock.
        /// </summary>
        private void buttonAddFiles_Click(object sender, EventArgs e)
        {

            lock (comboBoxVolumes)
            {
                DVDAddFilesDialog dialog = new DVDAddFilesDialog();
                ListItem item = (ListItem)comboBoxVolumes.SelectedItem;
                if (item == null) { return;}
                if (item.Tag == null)
                {
                    dialog.Volume = m_videoRecordingJob.Volume;
                }
                else
                {
                    dialog.Volume = item.Tag.Volume;
                }
                dialog.ShowDialog();

                // The flag is combined rather than overwritten, so a dialog closed without changes
                // keeps a previous "contains data" state.
                m_bContainsData |= dialog.DataChanged;
              
                UpdateUIFromJob();
            }
        }

        /// <summary>
        /// Resets the current job's volume to an empty one of the selected disc type after
        /// confirmation; entries that hold their own job are left unchanged.
        /// </summary>
        private void buttonClearVolume_Click(object sender, EventArgs e)
        {
            lock (comboBoxVolumes)
            {
                ListItem item = (ListItem)comboBoxVolumes.SelectedItem;
                if (item == null) { return; }
                if (item.Tag != null)
                {
                    // Only allowed for current Volume
                    return;
                }

                DialogResult result = MessageBox.Show(Resources.IDS_QUESTION_RESET_DVDVIDEO, Program.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result != DialogResult.Yes)
                {
                    return;
                }

                // Reset Current Volume
                m_videoRecordingJob.ReinitVolume((VideoJobType)comboBoxDiscType.SelectedIndex);
                m_bContainsData = false;
                UpdateUIFromJob();
            }
        }

        /// <summary>
        /// Only entries carrying a job can be removed; the current-volume entry has a null Tag and
        /// always stays.
        /// </summary>
        private void buttonRemove_Click(object sender, EventArgs e)
        {
            lock (comboBoxVolumes)
            {
                ListItem item = (ListItem)comboBoxVolumes.SelectedItem;
                if (item != null && item.Tag != null)
                {
                    RemoveJobFromVolumeCombo(item.Tag);
                }
            }
        }

        /// <summary>
        /// Runs every 20 ms and moves panelMain one pixel per tick, changing its height by the same
        /// amount so its bottom edge stays put. With an offset of 40 a full slide takes 40 ticks,
        /// about 0.8 s. When revealing, the volume group becomes visible only once the slide has
        /// finished.
        /// </summary>
        private void timerAnimate_Tick(object sender, EventArgs e)
        {
            bool bStop = false;
            if (m_bShrinkPanel)
            {
                if (panelMain.Location.Y > panelVolumeGroup.Location.Y)
                {
                    Point p = panelMain.Location;
                    p.Y -= 1;
                    panelMain.Location = p;
                    panelMain.Height += 1;
                }
                else
                {
                    bStop = true;
                }
            }
            else
            {
                if (panelMain.Location.Y < panelVolumeGroup.Location.Y + m_panelOffset)
                {
                    Point p = panelMain.Location;
                    p.Y += 1;
                    panelMain.Location = p;
                    panelMain.Height -= 1;
                }
                else
                {
                    bStop = true;
                    panelVolumeGroup.Visible = true;
                }
            }
            if (bStop)
            {
                timerAnimate.Stop();
            }
        }

        /// <summary>
        /// Setting SelectedIndex in code does not raise SelectionChangeCommitted, so restoring the
        /// old type below does not re-enter this handler.
        /// </summary>
        private void comboBoxDiscType_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // A volume that already holds data is reset only after confirmation; declining sets
            // the combo back to the job's type.
            if (comboBoxDiscType.SelectedIndex == -1) { return; }

            IVideoRecordingJob recJob = GetSelectedRecordingJob();
            if (recJob == null)
            {
                return;
            }

            // Reset Current Job
            if (m_bContainsData)
            {
                DialogResult result = MessageBox.Show(Resources.IDS_QUESTION_VIDEOJOB_RESET_VOLUME, Program.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result != DialogResult.Yes)
                {
                    comboBoxDiscType.SelectedIndex = (int)recJob.VideoType;
                    return;
                }
            }

            using (new HourGlass(this))
            {
                VideoJobType videoJobType = (VideoJobType)comboBoxDiscType.SelectedIndex;
                switch (videoJobType)
                {
                    case VideoJobType.VCD:
                    case VideoJobType.SVCD:
                        {
                            // A device without CD recorders cannot write VCD or SVCD; the user can
                            // switch the device selection or keep the old disc type.
                            Device device = panelBottom.SelectedDevice;
                            if(device != null && device.NumCDRecorders == 0)
                            {
                                DialogResult result = MessageBox.Show(Resources.IDS_QUESTION_VIDEOJOB_CHANGE_DEVICE, Program.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                                if(result == DialogResult.Yes)
                                {
                                    // Let's change the Device to All
                                    panelBottom.SelectDeviceFromAdapter(null);
                                }
                                else
                                {
                                    // Change back discType
                                    comboBoxDiscType.SelectedIndex = (int)recJob.VideoType ;
                                    return;
                                }
                            }
                            panelBottom.UseOnlyCDMedia = true;
                            // The medium last used with this disc family is selected again; the
                            // media type change handler then updates the job.
                            panelBottom.SelectMediaType(m_lastVCDMedium);
                            buttonAddFiles.Enabled = false;
                            labelBDOptions.Visible = false;
                            checkBoxBDStandardMedia.Visible = false;
                        }
                        break;
                    case VideoJobType.DVDVideo:
                        panelBottom.UseOnlyCDMedia = false;
                        buttonAddFiles.Enabled = true;
                        panelBottom.SelectMediaType(m_lastDVDVMedium);
                        labelBDOptions.Visible = false;
                        checkBoxBDStandardMedia.Visible = false;
                        break;
                    case VideoJobType.BDVideo:
                        panelBottom.UseOnlyCDMedia = false;
                        buttonAddFiles.Enabled = true;
                        panelBottom.SelectMediaType(m_lastBDMedium);
                        labelBDOptions.Visible = true;
                        checkBoxBDStandardMedia.Visible = true;
                        break;
                }
                // Reset Volume, Store Name Before ReInit
                string volumeName = recJob.VolumeName;
                // ReinitVolume clears the name, so it is read first and assigned again when it was
                // non-empty.
                recJob.ReinitVolume(videoJobType);
                m_bContainsData = false;
                // Restore Volume Name
                if (volumeName != null && volumeName.Length > 0)
                {
                    recJob.VolumeName = volumeName;
                }
                // Update Rec Mode
                MediaItem selectedMediaItem = panelBottom.SelectedMediaItem;
                // The job gets the medium of the new family after the reset, so capacity and usage
                // match the media panel.
                if (selectedMediaItem != null) { recJob.ChangeMediaType((avMediaType)selectedMediaItem, selectedMediaItem.CapacityInBlocks); }
                // Override Mode For BDVideo
                if (videoJobType == VideoJobType.BDVideo)
                {
                    // The BD compliance choice is applied after the reset and media change so that
                    // they do not replace it.
                    recJob.CreateStanardCompliantBDVideoMedia(checkBoxBDStandardMedia.Checked);
                }
                // Update Usage
                UpdateUIFromJob();
            }
        }

        /// <summary>
        /// Writes each edit of the name box into the selected job. When the job rejects the name,
        /// the box is set back to the job's name; that raises this handler again with a name the
        /// job already holds.
        /// </summary>
        private void textBoxVolumeName_TextChanged(object sender, EventArgs e)
        {
            lock (comboBoxVolumes)
            {
                IVideoRecordingJob recJob = GetSelectedRecordingJob();
                if (recJob == null || recJob.VolumeName == null)
                {
                    Reporting.ReportError(Resources.IDS_ERROR_INVALID_VIDEOVOLUME_SELECTION);
                }
                else
                {
                    try
                    {
                        recJob.VolumeName = textBoxVolumeName.Text;
                    }
                    catch (AvException ex)
                    {
                        // A bad name gets a balloon tooltip for 5000 ms beside the box instead of
                        // an error dialog.
                        if (ex.ErrorCode == avErr.AVE_BAD_PARM)
                        {
                            // Don't show error if invalid Volume Name
                            toolTip1.ToolTipTitle = Application.ProductName;
                            toolTip1.Show(Resources.IDS_WARNING_INVALID_VOLUME_NAME, textBoxVolumeName);
                            const int TimeMilliSeconds = 5000;
                            toolTip1.Show(Resources.IDS_WARNING_INVALID_VOLUME_NAME, textBoxVolumeName, TimeMilliSeconds);                                                    
                        }
                        else
                        {
                            Reporting.ReportError(string.Format("{0} {1}", Resources.ErrorSetVolumeNameFailed,Reporting.MapAvErrorCodeToMessage(ex.ErrorCode)));
                        }
                        textBoxVolumeName.Text = recJob.VolumeName;
                    }
                }
            }
        }

        #endregion 
        
        /// <summary>
        /// Empties the volume combo with the same remove-first-and-restart loop as
        /// DisposeRecorders, but without disposing the removed jobs.
        /// </summary>
        public void DisposeRecordingJobs()
        {
            lock (comboBoxVolumes)
            {
                while (comboBoxVolumes.Items.Count > 0)
                {
                    foreach (ListItem listItem in comboBoxVolumes.Items)
                    {
                        if (listItem.Tag == null)
                        {
                            // This is the current Volume, skip this
                            comboBoxVolumes.Items.Remove(listItem);
                            break;
                        }
                        comboBoxVolumes.Items.Remove(listItem);
                        break;
                    }
                }
            }
        } 

        /// <summary>
        /// Looks up the medium for the job's media type and capacity. Only media that support
        /// defect management have a limit, which is passed when used space is above
        /// DefectCapacityInBlocks. A failed lookup is logged and counts as not reached.
        /// </summary>
        private static bool IsDefectManagementLimitReached(IVideoRecordingJob recordingJob)
        {
            bool bLimit = false;
            if (recordingJob != null)
            {
                try
                {
                    MediaItem item = MediaItem.GetItem(recordingJob.MediaType, recordingJob.Capacity);
                    if (item != null && item.SupportsDefectManagement)
                    {
                        bLimit = recordingJob.UsedSpace > item.DefectCapacityInBlocks;
                    }
                }
                catch (AvException exception)
                {
                    Reporting.WriteLogMessage(LogType.Error, LogLevel.Normal, MessageID.ErrorGetFreeSpaceFailed, exception);
                }
            }
            return bLimit;
        }

        /// <summary>
        /// Returns the full state of the job selected in the volume combo; with no selection
        /// IsRecordingJobFull receives null and the result is false.
        /// </summary>
        private bool IsSelectedVolumeFull()
        {
            bool bFull = true;
            lock (comboBoxVolumes)
            {
                // Get Job
                bFull = IsRecordingJobFull(GetSelectedRecordingJob());
            }
            return bFull;
        }

        /// <summary>
        /// Full means strictly above capacity: with a capacity of 1000 blocks, 1000 used blocks
        /// still fit and 1001 do not. A null job or an AvException gives false.
        /// </summary>
        private static bool IsRecordingJobFull(IVideoRecordingJob recordingJob)
        {
            bool bIsOver = false;
            if (recordingJob != null)
            {
                try
                {
                    bIsOver = recordingJob.UsedSpace > recordingJob.Capacity;
                }
                catch (AvException exception)
                {
                    Reporting.WriteLogMessage(LogType.Error, LogLevel.Normal, MessageID.ErrorGetFreeSpaceFailed, exception);
                }
            }
            return bIsOver;
        }


        /// <summary>
        /// Shows or hides the volume group and moves panelMain by m_panelOffset, either at once or
        /// through timerAnimate. The group is hidden right away, but shown only at the end of the
        /// animation; m_bVolumeGroupVisible is updated at once in both cases, so repeated calls are
        /// ignored.
        /// </summary>
        private void ShowVolumeSelection(bool bShow, bool bAnimate)
        {
            Point p = panelMain.Location;
            if (bShow)
            {
                if (m_bVolumeGroupVisible) { return; }
                if (bAnimate)
                {
                    m_bShrinkPanel = false;
                    timerAnimate.Start();
                }
                else
                {
                    p.Y += m_panelOffset;
                    panelMain.Location = p;
                    panelMain.Height -= m_panelOffset;
                    panelVolumeGroup.Visible = true;
                }
                m_bVolumeGroupVisible = true;
            }
            else
            {
                if (!m_bVolumeGroupVisible) return;

                // Hide Volume Selection
                panelVolumeGroup.Visible = false;
                m_bVolumeGroupVisible = false;
                if (bAnimate)
                {
                    m_bShrinkPanel = true;
                    timerAnimate.Start();
                }
                else
                {
                    p.Y -= m_panelOffset;
                    panelMain.Location = p;
                    panelMain.Height += m_panelOffset;
                }
            }
        }

        /// <summary>
        /// Leaves exactly one entry, the current volume with a null Tag, and selects it.
        /// </summary>
        private void InitVolumeCombo()
        {
            lock (comboBoxVolumes)
            {
                comboBoxVolumes.Items.Clear();
                int index = comboBoxVolumes.Items.Add(new ListItem(Resources.IDS_CURRENT_VOLUME_NAME));
                if (index > -1)
                {
                    comboBoxVolumes.SelectedIndex = index;
                }
            }
        }

        /// <summary>
        /// Adds a job as a new entry named after its volume name, or after a formatted timestamp
        /// when the name is empty, selects it, and reveals the volume group once the list holds
        /// more than the current-volume entry.
        /// </summary>
        private void AddJobToVolumeCombo(IVideoRecordingJob recordingJob)
        {
            if(recordingJob == null) 
            { 
                throw new ArgumentNullException("recordingJob"); 
            }

            lock (comboBoxVolumes)
            {
                string name = string.Format(Resources.IDS_VIDEO_LIST_ENTRY, DateTime.Now);
                if (recordingJob.VolumeName != null && recordingJob.VolumeName.Length > 0)
                {
                    name = recordingJob.VolumeName;
                }
                int index = comboBoxVolumes.Items.Add(new ListItem(name, recordingJob));
                if (index > -1)
                {
                    comboBoxVolumes.SelectedIndex = index;
                }
                // Ensure that the TrayCombo is visible, after first item is added
                if (comboBoxVolumes.Items.Count > 1)
                {
                    ShowVolumeSelection(true, true);
                }
            }
        }

        /// <summary>
        /// Removes the entry holding the given job and selects the entry before it. For example,
        /// removing index 2 selects index 1. If no entry matches, index stays 0 and the current
        /// volume is selected. The group is hidden again when only the current-volume entry is
        /// left.
        /// </summary>
        private void RemoveJobFromVolumeCombo(IVideoRecordingJob jobLogic)
        {
            lock (comboBoxVolumes)
            {
                int index = 0;
                foreach (ListItem listItem in comboBoxVolumes.Items)
                {
                    if (listItem.Tag == jobLogic)
                    {
                        index = comboBoxVolumes.Items.IndexOf(listItem);
                        if (index > 0) { index--; }
                        comboBoxVolumes.Items.Remove(listItem);
                        break;
                    }
                }
                // Update Selected Item
                comboBoxVolumes.SelectedIndex = index;
                UpdateUIFromJob();
                if (comboBoxVolumes.Items.Count == 1)
                {
                    ShowVolumeSelection(false, true);
                }
            }
        }


        /// <summary>
        /// Builds a new current job from the disc type and selected medium. Without a selected
        /// medium the field keeps its previous value, which may be null; AvException is only
        /// logged.
        /// </summary>
        private void InitRecordingJob()
        {
            try
            {
                MediaItem medium = panelBottom.SelectedMediaItem;
                VideoJobType discType = (VideoJobType)comboBoxDiscType.SelectedIndex;
                if (medium != null)
                {
                    m_videoRecordingJob = new VideoRecordingJob(
                        discType,
                        (avMediaType)medium,
                        medium.CapacityInBlocks); 
                    if (discType == VideoJobType.BDVideo)
                    {
                        m_videoRecordingJob.CreateStanardCompliantBDVideoMedia(checkBoxBDStandardMedia.Checked);
                    }
                }
                m_bContainsData = false;
            }
            catch (AvException exception)
            {
                Reporting.WriteLogMessage(LogType.Error, LogLevel.Error, MessageID.ErrorInitializeVolumeFailed, exception);
            }
        }

        public void ConnectionStatusChanged()
        {
            panelBottom.UpdateDeviceCombo();
        }

        /// <summary>
        /// Shows used space against capacity, both counted in blocks. The percentage uses integer
        /// math: 2,200,000 used of 2,000,000 blocks gives 110, and because the volume is oversized
        /// the bar turns red and the label turns bold red. The percentage is 0 when capacity is 0.
        /// </summary>
        private void UpdateVolumeUsage(IVideoRecordingJob jobLogic)
        {
            // Dumb sanity check 
            if (jobLogic != null)
            {
                ulong volCap = jobLogic.Capacity;
                ulong usedSpace = jobLogic.UsedSpace;
                int percentage = 0;
                bool bOversized = usedSpace > volCap;
                if (volCap > 0) { percentage = (int)((usedSpace * 100) / volCap); }
                StaticTools.SetProgressBarValue(progressBarUsedSpace, percentage);

                progressBarUsedSpace.ProgressBarColor = bOversized ? ProgressBarColor.Red : ProgressBarColor.Default;
                labelUsedSpace.ForeColor = bOversized ? Color.Red : Color.Black;
                labelUsedSpace.Font = new Font(labelUsedSpace.Font, bOversized ? FontStyle.Bold : FontStyle.Regular);

                // Update Drive Info
                labelMaxCapacity.Text = StaticTools.CreateSizeString((ulong)(volCap * avDefs.avImageBlockSize));
                labelUsedSpace.Text = StaticTools.CreateSizeString((ulong)(usedSpace * avDefs.avImageBlockSize));
            }
        }

        /// <summary>
        /// Copies the media panel settings, the print settings and a checked recording speed into
        /// the job's settings before validation or recording.
        /// </summary>
        private void GetDataFromUI(IVideoRecordingJob recordingJob)
        {
            if (recordingJob != null)
            {
                panelBottom.GetJobSettings(recordingJob.Job);
                printSetupControl.GetPrintJobSettings(recordingJob.Job.PrintJob);
                RecordingOptionsPanel.CheckAndAssignRecordingSpeed(recordingJob.Job);
            }
        }

        /// <summary>
        /// Resets only the path box, its button and the print setup; the jobs and the volume list
        /// are left unchanged.
        /// </summary>
        public void ClearForm()
        {
            textBoxSelectImage.Text = string.Empty;
            textBoxSelectImage.Enabled = true;
            buttonSelectImage.Enabled = true;
            printSetupControl.ClearForm();
        }

        private void TriggerRecordingStartedEvent()
        {
            if (RecordingStarted != null)
            {
                RecordingStarted(this, EventArgs.Empty);
            }
        }

        public void UpdateDevices()
        {
            panelBottom.UpdateDeviceCombo();
        }

        /// <summary>
        /// Resets the settings of the selected job, whether it is the current job or one held in
        /// the list.
        /// </summary>
        public void ResetRecordingOptions()
        {
            IVideoRecordingJob recordingJob = GetSelectedRecordingJob();
            if (recordingJob != null)
            {
                recordingJob.ReinitializeJobSettings();
            }
        }

        /// <summary>
        /// Copies path, volume name and usage of the selected job into the controls. A set path
        /// locks the path button and the disc type combo. Clear is enabled only for the current job
        /// and Remove only for other entries; Add Files is enabled only when the disc type index is
        /// 2.
        /// </summary>
        private void UpdateUIFromJob()
        {
            lock (comboBoxVolumes)
            {
                // Update Image Path
                IVideoRecordingJob recordingJob = GetSelectedRecordingJob();
                if (recordingJob == null)
                {
                    return;
                }
                if (recordingJob.Path == null)
                {
                    textBoxSelectImage.Text = string.Empty;
                }
                else
                {
                    textBoxSelectImage.Text = recordingJob.Path;
                }
                if (recordingJob.VolumeName == null)
                {
                    textBoxVolumeName.Text = string.Empty;
                }
                else
                {
                    textBoxVolumeName.Text = recordingJob.VolumeName;
                }
                UpdateVolumeUsage(recordingJob);
                // set button path false after changed event
                bool imageEntered = (recordingJob.Path != null) ? true : false;
                Boolean isCurrentVolume = (object)recordingJob == (object)m_videoRecordingJob;
                buttonSelectImage.Enabled = !imageEntered;
                comboBoxDiscType.Enabled = !imageEntered;
                buttonAddFiles.Enabled = (comboBoxDiscType.SelectedIndex == 2); // As well as media Change
                buttonClearVolume.Enabled = isCurrentVolume;
                panelBottom.Enabled = true;
                printSetupControl.Enabled = true;
                buttonRemove.Enabled = !isCurrentVolume;
            }
        }

        /// <summary>
        /// Asks for an image file location until the path passes ValidateAndCleanImagePath or the
        /// user cancels; cancel returns null. The chosen folder is saved as the start folder even
        /// when validation then fails.
        /// </summary>
        private string GetImagePath(IVideoRecordingJob recordingJob)
        {
            string fileName = null;
            if (recordingJob != null)
            {
                bool bSuccess = false;
                do
                {
                    saveFileDialogImage.InitialDirectory = ApplicationSettings.GetProfileString("Config.Paths", "VideoStorePath", string.Empty);
                    saveFileDialogImage.Filter  = DataJobPanel.GetFilterString(recordingJob.MediaType);
                    if (saveFileDialogImage.ShowDialog() != DialogResult.OK)
                    {
                        break;
                    }
                    string path = saveFileDialogImage.FileName;
                    ApplicationSettings.WriteProfileValue("Config.Paths", "VideoStorePath", Path.GetDirectoryName(path));
                    try
                    {
                        DataJobPanel.ValidateAndCleanImagePath(path);
                        fileName = path;
                        bSuccess = true;
                    }
                    catch (Exception)
                    {
                        Reporting.ReportError(Resources.IDS_ERROR_VALIDATE_IMAGEPATH_FAILED);
                    }
                } while (!bSuccess);
            }
            return fileName;
        }

        /// <summary>
        /// Writes the selected volume to a new file named from the current tick count in the
        /// working directory. An IOException retries with a new tick-based name, while an
        /// AvException stops the loop and returns null.
        /// </summary>
        private static string GenerateStubFileAndGetPath(IVideoRecordingJob recordingJob)
        {
            string path = null;
            if (recordingJob != null)
            {
                string dirName = StaticTools.GetWorkingDir();
                StaticTools.SafeCreateDirectory(dirName);
                string fileName = null;
                bool bSuccess = false;
                do
                {
                    fileName = string.Format("dorrodor_{0}.img", DateTime.Now.Ticks);
                    try
                    {
                        recordingJob.Volume.SafeToDisc(Path.Combine(dirName, fileName));
                        bSuccess = true;
                    }
                    catch (IOException)
                    {
                        bSuccess = false;
                    }
                    catch (AvException)
                    {
                        break;
                    }
                } while (!bSuccess);
                if (bSuccess)
                {
                    path = Path.Combine(dirName, fileName);
                }
            }
            return path;
        }

        /// <summary>
        /// A null Tag maps to the current job; with no selection the result is null.
        /// </summary>
        private IVideoRecordingJob GetSelectedRecordingJob()
        {
            ListItem selectedItem;
            IVideoRecordingJob recordingJob = null;
            lock (comboBoxVolumes)
            {
                selectedItem = (ListItem)comboBoxVolumes.SelectedItem;
                if (selectedItem != null)
                {
                    if (selectedItem.Tag == null)
                    {
                        recordingJob = m_videoRecordingJob;
                    }
                    else
                    {
                        recordingJob = selectedItem.Tag;
                    }
                }
            }
            return recordingJob;
        }
    }
}
