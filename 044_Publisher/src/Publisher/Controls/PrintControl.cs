/*
 * Hosts a user control for choosing a label print file and its print options, keeping the working
 * settings in a nested PrintJobInfo that owns a PrintJob copy and, when the job embeds its print
 * file in an image, a TOCPrintFile opened from that image. Callers load settings through
 * SetPrintJobSettings, read them back through GetPrintJobSettings or
 * GetPrintJobSettingsWithoutFiles, and supply license and device data through SetLicenseInfo. User
 * actions (browse dialog, typed path, check boxes, options dialog) write into the stored job.
 * UpdateControlStatus then recomputes enabled states and the browse filter, UpdateUI pushes the
 * job back into the widgets, and PrintPropertiesChanged is raised.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using PoINT.DORRODOR.Tools;
using Publisher.Dialogs;
using Publisher.Properties;
using Publisher.Tools;

using DORRODOR = PoINT.DORRODOR;

namespace Publisher.Controls
{
    /// <summary>
    /// The widgets mirror the job held in _printJobInfo, with one exception: GetPrintJobSettings
    /// reads the two check boxes directly rather than the stored flags.
    /// </summary>
    internal class PrintControl: UserControl
    {
        #region "Constant Fields"

        /// <summary>
        /// Added to the browse filter only when IsAdvancedPrintingLicensed holds for the current
        /// license info.
        /// </summary>
        private const String BARTENDER_EXTENSION = ".btw";

        #endregion

        #region "Private Fields"

        private IContainer components;
        private PictureBox pictureBoxPreview;
        private TextBox textBoxPrintfile;
        private Label labelSelectPrintfile;
        private Label labelPreview;
        private Label label1;
        private CheckBox checkBoxPrintBefore;
        private LinkLabel linkLabelDataSet;
        private Button buttonBrowse;
        private CheckBox checkBoxPrintAlign;
        private ToolTip toolTip1;

        /// <summary>
        /// Label details for the current print file name, rebuilt by UpdateLabelInfo on every
        /// UpdateUI. It is null when no file name is set, so the preview falls back to the initial
        /// image and double-clicks do nothing.
        /// </summary>
        private PrintLabelInfo _printLabelInfo;
        /// <summary>
        /// Master switch that UpdateControlStatus narrows by the license flags; it is true after
        /// construction.
        /// </summary>
        private Boolean _enabled;
        /// <summary>
        /// Set by SetFilesReadOnly; it locks the text box and browse button and is passed on to the
        /// options dialog.
        /// </summary>
        private Boolean _readOnly;
        /// <summary>
        /// Set only by the SetPrintJobSettings overloads. While true, the text box shows the
        /// temporary marker text instead of a path, and the Enter handler does not swap in the full
        /// path.
        /// </summary>
        private Boolean _isPrintFileTemporary;
        /// <summary>
        /// Only handed to the options dialog, through SetTemporaryDATFile.
        /// </summary>
        private Boolean _isDatFileTemporary;
        /// <summary>
        /// The single working copy of the job. Every handler edits its PrintJob, and Dispose
        /// releases it together with any embedded print file it opened.
        /// </summary>
        private PrintJobInfo _printJobInfo = new PrintJobInfo();
        /// <summary>
        /// Both stay null until SetLicenseInfo. With null license info, every license check in
        /// UpdateControlStatus is skipped and the controls follow _enabled and _readOnly alone.
        /// </summary>
        private DORRODOR.Net.LicenseInfo m_licenseInfo;
        private DORRODOR.Net.Device m_targetDevice;
        /// <summary>
        /// Extensions passed to the LabelPool browse dialog. The list is cleared and rebuilt on
        /// every UpdateControlStatus, so it reflects the last license and device seen.
        /// </summary>
        private List<String> m_filterList;
        private Boolean _hidePrintBeforeOption;
        /// <summary>
        /// The designer position of checkBoxPrintAlign, captured in the constructor so
        /// UpdateControlStatus can move the box back after the print-before box is shown again.
        /// </summary>
        private Point m_initialLocation;

        #endregion

        #region "Public Events"

        /// <summary>
        /// Raised after the browse dialog, a typed path, an options-dialog change, or a check box
        /// that differs from the stored job. SetPrintJobSettings does not raise it itself, because
        /// UpdateUI sets the boxes to the job's own values.
        /// </summary>
        public event EventHandler PrintPropertiesChanged;

        #endregion

        #region "Public Properties"

        /// <summary>
        /// Hides the inherited Control.Enabled, so this setter never disables the user control
        /// itself. UpdateControlStatus instead enables or disables each child control.
        /// </summary>
        public Boolean Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                this.UpdateControlStatus();
            }
        }

        /// <summary>
        /// When true, the print-before box is hidden and the align box moves into its place.
        /// </summary>
        public Boolean HidePrintBefore
        {
            get { return _hidePrintBeforeOption; }
            set
            {
                _hidePrintBeforeOption = value;
                this.UpdateControlStatus();
            }
        }

        /// <summary>
        /// Tests the displayed text, so the temporary or embedded marker text also counts as a set
        /// file.
        /// </summary>
        public Boolean IsPrintFileSet
        {
            get { return ! String.IsNullOrEmpty(this.textBoxPrintfile.Text); }
        }

        #endregion

        #region "Designer"

        /// <summary>
        /// Applies the localized layout from the resources. The three section labels share
        /// PrintControl_PaintTitle to draw their rule line.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PrintControl));
            this.labelPreview = new Label();
            this.pictureBoxPreview = new PictureBox();
            this.buttonBrowse = new Button();
            this.textBoxPrintfile = new TextBox();
            this.labelSelectPrintfile = new Label();
            this.label1 = new Label();
            this.checkBoxPrintBefore = new CheckBox();
            this.linkLabelDataSet = new LinkLabel();
            this.checkBoxPrintAlign = new CheckBox();
            this.toolTip1 = new ToolTip(this.components);
            ((ISupportInitialize)(this.pictureBoxPreview)).BeginInit();
            this.SuspendLayout();
            // 
            // labelPreview
            // 
            this.labelPreview.AccessibleDescription = null;
            this.labelPreview.AccessibleName = null;
            resources.ApplyResources(this.labelPreview, "labelPreview");
            this.labelPreview.Font = null;
            this.labelPreview.Name = "labelPreview";
            this.toolTip1.SetToolTip(this.labelPreview, resources.GetString("labelPreview.ToolTip"));
            this.labelPreview.Paint += new PaintEventHandler(this.PrintControl_PaintTitle);
            // 
            // pictureBoxPreview
            // 
            this.pictureBoxPreview.AccessibleDescription = null;
            this.pictureBoxPreview.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxPreview, "pictureBoxPreview");
            this.pictureBoxPreview.BackColor = Color.WhiteSmoke;
            this.pictureBoxPreview.BackgroundImage = null;
            this.pictureBoxPreview.BorderStyle = BorderStyle.FixedSingle;
            this.pictureBoxPreview.Font = null;
            this.pictureBoxPreview.ImageLocation = null;
            this.pictureBoxPreview.Name = "pictureBoxPreview";
            this.pictureBoxPreview.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBoxPreview, resources.GetString("pictureBoxPreview.ToolTip"));
            this.pictureBoxPreview.DoubleClick += new EventHandler(this.pictureBoxPreview_DoubleClick);
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.AccessibleDescription = null;
            this.buttonBrowse.AccessibleName = null;
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.BackgroundImage = null;
            this.buttonBrowse.Font = null;
            this.buttonBrowse.Name = "buttonBrowse";
            this.toolTip1.SetToolTip(this.buttonBrowse, resources.GetString("buttonBrowse.ToolTip"));
            this.buttonBrowse.Click += new EventHandler(this.buttonBrowse_Click);
            // 
            // textBoxPrintfile
            // 
            this.textBoxPrintfile.AccessibleDescription = null;
            this.textBoxPrintfile.AccessibleName = null;
            resources.ApplyResources(this.textBoxPrintfile, "textBoxPrintfile");
            this.textBoxPrintfile.AutoCompleteMode = AutoCompleteMode.Suggest;
            this.textBoxPrintfile.AutoCompleteSource = AutoCompleteSource.FileSystem;
            this.textBoxPrintfile.BackgroundImage = null;
            this.textBoxPrintfile.Font = null;
            this.textBoxPrintfile.Name = "textBoxPrintfile";
            this.toolTip1.SetToolTip(this.textBoxPrintfile, resources.GetString("textBoxPrintfile.ToolTip"));
            this.textBoxPrintfile.TextChanged += new EventHandler(this.textBoxPrintfile_TextChanged);
            this.textBoxPrintfile.Leave += new EventHandler(this.textBoxPrintfile_Leave);
            this.textBoxPrintfile.Enter += new EventHandler(this.textBoxPrintfile_Enter);
            // 
            // labelSelectPrintfile
            // 
            this.labelSelectPrintfile.AccessibleDescription = null;
            this.labelSelectPrintfile.AccessibleName = null;
            resources.ApplyResources(this.labelSelectPrintfile, "labelSelectPrintfile");
            this.labelSelectPrintfile.Font = null;
            this.labelSelectPrintfile.Name = "labelSelectPrintfile";
            this.toolTip1.SetToolTip(this.labelSelectPrintfile, resources.GetString("labelSelectPrintfile.ToolTip"));
            this.labelSelectPrintfile.Paint += new PaintEventHandler(this.PrintControl_PaintTitle);
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            this.toolTip1.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            this.label1.Paint += new PaintEventHandler(this.PrintControl_PaintTitle);
            // 
            // checkBoxPrintBefore
            // 
            this.checkBoxPrintBefore.AccessibleDescription = null;
            this.checkBoxPrintBefore.AccessibleName = null;
            resources.ApplyResources(this.checkBoxPrintBefore, "checkBoxPrintBefore");
            this.checkBoxPrintBefore.BackgroundImage = null;
            this.checkBoxPrintBefore.Font = null;
            this.checkBoxPrintBefore.Name = "checkBoxPrintBefore";
            this.toolTip1.SetToolTip(this.checkBoxPrintBefore, resources.GetString("checkBoxPrintBefore.ToolTip"));
            this.checkBoxPrintBefore.CheckedChanged += new EventHandler(this.checkBox_CheckedChanged);
            // 
            // linkLabelDataSet
            // 
            this.linkLabelDataSet.AccessibleDescription = null;
            this.linkLabelDataSet.AccessibleName = null;
            this.linkLabelDataSet.ActiveLinkColor = Color.FromArgb(224, 224, 224);
            resources.ApplyResources(this.linkLabelDataSet, "linkLabelDataSet");
            this.linkLabelDataSet.Font = null;
            this.linkLabelDataSet.LinkColor = Color.Black;
            this.linkLabelDataSet.Name = "linkLabelDataSet";
            this.linkLabelDataSet.TabStop = true;
            this.toolTip1.SetToolTip(this.linkLabelDataSet, resources.GetString("linkLabelDataSet.ToolTip"));
            this.linkLabelDataSet.UseCompatibleTextRendering = true;
            this.linkLabelDataSet.VisitedLinkColor = Color.Black;
            this.linkLabelDataSet.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabelDataSet_LinkClicked);
            // 
            // checkBoxPrintAlign
            // 
            this.checkBoxPrintAlign.AccessibleDescription = null;
            this.checkBoxPrintAlign.AccessibleName = null;
            resources.ApplyResources(this.checkBoxPrintAlign, "checkBoxPrintAlign");
            this.checkBoxPrintAlign.BackColor = Color.White;
            this.checkBoxPrintAlign.BackgroundImage = null;
            this.checkBoxPrintAlign.Font = null;
            this.checkBoxPrintAlign.Name = "checkBoxPrintAlign";
            this.toolTip1.SetToolTip(this.checkBoxPrintAlign, resources.GetString("checkBoxPrintAlign.ToolTip"));
            this.checkBoxPrintAlign.UseVisualStyleBackColor = false;
            this.checkBoxPrintAlign.CheckedChanged += new EventHandler(this.checkBox_CheckedChanged);
            // 
            // PrintControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackColor = Color.White;
            this.BackgroundImage = null;
            this.Controls.Add(this.linkLabelDataSet);
            this.Controls.Add(this.checkBoxPrintAlign);
            this.Controls.Add(this.checkBoxPrintBefore);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelPreview);
            this.Controls.Add(this.pictureBoxPreview);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.textBoxPrintfile);
            this.Controls.Add(this.labelSelectPrintfile);
            this.Font = null;
            this.Name = "PrintControl";
            this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new EventHandler(this.PrintControl_Load);
            ((ISupportInitialize)(this.pictureBoxPreview)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region "Event Handlers"

        /// <summary>
        /// Opens the label pool dialog, filtered by the extensions gathered in UpdateControlStatus.
        /// On OK, the chosen path becomes the job's print file, enabled states are recomputed
        /// before the widgets are refreshed, and listeners are notified. Cancel leaves everything
        /// unchanged.
        /// </summary>
        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (new HourGlass(this))
            {
                var labelPool = new LabelPool();
                labelPool.SetFilter(m_filterList.ToArray());
                if (labelPool.ShowDialog() == DialogResult.OK)
                {
                    this.AssignPrintFileToPrintJobSettings(labelPool.FullName);
                    this.UpdateControlStatus();
                    this.UpdateUI();
                    this.TriggerPropertiesChangedEvent();
                }
            }
        }

        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            // The event fires only when a box differs from the stored job, which then takes the
            // box that changed, so UpdateUI keeps it. UpdateUI sets both boxes from the job, so
            // those programmatic changes stay silent.
            Boolean changed = (_printJobInfo.PrintJob.EnablePrintBefore != checkBoxPrintBefore.Checked)
                              || (_printJobInfo.PrintJob.EnableRotation != checkBoxPrintAlign.Checked);
            if (changed)
            {
                // Only the sender's box is copied. For example, ticking print-before sets
                // EnablePrintBefore to true and leaves EnableRotation as stored.
                if (sender == checkBoxPrintBefore)
                {
                    _printJobInfo.PrintJob.EnablePrintBefore = checkBoxPrintBefore.Checked;
                }
                else
                {
                    _printJobInfo.PrintJob.EnableRotation = checkBoxPrintAlign.Checked;
                }
                this.TriggerPropertiesChangedEvent();
            }
        }

        /// <summary>
        /// The dialog's result is applied to a copy made from the stored job. Cancelling, or
        /// confirming without a real change, leaves the job untouched and raises no event.
        /// </summary>
        private void linkLabelDataSet_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            var printOptionsDialog = new PrintOptionsDialog();
            printOptionsDialog.SetReadOnly(_readOnly);
            printOptionsDialog.SetTemporaryDATFile(_isDatFileTemporary);
            printOptionsDialog.SetPrintOptions(_printJobInfo.PrintJob);
            if (printOptionsDialog.ShowDialog() == DialogResult.OK)
            {
                var printJob = new DORRODOR.Net.PrintJob();
                printJob.Copy(_printJobInfo.PrintJob);
                printOptionsDialog.GetPrintOptions(printJob);

                // ComparePrintJob returns true when the jobs are equal, so only an actual
                // difference is copied back, refreshed and reported.
                if (!this.ComparePrintJob(_printJobInfo.PrintJob, printJob))
                {
                    _printJobInfo.PrintJob.Copy(printJob);
                    this.UpdateControlStatus();
                    this.UpdateUI();
                    this.TriggerPropertiesChangedEvent();
                }
            }
        }

        /// <summary>
        /// Shows a larger preview window centred over the thumbnail. For example, a 100x80 box and
        /// a 300x240 preview give an offset of (-100, -80) from the box's screen position.
        /// </summary>
        private void pictureBoxPreview_DoubleClick(object sender, EventArgs e)
        {
            if ((_printLabelInfo != null) && (_printLabelInfo.Preview != null))
            {
                var preview = new PrintLabelPreview(_printLabelInfo.Preview);
                Point location = this.PointToScreen(pictureBoxPreview.Location);
                location.Offset((pictureBoxPreview.Width - preview.Width) / 2, (pictureBoxPreview.Height - preview.Height) / 2);
                preview.Location = location;
                preview.Show();
            }
        }

        /// <summary>
        /// Setting the check boxes from the stored settings fires checkBox_CheckedChanged, which
        /// copies any differing default into the job. The UpdateUI that follows therefore keeps
        /// those defaults rather than reverting them.
        /// </summary>
        private void PrintControl_Load(object sender, EventArgs e)
        {
            this.GetCheckBoxValuesFromRegistry();
            this.UpdateControlStatus();
            this.UpdateUI();
        }

        /// <summary>
        /// Only exact Label instances get the line; a subclass such as LinkLabel fails the GetType
        /// test.
        /// </summary>
        private void PrintControl_PaintTitle(object sender, PaintEventArgs e)
        {
            if ((sender != null) && (sender.GetType() == typeof(Label)))
            {
                var label = (Label)sender;
                StaticTools.DrawLine(e.Graphics, label.ClientRectangle);
            }
        }

        /// <summary>
        /// On focus, the box shows the full stored path so it can be edited. For an embedded file,
        /// that is the TOC file's name.
        /// </summary>
        private void textBoxPrintfile_Enter(object sender, EventArgs e)
        {
            if (!_isPrintFileTemporary)
            {
                // Setting Text from code leaves Modified false, so textBoxPrintfile_TextChanged
                // does not treat this as user input.
                textBoxPrintfile.Text = _printJobInfo.GetPrintFileName();
            }
        }

        /// <summary>
        /// On leaving, the box returns to a short form. Temporary and embedded files show their
        /// marker text; otherwise only the file name part appears, so Labels\box.lbl shows as
        /// box.lbl. UpdateUI, by contrast, shows the full path.
        /// </summary>
        private void textBoxPrintfile_Leave(object sender, EventArgs e)
        {
            if (_isPrintFileTemporary)
            {
                textBoxPrintfile.Text = Resources.IDS_TEMPORARY;
            }
            else if (_printJobInfo.IsPrintFileEmbedded)
            {
                textBoxPrintfile.Text = Resources.IDS_EMBEDDED;
            }
            else
            {
                textBoxPrintfile.Text = Path.GetFileName(_printJobInfo.GetPrintFileName());
            }
        }

        /// <summary>
        /// Modified is true only for user edits, so each keystroke re-types the job from the text
        /// typed so far, and emptying the box turns printing off. UpdateControlStatus is not called
        /// here, so the filter and the text box lock stay as they were.
        /// </summary>
        private void textBoxPrintfile_TextChanged(object sender, EventArgs e)
        {
            if (textBoxPrintfile.Modified)
            {
                this.AssignPrintFileToPrintJobSettings(textBoxPrintfile.Text);
                this.UpdateUI();
                this.TriggerPropertiesChangedEvent();
            }
        }

        #endregion

        #region "Private Methods"

        /// <summary>
        /// Returns true when both jobs match field by field, using case-sensitive string
        /// comparison. The type-specific fields are checked only when the common fields, including
        /// Type, already match, so the first job's Type stands for both.
        /// </summary>
        private Boolean ComparePrintJob(DORRODOR.Net.PrintJob printJob, DORRODOR.Net.PrintJob printJob_2)
        {
            Boolean result = true;
            result &= (printJob.EnablePrintBefore == printJob_2.EnablePrintBefore);
            result &= (printJob.EnableRotation == printJob_2.EnableRotation);
            result &= (printJob.FieldNumber == printJob_2.FieldNumber);
            result &= (String.Compare(printJob.FieldValue, printJob_2.FieldValue, false) == 0);
            result &= (printJob.IncrementRecordNumbers == printJob_2.IncrementRecordNumbers);
            result &= (printJob.RecordNumber == printJob_2.RecordNumber);
            result &= (printJob.RotationAngle == printJob_2.RotationAngle);
            result &= (printJob.SerialNumber == printJob_2.SerialNumber);
            result &= (printJob.Type == printJob_2.Type);

            if (result)
            {
                if ( printJob.Type == DORRODOR.Net.PrintType.Advanced )
                {
                    result &= (String.Compare(printJob.LabelData.Computer, printJob_2.LabelData.Computer, false) == 0);
                    result &= (String.Compare(printJob.LabelData.File, printJob_2.LabelData.File, false) == 0);
                    result &= (printJob.LabelData.Offset == printJob_2.LabelData.Offset);
                    result &= (printJob.LabelData.Length == printJob_2.LabelData.Length);
                    result &= (String.Compare(printJob.LabelData.User, printJob_2.LabelData.User, false) == 0);
                    result &= (printJob.LabelData.IsOdbc == printJob_2.LabelData.IsOdbc);
                    // IsOdbc has already matched, so the first job's flag chooses the same branch
                    // for both jobs.
                    if (printJob.LabelData.IsOdbc)
                    {
                        result &= (String.Compare(printJob.LabelData.Odbc.CmdQuery, printJob_2.LabelData.Odbc.CmdQuery, false) == 0);
                        result &= (String.Compare(printJob.LabelData.Odbc.UserId, printJob_2.LabelData.Odbc.UserId, false) == 0);
                        result &= (String.Compare(printJob.LabelData.Odbc.UserPassword, printJob_2.LabelData.Odbc.UserPassword, false) == 0);
                    }
                    else
                    {
                        result &= (String.Compare(printJob.LabelData.Data.Computer, printJob_2.LabelData.Data.Computer, false) == 0);
                        result &= (String.Compare(printJob.LabelData.Data.File, printJob_2.LabelData.Data.File, false) == 0);
                        result &= (printJob.LabelData.Data.Offset == printJob_2.LabelData.Data.Offset);
                        result &= (printJob.LabelData.Data.Length == printJob_2.LabelData.Data.Length);
                        result &= (String.Compare(printJob.LabelData.Data.User, printJob_2.LabelData.Data.User, false) == 0);
                    }
                }
                else if ( printJob.Type == DORRODOR.Net.PrintType.Raw )
                {
                    result &= (String.Compare(printJob.RawData.Computer, printJob_2.RawData.Computer, false) == 0);
                    result &= (String.Compare(printJob.RawData.File, printJob_2.RawData.File, false) == 0);
                    result &= (printJob.RawData.Offset == printJob_2.RawData.Offset);
                    result &= (printJob.RawData.Length == printJob_2.RawData.Length);
                    result &= (String.Compare(printJob.RawData.User, printJob_2.RawData.User, false) == 0);
                }
                // Advanced and Raw are handled above; these separate ifs add the user-defined and
                // command-line cases. Off compares no further fields.
                if (printJob.Type == DORRODOR.Net.PrintType.UserDefined)
                {
                    result &= (String.Compare(printJob.UserDefinedData.Computer, printJob_2.UserDefinedData.Computer, false) == 0);
                    result &= (String.Compare(printJob.UserDefinedData.File, printJob_2.UserDefinedData.File, false) == 0);
                    result &= (printJob.UserDefinedData.Offset == printJob_2.UserDefinedData.Offset);
                    result &= (printJob.UserDefinedData.Length == printJob_2.UserDefinedData.Length);
                    result &= (String.Compare(printJob.UserDefinedData.User, printJob_2.UserDefinedData.User, false) == 0);
                }
                if (printJob.Type == DORRODOR.Net.PrintType.CommandLine)
                {
                    result &= (String.Compare(printJob.CommandLine, printJob_2.CommandLine, false) == 0);
                }
            }

            return result;
        }

        /// <summary>
        /// Resets to an empty job. The check box defaults are read before the job is cleared, so a
        /// differing default first reaches the job through checkBox_CheckedChanged. The label info
        /// is then dropped and both refresh passes run.
        /// </summary>
        public void ClearForm()
        {
            this.GetCheckBoxValuesFromRegistry();
            _printJobInfo.PrintJob.Clear();
            _printLabelInfo = null;
            this.UpdateControlStatus();
            this.UpdateUI();
        }

        /// <summary>
        /// Copies only the numeric and field options, leaving the target's type and file references
        /// as they are. The rotation and print-before flags come from the check boxes rather than
        /// the stored job. A null target is ignored.
        /// </summary>
        public void GetPrintJobSettingsWithoutFiles(DORRODOR.Net.PrintJob printJob)
        {
            if (printJob != null)
            {
                printJob.FieldNumber = _printJobInfo.PrintJob.FieldNumber;
                printJob.FieldValue = _printJobInfo.PrintJob.FieldValue;
                printJob.IncrementRecordNumbers = _printJobInfo.PrintJob.IncrementRecordNumbers;
                printJob.RecordNumber = _printJobInfo.PrintJob.RecordNumber;
                printJob.RotationAngle = _printJobInfo.PrintJob.RotationAngle;
                printJob.SerialNumber = _printJobInfo.PrintJob.SerialNumber;
                printJob.EnableRotation = this.checkBoxPrintAlign.Checked;
                printJob.EnablePrintBefore = this.checkBoxPrintBefore.Checked;
            }
        }

        /// <summary>
        /// Fills the caller's job with a full copy of the stored one, prepared for sending. The
        /// data file is cleared unless the job is advanced, file paths go through
        /// NativeTools.GetUNCName, and the two flags come from the check boxes. A null target is
        /// ignored.
        /// </summary>
        public void GetPrintJobSettings(DORRODOR.Net.PrintJob printJob)
        {
            if (printJob != null)
            {
                printJob.Clear();
                printJob.Copy(_printJobInfo.PrintJob);

                // If the current print type is a file list we making sure here
                // that embedded file lists are set to zero otherwise we don't sent
                // this data to the printer engine.

                if ( printJob.Type != DORRODOR.Net.PrintType.Advanced )
                {
                    printJob.LabelData.Data.Clear();
                }

                switch (printJob.Type)
                {
                    case DORRODOR.Net.PrintType.Advanced:

                        // Here we convert the file names to UNC format so the printer can
                        // find the file we send.  This applies also to the data file specified
                        // for advanced printing.

                        printJob.LabelData.File = NativeTools.GetUNCName(printJob.LabelData.File);
                        printJob.LabelData.Data.File = NativeTools.GetUNCName(printJob.LabelData.Data.File);
                        break;
                    case DORRODOR.Net.PrintType.Raw:

                        // Here we convert the file names to UNC format so the printer can
                        // find the file we send.

                        printJob.RawData.File = NativeTools.GetUNCName(printJob.RawData.File);
                        break;
                    case DORRODOR.Net.PrintType.UserDefined:

                        // Here we convert the file names to UNC format so the printer can
                        // find the file we send.

                        printJob.UserDefinedData.File = NativeTools.GetUNCName(printJob.UserDefinedData.File);
                        break;
                    case DORRODOR.Net.PrintType.Off:
                        // No parameters needed.
                        break;
                    case DORRODOR.Net.PrintType.CommandLine:
                        // No parameters needed.
                        break;
                    default:
                        break;
                }

                printJob.EnableRotation = this.checkBoxPrintAlign.Checked;
                printJob.EnablePrintBefore = this.checkBoxPrintBefore.Checked;
            }
        }

        /// <summary>
        /// Stores the license and device for later UpdateControlStatus calls; either may be null.
        /// The displayed file and the check states are not refreshed here.
        /// </summary>
        public void SetLicenseInfo(DORRODOR.Net.LicenseInfo licenseInfo, DORRODOR.Net.Device targetDevice)
        {
            m_licenseInfo = licenseInfo;
            m_targetDevice = targetDevice;
            this.UpdateControlStatus();
        }

        /// <summary>
        /// Loads a whole job and decides the temporary flags before the settings are copied. An
        /// advanced, non-ODBC job whose data file has a positive offset marks both files temporary
        /// when its image is temporary. Otherwise each flag comes from its own job flag. For
        /// example, Offset 512 with IsTemporaryImage true marks both, even when
        /// IsTemporaryPrintFile is false. Null throws ArgumentNullException.
        /// </summary>
        public void SetPrintJobSettings(DORRODOR.Net.Job job)
        {
            if (job != null)
            {
                // Check to see if the file is temporary or not.

                var containsEmbeddedPrintFile = PrintJobInfo.ContainsEmbeddedPrintFile(job.PrintJob);
                var isTemporaryPrintFile = ( job.PrintJob.Type == DORRODOR.Net.PrintType.Advanced
                                             && ! job.PrintJob.LabelData.IsOdbc
                                             && job.PrintJob.LabelData.Data.Offset > 0 );

                _isPrintFileTemporary = ( job.IsTemporaryPrintFile || ( isTemporaryPrintFile && job.IsTemporaryImage ) );
                _isDatFileTemporary = ( job.IsTemporaryDatFile || ( isTemporaryPrintFile && job.IsTemporaryImage ) );

                // Initialize print job settings.

                this.InternalSetPrintJobSettings(job.PrintJob, job.ImageFile);
            }
            else
            {
                throw new ArgumentNullException("job");
            }
        }

        /// <summary>
        /// Loads settings without temporary-file information, so the box shows either a file name
        /// or the embedded marker. A null printJob clears the stored job.
        /// </summary>
        public void SetPrintJobSettings(DORRODOR.Net.PrintJob printJob, String imageFile)
        {
            _isPrintFileTemporary = false;
            _isDatFileTemporary = false;

            this.InternalSetPrintJobSettings(printJob, imageFile);
        }

        /// <summary>
        /// The copy into PrintJobInfo must come before UpdateControlStatus, because the embedded
        /// state that method reads depends on the new job and image file.
        /// </summary>
        private void InternalSetPrintJobSettings(DORRODOR.Net.PrintJob printJob, String imageFile)
        {
            if (printJob != null)
            {
                _printJobInfo.SetPrintJobSettings(printJob, imageFile);
            }
            else
            {
                _printJobInfo.PrintJob.Clear();
            }

            this.UpdateControlStatus();
            this.UpdateUI();
        }

        /// <summary>
        /// Sets the job type from the file. An empty name turns printing off and clears every file
        /// reference. Otherwise PrintLabelInfo classifies the file as advanced, raw or
        /// user-defined, and the matching block points at the local file with zero offset and
        /// length, so it is not embedded, stamped with this machine and user name. The other types'
        /// blocks keep their contents.
        /// </summary>
        private void AssignPrintFileToPrintJobSettings(String fileName)
        {
            if (String.IsNullOrEmpty(fileName))
            {
                _printJobInfo.PrintJob.Type = DORRODOR.Net.PrintType.Off;
                _printJobInfo.PrintJob.LabelData.Clear();
                _printJobInfo.PrintJob.RawData.Clear();
                _printJobInfo.PrintJob.UserDefinedData.Clear();
                _printJobInfo.PrintJob.CommandLine = String.Empty;
            }
            else
            {
                var printLabelInfo = new PrintLabelInfo(fileName);

                if (printLabelInfo != null)
                {
                    if (printLabelInfo.IsAdvancedFile)
                    {
                        _printJobInfo.PrintJob.Type = DORRODOR.Net.PrintType.Advanced;
                        _printJobInfo.PrintJob.LabelData.File = fileName;
                        _printJobInfo.PrintJob.LabelData.Offset = 0;
                        _printJobInfo.PrintJob.LabelData.Length = 0;
                        _printJobInfo.PrintJob.LabelData.Computer = Environment.MachineName;
                        _printJobInfo.PrintJob.LabelData.User = Environment.UserName;
                        // A data file with a positive offset is dropped when a new local label
                        // file is assigned; an external data file at offset zero is kept.
                        if (_printJobInfo.PrintJob.LabelData.Data.Offset > 0)
                        {
                            _printJobInfo.PrintJob.LabelData.Data.Clear();
                        }
                    }
                    else
                    {
                        if (printLabelInfo.IsRawFile)
                        {
                            _printJobInfo.PrintJob.Type = DORRODOR.Net.PrintType.Raw;
                            _printJobInfo.PrintJob.RawData.File = fileName;
                            _printJobInfo.PrintJob.RawData.Offset = 0;
                            _printJobInfo.PrintJob.RawData.Length = 0;
                            _printJobInfo.PrintJob.RawData.Computer = Environment.MachineName;
                            _printJobInfo.PrintJob.RawData.User = Environment.UserName;
                        }
                        else
                        {
                            _printJobInfo.PrintJob.Type = DORRODOR.Net.PrintType.UserDefined;
                            _printJobInfo.PrintJob.UserDefinedData.File = fileName;
                            _printJobInfo.PrintJob.UserDefinedData.Offset = 0;
                            _printJobInfo.PrintJob.UserDefinedData.Length = 0;
                            _printJobInfo.PrintJob.UserDefinedData.Computer = Environment.MachineName;
                            _printJobInfo.PrintJob.UserDefinedData.User = Environment.UserName;
                        }
                    }
                }
                else
                {
                    _printJobInfo.PrintJob.Type = DORRODOR.Net.PrintType.UserDefined;
                    _printJobInfo.PrintJob.UserDefinedData.File = fileName;
                    _printJobInfo.PrintJob.UserDefinedData.Offset = 0;
                    _printJobInfo.PrintJob.UserDefinedData.Length = 0;
                    _printJobInfo.PrintJob.UserDefinedData.Computer = Environment.MachineName;
                    _printJobInfo.PrintJob.UserDefinedData.User = Environment.UserName;

                    _printJobInfo.PrintJob.LabelData.Data.Clear();
                }
            }
        }

        /// <summary>
        /// Reads the per-user defaults for both boxes, false when unset. Each assignment that
        /// changes a box fires checkBox_CheckedChanged.
        /// </summary>
        private void GetCheckBoxValuesFromRegistry()
        {
            checkBoxPrintBefore.Checked = ApplicationSettings.GetProfileBool("Config.Settings", "Printing.PrintBefore", false);
            checkBoxPrintAlign.Checked = ApplicationSettings.GetProfileBool("Config.Settings", "Printing.Align", false);
        }

        /// <summary>
        /// True only when at least one advanced licence exists and not all are used. For example, 3
        /// licences with 2 used gives true, 3 with 3 used gives false, and null gives false.
        /// </summary>
        public static Boolean IsAdvancedPrintingLicensed(DORRODOR.Net.LicenseInfo licenseInfo)
        {
            Boolean result = false;
            if (licenseInfo != null)
            {
                result = ((licenseInfo.AdvancedPrintingLicences > 0) && (licenseInfo.UsedAdvancedPrintingLicences < licenseInfo.AdvancedPrintingLicences));
            }
            return result;
        }

        /// <summary>
        /// Rebuilds the label details from the path on each call, so the preview follows the
        /// current file.
        /// </summary>
        private void UpdateLabelInfo(String fileName)
        {
            if (!String.IsNullOrEmpty(fileName))
            {
                _printLabelInfo = new PrintLabelInfo(fileName);
            }
            else
            {
                _printLabelInfo = null;
            }
        }

        private void UpdateDataLink()
        {
            this.UpdateDataLink(true);
        }

        /// <summary>
        /// The data set link is usable only for advanced jobs, and only while the control is
        /// enabled and licensed. The parameterless overload assumes licensed.
        /// </summary>
        private void UpdateDataLink(Boolean licensed)
        {
            linkLabelDataSet.Enabled = (_enabled && licensed) && (_printJobInfo.PrintJob.Type == DORRODOR.Net.PrintType.Advanced);
        }

        /// <summary>
        /// InitialImage holds the designer image captured in the constructor and serves as the
        /// placeholder.
        /// </summary>
        private void UpdatePreviewImage()
        {
            if ((_printLabelInfo != null) && (_printLabelInfo.Preview != null))
            {
                pictureBoxPreview.Image = _printLabelInfo.Preview;
            }
            else
            {
                pictureBoxPreview.Image = pictureBoxPreview.InitialImage;
            }
        }

        /// <summary>
        /// Puts every field of the given job back to off, zero or empty, including the nested data
        /// and ODBC settings. A null job is ignored.
        /// </summary>
        private static void ResetPrintJob(DORRODOR.Net.PrintJob printJob)
        {
            if (printJob != null)
            {
                printJob.Type = DORRODOR.Net.PrintType.Off;
                printJob.EnableRotation = false;
                printJob.EnablePrintBefore = false;
                printJob.RotationAngle = 0;
                printJob.SerialNumber = 0;
                printJob.RecordNumber = 0;
                printJob.IncrementRecordNumbers = false;
                printJob.FieldNumber = 0;
                printJob.FieldValue = String.Empty;
                printJob.LabelData.Clear();
                printJob.LabelData.Data.Clear();
                printJob.LabelData.IsOdbc = false;
                printJob.LabelData.Odbc.CmdQuery = String.Empty;
                printJob.LabelData.Odbc.UserId = String.Empty;
                printJob.LabelData.Odbc.UserPassword = String.Empty;
                printJob.RawData.Clear();
                printJob.UserDefinedData.Clear();
                printJob.CommandLine = String.Empty;
            }
        }

        /// <summary>
        /// Re-evaluates the enabled states at once.
        /// </summary>
        public void SetFilesReadOnly(Boolean readOnly)
        {
            _readOnly = readOnly;
            this.UpdateControlStatus();
        }

        /// <summary>
        /// Raises PrintPropertiesChanged with the control as sender, only when a handler is
        /// attached.
        /// </summary>
        private void TriggerPropertiesChangedEvent()
        {
            if (this.PrintPropertiesChanged!= null)
            {
                this.PrintPropertiesChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Recomputes which widgets can be used and which extensions the browse dialog offers. The
        /// effective flag is _enabled narrowed by IsPrintingLicensed. With license info, the data
        /// link needs at least one advanced licence, the browse button also needs write access, the
        /// advanced extension needs a free advanced licence, and each check box needs device
        /// support, with print-before also needing its licence. Without license info, only _enabled
        /// and _readOnly apply. Device extensions are appended last.
        /// </summary>
        private void UpdateControlStatus()
        {
            Boolean enabled = _enabled;
            Boolean containsEmbeddedPrintFile = _printJobInfo.IsPrintFileEmbedded;

            m_filterList.Clear();

            // Check for a valid license.

            if (m_licenseInfo != null)
            {
                enabled &= m_licenseInfo.IsPrintingLicensed;
            }

            // Only enable text box if there is not an embedded print file.

            textBoxPrintfile.ReadOnly = ( ! enabled || containsEmbeddedPrintFile || _readOnly );

            if (m_licenseInfo != null)
            {
                // Disable text box if license does not contain print licenses. 
                textBoxPrintfile.Enabled = (enabled && m_licenseInfo.IsPrintingLicensed);
                var isLicensed = ( m_licenseInfo.AdvancedPrintingLicences > 0 );
                UpdateDataLink( isLicensed );
                buttonBrowse.Enabled = (enabled && !_readOnly && m_licenseInfo.IsPrintingLicensed);
                if (PrintControl.IsAdvancedPrintingLicensed(m_licenseInfo))
                {
                    m_filterList.Add(BARTENDER_EXTENSION);
                }

                // Check device settings and update checkboxes accordingly.

                if (m_targetDevice != null)
                {
                    checkBoxPrintAlign.Enabled = (enabled && m_targetDevice.IsPrintAlignSupported);
                    checkBoxPrintBefore.Enabled = (enabled && m_targetDevice.IsPrintBeforeSupported && m_licenseInfo.IsPrintBeforeLicensed);
                }
                else
                {
                    checkBoxPrintAlign.Enabled = enabled;
                    checkBoxPrintBefore.Enabled = (enabled && m_licenseInfo.IsPrintBeforeLicensed);
                }
            }
            else
            {
                textBoxPrintfile.Enabled = enabled;
                UpdateDataLink();
                buttonBrowse.Enabled = (enabled && !_readOnly);
                checkBoxPrintAlign.Enabled = enabled;
                checkBoxPrintBefore.Enabled = enabled;
            }

            // Check device settings and update file extension filter accordingly.

            if (m_targetDevice != null)
            {
                m_filterList.AddRange(m_targetDevice.SupportedPrintExtensions);
            }

            // The layout follows HidePrintBefore: the align box takes the print-before position,
            // or returns to its designer position.
            checkBoxPrintBefore.Visible = ! _hidePrintBeforeOption;
            if (_hidePrintBeforeOption)
            {
                this.checkBoxPrintAlign.Location = this.checkBoxPrintBefore.Location;
            }
            else
            {
                this.checkBoxPrintAlign.Location = this.m_initialLocation;
            }
        }

        /// <summary>
        /// Pushes the stored job into the widgets: marker text or full path in the text box, label
        /// info and preview for the current file, then both check boxes. The label info is built
        /// from the real file name even while marker text is shown.
        /// </summary>
        private void UpdateUI()
        {
            if ( _isPrintFileTemporary )
            {
                textBoxPrintfile.Text = Resources.IDS_TEMPORARY;
            }
            else if ( _printJobInfo.IsPrintFileEmbedded )
            {
                textBoxPrintfile.Text = Resources.IDS_EMBEDDED;
            }
            else
            {
                textBoxPrintfile.Text = _printJobInfo.GetPrintFileName();
            }

            this.UpdateLabelInfo(_printJobInfo.GetPrintFileName());
            checkBoxPrintAlign.Checked = _printJobInfo.PrintJob.EnableRotation;
            checkBoxPrintBefore.Checked = _printJobInfo.PrintJob.EnablePrintBefore;
            this.UpdatePreviewImage();
            this.UpdateDataLink();
        }

        #endregion

        #region "Public Methods"

        /// <summary>
        /// InitializeComponent must run first, because the designer image is kept as InitialImage
        /// and the align box's position is saved. The filter list must exist before any
        /// UpdateControlStatus call, such as the one from Load.
        /// </summary>
        public PrintControl()
        {
            InitializeComponent();
            pictureBoxPreview.InitialImage = pictureBoxPreview.Image;
            m_filterList = new List<String>();
            _enabled = true;
            this.m_initialLocation = this.checkBoxPrintAlign.Location;
        }

        /// <summary>
        /// Disposing the job info also releases any TOC print file it opened.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);

            ((IDisposable)_printJobInfo).Dispose();
        }

        #endregion

        #region "Nested Type: PrintJobInfo"

        /// <summary>
        /// Holds the working PrintJob and, for embedded print files, the TOCPrintFile opened from
        /// the image. The job's Length fields decide whether a file is embedded, and the TOC file
        /// supplies its name.
        /// </summary>
        public class PrintJobInfo : IDisposable
        {
            #region "Private Fields"

            private DORRODOR.Net.PrintJob _currentPrintJobSettings = new DORRODOR.Net.PrintJob();
            String _imageFilePath;
            /// <summary>
            /// Guards the disposal and reset of _tocPrintFile in SafeDeletePrintFile.
            /// </summary>
            Object padLock = new Object();
            TOCPrintFile _tocPrintFile;

            #endregion

            #region "Public Properties"

            /// <summary>
            /// True only when the active type's block has a positive length and a TOC file was
            /// opened with a non-empty name. An embedded job loaded without an image path yields
            /// false.
            /// </summary>
            public Boolean IsPrintFileEmbedded
            {
                get
                {
                    Boolean result = false;
                    if (PrintJobInfo.ContainsEmbeddedPrintFile(_currentPrintJobSettings))
                    {
                        result = ((_tocPrintFile != null) && !String.IsNullOrEmpty(_tocPrintFile.PrintFileName));
                    }
                    return result;
                }
            }

            public DORRODOR.Net.PrintJob PrintJob
            {
                get { return _currentPrintJobSettings; }
            }

            #endregion

            #region "Private Methods"

            /// <summary>
            /// Disposes the current TOC file, if any, and clears the reference, so a second call
            /// does nothing.
            /// </summary>
            private void SafeDeletePrintFile()
            {
                lock (padLock)
                {
                    if (_tocPrintFile != null)
                    {
                        ((IDisposable)_tocPrintFile).Dispose();
                        _tocPrintFile = null;
                    }
                }
            }

            #endregion

            #region "Public Methods"

            /// <summary>
            /// Embedded jobs take the name from the TOC file, or null when none was opened. Other
            /// jobs read the File of the active type's block, which is null for off or command
            /// line.
            /// </summary>
            public String GetPrintFileName()
            {
                String result = null;
                if (PrintJobInfo.ContainsEmbeddedPrintFile(_currentPrintJobSettings))
                {
                    if (_tocPrintFile != null)
                    {
                        result = _tocPrintFile.PrintFileName;
                    }
                }
                else
                {
                    result = PrintJobInfo.GetPrintFileName(_currentPrintJobSettings);
                }
                return result;
            }

            /// <summary>
            /// Copies the job, then drops the previous TOC file. A new TOC file is opened from the
            /// image path only when the new job embeds its print file and a path is given.
            /// </summary>
            public void SetPrintJobSettings(DORRODOR.Net.PrintJob printJobSettings, String imageFilePath)
            {
                _currentPrintJobSettings.Copy(printJobSettings);
                _imageFilePath = imageFilePath;
                this.SafeDeletePrintFile();
                if (PrintJobInfo.ContainsEmbeddedPrintFile(printJobSettings))
                {
                    if (!String.IsNullOrEmpty(imageFilePath))
                    {
                        _tocPrintFile = new TOCPrintFile(imageFilePath);
                    }
                }
            }

            #endregion

            #region "Static Methods"

            /// <summary>
            /// A positive Length on the active type's block means the print file lies inside the
            /// image; a Raw job with Length 0, for example, refers to an external file. Off,
            /// command line and null give false.
            /// </summary>
            public static Boolean ContainsEmbeddedPrintFile(DORRODOR.Net.PrintJob printJob)
            {
                Boolean result = false;
                if (printJob != null)
                {
                    switch (printJob.Type)
                    {
                        case DORRODOR.Net.PrintType.Advanced:
                            result = (printJob.LabelData.Length > 0);
                            break;
                        case DORRODOR.Net.PrintType.Raw:
                            result = printJob.RawData.Length > 0;
                            break;
                        case DORRODOR.Net.PrintType.UserDefined:
                            result = printJob.UserDefinedData.Length > 0;
                            break;
                        case DORRODOR.Net.PrintType.Off:
                            // No embedded print file.
                            break;
                        case DORRODOR.Net.PrintType.CommandLine:
                            // No embedded print file.
                            break;
                    }
                }
                return result;
            }

            /// <summary>
            /// Reads the File of the block that matches Type, ignoring embedded state. Null, off
            /// and command line give null.
            /// </summary>
            public static String GetPrintFileName(DORRODOR.Net.PrintJob printJob)
            {
                String result = null;
                if (printJob != null)
                {
                    switch (printJob.Type)
                    {
                        case DORRODOR.Net.PrintType.Advanced:
                            result = printJob.LabelData.File;
                            break;
                        case DORRODOR.Net.PrintType.Raw:
                            result = printJob.RawData.File;
                            break;
                        case DORRODOR.Net.PrintType.UserDefined:
                            result = printJob.UserDefinedData.File;
                            break;
                        case DORRODOR.Net.PrintType.Off:
                            // No print file.
                            break;
                        case DORRODOR.Net.PrintType.CommandLine:
                            // No print file
                            break;
                    }
                }
                return result;
            }
            #endregion
            #region "Interface Implementation: IDisposable"

            /// <summary>
            /// This is an explicit implementation, so callers must cast to IDisposable, as
            /// PrintControl.Dispose does.
            /// </summary>
            void IDisposable.Dispose()
            {
                this.SafeDeletePrintFile();
            }

            #endregion
        }

        #endregion
    }
}
