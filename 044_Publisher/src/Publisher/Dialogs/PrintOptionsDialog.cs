/*
 * Shows a modal dialog that edits where a PrintJob gets its label data: no data, a data file, or
 * an ODBC query, plus an optional serial number. Callers set the read-only and temporary flags,
 * load the job with SetPrintOptions, show the dialog, and then write the controls back with
 * GetPrintOptions. Data-file details live in m_data, a PrintFileInfo that is copied from the job,
 * replaced when the user browses or types a path, and copied back into the job. When OK is
 * pressed, FormClosing checks the chosen source and keeps the dialog open if the file or query is
 * invalid. SetPrintOptions reads _isTemporary, so SetTemporaryDATFile has to be called first.
 */
using System;
using System.IO;
using System.Windows.Forms;

using Publisher.Properties;
using Publisher.Tools;
using PoINT.DORRODOR.Net;

namespace Publisher.Dialogs
{
    /// <summary>
    /// Summary description for PrintOptionsDialog.
    /// </summary>
    internal class PrintOptionsDialog : Form
    {
		#region Windows Controls
		private Panel				panelBottom;
		private Button				buttonOk;
		private Button				buttonCancel;
		private Button				buttonBrowseDATFile;
		private RadioButton			radioButtonDataFile;
		private RadioButton			radioButtonODBC;
		private TextBox				textBoxDataFile;
		private TextBox				textBoxStatement;
		private TextBox				textBoxUsername;
		private TextBox				textBoxPassword;

		private Label				labelSerialNumber;
		private Label				labelStatement;
		private Label				labelStartRecord;
		private Label				labelUsername;
		private Label				labelPassword;
		private Label				labelTitle;
		private Label				labelSubtitle;
		private CheckBox			checkBoxSerialNumber;
		private CheckBox			checkBoxIncrement;
		private OpenFileDialog      openFileDialogDataFile;
		private NumericUpDown		numericUpDownSerialNumber;
		private NumericUpDown		numericUpDownStartRecord;
		/// <summary>
		/// Checked by default in InitializeComponent and has no CheckedChanged handler; choosing it
		/// only unchecks the other two radios, whose handlers then disable their controls.
		/// </summary>
		private RadioButton radioButtonNoData;
		private Label label2;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Created with the components container, so Dispose releases it; FormClosing uses it to
		/// flag the field that blocks closing.
		/// </summary>
		private ErrorProvider errorProvider1;
		#endregion
        /// <summary>
        /// data to persist
        /// </summary>
        private PrintJob.PrintFileInfo m_data;
		/// <summary>
		/// disable editting if read-only
		/// </summary>
		private bool _readOnly;
		/// <summary>
		/// ignore printer modify
		/// </summary>
		private bool _isTemporary;
		
        /// <summary>
        /// ctor
        /// </summary>
		public PrintOptionsDialog()
		{
            /// <summary>
            /// required for windows forms designer support
            /// </summary>
            InitializeComponent();

            /// <summary>
            /// assign title
            /// </summary>
            Text = Program.ProductName;
            
            /// <summary>
            /// construct data members
            /// </summary>
            m_data = new PrintJob.PrintFileInfo();
		}

