/*
 * Keeps an ordered list of audio file paths in step with a Volume object and shows it as numbered
 * rows in a list view, with a bar that compares the volume's used space with its capacity in
 * minutes. Tracks arrive through the file dialog, drag and drop, or paste. Each path goes through
 * InsertFileObject, which adds it to the volume and then to m_trackList, and afterwards UpdateUI
 * rebuilds the rows, the usage bar and the button states. Removal asks the host for a replacement
 * volume through VolumeReinitializationRequired and re-adds the remaining paths. The host must
 * call SetVolumeData before editing starts, because most methods dereference m_volume, and it
 * learns of changes through ListingChanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PoINT.AVSDK;
using PoINT.AVSDK.IO;
using PoINT.Common;
using PoINT.Tools.Logging;
using Publisher.Common;
using Publisher.Properties;
using Publisher.Tools;
using Volume = Publisher.Tools.Volume;

namespace Publisher.Controls
{
    public partial class AudioBrowser : UserControl
    {
        /// <summary>
        /// 75 sectors per second times 60 seconds. Integer division by this value turns a sector
        /// count into whole minutes, e.g. 360000 sectors / 4500 = 80 minutes.
        /// </summary>
        private const UInt64 c_SectorsPerMinute = 4500;

        /// <summary>
        /// Holds the Tag paths taken by CopyFiles. PasteFiles does not clear it, so the same paths
        /// can be pasted again and again, and each paste appends another copy of each track.
        /// </summary>
        private List<string> m_copyBuffer;
        /// <summary>
        /// Ordered full paths of the tracks. UpdateList builds row i from entry i, and MoveUp,
        /// MoveDown and PlaySelectedFile rely on that match by using a list view index directly as
        /// an index into this list.
        /// </summary>
        private List<string> m_trackList;
        /// <summary>
        /// Null until SetVolumeData gives it a value. AddTrackListToVolume replaces it with the
        /// volume that the VolumeReinitializationRequired handler returns.
        /// </summary>
        private Volume m_volume;
        /// <summary>
        /// Only created outside design mode. StopPlayback and PlaySelectedFile use it without a
        /// null check.
        /// </summary>
        private MediaPlayer m_mediaPlayer;

        /// <summary>
        /// Raised with null event args after tracks are dropped, added, pasted or removed, so
        /// handlers must not read e.
        /// </summary>
        public event EventHandler ListingChanged;
        /// <summary>
        /// The control does not empty itself on Clear; it only passes the click to the host, which
        /// is expected to supply fresh data through SetVolumeData.
        /// </summary>
        public event EventHandler ClearClicked;
        /// <summary>
        /// The handler gets the current volume in VolumeEventArgs and may hand back another one in
        /// e.Volume. An InvalidOperationException or AvException thrown by the handler cancels the
        /// rebuild.
        /// </summary>
        public event VolumeEventHandler VolumeReinitializationRequired;

        public AudioBrowser()
        {
            InitializeComponent();

            m_trackList = new List<string>();
            m_copyBuffer = new List<string>();

            // create the same mediaplayer instance that is used by Collection Management
            if (!DesignMode)
            {
                // The Play button is shown only when MediaPlayer.IsSupported. UpdateButtons reads
                // that visibility, so a hidden Play button also stays disabled.
                m_mediaPlayer = new MediaPlayer();

                // is playback supported?
                buttonPlay.Visible = MediaPlayer.IsSupported;

                // set button availability
                UpdateButtons();
            }
        }

        #region Override

        /// <summary>
        /// Saves the list view layout under the key "AudioBrowserList", the same key
        /// AudioBrowser_Load reads. This runs on every Dispose call, whatever the disposing flag
        /// is, and before the child components are disposed.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            ListViewExtensions.WriteStatus( listView, "AudioBrowserList" );

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Public members

        /// <summary>
        /// Returns a new array on each call, so callers get the current order, including moves, but
        /// cannot change the internal list.
        /// </summary>
        public string[] TrackList
        {
            get
            {
                return m_trackList.ToArray();
            }
        }

        /// <summary>
        /// Does nothing if either argument is null, which leaves the previous volume and list in
        /// place. The paths are not added to the volume here; they are only copied for display, so
        /// the given volume is expected to already hold these tracks.
        /// </summary>
        public void SetVolumeData(Volume volume, string[] trackList)
        {
            // we requires a valid volume and track list
            if (volume != null && trackList != null)
            {
                // do we have a new volume object?
                if (m_volume != volume)
                {
                    m_volume = volume;
                }

                // Replaces the list rather than merging with it, so an empty array clears every
                // row.
                m_trackList.Clear();
                m_trackList.AddRange(trackList);

                UpdateUI();
            }
        }

        /// <summary>
        /// The button text goes back to Play only when Stop reports success; if Stop fails, the
        /// text stays as it was.
        /// </summary>
        public void StopPlayback()
        {
            // stop playback if it's running (this is necessary e.g. when the label is closed while playback is in progress)
            if (m_mediaPlayer.IsPlaying && m_mediaPlayer.Stop())
            {
                buttonPlay.Text = Resources.IDS_PLAY;
            }
        }

        #endregion

        #region Control methods

        /// <summary>
        /// Restores the column layout that Dispose saved under the same key.
        /// </summary>
        private void AudioBrowser_Load(object sender, EventArgs e)
        {
            ListViewExtensions.ReadStatus( listView, "AudioBrowserList" );
        }

        #endregion

        #region Listview methods

        /// <summary>
        /// The Control bit is tested with a mask, so Ctrl+Shift+C or Ctrl+Alt+V also copy or paste.
        /// Delete still asks for confirmation inside RemoveSelectedFiles.
        /// </summary>
        private void listView_KeyUp(Object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Delete:
                    RemoveSelectedFiles();
                    break;

                case Keys.C:
                    if ((e.Modifiers & Keys.Control) == Keys.Control)
                    {
                        CopyFiles();
                    }
                    break;

                case Keys.V:
                    if ((e.Modifiers & Keys.Control) == Keys.Control)
                    {
                        PasteFiles();
                    }
                    break;
            }
        }

        /// <summary>
        /// The effect is left at its default, and the drop refused, unless file names or text are
        /// offered. Move is set first, then replaced by Copy when the source allows Copy and bit 8
        /// of KeyState, the Ctrl key, is down. DragDrop treats both effects the same way.
        /// </summary>
        private void listView_DragOver(object sender, DragEventArgs e)
        {
            // is it a valid drop?
            if (e != null && e.Data != null)
            {
                // is it a file or (pre-xp only?) text drop?
                if (e.Data.GetDataPresent(DataFormats.FileDrop) ||
                    e.Data.GetDataPresent(DataFormats.StringFormat))
                {
                    // default
                    if ((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
                    {
                        e.Effect = DragDropEffects.Move;
                    }

                    // if ctrl key is pressed: copy
                    if ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy &&
                        (e.KeyState & 8) == 8)
                    {
                        e.Effect = DragDropEffects.Copy;
                    }
                }
            }
        }

        /// <summary>
        /// Each dropped file is inserted on its own, so one bad file does not stop the rest. Every
        /// failure is logged with its path, and a single summary error is shown at the end. Data
        /// without file names is read as one path string, and a null or empty string is skipped by
        /// InsertFileObject. Any exception type is caught here. The rows are rebuilt and
        /// ListingChanged is raised even when every insert failed.
        /// </summary>
        private void listView_DragDrop(Object sender, DragEventArgs e)
        {
            if (e == null || e.Data == null)
            {
                Reporting.ReportError(Resources.IDS_ERROR_DROP_ITEM_FAILED);
                return;
            }

            Boolean failed = false;
            // file object dropped?
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                String[] files = (String[])e.Data.GetData(DataFormats.FileDrop);
                foreach (String file in files)
                {
                    // insert file
                    try
                    {
                        InsertFileObject(file);
                    }
                    catch (Exception ex)
                    {
                        Reporting.WriteLogMessage(LogType.Error, LogLevel.Error, MessageID.ErrorAudioBuilderInsertTrackFailed, ex, file);
                        failed = true;
                    }
                }
            }
            else
            {
                String file = (String)e.Data.GetData(DataFormats.StringFormat);
                try // insert file
                {
                    InsertFileObject(file);
                }
                catch (Exception ex)
                {
                    Reporting.WriteLogMessage(LogType.Error, LogLevel.Error, MessageID.ErrorAudioBuilderInsertTrackFailed, ex, file);
                    failed = true;
                }
            }
            // show failure message
            if (failed)
            {
                Reporting.ReportError(Resources.IDS_ERROR_INSERT_TRACK_FAILED);
            }

            UpdateUI();
            FileListChanged();
        }


        private void listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        #endregion

        #region Button methods

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            AddFile();
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            RemoveSelectedFiles();
        }

        private void buttonClear_Click(object sender, EventArgs e)
        {
            if (ClearClicked != null)
            {
                ClearClicked(sender, e);
            }
        }

        private void buttonPlay_Click(object sender, EventArgs e)
        {
            PlaySelectedFile();
        }

        private void buttonUp_Click(object sender, EventArgs e)
        {
            MoveUp();
        }

        private void buttonDown_Click(object sender, EventArgs e)
        {
            MoveDown();
        }

        #endregion

        #region Contextmenu methods

        /// <summary>
        /// Runs each time the menu opens. Remove and Copy need at least one selected row, and Paste
        /// needs a non-empty copy buffer. Add is never disabled here.
        /// </summary>
        private void contextMenuListView_Popup(object sender, EventArgs e)
        {
            menuItemRemoveFile.Enabled = (listView.SelectedItems.Count > 0);
            menuItemCopy.Enabled = (listView.SelectedItems.Count > 0);
            menuItemPaste.Enabled = (m_copyBuffer.Count > 0);
        }

        private void menuItemAddFile_Click(object sender, EventArgs e)
        {
            AddFile();
        }

        private void menuItemRemoveFile_Click(object sender, EventArgs e)
        {
            RemoveSelectedFiles();
        }

        private void menuItemCopy_Click(object sender, EventArgs e)
        {
            CopyFiles();
        }

        private void menuItemPaste_Click(object sender, EventArgs e)
        {
            PasteFiles();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The start folder comes from the profile value AudioPath in Config.Paths. After OK, the
        /// folder of dialogAddFiles.FileName, the first selected file, is saved back there. Only
        /// AvException is caught per file, so any other exception from InsertFileObject leaves the
        /// loop before UpdateUI and FileListChanged run.
        /// </summary>
        private void AddFile()
        {
            // retrieve last path
            dialogAddFiles.InitialDirectory = ApplicationSettings.GetProfileString( "Config.Paths", "AudioPath", string.Empty );

            // get file locations
            if (dialogAddFiles.ShowDialog() == DialogResult.OK)
            {
                using (HourGlass hourGlass = new HourGlass(this))
                {
                    // remember directory of last folder
                    ApplicationSettings.WriteProfileValue( "Config.Paths", "AudioPath", Path.GetDirectoryName( dialogAddFiles.FileName ) );

                    Boolean failed = false;
                    foreach (String file in dialogAddFiles.FileNames)
                    {
                        // insert file
                        try
                        {
                            InsertFileObject(file);
                        }
                        catch (AvException ex)
                        {
                            Reporting.WriteLogMessage(LogType.Error, LogLevel.Error, MessageID.ErrorAudioBuilderInsertTrackFailed, ex, file);
                            failed = true;
                        }
                    }

                    // show failure message
                    if (failed)
                    {
                        Reporting.ReportError(Resources.ErrorInsertFDFailed);
                    }

                    UpdateUI();
                    FileListChanged();
                }
            }
        }

        /// <summary>
        /// Rebuilds the volume from a complete path list, since tracks are never removed from the
        /// volume one at a time. If the handler throws, m_trackList is left unchanged and an error
        /// is shown. Otherwise the list is replaced, and every path the volume rejects is taken out
        /// again. Example: [a, b, c] where b throws AvException leaves m_trackList as [a, c] with
        /// one error message. Without a subscriber, m_volume stays the same object.
        /// </summary>
        private void AddTrackListToVolume(string[] trackList)
        {
            // check parameter
            if (trackList != null)
            {
                Boolean failed = false;

                // raise event
                if (VolumeReinitializationRequired != null)
                {
                    VolumeEventArgs e = new VolumeEventArgs(m_volume);
                    try
                    {
                        VolumeReinitializationRequired(this, e);
                        m_volume = e.Volume;
                    }
                    catch (InvalidOperationException)
                    {
                        failed = true;
                    }
                    catch (AvException)
                    {
                        failed = true;
                    }
                }

                // create new volume
                if (!failed)
                {
                    m_trackList.Clear();
                    m_trackList.AddRange(trackList);

                    foreach (String track in trackList)
                    {
                        // insert file
                        try
                        {
                            m_volume.Add(new AvAudioTrack(track));
                        }
                        catch (AvException ex)
                        {
                            Reporting.WriteLogMessage(LogType.Error, LogLevel.Error, MessageID.ErrorAudioBuilderInsertTrackFailed, ex, track);
                            m_trackList.Remove(track);
                            failed = true;
                        }
                    }
                }

                // show failure message
                if (failed)
                {
                    Reporting.ReportError(Resources.IDS_ERROR_ADD_TRACKS_FAILED);
                }
            }
        }

        /// <summary>
        /// Replaces the buffer with the Tag paths of the selected rows. These are full paths,
        /// because InsertListItem stores FileInfo.FullName. With no rows selected, the loop adds
        /// nothing, so the buffer is empty after the Clear and Paste becomes disabled.
        /// </summary>
        private void CopyFiles()
        {
            using (HourGlass hourGlass = new HourGlass(this))
            {
                if (listView.SelectedItems == null)
                {
                    Reporting.ReportWarning(Resources.IDS_ERROR_COPY_TRACK_FAILED_EMPTYSELECTION);
                    return;
                }
                m_copyBuffer.Clear();

                foreach (ListViewItem item in listView.SelectedItems)
                {
                    // copy path of object
                    if (item.Tag != null)
                    {
                        m_copyBuffer.Add(item.Tag as String);
                    }
                }
            }
        }

        /// <summary>
        /// Shared notification step for every path that changes the track set.
        /// </summary>
        private void FileListChanged()
        {
            // check if the event has at least one subscriber
            if (ListingChanged != null)
            {
                ListingChanged(this, null);
            }
        }

        /// <summary>
        /// The volume is updated first. If creating the AvAudioTrack or adding it throws, the path
        /// is never appended, so the volume and m_trackList stay in step. Null or empty paths
        /// return silently without counting as a failure. Callers refresh the display themselves.
        /// </summary>
        private void InsertFileObject(String path)
        {
            if (String.IsNullOrEmpty(path)) return;

            m_volume.Add(new AvAudioTrack(path));
            m_trackList.Add(path);
        }

        /// <summary>
        /// Columns are the track number in Program.NumberFormat, the file name, the size and the
        /// last write date. If reading the size or date throws one of the caught exceptions, for
        /// example for a missing file, the row is still added in red with only number and name. The
        /// Tag is set outside the try, so every row can still be copied, removed and played.
        /// </summary>
        private void InsertListItem(Int32 trackNo, FileInfo fileInfo)
        {
            // anything to insert
            if (fileInfo != null)
            {
                // create item
                ListViewItem item = new ListViewItem(trackNo.ToString(Program.NumberFormat));

                // add file name
                item.SubItems.Add(fileInfo.Name);
                try
                {
                    // add get file size and create size string
                    item.SubItems.Add(StaticTools.CreateSizeString((UInt64)fileInfo.Length));
                    // add last modification time
                    item.SubItems.Add(fileInfo.LastWriteTime.ToLongDateString());
                }
                catch (PlatformNotSupportedException)
                {
                    item.ForeColor = Color.Red;
                }
                catch (FileNotFoundException)
                {
                    item.ForeColor = Color.Red;
                }
                catch (IOException)
                {
                    item.ForeColor = Color.Red;
                }

                // store path in tag
                item.Tag = fileInfo.FullName;

                listView.Items.Add(item);
            }
        }

        /// <summary>
        /// Uses &gt;=, so a volume that is exactly full counts as too large. Example: 360000 used
        /// of 360000 gives true, and the usage shows in red.
        /// </summary>
        private bool IsVolumeTooLarge()
        {
            return GetUsedTrackSpace() >= m_volume.Capacity;
        }

        /// <summary>
        /// Works only on the first selected row, and only if that row is not the last one. The path
        /// moves in m_trackList first. If the index lies beyond that list, an error is shown and
        /// nothing moves. Example: [a, b, c] with row 0 selected becomes [b, a, c]. The rows keep
        /// their track number text until the next UpdateList.
        /// </summary>
        private void MoveDown()
        {
            // move up in display list
            using (HourGlass hourGlass = new HourGlass(this))
            {
                if (listView.SelectedIndices.Count > 0 && listView.SelectedIndices[0] < (listView.Items.Count - 1))
                {
                    // get selection and related file name
                    int selectedIndex = listView.SelectedIndices[0];
                    if (selectedIndex < m_trackList.Count)
                    {
                        string fileName = m_trackList[selectedIndex];
                        // exchange items in list
                        m_trackList.RemoveAt(selectedIndex);
                        m_trackList.Insert(selectedIndex + 1, fileName);
                    }
                    else // invalid list
                    {
                        Reporting.ReportError(Resources.IDS_ERROR_MOVE_TRACK_DOWN_FAILED);
                        return;
                    }

                    // exchange items in list view
                    ListViewItem lvi = listView.SelectedItems[0];
                    // The row object is captured before RemoveAt because a ListViewItem cannot be
                    // inserted while it still belongs to the list. After the removal, index
                    // selectedIndex + 1 lands just after the former next row.
                    if ( selectedIndex != -1 && lvi != null)
                    {
                        listView.Items.RemoveAt(selectedIndex);
                        listView.Items.Insert(selectedIndex + 1, lvi); // insert at target position
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of MoveDown: it needs a first selected index above 0. Example: [a, b, c] with row
        /// 2 selected becomes [a, c, b]. The volume itself is not reordered here; the host reads
        /// the new order through TrackList.
        /// </summary>
        private void MoveUp()
        {
            // move up in display list
            using ( HourGlass hourGlass = new HourGlass( this ) )
            {
                if (listView.SelectedIndices.Count > 0)
                {
                    // get selection and related file name
                    int selectedIndex = listView.SelectedIndices[0];
                    if ( selectedIndex > 0 )
                    {
                        if (selectedIndex < m_trackList.Count)
                        {
                            string fileName = m_trackList[selectedIndex];
                            // exchange items in list
                            m_trackList.RemoveAt(selectedIndex);
                            m_trackList.Insert(selectedIndex - 1, fileName);
                        }
                        else // invalid list
                        {
                            Reporting.ReportError(Resources.IDS_ERROR_MOVE_TRACK_UP_FAILED);
                            return;
                        }

                        // exchange items in list view
                        ListViewItem lvi = listView.SelectedItems[0];
                        if ( selectedIndex != -1 && lvi != null)
                        {
                            listView.Items.RemoveAt(selectedIndex);
                            listView.Items.Insert(selectedIndex - 1, lvi); // insert at target position
                        }
                    }
                }
            }
        }

        /// <summary>
        /// UpdateUI and FileListChanged run only if at least one insert did not throw. A null or
        /// empty buffered path also counts as success, because InsertFileObject returns without an
        /// exception. Failures are logged per path and reported once.
        /// </summary>
        private void PasteFiles()
        {
            using (HourGlass hourGlass = new HourGlass(this))
            {
                // iterate copy buffer
                Boolean success = false, failed = false;
                foreach (string item in m_copyBuffer)
                {
                    try
                    {
                        InsertFileObject(item);
                        success = true;
                    }
                    catch (Exception ex)
                    {
                        Reporting.WriteLogMessage(LogType.Error, LogLevel.Error, MessageID.ErrorAudioBuilderInsertTrackFailed, ex, item);
                        failed = true;
                    }
                }

                // show failure message
                if (failed)
                {
                    Reporting.ReportError(Resources.ErrorInsertFDFailed);
                }

                // repaint if needed
                if (success)
                {
                    UpdateUI();
                    FileListChanged();
                }
            }
        }

        /// <summary>
        /// Works as a toggle. While playback runs, any click stops it, whatever is selected.
        /// Otherwise the path is taken from m_trackList at the first selected index, not from the
        /// row Tag. An error is shown when that index has no entry or Play returns false. With
        /// nothing selected and nothing playing, the click does nothing.
        /// </summary>
        private void PlaySelectedFile()
        {
            using (HourGlass hourGlass = new HourGlass(this))
            {
                // start/stop playback of audio track
                if (m_mediaPlayer.IsPlaying)
                {
                    if (m_mediaPlayer.Stop())
                    {
                        buttonPlay.Text = Resources.IDS_PLAY;
                    }
                }
                else if (listView.SelectedIndices.Count > 0)
                {
                    // check list position
                    Boolean success = false;
                    int selectedIndex = listView.SelectedIndices[0];
                    if (selectedIndex < m_trackList.Count)
                    {
                        // select file for playback
                        m_mediaPlayer.File = m_trackList[selectedIndex];

                        // start playback
                        if (m_mediaPlayer.Play())
                        {
                            buttonPlay.Text = Resources.IDS_STOP;
                            success = true;
                        }
                    }

                    // no success?
                    if (!success)
                    {
                        Reporting.ReportError(Resources.IDS_ERROR_PLAYBACK_FAILED);
                    }
                }
            }
        }

        /// <summary>
        /// Asks for confirmation with singular or plural wording, then keeps the Tag paths of the
        /// unselected rows in their displayed order. The volume is then rebuilt from those paths
        /// through AddTrackListToVolume. The rows are redrawn and ListingChanged is raised even if
        /// the rebuild reported a failure.
        /// </summary>
        private void RemoveSelectedFiles()
        {
            // anything to remove?
            using (HourGlass hourGlass = new HourGlass(this))
            {
                if (listView.SelectedItems.Count > 0)
                {
                    // get confirmation
                    string question = (listView.SelectedItems.Count == 1 ? Resources.IDS_QUESTION_REMOVE_TRACK : Resources.IDS_QUESTION_REMOVE_TRACKS);
                    DialogResult result = MessageBox.Show(question, Program.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (result != DialogResult.Yes) return;

                    // create new list
                    List<string> trackList = new List<string>();
                    foreach (ListViewItem item in listView.Items)
                    {
                        // check all non-selected items for file object
                        if (!item.Selected && item.Tag != null)
                        {
                            // store path/identifier
                            trackList.Add(item.Tag as String);
                        }
                    }

                    // put new list into volume
                    AddTrackListToVolume(trackList.ToArray());

                    UpdateUI();
                    FileListChanged();
                }
            }
        }

        /// <summary>
        /// Example: three rows with only index 2 selected enable Remove, Play (if visible) and Up,
        /// but not Down. Selecting several rows disables Up, Down and Play but keeps Remove. Clear
        /// depends on the track list, not on the selection.
        /// </summary>
        private void UpdateButtons()
        {
            Int32 itemCount = listView.SelectedItems.Count;
            Int32 selectedIndex = -1;
            if (listView.SelectedIndices.Count > 0)
            {
                selectedIndex = listView.SelectedIndices[0];
            }

            buttonRemove.Enabled = (itemCount > 0);
            buttonPlay.Enabled =
                buttonPlay.Visible &&
                (itemCount == 1);
            buttonUp.Enabled =
                (itemCount == 1) && (selectedIndex > 0);
            buttonDown.Enabled =
                (itemCount == 1) && selectedIndex != -1 && (selectedIndex != (listView.Items.Count - 1));
            buttonClear.Enabled = (m_trackList != null && m_trackList.Count > 0);
        }

        /// <summary>
        /// Track numbers start at 1 and follow the order of m_trackList. An exception, for example
        /// from the FileInfo constructor on a malformed path, ends the loop, so the remaining paths
        /// get no row while they stay in m_trackList. The error is shown with the exception message
        /// added.
        /// </summary>
        private void UpdateList()
        {
            // reset list
            listView.Items.Clear();

            // create new items in the list
            try
            {
                Int32 trackNo = 1;
                foreach (String filePath in m_trackList)
                {
                    // create fileinfo for path
                    InsertListItem( trackNo++, new FileInfo( filePath ) );
                }
            }
            catch (Exception ex)
            {
                Reporting.ReportError(String.Format("{0} {1}",
                    Resources.IDS_ERROR_UPDATE_TRACKLIST_FAILED, ex.Message));
            }
        }

        /// <summary>
        /// The rows are rebuilt before UpdateButtons runs, so the button states see the new row
        /// count and the cleared selection.
        /// </summary>
        private void UpdateUI()
        {
            UpdateList();
            UpdateVolumeUsageBar();
            UpdateButtons();
        }

        /// <summary>
        /// Minutes come from integer division by c_SectorsPerMinute. Example: 112500 used of 360000
        /// shows 25 of 80 minutes, and the bar gets 112500*100/360000 = 31. A capacity of 0 leaves
        /// the bar at 0 but still counts as overflown, because 0 &gt;= 0.
        /// </summary>
        private void UpdateVolumeUsageBar()
        {
            // set variables
            UInt64 trackArea = GetUsedTrackSpace();
            UInt64 avaiableSpace = m_volume.Capacity;

            // is usable space overflown?
            Boolean isOverflown = IsVolumeTooLarge();

            // make area red if written data is larger than the maximum capacity
            labelUsage.ForeColor = ( isOverflown ? Color.Red : Color.Black );
            // The new font is built from the current one with only the style changed, so the
            // family and size carry over.
            labelUsage.Font = new Font( labelUsage.Font, isOverflown ? FontStyle.Bold : FontStyle.Regular );

            // update labels in percent (monospace)
            labelUsage.Text = String.Format(Program.NumberFormat, Resources.IDS_AUDIOVOLUME_USAGE,
                new object[] { trackArea / c_SectorsPerMinute, avaiableSpace / c_SectorsPerMinute });
            labelMaximum.Text = String.Format(Program.NumberFormat, Resources.IDS_MINUTES, avaiableSpace / c_SectorsPerMinute);

            // align labels
            Int32 orgHeight = labelUsage.Height;
            labelUsage.AutoSize = true;
            Int32 orgWidth = labelUsage.Width;

            labelUsage.AutoSize = false;
            Point usageLabelPoint = labelUsage.Location;
            // Centres the usage text on the bar's width. Example: a bar 300 wide and text 120 wide
            // give X = 90.
            usageLabelPoint.X = (progressBarCapacity.Width - orgWidth) / 2;
            labelUsage.Location = usageLabelPoint;
            labelUsage.Height = orgHeight;
            labelUsage.Width = orgWidth;

            orgHeight = labelMaximum.Height;
            labelMaximum.AutoSize = true;
            orgWidth = labelMaximum.Width;

            labelMaximum.AutoSize = false;
            Point maximumLabelPoint = labelMaximum.Location;
            // Right-aligns the maximum label so its right edge meets the bar's right edge.
            maximumLabelPoint.X = progressBarCapacity.Right - orgWidth;
            labelMaximum.Location = maximumLabelPoint;
            labelMaximum.Height = orgHeight;
            labelMaximum.Width = orgWidth;

            // update progress bar (percent!)
            UInt64 value = 0;
            if (avaiableSpace > 0)
            {
                // Multiplying before dividing keeps the percentage from being truncated to 0 for
                // partly filled volumes.
                value = (trackArea * 100) / avaiableSpace;
            }
            StaticTools.SetProgressBarValue(progressBarCapacity, (Int32)value);

            // update colors
            progressBarCapacity.ProgressBarColor = (isOverflown ? ProgressBarColor.Red : ProgressBarColor.Default);
        }

        #endregion

        #region Functions

        /// <summary>
        /// Returns 0 when the volume throws AvException, so the bar shows empty instead of failing.
        /// Any other exception, including the one from a null m_volume, passes through to the
        /// caller.
        /// </summary>
        public UInt64 GetUsedTrackSpace()
        {
            UInt64 usedSpace = 0;

            try
            {
                usedSpace = m_volume.UsedSpace;
            }
            catch (AvException)
            {
            }

            return usedSpace;
        }

        #endregion
    }
}
