using System;
using System.Drawing;
using System.Windows.Forms;

using PoINT.DORRODOR.Net;
using PoINT.DORRODOR.Tools;
using Publisher.Common;
using Publisher.Tools;
using Publisher.Views;

namespace Publisher.Controls
{
    /// <summary>
    /// The bottom panel of every job panel: the production unit (or the image recorder, which
    /// writes an image file instead) to record on, the medium, the number of copies, the link to
    /// the further job settings and the record button.
    /// </summary>
    public class RecordingOptionsPanel : UserControl
    {
        #region Public types

        public delegate void CancelEventHandler(object sender, CancelEventArgs args);
        public delegate void RecordButtonStatusHandler(object sender, RecordButtonStatusEventArgs args);

        #endregion

        #region Public events

        public event EventHandler RecordClicked;
        public event EventHandler DeviceChanged;
        public event EventHandler MediaTypeChanged;
        public event EventHandler LinkJobSettingsClicked;
        /// <summary>
        /// Raised before the user's choice of a device that has no recorder for the selected
        /// medium takes effect; a handler cancels it to keep the device selected before.
        /// </summary>
        public event CancelEventHandler BeforeDeviceChanged;
        /// <summary>
        /// Raised whenever the record button is about to be enabled, so the job panel can keep it
        /// disabled, e.g. while its job has no source.
        /// </summary>
        public event RecordButtonStatusHandler BeforeRecordButtonEnabled;

        #endregion

        #region Private data members

        private Label labelDevice;
        private Label labelMediaType;
        private Label labelCopies;
        private ComboBox comboBoxDevice;
        private ComboBox comboBoxMediaType;
        private NumericUpDown numericUpDownCopies;
        private LinkLabel linkLabelJobSettings;
        private Button buttonRecord;

        /// <summary>
        /// The entry selected before the user picks another, so a cancelled change can go back.
        /// </summary>
        private TagItem<IProductionUnit> m_selectedDeviceItem;
        /// <summary>
        /// What the job panel asked for with EnableRecordButton; the button also needs a device.
        /// </summary>
        private bool m_bRecordButtonEnabled;
        private bool m_bShowImageRecorder;
        private bool m_bShowLoadBalancingUnits;
        private bool m_bUseOnlyCDMedia;
        private bool m_bHideNumberOfCopiesSelection;
        private bool m_bHideMediaTypeSelection;
        private bool m_bHideAdvancedOptions;
        private string m_imageRecorderName;

        #endregion

        #region Public methods

        public RecordingOptionsPanel()
        {
            InitializeComponent();

            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecordingOptionsPanel));
            m_imageRecorderName = resources.GetString("ImageRecorderName");

