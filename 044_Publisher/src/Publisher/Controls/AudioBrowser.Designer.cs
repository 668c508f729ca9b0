namespace Publisher.Controls
{
    partial class AudioBrowser
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListView listView;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.Button buttonClear;
        private System.Windows.Forms.Button buttonUp;
        private System.Windows.Forms.Button buttonDown;
        private System.Windows.Forms.Button buttonPlay;
        private System.Windows.Forms.ColumnHeader ColumnName;
        private System.Windows.Forms.ColumnHeader ColumnSize;
        private System.Windows.Forms.ColumnHeader ColumnLastModified;
        private System.Windows.Forms.ColumnHeader columnHeaderTrackNo;
        private System.Windows.Forms.ComboBox comboBoxCapacity;
        private System.Windows.Forms.OpenFileDialog dialogAddFiles;
        private PoINT.Common.ProgressBar progressBarCapacity;
        private System.Windows.Forms.ContextMenu contextMenuListView;
        private System.Windows.Forms.MenuItem menuItemAddFile;
        private System.Windows.Forms.MenuItem menuItemRemoveFile;
        private System.Windows.Forms.MenuItem menuItemSep3;
        private System.Windows.Forms.MenuItem menuItemCopy;
        private System.Windows.Forms.MenuItem menuItemPaste;
        private TransparentLabel labelUsage;
        private System.Windows.Forms.Label labelMinimum;
        private System.Windows.Forms.Label labelMaximum;
        private System.Windows.Forms.ToolTip toolTip1;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AudioBrowser));
            this.listView = new System.Windows.Forms.ListView();
            this.columnHeaderTrackNo = new System.Windows.Forms.ColumnHeader();
            this.ColumnName = new System.Windows.Forms.ColumnHeader();
            this.ColumnSize = new System.Windows.Forms.ColumnHeader();
            this.ColumnLastModified = new System.Windows.Forms.ColumnHeader();
            this.contextMenuListView = new System.Windows.Forms.ContextMenu();
            this.menuItemAddFile = new System.Windows.Forms.MenuItem();
            this.menuItemRemoveFile = new System.Windows.Forms.MenuItem();
            this.menuItemSep3 = new System.Windows.Forms.MenuItem();
            this.menuItemCopy = new System.Windows.Forms.MenuItem();
            this.menuItemPaste = new System.Windows.Forms.MenuItem();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.progressBarCapacity = new PoINT.Common.ProgressBar();
            this.dialogAddFiles = new System.Windows.Forms.OpenFileDialog();
            this.buttonPlay = new System.Windows.Forms.Button();
            this.comboBoxCapacity = new System.Windows.Forms.ComboBox();
            this.buttonClear = new System.Windows.Forms.Button();
            this.buttonUp = new System.Windows.Forms.Button();
            this.buttonDown = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.labelMinimum = new System.Windows.Forms.Label();
            this.labelMaximum = new System.Windows.Forms.Label();
            this.labelUsage = new TransparentLabel();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.AccessibleDescription = null;
            this.listView.AccessibleName = null;
            resources.ApplyResources(this.listView, "listView");
            this.listView.AllowDrop = true;
            this.listView.BackgroundImage = null;
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderTrackNo,
            this.ColumnName,
            this.ColumnSize,
            this.ColumnLastModified});
            this.listView.ContextMenu = this.contextMenuListView;
            this.listView.Font = null;
            this.listView.FullRowSelect = true;
            this.listView.GridLines = true;
            this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView.HideSelection = false;
            this.listView.Name = "listView";
            this.toolTip1.SetToolTip(this.listView, resources.GetString("listView.ToolTip"));
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
            this.listView.DragDrop += new System.Windows.Forms.DragEventHandler(this.listView_DragDrop);
            this.listView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listView_KeyUp);
            this.listView.DragOver += new System.Windows.Forms.DragEventHandler(this.listView_DragOver);
            // 
            // columnHeaderTrackNo
            // 
            resources.ApplyResources(this.columnHeaderTrackNo, "columnHeaderTrackNo");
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
            this.menuItemPaste});
            resources.ApplyResources(this.contextMenuListView, "contextMenuListView");
            this.contextMenuListView.Popup += new System.EventHandler(this.contextMenuListView_Popup);
            // 
            // menuItemAddFile
            // 
            resources.ApplyResources(this.menuItemAddFile, "menuItemAddFile");
            this.menuItemAddFile.Index = 0;
            this.menuItemAddFile.Click += new System.EventHandler(this.menuItemAddFile_Click);
            // 
            // menuItemRemoveFile
            // 
            resources.ApplyResources(this.menuItemRemoveFile, "menuItemRemoveFile");
            this.menuItemRemoveFile.Index = 1;
            this.menuItemRemoveFile.Click += new System.EventHandler(this.menuItemRemoveFile_Click);
            // 
            // menuItemSep3
            // 
            resources.ApplyResources(this.menuItemSep3, "menuItemSep3");
            this.menuItemSep3.Index = 2;
            // 
            // menuItemCopy
            // 
            resources.ApplyResources(this.menuItemCopy, "menuItemCopy");
            this.menuItemCopy.Index = 3;
            this.menuItemCopy.Click += new System.EventHandler(this.menuItemCopy_Click);
            // 
            // menuItemPaste
            // 
            resources.ApplyResources(this.menuItemPaste, "menuItemPaste");
            this.menuItemPaste.Index = 4;
            this.menuItemPaste.Click += new System.EventHandler(this.menuItemPaste_Click);
            // 
            // buttonAdd
            // 
            this.buttonAdd.AccessibleDescription = null;
            this.buttonAdd.AccessibleName = null;
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.BackColor = System.Drawing.SystemColors.Control;
            this.buttonAdd.BackgroundImage = null;
            this.buttonAdd.Font = null;
            this.buttonAdd.Name = "buttonAdd";
            this.toolTip1.SetToolTip(this.buttonAdd, resources.GetString("buttonAdd.ToolTip"));
            this.buttonAdd.UseVisualStyleBackColor = false;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonRemove
            // 
            this.buttonRemove.AccessibleDescription = null;
            this.buttonRemove.AccessibleName = null;
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.buttonRemove.BackgroundImage = null;
            this.buttonRemove.Font = null;
            this.buttonRemove.Name = "buttonRemove";
            this.toolTip1.SetToolTip(this.buttonRemove, resources.GetString("buttonRemove.ToolTip"));
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // progressBarCapacity
            // 
            this.progressBarCapacity.AccessibleDescription = null;
            this.progressBarCapacity.AccessibleName = null;
            resources.ApplyResources(this.progressBarCapacity, "progressBarCapacity");
            this.progressBarCapacity.BackgroundImage = null;
            this.progressBarCapacity.Font = null;
            this.progressBarCapacity.Name = "progressBarCapacity";
            this.progressBarCapacity.Step = 1;
            this.toolTip1.SetToolTip(this.progressBarCapacity, resources.GetString("progressBarCapacity.ToolTip"));
            // 
            // dialogAddFiles
            // 
            resources.ApplyResources(this.dialogAddFiles, "dialogAddFiles");
            this.dialogAddFiles.Multiselect = true;
            // 
            // buttonPlay
            // 
            this.buttonPlay.AccessibleDescription = null;
            this.buttonPlay.AccessibleName = null;
            resources.ApplyResources(this.buttonPlay, "buttonPlay");
            this.buttonPlay.BackgroundImage = null;
            this.buttonPlay.Font = null;
            this.buttonPlay.Name = "buttonPlay";
            this.toolTip1.SetToolTip(this.buttonPlay, resources.GetString("buttonPlay.ToolTip"));
            this.buttonPlay.Click += new System.EventHandler(this.buttonPlay_Click);
            // 
            // comboBoxCapacity
            // 
            this.comboBoxCapacity.AccessibleDescription = null;
            this.comboBoxCapacity.AccessibleName = null;
            resources.ApplyResources(this.comboBoxCapacity, "comboBoxCapacity");
            this.comboBoxCapacity.BackgroundImage = null;
            this.comboBoxCapacity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCapacity.Font = null;
            this.comboBoxCapacity.Name = "comboBoxCapacity";
            this.toolTip1.SetToolTip(this.comboBoxCapacity, resources.GetString("comboBoxCapacity.ToolTip"));
            // 
            // buttonClear
            // 
            this.buttonClear.AccessibleDescription = null;
            this.buttonClear.AccessibleName = null;
            resources.ApplyResources(this.buttonClear, "buttonClear");
            this.buttonClear.BackgroundImage = null;
            this.buttonClear.Font = null;
            this.buttonClear.Name = "buttonClear";
            this.toolTip1.SetToolTip(this.buttonClear, resources.GetString("buttonClear.ToolTip"));
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // buttonUp
            // 
            this.buttonUp.AccessibleDescription = null;
            this.buttonUp.AccessibleName = null;
            resources.ApplyResources(this.buttonUp, "buttonUp");
            this.buttonUp.BackgroundImage = null;
            this.buttonUp.Font = null;
            this.buttonUp.Name = "buttonUp";
            this.toolTip1.SetToolTip(this.buttonUp, resources.GetString("buttonUp.ToolTip"));
            this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
            // 
            // buttonDown
            // 
            this.buttonDown.AccessibleDescription = null;
            this.buttonDown.AccessibleName = null;
            resources.ApplyResources(this.buttonDown, "buttonDown");
            this.buttonDown.BackgroundImage = null;
            this.buttonDown.Font = null;
            this.buttonDown.Name = "buttonDown";
            this.toolTip1.SetToolTip(this.buttonDown, resources.GetString("buttonDown.ToolTip"));
            this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
            // 
            // labelMinimum
            // 
            this.labelMinimum.AccessibleDescription = null;
            this.labelMinimum.AccessibleName = null;
            resources.ApplyResources(this.labelMinimum, "labelMinimum");
            this.labelMinimum.Font = null;
            this.labelMinimum.Name = "labelMinimum";
            this.toolTip1.SetToolTip(this.labelMinimum, resources.GetString("labelMinimum.ToolTip"));
            // 
            // labelMaximum
            // 
            this.labelMaximum.AccessibleDescription = null;
            this.labelMaximum.AccessibleName = null;
            resources.ApplyResources(this.labelMaximum, "labelMaximum");
            this.labelMaximum.Font = null;
            this.labelMaximum.Name = "labelMaximum";
            this.toolTip1.SetToolTip(this.labelMaximum, resources.GetString("labelMaximum.ToolTip"));
            // 
            // labelUsage
            // 
            this.labelUsage.AccessibleDescription = null;
            this.labelUsage.AccessibleName = null;
            resources.ApplyResources(this.labelUsage, "labelUsage");
            this.labelUsage.BackColor = System.Drawing.Color.Transparent;
            this.labelUsage.Font = null;
            this.labelUsage.Name = "labelUsage";
            this.toolTip1.SetToolTip(this.labelUsage, resources.GetString("labelUsage.ToolTip"));
            // 
            // AudioBrowser
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = null;
            this.Controls.Add(this.labelMaximum);
            this.Controls.Add(this.labelMinimum);
            this.Controls.Add(this.buttonDown);
            this.Controls.Add(this.buttonUp);
            this.Controls.Add(this.buttonClear);
            this.Controls.Add(this.comboBoxCapacity);
            this.Controls.Add(this.buttonPlay);
            this.Controls.Add(this.labelUsage);
            this.Controls.Add(this.progressBarCapacity);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.listView);
            this.DoubleBuffered = true;
            this.Font = null;
            this.Name = "AudioBrowser";
            this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.AudioBrowser_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
