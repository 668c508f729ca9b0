/*
 * Shows one source drive's disc in a modal dialog. The static ShowDialog opens the device if it is
 * closed and lets SetDevice copy the disc's medium, state, sessions, sizes, file systems and
 * tracks into labels and the track list. It then closes the device again and shows the dialog, so
 * the dialog itself never touches the drive. The resource manager made in InitializeComponent
 * supplies both the layout and the words SetDevice looks up. OnPaint underlines the two section
 * headings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using PoINT.AVSDK.Base;
using PoINT.DORRODOR.Tools;
using Publisher.Tools;
using Device = PoINT.AVSDK.Device;

namespace PoINT.DORRODOR.Dialogs
{
    /// <summary>
    /// Shows the disc in a source drive: its medium, state, sessions, capacity and file systems,
    /// and its tracks.
    /// </summary>
    internal class DiscInfoDialog : Form
    {
        /// <summary>
        /// Data sectors hold 2048 bytes, audio sectors 2352.
        /// </summary>
        private const ulong DATA_BLOCK_SIZE = 2048;
        private const ulong AUDIO_BLOCK_SIZE = 2352;

        private System.Windows.Forms.Panel panelTitle;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Label labelSubtitle;
        private System.Windows.Forms.Label labelDisc;
        private System.Windows.Forms.Label labelMediumCaption;
        private System.Windows.Forms.Label labelMedium;
        private System.Windows.Forms.Label labelStatusCaption;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.Label labelSessionsCaption;
        private System.Windows.Forms.Label labelSessions;
        private System.Windows.Forms.Label labelCapacityCaption;
        private System.Windows.Forms.Label labelCapacity;
        private System.Windows.Forms.Label labelFreeSpaceCaption;
        private System.Windows.Forms.Label labelFreeSpace;
        private System.Windows.Forms.Label labelFileSystemsCaption;
        private System.Windows.Forms.Label labelFileSystems;
        private System.Windows.Forms.Label labelTracks;
        private System.Windows.Forms.ListView listViewTracks;
        private System.Windows.Forms.ColumnHeader columnHeaderTrack;
        private System.Windows.Forms.ColumnHeader columnHeaderSession;
        private System.Windows.Forms.ColumnHeader columnHeaderType;
        private System.Windows.Forms.ColumnHeader columnHeaderStart;
        private System.Windows.Forms.ColumnHeader columnHeaderSize;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Button buttonClose;

        /// <summary>
        /// Also holds the words for the disc state and the track types.
        /// </summary>
        private ComponentResourceManager resources;

        /// <summary>
        /// Private, so the static ShowDialog is the only way in and the device is always read
        /// before the dialog shows.
        /// </summary>
        private DiscInfoDialog()
        {
            // This creates the resource manager that SetDevice later reads its words from, so it
            // must come first.
            InitializeComponent();
        }

        /// <summary>
        /// A device that is not open is opened for reading the disc and closed again before the
        /// dialog shows; an AvException from reading reaches the caller.
        /// </summary>
        public static DialogResult ShowDialog(Device device)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            // The form is disposed once its modal loop returns, whether SetDevice succeeded or
            // threw.
            using (DiscInfoDialog dialog = new DiscInfoDialog())
            {
                bool wasOpen = device.IsOpen;
                if (!wasOpen)
                {
                    device.Open();
                }
                try
                {
                    // Inside the try, so a read that throws still closes a device this method
                    // opened; the dialog is then never shown.
                    dialog.SetDevice(device);
                }
                finally
                {
                    if (!wasOpen)
                    {
                        device.Close();
                    }
                }
                // By now the device is back in its former state; the dialog shows only the copied
                // texts.
                return dialog.ShowDialog();
            }
        }

        private void SetDevice(Device device)
        {
            // Trim removes only outer spaces, so an empty revision drops the trailing space, while
            // an empty middle part still leaves a doubled space.
            labelSubtitle.Text = string.Format("{0} {1} {2}", device.DeviceInfo.VendorID, device.DeviceInfo.ProductID, device.DeviceInfo.RevisionNumber).Trim();

            PoINT.AVSDK.DiscInfo discInfo = device.DiscInfo;
            labelMedium.Text = MediaItem.GetMediaTypeString(discInfo.Media);
            if (discInfo.Type == avDiscType.avDT_Empty)
            {
                labelStatus.Text = resources.GetString("textEmpty");
            }
            else
            {
                // A non-empty disc counts as open or closed only by whether its last session is
                // open.
                labelStatus.Text = resources.GetString(discInfo.IsSessionOpen ? "textOpen" : "textClosed");
            }
            labelSessions.Text = discInfo.Sessions.ToString(Publisher.Program.NumberFormat);
            // Capacity and free space are counted in data blocks: 359,847 blocks times 2048 give
            // 736,966,656 bytes.
            labelCapacity.Text = StaticTools.CreateSizeString(discInfo.Capacity * DATA_BLOCK_SIZE);
            labelFreeSpace.Text = StaticTools.CreateSizeString(discInfo.FreeSpace * DATA_BLOCK_SIZE);
            labelFileSystems.Text = GetFileSystemsString(discInfo.FileSystems);

            // Tracks are numbered from the disc's first track on.
            uint trackNumber = discInfo.FirstTrack;
            foreach (avTrackInfo track in device.Tracks)
            {
                // Only CD digital audio counts as audio; every other mode is sized with data
                // sectors.
                bool audio = (track.Mode == avDataMode.avDM_CD_DigitalAudio);
                ListViewItem item = new ListViewItem(trackNumber.ToString(Publisher.Program.NumberFormat));
                item.SubItems.Add(track.Session.ToString(Publisher.Program.NumberFormat));
                item.SubItems.Add(resources.GetString(audio ? "textAudio" : "textData"));
                // The start is the logical block address as a plain number, not a size.
                item.SubItems.Add(track.LogStartAddr.ToString(Publisher.Program.NumberFormat));
                // An audio track of 1000 sectors gives 2,352,000 bytes; the same length as data
                // gives 2,048,000.
                item.SubItems.Add(StaticTools.CreateSizeString(track.Length * (audio ? AUDIO_BLOCK_SIZE : DATA_BLOCK_SIZE)));
                listViewTracks.Items.Add(item);
                // With FirstTrack 3 and three tracks, the rows read 3, 4 and 5.
                trackNumber++;
            }
        }

        /// <summary>
        /// The names of the file systems are the same in every language; a disc without one of
        /// them shows a dash.
        /// </summary>
        private static string GetFileSystemsString(avFileSystems fileSystems)
        {
            List<string> names = new List<string>();
            if ((fileSystems & avFileSystems.AV_VOFS_ISO) != 0)
                names.Add("ISO 9660");
            if ((fileSystems & avFileSystems.AV_VOFS_JOLIET) != 0)
                names.Add("Joliet");
            if ((fileSystems & avFileSystems.AV_VOFS_UDF) != 0)
                names.Add("UDF");
            // ISO and UDF together give "ISO 9660, UDF", always in this fixed order.
            return (names.Count > 0) ? string.Join(", ", names.ToArray()) : "-";
        }

        /// <summary>
        /// Hooked only to labelDisc and labelTracks, the two section headings.
        /// </summary>
        private void OnPaint(object sender, PaintEventArgs e)
        {
            // This is an exact type match, so a class derived from Label gets no line.
            if (sender.GetType() == typeof(Label))
            {
                Label label = (Label)sender;
                // The line is drawn across the label's whole client area.
                StaticTools.DrawLine(e.Graphics, label.ClientRectangle);
            }
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.resources = new System.ComponentModel.ComponentResourceManager(typeof(DiscInfoDialog));
            this.panelTitle = new System.Windows.Forms.Panel();
            this.labelSubtitle = new System.Windows.Forms.Label();
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelDisc = new System.Windows.Forms.Label();
            this.labelMediumCaption = new System.Windows.Forms.Label();
            this.labelMedium = new System.Windows.Forms.Label();
            this.labelStatusCaption = new System.Windows.Forms.Label();
            this.labelStatus = new System.Windows.Forms.Label();
            this.labelSessionsCaption = new System.Windows.Forms.Label();
            this.labelSessions = new System.Windows.Forms.Label();
            this.labelCapacityCaption = new System.Windows.Forms.Label();
            this.labelCapacity = new System.Windows.Forms.Label();
            this.labelFreeSpaceCaption = new System.Windows.Forms.Label();
            this.labelFreeSpace = new System.Windows.Forms.Label();
            this.labelFileSystemsCaption = new System.Windows.Forms.Label();
            this.labelFileSystems = new System.Windows.Forms.Label();
            this.labelTracks = new System.Windows.Forms.Label();
            this.listViewTracks = new System.Windows.Forms.ListView();
            this.columnHeaderTrack = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderSession = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderType = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderStart = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderSize = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.panelBottom = new System.Windows.Forms.Panel();
            this.buttonClose = new System.Windows.Forms.Button();
            this.panelTitle.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTitle
            // 
            resources.ApplyResources(this.panelTitle, "panelTitle");
            this.panelTitle.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panelTitle.Controls.Add(this.labelSubtitle);
            this.panelTitle.Controls.Add(this.labelTitle);
            this.panelTitle.Name = "panelTitle";
            // 
            // labelSubtitle
            // 
            resources.ApplyResources(this.labelSubtitle, "labelSubtitle");
            this.labelSubtitle.Name = "labelSubtitle";
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.Name = "labelTitle";
            // 
            // labelDisc
            // 
            resources.ApplyResources(this.labelDisc, "labelDisc");
            this.labelDisc.Name = "labelDisc";
            this.labelDisc.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
            // 
            // labelMediumCaption
            // 
            resources.ApplyResources(this.labelMediumCaption, "labelMediumCaption");
            this.labelMediumCaption.Name = "labelMediumCaption";
            // 
            // labelMedium
            // 
            resources.ApplyResources(this.labelMedium, "labelMedium");
            this.labelMedium.Name = "labelMedium";
            // 
            // labelStatusCaption
            // 
            resources.ApplyResources(this.labelStatusCaption, "labelStatusCaption");
            this.labelStatusCaption.Name = "labelStatusCaption";
            // 
            // labelStatus
            // 
            resources.ApplyResources(this.labelStatus, "labelStatus");
            this.labelStatus.Name = "labelStatus";
            // 
            // labelSessionsCaption
            // 
            resources.ApplyResources(this.labelSessionsCaption, "labelSessionsCaption");
            this.labelSessionsCaption.Name = "labelSessionsCaption";
            // 
            // labelSessions
            // 
            resources.ApplyResources(this.labelSessions, "labelSessions");
            this.labelSessions.Name = "labelSessions";
            // 
            // labelCapacityCaption
            // 
            resources.ApplyResources(this.labelCapacityCaption, "labelCapacityCaption");
            this.labelCapacityCaption.Name = "labelCapacityCaption";
            // 
            // labelCapacity
            // 
            resources.ApplyResources(this.labelCapacity, "labelCapacity");
            this.labelCapacity.Name = "labelCapacity";
            // 
            // labelFreeSpaceCaption
            // 
            resources.ApplyResources(this.labelFreeSpaceCaption, "labelFreeSpaceCaption");
            this.labelFreeSpaceCaption.Name = "labelFreeSpaceCaption";
            // 
            // labelFreeSpace
            // 
            resources.ApplyResources(this.labelFreeSpace, "labelFreeSpace");
            this.labelFreeSpace.Name = "labelFreeSpace";
            // 
            // labelFileSystemsCaption
            // 
            resources.ApplyResources(this.labelFileSystemsCaption, "labelFileSystemsCaption");
            this.labelFileSystemsCaption.Name = "labelFileSystemsCaption";
            // 
            // labelFileSystems
            // 
            resources.ApplyResources(this.labelFileSystems, "labelFileSystems");
            this.labelFileSystems.Name = "labelFileSystems";
            // 
            // labelTracks
            // 
            resources.ApplyResources(this.labelTracks, "labelTracks");
            this.labelTracks.Name = "labelTracks";
            this.labelTracks.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
            // 
            // listViewTracks
            // 
            resources.ApplyResources(this.listViewTracks, "listViewTracks");
            this.listViewTracks.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderTrack,
            this.columnHeaderSession,
            this.columnHeaderType,
            this.columnHeaderStart,
            this.columnHeaderSize});
            this.listViewTracks.FullRowSelect = true;
            this.listViewTracks.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewTracks.Name = "listViewTracks";
            this.listViewTracks.UseCompatibleStateImageBehavior = false;
            this.listViewTracks.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderTrack
            // 
            resources.ApplyResources(this.columnHeaderTrack, "columnHeaderTrack");
            // 
            // columnHeaderSession
            // 
            resources.ApplyResources(this.columnHeaderSession, "columnHeaderSession");
            // 
            // columnHeaderType
            // 
            resources.ApplyResources(this.columnHeaderType, "columnHeaderType");
            // 
            // columnHeaderStart
            // 
            resources.ApplyResources(this.columnHeaderStart, "columnHeaderStart");
            // 
            // columnHeaderSize
            // 
            resources.ApplyResources(this.columnHeaderSize, "columnHeaderSize");
            // 
            // panelBottom
            // 
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panelBottom.Controls.Add(this.buttonClose);
            this.panelBottom.Name = "panelBottom";
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonClose.Name = "buttonClose";
            // 
            // DiscInfoDialog
            // 
            this.AcceptButton = this.buttonClose;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.buttonClose;
            this.Controls.Add(this.listViewTracks);
            this.Controls.Add(this.labelTracks);
            this.Controls.Add(this.labelFileSystems);
            this.Controls.Add(this.labelFileSystemsCaption);
            this.Controls.Add(this.labelFreeSpace);
            this.Controls.Add(this.labelFreeSpaceCaption);
            this.Controls.Add(this.labelCapacity);
            this.Controls.Add(this.labelCapacityCaption);
            this.Controls.Add(this.labelSessions);
            this.Controls.Add(this.labelSessionsCaption);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.labelStatusCaption);
            this.Controls.Add(this.labelMedium);
            this.Controls.Add(this.labelMediumCaption);
            this.Controls.Add(this.labelDisc);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiscInfoDialog";
            this.ShowInTaskbar = false;
            this.panelTitle.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
