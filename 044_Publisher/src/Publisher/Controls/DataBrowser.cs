using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.IO;

using PoINT.Tools.Logging;
using PoINT.AVSDK;
using PoINT.DORRODOR.UI;
using PoINT.Common;

using Publisher.Tools;
using Publisher.Properties;

using Volume = PoINT.AVSDK.Volume;

namespace Publisher.Controls
{
    /// <summary>
    /// Implements a combined directory tree view and file list view control for browsing through
    /// data volume contents.
    /// </summary>
    public class DataBrowser : UserControl
    {
        #region Inner type: ListViewSorter

        /// <summary>
        /// Sorts list items by column. Columns 1 and 2 read the VolumeFile from each item's Tag, so
        /// every item must carry one; other columns compare subitem text.
        /// </summary>
        private class ListViewSorter : IComparer
        {
            private int m_column;
            private SortOrder m_sortOrder;

            public ListViewSorter()
            {
                m_sortOrder = SortOrder.Ascending;
            }

            public ListViewSorter(int column)
            {
                m_column = column;
                m_sortOrder = SortOrder.Ascending;
            }

            public void SetColumn(int column)
            {
                // Clicking the current column again flips the order; clicking a different column
                // starts in ascending order.
                if (m_column == column)
                {
                    // we are hitting the same column that was hit before. So toggle sort order.
                    if (m_sortOrder == SortOrder.Ascending)
                        m_sortOrder = SortOrder.Descending;
                    else
                        m_sortOrder = SortOrder.Ascending;
                }
                else
                {
                    // new column was hit, so start off with Ascending order.
                    m_sortOrder = SortOrder.Ascending;
                }
                m_column = column;
            }

            public int Compare(object x, object y)
            {
                int compareResult = 1;
                // if the objects don't match return no.
                if (x.GetType() != typeof(ListViewItem) || y.GetType() != typeof(ListViewItem))
                    return 1;

                // Separate to ListViewItem objects
                ListViewItem item1 = (ListViewItem)x;
                ListViewItem item2 = (ListViewItem)y;
                switch (m_column)
                {
                    case 1:
                        VolumeFile volumeFile1 = (VolumeFile)item1.Tag;
                        VolumeFile volumeFile2 = (VolumeFile)item2.Tag;
                        // Equal sizes never compare as 0. The result is 1 when the first item is
                        // smaller, and the flip below turns that into -1 for ascending order.
                        compareResult = (volumeFile1.Size < volumeFile2.Size ? 1 : -1);
                        break;
                    case 2:
                        VolumeFile volumeFile3 = (VolumeFile)item1.Tag;
                        VolumeFile volumeFile4 = (VolumeFile)item2.Tag;
                        compareResult = volumeFile3.ModificationTime.CompareTo(volumeFile4.ModificationTime);
                        break;
                    default:
                        compareResult = string.Compare(item1.SubItems[m_column].Text, item2.SubItems[m_column].Text);
                        break;
                }

                // if ascending then multiply -1.
                if (m_sortOrder == SortOrder.Ascending)
                    compareResult *= -1;

                // return result
                return compareResult;
            }
        }

        #endregion

        #region RenameCompletedEventArgs class

        /// <summary>
        /// Carries either a renamed tree node or a renamed list item, never both, together with the
        /// expected new text that the completion handler waits for.
        /// </summary>
        private class RenameCompletedEventArgs : EventArgs
        {
            private TreeNode _node;
            private ListViewItem _item;
            private string _name;

            public RenameCompletedEventArgs(ListViewItem item, string name)
            {
                _item = item;
                _name = name;
                _node = null;
            }

            public RenameCompletedEventArgs(TreeNode node, string name)
            {
                _item = null;
                _name = name;
                _node = node;
            }

            public ListViewItem RenamedItem
            {
                get
                {
                    return _item;
                }
            }

            public TreeNode RenamedNode
            {
                get
                {
                    return _node;
                }
            }

            public string Name
            {
                get
                {
                    return _name;
                }
            }
        }

        #endregion

        #region Members

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelExplorer;
        private TreeViewEx treeView;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.ListView listView;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.Button buttonOptions;
        private System.Windows.Forms.Button buttonClear;
        private System.Windows.Forms.ColumnHeader ColumnName;
        private System.Windows.Forms.ColumnHeader ColumnSize;
        private System.Windows.Forms.ColumnHeader ColumnLastModified;
        private System.Windows.Forms.OpenFileDialog dialogAddFiles;
        private PoINT.Common.ProgressBar progressBarCapacity;
        private System.Windows.Forms.ContextMenu contextMenuTreeView;
        private System.Windows.Forms.ContextMenu contextMenuListView;
        private System.Windows.Forms.MenuItem menuItemDelDir;
        private System.Windows.Forms.MenuItem menuItemSep1;
        private System.Windows.Forms.MenuItem menuItemRename;
        private System.Windows.Forms.MenuItem menuItemCreateDir;
        private System.Windows.Forms.MenuItem menuItemAddFile;
        private System.Windows.Forms.MenuItem menuItemRemoveFile;
        private System.Windows.Forms.MenuItem menuItemSep3;
        private System.Windows.Forms.MenuItem menuItemCopy;
        private System.Windows.Forms.MenuItem menuItemPaste;
        private System.Windows.Forms.MenuItem menuItemSep4;
        private System.Windows.Forms.MenuItem menuItemRenameFile;
        private System.Windows.Forms.MenuItem menuItemAddDir;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.ImageList imageListTreeView;
        private System.Windows.Forms.ToolTip toolTip1;
        private TransparentLabel labelUsage;
        private System.Windows.Forms.FolderBrowserDialog dialogAddFolder;
        private System.Windows.Forms.Label labelMinimum;
        private System.Windows.Forms.Label labelMaximum;

        private Point m_mousePos;
        private List<VolumeFile> m_copyBuffer;
        private DataVolume m_volume;
        private Control m_lastFocus;

        #region RenameCompletedEventHandler definitions

        // delegate for call-back method
        private delegate void RenameCompletedEventHandler(object sender, RenameCompletedEventArgs args);
        private RenameCompletedEventHandler _renameCompletedDelegate;

        #endregion 

        #endregion

        #region Events

        public event System.EventHandler ListingChanged;
        public event System.EventHandler ClearClicked;
        public event System.EventHandler OptionsClicked;

        #endregion 

        #region Constructor/deconstructor

        public DataBrowser()
        {
            // call designer generated code
            this.InitializeComponent();

            // create new volume object
            this.m_volume = new DataVolume();

            // setup call-back delegates
            this._renameCompletedDelegate = new RenameCompletedEventHandler(treeView_LabelEditCompleted);

            // prepare file tree view
            this.treeView.PathSeparator = Volume.FileSystemSeparator.ToString();

            // add default root node
            TreeNode rootNode = new TreeNode(Publisher.Properties.Resources.IDS_DEFAULT_VOLUME_NAME, 0, 0);
            // The root's Tag is an empty string rather than null. Null Tags mark "dummy"
            // placeholder children, and the delete, rename and list-view checks all skip null-Tag
            // nodes.
            rootNode.Tag = string.Empty;
            rootNode.Expand();
            this.treeView.Nodes.Add(rootNode);

            // collection of files/directories to paste to other directory
            this.m_copyBuffer = new List<VolumeFile>();
        }