            // The media list needs no server, so a medium can be selected before any device is
            // known.
            UpdateMediaTypeCombo();
        }

        public IProductionUnit GetSelectedProductionUnit()
        {
            IProductionUnit productionUnit = null;
            TagItem<IProductionUnit> item = comboBoxDevice.SelectedItem as TagItem<IProductionUnit>;
            if (item != null)
            {
                productionUnit = item.Tag;
            }
            return productionUnit;
        }

        /// <summary>
        /// The device of the selected production unit; null for the image recorder.
        /// </summary>
        public Device SelectedDevice
        {
            get
            {
                Device device = null;
                IProductionUnit productionUnit = GetSelectedProductionUnit();
                if (productionUnit != null)
                {
                    device = productionUnit.Device;
                }
                return device;
            }
        }

        /// <summary>
        /// The selected medium; null while the selection is hidden, since the job panel then
        /// chooses the medium itself.
        /// </summary>
        public MediaItem SelectedMediaItem
        {
            get
            {
                MediaItem mediaItem = null;
                if (!m_bHideMediaTypeSelection)
                {
                    mediaItem = comboBoxMediaType.SelectedItem as MediaItem;
                }
                return mediaItem;
            }
        }

        /// <summary>
        /// True if the image recorder is selected: the job is written to an image file, not sent
        /// to a production unit.
        /// </summary>
        public bool IsImageRecorderSelected
        {
            get
            {
                TagItem<IProductionUnit> item = comboBoxDevice.SelectedItem as TagItem<IProductionUnit>;
                return item != null && item.Tag == null;
            }
        }

        /// <summary>
        /// Audio CDs and (Super) Video CDs can only be written on CD media, so the media list then
        /// holds CD media only; the selection stays if it is one of them.
        /// </summary>
        public bool UseOnlyCDMedia
        {
            get
            {
                return m_bUseOnlyCDMedia;
            }
            set
            {
                m_bUseOnlyCDMedia = value;
                UpdateMediaTypeCombo();
            }
        }

        /// <summary>
        /// Offers the image recorder as a device; takes effect with the next UpdateDeviceCombo.
        /// </summary>
        public bool ShowImageRecorder
        {
            get
            {
                return m_bShowImageRecorder;
            }
            set
            {
                m_bShowImageRecorder = value;
            }
        }

        /// <summary>
        /// Offers the automatic selection among the devices of a server and cluster units; takes
        /// effect with the next UpdateDeviceCombo.
        /// </summary>
        public bool ShowLoadBalancingUnits
        {
            get
            {
                return m_bShowLoadBalancingUnits;
            }
            set
            {
                m_bShowLoadBalancingUnits = value;
            }
        }

        public bool HideNumberOfCopiesSelection
        {
            get
            {
                return m_bHideNumberOfCopiesSelection;
            }
            set
            {
                m_bHideNumberOfCopiesSelection = value;
                labelCopies.Visible = !value;
                numericUpDownCopies.Visible = !value;
            }
        }

        /// <summary>
        /// With the selection hidden the job panel sets the medium itself, so GetJobSettings
        /// leaves the job's medium as it is and SelectedMediaItem is null.
        /// </summary>
        public bool HideMediaTypeSelection
        {
            get
            {
                return m_bHideMediaTypeSelection;
            }
            set
            {
                m_bHideMediaTypeSelection = value;
                labelMediaType.Visible = !value;
                comboBoxMediaType.Visible = !value;
            }
        }

        public bool HideAdvancedOptions
        {
            get
            {
                return m_bHideAdvancedOptions;
            }
            set
            {
                m_bHideAdvancedOptions = value;
                linkLabelJobSettings.Visible = !value;
            }
        }

        /// <summary>
        /// Selects the entry of the given medium; a medium not in the list leaves the selection as
        /// it is. Like any selection made by the job panel, it raises no MediaTypeChanged.
        /// </summary>
        public void SelectMediaType(MediaItem mediaItem)
        {
            if (mediaItem != null)
            {
                foreach (MediaItem item in comboBoxMediaType.Items)
                {
                    if (item.IsEqual(mediaItem))
                    {
                        comboBoxMediaType.SelectedItem = item;
                        break;
                    }
                }
            }
            UpdateRecordButton();
        }

        /// <summary>
        /// Selects the entry of the given production unit. Null selects the automatic selection
        /// among all devices (a load balancing or cluster unit), if there is one.
        /// </summary>
        public void SelectDeviceFromAdapter(IProductionUnit productionUnit)
        {
            TagItem<IProductionUnit> selectedItem = null;
            foreach (TagItem<IProductionUnit> item in comboBoxDevice.Items)
            {
                if (item.Tag != null)
                {
                    if (productionUnit == null ? (item.Tag.IsLoadBalancingUnit || item.Tag.IsClusterUnit) : item.Tag.IsEqual(productionUnit))
                    {
                        selectedItem = item;
                        break;
                    }
                }
            }
            if (selectedItem != null && selectedItem != m_selectedDeviceItem)
            {
                comboBoxDevice.SelectedItem = selectedItem;
                m_selectedDeviceItem = selectedItem;
                OnDeviceChanged();
            }
        }

        /// <summary>
        /// Fills the device list with the production units known now. The selected unit stays
        /// selected while it is there; otherwise the first entry is selected and DeviceChanged is
        /// raised.
        /// </summary>
        public void UpdateDeviceCombo()
        {
            TagItem<IProductionUnit> lastItem = m_selectedDeviceItem;
            m_selectedDeviceItem = null;

            comboBoxDevice.BeginUpdate();
            comboBoxDevice.Items.Clear();
            foreach (IProductionUnit productionUnit in CommunicationClient.GetInstance().GetProductionUnits(m_bShowLoadBalancingUnits))
            {
                // The automatic selection has no server of its own, so it is shown by its name only.
                TagItem<IProductionUnit> item = new TagItem<IProductionUnit>(productionUnit.IsLoadBalancingUnit ? productionUnit.Device.Name : productionUnit.Device.FullName, productionUnit);
                comboBoxDevice.Items.Add(item);
                if (IsSameEntry(lastItem, item))
                {
                    m_selectedDeviceItem = item;
                }
            }
            if (m_bShowImageRecorder)
            {
                TagItem<IProductionUnit> item = new TagItem<IProductionUnit>(m_imageRecorderName);
                comboBoxDevice.Items.Add(item);
                if (IsSameEntry(lastItem, item))
                {
                    m_selectedDeviceItem = item;
                }
            }
            if (m_selectedDeviceItem == null && comboBoxDevice.Items.Count > 0)
            {
                m_selectedDeviceItem = (TagItem<IProductionUnit>)comboBoxDevice.Items[0];
            }
            comboBoxDevice.SelectedItem = m_selectedDeviceItem;
            comboBoxDevice.EndUpdate();

            if (IsSameEntry(lastItem, m_selectedDeviceItem))
            {
                UpdateRecordButton();
            }
            else
            {
                OnDeviceChanged();
            }
        }

        /// <summary>
        /// The button is enabled only if the job panel asks for it, a device is selected and no
        /// BeforeRecordButtonEnabled handler says otherwise. The handlers are asked again whenever
        /// the device or the medium changes.
        /// </summary>
        public void EnableRecordButton(bool enable)
        {
            m_bRecordButtonEnabled = enable;
            UpdateRecordButton();
        }

        /// <summary>
        /// Writes the number of copies and the medium into the job. A BD medium takes its capacity
        /// with or without defect management as the selected device is set up.
        /// </summary>
        public void GetJobSettings(Job job)
        {
            if (job != null)
            {
                if (!HideNumberOfCopiesSelection)
                {
                    job.NumberOfCopies = (int)numericUpDownCopies.Value;
                }
                MediaItem mediaItem = SelectedMediaItem;
                if (mediaItem != null)
                {
                    job.MediaType = GetMediaType(mediaItem, SelectedDevice);
                }
            }
        }

        /// <summary>
        /// Shows the number of copies and the medium of the job; a job without a known medium
        /// leaves the medium selection as it is.
        /// </summary>
        public void SetJob(Job job)
        {
            if (job != null)
            {
                StaticTools.SetNumericUpDownValue(numericUpDownCopies, job.NumberOfCopies);
                SelectMediaType(MediaItem.GetItem(job.MediaType));
            }
        }

        /// <summary>
        /// Shows the number of copies and the medium stored in an image's table of contents.
        /// </summary>
        public void SetJob(PoINT.Tools.TOCHeader header)
        {
            if (header != null)
            {
                StaticTools.SetNumericUpDownValue(numericUpDownCopies, header.NumberOfCopies);
                SelectMediaType(MediaItem.GetBestItem(MediaItem.MapTOCMediaTypeToAVSDKMediaType(header.MediaType), (uint)header.Capacity));
            }
        }

        #endregion

        #region Static members

        /// <summary>
        /// Copies the settings made in the job options dialog (kept in source) into a job built
        /// from the job panel. The number of copies, the medium and the print settings are the
        /// job panel's own and stay as they are.
        /// </summary>
        public static void CopyCommonJobSettings(Job job, Job source)
        {
            if (job == null)
            {
                throw new ArgumentNullException("job");
            }
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            job.EnableBURNProof = source.EnableBURNProof;
            job.EnableSimulation = source.EnableSimulation;
            job.EnableVerification = source.EnableVerification;
            job.EnableFastMediaCheck = source.EnableFastMediaCheck;
            job.EnableFullMediaCheck = source.EnableFullMediaCheck;
            job.SpareType = source.SpareType;
            job.NumberOfSpareMedia = source.NumberOfSpareMedia;
            job.Speed = source.Speed;
            job.IsSplittable = source.IsSplittable;
        }

        /// <summary>
        /// #26334 - makes the job's recording speed one its medium offers: an undefined speed takes
        /// the speed set up for CD, DVD, BD or HD DVD, and a speed the medium does not offer (e.g.
        /// a CD speed kept after changing to DVD) becomes the maximum speed.
        /// </summary>
        public static void CheckAndAssignRecordingSpeed(Job job)
        {
            if (job == null)
            {
                throw new ArgumentNullException("job");
            }
            DataMode dataMode = MediaItem.GetDataModeFromMediaType(job.MediaType.Type);
            int speed = job.Speed;
            if (speed == ApplicationSettingsConstants.UNDEFINED_JOB_SPEED)
            {
                speed = ApplicationSettings.GetProfileInt(ApplicationSettingsConstants.ConfigSettings, ApplicationSettings.GetProfileKeyFromDataMode(dataMode), ApplicationSettingsConstants.MAXIMUM_JOB_SPEED);
            }
            if (!IsSpeedOffered(dataMode, speed))
            {
                speed = ApplicationSettingsConstants.MAXIMUM_JOB_SPEED;
            }
            job.Speed = speed;
        }

        /// <summary>
        /// The media type to record a medium on the given device; null stands for no device.
        /// </summary>
        internal static MediaType GetMediaType(MediaItem mediaItem, Device device)
        {
            MediaType mediaType;
            if (mediaItem.IsBDMediaType && device != null)
            {
                mediaType = mediaItem.GetMediaType(device.IsDefectManagementEnabled);
            }
            else
            {
                mediaType = mediaItem.GetMediaType();
            }
            return mediaType;
        }

        /// <summary>
        /// True if the speed is one of the speeds offered for the medium's kind, i.e. one of the
        /// speeds of the speed combos (see SpeedComboExtensions).
        /// </summary>
        private static bool IsSpeedOffered(DataMode dataMode, int speed)
        {
            bool bOffered = false;
            bool bMore = true;
            int i = 0;
            UInt32 speedFactor = 0;
            UInt32 puSize = 0;
            string text = String.Empty;

            while (bMore && !bOffered)
            {
                switch (dataMode)
                {
                    case DataMode.DVD:
                        bMore = SpeedManager.GetDvdSpeed(i++, ref speedFactor, ref puSize, ref text);
                        break;
                    case DataMode.BD:
                        bMore = SpeedManager.GetBdSpeed(i++, ref speedFactor, ref puSize, ref text);
                        break;
                    case DataMode.HDDVD:
                        bMore = SpeedManager.GetHDDVDSpeed(i++, ref speedFactor, ref puSize, ref text);
                        break;
                    default:
                        bMore = SpeedManager.GetCDSpeed(i++, ref speedFactor, ref puSize, ref text);
                        break;
                }
                bOffered = bMore && (int)speedFactor == speed;
            }
            return bOffered;
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecordingOptionsPanel));
            this.labelDevice = new System.Windows.Forms.Label();
            this.labelMediaType = new System.Windows.Forms.Label();
            this.labelCopies = new System.Windows.Forms.Label();
            this.comboBoxDevice = new System.Windows.Forms.ComboBox();
            this.comboBoxMediaType = new System.Windows.Forms.ComboBox();
            this.numericUpDownCopies = new System.Windows.Forms.NumericUpDown();
            this.linkLabelJobSettings = new System.Windows.Forms.LinkLabel();
            this.buttonRecord = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCopies)).BeginInit();
            this.SuspendLayout();
            // 
            // labelDevice
            // 
            resources.ApplyResources(this.labelDevice, "labelDevice");
            this.labelDevice.Name = "labelDevice";
            // 
            // labelMediaType
            // 
            resources.ApplyResources(this.labelMediaType, "labelMediaType");
            this.labelMediaType.Name = "labelMediaType";
            // 
            // labelCopies
            // 
            resources.ApplyResources(this.labelCopies, "labelCopies");
            this.labelCopies.Name = "labelCopies";
            // 
            // comboBoxDevice
            // 
            resources.ApplyResources(this.comboBoxDevice, "comboBoxDevice");
            this.comboBoxDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDevice.Name = "comboBoxDevice";
            this.comboBoxDevice.SelectionChangeCommitted += new System.EventHandler(this.comboBoxDevice_SelectionChangeCommitted);
            // 
            // comboBoxMediaType
            // 
            resources.ApplyResources(this.comboBoxMediaType, "comboBoxMediaType");
            this.comboBoxMediaType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMediaType.Name = "comboBoxMediaType";
            this.comboBoxMediaType.SelectionChangeCommitted += new System.EventHandler(this.comboBoxMediaType_SelectionChangeCommitted);
            // 
            // numericUpDownCopies
            // 
            resources.ApplyResources(this.numericUpDownCopies, "numericUpDownCopies");
            this.numericUpDownCopies.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.numericUpDownCopies.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownCopies.Name = "numericUpDownCopies";
            this.numericUpDownCopies.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // linkLabelJobSettings
            // 
            resources.ApplyResources(this.linkLabelJobSettings, "linkLabelJobSettings");
            this.linkLabelJobSettings.Name = "linkLabelJobSettings";
            this.linkLabelJobSettings.TabStop = true;
            this.linkLabelJobSettings.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelJobSettings_LinkClicked);
            // 
            // buttonRecord
            // 
            resources.ApplyResources(this.buttonRecord, "buttonRecord");
            this.buttonRecord.Name = "buttonRecord";
            this.buttonRecord.Click += new System.EventHandler(this.buttonRecord_Click);
            // 
            // RecordingOptionsPanel
            // 
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.buttonRecord);
            this.Controls.Add(this.linkLabelJobSettings);
            this.Controls.Add(this.numericUpDownCopies);
            this.Controls.Add(this.comboBoxMediaType);
            this.Controls.Add(this.comboBoxDevice);
            this.Controls.Add(this.labelCopies);
            this.Controls.Add(this.labelMediaType);
            this.Controls.Add(this.labelDevice);
            this.Name = "RecordingOptionsPanel";
            resources.ApplyResources(this, "$this");
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.RecordingOptionsPanel_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCopies)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Private members

        private void RecordingOptionsPanel_Paint(object sender, PaintEventArgs e)
        {
            // A line along the top edge parts the panel from the job panel above.
            Rectangle rect = ClientRectangle;
            rect.Height = 1;
            StaticTools.DrawLine(e.Graphics, rect);
        }

        private void comboBoxDevice_SelectionChangeCommitted(object sender, EventArgs e)
        {
            TagItem<IProductionUnit> item = comboBoxDevice.SelectedItem as TagItem<IProductionUnit>;
            if (item == null || item == m_selectedDeviceItem) return;

            // Only a device without a recorder for the selected medium is asked about; the image
            // recorder (no device) writes any medium.
            MediaItem mediaItem = SelectedMediaItem;
            Device device = (item.Tag != null) ? item.Tag.Device : null;
            if (BeforeDeviceChanged != null && mediaItem != null && !DataJobPanel.IsMediaTypeSupported(device, mediaItem))
            {
                CancelEventArgs args = new CancelEventArgs();
                BeforeDeviceChanged(this, args);
                if (args.Cancel)
                {
                    comboBoxDevice.SelectedItem = m_selectedDeviceItem;
                    return;
                }
            }
            m_selectedDeviceItem = item;
            OnDeviceChanged();
        }

        private void comboBoxMediaType_SelectionChangeCommitted(object sender, EventArgs e)
        {
            UpdateRecordButton();
            if (MediaTypeChanged != null) MediaTypeChanged(this, EventArgs.Empty);
        }

        private void linkLabelJobSettings_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (LinkJobSettingsClicked != null) LinkJobSettingsClicked(this, EventArgs.Empty);
        }

        private void buttonRecord_Click(object sender, EventArgs e)
        {
            if (RecordClicked != null) RecordClicked(this, EventArgs.Empty);
        }

        /// <summary>
        /// True if both entries stand for the same production unit, or both for the image
        /// recorder, or both are null.
        /// </summary>
        private static bool IsSameEntry(TagItem<IProductionUnit> item1, TagItem<IProductionUnit> item2)
        {
            if (item1 == null || item2 == null) return item1 == item2;
            if (item1.Tag == null || item2.Tag == null) return item1.Tag == item2.Tag;
            return item1.Tag.IsEqual(item2.Tag);
        }

        private void OnDeviceChanged()
        {
            UpdateRecordButton();
            if (DeviceChanged != null) DeviceChanged(this, EventArgs.Empty);
        }

        private void UpdateRecordButton()
        {
            bool enable = m_bRecordButtonEnabled && comboBoxDevice.SelectedItem != null;
            if (enable && BeforeRecordButtonEnabled != null)
            {
                RecordButtonStatusEventArgs args = new RecordButtonStatusEventArgs(enable);
                BeforeRecordButtonEnabled(this, args);
                enable = args.Enable;
            }
            buttonRecord.Enabled = enable;
        }

        /// <summary>
        /// Lists the known media, or the CD media only; the selected medium stays selected if it
        /// is still listed, otherwise the first one is selected.
        /// </summary>
        private void UpdateMediaTypeCombo()
        {
            MediaItem selectedItem = comboBoxMediaType.SelectedItem as MediaItem;
            comboBoxMediaType.Items.Clear();
            foreach (MediaItem item in MediaItem.MediaItemList)
            {
                if (!m_bUseOnlyCDMedia || MediaItem.GetDataModeFromMediaType(item) == DataMode.CD)
                {
                    comboBoxMediaType.Items.Add(item);
                }
            }
            SelectMediaType(selectedItem);
            if (comboBoxMediaType.SelectedItem == null && comboBoxMediaType.Items.Count > 0)
            {
                comboBoxMediaType.SelectedIndex = 0;
            }
        }

        #endregion
    }
}
