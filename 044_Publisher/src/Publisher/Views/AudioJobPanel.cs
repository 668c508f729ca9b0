/*
 * A Windows Forms panel for building audio CD jobs and recording them to a production unit or an
 * image file. A combo box lists the jobs. Its untagged entry stands for the current job
 * (m_audioRecordingJob), and tagged entries each carry their own job. When the selection changes,
 * the settings in the UI are written back into the job shown before, and then the newly selected
 * job is loaded into the browser, options and print panels. Recording copies UI settings into the
 * job, validates it, writes a stub image file, optionally asks for a target path, calls Record and
 * raises RecordingStarted. Shared state is guarded by locking on the combo box, and a timer slides
 * the main group when the volume selector is shown or hidden.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
namespace Publisher.Views
{
    /// <summary>
    /// This view renders an audio browser with a print file view and a recording options panel.
    /// </summary>
    public class AudioJobPanel : UserControl
    {
        #region Private types

        /// <summary>
        /// Combo entry pairing display text with an optional job. A null tag marks the entry that
        /// stands for m_audioRecordingJob; GetSelectedRecordingJob, GetRecordingJob and
        /// UpdateUIFromJob all resolve it that way.
        /// </summary>
        private class ListItem : Publisher.Tools.TagItem<PoINT.Core.IAudioRecordingJob>
        {
            public ListItem(string message) : base(message) { }
            public ListItem(string message, PoINT.Core.IAudioRecordingJob tag) : base(message, tag) { }
        }

        #endregion

        #region Public events

        /// <summary>
        /// Raised through TriggerRecordingStartedEvent only after a Record call returned without an
        /// exception.
        /// </summary>
        public event EventHandler RecordingStarted;

        #endregion

        #region Private data members

        private IContainer components;

        private Label labelTitle;
        private Label labelSubtitle;
        private Label labelVolumeLabel;
        private Panel panelMain;
        private Panel panel1;
        private SaveFileDialog saveFileDialogImage;
        private Label labelVolumes;
        private ComboBox comboBoxVolumes;
        private Label labelRule;

        private Panel panelVolumeGroup;
        private Panel panelMainGroup;
        private Timer timerAnimate;
        private Button buttonRemove;
        private PictureBox pictureBoxTitleImage;
        /// <summary>
        /// Vertical distance between the main group and the volume group, measured once in the
        /// constructor after layout. It is the amount the main group moves when the volume group is
        /// shown or hidden. For example, groups at Y=80 and Y=30 give 50.
        /// </summary>
        private readonly int m_panelOffset;
        private Publisher.Controls.AudioBrowser panelAudioBrowser;
        /// <summary>
        /// Fallback media used by InitRecordingJob when the options panel has no media item
        /// selected.
        /// </summary>
        private readonly PoINT.DORRODOR.Tools.MediaItem m_defaultMediaItem;
        private Publisher.Controls.RecordingOptionsPanel panelBottom;
        private Publisher.Controls.PrintControl panelPrintSetup;

        /// <summary>
        /// Direction for timerAnimate_Tick: true moves the main group up over the hidden volume
        /// group, false moves it back down.
        /// </summary>
        private bool m_bShrinkPanel;
        /// <summary>
        /// Logical visibility of the volume group. It is set at once, even while an animation is
        /// still running, so that ShowVolumeSelectionPanel can ignore repeated requests.
        /// </summary>
        private bool m_bVolumeGroupVisible;
        /// <summary>
        /// Job behind the untagged combo entry. It is created in OnLoad at runtime and disposed in
        /// CleanUp.
        /// </summary>
        private PoINT.Core.IAudioRecordingJob m_audioRecordingJob;
        /// <summary>
        /// Index of the combo entry whose job is currently shown in the UI. UpdateUIFromJob writes
        /// the UI back into that job before showing another one.
        /// </summary>
        private int m_lastSelectedIndex;

        #endregion

        #region Public methods

        //=====================================================================
        /// <summary>
        /// Constructor
        /// </summary>
        public AudioJobPanel()
        {
            // Must run first: the following lines read control positions and call into
            // panelBottom.
            InitializeComponent();
            // Mirrors the designer layout, where the volume group starts visible; without it the
            // hide request in InitVolumeCombo would return early and the main group would not move
            // up.
            m_bVolumeGroupVisible = true;
            // Positive when the main group lies below the volume group. ShowVolumeSelectionPanel
            // adds or subtracts this value.
            m_panelOffset = panelMainGroup.Location.Y - panelVolumeGroup.Location.Y;
            m_defaultMediaItem = PoINT.DORRODOR.Tools.MediaItem.GetItem(PoINT.AVSDK.Base.avMediaType.avMT_CdR, 359999);
            // Preselects the default media so the options panel starts with a media item.
            panelBottom.SelectMediaType(m_defaultMediaItem);
            // Leaves one selected untagged entry and hides the volume group without animation.
            InitVolumeCombo();
        }
        //=====================================================================
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // only on runtime
            if ( !DesignMode )
            {
                // The job is created only at runtime, so the designer never builds SDK objects.
                InitRecordingJob();
            }

            // panel Main needs some space between the last control and the bottom
            int panelRequiredSize = panelMainGroup.Top + panelMainGroup.Height;
            // Enlarges the scrollable area so it reaches the bottom edge of the main group (for
            // example Top 40 + Height 300 = 340). A larger value already set is never reduced.
            if (panelMain.AutoScrollMinSize.Height < panelRequiredSize)
            {
                Size newScrollableSize = panelMain.AutoScrollMinSize;
                newScrollableSize.Height = panelRequiredSize;
                panelMain.AutoScrollMinSize = newScrollableSize;

                panelMainGroup.Height = panelMain.AutoScrollMinSize.Height - panelMainGroup.Location.Y;
            }

            // Gives the print control the license of the unit selected at load time.
            UpdateLicense();
        }

        /// <summary>
        /// Passes the selected production unit's license and device to the print control; both are
        /// null when no unit is selected.
        /// </summary>
        private void UpdateLicense()
        {
            PoINT.DORRODOR.Net.LicenseInfo license = null;
            PoINT.DORRODOR.Net.Device device = null;
            PoINT.DORRODOR.Net.IProductionUnit selectedProductionUnit = panelBottom.GetSelectedProductionUnit();
            if (selectedProductionUnit != null)
            {
                license = selectedProductionUnit.LicenseInfo;
                device = selectedProductionUnit.Device;
            }
            panelPrintSetup.SetLicenseInfo(license, device);
        }


        /// <summary>
        /// The jobs in tagged entries are disposed first, then the current job, then the designer
        /// components. The jobs are released whatever the value of disposing.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            DisposeRecorders();
            CleanUp();
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Empties the combo box and disposes the job of each tagged entry. Only one item is
        /// removed per pass, then the foreach restarts, because changing Items while enumerating it
        /// would break the enumerator. The untagged entry is removed without disposal; its job is
        /// released by CleanUp. Afterwards GetSelectedRecordingJob returns null.
        /// </summary>
        public void DisposeRecorders()
        {
            lock (comboBoxVolumes)
            {
                while (comboBoxVolumes.Items.Count > 0)
                {
                    foreach (ListItem current in comboBoxVolumes.Items)
                    {
                        if (current.Tag != null)
                        {
                            current.Tag.Dispose();
                            comboBoxVolumes.Items.Remove(current);
                            break;
                        }

                        comboBoxVolumes.Items.Remove(current);
                        break;
                    }
                }
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Nulling the field makes a second call do nothing.
        /// </summary>
        private void CleanUp()
        {
            if (m_audioRecordingJob != null)
            {
                m_audioRecordingJob.Dispose();
                m_audioRecordingJob = null;
            }
        }

        /// <summary>
        /// Designer layout. The resource manager supplies localized texts and positions. This
        /// method also wires the browser, combo, button, timer and options panel events to the
        /// handlers in this class.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AudioJobPanel));
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelSubtitle = new System.Windows.Forms.Label();
            this.labelVolumeLabel = new System.Windows.Forms.Label();
            this.saveFileDialogImage = new System.Windows.Forms.SaveFileDialog();
            this.panelMain = new System.Windows.Forms.Panel();
            this.panelMainGroup = new System.Windows.Forms.Panel();
            this.panelAudioBrowser = new Publisher.Controls.AudioBrowser();
            this.panelPrintSetup = new Publisher.Controls.PrintControl();
            this.panelVolumeGroup = new System.Windows.Forms.Panel();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.labelVolumes = new System.Windows.Forms.Label();
            this.comboBoxVolumes = new System.Windows.Forms.ComboBox();
            this.labelRule = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBoxTitleImage = new System.Windows.Forms.PictureBox();
            this.timerAnimate = new System.Windows.Forms.Timer(this.components);
            this.panelBottom = new Publisher.Controls.RecordingOptionsPanel();
            this.panelMain.SuspendLayout();
            this.panelMainGroup.SuspendLayout();
            this.panelVolumeGroup.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTitleImage)).BeginInit();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.AccessibleDescription = null;
            this.labelTitle.AccessibleName = null;
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.AutoEllipsis = true;
            this.labelTitle.BackColor = System.Drawing.Color.WhiteSmoke;
            this.labelTitle.Name = "labelTitle";
            // 
            // labelSubtitle
            // 
            this.labelSubtitle.AccessibleDescription = null;
            this.labelSubtitle.AccessibleName = null;
            resources.ApplyResources(this.labelSubtitle, "labelSubtitle");
            this.labelSubtitle.BackColor = System.Drawing.Color.WhiteSmoke;
            this.labelSubtitle.Font = null;
            this.labelSubtitle.Name = "labelSubtitle";
            // 
            // labelVolumeLabel
            // 
            this.labelVolumeLabel.AccessibleDescription = null;
            this.labelVolumeLabel.AccessibleName = null;
            resources.ApplyResources(this.labelVolumeLabel, "labelVolumeLabel");
            this.labelVolumeLabel.BackColor = System.Drawing.Color.White;
            this.labelVolumeLabel.Font = null;
            this.labelVolumeLabel.Name = "labelVolumeLabel";
            this.labelVolumeLabel.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaintTitle);
            // 
            // saveFileDialogImage
            // 
            this.saveFileDialogImage.DefaultExt = "cd";
            resources.ApplyResources(this.saveFileDialogImage, "saveFileDialogImage");
            // 
            // panelMain
            // 
            this.panelMain.AccessibleDescription = null;
            this.panelMain.AccessibleName = null;
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.BackColor = System.Drawing.Color.White;
            this.panelMain.BackgroundImage = null;
            this.panelMain.Controls.Add(this.panelMainGroup);
            this.panelMain.Controls.Add(this.panelVolumeGroup);
            this.panelMain.Font = null;
            this.panelMain.Name = "panelMain";
            // 
            // panelMainGroup
            // 
            this.panelMainGroup.AccessibleDescription = null;
            this.panelMainGroup.AccessibleName = null;
            resources.ApplyResources(this.panelMainGroup, "panelMainGroup");
            this.panelMainGroup.BackgroundImage = null;
            this.panelMainGroup.Controls.Add(this.labelVolumeLabel);
            this.panelMainGroup.Controls.Add(this.panelAudioBrowser);
            this.panelMainGroup.Controls.Add(this.panelPrintSetup);
            this.panelMainGroup.Font = null;
            this.panelMainGroup.Name = "panelMainGroup";
            // 
            // panelAudioBrowser
            // 
            this.panelAudioBrowser.AccessibleDescription = null;
            this.panelAudioBrowser.AccessibleName = null;
            resources.ApplyResources(this.panelAudioBrowser, "panelAudioBrowser");
            this.panelAudioBrowser.BackColor = System.Drawing.Color.White;
            this.panelAudioBrowser.BackgroundImage = null;
            this.panelAudioBrowser.Cursor = System.Windows.Forms.Cursors.Default;
            this.panelAudioBrowser.Font = null;
            this.panelAudioBrowser.Name = "panelAudioBrowser";
            this.panelAudioBrowser.ClearClicked += new System.EventHandler(this.panelAudioBrowser_ClearVolumeClicked);
            this.panelAudioBrowser.VolumeReinitializationRequired += new Publisher.Common.VolumeEventHandler(this.panelAudioBrowser_VolumeReinitializationRequired);
            this.panelAudioBrowser.ListingChanged += new System.EventHandler(this.panelAudioBrowser_VolumeListingChanged);
            // 
            // panelPrintSetup
            // 
            this.panelPrintSetup.AccessibleDescription = null;
            this.panelPrintSetup.AccessibleName = null;
            resources.ApplyResources(this.panelPrintSetup, "panelPrintSetup");
            this.panelPrintSetup.BackColor = System.Drawing.Color.White;
            this.panelPrintSetup.BackgroundImage = null;
            this.panelPrintSetup.Font = null;
            this.panelPrintSetup.HidePrintBefore = false;
            this.panelPrintSetup.Name = "panelPrintSetup";
            // 
            // panelVolumeGroup
            // 
            this.panelVolumeGroup.AccessibleDescription = null;
            this.panelVolumeGroup.AccessibleName = null;
            resources.ApplyResources(this.panelVolumeGroup, "panelVolumeGroup");
            this.panelVolumeGroup.BackgroundImage = null;
            this.panelVolumeGroup.Controls.Add(this.buttonRemove);
            this.panelVolumeGroup.Controls.Add(this.labelVolumes);
            this.panelVolumeGroup.Controls.Add(this.comboBoxVolumes);
            this.panelVolumeGroup.Controls.Add(this.labelRule);
            this.panelVolumeGroup.Font = null;
            this.panelVolumeGroup.Name = "panelVolumeGroup";
            // 
            // buttonRemove
            // 
            this.buttonRemove.AccessibleDescription = null;
            this.buttonRemove.AccessibleName = null;
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.buttonRemove.BackgroundImage = null;
            this.buttonRemove.Font = null;
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // labelVolumes
            // 
            this.labelVolumes.AccessibleDescription = null;
            this.labelVolumes.AccessibleName = null;
            resources.ApplyResources(this.labelVolumes, "labelVolumes");
            this.labelVolumes.Font = null;
            this.labelVolumes.Name = "labelVolumes";
            // 
            // comboBoxVolumes
            // 
            this.comboBoxVolumes.AccessibleDescription = null;
            this.comboBoxVolumes.AccessibleName = null;
            resources.ApplyResources(this.comboBoxVolumes, "comboBoxVolumes");
            this.comboBoxVolumes.BackgroundImage = null;
            this.comboBoxVolumes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxVolumes.Font = null;
            this.comboBoxVolumes.Name = "comboBoxVolumes";
            this.comboBoxVolumes.SelectionChangeCommitted += new System.EventHandler(this.comboBoxVolumes_SelectionChangeCommitted);
            // 
            // labelRule
            // 
            this.labelRule.AccessibleDescription = null;
            this.labelRule.AccessibleName = null;
            resources.ApplyResources(this.labelRule, "labelRule");
            this.labelRule.Font = null;
            this.labelRule.Name = "labelRule";
            this.labelRule.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaintTitle);
            // 
            // panel1
            // 
            this.panel1.AccessibleDescription = null;
            this.panel1.AccessibleName = null;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel1.BackgroundImage = null;
            this.panel1.Controls.Add(this.pictureBoxTitleImage);
            this.panel1.Controls.Add(this.labelSubtitle);
            this.panel1.Controls.Add(this.labelTitle);
            this.panel1.Font = null;
            this.panel1.Name = "panel1";
            // 
            // pictureBoxTitleImage
            // 
            this.pictureBoxTitleImage.AccessibleDescription = null;
            this.pictureBoxTitleImage.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxTitleImage, "pictureBoxTitleImage");
            this.pictureBoxTitleImage.BackgroundImage = null;
            this.pictureBoxTitleImage.Font = null;
            this.pictureBoxTitleImage.Image = global::Publisher.Properties.Resources.JobAudio;
            this.pictureBoxTitleImage.ImageLocation = null;
            this.pictureBoxTitleImage.Name = "pictureBoxTitleImage";
            this.pictureBoxTitleImage.TabStop = false;
            // 
            // timerAnimate
            // 
            this.timerAnimate.Interval = 20;
            this.timerAnimate.Tick += new System.EventHandler(this.timerAnimate_Tick);
            // 
            // panelBottom
            // 
            this.panelBottom.AccessibleDescription = null;
            this.panelBottom.AccessibleName = null;
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.BackgroundImage = null;
            this.panelBottom.Cursor = System.Windows.Forms.Cursors.Default;
            this.panelBottom.Font = null;
            this.panelBottom.HideAdvancedOptions = false;
            this.panelBottom.HideMediaTypeSelection = false;
            this.panelBottom.HideNumberOfCopiesSelection = false;
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.ShowImageRecorder = true;
            this.panelBottom.ShowLoadBalancingUnits = true;
            this.panelBottom.UseOnlyCDMedia = true;
            this.panelBottom.DeviceChanged += new System.EventHandler(this.panelBottom_DeviceChanged);
            this.panelBottom.LinkJobSettingsClicked += new System.EventHandler(this.panelBottom_LinkJobSettingsClicked);
            this.panelBottom.RecordClicked += new System.EventHandler(this.panelBottom_RecordClicked);
            this.panelBottom.MediaTypeChanged += new System.EventHandler(this.panelBottom_MediaTypeChanged);
            // 
            // AudioJobPanel
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = null;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelMain);
            this.DoubleBuffered = true;
            this.Font = null;
            this.Name = "AudioJobPanel";
            this.panelMain.ResumeLayout(false);
            this.panelMainGroup.ResumeLayout(false);
            this.panelVolumeGroup.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTitleImage)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Draws a line across the label's client area. The exact type comparison means Label
        /// subclasses are skipped.
        /// </summary>
        private void OnPaintTitle(object sender, PaintEventArgs e)
        {
            if (sender != null && sender.GetType() == typeof(Label))
            {
                Label label = (Label)sender;
                Publisher.Tools.StaticTools.DrawLine(e.Graphics, label.ClientRectangle);
            }
        }

        /// <summary>
        /// Fires only on user selection. UpdateUIFromJob saves the UI into the previously shown job
        /// and loads the new one.
        /// </summary>
        private void comboBoxVolumes_SelectionChangeCommitted(object sender, EventArgs e)
        {
            lock (comboBoxVolumes)
            {
                ListItem selectedItem = (ListItem)comboBoxVolumes.SelectedItem;
                UpdateUIFromJob();
            }
        }


        /// <summary>
        /// Runs every 20 ms and moves the main group by one pixel, changing its height by one so
        /// its bottom edge stays put. With an offset of 50 the slide takes 50 ticks. Moving up
        /// stops at the volume group's Y; moving down stops at that Y plus the offset, and only
        /// then is the volume group made visible.
        /// </summary>
        private void timerAnimate_Tick(object sender, EventArgs e)
        {
            bool bStop = false;
            if (m_bShrinkPanel)
            {
                if (panelMainGroup.Location.Y > panelVolumeGroup.Location.Y)
                {
                    Point animateLocation = panelMainGroup.Location;
                    --animateLocation.Y;
                    panelMainGroup.Location = animateLocation;
                    ++panelMainGroup.Height;
                }
                else
                {
                    bStop = true;
                }
            }
            else
            {
                if (panelMainGroup.Location.Y < panelVolumeGroup.Location.Y + m_panelOffset)
                {
                    Point animateLocation = panelMainGroup.Location;
                    ++animateLocation.Y;
                    panelMainGroup.Location = animateLocation;
                    --panelMainGroup.Height;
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
        /// UpdateUIFromJob enables this button only for tagged entries, so the current job's entry
        /// is not removed from here.
        /// </summary>
        private void buttonRemove_Click(object sender, EventArgs e)
        {
            lock (comboBoxVolumes)
            {
                PoINT.Core.IAudioRecordingJob selectedRecordingJob = GetSelectedRecordingJob();
                if (selectedRecordingJob != null)
                {
                    RemoveJobFromVolumeCombo(selectedRecordingJob);
                }
            }
        }

        /// <summary>
        /// After the user confirms, the selected job is reinitialized. An AvException is shown as a
        /// warning and logged, and the UI is refreshed in both cases.
        /// </summary>
        private void panelAudioBrowser_ClearVolumeClicked(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show(Properties.Resources.IDS_QUESTION_RESET_IMAGE, Program.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                Publisher.Tools.Reporting.WriteLogMessage(PoINT.Tools.Logging.LogType.Info, PoINT.Tools.Logging.LogLevel.Error, Publisher.Tools.MessageID.MessageResetVolume);
                lock (comboBoxVolumes)
                {
                    PoINT.Core.IAudioRecordingJob selectedRecordingJob = GetSelectedRecordingJob();
                    if (selectedRecordingJob != null)
                    {
                        try
                        {
                            selectedRecordingJob.ReinitializeJob();
                        }
                        catch (PoINT.AVSDK.AvException ex)
                        {
                            Publisher.Tools.Reporting.ReportWarning(Properties.Resources.ErrorInitializeJobFailed);
                            Publisher.Tools.Reporting.WriteLogMessage(PoINT.Tools.Logging.LogType.Error, PoINT.Tools.Logging.LogLevel.Error,
                                Publisher.Tools.MessageID.ErrorInitializeJobFailed, ex);
                        }
                    }
                    UpdateUIFromJob();
                }
            }
        }

        /// <summary>
        /// Copies the browser's track list into the selected job, then enables Record only when
        /// every check holds: writable, media type supported by the device, not over capacity, and
        /// at least one track. Because the capacity check is separate from IsVolumeWritable, an
        /// oversized volume disables recording even where oversizing is allowed.
        /// </summary>
        private void panelAudioBrowser_VolumeListingChanged(object sender, EventArgs args)
        {
            GetSelectedRecordingJob().TrackList = panelAudioBrowser.TrackList;
            bool recordingAllowed = IsVolumeWritable();
            PoINT.DORRODOR.Tools.MediaItem selectedMediaItem = GetMediaItemOfSelectedJob();
            recordingAllowed &= DataJobPanel.IsMediaTypeSupported(panelBottom.SelectedDevice, (PoINT.AVSDK.Base.avMediaType)selectedMediaItem);
            recordingAllowed &= !IsSelectedVolumeFull();
            recordingAllowed &= SeletedJobContainsTracks();
            panelBottom.EnableRecordButton(recordingAllowed);
        }

        /// <summary>
        /// Finds the job owning args.Volume. The current job is checked first, then tagged entries,
        /// where the last match wins. The job's volume is reset and the new volume is handed back
        /// through args; args.Volume becomes null when no job owns it. Exceptions from ResetVolume
        /// propagate to the code that raised the event.
        /// </summary>
        private void panelAudioBrowser_VolumeReinitializationRequired(object sender, Publisher.Common.VolumeEventArgs args)
        {
            lock (comboBoxVolumes)
            {
                PoINT.Core.IAudioRecordingJob recordingJob = null;
                if (args.Volume == m_audioRecordingJob.Volume)
                {
                    recordingJob = m_audioRecordingJob;
                }
                else
                {
                    foreach (ListItem item in comboBoxVolumes.Items)
                    {
                        if (item.Tag != null && item.Tag.Volume == args.Volume)
                        {
                            recordingJob = item.Tag;
                        }
                    }
                }
                if (recordingJob == null)
                {
                    args.Volume = null;
                }
                else
                {
                    try
                    {
                        recordingJob.ResetVolume();
                        args.Volume = recordingJob.Volume;
                    }
                    catch (InvalidOperationException)
                    {
                        throw;
                    }
                    catch (PoINT.AVSDK.AvException)
                    {
                        throw;
                    }
                }
            }
        }

        private void panelBottom_RecordClicked(object sender, EventArgs args)
        {
            // With no selected job there is nothing to record.
            PoINT.Core.IAudioRecordingJob recordingJob = GetSelectedRecordingJob();
            if (recordingJob == null)
            {
                return;
            }
            bool bContinue = true;

            String oldImagePath = null;
            String imagePath = null;
            // With the image recorder selected, productionUnit stays null, and Record writes only
            // an image; the log then records the image path.
            bool bImageRecording = panelBottom.IsImageRecorderSelected;
            PoINT.DORRODOR.Net.IProductionUnit productionUnit = null;

            if (!bImageRecording)
            {
                productionUnit = panelBottom.GetSelectedProductionUnit();
            }

            // The UI settings are copied into the job before validation, so the checks see the
            // current recording and print settings.
            GetDataFromUI(recordingJob);
            bContinue = ValidateForm(recordingJob, panelBottom.SelectedDevice);
            if (bContinue)
            {
                if (bImageRecording)
                {
                    // For image recording, the stub is written first and then the user picks the
                    // target path; cancelling the dialog stops here.
                    oldImagePath = GenerateStubFileAndGetPath(recordingJob);
                    imagePath = GetImagePath(recordingJob);
                    bContinue = !String.IsNullOrEmpty(imagePath);
                }
                else
                {
                    // Yes also asks for a path to store a copy, No records without a copy, and
                    // Cancel or closing the box aborts.
                    DialogResult ask = MessageBox.Show(Properties.Resources.IDS_QUESTION_STORE_COPY, Program.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    switch (ask)
                    {
                        case DialogResult.Yes:
                            imagePath = GetImagePath(recordingJob);
                            bContinue = !String.IsNullOrEmpty(imagePath);
                            break;
                        case DialogResult.No:
                            bContinue = true;
                            break;
                        case DialogResult.Cancel:
                            bContinue = false;
                            break;
                        default:
                            bContinue = false;
                            break;
                    }
                    if (bContinue)
                    {
                        // Device recording needs the stub file; a null path means writing it
                        // failed, and recording is skipped.
                        oldImagePath = GenerateStubFileAndGetPath(recordingJob);
                        bContinue = !String.IsNullOrEmpty(oldImagePath);
                    }
                }
            }

            if (bContinue)
            {
                // Browser playback is stopped before the job is handed over.
                panelAudioBrowser.StopPlayback();
                bool bReInit = false;
                try
                {
                    // Receives the stub path and the optional target path; both are null-able as
                    // traced above.
                    recordingJob.Record(productionUnit, oldImagePath, imagePath);
                    if (productionUnit != null)
                    {
                        // A load-balancing unit is logged by server name, and any other unit by
                        // its device's full name.
                        Publisher.Tools.Reporting.WriteLogMessage(PoINT.Tools.Logging.LogType.Info, PoINT.Tools.Logging.LogLevel.Full,
                            Publisher.Tools.MessageID.MessageCreateAudioRecordingJob, productionUnit.IsLoadBalancingUnit ?
                            productionUnit.ServerName : productionUnit.Device.FullName);
                    }
                    else
                    {
                        Publisher.Tools.Reporting.WriteLogMessage(PoINT.Tools.Logging.LogType.Info, PoINT.Tools.Logging.LogLevel.Full,
                            Publisher.Tools.MessageID.MessageCreateAudioImage, imagePath);
                    }
                }
                catch (PoINT.DORRODOR.Net.PublisherException pex)
                {
                    // PublisherException codes are mapped to readable text, and other exceptions
                    // show their message. Both clear bContinue, so the files are deleted and no
                    // event is raised.
                    Publisher.Tools.Reporting.ReportError(Properties.Resources.ErrorAddJob, string.Format("{0} {1}", Properties.Resources.ErrorAddJobDetail,
                        Publisher.Tools.Reporting.MapPublisherErrorToMessage(pex.ErrorCode)));
                    bContinue = false;
                }
                catch (Exception exception)
                {
                    Publisher.Tools.Reporting.ReportError(Properties.Resources.ErrorAddJob, "{0}", exception.Message);
                    bContinue = false;
                }
                if (!bContinue)
                {
                    // Only failed Record calls reach this cleanup.
                    Publisher.Tools.StaticTools.SafeRemoveFile(oldImagePath);
                    Publisher.Tools.StaticTools.SafeRemoveFile(imagePath);
                }

                if (bReInit)
                {
                    AddJobToVolumeCombo(m_audioRecordingJob);
                    InitRecordingJob();
                }
                else
                {
                    // Reloads the selected job into the panels after recording.
                    UpdateUIFromJob();
                }

                if (bContinue)
                {
                    // Listeners hear only of recordings that were accepted.
                    TriggerRecordingStartedEvent();
                }
            }
        }

        /// <summary>
        /// Checks run in order, and a failed check skips the later ones: a null job fails; a job
        /// over capacity is refused, or the user is asked when oversizing is allowed; an invalid
        /// print file asks the user; simulation is refused unless the media type is CD-R. For
        /// example, simulation on non-CD-R media returns false after an error message.
        /// </summary>
        private static bool ValidateForm(PoINT.Core.IAudioRecordingJob recordingJob, PoINT.DORRODOR.Net.Device device)
        {
            bool bRet = true;
            if (recordingJob == null)
            {
                bRet = false;
            }
            else if (IsRecordingJobFull(recordingJob))
            {
                if (Publisher.Tools.StaticTools.IsOversizingAllowed() == false)
                {
                    Publisher.Tools.Reporting.ReportWarning(Properties.Resources.IDS_WARNING_VOLUME_TOO_LARGE);
                    bRet = false;
                }
                else
                {
                    DialogResult result = MessageBox.Show(Properties.Resources.IDS_QUESTION_VOLUME_TOO_LARGE, Program.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    bRet = result == DialogResult.Yes;
                }
            }
            if (bRet && !Publisher.Tools.ViewHelpers.IsPrintfileValidAndSupported(recordingJob.Job, device))
            {
                DialogResult result = MessageBox.Show(string.Format(Properties.Resources.IDS_QUESTION_INVALID_PRINTFILE, Program.ProductName), Program.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                bRet = result == DialogResult.Yes;
            }
            if (bRet)
            {
                bRet = !(recordingJob.Job.EnableSimulation &&
                    !(recordingJob.MediaType == PoINT.AVSDK.Base.avMediaType.avMT_CdR));
                if (!bRet)
                {
                    Publisher.Tools.Reporting.ReportError(Properties.Resources.TitleStartRecordingFailed, Properties.Resources.ErrorSimulationNotSupported);
                }
            }
            return bRet;
        }

        /// <summary>
        /// Full means used space strictly above capacity: 300001 against 300000 is full, and equal
        /// values are not. A null job or an AvException counts as not full, and the exception is
        /// logged.
        /// </summary>
        private static bool IsRecordingJobFull(PoINT.Core.IAudioRecordingJob recordingJob)
        {
            bool bRet = false;
            if (recordingJob != null)
            {
                try
                {
                    bRet = recordingJob.UsedSpace > recordingJob.Capacity;
                }
                catch (PoINT.AVSDK.AvException errorException)
                {
                    Publisher.Tools.Reporting.WriteLogMessage(PoINT.Tools.Logging.LogType.Error, PoINT.Tools.Logging.LogLevel.Full,
                        Publisher.Tools.MessageID.ErrorGetFreeSpaceFailed, errorException);
                }
            }
            return bRet;
        }

        /// <summary>
        /// Writes the job's volume to a new file named dorrodor_&lt;ticks&gt;.img in the working
        /// directory and returns its full path. An IOException (for example a name clash) retries
        /// with a new tick value. An AvException stops the loop and returns null. A null job also
        /// returns null.
        /// </summary>
        private static String GenerateStubFileAndGetPath(PoINT.Core.IAudioRecordingJob recordingJob)
        {
            string imagePath = null;

            if (recordingJob != null)
            {
                string workDirecory = Publisher.Tools.StaticTools.GetWorkingDir();
                // The working directory is created before the first write.
                Publisher.Tools.StaticTools.SafeCreateDirectory(workDirecory);

                string fileName = null;

                bool bOk = false;

                do
                {
                    // The tick value is in 100 ns steps, so a retry after an IOException normally
                    // produces a new name.
                    fileName = string.Format("dorrodor_{0}.img", DateTime.Now.Ticks);
                    try
                    {
                        recordingJob.Volume.SafeToDisc(System.IO.Path.Combine(workDirecory, fileName));
                        bOk = true;
                    }
                    catch (System.IO.IOException)
                    {
                        bOk = false;
                    }
                    catch (PoINT.AVSDK.AvException)
                    {
                        break;
                    }
                } while (!bOk);

                if (bOk)
                {
                    // Rebuilt from the last name tried, which is the one that was written.
                    imagePath = System.IO.Path.Combine(workDirecory, fileName);
                }
            }
            return imagePath;
        }

        /// <summary>
        /// A new device may change the supported media, so the media type is applied again and the
        /// license is refreshed.
        /// </summary>
        private void panelBottom_DeviceChanged(object sender, EventArgs e)
        {
            ChangeMediaType();
            UpdateLicense();
        }

        private void panelBottom_MediaTypeChanged(object sender, EventArgs e)
        {
            ChangeMediaType();
        }

        /// <summary>
        /// Opens the options dialog for the selected job's settings with the selected unit and
        /// media item.
        /// </summary>
        private void panelBottom_LinkJobSettingsClicked(object sender, EventArgs e)
        {
            PoINT.Core.IAudioRecordingJob recordingJob = GetSelectedRecordingJob();
            if (recordingJob != null)
            {
                PoINT.DORRODOR.Dialogs.RecordingOptionsDialog.ShowDialog(recordingJob.Job,
                    panelBottom.GetSelectedProductionUnit(), panelBottom.SelectedMediaItem, true);
            }
        }

        private void TriggerRecordingStartedEvent()
        {
            if (this.RecordingStarted != null)
            {
                this.RecordingStarted(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Passes the request to the options panel.
        /// </summary>
        public void UpdateDeviceList()
        {
            panelBottom.UpdateDeviceCombo();
        }

        /// <summary>
        /// Reinitializes only the job's settings; the panels are not refreshed here.
        /// </summary>
        public void ResetRecordingOptions()
        {
            PoINT.Core.IAudioRecordingJob recordingJob = GetSelectedRecordingJob();
            if (recordingJob != null)
            {
                recordingJob.ReinitializeJobSettings();
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The entry text is the job's volume name or, when that is empty, a localized text with
        /// the current time. Setting SelectedIndex from code does not raise
        /// SelectionChangeCommitted, so the UI is not reloaded here. The volume group is shown once
        /// there are at least two entries, animated only while the control is visible.
        /// </summary>
        private void AddJobToVolumeCombo(PoINT.Core.IAudioRecordingJob recordingJob)
        {
            if (recordingJob == null)
            {
                throw new ArgumentNullException("recordingJob");
            }
            lock (comboBoxVolumes)
            {
                string volumeName = string.Format(Properties.Resources.IDS_AUDIO_LIST_ENTRY,
                    DateTime.Now);
                if (recordingJob.VolumeName.Length > 0)
                {
                    volumeName = recordingJob.VolumeName;
                }
                int newIndex = comboBoxVolumes.Items.Add(new ListItem(volumeName, recordingJob));
                if (newIndex > -1)
                {
                    comboBoxVolumes.SelectedIndex = newIndex;
                }
                ShowVolumeSelectionPanel(comboBoxVolumes.Items.Count > 1, Visible);
            }
        }

        /// <summary>
        /// Applies the options panel's media to the selected job. With no job, focus goes to the
        /// combo; with no media item, an error is shown; when type and capacity already match,
        /// nothing changes. If ChangeMediaType fails, the failure is logged and the panel is set
        /// back to the job's current media so panel and job agree. The UI is refreshed afterwards.
        /// </summary>
        private void ChangeMediaType()
        {
            lock (comboBoxVolumes)
            {
                PoINT.Core.IAudioRecordingJob oldRecordingJob = GetSelectedRecordingJob();
                if (oldRecordingJob == null)
                {
                    comboBoxVolumes.Focus();
                    return;
                }
                PoINT.DORRODOR.Tools.MediaItem newMediaItem = panelBottom.SelectedMediaItem;
                if (newMediaItem == null)
                {
                    Publisher.Tools.Reporting.ReportError(Properties.Resources.IDS_ERROR_INVALID_MEDIATYPE_SELECTION);
                    return;
                }
                // The early return also ends any repeat call caused when the panel is set back to
                // the job's media.
                if ((PoINT.AVSDK.Base.avMediaType)newMediaItem == oldRecordingJob.MediaType && newMediaItem.CapacityInBlocks == oldRecordingJob.Capacity)
                {
                    return;
                }
                try
                {
                    oldRecordingJob.ChangeMediaType((PoINT.AVSDK.Base.avMediaType)newMediaItem, newMediaItem.CapacityInBlocks);
                }
                catch (PoINT.AVSDK.AvException err)
                {
                    Publisher.Tools.Reporting.WriteLogMessage(PoINT.Tools.Logging.LogType.Error, PoINT.Tools.Logging.LogLevel.Error,
                        Publisher.Tools.MessageID.ErrorChangeMediaTypeFailed, err);
                    PoINT.DORRODOR.Tools.MediaItem currentMediaItem = PoINT.DORRODOR.Tools.MediaItem.GetItem(oldRecordingJob.MediaType, oldRecordingJob.Capacity);
                    if (currentMediaItem != null)
                    {
                        panelBottom.SelectMediaType(currentMediaItem);
                    }
                }
                catch (System.IO.IOException err)
                {
                    Publisher.Tools.Reporting.WriteLogMessage(PoINT.Tools.Logging.LogType.Error, PoINT.Tools.Logging.LogLevel.Error,
                        Publisher.Tools.MessageID.ErrorChangeMediaTypeFailed, err);
                    PoINT.DORRODOR.Tools.MediaItem currentMediaItem = PoINT.DORRODOR.Tools.MediaItem.GetItem(oldRecordingJob.MediaType, oldRecordingJob.Capacity);
                    if (currentMediaItem != null)
                    {
                        panelBottom.SelectMediaType(currentMediaItem);
                    }
                }
                catch (System.InvalidOperationException err)
                {
                    Publisher.Tools.Reporting.WriteLogMessage(PoINT.Tools.Logging.LogType.Error, PoINT.Tools.Logging.LogLevel.Error,
                        Publisher.Tools.MessageID.ErrorChangeMediaTypeFailed, err);
                    PoINT.DORRODOR.Tools.MediaItem currentMediaItem = PoINT.DORRODOR.Tools.MediaItem.GetItem(oldRecordingJob.MediaType, oldRecordingJob.Capacity);
                    if (currentMediaItem != null)
                    {
                        panelBottom.SelectMediaType(currentMediaItem);
                    }
                }
                UpdateUIFromJob();
            }
        }

        /// <summary>
        /// Copies the options panel into the job settings and the print panel into the print job,
        /// then checks the recording speed. A null job is ignored.
        /// </summary>
        private void GetDataFromUI(PoINT.Core.IAudioRecordingJob recordingJob)
        {
            if (recordingJob != null)
            {
                panelBottom.GetJobSettings(recordingJob.Job);
                panelPrintSetup.GetPrintJobSettings(recordingJob.Job.PrintJob);

                Publisher.Controls.RecordingOptionsPanel.CheckAndAssignRecordingSpeed(recordingJob.Job);
            }
        }

        /// <summary>
        /// Shows the save dialog until a path passes validation or the user cancels, which returns
        /// null. The start folder comes from the AudioStorePath profile setting. The chosen folder
        /// is written back to that setting before validation, so it is kept even when the path is
        /// rejected. Any validation exception shows an error and reopens the dialog.
        /// </summary>
        private String GetImagePath(PoINT.Core.IAudioRecordingJob recordingJob)
        {
            String imagePath = null;
            if (recordingJob != null)
            {
                bool bContinue = false;
                do
                {
                    saveFileDialogImage.InitialDirectory = Publisher.Tools.ApplicationSettings.GetProfileString(
                        @"Config.Paths", "AudioStorePath", string.Empty);
                    saveFileDialogImage.Filter = DataJobPanel.GetFilterString(recordingJob.MediaType);
                    DialogResult result = saveFileDialogImage.ShowDialog();
                    if (result != DialogResult.OK)
                    {
                        break;
                    }
                    string newImagePath = saveFileDialogImage.FileName;
                    Publisher.Tools.ApplicationSettings.WriteProfileValue(
                        @"Config.Paths", "AudioStorePath", Path.GetDirectoryName(newImagePath));
                    try
                    {
                        DataJobPanel.ValidateAndCleanImagePath(newImagePath);
                        imagePath = newImagePath;
                        bContinue = true;
                    }
                    catch
                    {
                        Publisher.Tools.Reporting.ReportError(Properties.Resources.IDS_ERROR_VALIDATE_IMAGEPATH_FAILED);
                    }
                } while (!bContinue);
            }
            return imagePath;
        }

        /// <summary>
        /// Returns null when no job is selected.
        /// </summary>
        private PoINT.DORRODOR.Tools.MediaItem GetMediaItemOfSelectedJob()
        {
            PoINT.DORRODOR.Tools.MediaItem res = null;
            lock (comboBoxVolumes)
            {
                PoINT.Core.IAudioRecordingJob recordingJob = GetSelectedRecordingJob();
                if (recordingJob != null)
                {
                    res = PoINT.DORRODOR.Tools.MediaItem.GetItem(recordingJob.MediaType, recordingJob.Capacity);
                }
            }
            return res;
        }

        /// <summary>
        /// Resolves an entry by index the way GetSelectedRecordingJob resolves the selection. An
        /// out-of-range index, such as -1 after a removal, is caught and yields null.
        /// </summary>
        private PoINT.Core.IAudioRecordingJob GetRecordingJob(int index)
        {
            PoINT.Core.IAudioRecordingJob recordingJob = null;
            lock (comboBoxVolumes)
            {
                try
                {
                    ListItem selectedItem = (ListItem)comboBoxVolumes.Items[index];
                    if (selectedItem != null)
                    {
                        if (selectedItem.Tag == null)
                        {
                            recordingJob = m_audioRecordingJob;
                        }
                        else
                        {
                            recordingJob = selectedItem.Tag;
                        }
                    }
                }
                catch (ArgumentOutOfRangeException) { }
            }
            return recordingJob;
        }
        /// <summary>
        /// Returns null with no selection; the untagged entry resolves to the current job.
        /// </summary>
        private PoINT.Core.IAudioRecordingJob GetSelectedRecordingJob()
        {
            PoINT.Core.IAudioRecordingJob recordingJob = null;
            lock (comboBoxVolumes)
            {
                ListItem selectedItem = (ListItem)comboBoxVolumes.SelectedItem;
                if (selectedItem != null)
                {
                    if (selectedItem.Tag == null)
                    {
                        recordingJob = m_audioRecordingJob;
                    }
                    else
                    {
                        recordingJob = selectedItem.Tag;
                    }
                }
            }
            return recordingJob;
        }

        /// <summary>
        /// Builds a new current job from the panel's media, or the default when none is selected,
        /// then shows it. On an AvException the failure is logged and the field keeps its earlier
        /// value, which is null on first load.
        /// </summary>
        private void InitRecordingJob()
        {
            try
            {
                PoINT.DORRODOR.Tools.MediaItem newMediaItem = panelBottom.SelectedMediaItem;
                if (newMediaItem == null)
                {
                    newMediaItem = m_defaultMediaItem;
                }
                m_audioRecordingJob = new PoINT.Core.AudioRecordingJob((PoINT.AVSDK.Base.avMediaType)newMediaItem, newMediaItem.CapacityInBlocks);
                UpdateUIFromJob();
            }
            catch (PoINT.AVSDK.AvException errorException)
            {
                Publisher.Tools.Reporting.WriteLogMessage(PoINT.Tools.Logging.LogType.Error, PoINT.Tools.Logging.LogLevel.Error,
                    Publisher.Tools.MessageID.ErrorInitializeVolumeFailed, errorException);
            }
        }
        /// <summary>
        /// Resets the combo to one untagged, selected entry. m_lastSelectedIndex is set to that
        /// index, so the first UpdateUIFromJob does not save UI data into any job. The volume group
        /// is hidden without animation.
        /// </summary>
        private void InitVolumeCombo()
        {
            lock (comboBoxVolumes)
            {
                comboBoxVolumes.Items.Clear();
                int newItemIndex = comboBoxVolumes.Items.Add(new ListItem(Properties.Resources.IDS_CURRENT_VOLUME_NAME));
                if (newItemIndex > -1)
                {
                    //set to "CURRENT"
                    comboBoxVolumes.SelectedIndex = newItemIndex;
                }
                m_lastSelectedIndex = newItemIndex;
                ShowVolumeSelectionPanel(false, false);
            }
        }

        private bool IsSelectedVolumeFull()
        {
            bool bRet = true;
            lock (comboBoxVolumes)
            {
                // When nothing is selected, IsRecordingJobFull receives null and the result is
                // false.
                bRet = IsRecordingJobFull(GetSelectedRecordingJob());
            }
            return bRet;
        }

        /// <summary>
        /// Always true when oversizing is allowed; otherwise true only when the selected job is not
        /// over capacity.
        /// </summary>
        private bool IsVolumeWritable()
        {
            bool bRet = true;
            lock (comboBoxVolumes)
            {
                if (Publisher.Tools.StaticTools.IsOversizingAllowed() == false)
                {
                    try
                    {
                        bRet = !IsSelectedVolumeFull();
                    }
                    catch (PoINT.AVSDK.AvException)
                    {
                    }
                }
            }
            return bRet;
        }

        /// <summary>
        /// Removes the entry tagged with the job and selects the entry before it. For example, with
        /// entries 0, 1 and 2, removing 2 selects 1, and removing 1 selects 0. If no entry matches,
        /// index 0 is selected. The volume group hides once only one entry is left.
        /// </summary>
        private void RemoveJobFromVolumeCombo(PoINT.Core.IAudioRecordingJob recordingJob)
        {
            if (recordingJob == null)
            {
                throw new ArgumentNullException("recordingJob");
            }
            lock (comboBoxVolumes)
            {
                //set to last index or zero
                int newPos = 0;

                foreach (ListItem item in comboBoxVolumes.Items)
                {
                    if (item.Tag == recordingJob)
                    {
                        newPos = comboBoxVolumes.Items.IndexOf(item);
                        if (newPos > 0)
                        {
                            newPos--;
                        }
                        comboBoxVolumes.Items.Remove(item);
                        break;
                    }
                }
                // Skips the save of UI data into the removed entry's index, as described in
                // UpdateUIFromJob.
                m_lastSelectedIndex = -1;
                comboBoxVolumes.SelectedIndex = newPos;
                UpdateUIFromJob();
                ShowVolumeSelectionPanel(comboBoxVolumes.Items.Count > 1, Visible);
            }
        }

        private bool SeletedJobContainsTracks()
        {
            bool res = false;
            PoINT.Core.IAudioRecordingJob recordingJob = GetSelectedRecordingJob();
            if (recordingJob != null)
            {
                // True only when the selected job holds at least one track.
                res = recordingJob.TrackList.Length > 0;
            }
            return res;
        }

        /// <summary>
        /// Moves the main group down by m_panelOffset to show the volume group, or up to hide it,
        /// changing its height by the same amount so its bottom edge stays in place. Repeated
        /// requests for the current state return at once. When hiding, the volume group disappears
        /// before the slide; when showing, it appears after the slide or at once without animation.
        /// </summary>
        private void ShowVolumeSelectionPanel(bool bShow, bool bAnimate)
        {
            Point panelLocation = panelMainGroup.Location;
            if (bShow)
            {
                if (m_bVolumeGroupVisible)
                {
                    //do nothing;
                    return;
                }
                if (bAnimate)
                {
                    m_bShrinkPanel = false;
                    timerAnimate.Start();
                }
                else
                {
                    panelLocation.Y += m_panelOffset;
                    panelMainGroup.Location = panelLocation;
                    panelMainGroup.Height -= m_panelOffset;
                    panelVolumeGroup.Visible = true;
                }
                m_bVolumeGroupVisible = true;
            }
            else
            {
                if (!m_bVolumeGroupVisible)
                {
                    // do nothing;
                    return;
                }
                panelVolumeGroup.Visible = false;
                m_bVolumeGroupVisible = false;
                if (bAnimate)
                {
                    m_bShrinkPanel = true;
                    timerAnimate.Start();
                }
                else
                {
                    panelLocation.Y -= m_panelOffset;
                    panelMainGroup.Location = panelLocation;
                    panelMainGroup.Height += m_panelOffset;
                }
            }
        }

        /// <summary>
        /// Loads the job's volume and tracks into the browser and its settings into the options and
        /// print panels.
        /// </summary>
        private void SetDataToUI(PoINT.Core.IAudioRecordingJob recordingJob)
        {
            if (recordingJob != null)
            {
                panelAudioBrowser.SetVolumeData(recordingJob.Volume, recordingJob.TrackList);
                panelBottom.SetJob(recordingJob.Job);
                panelPrintSetup.SetPrintJobSettings(recordingJob.Job);
            }
        }

        /// <summary>
        /// Resolves the selected job. If the selection moved, the UI is first saved into the job at
        /// m_lastSelectedIndex, and only then does SetDataToUI overwrite the controls; reversing
        /// the order would copy the new job's data into the old one. With no selection nothing
        /// happens.
        /// </summary>
        private void UpdateUIFromJob()
        {
            lock (comboBoxVolumes)
            {
                ListItem listItem = (ListItem)comboBoxVolumes.SelectedItem;
                if (listItem == null)
                {
                    return;
                }
                PoINT.Core.IAudioRecordingJob recordingJob = null;
                if (listItem.Tag == null)
                {
                    recordingJob = m_audioRecordingJob;
                }
                else
                {
                    recordingJob = listItem.Tag;
                }
                bool bJobActive = false;
                panelBottom.Enabled = !bJobActive;
                panelPrintSetup.Enabled = !bJobActive;
                panelAudioBrowser.Enabled = !bJobActive;
                // The untagged current entry cannot be removed.
                buttonRemove.Enabled = (listItem.Tag != null && !bJobActive);
                int currentlySelectedIndex = comboBoxVolumes.SelectedIndex;
                // m_lastSelectedIndex is -1 after a removal. GetRecordingJob then returns null and
                // the save is skipped.
                if (currentlySelectedIndex != m_lastSelectedIndex)
                {
                    PoINT.Core.IAudioRecordingJob lastJob = GetRecordingJob(m_lastSelectedIndex);
                    if (lastJob != null)
                    {
                        GetDataFromUI(lastJob);
                    }
                    // Recorded after the save, so the next change saves into this job.
                    m_lastSelectedIndex = currentlySelectedIndex;
                }
                SetDataToUI(recordingJob);
            }
        }

        #endregion
    }
}
