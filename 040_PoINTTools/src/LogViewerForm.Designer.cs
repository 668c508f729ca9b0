namespace PoINT.Tools {
    using System;
    using System.Windows.Forms;
    using Publisher.Tools;
    
    public class LogViewerForm : System.Windows.Forms.Form {
        private PoINT.Tools.MyListView listViewMessages;
        
        private System.Windows.Forms.ColumnHeader columnHeaderTime;
        
        private System.Windows.Forms.ColumnHeader columnHeaderMessage;
        
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        
        private System.Windows.Forms.ImageList imageListIcons;
        
        private System.ComponentModel.IContainer components;
        
        private System.Drawing.Printing.PrintDocument printDocument;
        
        private System.Drawing.Printing.PageSettings pageSettings;
        
        private System.Drawing.Printing.PrinterSettings printerSettings;
        
        private int pageNumber;
        
        private System.Windows.Forms.PrintDialog printDialog;
        
        private bool disableRefreshButton;
        
        private LogViewerCore _logViewerCore;
        
        private string _fileName;
        
        private string _cmdLineFileName;
        
        private int lastScrollBarValue;
        
        private bool m_bHighlightMessageType;
        
        private System.Windows.Forms.ToolStripButton toolStripButton4;
        
        private System.Windows.Forms.ToolStripButton saveAsToolStripButton;
        
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        
        private System.Windows.Forms.ToolStripComboBox toolStripComboBox1;
        
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        
        private System.Windows.Forms.ToolStrip toolStrip1;
        
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        
        private System.Windows.Forms.ToolStripMenuItem infoToolStripMenuItem;
        
        private System.Windows.Forms.ToolStripMenuItem aboutPoINTLogViewerToolStripMenuItem;
        
        private System.Windows.Forms.MenuStrip menuStrip1;
        
        private System.Windows.Forms.ToolStripButton toolStripButtonNextError;
        
        private System.Windows.Forms.ToolStripButton toolStripButtonLastError;
        
        private System.Windows.Forms.ToolStripButton toolStripButtonNextWarning;
        
        private System.Windows.Forms.ToolStripButton toolStripButtonLastWarning;
        
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        
        private PoINT.Tools.ScrollBar listScrollbar;
        
        private System.Windows.Forms.ToolStripTextBox toolStripTextBoxSearch;
        
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        
        private System.Windows.Forms.ToolStripButton toolStripButton3;
        
        private System.Windows.Forms.ToolStripButton toolStripButton5;
        
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        
        private System.Windows.Forms.ToolStripMenuItem printToolStripMenuItem;
        
        private System.Windows.Forms.ToolStripMenuItem pageSettigsToolStripMenuItem;
        
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        
        private System.Windows.Forms.ToolStripMenuItem findToolStripMenuItem;
        
        private PoINT.LogViewer.Language MapLanguageIdToLanguage(string langId) {
            PoINT.LogViewer.Language returnVal = PoINT.LogViewer.Language.English;

            if (langId.Equals("en")) {
                returnVal = PoINT.LogViewer.Language.English;
            }
            else if (langId.Equals("de")) {
                returnVal = PoINT.LogViewer.Language.German;
            }
            else if (langId.Equals("fr")) {
                returnVal = PoINT.LogViewer.Language.French;
            }
            else if (langId.Equals("ja")) {
                returnVal = PoINT.LogViewer.Language.Japanese;
            }
            else {
                returnVal = PoINT.LogViewer.Language.English;
            }

            return returnVal;
        }
        
        private System.Collections.Generic.List<ulong> selectedIndices= new System.Collections.Generic.List<ulong>();
        
        private int numberVisibleElements= 1;
        
        public LogViewerForm(string fileName, string languageId) {
            
            this.InitializeComponent();
            this.InitializeScrollBar();
            this.CommonInit();
            if ((languageId != null)) {
                this._logViewerCore.Language = this.MapLanguageIdToLanguage(languageId);
            }
            
            this._cmdLineFileName = fileName;
        }
        
        private string FileName {
            get {
                return this._fileName;
            }
        }
        
        private void InitializeScrollBar() {
            this.listScrollbar.Visible = false;
            this.listScrollbar.ValueChanged += new System.EventHandler(this.listScrollBar_ValueChanged);
            this.listViewMessages.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.listViewMessages_MouseWheel);
        }

        private void ScrollPreviousThreeLines() {

            this._logViewerCore.SetPreviousLines(3);
            this.UpdateLogEntries();
        }

        private void ScrollNextThreeLines() {

            this._logViewerCore.SetAdjacentLines(3);
            this.UpdateLogEntries();
        }

        private void listViewMessages_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e) {
            if ((this.listViewMessages.Items.Count > 0)) {
                switch (e.Delta) {
                    case -120:
                        this.ScrollNextThreeLines();
                        break;
                    case 120:
                        this.ScrollPreviousThreeLines();
                        break;
                    default:
                        break;
                }
            }
        }
        
        private void listScrollBar_ValueChanged(object sender, System.EventArgs e) {
            this.StoreSelection();
            if ((this.listScrollbar.Value == this._logViewerCore.GetScaledLineOffset(0))) {
                return;
            }
             
            if (((this.listScrollbar.Value - this.lastScrollBarValue) 
                        == (this.listScrollbar.SmallChange))) {
                this._logViewerCore.SetAdjacentLines(1);
            }
            else {
                if (((this.lastScrollBarValue -this.listScrollbar.Value) 
                            == (this.listScrollbar.SmallChange))) {
                    this._logViewerCore.SetPreviousLines(1);
                }
                else {
                    if (((this.listScrollbar.Value - this.lastScrollBarValue) 
                                == (this.listScrollbar.LargeChange))) {
                        this._logViewerCore.SetAdjacentLines(this.numberVisibleElements);
                    }
                    else {
                        if (((this.lastScrollBarValue - this.listScrollbar.Value) 
                                    == (this.listScrollbar.LargeChange))) {
                            this._logViewerCore.SetPreviousLines(
                                    ((uint)(this.numberVisibleElements)));
                        }
                        else {
                            this._logViewerCore.SetLineOffset(this.listScrollbar.Value);
                        }
                    }
                }
            }
            if ((this._logViewerCore.GetActualViewLineCount() > 0)) {
                this.lastScrollBarValue = this.listScrollbar.Value;
            }
            this.UpdateLogEntries();
        }
        
        protected override void Dispose(bool disposing) {
            if ((disposing && (this.components != null))) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogViewerForm));
            this.imageListIcons = new System.Windows.Forms.ImageList(this.components);
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
            this.saveAsToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripComboBox1 = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonLastError = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonNextError = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonLastWarning = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonNextWarning = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripTextBoxSearch = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton5 = new System.Windows.Forms.ToolStripButton();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.pageSettigsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.infoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutPoINTLogViewerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.findToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.listScrollbar = new PoINT.Tools.ScrollBar();
            this.listViewMessages = new PoINT.Tools.MyListView();
            this.columnHeaderTime = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderMessage = new System.Windows.Forms.ColumnHeader();
            this.toolStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageListIcons
            // 
            this.imageListIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageListIcons, "imageListIcons");
            this.imageListIcons.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // openFileDialog
            // 
            resources.ApplyResources(this.openFileDialog, "openFileDialog");
            // 
            // saveFileDialog
            // 
            resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
            // 
            // toolStripButton4
            // 
            this.toolStripButton4.AccessibleDescription = null;
            this.toolStripButton4.AccessibleName = null;
            resources.ApplyResources(this.toolStripButton4, "toolStripButton4");
            this.toolStripButton4.BackgroundImage = null;
            this.toolStripButton4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton4.Image = global::PoINT.Tools.Properties.Resources.folder_out_24x24;
            this.toolStripButton4.Name = "toolStripButton4";
            this.toolStripButton4.Click += new System.EventHandler(this.menuItemOpen_Click);
            // 
            // saveAsToolStripButton
            // 
            this.saveAsToolStripButton.AccessibleDescription = null;
            this.saveAsToolStripButton.AccessibleName = null;
            resources.ApplyResources(this.saveAsToolStripButton, "saveAsToolStripButton");
            this.saveAsToolStripButton.BackgroundImage = null;
            this.saveAsToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.saveAsToolStripButton.Image = global::PoINT.Tools.Properties.Resources.folder_into_24x24;
            this.saveAsToolStripButton.Name = "saveAsToolStripButton";
            this.saveAsToolStripButton.Click += new System.EventHandler(this.menuItemSaveAs_Click);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.AccessibleDescription = null;
            this.toolStripButton2.AccessibleName = null;
            resources.ApplyResources(this.toolStripButton2, "toolStripButton2");
            this.toolStripButton2.BackgroundImage = null;
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton2.Image = global::PoINT.Tools.Properties.Resources.refresh_24x24;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Click += new System.EventHandler(this.toolStripButtonRefresh_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.AccessibleDescription = null;
            this.toolStripSeparator3.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.AccessibleDescription = null;
            this.toolStripButton1.AccessibleName = null;
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.BackgroundImage = null;
            this.toolStripButton1.CheckOnClick = true;
            this.toolStripButton1.Image = global::PoINT.Tools.Properties.Resources.marker_24x24;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButtonHighlight_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.AccessibleDescription = null;
            this.toolStripSeparator1.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.AccessibleDescription = null;
            this.toolStripLabel1.AccessibleName = null;
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            this.toolStripLabel1.BackgroundImage = null;
            this.toolStripLabel1.Name = "toolStripLabel1";
            // 
            // toolStripComboBox1
            // 
            this.toolStripComboBox1.AccessibleDescription = null;
            this.toolStripComboBox1.AccessibleName = null;
            resources.ApplyResources(this.toolStripComboBox1, "toolStripComboBox1");
            this.toolStripComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripComboBox1.Items.AddRange(new object[] {
                        resources.GetString("toolStripComboBox1.Items"),
                        resources.GetString("toolStripComboBox1.Items1"),
                        resources.GetString("toolStripComboBox1.Items2"),
                        resources.GetString("toolStripComboBox1.Items3")});
            this.toolStripComboBox1.Name = "toolStripComboBox1";
            this.toolStripComboBox1.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBox1_SelectedIndexChanged);
            this.toolStripComboBox1.Click += new System.EventHandler(this.toolStripComboBox1_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.AccessibleDescription = null;
            this.toolStripSeparator2.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // toolStrip1
            // 
            this.toolStrip1.AccessibleDescription = null;
            this.toolStrip1.AccessibleName = null;
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.BackgroundImage = null;
            this.toolStrip1.Font = null;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                        this.toolStripButton4,
                        this.saveAsToolStripButton,
                        this.toolStripButton2,
                        this.toolStripSeparator3,
                        this.toolStripButton1,
                        this.toolStripSeparator1,
                        this.toolStripLabel1,
                        this.toolStripComboBox1,
                        this.toolStripSeparator2,
                        this.toolStripButtonLastError,
                        this.toolStripButtonNextError,
                        this.toolStripSeparator4,
                        this.toolStripButtonLastWarning,
                        this.toolStripButtonNextWarning,
                        this.toolStripSeparator6,
                        this.toolStripTextBoxSearch,
                        this.toolStripButton3,
                        this.toolStripButton5});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolStripButtonLastError
            // 
            this.toolStripButtonLastError.AccessibleDescription = null;
            this.toolStripButtonLastError.AccessibleName = null;
            resources.ApplyResources(this.toolStripButtonLastError, "toolStripButtonLastError");
            this.toolStripButtonLastError.BackgroundImage = null;
            this.toolStripButtonLastError.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonLastError.Image = global::PoINT.Tools.Properties.Resources.lasterror_24x24;
            this.toolStripButtonLastError.Name = "toolStripButtonLastError";
            this.toolStripButtonLastError.Click += new System.EventHandler(this.toolStripButtonLastError_Click);
            // 
            // toolStripButtonNextError
            // 
            this.toolStripButtonNextError.AccessibleDescription = null;
            this.toolStripButtonNextError.AccessibleName = null;
            resources.ApplyResources(this.toolStripButtonNextError, "toolStripButtonNextError");
            this.toolStripButtonNextError.BackgroundImage = null;
            this.toolStripButtonNextError.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonNextError.Image = global::PoINT.Tools.Properties.Resources.nexterror_24x24;
            this.toolStripButtonNextError.Name = "toolStripButtonNextError";
            this.toolStripButtonNextError.Click += new System.EventHandler(this.toolStripButtonNextError_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.AccessibleDescription = null;
            this.toolStripSeparator4.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            // 
            // toolStripButtonLastWarning
            // 
            this.toolStripButtonLastWarning.AccessibleDescription = null;
            this.toolStripButtonLastWarning.AccessibleName = null;
            resources.ApplyResources(this.toolStripButtonLastWarning, "toolStripButtonLastWarning");
            this.toolStripButtonLastWarning.BackgroundImage = null;
            this.toolStripButtonLastWarning.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonLastWarning.Image = global::PoINT.Tools.Properties.Resources.lastwarning_24x24;
            this.toolStripButtonLastWarning.Name = "toolStripButtonLastWarning";
            this.toolStripButtonLastWarning.Click += new System.EventHandler(this.toolStripButtonLastWarning_Click);
            // 
            // toolStripButtonNextWarning
            // 
            this.toolStripButtonNextWarning.AccessibleDescription = null;
            this.toolStripButtonNextWarning.AccessibleName = null;
            resources.ApplyResources(this.toolStripButtonNextWarning, "toolStripButtonNextWarning");
            this.toolStripButtonNextWarning.BackgroundImage = null;
            this.toolStripButtonNextWarning.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonNextWarning.Image = global::PoINT.Tools.Properties.Resources.nextwarning_24x24;
            this.toolStripButtonNextWarning.Name = "toolStripButtonNextWarning";
            this.toolStripButtonNextWarning.Click += new System.EventHandler(this.toolStripButtonNextWarning_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.AccessibleDescription = null;
            this.toolStripSeparator6.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            // 
            // toolStripTextBoxSearch
            // 
            this.toolStripTextBoxSearch.AccessibleDescription = null;
            this.toolStripTextBoxSearch.AccessibleName = null;
            resources.ApplyResources(this.toolStripTextBoxSearch, "toolStripTextBoxSearch");
            this.toolStripTextBoxSearch.Name = "toolStripTextBoxSearch";
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.AccessibleDescription = null;
            this.toolStripButton3.AccessibleName = null;
            resources.ApplyResources(this.toolStripButton3, "toolStripButton3");
            this.toolStripButton3.BackgroundImage = null;
            this.toolStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton3.Image = global::PoINT.Tools.Properties.Resources.arrow_up_blue_16x16;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Click += new System.EventHandler(this.UpStripButton_Click);
            // 
            // toolStripButton5
            // 
            this.toolStripButton5.AccessibleDescription = null;
            this.toolStripButton5.AccessibleName = null;
            resources.ApplyResources(this.toolStripButton5, "toolStripButton5");
            this.toolStripButton5.BackgroundImage = null;
            this.toolStripButton5.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton5.Image = global::PoINT.Tools.Properties.Resources.arrow_down_blue_16x16;
            this.toolStripButton5.Name = "toolStripButton5";
            this.toolStripButton5.Click += new System.EventHandler(this.DownStripButton_Click);
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.AccessibleDescription = null;
            this.fileToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            this.fileToolStripMenuItem.BackgroundImage = null;
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                        this.openToolStripMenuItem,
                        this.saveAsToolStripMenuItem,
                        this.toolStripSeparator5,
                        this.pageSettigsToolStripMenuItem,
                        this.printToolStripMenuItem,
                        this.toolStripMenuItem1,
                        this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.AccessibleDescription = null;
            this.openToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.openToolStripMenuItem, "openToolStripMenuItem");
            this.openToolStripMenuItem.BackgroundImage = null;
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.openToolStripMenuItem.Click += new System.EventHandler(this.menuItemOpen_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.AccessibleDescription = null;
            this.saveAsToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.saveAsToolStripMenuItem, "saveAsToolStripMenuItem");
            this.saveAsToolStripMenuItem.BackgroundImage = null;
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.menuItemSaveAs_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.AccessibleDescription = null;
            this.toolStripSeparator5.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            // 
            // pageSettigsToolStripMenuItem
            // 
            this.pageSettigsToolStripMenuItem.AccessibleDescription = null;
            this.pageSettigsToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.pageSettigsToolStripMenuItem, "pageSettigsToolStripMenuItem");
            this.pageSettigsToolStripMenuItem.BackgroundImage = null;
            this.pageSettigsToolStripMenuItem.Name = "pageSettigsToolStripMenuItem";
            this.pageSettigsToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.pageSettigsToolStripMenuItem.Click += new System.EventHandler(this.menuItemPageSettings_Click);
            // 
            // printToolStripMenuItem
            // 
            this.printToolStripMenuItem.AccessibleDescription = null;
            this.printToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.printToolStripMenuItem, "printToolStripMenuItem");
            this.printToolStripMenuItem.BackgroundImage = null;
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            this.printToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.printToolStripMenuItem.Click += new System.EventHandler(this.menuItemPrint_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.AccessibleDescription = null;
            this.toolStripMenuItem1.AccessibleName = null;
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.AccessibleDescription = null;
            this.exitToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            this.exitToolStripMenuItem.BackgroundImage = null;
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.menuItemExit_Click);
            // 
            // infoToolStripMenuItem
            // 
            this.infoToolStripMenuItem.AccessibleDescription = null;
            this.infoToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.infoToolStripMenuItem, "infoToolStripMenuItem");
            this.infoToolStripMenuItem.BackgroundImage = null;
            this.infoToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                        this.aboutPoINTLogViewerToolStripMenuItem});
            this.infoToolStripMenuItem.Name = "infoToolStripMenuItem";
            this.infoToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // aboutPoINTLogViewerToolStripMenuItem
            // 
            this.aboutPoINTLogViewerToolStripMenuItem.AccessibleDescription = null;
            this.aboutPoINTLogViewerToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.aboutPoINTLogViewerToolStripMenuItem, "aboutPoINTLogViewerToolStripMenuItem");
            this.aboutPoINTLogViewerToolStripMenuItem.BackgroundImage = null;
            this.aboutPoINTLogViewerToolStripMenuItem.Name = "aboutPoINTLogViewerToolStripMenuItem";
            this.aboutPoINTLogViewerToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.aboutPoINTLogViewerToolStripMenuItem.Click += new System.EventHandler(this.menuItemAbout_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.AccessibleDescription = null;
            this.menuStrip1.AccessibleName = null;
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.BackgroundImage = null;
            this.menuStrip1.Font = null;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                        this.fileToolStripMenuItem,
                        this.toolStripMenuItem2,
                        this.infoToolStripMenuItem});
            this.menuStrip1.Name = "menuStrip1";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.AccessibleDescription = null;
            this.toolStripMenuItem2.AccessibleName = null;
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            this.toolStripMenuItem2.BackgroundImage = null;
            this.toolStripMenuItem2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                        this.copyToolStripMenuItem,
                        this.findToolStripMenuItem});
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.ShortcutKeyDisplayString = null;
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.AccessibleDescription = null;
            this.copyToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.copyToolStripMenuItem, "copyToolStripMenuItem");
            this.copyToolStripMenuItem.BackgroundImage = null;
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // findToolStripMenuItem
            // 
            this.findToolStripMenuItem.AccessibleDescription = null;
            this.findToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.findToolStripMenuItem, "findToolStripMenuItem");
            this.findToolStripMenuItem.BackgroundImage = null;
            this.findToolStripMenuItem.Name = "findToolStripMenuItem";
            this.findToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.findToolStripMenuItem.Click += new System.EventHandler(this.findToolStripMenuItem_Click);
            // 
            // listScrollbar
            // 
            this.listScrollbar.AccessibleDescription = null;
            this.listScrollbar.AccessibleName = null;
            resources.ApplyResources(this.listScrollbar, "listScrollbar");
            this.listScrollbar.BackgroundImage = null;
            this.listScrollbar.Font = null;
            this.listScrollbar.Name = "listScrollbar";
            this.listScrollbar.TrackerWidth = 10;
            // 
            // listViewMessages
            // 
            this.listViewMessages.AccessibleDescription = null;
            this.listViewMessages.AccessibleName = null;
            resources.ApplyResources(this.listViewMessages, "listViewMessages");
            this.listViewMessages.AllowDrop = true;
            this.listViewMessages.BackgroundImage = null;
            this.listViewMessages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                        this.columnHeaderTime,
                        this.columnHeaderMessage});
            this.listViewMessages.Font = null;
            this.listViewMessages.FullRowSelect = true;
            this.listViewMessages.HideSelection = false;
            this.listViewMessages.MultiSelect = false;
            this.listViewMessages.Name = "listViewMessages";
            this.listViewMessages.Scrollable = false;
            this.listViewMessages.ShowItemToolTips = true;
            this.listViewMessages.SmallImageList = this.imageListIcons;
            this.listViewMessages.UseCompatibleStateImageBehavior = false;
            this.listViewMessages.View = System.Windows.Forms.View.Details;
            this.listViewMessages.SelectedIndexChanged += new System.EventHandler(this.listViewMessages_SelectedIndexChanged);
            this.listViewMessages.SizeChanged += new System.EventHandler(this.listViewMessages_SizeChanged);
            this.listViewMessages.DragDrop += new System.Windows.Forms.DragEventHandler(this.listViewMessages_DragDrop);
            this.listViewMessages.DragEnter += new System.Windows.Forms.DragEventHandler(this.listViewMessages_DragEnter);
            this.listViewMessages.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listViewMessages_KeyUp);
            // 
            // columnHeaderTime
            // 
            resources.ApplyResources(this.columnHeaderTime, "columnHeaderTime");
            // 
            // columnHeaderMessage
            // 
            resources.ApplyResources(this.columnHeaderMessage, "columnHeaderMessage");
            // 
            // $this
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.listScrollbar);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.listViewMessages);
            this.Controls.Add(this.menuStrip1);
            this.Font = null;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "LogViewerForm";
            this.Load += new System.EventHandler(this.LogViewerForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LogViewerForm_FormClosing);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        
        private void menuItemAbout_Click(object sender, System.EventArgs e) {
            Publisher.Dialogs.AboutDialog ab = new Publisher.Dialogs.AboutDialog();
            ab.ShowDialog();
        }
        
        private void menuItemExit_Click(object sender, System.EventArgs e) {
            this.Close();
        }
        
        private void menuItemOpen_Click(object sender, System.EventArgs e) {
            this.openFileDialog.InitialDirectory = PoINT.Tools.Properties.Settings.Default.LastPath;
            this.openFileDialog.Filter = PoINT.Tools.Properties.Resources.OpenFileFormat;
            if ((this.openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)) {
                this.DisplayFile(this.openFileDialog.FileName);
                PoINT.Tools.Properties.Settings.Default.LastPath =
                        System.IO.Path.GetDirectoryName(this.openFileDialog.FileName);
            }
        }
        
        private LogViewerForm.FileFormat getCurrentFileFormat() {
            LogViewerForm.FileFormat retFormat;
            if (String.IsNullOrEmpty(this._fileName)) {
                retFormat = LogViewerForm.FileFormat.UnknownFormat;
            }
            else {
                if ((this._logViewerCore.IsPointFormat == false)) {
                    retFormat = LogViewerForm.FileFormat.TextFormat;
                }
                else {
                    retFormat = LogViewerForm.FileFormat.PoINTFormat;
                }
            }
            return retFormat;
        }
        
        private void menuItemSaveAs_Click(object sender, System.EventArgs e) {
            try {
                if ((this.getCurrentFileFormat() == LogViewerForm.FileFormat.PoINTFormat)) {
                    this.saveFileDialog.Filter = PoINT.Tools.Properties.Resources.PoINTFileFormat;
                    this.saveFileDialog.FilterIndex = 2;
                }
                else {
                    this.saveFileDialog.Filter = PoINT.Tools.Properties.Resources.TextFileFormat;
                }
                if ((this.saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)) {
                    if ((this.saveFileDialog.FilterIndex == 1)) {
                        using (HourGlass hourGlass = new HourGlass(this)) {
                            System.IO.FileStream fileStream = new System.IO.FileStream(
                                    this.saveFileDialog.FileName, System.IO.FileMode.Create, 
                                    System.IO.FileAccess.ReadWrite, System.IO.FileShare.None);
                            System.IO.StreamWriter writer = new System.IO.StreamWriter(fileStream);
                            LogViewerForm.TextEntryTarget target = new LogViewerForm.TextEntryTarget(
                                    writer);
                            this._logViewerCore.ResetTextLocation();
                            this._logViewerCore.SendEntriesAsText(target);
                            writer.Close();
                        }
                    }
                    else {
                        if (((this.saveFileDialog.FilterIndex == 2) 
                                    && (String.IsNullOrEmpty(this._fileName) == false))) {
                            using (HourGlass hourGlass = new HourGlass(this)) {
                                System.IO.File.Copy(this._fileName, this.saveFileDialog.FileName, true);
                            }
                        }
                    }
                }
            }
            catch (PoINT.LogViewer.LogFileException ex) {
                this.displayCannotOpenFileError(ex, this._fileName);
            }
            catch (Exception exc) {
                MessageBox.Show(exc.Message, Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, 
                        System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        private void listViewMessages_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
            if ((e.KeyCode == System.Windows.Forms.Keys.H)) {
                // Toggle flag meaning
                m_bHighlightMessageType = !m_bHighlightMessageType;
                this.UpdateListHighlights();
            }
        }

        private void toolStripButtonHighlight_Click(object sender, System.EventArgs e) {
            // Toggle flag meaning
            m_bHighlightMessageType = !m_bHighlightMessageType;
            this.UpdateListHighlights();
        }

        private void toolStripButtonRefresh_Click(object sender, System.EventArgs e) {
            using (HourGlass hourGlass = new HourGlass(this)) {
                this.DisplayFile(this._fileName);
                this.DeselectAll();
                this.selectedIndices.Clear();
            }
        }
        
        private void CommonInit() {
            this._logViewerCore = new LogViewerCore();
            this.m_bHighlightMessageType = false;
            this.imageListIcons.Images.Add(PoINT.Tools.Properties.Resources.information_16x16);
            this.imageListIcons.Images.Add(PoINT.Tools.Properties.Resources.sign_warning_16x16);
            this.imageListIcons.Images.Add(PoINT.Tools.Properties.Resources.error_16x16);
            this.printDocument = new System.Drawing.Printing.PrintDocument();
            this.printDocument.PrintPage +=
                    new System.Drawing.Printing.PrintPageEventHandler(this.printDocument_PrintPage);
            this.pageNumber = 1;
            this.pageSettings = new System.Drawing.Printing.PageSettings();
            this.printerSettings = new System.Drawing.Printing.PrinterSettings();
            this.printDialog = new System.Windows.Forms.PrintDialog();
        }
        
        private void OpenFile(string fileName) {
            if (String.IsNullOrEmpty(fileName)) {
                MessageBox.Show(PoINT.Tools.Properties.Resources.ErrorInvalidFileName, 
                        Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, 
                        System.Windows.Forms.MessageBoxIcon.Hand);
                return;
            }
            try {
                this._logViewerCore.SetFileName(fileName);
                this._fileName = fileName;
                this.Text = (System.IO.Path.GetFileName(fileName) + "  -  PoINT Log Viewer");
                this._logViewerCore.Set_CoreFileSize();
                this.setItemsActionAttendance(((this._logViewerCore.FileSize == 0) == false));
                this.toolStripButton2.Enabled = (this.disableRefreshButton == false);
                this._logViewerCore.SetScalingFactor();
                if ((this._logViewerCore.FileSize == 0)) {
                    string fileIsEmptyMessage = PoINT.Tools.Properties.Resources.FileIsEmpty;
                    MessageBox.Show(fileIsEmptyMessage, Application.ProductName, 
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, 
                        System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }
        
        private void setItemsActionAttendance(bool attendance) {
            this.saveAsToolStripButton.Enabled = attendance;
            this.saveAsToolStripMenuItem.Enabled = attendance;
            this.toolStripButton1.Enabled = attendance;
            this.toolStripButton2.Enabled = (attendance && (this.disableRefreshButton == false));
            this.toolStripButton3.Enabled = attendance;
            this.toolStripButton5.Enabled = attendance;
            this.toolStripButtonLastError.Enabled = attendance;
            this.toolStripButtonNextError.Enabled = attendance;
            this.toolStripButtonLastWarning.Enabled = attendance;
            this.toolStripButtonNextWarning.Enabled = attendance;
            this.toolStripComboBox1.Enabled = attendance;
            this.copyToolStripMenuItem.Enabled = attendance;
            this.findToolStripMenuItem.Enabled = attendance;
            this.pageSettigsToolStripMenuItem.Enabled = attendance;
            this.printToolStripMenuItem.Enabled = attendance;
        }
        
        private void setNoticeButtonsActionAttendance(LogViewerForm.SearchButtons searchButton) {
            switch (searchButton) {
                case LogViewerForm.SearchButtons.LastError: {
                        this.toolStripButtonLastError.Enabled = false;
                        this.toolStripButtonNextError.Enabled = true;
                        this.toolStripButtonLastWarning.Enabled = true;
                        this.toolStripButtonNextWarning.Enabled = true;
                        break;
                    }
                case LogViewerForm.SearchButtons.NextError: {
                        this.toolStripButtonLastError.Enabled = true;
                        this.toolStripButtonNextError.Enabled = false;
                        this.toolStripButtonLastWarning.Enabled = true;
                        this.toolStripButtonNextWarning.Enabled = true;
                        break;
                    }
                case LogViewerForm.SearchButtons.LastWarning: {
                        this.toolStripButtonLastError.Enabled = false;
                        this.toolStripButtonNextError.Enabled = true;
                        this.toolStripButtonLastWarning.Enabled = false;
                        this.toolStripButtonNextWarning.Enabled = true;
                        break;
                    }
                case LogViewerForm.SearchButtons.NextWarning: {
                        this.toolStripButtonLastError.Enabled = true;
                        this.toolStripButtonNextError.Enabled = false;
                        this.toolStripButtonLastWarning.Enabled = true;
                        this.toolStripButtonNextWarning.Enabled = false;
                        break;
                    }
            }
        }
        
        private void setSearchButtonsActionAttendance(LogViewerForm.SearchButtons searchButton) {
            switch (searchButton) {
                case LogViewerForm.SearchButtons.LastTextMatch: {
                        this.toolStripButton3.Enabled = false;
                        break;
                    }
                case LogViewerForm.SearchButtons.NextTextMatch: {
                        this.toolStripButton5.Enabled = false;
                        break;
                    }
            }
        }
        
        public void displayCannotOpenFileError(PoINT.LogViewer.LogFileException e, string filename) {
            string message = (PoINT.Tools.Properties.Resources.CannotOpenFile + "\n");
            switch (e.ErrorCode) {
                case PoINT.LogViewer.LogFileError.LanguageNotSupported: {
                        message += String.Format(PoINT.Tools.Properties.Resources.ErrorLangNotSupported);
                        break;
                    }
                case PoINT.LogViewer.LogFileError.LogBadAddress: {
                        message += String.Format(PoINT.Tools.Properties.Resources.ErrorBadAddress);
                        break;
                    }
                case PoINT.LogViewer.LogFileError.LogBadParam: {
                        message += String.Format(PoINT.Tools.Properties.Resources.ErrorBadParam);
                        break;
                    }
                case PoINT.LogViewer.LogFileError.LogBadRequest: {
                        message += String.Format(PoINT.Tools.Properties.Resources.ErrorBadRequest);
                        break;
                    }
                case PoINT.LogViewer.LogFileError.LogBusy: {
                        message += String.Format(PoINT.Tools.Properties.Resources.ErrorBusy);
                        break;
                    }
                case PoINT.LogViewer.LogFileError.LogCancelled: {
                        message += String.Format(PoINT.Tools.Properties.Resources.ErrorCancelled);
                        break;
                    }
                case PoINT.LogViewer.LogFileError.LogFileEndOfFile: {
                        message += String.Format(PoINT.Tools.Properties.Resources.ErrorEndOfFile);
                        break;
                    }
                case PoINT.LogViewer.LogFileError.LogFileIOErr: {
                        message += String.Format(PoINT.Tools.Properties.Resources.ErrorFileIO);
                        break;
                    }
                case PoINT.LogViewer.LogFileError.LogFileNoAccess: {
                        message += String.Format(PoINT.Tools.Properties.Resources.ErrorFileNoAccess);
                        break;
                    }
                case PoINT.LogViewer.LogFileError.LogFileNoHandles: {
                        message += String.Format(PoINT.Tools.Properties.Resources.ErrorFileNoHandles);
                        break;
                    }
                case PoINT.LogViewer.LogFileError.LogFileNoSpace: {
                        message += String.Format(PoINT.Tools.Properties.Resources.ErrorFileNoSpace);
                        break;
                    }
                case PoINT.LogViewer.LogFileError.LogFileNotFound: {
                        message += String.Format(PoINT.Tools.Properties.Resources.ErrorFileNotFound, 
                                this._fileName);
                        break;
                    }
                case PoINT.LogViewer.LogFileError.LogOutOfMemory: {
                        message += String.Format(PoINT.Tools.Properties.Resources.ErrorOutOfMemory);
                        break;
                    }
                case PoINT.LogViewer.LogFileError.ModuleNotFound: {
                        message += String.Format(PoINT.Tools.Properties.Resources.ErrorModuleNotFound);
                        break;
                    }
                case PoINT.LogViewer.LogFileError.TranslationError: {
                        message += String.Format(PoINT.Tools.Properties.Resources.ErrorTranslationErr);
                        break;
                    }
                case PoINT.LogViewer.LogFileError.LogNoError: {
                    break;
                }
            }
            MessageBox.Show(message, Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, 
                    System.Windows.Forms.MessageBoxIcon.Hand);
        }

        private void StoreSelection() {
            if ((this.listViewMessages.SelectedIndices.Count > 0)) {
                this.selectedIndices.Clear();
                this.selectedIndices.Add(
                        this._logViewerCore.GetActualView_LineLogOffset(
                        this.listViewMessages.SelectedIndices[0]));
            }
        }
        
        private void RestoreSelection() {
            this.DeselectAll();
            if ((this.selectedIndices.Count > 0)) {
                for (int i = 0; (i < this._logViewerCore.GetActualViewLineCount()); i++) {
                    if ((this.selectedIndices[0] 
                                == this._logViewerCore.GetActualView_LineLogOffset(i))) {
                        this.listViewMessages.Items[i].Selected = true;
                        break;
                    }
                }
            }
        }
        
        private System.Windows.Forms.ListViewItem[] ConvertEntriesToListViewItems(PoINT.LogViewer.LogEntry[] entryList) {
            System.Collections.Generic.List<System.Windows.Forms.ListViewItem> itemList =
                    new System.Collections.Generic.List<System.Windows.Forms.ListViewItem>();
            foreach (PoINT.LogViewer.LogEntry entry in entryList) {
                EntryDisperser entryDisperser = new EntryDisperser(entry);
                if ((entryDisperser.Msg.Length > 0)) {
                    foreach (string message in entryDisperser.Msg) {
                        System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem(
                                this._logViewerCore.MapDateToItemText(entry.Messages[0].TimeStamp));
                        if ((String.IsNullOrEmpty(entryDisperser.Header) == false)) {
                            item.SubItems.Add((entryDisperser.Header 
                                            + (" - " + message)));
                        }
                        else {
                            item.SubItems.Add(message);
                        }
                        item.ImageIndex = LogViewerCore.MapMessageTypeToIconIndex(
                                entry.Messages[0].MessageType);
                        item.Tag = entry.Messages[0].MessageType;
                        itemList.Add(item);
                    }
                }
            }
            return itemList.ToArray();
        }

        private void UpdateListHighlights() {
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            try {
                if (m_bHighlightMessageType) {
                    for (int ipos = 0; ipos < listViewMessages.Items.Count; ipos++) {
                        SetItemHighlight(listViewMessages.Items[ipos]);
                    }
                }
                else {
                    for (int ipos = 0; ipos < listViewMessages.Items.Count; ipos++) {
                        listViewMessages.Items[ipos].BackColor = System.Drawing.Color.White;
                        listViewMessages.Items[ipos].ForeColor = System.Drawing.Color.Black;
                    }
                }
            }
            finally {
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }
        
        private static void SetItemHighlight(System.Windows.Forms.ListViewItem item) {
            if ((item != null)) {
                PoINT.LogViewer.MessageType messageType = PoINT.LogViewer.MessageType.Info;
                if ((item.Tag != null)) {
                    messageType = ((PoINT.LogViewer.MessageType)(item.Tag));
                }
                switch (messageType) {
                    case PoINT.LogViewer.MessageType.Warning: {
                            item.BackColor = System.Drawing.Color.Yellow;
                            item.ForeColor = System.Drawing.Color.Black;
                            break;
                        }
                    case PoINT.LogViewer.MessageType.Error: {
                            item.BackColor = System.Drawing.Color.Red;
                            item.ForeColor = System.Drawing.Color.White;
                            break;
                        }
                    case PoINT.LogViewer.MessageType.Panic: {
                            item.BackColor = System.Drawing.Color.Red;
                            item.ForeColor = System.Drawing.Color.White;
                            break;
                        }
                    default: {
                            item.BackColor = System.Drawing.Color.White;
                            item.ForeColor = System.Drawing.Color.Black;
                            break;
                        }
                }
            }
        }
        
        public bool DisableRefresh {
            get {
                return this.disableRefreshButton;
            }
            set {
                this.disableRefreshButton = value;
            }
        }
        
        private int MapLanguageToIndex(PoINT.LogViewer.Language language) {
            int languageIndex = -1;
            switch (language) {
                case PoINT.LogViewer.Language.English: {
                        languageIndex = 0;
                        break;
                    }
                case PoINT.LogViewer.Language.German: {
                        languageIndex = 1;
                        break;
                    }
                case PoINT.LogViewer.Language.French: {
                        languageIndex = 2;
                        break;
                    }
                case PoINT.LogViewer.Language.Japanese: {
                        languageIndex = 3;
                        break;
                    }
                default: {
                        languageIndex = 0;
                        break;
                    }
            }
            return languageIndex;
        }
        
        private void toolStripComboBox1_SelectedIndexChanged(object sender, System.EventArgs e) {
            PoINT.LogViewer.Language newLanguage = PoINT.LogViewer.Language.English;
            int selectedIndex = this.toolStripComboBox1.SelectedIndex;
            switch (selectedIndex) {
                case 0: {
                        newLanguage = PoINT.LogViewer.Language.English;
                        break;
                    }
                case 1: {
                        newLanguage = PoINT.LogViewer.Language.German;
                        break;
                    }
                case 2: {
                        newLanguage = PoINT.LogViewer.Language.French;
                        break;
                    }
                case 3: {
                        newLanguage = PoINT.LogViewer.Language.Japanese;
                        break;
                    }
            }
            if ((this._logViewerCore.Language != newLanguage)) {
                this._logViewerCore.Language = newLanguage;
                using (HourGlass hourGlass = new HourGlass(this)) {
                    this.UpdateLogEntries();
                }
            }
        }
        
        private void DeselectAll() {
            for (int index = 0; (index < this.listViewMessages.Items.Count); index++) {
                this.listViewMessages.Items[index].Selected = false;
                this.listViewMessages.Items[index].Focused = false;
            }
        }
        
        private int FindMatch_BeyondActualCache(MySearchRequest searchRequest, 
                    ulong startLogOffset, LogViewerForm.SearchDirection searchDirection) {
            int index = -1;
            while ((index == -1)) {
                if ((searchDirection == LogViewerForm.SearchDirection.DownSearch)) {
                    this._logViewerCore.SetAdjacentLines(this.numberVisibleElements);
                    this.UpdateLogEntries();
                    index = this.FindMatch(searchRequest, startLogOffset, 
                            LogViewerForm.SearchDirection.DownSearch);
                    if (((index != -1) 
                                || (this._logViewerCore.IsLastViewElement_EOF() == false))) {
                        continue;
                    }
                    else {
                        this.DeselectAll();
                        break;
                    }
                }
                if ((searchDirection == LogViewerForm.SearchDirection.UpSearch)) {
                    this._logViewerCore.SetPreviousLines(((uint)(this.numberVisibleElements)));
                    this.UpdateLogEntries();
                    index = this.FindMatch(searchRequest, startLogOffset, 
                            LogViewerForm.SearchDirection.UpSearch);
                    if (((index == -1) 
                                && (this._logViewerCore.GetActualView_LineLogOffset(0) == 0))) {
                        this.DeselectAll();
                        break;
                    }
                }
            }
            return index;
        }
        
        private bool IsSearchStrike(MySearchRequest searchRequest, int index) {
            bool bRetVal = false;
            switch (searchRequest._request) {
                case SearchRequest.Text: {
                        if (this.listViewMessages.Items[index].SubItems[1].Text.ToUpper().Contains(
                                    searchRequest._text)) {
                            bRetVal = true;
                        }
                        break;
                    }
                case SearchRequest.Error: {
                        if ((this.listViewMessages.Items[index].Tag.Equals(
                                    PoINT.LogViewer.MessageType.Error) 
                                    || this.listViewMessages.Items[index].Tag.Equals(
                                    PoINT.LogViewer.MessageType.Panic))) {
                            bRetVal = true;
                        }
                        break;
                    }
                case SearchRequest.Warning: {
                        if ((this.listViewMessages.Items[index].Tag.Equals(
                                    PoINT.LogViewer.MessageType.Warning) 
                                    || (this.listViewMessages.Items[index].Tag.Equals(
                                    PoINT.LogViewer.MessageType.Error) 
                                    || this.listViewMessages.Items[index].Tag.Equals(
                                    PoINT.LogViewer.MessageType.Panic)))) {
                            bRetVal = true;
                        }
                        break;
                    }
            }
            return bRetVal;
        }
        
        private int FindMatch(MySearchRequest searchRequest, ulong startLogOffset, 
                    LogViewerForm.SearchDirection searchDirection) {
            int strikeIndex = -1;
            int searchingStartIndex = -1;
            this.DeselectAll();
            if ((startLogOffset != ulong.MaxValue)) {
                for (int i = 0; (i < this._logViewerCore.GetActualViewLineCount()); i++) {
                    if ((this._logViewerCore.GetActualView_LineLogOffset(i) == startLogOffset)) {
                        searchingStartIndex = i;
                    }
                }
            }
            if ((searchDirection == LogViewerForm.SearchDirection.DownSearch)) {
                for (int i = (searchingStartIndex + 1); (i < this.listViewMessages.Items.Count); i++) {
                    if (this.IsSearchStrike(searchRequest, i)) {
                        strikeIndex = i;
                        break;
                    }
                }
            }
            if ((searchDirection == LogViewerForm.SearchDirection.UpSearch)) {
                if ((searchingStartIndex == -1)) {
                    searchingStartIndex = this.listViewMessages.Items.Count;
                }
                for (int i = (searchingStartIndex - 1); (0 <= i); i--) {
                    if (this.IsSearchStrike(searchRequest, i)) {
                        strikeIndex = i;
                        break;
                    }
                }
            }
            return strikeIndex;
        }
        
        private bool IsSelectedIndexInCache() {
            bool bIsCached = false;
            if (((this._logViewerCore.GetActualViewLineCount() > 0) && (this.selectedIndices.Count > 0))) {
                for (int i = 0; (i < this._logViewerCore.GetActualViewLineCount()); i++) {
                    if ((this.selectedIndices[0] == this._logViewerCore.GetActualView_LineLogOffset(i))) {
                        bIsCached = true;
                    }
                }
            }
            return bIsCached;
        }
        
        private void GenericSearchDownwards(MySearchRequest searchRequest) {
            int strikeIndex = -1;
            ulong startLogOffset = ulong.MaxValue;
            this.setItemsActionAttendance(true);
            if ((this.listViewMessages.SelectedIndices.Count > 0)) {
                this.StoreSelection();
                startLogOffset = this.selectedIndices[0];
            }
            if ((((this._logViewerCore.FileOffset != this._logViewerCore.FileSize) 
                        && (this.IsSelectedIndexInCache() == false)) 
                        && (this.selectedIndices.Count > 0))) {
                this._logViewerCore.FileOffset = this.selectedIndices[0];
                startLogOffset = this.selectedIndices[0];
                this.UpdateLogEntries();
                this.DeselectAll();
            }
            if ((this.selectedIndices.Count == 0)) {
                this.selectedIndices.Add(this._logViewerCore.GetActualView_LineLogOffset(0));
            }
            strikeIndex = this.FindMatch(searchRequest, startLogOffset, LogViewerForm.SearchDirection.DownSearch);
            if (((strikeIndex == -1) 
                        && (this._logViewerCore.IsLastViewElement_EOF() == false))) {
                strikeIndex = this.FindMatch_BeyondActualCache(searchRequest, startLogOffset, 
                        LogViewerForm.SearchDirection.DownSearch);
            }
            if ((strikeIndex == -1)) {
                this.UpdateLogEntries();
                this.DeselectAll();
                switch (searchRequest._request) {
                    case SearchRequest.Text: {
                            this.setSearchButtonsActionAttendance(
                                    LogViewerForm.SearchButtons.NextTextMatch);
                            break;
                        }
                    case SearchRequest.Error: {
                            this.setNoticeButtonsActionAttendance(LogViewerForm.SearchButtons.NextError);
                            break;
                        }
                    case SearchRequest.Warning: {
                            this.setNoticeButtonsActionAttendance(
                                    LogViewerForm.SearchButtons.NextWarning);
                            break;
                        }
                }
            }
            if (((this.listViewMessages.Items.Count > 0) 
                        && ((strikeIndex >= 0) 
                        && (strikeIndex < this.listViewMessages.Items.Count)))) {
                this.listViewMessages.Items[strikeIndex].Selected = true;
                this.listViewMessages.EnsureVisible(strikeIndex);
            }
        }
        
        private void GenericSearchUpwards(MySearchRequest searchRequest) {
            int strikeIndex = -1;
            ulong startLogOffset = ulong.MaxValue;
            this.setItemsActionAttendance(true);
            if ((this.listViewMessages.SelectedIndices.Count > 0)) {
                this.StoreSelection();
                startLogOffset = this.selectedIndices[0];
            }
            if ((((this._logViewerCore.FileOffset != 0) 
                        && (this.IsSelectedIndexInCache() == false)) 
                        && (this.selectedIndices.Count > 0))) {
                this._logViewerCore.FileOffset = this.selectedIndices[0];
                startLogOffset = this.selectedIndices[0];
                this.UpdateLogEntries();
                this.DeselectAll();
            }
            if ((this.selectedIndices.Count == 0)) {
                this.selectedIndices.Add(this._logViewerCore.GetActualView_LineLogOffset(0));
            }
            strikeIndex = this.FindMatch(searchRequest, startLogOffset, LogViewerForm.SearchDirection.UpSearch);
            if ((strikeIndex == -1)) {
                if ((this._logViewerCore.GetActualView_LineLogOffset(0) != 0)) {
                    strikeIndex = this.FindMatch_BeyondActualCache(searchRequest, startLogOffset, 
                            LogViewerForm.SearchDirection.UpSearch);
                    if ((strikeIndex == -1)) {
                        this.DeselectAll();
                    }
                }
                else {
                    this.UpdateLogEntries();
                    this.DeselectAll();
                    switch (searchRequest._request) {
                        case SearchRequest.Text: {
                                this.setSearchButtonsActionAttendance(
                                        LogViewerForm.SearchButtons.LastTextMatch);
                                break;
                            }
                        case SearchRequest.Error: {
                                this.setNoticeButtonsActionAttendance(
                                        LogViewerForm.SearchButtons.LastError);
                                break;
                            }
                        case SearchRequest.Warning: {
                                this.setNoticeButtonsActionAttendance(
                                        LogViewerForm.SearchButtons.LastWarning);
                                break;
                            }
                    }
                }
            }
            if ((strikeIndex >= 0) && (strikeIndex <= this.listViewMessages.Items.Count)) {
                this.listViewMessages.Items[strikeIndex].Selected = true;
                this.listViewMessages.EnsureVisible(strikeIndex);
            }
        }
        
        private void DownStripButton_Click(object sender, System.EventArgs e) {
            MySearchRequest searchRequest = new MySearchRequest(SearchRequest.Text, 
                    this.toolStripTextBoxSearch.Text);
            this.GenericSearchDownwards(searchRequest);
            this.listViewMessages.Focus();
        }
        
        private void UpStripButton_Click(object sender, System.EventArgs e) {
            MySearchRequest searchRequest = new MySearchRequest(SearchRequest.Text, 
                    this.toolStripTextBoxSearch.Text);
            this.GenericSearchUpwards(searchRequest);
            this.listViewMessages.Focus();
        }
        
        private void toolStripComboBox1_Click(object sender, System.EventArgs e) {
        }
        
        private void LogViewerForm_Load(object sender, System.EventArgs e) {
            PoINT.LogViewer.Language language = this._logViewerCore.Language;
            if ((PoINT.Tools.Properties.Settings.Default != null)) {
                if ((PoINT.Tools.Properties.Settings.Default.Location.IsEmpty == false)) {
                    this.Location = PoINT.Tools.Properties.Settings.Default.Location;
                }
                if ((PoINT.Tools.Properties.Settings.Default.Language == -1)) {
                    language = this._logViewerCore.Language;
                }
                else {
                    language = ((PoINT.LogViewer.Language)(PoINT.Tools.Properties.Settings.Default.Language));
                }
                if ((PoINT.Tools.Properties.Settings.Default.Size.IsEmpty == false)) {
                    this.Size = PoINT.Tools.Properties.Settings.Default.Size;
                }
                if ((PoINT.Tools.Properties.Settings.Default.ColumnSizeTime != 0)) {
                    this.columnHeaderTime.Width = PoINT.Tools.Properties.Settings.Default.ColumnSizeTime;
                }
                if ((PoINT.Tools.Properties.Settings.Default.ColumnSizeMessage != 0)) {
                    this.columnHeaderMessage.Width = PoINT.Tools.Properties.Settings.Default.ColumnSizeMessage;
                }
            }
            this._logViewerCore.Language = language;
            this.toolStripComboBox1.SelectedIndex = this.MapLanguageToIndex(language);
            this.setItemsActionAttendance(false);
            if ((this._cmdLineFileName != null)) {
                this.Show();
                this.DisplayFile(this._cmdLineFileName);
            }
        }
        
        private void LogViewerForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e) {
            PoINT.Tools.Properties.Settings.Default.Language = this.toolStripComboBox1.SelectedIndex;
            if ((this.WindowState == System.Windows.Forms.FormWindowState.Normal)) {
                PoINT.Tools.Properties.Settings.Default.Location = this.Location;
                PoINT.Tools.Properties.Settings.Default.Size = this.Size;
                PoINT.Tools.Properties.Settings.Default.ColumnSizeTime = this.columnHeaderTime.Width;
                PoINT.Tools.Properties.Settings.Default.ColumnSizeMessage = this.columnHeaderMessage.Width;
            }
            else {
                PoINT.Tools.Properties.Settings.Default.Size = this.RestoreBounds.Size;
                PoINT.Tools.Properties.Settings.Default.Location = this.RestoreBounds.Location;
                PoINT.Tools.Properties.Settings.Default.ColumnSizeTime = this.columnHeaderTime.Width;
                PoINT.Tools.Properties.Settings.Default.ColumnSizeMessage = this.columnHeaderMessage.Width;
            }
            PoINT.Tools.Properties.Settings.Default.Save();
            PoINT.LogViewer.ILogSetup logSetup = new PoINT.LogViewer.LogFileSetup();
            logSetup.Teardown();
        }
        
        private void DisplayFile(string filename) {
            using (HourGlass hourGlass = new HourGlass(this)) {
                this.OpenFile(filename);
                if ((this._logViewerCore.FileSize > 0)) {
                    this._logViewerCore.InitializeListCache();
                    this.SetNumberVisibleElements();
                    this.SetEndExtermity();
                    this.listScrollbar.Visible = true;
                    this.listScrollbar.Maximum =
                            ((int)((((float)(this._logViewerCore.FileSize)) 
                            / this._logViewerCore.GetScalingFactor()) - 1F));
                    this.listScrollbar.Value =
                            ((int)(((float)(this._logViewerCore.GetActualView_LineLogOffset(0))) 
                            / this._logViewerCore.GetScalingFactor()));
                    this.lastScrollBarValue = this.listScrollbar.Value;
                    this.selectedIndices.Clear();
                    this.copyToolStripMenuItem.Enabled = false;
                }
                else {
                    if ((this.listViewMessages.Items.Count > 0)) {
                        this.listViewMessages.Items.Clear();
                        this.listScrollbar.Visible = false;
                    }
                }
            }
        }
        
        private void listViewMessages_DragDrop(object sender, System.Windows.Forms.DragEventArgs e) {
            if ((e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop) == true)) {
                string[] fileNames = ((string[])(e.Data.GetData(System.Windows.Forms.DataFormats.FileDrop)));
                if ((fileNames.Length == 1)) {
                    this.DisplayFile(fileNames[0]);
                }
            }
        }
        
        private void listViewMessages_DragEnter(object sender, System.Windows.Forms.DragEventArgs e) {
            if ((e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop) == true)) {
                string[] fileNames = ((string[])(e.Data.GetData(System.Windows.Forms.DataFormats.FileDrop)));
                if ((fileNames.Length == 1)) {
                    e.Effect = System.Windows.Forms.DragDropEffects.All;
                }
                else {
                    e.Effect = System.Windows.Forms.DragDropEffects.None;
                }
            }
            else {
                e.Effect = System.Windows.Forms.DragDropEffects.None;
            }
        }
        
        private void toolStripButtonNextError_Click(object sender, System.EventArgs e) {
            MySearchRequest searchRequest = new MySearchRequest(SearchRequest.Error, "");
            using (HourGlass hourGlass = new HourGlass(this)) {
                this.GenericSearchDownwards(searchRequest);
            }
            this.listViewMessages.Focus();
        }
        
        private void toolStripButtonLastError_Click(object sender, System.EventArgs e) {
            MySearchRequest searchRequest = new MySearchRequest(SearchRequest.Error, "");
            using (HourGlass hourGlass = new HourGlass(this)) {
                this.GenericSearchUpwards(searchRequest);
            }
            this.listViewMessages.Focus();
        }
        
        private void toolStripButtonNextWarning_Click(object sender, System.EventArgs e) {
            MySearchRequest searchRequest = new MySearchRequest(SearchRequest.Warning, "");
            using (HourGlass hourGlass = new HourGlass(this)) {
                this.GenericSearchDownwards(searchRequest);
            }
            this.listViewMessages.Focus();
        }
        
        private void toolStripButtonLastWarning_Click(object sender, System.EventArgs e) {
            MySearchRequest searchRequest = new MySearchRequest(SearchRequest.Warning, "");
            using (HourGlass hourGlass = new HourGlass(this)) {
                this.GenericSearchUpwards(searchRequest);
            }
            this.listViewMessages.Focus();
        }
        
        public void CopyToClipboard() {
            if (((this.IsSelectedIndexInCache() == false) 
                        && (this.selectedIndices.Count > 0))) {
                this._logViewerCore.FileOffset = this.selectedIndices[0];
                this.UpdateLogEntries();
            }
            if ((this.listViewMessages.SelectedIndices.Count > 0)) {
                System.Windows.Forms.ListViewItem lvItem = 
                        this._logViewerCore.GetActualView_LineListViewItem(
                        this.listViewMessages.SelectedIndices[0]);
                string toClipboard = "";
                String tabToPut = "   ";
                for (int i = 0; (i < lvItem.SubItems.Count); i++) {
                    if ((i == 0)) {
                        switch (lvItem.Tag.ToString()) {
                            case "Info": {
                                    tabToPut = "         ";
                                    break;}
                            case "Warning": {
                                    tabToPut = "   ";
                                    break;}
                            case "Error": {
                                    tabToPut = "        ";
                                    break;}
                            case "Panic": {
                                    tabToPut = "        ";
                                    break;}
                            default: {
                                    tabToPut = "         ";
                                    break;}
                        }
                        toClipboard = (toClipboard 
                                    + (lvItem.Tag.ToString() 
                                    + (tabToPut + lvItem.SubItems[i].Text)));
                    }
                    else {
                        toClipboard = (toClipboard 
                                    + (tabToPut + lvItem.SubItems[i].Text));
                    }
                }
                toClipboard = (toClipboard + System.Environment.NewLine);
                System.Windows.Forms.Clipboard.SetText(toClipboard);
                string fromClipboard = System.Windows.Forms.Clipboard.GetText();
            }
        }
        
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData) {
            bool bMatch = false;
            int nIndex = 0;
            if ((this.listViewMessages.SelectedIndices.Count > 0)) {
                nIndex = this.listViewMessages.SelectedIndices[0];
            } // end if
            
            if (((msg.Msg == 0x0100) || (msg.Msg == 0x0104))) {
                switch (keyData) {
                    case System.Windows.Forms.Keys.Left: {
                            // Left arrow processing
                            break;
                        }
                    case System.Windows.Forms.Keys.Right: {
                            // Right arrow processing
                            break;
                        }
                    case System.Windows.Forms.Keys.Insert|System.Windows.Forms.Keys.Control: {
                            this.CopyToClipboard();
                            bMatch = true;
                            break;
                        }
                    case System.Windows.Forms.Keys.C|System.Windows.Forms.Keys.Control: {
                            this.CopyToClipboard();
                            bMatch = true;
                            break;
                        }
                    case System.Windows.Forms.Keys.End: {
                            this.selectedIndices.Clear();
                            this.selectedIndices.Add(this._logViewerCore.LastEntryOffset);
                            this.SetEndExtermity();
                            bMatch = true;
                            break;
                        }
                    case System.Windows.Forms.Keys.Home: {
                            this.selectedIndices.Clear();
                            this.selectedIndices.Add(0);
                            this.SetTopExtremity();
                            bMatch = true;
                            break;
                        }
                    case System.Windows.Forms.Keys.Next: {
                            this._logViewerCore.SetAdjacentLines(this.numberVisibleElements);
                            this.UpdateLogEntries();
                            // PGDN processing
                            bMatch = true;
                            break;
                        }   
                    case System.Windows.Forms.Keys.Prior: {
                            // PGUP processing
                            this._logViewerCore.SetPreviousLines(
                                    ((uint)(this.numberVisibleElements)));
                            this.UpdateLogEntries();
                            bMatch = true;
                            break;
                        }
                    case System.Windows.Forms.Keys.Down: {
                            // Down arrow processing
                            if ((this.listViewMessages.SelectedItems.Count > 0)) {
                                if (((this.listViewMessages.SelectedItems[0].Index 
                                            < (this.listViewMessages.Items.Count - 1)) 
                                            && (this.listViewMessages.SelectedItems[0].Index >= 0))) {
                                    nIndex = (this.listViewMessages.SelectedItems[0].Index + 1);
                                    this.DeselectAll();
                                    this.listViewMessages.Items[nIndex].Selected = true;
                                }
                                else {
                                    if ((this._logViewerCore.GetActualView_LineNextEntryOffset(
                                                this.listViewMessages.SelectedItems[0].Index) 
                                                != this._logViewerCore.FileSize)) {
                                        this._logViewerCore.SetAdjacentLines(1);
                                        this.UpdateLogEntries();
                                        this.DeselectAll();
                                        if ((nIndex < this.listViewMessages.Items.Count)) {
                                            this.listViewMessages.Items[nIndex].Selected = true;
                                        }
                                    }
                                    else {
                                        this.listViewMessages.Items[(this.listViewMessages.Items.Count - 1)].Selected = true;
                                    }
                                }
                            }
                            else {
                                if ((this.selectedIndices.Count > 0)) {
                                    this._logViewerCore.FileOffset = this.selectedIndices[0];
                                    this.UpdateLogEntries();
                                }
                            }
                            bMatch = true;
                            break;
                        }
                    case System.Windows.Forms.Keys.Up: {
                            // Up arrow processing
                            if ((this.listViewMessages.SelectedItems.Count > 0)) {
                                if (((this.listViewMessages.SelectedItems[0].Index 
                                            <= (this.listViewMessages.Items.Count - 1)) 
                                            && (this.listViewMessages.SelectedItems[0].Index > 0))) {
                                    nIndex = (this.listViewMessages.SelectedItems[0].Index - 1);
                                    this.DeselectAll();
                                    this.listViewMessages.Items[nIndex].Selected = true;
                                }
                                else {
                                    this._logViewerCore.SetPreviousLines(1);
                                    this.UpdateLogEntries();
                                    this.DeselectAll();
                                    this.listViewMessages.Items[nIndex].Selected = true;
                                }
                            }
                            else {
                                if ((this.selectedIndices.Count > 0)) {
                                    this._logViewerCore.FileOffset = this.selectedIndices[0];
                                    this.UpdateLogEntries();
                                }
                            }
                            bMatch = true;
                            break;
                        }
                }
            }
            if ((bMatch == false)) {
                bMatch = base.ProcessCmdKey(ref msg, keyData);
            }
            return bMatch;
        }
        
        private void SetNumberVisibleElements() {
            if ((this.listViewMessages.Items.Count == 0)) {
                System.Windows.Forms.ListViewItem[] itemList = 
                        this._logViewerCore.GetLinesFromCurrentPosition(1);
                this.listViewMessages.Items.AddRange(itemList);
            }
            if ((this.listViewMessages.Items.Count > 0)) {
                int EntriesHeight = (this.listViewMessages.Height 
                            - this.listViewMessages.Items[0].Bounds.Top);
                this.numberVisibleElements = 
                        (EntriesHeight / this.listViewMessages.Items[0].Bounds.Height);
            }
        }
        
        public void SetTopExtremity() {
            this._logViewerCore.SetExtremeTopPosition();
            this.UpdateLogEntries();
        }
        
        public void SetEndExtermity() {
            this._logViewerCore.SetExtremeEndPosition(this.numberVisibleElements);
            this.UpdateLogEntries();
        }
        
        private void UpdateLogEntries() {
            System.Windows.Forms.ListViewItem[] itemList = 
                    this._logViewerCore.GetLinesFromCurrentPosition(this.numberVisibleElements);
            this.listViewMessages.Items.Clear();
            this.listViewMessages.Items.AddRange(itemList);
            this.RefreshScrollBarValue();
            if (this.m_bHighlightMessageType) {
                this.UpdateListHighlights();
            }
            if ((this.selectedIndices.Count > 0)) {
                this.RestoreSelection();
            }
        }
        
        private void RefreshScrollBarValue() {
            if ((this._logViewerCore.GetActualViewLineCount() > 0)) {
                this.listScrollbar.SetScrollBar(this._logViewerCore.GetScaledLineOffset(0), 
                        this._logViewerCore.GetScrollBarPageSize());
            }
        }
        
        private void listViewMessages_SizeChanged(object sender, System.EventArgs e) {
            if ((this._fileName != null)) {
                this.SetNumberVisibleElements();
                this.UpdateLogEntries();
            }
        }
        
        private void listViewMessages_SelectedIndexChanged(object sender, System.EventArgs e) {
            this.StoreSelection();
            this.setItemsActionAttendance(true);
            this.toolStripButton3.Enabled = true;
            this.toolStripButton5.Enabled = true;
            if ((this.listViewMessages.SelectedItems.Count == 0)) {
                this.copyToolStripMenuItem.Enabled = false;
            }
            else {
                this.copyToolStripMenuItem.Enabled = true;
            }
        }
        
        private void copyToolStripMenuItem_Click(object sender, System.EventArgs e) {
            this.CopyToClipboard();
        }
        
        private void findToolStripMenuItem_Click(object sender, System.EventArgs e) {
            this.toolStripTextBoxSearch.Focus();
        }
        
        private void menuItemPrint_Click(object sender, System.EventArgs e) {
            this.printDocument.DocumentName = this._fileName;
            this.printDocument.PrinterSettings.Copies = ((short)(1));
            this.printDocument.PrinterSettings.PrintRange = System.Drawing.Printing.PrintRange.AllPages;
            this.printDialog.AllowCurrentPage = false;
            this.printDialog.AllowSomePages = false;
            this.printDialog.PrinterSettings = this.printerSettings;
            this.printDialog.Document = this.printDocument;
            this.printDialog.UseEXDialog = true;
            if ((this.printDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)) {
                using (HourGlass hourGlass = new HourGlass(this)) {
                    this.printerSettings = this.printDialog.PrinterSettings;
                    this.pageNumber = 1;
                    this._logViewerCore.ResetTextLocation();
                    this.printDocument.Print();
                }
            }
            else {
                this.printerSettings = this.printDialog.PrinterSettings;
            }
        }
        
        private void printDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e) {
            try {
                using (HourGlass hourGlass = new HourGlass(this)) {
                    LogViewerForm.TextEntryTarget target = new LogViewerForm.TextEntryTarget(e, this);
                    target.PrintHeader(this.FileName);
                    this._logViewerCore.SendEntriesAsText(target);
                    target.PrintFooter(this.pageNumber);
                    this.pageNumber++;
                }
            }
            catch (PoINT.LogViewer.LogFileException ex) {
                this.displayCannotOpenFileError(ex, this._fileName);
            }
            catch (Exception exc) {
                MessageBox.Show(exc.Message, Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, 
                        System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }
        
        private void menuItemPageSettings_Click(object sender, System.EventArgs e) {
            this.pageSettings.PrinterSettings = this.printerSettings;
            System.Windows.Forms.PageSetupDialog pageSetupDialog = new System.Windows.Forms.PageSetupDialog();
            pageSetupDialog.PageSettings = this.pageSettings;
            pageSetupDialog.PrinterSettings = this.printerSettings;
            pageSetupDialog.ShowNetwork = true;
            pageSetupDialog.EnableMetric = true;
            System.Windows.Forms.DialogResult result = pageSetupDialog.ShowDialog();
            if ((result == System.Windows.Forms.DialogResult.OK)) {
                this.printerSettings.Copies = pageSetupDialog.PrinterSettings.Copies;
                this.pageSettings = pageSetupDialog.PageSettings;
                this.printDocument.DefaultPageSettings = this.pageSettings;
            }
        }

        public class TextEntryTarget {
            
            private System.IO.StreamWriter writer;
            
            private LogViewerForm form;
            
            private System.Drawing.Printing.PrintPageEventArgs args;
            
            private System.Drawing.Rectangle rect;
            
            private System.Drawing.StringFormat sf;
            
            private int textBodyEnd;
            
            public TextEntryTarget(System.IO.StreamWriter w) {
                this.writer = w;
            }
            
            public TextEntryTarget(System.Drawing.Printing.PrintPageEventArgs e, LogViewerForm form) {
                this.args = e;
                this.form = form;
                this.rect = new System.Drawing.Rectangle(e.MarginBounds.X, e.MarginBounds.Y, 
                        e.MarginBounds.Width, e.MarginBounds.Height);
                this.sf = System.Drawing.StringFormat.GenericTypographic;
                this.textBodyEnd = ((int)(((args.MarginBounds.Y + args.MarginBounds.Height) 
                                - (2 * e.Graphics.MeasureString("0", form.Font).Height))));
            }
            
            public void PrintHeader(string fileName) {
                if ((this.args != null)) {
                    System.Drawing.Graphics g = this.args.Graphics;
                    g.TextRenderingHint =
                            System.Drawing.Text.TextRenderingHint.AntiAlias;
                    string headerText = 
                            String.Format(("- {0} -\n"), 
                            fileName.Substring((fileName.LastIndexOf("\\") + 1)));
                    float headerTextWidth = 
                            g.MeasureString(headerText, this.form.Font).Width;
                    float x = (this.args.MarginBounds.Left + (((this.args.MarginBounds.Right 
                                        - this.args.MarginBounds.Left) - headerTextWidth) 
                                        / 2));
                    float y = this.args.MarginBounds.Y;
                    g.DrawString(headerText, this.form.Font, System.Drawing.Brushes.Black, 
                            x, y, sf);
                    this.rect.Y = (this.rect.Y 
                                + ((int)((g.MeasureString(headerText, this.form.Font).Height 
                                    * 2))));
                }
            }
            
            public void PrintFooter(int pageNum) {
                if ((this.args != null)) {
                    System.Drawing.Graphics g = this.args.Graphics;
                    g.TextRenderingHint =
                            System.Drawing.Text.TextRenderingHint.AntiAlias;
                    string footerText = 
                            String.Format(("- {0} -\n"), pageNum);
                    float footerTextWidth = 
                            g.MeasureString(footerText, this.form.Font).Width;
                    float x = (this.args.MarginBounds.Left + (((this.args.MarginBounds.Right 
                                        - this.args.MarginBounds.Left) - footerTextWidth) 
                                        / 2));
                    float y = (this.textBodyEnd 
                                + g.MeasureString(footerText, this.form.Font).Height);
                    g.DrawString(footerText, this.form.Font, System.Drawing.Brushes.Black, 
                            x, y, sf);
                }
            }
            
            public bool WriteLine(string line) {
                bool bRetVal = true;
                if ((this.writer != null)) {
                    writer.WriteLine(line);
                    bRetVal = true;
                }
                else {
                    if ((this.args != null)) {
                        System.Drawing.Graphics g = this.args.Graphics;
                        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                        int lineHeight = 
                                ((int)(g.MeasureString(line, this.form.Font).Height));
                        int nLinesNeeded = 
                                (1 
                                    + ((int)((g.MeasureString(line, this.form.Font).Width 
                                    / this.args.MarginBounds.Width))));
                        if ((this.textBodyEnd >= (this.rect.Y + (lineHeight * nLinesNeeded)))) {
                            g.DrawString(line, this.form.Font, System.Drawing.Brushes.Black, 
                                    this.rect, sf);
                            this.rect.Y = (this.rect.Y + (lineHeight * nLinesNeeded));
                        }
                        else {
                            args.HasMorePages = true;
                            bRetVal = false;
                        }
                    }
                    else {
                        bRetVal = false;
                    }
                }
                return bRetVal;
            }
        }
        
        private enum FileFormat {
            
            TextFormat = 0,
            
            PoINTFormat = 1,
            
            UnknownFormat = 2,
        }
        
        private enum SearchButtons {
            
            LastError = 0,
            
            NextError = 1,
            
            LastWarning = 2,
            
            NextWarning = 3,
            
            LastTextMatch = 4,
            
            NextTextMatch = 5,
        }
        
        private enum SearchDirection {
            
            DownSearch = 0,
            
            UpSearch = 1,
        }
    }
}