        /// <summary>
        /// clean up resources
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // must allow dispose, especially if you have components on the form
            if (disposing)
            {
                // clean up all components on the form
                if (components != null)
                {
                    // Also disposes errorProvider1, which was added to this container when it was
                    // constructed.
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintOptionsDialog));
			this.textBoxPassword = new System.Windows.Forms.TextBox();
			this.labelPassword = new System.Windows.Forms.Label();
			this.textBoxUsername = new System.Windows.Forms.TextBox();
			this.labelUsername = new System.Windows.Forms.Label();
			this.checkBoxIncrement = new System.Windows.Forms.CheckBox();
			this.labelStartRecord = new System.Windows.Forms.Label();
			this.labelStatement = new System.Windows.Forms.Label();
			this.textBoxStatement = new System.Windows.Forms.TextBox();
			this.radioButtonODBC = new System.Windows.Forms.RadioButton();
			this.radioButtonDataFile = new System.Windows.Forms.RadioButton();
			this.buttonBrowseDATFile = new System.Windows.Forms.Button();
			this.textBoxDataFile = new System.Windows.Forms.TextBox();
			this.labelSerialNumber = new System.Windows.Forms.Label();
			this.checkBoxSerialNumber = new System.Windows.Forms.CheckBox();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.openFileDialogDataFile = new System.Windows.Forms.OpenFileDialog();
			this.labelTitle = new System.Windows.Forms.Label();
			this.panelBottom = new System.Windows.Forms.Panel();
			this.labelSubtitle = new System.Windows.Forms.Label();
			this.numericUpDownSerialNumber = new System.Windows.Forms.NumericUpDown();
			this.numericUpDownStartRecord = new System.Windows.Forms.NumericUpDown();
			this.radioButtonNoData = new System.Windows.Forms.RadioButton();
			this.label2 = new System.Windows.Forms.Label();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.panelBottom.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownSerialNumber)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartRecord)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.SuspendLayout();
			// 
			// textBoxPassword
			// 
			this.textBoxPassword.AccessibleDescription = null;
			this.textBoxPassword.AccessibleName = null;
			resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
			this.textBoxPassword.BackgroundImage = null;
			this.errorProvider1.SetError(this.textBoxPassword, resources.GetString("textBoxPassword.Error"));
			this.textBoxPassword.Font = null;
			this.errorProvider1.SetIconAlignment(this.textBoxPassword, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("textBoxPassword.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.textBoxPassword, ((int)(resources.GetObject("textBoxPassword.IconPadding"))));
			this.textBoxPassword.Name = "textBoxPassword";
			// 
			// labelPassword
			// 
			this.labelPassword.AccessibleDescription = null;
			this.labelPassword.AccessibleName = null;
			resources.ApplyResources(this.labelPassword, "labelPassword");
			this.errorProvider1.SetError(this.labelPassword, resources.GetString("labelPassword.Error"));
			this.labelPassword.Font = null;
			this.errorProvider1.SetIconAlignment(this.labelPassword, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelPassword.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.labelPassword, ((int)(resources.GetObject("labelPassword.IconPadding"))));
			this.labelPassword.Name = "labelPassword";
			// 
			// textBoxUsername
			// 
			this.textBoxUsername.AccessibleDescription = null;
			this.textBoxUsername.AccessibleName = null;
			resources.ApplyResources(this.textBoxUsername, "textBoxUsername");
			this.textBoxUsername.BackgroundImage = null;
			this.errorProvider1.SetError(this.textBoxUsername, resources.GetString("textBoxUsername.Error"));
			this.textBoxUsername.Font = null;
			this.errorProvider1.SetIconAlignment(this.textBoxUsername, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("textBoxUsername.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.textBoxUsername, ((int)(resources.GetObject("textBoxUsername.IconPadding"))));
			this.textBoxUsername.Name = "textBoxUsername";
			// 
			// labelUsername
			// 
			this.labelUsername.AccessibleDescription = null;
			this.labelUsername.AccessibleName = null;
			resources.ApplyResources(this.labelUsername, "labelUsername");
			this.errorProvider1.SetError(this.labelUsername, resources.GetString("labelUsername.Error"));
			this.labelUsername.Font = null;
			this.errorProvider1.SetIconAlignment(this.labelUsername, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelUsername.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.labelUsername, ((int)(resources.GetObject("labelUsername.IconPadding"))));
			this.labelUsername.Name = "labelUsername";
			// 
			// checkBoxIncrement
			// 
			this.checkBoxIncrement.AccessibleDescription = null;
			this.checkBoxIncrement.AccessibleName = null;
			resources.ApplyResources(this.checkBoxIncrement, "checkBoxIncrement");
			this.checkBoxIncrement.BackgroundImage = null;
			this.errorProvider1.SetError(this.checkBoxIncrement, resources.GetString("checkBoxIncrement.Error"));
			this.checkBoxIncrement.Font = null;
			this.errorProvider1.SetIconAlignment(this.checkBoxIncrement, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("checkBoxIncrement.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.checkBoxIncrement, ((int)(resources.GetObject("checkBoxIncrement.IconPadding"))));
			this.checkBoxIncrement.Name = "checkBoxIncrement";
			// 
			// labelStartRecord
			// 
			this.labelStartRecord.AccessibleDescription = null;
			this.labelStartRecord.AccessibleName = null;
			resources.ApplyResources(this.labelStartRecord, "labelStartRecord");
			this.errorProvider1.SetError(this.labelStartRecord, resources.GetString("labelStartRecord.Error"));
			this.labelStartRecord.Font = null;
			this.errorProvider1.SetIconAlignment(this.labelStartRecord, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelStartRecord.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.labelStartRecord, ((int)(resources.GetObject("labelStartRecord.IconPadding"))));
			this.labelStartRecord.Name = "labelStartRecord";
			// 
			// labelStatement
			// 
			this.labelStatement.AccessibleDescription = null;
			this.labelStatement.AccessibleName = null;
			resources.ApplyResources(this.labelStatement, "labelStatement");
			this.errorProvider1.SetError(this.labelStatement, resources.GetString("labelStatement.Error"));
			this.labelStatement.Font = null;
			this.errorProvider1.SetIconAlignment(this.labelStatement, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelStatement.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.labelStatement, ((int)(resources.GetObject("labelStatement.IconPadding"))));
			this.labelStatement.Name = "labelStatement";
			// 
			// textBoxStatement
			// 
			this.textBoxStatement.AccessibleDescription = null;
			this.textBoxStatement.AccessibleName = null;
			resources.ApplyResources(this.textBoxStatement, "textBoxStatement");
			this.textBoxStatement.BackgroundImage = null;
			this.errorProvider1.SetError(this.textBoxStatement, resources.GetString("textBoxStatement.Error"));
			this.textBoxStatement.Font = null;
			this.errorProvider1.SetIconAlignment(this.textBoxStatement, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("textBoxStatement.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.textBoxStatement, ((int)(resources.GetObject("textBoxStatement.IconPadding"))));
			this.textBoxStatement.Name = "textBoxStatement";
			// 
			// radioButtonODBC
			// 
			this.radioButtonODBC.AccessibleDescription = null;
			this.radioButtonODBC.AccessibleName = null;
			resources.ApplyResources(this.radioButtonODBC, "radioButtonODBC");
			this.radioButtonODBC.BackgroundImage = null;
			this.errorProvider1.SetError(this.radioButtonODBC, resources.GetString("radioButtonODBC.Error"));
			this.radioButtonODBC.Font = null;
			this.errorProvider1.SetIconAlignment(this.radioButtonODBC, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("radioButtonODBC.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.radioButtonODBC, ((int)(resources.GetObject("radioButtonODBC.IconPadding"))));
			this.radioButtonODBC.Name = "radioButtonODBC";
			this.radioButtonODBC.CheckedChanged += new System.EventHandler(this.radioButtonODBC_CheckedChanged);
			// 
			// radioButtonDataFile
			// 
			this.radioButtonDataFile.AccessibleDescription = null;
			this.radioButtonDataFile.AccessibleName = null;
			resources.ApplyResources(this.radioButtonDataFile, "radioButtonDataFile");
			this.radioButtonDataFile.BackgroundImage = null;
			this.errorProvider1.SetError(this.radioButtonDataFile, resources.GetString("radioButtonDataFile.Error"));
			this.radioButtonDataFile.Font = null;
			this.errorProvider1.SetIconAlignment(this.radioButtonDataFile, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("radioButtonDataFile.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.radioButtonDataFile, ((int)(resources.GetObject("radioButtonDataFile.IconPadding"))));
			this.radioButtonDataFile.Name = "radioButtonDataFile";
			this.radioButtonDataFile.CheckedChanged += new System.EventHandler(this.radioButtonDataFile_CheckedChanged);
			// 
			// buttonBrowseDATFile
			// 
			this.buttonBrowseDATFile.AccessibleDescription = null;
			this.buttonBrowseDATFile.AccessibleName = null;
			resources.ApplyResources(this.buttonBrowseDATFile, "buttonBrowseDATFile");
			this.buttonBrowseDATFile.BackgroundImage = null;
			this.errorProvider1.SetError(this.buttonBrowseDATFile, resources.GetString("buttonBrowseDATFile.Error"));
			this.buttonBrowseDATFile.Font = null;
			this.errorProvider1.SetIconAlignment(this.buttonBrowseDATFile, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonBrowseDATFile.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.buttonBrowseDATFile, ((int)(resources.GetObject("buttonBrowseDATFile.IconPadding"))));
			this.buttonBrowseDATFile.Name = "buttonBrowseDATFile";
			this.buttonBrowseDATFile.Click += new System.EventHandler(this.buttonDataSet_Click);
			// 
			// textBoxDataFile
			// 
			this.textBoxDataFile.AccessibleDescription = null;
			this.textBoxDataFile.AccessibleName = null;
			resources.ApplyResources(this.textBoxDataFile, "textBoxDataFile");
			this.textBoxDataFile.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
			this.textBoxDataFile.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
			this.textBoxDataFile.BackgroundImage = null;
			this.errorProvider1.SetError(this.textBoxDataFile, resources.GetString("textBoxDataFile.Error"));
			this.textBoxDataFile.Font = null;
			this.errorProvider1.SetIconAlignment(this.textBoxDataFile, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("textBoxDataFile.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.textBoxDataFile, ((int)(resources.GetObject("textBoxDataFile.IconPadding"))));
			this.textBoxDataFile.Name = "textBoxDataFile";
			this.textBoxDataFile.TextChanged += new System.EventHandler(this.textBoxDataFile_TextChanged);
			this.textBoxDataFile.Leave += new System.EventHandler(this.textBoxDataFile_Leave);
			this.textBoxDataFile.Enter += new System.EventHandler(this.textBoxDataFile_Enter);
			// 
			// labelSerialNumber
			// 
			this.labelSerialNumber.AccessibleDescription = null;
			this.labelSerialNumber.AccessibleName = null;
			resources.ApplyResources(this.labelSerialNumber, "labelSerialNumber");
			this.errorProvider1.SetError(this.labelSerialNumber, resources.GetString("labelSerialNumber.Error"));
			this.labelSerialNumber.Font = null;
			this.errorProvider1.SetIconAlignment(this.labelSerialNumber, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelSerialNumber.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.labelSerialNumber, ((int)(resources.GetObject("labelSerialNumber.IconPadding"))));
			this.labelSerialNumber.Name = "labelSerialNumber";
			// 
			// checkBoxSerialNumber
			// 
			this.checkBoxSerialNumber.AccessibleDescription = null;
			this.checkBoxSerialNumber.AccessibleName = null;
			resources.ApplyResources(this.checkBoxSerialNumber, "checkBoxSerialNumber");
			this.checkBoxSerialNumber.BackgroundImage = null;
			this.errorProvider1.SetError(this.checkBoxSerialNumber, resources.GetString("checkBoxSerialNumber.Error"));
			this.checkBoxSerialNumber.Font = null;
			this.errorProvider1.SetIconAlignment(this.checkBoxSerialNumber, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("checkBoxSerialNumber.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.checkBoxSerialNumber, ((int)(resources.GetObject("checkBoxSerialNumber.IconPadding"))));
			this.checkBoxSerialNumber.Name = "checkBoxSerialNumber";
			this.checkBoxSerialNumber.CheckedChanged += new System.EventHandler(this.checkBoxSerialNumber_CheckedChanged);
			// 
			// buttonOk
			// 
			this.buttonOk.AccessibleDescription = null;
			this.buttonOk.AccessibleName = null;
			resources.ApplyResources(this.buttonOk, "buttonOk");
			this.buttonOk.BackgroundImage = null;
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.errorProvider1.SetError(this.buttonOk, resources.GetString("buttonOk.Error"));
			this.buttonOk.Font = null;
			this.errorProvider1.SetIconAlignment(this.buttonOk, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonOk.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.buttonOk, ((int)(resources.GetObject("buttonOk.IconPadding"))));
			this.buttonOk.Name = "buttonOk";
			// 
			// buttonCancel
			// 
			this.buttonCancel.AccessibleDescription = null;
			this.buttonCancel.AccessibleName = null;
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.BackgroundImage = null;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.errorProvider1.SetError(this.buttonCancel, resources.GetString("buttonCancel.Error"));
			this.buttonCancel.Font = null;
			this.errorProvider1.SetIconAlignment(this.buttonCancel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonCancel.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.buttonCancel, ((int)(resources.GetObject("buttonCancel.IconPadding"))));
			this.buttonCancel.Name = "buttonCancel";
			// 
			// openFileDialogDataFile
			// 
			resources.ApplyResources(this.openFileDialogDataFile, "openFileDialogDataFile");
			// 
			// labelTitle
			// 
			this.labelTitle.AccessibleDescription = null;
			this.labelTitle.AccessibleName = null;
			resources.ApplyResources(this.labelTitle, "labelTitle");
			this.labelTitle.BackColor = System.Drawing.Color.WhiteSmoke;
			this.errorProvider1.SetError(this.labelTitle, resources.GetString("labelTitle.Error"));
			this.errorProvider1.SetIconAlignment(this.labelTitle, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelTitle.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.labelTitle, ((int)(resources.GetObject("labelTitle.IconPadding"))));
			this.labelTitle.Name = "labelTitle";
			// 
			// panelBottom
			// 
			this.panelBottom.AccessibleDescription = null;
			this.panelBottom.AccessibleName = null;
			resources.ApplyResources(this.panelBottom, "panelBottom");
			this.panelBottom.BackColor = System.Drawing.Color.WhiteSmoke;
			this.panelBottom.BackgroundImage = null;
			this.panelBottom.Controls.Add(this.buttonOk);
			this.panelBottom.Controls.Add(this.buttonCancel);
			this.errorProvider1.SetError(this.panelBottom, resources.GetString("panelBottom.Error"));
			this.panelBottom.Font = null;
			this.errorProvider1.SetIconAlignment(this.panelBottom, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panelBottom.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.panelBottom, ((int)(resources.GetObject("panelBottom.IconPadding"))));
			this.panelBottom.Name = "panelBottom";
			// 
			// labelSubtitle
			// 
			this.labelSubtitle.AccessibleDescription = null;
			this.labelSubtitle.AccessibleName = null;
			resources.ApplyResources(this.labelSubtitle, "labelSubtitle");
			this.labelSubtitle.BackColor = System.Drawing.Color.WhiteSmoke;
			this.errorProvider1.SetError(this.labelSubtitle, resources.GetString("labelSubtitle.Error"));
			this.labelSubtitle.Font = null;
			this.errorProvider1.SetIconAlignment(this.labelSubtitle, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelSubtitle.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.labelSubtitle, ((int)(resources.GetObject("labelSubtitle.IconPadding"))));
			this.labelSubtitle.Name = "labelSubtitle";
			// 
			// numericUpDownSerialNumber
			// 
			this.numericUpDownSerialNumber.AccessibleDescription = null;
			this.numericUpDownSerialNumber.AccessibleName = null;
			resources.ApplyResources(this.numericUpDownSerialNumber, "numericUpDownSerialNumber");
			this.errorProvider1.SetError(this.numericUpDownSerialNumber, resources.GetString("numericUpDownSerialNumber.Error"));
			this.numericUpDownSerialNumber.Font = null;
			this.errorProvider1.SetIconAlignment(this.numericUpDownSerialNumber, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("numericUpDownSerialNumber.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.numericUpDownSerialNumber, ((int)(resources.GetObject("numericUpDownSerialNumber.IconPadding"))));
			this.numericUpDownSerialNumber.Maximum = new decimal(new int[] {
            1661992959,
            1808227885,
            5,
            0});
			this.numericUpDownSerialNumber.Name = "numericUpDownSerialNumber";
			// 
			// numericUpDownStartRecord
			// 
			this.numericUpDownStartRecord.AccessibleDescription = null;
			this.numericUpDownStartRecord.AccessibleName = null;
			resources.ApplyResources(this.numericUpDownStartRecord, "numericUpDownStartRecord");
			this.errorProvider1.SetError(this.numericUpDownStartRecord, resources.GetString("numericUpDownStartRecord.Error"));
			this.numericUpDownStartRecord.Font = null;
			this.errorProvider1.SetIconAlignment(this.numericUpDownStartRecord, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("numericUpDownStartRecord.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.numericUpDownStartRecord, ((int)(resources.GetObject("numericUpDownStartRecord.IconPadding"))));
			this.numericUpDownStartRecord.Maximum = new decimal(new int[] {
            1661992959,
            1808227885,
            5,
            0});
			this.numericUpDownStartRecord.Name = "numericUpDownStartRecord";
			// 
			// radioButtonNoData
			// 
			this.radioButtonNoData.AccessibleDescription = null;
			this.radioButtonNoData.AccessibleName = null;
			resources.ApplyResources(this.radioButtonNoData, "radioButtonNoData");
			this.radioButtonNoData.BackgroundImage = null;
			this.radioButtonNoData.Checked = true;
			this.errorProvider1.SetError(this.radioButtonNoData, resources.GetString("radioButtonNoData.Error"));
			this.radioButtonNoData.Font = null;
			this.errorProvider1.SetIconAlignment(this.radioButtonNoData, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("radioButtonNoData.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.radioButtonNoData, ((int)(resources.GetObject("radioButtonNoData.IconPadding"))));
			this.radioButtonNoData.Name = "radioButtonNoData";
			this.radioButtonNoData.TabStop = true;
			// 
			// label2
			// 
			this.label2.AccessibleDescription = null;
			this.label2.AccessibleName = null;
			resources.ApplyResources(this.label2, "label2");
			this.errorProvider1.SetError(this.label2, resources.GetString("label2.Error"));
			this.label2.Font = null;
			this.errorProvider1.SetIconAlignment(this.label2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label2.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.label2, ((int)(resources.GetObject("label2.IconPadding"))));
			this.label2.Name = "label2";
			// 
			// errorProvider1
			// 
			this.errorProvider1.BlinkRate = 350;
			this.errorProvider1.ContainerControl = this;
			resources.ApplyResources(this.errorProvider1, "errorProvider1");
			// 
			// PrintOptionsDialog
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.White;
			this.BackgroundImage = null;
			this.Controls.Add(this.label2);
			this.Controls.Add(this.radioButtonNoData);
			this.Controls.Add(this.numericUpDownStartRecord);
			this.Controls.Add(this.numericUpDownSerialNumber);
			this.Controls.Add(this.labelSubtitle);
			this.Controls.Add(this.panelBottom);
			this.Controls.Add(this.labelTitle);
			this.Controls.Add(this.labelSerialNumber);
			this.Controls.Add(this.labelPassword);
			this.Controls.Add(this.textBoxUsername);
			this.Controls.Add(this.textBoxStatement);
			this.Controls.Add(this.radioButtonDataFile);
			this.Controls.Add(this.textBoxDataFile);
			this.Controls.Add(this.textBoxPassword);
			this.Controls.Add(this.labelUsername);
			this.Controls.Add(this.checkBoxIncrement);
			this.Controls.Add(this.labelStartRecord);
			this.Controls.Add(this.labelStatement);
			this.Controls.Add(this.radioButtonODBC);
			this.Controls.Add(this.buttonBrowseDATFile);
			this.Controls.Add(this.checkBoxSerialNumber);
			this.Font = null;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PrintOptionsDialog";
			this.ShowInTaskbar = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PrintOptionsDialog_FormClosing);
			this.panelBottom.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownSerialNumber)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartRecord)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

        #region event handlers
        /// <summary>
        /// clicked to select a data file
        /// </summary>
        private void buttonDataSet_Click(object sender, EventArgs e)
		{
            /// <summary>
            /// get the initial directory
            /// </summary>
            string dataFilePath = ApplicationSettings.GetProfileString("Config.Paths",
                                                                       "DatFilePath",
                                                                       "");

            /// <summary>
            /// initial path for dialog box
            /// </summary>
            openFileDialogDataFile.InitialDirectory = dataFilePath;

			/// <summary>
			/// pop open file dialog
			/// </summary>
			if ( openFileDialogDataFile.ShowDialog( this ) == DialogResult.OK )
			{
                /// <summary>
                /// reset the data
                /// </summary>
                m_data.Clear();

                /// <summary>
                /// assign the filename, etc.
                /// </summary>
                m_data.File = openFileDialogDataFile.FileName;
                // The machine and user are recorded along with the path, the same way
                // textBoxDataFile_TextChanged does for a typed path.
                m_data.Computer = Environment.MachineName;
                m_data.User = Environment.UserName;

                /// <summary>
                /// update the readonly control
                /// </summary>
                textBoxDataFile.Text = openFileDialogDataFile.FileName;
                // SetPrintOptions makes the box read-only when the job's data has a non-zero
                // Offset; choosing a new file makes it editable again.
                textBoxDataFile.ReadOnly = false;

                // Saves the chosen file's folder under the same key read at the start of this
                // handler, so the next browse opens there.
                ApplicationSettings.WriteProfileValue("Config.Paths",
                                                      "DatFilePath",
                                                      Path.GetDirectoryName(openFileDialogDataFile.FileName));
            }
		}

        private void checkBoxSerialNumber_CheckedChanged(object sender, EventArgs e)
        {
            // Passes false for bIncludeLabel, so the checkbox stays enabled while the label and
            // spinner follow its checked state.
            EnableSerialNumberControls(checkBoxSerialNumber.Checked, false);
        }

        private void PrintOptionsDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs only for a close through OK (buttonOk has DialogResult.OK); Cancel or the
            // window's close box skips all validation.
            if (DialogResult == DialogResult.OK)
            {
                // Clears errors left from an earlier rejected OK so that only the current problem
                // is shown.
                errorProvider1.Clear();

                if (radioButtonDataFile.Checked)
                {
                    // The path is not checked when the data is embedded (Offset non-zero) or
                    // temporary, because the text box then holds a placeholder string rather than
                    // a path.
                    if (0 == m_data.Offset && !this._isTemporary)
                    {
                        String fileName = textBoxDataFile.Text;

                        // An empty path or one that File.Exists rejects is invalid before any
                        // further check.
                        bool isInvalid = String.IsNullOrEmpty(fileName) ? true : !File.Exists(fileName);

                        if (!isInvalid)
                        {
                            try
                            {
                                // An existing path is still rejected if Path.GetFileName returns
                                // empty, or if it throws ArgumentException on the path's
                                // characters.
                                isInvalid = String.IsNullOrEmpty(Path.GetFileName(fileName));
                            }
                            catch (ArgumentException)
                            {
                                isInvalid = true;
                            }
                        }

                        if (isInvalid)
                        {
                            errorProvider1.SetIconAlignment(textBoxDataFile, ErrorIconAlignment.MiddleLeft);
                            errorProvider1.SetError(textBoxDataFile, Resources.IDS_ERROR_INVALID_DAT_PATH);
                            textBoxDataFile.Focus();
                            // Cancelling the close keeps the dialog open with the error icon shown
                            // and the box focused, so the user can correct the path.
                            e.Cancel = true;
                            return;
                        }
                    }
                }
                else if (radioButtonODBC.Checked)
                {
                    // Only the statement is required; the user name and password may be left
                    // empty.
                    if (String.IsNullOrEmpty(textBoxStatement.Text))
                    {
                        errorProvider1.SetIconAlignment(textBoxStatement, ErrorIconAlignment.MiddleLeft);
                        errorProvider1.SetError(textBoxStatement, Resources.IDS_ERROR_INVALID_ODBC_QUERY);
                        textBoxStatement.Focus();
                        e.Cancel = true;
                    }
                }

            }

        }

        private void radioButtonDataFile_CheckedChanged(object sender, EventArgs e)
        {
            // Fires on both the radio being checked and the one being unchecked, so the file
            // controls are switched on or off whenever the selection moves.
            EnableDatFileControls(radioButtonDataFile.Checked);
        }

        private void radioButtonODBC_CheckedChanged(object sender, EventArgs e)
        {
            EnableOdbcControls(radioButtonODBC.Checked);
        }

        /// <summary>
        /// prepare for editting
        /// </summary>
        private void textBoxDataFile_Enter(object sender, EventArgs e)
        {
            // A temporary file keeps its placeholder text even while the box has focus.
            if (this._isTemporary)
            {
                return;
            }
            // On focus the placeholder is swapped for the real path from m_data; an empty stored
            // path leaves the text unchanged.
            string dataFilePath = m_data.File;
            if (!String.IsNullOrEmpty(dataFilePath))
            {
                textBoxDataFile.Text = dataFilePath;
            }
        }

        /// <summary>
        /// check for temporary file
        /// </summary>
        private void textBoxDataFile_Leave(object sender, EventArgs e)
        {
            if (this._isTemporary)
            {
                // Puts the placeholder back when focus leaves, undoing the swap made in
                // textBoxDataFile_Enter.
                this.textBoxDataFile.Text = Resources.IDS_TEMPORARY;
                return;
            }
            // Embedded data (Offset > 0) returns to its placeholder; for a plain file the typed
            // path stays visible.
            if (this.m_data.Offset > 0)
            {
                this.textBoxDataFile.Text = Resources.IDS_EMBEDDED;
            }
        }

        /// <summary>
        /// assign text and clear meta data
        /// </summary>
        private void textBoxDataFile_TextChanged(object sender, EventArgs e)
        {
            // Modified is set only by user edits, so text set in code (placeholders, the browse
            // result, SetPrintOptions) does not reset m_data here.
            if (textBoxDataFile.Modified)
            {
                // Any keystroke discards the stored metadata and starts a new record for the typed
                // path, with the current machine and user.
                m_data.Clear();

                m_data.File     = textBoxDataFile.Text;
                m_data.Computer = Environment.MachineName;
                m_data.User     = Environment.UserName;
            }
        }
        #endregion event handlers

        #region private methods
        /// <summary>
        /// called by SetPrintOptions
        /// </summary>
        /// <param name="printJob"></param>
        private void AssignSerialNumberToUI(PrintJob printJob)
        {
            // Does nothing for a null job; the public callers already reject null.
            if (printJob == null) return ;

            // A SerialNumber of zero or less means serial numbering is off.
            checkBoxSerialNumber.Checked = (printJob.SerialNumber > 0);

            if (checkBoxSerialNumber.Checked)
            {
                // The spinner shows one less than the stored value; for example SerialNumber 5
                // shows 4, and GetSerialNumberFromUI adds the 1 back.
                StaticTools.SetNumericUpDownValue(numericUpDownSerialNumber, (Decimal)(printJob.SerialNumber - 1));
            }
        }

        /// <summary>
        /// called by GetPrintOptions
        /// </summary>
        /// <param name="printJob"></param>
        private void ClearDataSettings(PrintJob printJob)
        {
            if (printJob == null) return;

            // Resets every file and ODBC field, credentials included, so a job set to no data
            // keeps nothing from its earlier source.
            printJob.IncrementRecordNumbers = false ;
            printJob.RecordNumber = 0;

            printJob.LabelData.IsOdbc = false;

            printJob.LabelData.Odbc.CmdQuery = String.Empty;
            printJob.LabelData.Odbc.UserId = String.Empty;
            printJob.LabelData.Odbc.UserPassword = String.Empty;

            printJob.LabelData.Data.File     = String.Empty;
            printJob.LabelData.Data.Computer = String.Empty;
            printJob.LabelData.Data.User     = String.Empty;
            printJob.LabelData.Data.Offset   = 0;
            // Length is reset to long.MaxValue, not to zero.
            printJob.LabelData.Data.Length   = long.MaxValue;
        }

        /// <summary>
        /// called by radio button event
        /// </summary>
        private void EnableDatFileControls(bool bEnable)
        {
            textBoxDataFile.Enabled = bEnable;
            // Only the browse button also depends on the read-only flag; the text box is enabled
            // whenever the file source is selected.
            buttonBrowseDATFile.Enabled = bEnable && !this._readOnly;
            checkBoxIncrement.Enabled = bEnable;
            labelStartRecord.Enabled = bEnable;
            numericUpDownStartRecord.Enabled = bEnable;
        }

        /// <summary>
        /// called by radio button event
        /// </summary>
        private void EnableOdbcControls(bool bEnable)
        {
            // Turns the ODBC statement and credential controls on or off as one group, following
            // the ODBC radio.
            labelStatement.Enabled = bEnable;
            textBoxStatement.Enabled = bEnable;
            labelUsername.Enabled = bEnable;
            textBoxUsername.Enabled = bEnable;
            labelPassword.Enabled = bEnable;
            textBoxPassword.Enabled = bEnable;
        }

        /// <summary>
        /// called by checked changed event
        /// </summary>
        /// <param name="bEnable">global enable/disable</param>
        /// <param name="bIncludeLabel">include the label rather than -1 value</param>
        private void EnableSerialNumberControls(bool bEnable, bool bIncludeLabel)
        {
            if (bEnable)
            {
                checkBoxSerialNumber.Enabled = true;
                labelSerialNumber.Enabled = checkBoxSerialNumber.Checked;// these 2 controls are tied to the checkbox
                numericUpDownSerialNumber.Enabled = checkBoxSerialNumber.Checked;
            }
            else
            {
                // when disabling the controls, the UI treats label as -1 value

                checkBoxSerialNumber.Enabled = !bIncludeLabel;// check box control disabled when true
                // Whenever bEnable is false, the label and spinner are disabled, whatever the
                // checkbox state.
                labelSerialNumber.Enabled = false;
                numericUpDownSerialNumber.Enabled = false;
            }
        }

        /// <summary>
        /// called by GetPrintOptions
        /// </summary>
        /// <param name="labelData"></param>
        private void GetDatFileOptionsFromUI(PrintJob.AdvancedData labelData)
        {
            if (labelData == null) return ;

            // Only the file part is written; any ODBC query and credentials already on the job
            // stay as they were.
            labelData.IsOdbc = false;

            // Copies the dialog's working PrintFileInfo into the job, including any Offset and
            // Length loaded by SetPrintOptions.
            labelData.Data.Copy(m_data);
        }

        /// <summary>
        /// called by GetPrintOptions
        /// </summary>
        /// <param name="labelData"></param>
        private void GetODBCOptionsFromUI(PrintJob.AdvancedData labelData)
        {
            if (labelData == null) return ;

            // The file data already on the job is left untouched; only IsOdbc decides which source
            // is used.
            labelData.IsOdbc = true;

            labelData.Odbc.CmdQuery = textBoxStatement.Text;
            labelData.Odbc.UserId = textBoxUsername.Text;
            labelData.Odbc.UserPassword = textBoxPassword.Text;
        }

        /// <summary>
        /// called before ending dialog to retrieve settings
        /// </summary>
        /// <param name="printJob"></param>
        public void GetPrintOptions(PrintJob printJob)
        {
            if ( printJob == null )
            {
                // Called after the dialog closes with OK; the caller supplies the job to be
                // updated.
                throw new ArgumentNullException( "printJob" );
            }

            if (radioButtonNoData.Checked)
            {
                // Choosing no data wipes both the file and the ODBC settings through
                // ClearDataSettings.
                ClearDataSettings(printJob);
            }
            else
            {
                if (radioButtonDataFile.Checked)
                {
                    GetDatFileOptionsFromUI(printJob.LabelData);

                    // The start record and increment flag are written only for the file source;
                    // the ODBC branch leaves the job's values as they were.
                    printJob.RecordNumber            =  (int)numericUpDownStartRecord.Value;
                    printJob.IncrementRecordNumbers  =  checkBoxIncrement.Checked;
                }
                else if (radioButtonODBC.Checked)
                {
                    GetODBCOptionsFromUI(printJob.LabelData);
                }
            }

            // Serial-number settings are written for every source, including no data.
            GetSerialNumberFromUI(printJob);
        }

        /// <summary>
        /// called by GetPrintOptions
        /// </summary>
        /// <param name="printJob"></param>
        private void GetSerialNumberFromUI(PrintJob printJob)
        {
            if (printJob == null) return;

            if (checkBoxSerialNumber.Checked)
            {
                // Adds back the 1 that AssignSerialNumberToUI took off, so a spinner value of 0
                // stores 1 and still counts as enabled.
                printJob.SerialNumber = (long)numericUpDownSerialNumber.Value + 1;
            }
            else
            {
                printJob.SerialNumber = 0;
            }
        }
        #endregion private methods

        /// <summary>
        /// called before showing dialog to initialize controls
        /// </summary>
        /// <param name="printJob"></param>
        public void SetPrintOptions( PrintJob printJob )
        {
            if (printJob == null)
            {
                // Must be called before ShowDialog; the job provides the starting values for every
                // control.
                throw new ArgumentNullException( "printJob" );
            }

            // IsOdbc wins over any file path stored on the job, and m_data is not loaded in this
            // branch.
            if (printJob.LabelData.IsOdbc)
            {
                radioButtonODBC.Checked = true;

                textBoxStatement.Text = printJob.LabelData.Odbc.CmdQuery;
                textBoxUsername.Text  = printJob.LabelData.Odbc.UserId;
                textBoxPassword.Text  = printJob.LabelData.Odbc.UserPassword; 
            }
            else
            {
                // For a non-ODBC job, an empty file path means no data source.
                if (String.IsNullOrEmpty(printJob.LabelData.Data.File))
                {
                    radioButtonNoData.Checked = true;
                }
                else
                {
                    // Checking the radio raises its CheckedChanged handler, which enables the file
                    // controls before they are filled in.
                    radioButtonDataFile.Checked = true;

                    /// <summary>
                    /// copy data
                    /// </summary>
                    m_data.Copy(printJob.LabelData.Data);

                    /// <summary>
                    /// show offsets and lengths
                    /// </summary>
                    if (this._isTemporary)
                    {
                        // A temporary file always shows its placeholder, whatever its Offset.
                        textBoxDataFile.Text = Resources.IDS_TEMPORARY;
                    }
                    else
                    {
                        if (printJob.LabelData.Data.Offset > 0)
                        {
                            // If the box already has focus, the Enter handler has already run, so
                            // the real path is shown instead of the embedded placeholder.
                            if (textBoxDataFile.Focused)
                            {
                                textBoxDataFile.Text = printJob.LabelData.Data.File;
                            }
                            else
                            {
                                textBoxDataFile.Text = Resources.IDS_EMBEDDED;
                            }
                        }
                        else
                        {
                            textBoxDataFile.Text = printJob.LabelData.Data.File;
                        }
                    }
                    // Embedded data cannot be typed over; browsing for a new file makes the box
                    // editable again.
                    textBoxDataFile.ReadOnly = (printJob.LabelData.Data.Offset > 0);

                    StaticTools.SetNumericUpDownValue(numericUpDownStartRecord, (Decimal)printJob.RecordNumber);
                    checkBoxIncrement.Checked = printJob.IncrementRecordNumbers;
                }
            }

            // Serial-number controls are filled for every source, including no data.
            AssignSerialNumberToUI(printJob);

        }

        /// <summary>
        /// set the readonly flags on this dialog
        /// </summary>
        /// <param name="readOnly"></param>
        public void SetReadOnly(bool readOnly)
        {
            // Takes effect on the browse button only when the file radio next changes, so it
            // belongs before SetPrintOptions.
            this._readOnly = readOnly;
            this.UpdateRadioBoxes();
        }

        /// <summary>
        /// set the temporary flag
        /// </summary>
        /// <param name="temporary"></param>
        public void SetTemporaryDATFile(bool temporary)
        {
            // Only stores the flag; SetPrintOptions and the focus handlers read it later, so it
            // must be set before SetPrintOptions.
            this._isTemporary = temporary;
        }

        private void UpdateRadioBoxes()
        {
            // In read-only mode all three source radios are disabled, so the source loaded by
            // SetPrintOptions cannot be changed.
            this.radioButtonDataFile.Enabled = !this._readOnly;
            this.radioButtonNoData.Enabled = !this._readOnly;
            this.radioButtonODBC.Enabled = !this._readOnly;
        }
    }
}