        protected override void Dispose(bool disposing)
        {
            // View settings are saved before the components are disposed, while the list and tree
            // still exist.
            this.listView.WriteStatus("DataBrowserList");
            ApplicationSettings.WriteProfileValue("Config.Views", "DataBrowserSplitter", this.treeView.Width);

            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        #endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataBrowser));
            this.panelExplorer = new System.Windows.Forms.Panel();
            this.listView = new System.Windows.Forms.ListView();
            this.ColumnName = new System.Windows.Forms.ColumnHeader();
            this.ColumnSize = new System.Windows.Forms.ColumnHeader();
            this.ColumnLastModified = new System.Windows.Forms.ColumnHeader();
            this.contextMenuListView = new System.Windows.Forms.ContextMenu();
            this.menuItemAddFile = new System.Windows.Forms.MenuItem();
            this.menuItemRemoveFile = new System.Windows.Forms.MenuItem();
            this.menuItemSep3 = new System.Windows.Forms.MenuItem();
            this.menuItemCopy = new System.Windows.Forms.MenuItem();
            this.menuItemPaste = new System.Windows.Forms.MenuItem();
            this.menuItemSep4 = new System.Windows.Forms.MenuItem();
            this.menuItemRenameFile = new System.Windows.Forms.MenuItem();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.treeView = new TreeViewEx();
            this.contextMenuTreeView = new System.Windows.Forms.ContextMenu();
            this.menuItemAddDir = new System.Windows.Forms.MenuItem();
            this.menuItemCreateDir = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItemDelDir = new System.Windows.Forms.MenuItem();
            this.menuItemSep1 = new System.Windows.Forms.MenuItem();
            this.menuItemRename = new System.Windows.Forms.MenuItem();
            this.imageListTreeView = new System.Windows.Forms.ImageList(this.components);
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.progressBarCapacity = new PoINT.Common.ProgressBar();
            this.dialogAddFiles = new System.Windows.Forms.OpenFileDialog();
            this.buttonOptions = new System.Windows.Forms.Button();
            this.buttonClear = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.labelMinimum = new System.Windows.Forms.Label();
            this.labelMaximum = new System.Windows.Forms.Label();
            this.labelUsage = new TransparentLabel();
            this.dialogAddFolder = new System.Windows.Forms.FolderBrowserDialog();
            this.panelExplorer.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelExplorer
            // 
            resources.ApplyResources(this.panelExplorer, "panelExplorer");
            this.panelExplorer.Controls.Add(this.listView);
            this.panelExplorer.Controls.Add(this.splitter1);
            this.panelExplorer.Controls.Add(this.treeView);
            this.panelExplorer.Name = "panelExplorer";
            // 
            // listView
            // 
            this.listView.AllowDrop = true;
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ColumnName,
            this.ColumnSize,
            this.ColumnLastModified});
            this.listView.ContextMenu = this.contextMenuListView;
            resources.ApplyResources(this.listView, "listView");
            this.listView.FullRowSelect = true;
            this.listView.LabelEdit = true;
            this.listView.Name = "listView";
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listView_AfterLabelEdit);
            this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
            this.listView.Leave += new System.EventHandler(this.listView_Leave);
            this.listView.Enter += new System.EventHandler(this.listView_Enter);
            this.listView.DragDrop += new System.Windows.Forms.DragEventHandler(this.listViewDataTarget_DragDrop);
            this.listView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView_ColumnClick);
            this.listView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listView_KeyUp);
            this.listView.DragOver += new System.Windows.Forms.DragEventHandler(this.listViewDataTarget_DragOver);
            // 
            // ColumnName
            // 
            resources.ApplyResources(this.ColumnName, "ColumnName");
            // 
            // ColumnSize
            // 
            resources.ApplyResources(this.ColumnSize, "ColumnSize");
            // 
            // ColumnLastModified
            // 
            resources.ApplyResources(this.ColumnLastModified, "ColumnLastModified");
            // 
            // contextMenuListView
            // 
            this.contextMenuListView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemAddFile,
            this.menuItemRemoveFile,
            this.menuItemSep3,
            this.menuItemCopy,
            this.menuItemPaste,
            this.menuItemSep4,
            this.menuItemRenameFile});
            this.contextMenuListView.Popup += new System.EventHandler(this.contextMenuListView_Popup);
            // 
            // menuItemAddFile
            // 
            this.menuItemAddFile.Index = 0;
            resources.ApplyResources(this.menuItemAddFile, "menuItemAddFile");
            this.menuItemAddFile.Click += new System.EventHandler(this.menuItemAddFile_Click);
            // 
            // menuItemRemoveFile
            // 
            this.menuItemRemoveFile.Index = 1;
            resources.ApplyResources(this.menuItemRemoveFile, "menuItemRemoveFile");
            this.menuItemRemoveFile.Click += new System.EventHandler(this.menuItemRemoveFile_Click);
            // 
            // menuItemSep3
            // 
            this.menuItemSep3.Index = 2;
            resources.ApplyResources(this.menuItemSep3, "menuItemSep3");
            // 
            // menuItemCopy
            // 
            this.menuItemCopy.Index = 3;
            resources.ApplyResources(this.menuItemCopy, "menuItemCopy");
            this.menuItemCopy.Click += new System.EventHandler(this.menuItemCopy_Click);
            // 
            // menuItemPaste
            // 
            this.menuItemPaste.Index = 4;
            resources.ApplyResources(this.menuItemPaste, "menuItemPaste");
            this.menuItemPaste.Click += new System.EventHandler(this.menuItemPaste_Click);
            // 
            // menuItemSep4
            // 
            this.menuItemSep4.Index = 5;
            resources.ApplyResources(this.menuItemSep4, "menuItemSep4");
            // 
            // menuItemRenameFile
            // 
            this.menuItemRenameFile.Index = 6;
            resources.ApplyResources(this.menuItemRenameFile, "menuItemRenameFile");
            this.menuItemRenameFile.Click += new System.EventHandler(this.menuItemRenameFile_Click);
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // treeView
            // 
            this.treeView.AllowDrop = true;
            this.treeView.ContextMenu = this.contextMenuTreeView;
            resources.ApplyResources(this.treeView, "treeView");
            this.treeView.ImageList = this.imageListTreeView;
            this.treeView.ItemHeight = 16;
            this.treeView.LabelEdit = true;
            this.treeView.Name = "treeView";
            this.treeView.ShowRootLines = false;
            this.treeView.Sorted = true;
            this.treeView.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterCollapse);
            this.treeView.DragLeave += new System.EventHandler(this.treeView_DragLeave);
            this.treeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView_AfterLabelEdit);
            this.treeView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView_BeforeExpand);
            this.treeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeView_MouseUp);
            this.treeView.Enter += new System.EventHandler(this.treeView_Enter);
            this.treeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.listViewDataTarget_DragDrop);
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            this.treeView.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeView_DragEnter);
            this.treeView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.treeView_KeyUp);
            this.treeView.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView_BeforeLabelEdit);
            this.treeView.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterExpand);
            this.treeView.DragOver += new System.Windows.Forms.DragEventHandler(this.listViewDataTarget_DragOver);
            // 
            // contextMenuTreeView
            // 
            this.contextMenuTreeView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemAddDir,
            this.menuItemCreateDir,
            this.menuItem2,
            this.menuItemDelDir,
            this.menuItemSep1,
            this.menuItemRename});
            this.contextMenuTreeView.Popup += new System.EventHandler(this.contextMenuTreeView_Popup);
            // 
            // menuItemAddDir
            // 
            this.menuItemAddDir.Index = 0;
            resources.ApplyResources(this.menuItemAddDir, "menuItemAddDir");
            this.menuItemAddDir.Click += new System.EventHandler(this.menuItemAddDir_Click);
            // 
            // menuItemCreateDir
            // 
            this.menuItemCreateDir.Index = 1;
            resources.ApplyResources(this.menuItemCreateDir, "menuItemCreateDir");
            this.menuItemCreateDir.Click += new System.EventHandler(this.menuItemCreateDir_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 2;
            resources.ApplyResources(this.menuItem2, "menuItem2");
            // 
            // menuItemDelDir
            // 
            this.menuItemDelDir.Index = 3;
            resources.ApplyResources(this.menuItemDelDir, "menuItemDelDir");
            this.menuItemDelDir.Click += new System.EventHandler(this.menuItemDelDir_Click);
            // 
            // menuItemSep1
            // 
            this.menuItemSep1.Index = 4;
            resources.ApplyResources(this.menuItemSep1, "menuItemSep1");
            // 
            // menuItemRename
            // 
            this.menuItemRename.Index = 5;
            resources.ApplyResources(this.menuItemRename, "menuItemRename");
            this.menuItemRename.Click += new System.EventHandler(this.menuItemRenameDir_Click);
            // 
            // imageListTreeView
            // 
            this.imageListTreeView.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTreeView.ImageStream")));
            this.imageListTreeView.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTreeView.Images.SetKeyName(0, "DataCD.png");
            this.imageListTreeView.Images.SetKeyName(1, "DataFolder.png");
            this.imageListTreeView.Images.SetKeyName(2, "DataFolder_Closed.png");
            // 
            // buttonAdd
            // 
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.BackColor = System.Drawing.SystemColors.Control;
            this.buttonAdd.Name = "buttonAdd";
            this.toolTip1.SetToolTip(this.buttonAdd, resources.GetString("buttonAdd.ToolTip"));
            this.buttonAdd.UseVisualStyleBackColor = false;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonRemove
            // 
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.buttonRemove.Name = "buttonRemove";
            this.toolTip1.SetToolTip(this.buttonRemove, resources.GetString("buttonRemove.ToolTip"));
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // progressBarCapacity
            // 
            resources.ApplyResources(this.progressBarCapacity, "progressBarCapacity");
            ((System.Windows.Forms.Control)this.progressBarCapacity).Name = "progressBarCapacity";
            ((System.Windows.Forms.ProgressBar)this.progressBarCapacity).Step = 1;
            // 
            // dialogAddFiles
            // 
            resources.ApplyResources(this.dialogAddFiles, "dialogAddFiles");
            this.dialogAddFiles.Multiselect = true;
            // 
            // buttonOptions
            // 
            resources.ApplyResources(this.buttonOptions, "buttonOptions");
            this.buttonOptions.Name = "buttonOptions";
            this.toolTip1.SetToolTip(this.buttonOptions, resources.GetString("buttonOptions.ToolTip"));
            this.buttonOptions.Click += new System.EventHandler(this.buttonOptions_Click);
            // 
            // buttonClear
            // 
            resources.ApplyResources(this.buttonClear, "buttonClear");
            this.buttonClear.Name = "buttonClear";
            this.toolTip1.SetToolTip(this.buttonClear, resources.GetString("buttonClear.ToolTip"));
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // labelMinimum
            // 
            resources.ApplyResources(this.labelMinimum, "labelMinimum");
            this.labelMinimum.Name = "labelMinimum";
            // 
            // labelMaximum
            // 
            resources.ApplyResources(this.labelMaximum, "labelMaximum");
            this.labelMaximum.Name = "labelMaximum";
            // 
            // labelUsage
            // 
            resources.ApplyResources(this.labelUsage, "labelUsage");
            this.labelUsage.BackColor = System.Drawing.Color.Transparent;
            this.labelUsage.Name = "labelUsage";
            // 
            // dialogAddFolder
            // 
            resources.ApplyResources(this.dialogAddFolder, "dialogAddFolder");
            this.dialogAddFolder.ShowNewFolderButton = false;
            // 
            // DataBrowser
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.labelMaximum);
            this.Controls.Add(this.labelMinimum);
            this.Controls.Add(this.buttonClear);
            this.Controls.Add(this.buttonOptions);
            this.Controls.Add(this.labelUsage);
            this.Controls.Add(this.progressBarCapacity);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.panelExplorer);
            this.Name = "DataBrowser";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.DataBrowser_Load);
            this.panelExplorer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region Implementation of UserControl methods

        /// <summary>
        /// Restores last used view settings and updates usage view
        /// </summary>
        private void DataBrowser_Load(object sender, EventArgs e)
        {
            // restore last used values
            this.listView.ReadStatus("DataBrowserList");
            // The saved splitter width is applied only at load; Dispose writes it back.
            this.treeView.Width = ApplicationSettings.GetProfileInt("Config.Views", "DataBrowserSplitter", this.treeView.Width);

            // update usage field
            UpdateUsageView();
        }

        #endregion

        #region Implementation of callback-method

        /// <summary>
        /// Must be implemented to suppress some unhandled exception in .NET library.
        /// </summary>
        /// <param name="ar">State of asynchronous call</param>
        static void CallbackMethod(IAsyncResult ar)
        {
            // AsyncState carries the delegate that was started, because RenameDirectory and
            // RenameFile pass _renameCompletedDelegate as the state object. EndInvoke must be
            // called on that same delegate to complete the asynchronous call and to surface any
            // exception it raised.
            RenameCompletedEventHandler eventHandler = ((RenameCompletedEventHandler)ar.AsyncState);
            eventHandler.EndInvoke(ar);
        }
        #endregion 

        #region Implementation of events

        #region Implementation of button events

        /// <summary>
        /// Buttonhandler for add-button.
        /// In general add-button should add files to list view but if current focus on tree view
        /// it should add directories instead.
        /// </summary>
        private void buttonAdd_Click(object sender, System.EventArgs e)
        {
            // With no focus recorded yet, the list view is assumed, so files are added rather than
            // directories.
            if (this.m_lastFocus == null || this.m_lastFocus == this.listView)
            {
                AddFile(false);
            }
            else
            {
                AddDirectory(false);
            }
        }

        /// <summary>
        /// Buttonhandler for remove-button.
        /// In general remove-button should remove files from list view but if current focus on tree view
        /// it should remove directories instead.
        /// </summary>
        private void buttonRemove_Click(object sender, System.EventArgs e)
        {
            if (this.m_lastFocus == null || this.m_lastFocus == this.listView)
            {
                DeleteFiles();
            }
            else
            {
                DeleteDirectory(false);
            }
        }

        /// <summary>
        /// Button handler for clearing the context
        /// </summary>
        private void buttonClear_Click(object sender, System.EventArgs e)
        {
            EventHandler eh = ClearClicked;
            if (eh != null)
            { 
                eh(sender, e);
            }
        }

        /// <summary>
        /// Button handler for options(settings) button click
        /// </summary>
        private void buttonOptions_Click(object sender, System.EventArgs e)
        {
            EventHandler eh = OptionsClicked;
            if (eh != null)
            { 
                eh(sender, e);
            }
        }

        #endregion

        #region Implementation of context menu events

        /// <summary>
        /// Tree view context menu popup event handler
        /// </summary>
        private void contextMenuTreeView_Popup(object sender, EventArgs e)
        {
            TreeNode selectedNode = this.GetSelectedNode(true);
            // Delete is enabled only for real directory nodes and the root; a "dummy" placeholder
            // has a null Tag.
            this.menuItemDelDir.Enabled = (selectedNode != null && selectedNode.Tag != null);
            this.menuItemRename.Enabled = (selectedNode != null);
        }

        /// <summary>
        /// List view control context menu popup event handler
        /// </summary>
        private void contextMenuListView_Popup(object sender, System.EventArgs e)
        {
            this.menuItemRemoveFile.Enabled = (this.listView.SelectedItems.Count > 0);
            this.menuItemRenameFile.Enabled = (this.listView.SelectedItems.Count == 1);
            this.menuItemCopy.Enabled = (this.listView.SelectedItems.Count > 0);
            this.menuItemPaste.Enabled = (this.m_copyBuffer.Count > 0);
        }

        /// <summary>
        /// Create-directory context menu event handler
        /// </summary>
        private void menuItemCreateDir_Click(object sender, System.EventArgs e)
        {
            CreateDirectory(true);
        }

        /// <summary>
        /// Add-directory context menu event handler
        /// </summary>
        private void menuItemAddDir_Click(object sender, System.EventArgs e)
        {
            AddDirectory(true);
        }

        /// <summary>
        /// Remove-directory context menu event handler
        /// </summary>
        private void menuItemDelDir_Click(object sender, System.EventArgs e)
        {
            DeleteDirectory(true);
        }

        /// <summary>
        /// Rename-directory context menu event handler
        /// </summary>
        private void menuItemRenameDir_Click(object sender, System.EventArgs e)
        {
            InitRenameDirectory(true);
        }

        /// <summary>
        /// Add-file context menu event handler
        /// </summary>
        private void menuItemAddFile_Click(object sender, System.EventArgs e)
        {
            AddFile(false);
        }

        /// <summary>
        /// Remove-file context menu event handler
        /// </summary>
        private void menuItemRemoveFile_Click(object sender, System.EventArgs e)
        {
            DeleteFiles();
        }

        /// <summary>
        ///  Copy context menu event handler
        /// </summary>
        private void menuItemCopy_Click(object sender, System.EventArgs e)
        {
            CopyFiles();
        }

        /// <summary>
        /// Paste-file context menu event handler
        /// </summary>
        private void menuItemPaste_Click(object sender, System.EventArgs e)
        {
            PasteFiles();
        }

        /// <summary>
        /// Rename-file context menu event handler
        /// </summary>
        private void menuItemRenameFile_Click(object sender, System.EventArgs e)
        {
            if (this.listView.SelectedItems.Count == 1)
            {
                ListViewItem item = this.listView.SelectedItems[0];
                item.BeginEdit();
            }
        }

        #endregion

        #region Implementation of tree view events

        /// <summary>
        /// Tree view key up event handler.
        /// Enabled key handling functionality.
        /// </summary>
        private void treeView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // start edit on key F2
                case Keys.F2:
                    InitRenameDirectory(false);
                    break;

                // refresh tree view on F5
                case Keys.F5:
                    UpdateTreeView(false);
                    break;

                // redirect edit control delete events to edit control
                case Keys.Delete:
                    // While a label edit control is open, Delete is passed to that control, so
                    // pressing Delete while typing never removes the directory.
                    TreeViewEdit editControl = GetTreeViewEditControl();
                    if (editControl != null)
                        editControl.DeletePressed();
                    else
                        DeleteDirectory(false);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Tree view mouse up event handler.
        /// Store clicked mouse position so that we can determine the node where
        /// mouse was clicked over.
        /// </summary>
        private void treeView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // right-clicking selects the lower hierarchy node that has been clicked so we have to track the associated point
            if (e.Button == MouseButtons.Right)
            {
                this.m_mousePos = new Point(e.X, e.Y);
            }
        }

        /// <summary>
        /// Tree view enter-event handler
        /// Update focus pointer
        /// </summary>
        private void treeView_Enter(object sender, System.EventArgs e)
        {
            this.m_lastFocus = this.treeView;
            UpdateRemoveButton();
        }

        /// <summary>
        /// Tree view drag-enter event handler
        /// Update UI so that selection is highlighted when dragged over tree
        /// </summary>
        private void treeView_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // don't hide selection if in treeview
            this.treeView.HideSelection = false;
        }

        /// <summary>
        /// Tree view drag-leave event handler
        /// Update UI so that selection is not highlighted when all is
        /// dropped outside tree
        /// </summary>
        private void treeView_DragLeave(object sender, EventArgs e)
        {
            // hide selection if not in treeview
            this.treeView.HideSelection = true;
        }

        /// <summary>
        /// Tree view node after select event handler.
        /// Update file (list view) view.
        /// </summary>
        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            UpdateListView();
            UpdateRemoveButton();
        }

        /// <summary>
        /// Tree view node before expand event handler.
        /// If node has a dummy subnode update add node explicitly here.
        /// </summary>
        private void treeView_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            TreeNode parentNode;
            TreeNode selectedNode;

            using (new HourGlass(this))
            {
                // get clicked node
                parentNode = e.Node;
                if (parentNode != null)
                {
                    // Has the first subnode of selected node the dummy node's content
                    if (parentNode.Nodes.Count > 0 && parentNode.Nodes[0].Tag == null)
                    {
                        // replace dummy subnodes with real contents for expanded node
                        parentNode.Nodes.Clear();
                        foreach (VolumeFile vf in this.m_volume.GetDirectories(MakeSearchString(parentNode)))
                        {
                            selectedNode = new TreeNode(vf.Name);
                            // Image index 2 is the closed-folder image and 1 the open one; index 0
                            // is used only by the root.
                            selectedNode.ImageIndex = 2;
                            selectedNode.SelectedImageIndex = 2;
                            selectedNode.Tag = vf.Name;
                            parentNode.Nodes.Add(selectedNode);

                            // if there are subnodes then insert dummy
                            if (VolumePathHasChildDirectories(selectedNode))
                                selectedNode.Nodes.Add("dummy");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tree view node before label edit event handler
        /// Check if label edit is allowed here
        /// </summary>
        private void treeView_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            TreeNode node = e.Node;
            if (node == null || node.Tag == null)
            {
                // don't allow label edit for null nodes
                e.CancelEdit = true;
                return;
            }

            if (IsRootNode(node))
            {
                // The built-in edit is cancelled for the root; RenameRoot opens its own edit
                // control instead.
                e.CancelEdit = true;
                RenameRoot();
            }
        }

		#region label editing

        /// <summary>
        /// Tree view node edit event handler
        /// </summary>
		private void treeView_AfterLabelEdit( object sender, NodeLabelEditEventArgs e )
		{
			TreeNode node = e.Node;
			if ( node == null || node.Tag == null || e.Label == null )
			{
				// don't allow label edit for null nodes
				e.CancelEdit = true;
                return;
			}

            using (new HourGlass(this))
            {
                // A false result cancels the edit, so the node label reverts to its old text.
                if (RenameDirectory(node, e.Label) == false)
                {
                    e.CancelEdit = true;
                }
            }
		}

        /// <summary>
        /// Runs on a thread-pool thread when started by BeginInvoke from RenameDirectory or
        /// RenameFile, so the first pass only marshals the call onto the UI thread with a
        /// synchronous Invoke. The control applies the edited label only after the AfterLabelEdit
        /// handler returns, so the UI-thread pass polls until the node or item text equals the new
        /// name before it refreshes the views.
        /// </summary>
        private void treeView_LabelEditCompleted(object sender, RenameCompletedEventArgs args)
        {
            if (this.InvokeRequired == true)
            {
                this.Invoke(_renameCompletedDelegate, new object[] { sender, args });
            }
            else
            {
                // tree view?
                if (args.RenamedNode != null)
                {
                    // wait until the new name is added to tree view
                    while (string.Compare(args.RenamedNode.Text, args.Name, false) != 0)
                    {
                        System.Threading.Thread.Sleep(100);
                    }

                    // update parent node and select it
                    this.treeView.SelectedNode = args.RenamedNode.Parent;
                    this.UpdateTreeView(GetVolumePath(args.RenamedNode), false);
                }
                // list view
                else if (args.RenamedItem != null)
                {
                    // wait until the new name is added to list view
                    while (string.Compare(args.RenamedItem.Text, args.Name, false) != 0)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                    // update list view
                    UpdateListView();
                    this.listView.Sort();
                }
            }
        }

        #endregion 


        #endregion

        #region Implementation of list view events

        /// <summary>
        /// List view key down event handler
        /// Implements keyboard functionality
        /// </summary>
        private void listView_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // start edit on key F2
                case Keys.F2:
                    if (this.listView.SelectedItems.Count == 1)
                    {
                        ListViewItem item = this.listView.SelectedItems[0];
                        item.BeginEdit();
                    }
                    break;

                // remove selected files on key Del
                case Keys.Delete:
                    DeleteFiles();
                    break;

                // copy on key Ctrl+C
                case Keys.C:
                    if ((e.Modifiers & Keys.Control) == Keys.Control)
                    {
                        CopyFiles();
                    }
                    break;

                // refresh list view on F5
                case Keys.F5:
                    UpdateListView();
                    break;

                // paste on key Ctrl+V
                case Keys.V:
                    if ((e.Modifiers & Keys.Control) == Keys.Control)
                    {
                        PasteFiles();
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// List view enter event handler
        /// </summary>
        private void listView_Enter(object sender, System.EventArgs e)
        {
            this.m_lastFocus = this.listView;

            // don't hide selection if in listview
            this.treeView.HideSelection = false;
        }

        /// <summary>
        /// List view leave event handler
        /// </summary>
        private void listView_Leave(object sender, System.EventArgs e)
        {
            // hide selection on leave
            this.treeView.HideSelection = true;
        }

        /// <summary>
        /// List view drag-drop event handler
        /// </summary>
        private void listViewDataTarget_DragDrop(object sender, DragEventArgs e)
        {
            if (e != null && e.Data != null)
            {
                IDataObject dataObject = e.Data;
                bool bIsFilesUpdated = false;

                string[] data = null;
                if (dataObject.GetDataPresent(DataFormats.FileDrop))
                {
                    data = (string[])e.Data.GetData(DataFormats.FileDrop);
                }
                else
                {
                    // Data without a file list is taken as one string holding a single path.
                    data = new String[1] { (string)dataObject.GetData(DataFormats.StringFormat) };
                }

                // process file/folder after drag and drop
                foreach (string path in data)
                {
                    try
                    {
                        // A path counts as a directory when its attributes say so, or when reading
                        // them throws NotSupportedException or PathTooLongException; any other
                        // path is added as a file.
                        if (IsValidDirectory(path) == true)
                        {
                            this.m_volume.AddDirectory(path, GetParentPath(true));
                        }
                        else
                        {
                            this.m_volume.AddFile(path, GetParentPath(true));
                        }
                        // something changed, let's update the filesystem at the end of this operation
                        bIsFilesUpdated = true;
                    }
                    catch (Exception exception) when (exception is AvException || exception is IOException || exception is ArgumentException)
                    {
                        // A dropped text that names no file or folder fails here too.
                        Reporting.ReportError(Resources.ErrorInsertFDFailed);
                        Reporting.WriteLogMessage(LogType.Error, LogLevel.Error, MessageID.ErrorDataBuilderAddFileFailed, exception, path);
                        // The first failure stops the remaining paths. Paths added before it
                        // stay in the volume, and the views are still refreshed because the flag
                        // is already set.
                        break;
                    }
                }

                // if we are here that means we had added file to userdata file
                if (bIsFilesUpdated == true)
                {
                    this.FileListChanged();

                    this.UpdateTreeView(true);
                    this.UpdateListView();
                    this.UpdateUsageView();
                }
            }
        }

        /// <summary>
        /// List view drag-over event handler
        /// Redirect operation if mouse is dragged over tree
        /// </summary>
        private void listViewDataTarget_DragOver(object sender, DragEventArgs e)
        {
            if (e != null && e.Data != null)
            {
                // determine if mouse is over tree view, if so then redirect the dragging to selected node in view
                Point mousePos = treeView.PointToClient(new Point(e.X, e.Y));
                // If the pointer is inside the tree's client area, the node under it is selected
                // and its point stored, so the drop targets that node through GetParentPath(true).
                // Selecting the node also fires AfterSelect, which refreshes the file list.
                if (treeView.ClientRectangle.X < mousePos.X && treeView.ClientRectangle.Y < mousePos.Y &&
                    treeView.ClientRectangle.Width > mousePos.X && treeView.ClientRectangle.Height > mousePos.Y)
                {
                    this.treeView.SelectedNode = this.treeView.GetNodeAt(mousePos);
                    this.m_mousePos = mousePos;
                }

                if (e.Data.GetDataPresent(DataFormats.FileDrop) == true ||
                    e.Data.GetDataPresent(DataFormats.StringFormat) == true)
                {
                    // To indicate that the effect allow the data to be copied.
                    if ((e.AllowedEffect & DragDropEffects.Copy) != 0)
                    {
                        // Only the Copy effect is offered, and only when the source allows it.
                        // Otherwise Effect keeps its default and the drop is refused.
                        e.Effect = DragDropEffects.Copy;
                    }
                }
            }
        }

        /// <summary>
        /// List view selection change event handler
        /// </summary>
        private void listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateRemoveButton();
        }

        /// <summary>
        /// List view column-click event handler
        /// </summary>
        private void listView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // if sorter is not ListViewSorter then allocate one
            if (this.listView.ListViewItemSorter == null ||
                this.listView.ListViewItemSorter.GetType() != typeof(ListViewSorter))
            {
                listView.ListViewItemSorter = new ListViewSorter(e.Column);
            }
            else
            {
                ((ListViewSorter)this.listView.ListViewItemSorter).SetColumn(e.Column);
            }

            // do the sort
            this.listView.Sort();
        }

		#region label editing

        /// <summary>
        /// List view label edit event handler
        /// </summary>
		private void listView_AfterLabelEdit( object sender, LabelEditEventArgs e )
		{
			// find edited list item
			ListViewItem item = null;
			// e.Item is checked against the item count before indexing; an out-of-range index
			// cancels the edit.
			if ( this.listView.Items.Count > e.Item )
				item = this.listView.Items[e.Item];

			// don't allow label edit for null nodes
			if ( item == null || item.Tag == null || e.Label == null )
			{
				e.CancelEdit = true;
                return;
			}

            // rename file on volume
            if (this.RenameFile(item, e.Label) == false)
            {
                e.CancelEdit = true;
            }
		}

        #endregion

        #endregion 

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets visibility of the options button
        /// </summary>
        public bool ShowOptionsButton
        {
            get
            {
                return this.buttonOptions.Visible;
            }
            set
            {
                this.buttonOptions.Visible = value;
            }
        }

        /// <summary>
        /// Gets or sets visibility of the clear button
        /// </summary>
        public bool ShowClearButton
        {
            get
            {
                return this.buttonClear.Visible;
            }
            set
            {
                this.buttonClear.Visible = value;
            }
        }

        /// <summary>
        /// Gets the title shown for the root node of the volume
        /// </summary>
        public string VolumeTitle
        {
            get
            {
                string title = null;
                if (this.treeView.Nodes.Count > 0 && this.treeView.Nodes[0] != null)
                {
                    title = this.treeView.Nodes[0].Text;
                }
                return title;
            }
        }

        #endregion

        #region Public methods

        #region UI operation

        /// <summary>
        /// Resets all internal storage and data for UI
        /// </summary>
        public void ResetUI()
        {
            this.listView.Items.Clear();
        }

        /// <summary>
        /// Clear files from file listing
        /// </summary>
        public void ClearForm()
        {
            this.listView.Items.Clear();
            FileListChanged();
        }

        /// <summary>
        /// Sets the volume pointer and updates the views
        /// </summary>
        public void SetVolume(Publisher.Tools.Volume volume)
        {
            // A null volume is ignored and the views keep their current content.
            if (volume != null)
            {
                // set volume object
                this.m_volume.Volume = volume;

                // update volume name
                this.treeView.Nodes[0].Text = this.m_volume.VolumeName;

                // if no volume name, then default it
                if (string.IsNullOrEmpty(this.treeView.Nodes[0].Text))
                {
                    this.treeView.Nodes[0].Text = Publisher.Properties.Resources.IDS_DEFAULT_VOLUME_NAME;
                }

                // clear subnodes
                this.treeView.Nodes[0].Nodes.Clear();

                // update union format tree and list view nodes
                UpdateTreeView(false);
                UpdateListView();
                UpdateUsageView();

                this.treeView.Nodes[0].Expand();
            }
        }

        #endregion UI operation

        #region File operation

        /// <summary>
        /// Opens dialog for selecting directory to add to data volume
        /// </summary>
        /// <param name="bUseNodeAtCursor"></param>
        private void AddDirectory(bool bUseNodeAtCursor)
        {
            this.dialogAddFolder.SelectedPath = ApplicationSettings.GetProfileString("Config.Paths", "DataPath", string.Empty);
            if (this.dialogAddFolder.ShowDialog() == DialogResult.OK)
            {
                using (new HourGlass(this))
                {
                    try
                    {
                        // just add directory and its contents
                        this.m_volume.AddDirectory(this.dialogAddFolder.SelectedPath, GetParentPath(bUseNodeAtCursor));

                        // notify of data change to enable save button
                        this.FileListChanged();

                        // just if everything went fine...
                        ApplicationSettings.WriteProfileValue("Config.Paths", "DataPath", this.dialogAddFolder.SelectedPath);
                    }
                    catch (PoINT.AVSDK.AvException avException)
                    {
                        Reporting.ReportError(Publisher.Properties.Resources.IDS_ERROR_ADD_FOLDER_FAILED);
                        Reporting.WriteLogMessage(LogType.Error, LogLevel.Error, MessageID.ErrorDataBuilderAddDirectoryFailed, avException, dialogAddFolder.SelectedPath);
                    }

                    // update tree view, list view and usage view
                    this.UpdateTreeView(bUseNodeAtCursor);
                    this.UpdateListView();
                    this.UpdateUsageView();
                }
            }
        }

        /// <summary>
        /// Opens dialog for selecting file(s) to add to data volume
        /// </summary>
        private void AddFile(bool bUseNodeAtCursor)
        {
            this.dialogAddFiles.InitialDirectory = ApplicationSettings.GetProfileString("Config.Paths", "DataPath", string.Empty);
            if (this.dialogAddFiles.ShowDialog() == DialogResult.OK)
            {
                using (new HourGlass(this))
                {
                    bool bIsFilesUpdated = false;
                    string targetLocation = this.GetParentPath(bUseNodeAtCursor);

                    // process selected files
                    foreach (string path in this.dialogAddFiles.FileNames)
                    {
                        // The flag is set once any file has been added. The loop
                        // stops at the first failure, and later files are not attempted.
                        if (this.AddFileToVolume(path, null, targetLocation) == false)
                        {
                            break;
                        }
                        bIsFilesUpdated = true;
                    }

                    // update view if anything was added
                    if (bIsFilesUpdated == true)
                    {
                        // notify of data change to enable save button
                        this.FileListChanged();

                        // just if everything went fine...
                        ApplicationSettings.WriteProfileValue("Config.Paths", "DataPath", Path.GetDirectoryName(this.dialogAddFiles.FileName));
                    }

                    // UpdateListView shows nothing without a selected node with a Tag, so the root
                    // is selected to make the newly added files visible.
                    if (treeView.SelectedNode == null)
                    {
                        treeView.SelectedNode = treeView.Nodes[0];
                    }

                    // update list view and usage view
                    this.UpdateListView();
                    this.UpdateUsageView();
                }
            }
        }

        /// <summary>
        /// Copies list of files to copy buffer
        /// </summary>
        private void CopyFiles()
        {
            using (new HourGlass(this))
            {
                if (this.listView.SelectedItems != null)
                {
                    // Copying replaces the buffer. The buffer holds the VolumeFile objects
                    // themselves, and Paste is enabled while it is non-empty.
                    this.m_copyBuffer.Clear();
                    foreach (ListViewItem item in this.listView.SelectedItems)
                    {
                        this.m_copyBuffer.Add(item.Tag as VolumeFile);
                    }
                }
            }
        }

        /// <summary>
        /// Attempts to create a new directory for current tree view location
        /// </summary>
        private void CreateDirectory(bool bUseNodeAtCursor)
        {
            using (new HourGlass(this))
            {
                TreeNode node = GetSelectedNode(bUseNodeAtCursor);
                if (node != null)
                {
                    TreeNode newDirNode = null;
                    try
                    {
                        // The directory listing is taken before and after creation. The one name
                        // present only afterwards is the newly created directory, found by
                        // FindDifferences, and its node is then put into edit mode.
                        VolumeFile[] originalList = this.m_volume.GetDirectories(MakeSearchString(node));

                        // ISO 9660 gets its own default name resource for the new directory.
                        if (this.IsISOSelected())
                            this.m_volume.CreateDirectory(Resources.IDS_NEWDIRECTORY_ISO, GetVolumePath(node));
                        else
                            this.m_volume.CreateDirectory(Resources.IDS_NEWDIRECTORY, GetVolumePath(node));

                        VolumeFile[] changedList = this.m_volume.GetDirectories(MakeSearchString(node));
                        VolumeFile[] differenceList = FindDifferences(originalList, changedList);

                        UpdateTreeView(bUseNodeAtCursor);
                        node.Expand();

                        // start renaming
                        if (differenceList.Length > 0)
                            newDirNode = SelectNodeByPath(MakeVolumeFileName(GetVolumePath(node), differenceList[0].Name));

                        // notify of data change to enable save button
                        this.FileListChanged();
                    }
                    catch (PoINT.AVSDK.AvException avException)
                    {
                        Reporting.ReportError(Resources.ErrorCreateDirectoryFailed + " " + Reporting.MapAvErrorCodeToMessage(avException.ErrorCode));
                    }

                    // start editing on new item
                    if (newDirNode != null)
                    {
                        newDirNode.EnsureVisible();
                        newDirNode.BeginEdit();
                    }
                }
            }
        }
        /// <summary>
        /// Check whether ISO type has been selected in the DataVolume.
        /// </summary>
        /// <returns>Returns true if user wants to include ISO system files.</returns>
        private bool IsISOSelected()
        {
            return ((m_volume.GetFileSystems() & FileSystem.ISO9660) != 0);
        }

        /// <summary>
        /// Attempts to delete currently selected directory
        /// </summary>
        private void DeleteDirectory(bool bUseNodeAtCursor)
        {
            using (new HourGlass(this))
            {
                // determine which node operation goes to
                TreeNode node = GetSelectedNode(bUseNodeAtCursor);
                if (node == null)
                {
                    Reporting.ReportError(Resources.DeleteTreeNodeBadSelection);
                }
                else
                {
                    if (node.Tag == null)
                    {
                        Reporting.ReportError(Resources.DeleteTreeNodeNotPermitted);
                    }
                    else
                    {
                        // root means ALL root level nodes, let's confirm this...
                        if (IsRootNode(node))
                        {
                            DialogResult dialogResult = MessageBox.Show(Resources.QuestionDeleteAllTreeNodes, Program.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            if (dialogResult == DialogResult.Yes)
                            {
                                bool isContentUpdated = false;

                                // remove all root level nodes
                                foreach (TreeNode childNode in node.Nodes)
                                {
                                    try
                                    {
                                        this.m_volume.DeleteDirectory(GetVolumePath(childNode));
                                        isContentUpdated = true;
                                    }
                                    catch (AvException avException)
                                    {
                                        // something went wrong...
                                        Reporting.ReportError(Resources.ErrorDeleteDirectoryFailed + " " + Reporting.MapAvErrorCodeToMessage(avException.ErrorCode));
                                        break;
                                    }
                                }

                                // notify of data change to enable save button
                                if (isContentUpdated == true)
                                {
                                    this.FileListChanged();
                                }
                            }
                        }
                        else
                        {
                            try
                            {
                                // just delete given path
                                this.m_volume.DeleteDirectory(GetVolumePath(node));

                                // move selection to parent node
                                this.treeView.SelectedNode = node.Parent;

                                // notify of data change to enable save button
                                this.FileListChanged();
                            }
                            catch (AvException avException)
                            {
                                // something went wrong...
                                Reporting.ReportError(Resources.ErrorDeleteDirectoryFailed + " " + Reporting.MapAvErrorCodeToMessage(avException.ErrorCode));
                            }
                        }
                    }
                }

                // update tree view, list view and usage view
                this.UpdateTreeView(false);
                this.UpdateListView();
                this.UpdateUsageView();
            }
        }

        /// <summary>
        /// Attempts to delete currently selected file(s)
        /// </summary>
        private void DeleteFiles()
        {
            using (new HourGlass(this))
            {
                if (this.listView.SelectedItems != null)
                {
                    foreach (ListViewItem item in this.listView.SelectedItems)
                    {
                        try
                        {
                            VolumeFile volumeFile = item.Tag as VolumeFile;
                            this.m_volume.DeleteFile(volumeFile.FullName);
                        }
                        catch (AvException avException)
                        {
                            // something went wrong...
                            Reporting.ReportError(Resources.ErrorDeleteFileFailed + " " + Reporting.MapAvErrorCodeToMessage(avException.ErrorCode));
                            // The first failure stops deletion of the remaining selected files.
                            // The views are refreshed and ListingChanged is raised in every case.
                            break;
                        }
                    }
                }

                // update list view
                this.UpdateListView();
                this.UpdateUsageView();

                // notify of data change to enable save button
                this.FileListChanged();
            }
        }

        /// <summary>
        /// Called when file list content changes, updates buttons and usage button
        /// </summary>
        private void FileListChanged()
        {
            // Clear is enabled only while the volume holds content. A null volume counts as empty.
            this.buttonClear.Enabled = !DataBrowser.IsVolumeEmpty(this.m_volume.Volume);

            EventHandler eh = ListingChanged;
            // Raise the event
            if (eh != null)
                eh(this, null);
        }

        /// <summary>
        /// Finds differences between two file lists
        /// </summary>
        /// <param name="originalList">Original list content</param>
        /// <param name="modifiedList">Modified list content</param>
        /// <returns>Array of files that are in modified list but were not in original list</returns>
        private VolumeFile[] FindDifferences(VolumeFile[] originalList, VolumeFile[] modifiedList)
        {
            List<VolumeFile> differenceList = new List<VolumeFile>();
            if (originalList != null && modifiedList != null)
            {
                foreach (VolumeFile volumeFile in modifiedList)
                {
                    if (this.IsVolumeFileInList(originalList, volumeFile) == false)
                    {
                        differenceList.Add(volumeFile);
                    }
                }
            }
            return differenceList.ToArray();
        }

        /// <summary>
        /// Finds the node with the given volume path from a list of nodes
        /// </summary>
        /// <param name="nodeList">Expected list of tree view nodes</param>
        /// <param name="volumeFileName">Volume path as path on separated character(s)</param>
        /// <returns>Node if found otherwise null</returns>
        private TreeNode FindNodeInList(TreeNode[] nodeList, string volumeFileName)
        {
            TreeNode returnNode = null;
            if (nodeList != null && string.IsNullOrEmpty(volumeFileName) == false)
            {
                foreach (TreeNode node in nodeList)
                {
                    // Nodes with a null Tag are the "dummy" placeholders and never match. Paths
                    // are compared case-insensitively.
                    if (node.Tag != null && string.Compare(GetVolumePath(node), volumeFileName, true) == 0)
                    {
                        returnNode = node;
                        break;
                    }
                }
            }
            return returnNode;
        }

        /// <summary>
        /// Returns path of currently selected node
        /// </summary>
        /// <returns>Path of volume if it can be determined, otherwise null</returns>
        private string GetParentPath(bool bUseNodeAtCursor)
        {
            // Null only if no node can be resolved; GetSelectedNode itself falls back to the root.
            string volumePath = null;
            TreeNode node = this.GetSelectedNode(bUseNodeAtCursor);
            if (node != null)
                volumePath = GetVolumePath(node);
            return volumePath;
        }

        /// <summary>
        /// Returns selected node
        /// </summary>
        /// <returns>Selected tree view node</returns>
        private TreeNode GetSelectedNode(bool bUseNodeAtCursor)
        {
            // at first check if mouse was pointing over the node
            TreeNode node = null;
            if (bUseNodeAtCursor == true)
                node = treeView.GetNodeAt(this.m_mousePos);

            // if not default to get selected node
            if (node == null)
                node = (this.treeView.SelectedNode == null ? this.treeView.Nodes[0] : this.treeView.SelectedNode);

            return node;
        }

        /// <summary>
        /// Returns tree view edit control if it's there
        /// </summary>
        /// <returns>TreeViewEdit control if found otherwise null</returns>
        private TreeViewEdit GetTreeViewEditControl()
        {
            TreeViewEdit editControl = null;

            foreach (Control control in this.treeView.Controls)
            {
                // let's see if any edit control is visible
                if (control.GetType() == typeof(TreeViewEdit))
                {
                    editControl = control as TreeViewEdit;
                    break;
                }
            }

            return editControl;
        }

        /// <summary>
        /// Gets volume path by traversing through tree node tree.
        /// </summary>
        /// <param name="treeNode">Tree node where to begin</param>
        /// <returns>Full path of volume</returns>
        private string GetVolumePath(TreeNode treeNode)
        {
            string returnPath = null;

            if (treeNode != null)
            {
                // process root as special case
                if (IsRootNode(treeNode))
                {
                    // The root maps to the volume's top directory, a bare separator.
                    // MakeVolumeFileName and MakeSearchString treat a trailing separator as this
                    // special case.
                    returnPath = Volume.FileSystemSeparator.ToString();
                }
                else
                {
                    // Since there is no full path concept in volume, do special processing
                    returnPath = treeNode.FullPath;
                    // FullPath begins with the root node's display text, which is the volume name
                    // and not part of any volume path. Everything from the first separator onward
                    // is kept. Taking '/' as the separator for the example, a root "Disc" with
                    // child "A" and grandchild "B" gives "Disc/A/B", which becomes "/A/B".
                    int pos = returnPath.IndexOf(Volume.FileSystemSeparator);
                    if (pos > -1)
                        returnPath = returnPath.Substring(pos);
                }
            }

            return returnPath;
        }

		#region Label editing

        /// <summary>
        /// Initializes directory rename, invoked by button handler or context menu handler.
        /// </summary>
        private void InitRenameDirectory(bool bUseNodeAtCursor)
        {
            TreeNode node = GetSelectedNode(bUseNodeAtCursor);
            if (node == null)
            {
                Reporting.ReportError(Resources.IDS_ERROR_RENAME_FOLDER_FAILED_EMPTYSELECTION);
                return;
            }

            if (IsRootNode(node))
            {
                RenameRoot();
            }
            else
            {
                node.BeginEdit();
            }
        }


        #endregion

        /// <summary>
        /// Checks if a file is to be found from a list
        /// </summary>
        /// <param name="list">List to be searched</param>
        /// <param name="path">Path of volume file</param>
        /// <returns>True if object has been found</returns>
        private bool IsVolumePathInList(string[] list, string path)
        {
            bool result = false;
            if (list != null && string.IsNullOrEmpty(path) == false)
            {
                foreach (string item in list)
                {
                    if (string.Compare(item, path, true) == 0)
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Check if node is root node
        /// </summary>
        /// <param name="node">Node to check</param>
        /// <returns>True if node is root node</returns>
        private bool IsRootNode(TreeNode node)
        {
            bool result = false;

            if (node != null)
            {
                // Nodes[0] is the single root added in the constructor. Every method indexing
                // Nodes[0] relies on it being present.
                result = (node == this.treeView.Nodes[0]);
            }

            return result;
        }

        /// <summary>
        /// Check if given path is valid directory
        /// </summary>
        private static bool IsValidDirectory(string path)
        {
            bool result = false;
            if (string.IsNullOrEmpty(path) == false)
            {
                FileAttributes attr = new FileAttributes();
                try
                {
                    attr = System.IO.File.GetAttributes(path);
                    result = (attr & FileAttributes.Directory) > 0;
                }
                catch (NotSupportedException)
                {
                    // this will happen if in case of network path
                    result = true;
                }
                catch (PathTooLongException)
                {
                    // valid but too long path, assume it's directory
                    result = true;
                }
            }
            return result;
        }


        /// <summary>
        /// Checks if volume is considered to be empty.
        /// </summary>
        public static bool IsVolumeEmpty(Publisher.Tools.Volume volume)
        {
            bool result = true;
            if ( volume != null )
            {
                result = volume.IsVolumeEmpty;
            }
            return result;
        }

        /// <summary>
        /// Checks if a given volume file is to be found from a list
        /// </summary>
        /// <param name="volumeFileList">List to be searched</param>
        /// <param name="volumeFile">File object to match</param>
        /// <returns>True if given volume file has been found</returns>
        private bool IsVolumeFileInList(VolumeFile[] volumeFileList, VolumeFile volumeFile)
        {
            bool result = false;
            if (volumeFileList != null && volumeFile != null)
            {
                foreach (VolumeFile item in volumeFileList)
                {
                    // The name comparison is case-sensitive, so names differing only in case count
                    // as different here.
                    if (string.Compare(item.Name, volumeFile.Name, false) == 0)
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Creates a search string based on the node information
        /// </summary>
        /// <param name="node">Treenode to process</param>
        /// <returns>Search string based on the current position in tree</returns>
        private string MakeSearchString(TreeNode node)
        {
            string searchString = null;

            if (node != null)
            {
                searchString = GetVolumePath(node);
            }

            if (searchString == null)
            {
                searchString = string.Empty;
            }

            if (searchString.EndsWith(Volume.FileSystemSeparator.ToString()))
            {
                searchString = searchString.TrimEnd(Volume.FileSystemSeparator);
            }

            if (searchString.Length >= 2)
            {
                if (searchString[searchString.Length-1] != '*')
                {
                    if (searchString[searchString.Length-1] != Volume.FileSystemSeparator)
                    {
                        searchString += string.Format("{0}*", Volume.FileSystemSeparator);
                    }
                    else
                    {
                        searchString += "*";
                    }
                }
            }
            else
            {
                searchString += string.Format("{0}*", Volume.FileSystemSeparator);
            }

            return searchString;
        }

        /// <summary>
        /// Make UNION'ish path from parent path and object name
        /// </summary>
        /// <param name="parentPath">Parent path</param>
        /// <param name="volumeObjectName">Object name</param>
        /// <returns>UNION equivalent of path</returns>
        private static string MakeVolumeFileName(string parentPath, string volumeObjectName)
        {
            string result = null;
            if (string.IsNullOrEmpty(parentPath) == false && string.IsNullOrEmpty(volumeObjectName) == false)
            {
                // Only the root path ends in a separator, so the parent is dropped and the result
                // is the separator plus the name, e.g. "/" and "Docs" give "/Docs". Any other
                // parent is joined with one separator: "/A" and "Docs" give "/A/Docs". Returns
                // null if either part is null or empty.
                if (parentPath.EndsWith(Volume.FileSystemSeparator.ToString()))
                {
                    result = Volume.FileSystemSeparator + volumeObjectName;
                }
                else
                {
                    result = string.Format("{0}{1}{2}",
                        parentPath,
                        Volume.FileSystemSeparator,
                        volumeObjectName);
                }
            }
            return result;
        }

        /// <summary>
        /// Calls AddFile method of DataVolume object and processes errors if trhown
        /// </summary>
        /// <param name="sourceFileName">Full path of source file</param>
        /// <param name="fileName">File name inside data volume, if this is null or string empty source file name is used</param>
        /// <param name="targetDirectory">Directory path inside data volume where file is to be added</param>
        /// <returns>True if adding succeeded otherwise false</returns>
        private bool AddFileToVolume(string sourceFileName, string fileName, string targetDirectory)
        {
            bool returnStatus = false;
            try
            {
                if (string.IsNullOrEmpty(fileName))
                {
                    this.m_volume.AddFile(sourceFileName, targetDirectory);
                }
                else
                {
                    this.m_volume.AddFile(sourceFileName, fileName, targetDirectory);
                }
                returnStatus = true;
            }
            catch (AvException avException)
            {
                // something went wrong...
                Reporting.ReportError(Resources.ErrorInsertFDFailed, Reporting.MapAvErrorCodeToMessage(avException.ErrorCode));
            }
            return returnStatus;
        }

        /// <summary>
        /// Pastes files that are in copy buffer
        /// </summary>
        private void PasteFiles()
        {
            using (new HourGlass(this))
            {
                bool bIsFilesUpdated = false;
                string targetLocation = this.GetParentPath(false);

                // process selected files
                foreach (VolumeFile file in this.m_copyBuffer)
                {
                    // Each buffered file is added again from its source path under its current
                    // name. The loop stops at the first failure.
                    if (this.AddFileToVolume(file.SourcePath, file.Name, targetLocation) == false)
                        break;
                    bIsFilesUpdated = true;
                }

                // update view if anything was added
                if (bIsFilesUpdated == true)
                {
                    // notify of data change to enable save button
                    this.FileListChanged();

                    // update list view
                    this.UpdateListView();
                    this.UpdateUsageView();
                }
            }
        }

        /// <summary>
        /// Tree view renaming
        /// </summary>
        private void RenameRoot()
        {
            bool bDone = false;
            while (bDone == false)
            {
                bDone = true;
                // Removing a control changes treeView.Controls while it is being enumerated. The
                // loop therefore breaks and rescans from the start after each removal until no
                // TreeViewEdit remains.
                foreach (Control edit in this.treeView.Controls)
                {
                    if (edit.GetType() == typeof(TreeViewEdit))
                    {
                        try
                        {
                            this.treeView.Controls.Remove(edit);
                        }
                        catch (Exception)
                        {
                        }
                        bDone = false;
                        break;
                    }
                }
            }
            // The root label is edited through a TreeViewEdit rather than the built-in label edit.
            // Committing it calls treeView_AfterLabelEdit, and from there RenameDirectory sets the
            // volume name.
            new TreeViewEdit(this.treeView, this.treeView.Nodes[0], new NodeLabelEditEventHandler(this.treeView_AfterLabelEdit));
        }

        /// <summary>
        /// Renames directory based on passed parameters
        /// </summary>
        /// <param name="node">TreeNode which label was edited</param>
        /// <param name="newLabel">New label for node</param>
        private bool RenameDirectory(TreeNode node, string newLabel)
        {
            bool bSuccess = false;

            if (this.m_volume.Volume != null && node != null && string.IsNullOrEmpty(newLabel) == false)
            {
                // root? it's volume name actually
                if (IsRootNode(node))
                {
                    try
                    {
                        this.m_volume.VolumeName = newLabel;
                        // The node text is read back from the volume instead of being set to
                        // newLabel, so it shows whatever name the volume actually kept.
                        node.Text = this.m_volume.VolumeName;
                    }
                    catch (AvException avException)
                    {
                        Reporting.ReportError(Resources.ErrorChangeVolumeNameFailed + " " + Reporting.MapAvErrorCodeToMessage(avException.ErrorCode));
                    }
                }
                else
                {
                    // normal directory or file
                    string newName = MakeVolumeFileName(GetVolumePath(node.Parent), newLabel);
                    try
                    {
                        // Do the rename
                        this.m_volume.RenameDirectory(GetVolumePath(node), newName);
                        // The Tag holds the node's own name, not its full path. A non-null Tag is
                        // what marks the node as a real directory rather than the "dummy"
                        // placeholder, so it has to follow the rename.
                        node.Tag = newLabel;

                        // wait until name change is reflected in tree view, see treeView_LabelEditCompleted
                        this._renameCompletedDelegate.BeginInvoke(this, new RenameCompletedEventArgs(node, newLabel), 
                            new AsyncCallback(CallbackMethod), _renameCompletedDelegate);
                        bSuccess = true;
                    }
                    catch (System.ArgumentNullException nullException)
                    {
                        Reporting.ReportError(string.Format(Resources.ErrorRenameDirectoryFailedEx, node.Text) + " " + Reporting.MapExceptionToMessage(nullException));
                    }
                    catch (AvException avException)
                    {
                        // something went wrong...
                        Reporting.ReportError(string.Format(Resources.ErrorRenameDirectoryFailedEx, node.Text) + " " + Reporting.MapAvErrorCodeToMessage(avException.ErrorCode));
                    }
                }
            }

            return bSuccess;
        }

        /// <summary>
        /// Renames file based on passed parameters
        /// </summary>
        /// <param name="item">ListViewItem which label was edited</param>
        /// <param name="newLabel">New label for item</param>
        private bool RenameFile(ListViewItem item, string newLabel)
        {
            bool success = false;
            if ( item != null && string.IsNullOrEmpty(newLabel) == false )
            {
                try
                {
                    using (new HourGlass(this))
                    {
                        // new label
                        string newName = MakeVolumeFileName(GetVolumePath(this.treeView.SelectedNode), newLabel);
                        VolumeFile volumeFile = item.Tag as VolumeFile;
                        // Do the rename
                        this.m_volume.RenameFile(volumeFile.FullName, newName);
                        // FullName is updated so later deletes or renames of this item use the new
                        // path before the list is rebuilt.
                        volumeFile.FullName = newName;

                        // wait until name change is reflected in list view, see treeView_LabelEditCompleted
                        _renameCompletedDelegate.BeginInvoke(this, new RenameCompletedEventArgs( item, newLabel ), 
                            new AsyncCallback(CallbackMethod), _renameCompletedDelegate);
                        success = true;
                    }
                }
                catch (AvException avException)
                {
                    // something went wrong...
                    Reporting.ReportError(string.Format(Resources.ErrorRenameFileFailedEx, item.Text) + " " + Reporting.MapAvErrorCodeToMessage(avException.ErrorCode));
                }
            }
            return success;
        }

        /// <summary>
        /// Updates the list view content to match tree view selection
        /// </summary>
        /// <remarks>
        /// New selection status is determined by comparing storing list of selected paths 
        /// and compare their membership in new list of volume files. Currently this is the
        /// only way to maintain selection status trough list view refresh.
        /// </remarks>
        private void UpdateListView()
        {
            TreeNode treeNode = this.treeView.SelectedNode;
            // The "dummy" placeholder node has a null Tag and therefore shows an empty file list.
            if (treeNode != null && treeNode.Tag != null)
            {
                using (new HourGlass(this))
                {
                    // create list of full paths for selected files in view
                    List<string> selectedPathList = new List<string>();
                    foreach (ListViewItem item in this.listView.SelectedItems)
                    {
                        VolumeFile volumeFile = item.Tag as VolumeFile;
                        selectedPathList.Add(volumeFile.FullName);
                    }

                    // create list of ListViewItems based on volume contents
                    string parentVolumePath = this.GetVolumePath(treeNode);
                    List<ListViewItem> itemList = new List<ListViewItem>();
                    foreach (VolumeFile volumeFile in this.m_volume.GetFiles(this.MakeSearchString(treeNode)))
                    {
                        ListViewItem item = new ListViewItem(volumeFile.Name);

                        // store full path
                        volumeFile.FullName = MakeVolumeFileName(parentVolumePath, volumeFile.Name);
                        item.Tag = volumeFile;

                        // set-up column content 
                        item.SubItems.Add(StaticTools.CreateSizeString((ulong)volumeFile.Size, false, true));
                        item.SubItems.Add(string.Format("{0:g}", volumeFile.ModificationTime));

                        // update selection status
                        item.Selected = this.IsVolumePathInList(selectedPathList.ToArray(), volumeFile.FullName);

                        // add to list
                        itemList.Add(item);
                    }

                    // The full item list is built before the old items are cleared, so the view is
                    // emptied and refilled in two calls.
                    this.listView.Items.Clear();
                    this.listView.Items.AddRange(itemList.ToArray());
                }
            }
            else
            {
                // clear the list view
                this.listView.Items.Clear();
                return;
            }
        }

        /// <summary>
        /// Updates the usage field.
        /// </summary>
        private void UpdateUsageView()
        {
            long usedSpace = this.m_volume.GetUsedSpace();
            long totalSpace = this.m_volume.GetTotalSpace();

            bool bOverSize = usedSpace > totalSpace;

            // Both values are zero when no capacity is known. The labels then show the unknown
            // status and the bar is set to empty before the percentage is computed, which also
            // avoids dividing by zero.
            if (usedSpace == 0 && totalSpace == 0)
            {
                this.labelUsage.Text = Resources.IDS_STATUS_UNKNOWN;
                StaticTools.SetProgressBarValue(this.progressBarCapacity, 0);
                return;
            }

            int progress = 0;

            // update the usage indicator to use red letters if over SIZE
            labelUsage.ForeColor = (bOverSize ? Color.Red : Color.Black);
            // A new Font is created on every update from the current one, switching to bold when
            // the volume is over capacity.
            labelUsage.Font = new Font(labelUsage.Font, (bOverSize ? FontStyle.Bold : FontStyle.Regular));

            // update usage label
            labelUsage.Text = string.Format(Program.NumberFormat, Resources.IDS_VOLUME_USAGE, StaticTools.CreateSizeString((ulong)usedSpace));
            // update capacity label
            labelMaximum.Text = string.Format(Program.NumberFormat, StaticTools.CreateSizeString((ulong)totalSpace));

            // put the bar length into terms of 100 and use that as percentage 
            if (totalSpace > 0)
            {
                // Multiplying by 100 before dividing keeps the integer percentage exact in long
                // arithmetic. For example, 350 used of 700 gives 35000 / 700 = 50. When used space
                // exceeds capacity the value passes 100, e.g. 900 of 700 gives 128.
                progress = (int)((usedSpace * 100) / totalSpace);
            }

            // update the progress
            StaticTools.SetProgressBarValue(this.progressBarCapacity, progress);
            this.progressBarCapacity.ProgressBarColor = (bOverSize ? ProgressBarColor.Red : ProgressBarColor.Default);

            // reposition usage label and max label to match progress bar
            int height = 0;
            int width = 0;

            // position label to bottom right corner of bar
            height = labelMaximum.Height;
            // Switching AutoSize on briefly makes the label take its natural text width. That
            // width is read, then the original height is restored and the measured width fixed, so
            // the label can be right-aligned to the bar's right edge.
            labelMaximum.AutoSize = true;
            width = labelMaximum.Width;
            labelMaximum.AutoSize = false;
            // set location and resize back to original
            Point locutus = labelMaximum.Location;
            locutus.X = ((Control)this.progressBarCapacity).Right - width;
            labelMaximum.Location = locutus;
            labelMaximum.Height = height;
            labelMaximum.Width = width;

            // position label to the middle of bar
            height = labelUsage.Height;
            labelUsage.AutoSize = true;
            width = labelUsage.Width;
            labelUsage.AutoSize = false;
            // set location and resize back to original
            locutus = labelUsage.Location;
            // Centers the usage label horizontally over the bar using the width measured while
            // AutoSize was on.
            locutus.X = ((((Control)this.progressBarCapacity).Width - width) / 2);
            labelUsage.Location = locutus;
            labelUsage.Height = height;
            labelUsage.Width = width;
        }

        /// <summary>
        /// Updates the remove button state depending on the focus
        /// </summary>
        private void UpdateRemoveButton()
        {
            bool bIsEnabled = false;

            // When neither view has focus, Remove is disabled.
            if (this.treeView.Focused == true)
            {
                if (this.treeView.SelectedNode != null && this.treeView.SelectedNode.Tag != null)
                    bIsEnabled = true;
            }
            else if (this.listView.Focused == true)
            {
                bIsEnabled = (this.listView.SelectedItems.Count > 0);
            }

            this.buttonRemove.Enabled = bIsEnabled;
        }

        /// <summary>
        /// Finds Tree View node by given path, starts search from the root
        /// </summary>
        /// <param name="nodePath">Path to be searched for</param>
        /// <returns>Found tree wiev node or null</returns>
        private TreeNode SelectNodeByPath(string nodePath)
        {
            return this.SelectNodeByPath(nodePath, this.treeView.Nodes[0]);
        }

        /// <summary>
        /// Finds Tree View node by given path, start searching from given node
        /// </summary>
        /// <param name="nodePath">Path to be searched</param>
        /// <param name="parentNode">Starting node</param>
        /// <returns>Found tree wiev node or null</returns>
        private TreeNode SelectNodeByPath(string nodePath, TreeNode parentNode)
        {
            TreeNode childNode = null;

            if (parentNode != null && string.IsNullOrEmpty(nodePath) == false)
            {
                // check result from parent node
                if (parentNode.Tag != null && string.Compare(nodePath, GetVolumePath(parentNode), false) == 0)
                    childNode = parentNode;

                // check subnodes
                if (childNode == null)
                {
                    foreach (TreeNode node in parentNode.Nodes)
                    {
                        // deep search for right node
                        childNode = this.SelectNodeByPath(nodePath, node);
                        if (childNode != null)
                            break;
                    }
                }
            }

            return childNode;
        }

        /// <summary>
        /// Forces update of tree view sub-nodes based on its parent node content
        /// </summary>
        /// <param name="bUseNodeAtCursor">If true use node at cursor otherwise use node at selection poin</param>
        private void UpdateTreeView(bool bUseNodeAtCursor)
        {
            this.UpdateTreeView(null, bUseNodeAtCursor);
        }

        /// <summary>
        /// Forces update of tree view sub-nodes based on its parent node content
        /// </summary>
        /// <param name="selectionPath">After update has finished try to select node from this location</param>
        /// <param name="bUseNodeAtCursor">If true use node at cursor otherwise use node at selection poin</param>
        private void UpdateTreeView(string selectionPath, bool bUseNodeAtCursor)
        {
            TreeNode node = GetSelectedNode( bUseNodeAtCursor );
            TreeNode nodeToSelect = null;

            if (this.m_volume != null)
            {
                // if no selection use root node
                if (node == null)
                {
                    node = this.treeView.Nodes[0];
                }

                // before clearing current sub-nodes store them for reuse if there are nodes with common path 
                TreeNode[] originalNodeList = new TreeNode[node.Nodes.Count];
                node.Nodes.CopyTo(originalNodeList, 0);

                // add only nodes that are interest as in Union File System cannot have a file and folder with same name
                List<TreeNode> nodeList = new List<TreeNode>();

                foreach (VolumeFile vfile in this.m_volume.GetDirectories(this.MakeSearchString(node)))
                {
                    string volumePath = MakeVolumeFileName(GetVolumePath(node), vfile.Name);
                    if (string.IsNullOrEmpty(volumePath) == false)
                    {
                        TreeNode listNode = FindNodeInList(originalNodeList, volumePath);
                        if (listNode == null)
                        {
                            listNode = new TreeNode(vfile.Name);
                            listNode.ImageIndex = 2;
                            listNode.SelectedImageIndex = 2;
                            listNode.Tag = vfile.Name;
                        }

                        // is this certain node to be selected?
                        if (string.IsNullOrEmpty(selectionPath) == false && string.Compare(volumePath, selectionPath, false) == 0)
                        {
                            nodeToSelect = listNode;
                        }
                        nodeList.Add(listNode);
                    }
                }

                // process
                node.Nodes.Clear();
                node.Nodes.AddRange(nodeList.ToArray());
                node.Expand();

                // check tree view node to select
                if (nodeToSelect != null)
                {
                    this.treeView.SelectedNode = nodeToSelect;
                }

                // traverse through branches - in order to indicate '+' if there any sub-directories
                foreach (TreeNode listNode in nodeList)
                {
                    // Reused nodes that already have children are skipped, so their loaded
                    // subtrees are not given an extra "dummy" entry.
                    if (VolumePathHasChildDirectories(listNode) == true &&
                        listNode.Nodes.Count == 0)
                            listNode.Nodes.Add("dummy");
                }
            }
        }

        /// <summary>
        /// Checks if given path has directories
        /// </summary>
        /// <returns>True if path has directories beneath it</returns>
        private bool VolumePathHasChildDirectories(TreeNode node)
        {
            bool hasChildDirectories = false;
            if (this.m_volume != null && node != null)
            {
                VolumeFile[] moduleList = this.m_volume.GetDirectories(MakeSearchString(node));
                hasChildDirectories = (moduleList.Length > 0);
            }
            return hasChildDirectories;
        }

        /// <summary>
        /// Handles node color when collapsing
        /// </summary>
        private void treeView_AfterCollapse( object sender, TreeViewEventArgs e )
        {
            // The root keeps its own image; other nodes switch to the closed-folder image on
            // collapse.
            if ( !IsRootNode( e.Node ) )
            {
                e.Node.ImageIndex = 2;
                e.Node.SelectedImageIndex = 2;
            }
        }

        /// <summary>
        /// Handles node color when expanding
        /// </summary>
        private void treeView_AfterExpand( object sender, TreeViewEventArgs e )
        {
            if ( !IsRootNode( e.Node ) )
            {
                e.Node.ImageIndex = 1;
                e.Node.SelectedImageIndex = 1;
        }
        }

        #endregion

        #endregion
    }  
}
