/*
 * Exposes the copy options as properties that read and write the controls directly, so the dialog
 * keeps no state of its own. The time limit checkbox decides both the minutes reported and whether
 * the dependent controls are enabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DiscReader.Properties;

namespace DiscReader
{
	/// <summary>
	/// Edits the copy options: copy mode, sub directory name, time limit per disc in minutes
	/// (-1 for no limit) and whether the limit is ignored for a disc that reads without errors.
	/// </summary>
	public class OptionsDialog : Form
	{
		private RadioButton radioButtonData;
		private RadioButton radioButtonRaw;
		private RadioButton radioButtonTOC;
		private GroupBox groupBoxCopyMode;
		private Label labelTargetSubDirNameSpec;
		private TextBox textBoxTargetSubDirNameSpec;
		private CheckBox checkBoxTimeLimit;
		private NumericUpDown numericUpDownTimeLimit;
		private Label labelMinutes;
		private CheckBox checkBoxIgnoreTimeoutIfDiscOk;
		private Button buttonOK;
		private Button buttonCancel;

		public OptionsDialog()
		{
			InitializeComponent();
		}

		public Publisher.DiscReader.CopyMode CopyMode
		{
			get
			{
				// Raw and TOC are tested first, so Data is also returned when no button is
				// checked.
				if(radioButtonRaw.Checked)
				{
					return Publisher.DiscReader.CopyMode.Raw;
				}
				if(radioButtonTOC.Checked)
				{
					return Publisher.DiscReader.CopyMode.TOC;
				}
				return Publisher.DiscReader.CopyMode.Data;
			}
			set
			{
				// Each known mode leaves exactly one button checked; any other value clears all
				// three, and the getter then reports Data.
				radioButtonData.Checked = value == Publisher.DiscReader.CopyMode.Data;
				radioButtonRaw.Checked = value == Publisher.DiscReader.CopyMode.Raw;
				radioButtonTOC.Checked = value == Publisher.DiscReader.CopyMode.TOC;
			}
		}

		public string TargetSubDirNameSpec
		{
			get { return textBoxTargetSubDirNameSpec.Text; }
			set { textBoxTargetSubDirNameSpec.Text = value; }
		}

		/// <summary>
		/// Minutes per disc; -1 while the time limit is switched off.
		/// </summary>
		public int MaxCopyTimePerDisc
		{
			get { return checkBoxTimeLimit.Checked ? (int)numericUpDownTimeLimit.Value : -1; }
			set
			{
				checkBoxTimeLimit.Checked = value != -1;
				// The minutes are written only when a limit is set, so -1 keeps the previous value
				// (60 at start) for when the box is ticked again; a value outside 1 to 14400 makes
				// NumericUpDown throw.
				if(value != -1)
				{
					numericUpDownTimeLimit.Value = value;
				}
				// Needed here because CheckedChanged does not fire when the checkbox already had
				// the new state.
				UpdateTimeLimitControls();
			}
		}

		public bool IgnoreTimeoutIfDiscOk
		{
			get { return checkBoxIgnoreTimeoutIfDiscOk.Checked; }
			set { checkBoxIgnoreTimeoutIfDiscOk.Checked = value; }
		}

		private void checkBoxTimeLimit_CheckedChanged(object sender, EventArgs e)
		{
			UpdateTimeLimitControls();
		}

		private void UpdateTimeLimitControls()
		{
			numericUpDownTimeLimit.Enabled = checkBoxTimeLimit.Checked;
			checkBoxIgnoreTimeoutIfDiscOk.Enabled = checkBoxTimeLimit.Checked;
		}

		private void InitializeComponent()
		{
			this.groupBoxCopyMode = new GroupBox();
			this.radioButtonData = new RadioButton();
			this.radioButtonRaw = new RadioButton();
			this.radioButtonTOC = new RadioButton();
			this.labelTargetSubDirNameSpec = new Label();
			this.textBoxTargetSubDirNameSpec = new TextBox();
			this.checkBoxTimeLimit = new CheckBox();
			this.numericUpDownTimeLimit = new NumericUpDown();
			this.labelMinutes = new Label();
			this.checkBoxIgnoreTimeoutIfDiscOk = new CheckBox();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			this.groupBoxCopyMode.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxCopyMode
			// 
			this.groupBoxCopyMode.Controls.Add(this.radioButtonData);
			this.groupBoxCopyMode.Controls.Add(this.radioButtonRaw);
			this.groupBoxCopyMode.Controls.Add(this.radioButtonTOC);
			this.groupBoxCopyMode.Location = new Point(12, 12);
			this.groupBoxCopyMode.Name = "groupBoxCopyMode";
			this.groupBoxCopyMode.Size = new Size(360, 95);
			this.groupBoxCopyMode.Text = "Copy mode";
			// 
			// radioButtonData
			// 
			this.radioButtonData.Location = new Point(15, 20);
			this.radioButtonData.Name = "radioButtonData";
			this.radioButtonData.Size = new Size(330, 20);
			this.radioButtonData.Text = Resources.CopyModeData;
			// 
			// radioButtonRaw
			// 
			this.radioButtonRaw.Location = new Point(15, 43);
			this.radioButtonRaw.Name = "radioButtonRaw";
			this.radioButtonRaw.Size = new Size(330, 20);
			this.radioButtonRaw.Text = Resources.CopyModeRaw;
			// 
			// radioButtonTOC
			// 
			this.radioButtonTOC.Location = new Point(15, 66);
			this.radioButtonTOC.Name = "radioButtonTOC";
			this.radioButtonTOC.Size = new Size(330, 20);
			this.radioButtonTOC.Text = Resources.CopyModeTOC;
			// 
			// labelTargetSubDirNameSpec
			// 
			this.labelTargetSubDirNameSpec.Location = new Point(12, 120);
			this.labelTargetSubDirNameSpec.Name = "labelTargetSubDirNameSpec";
			this.labelTargetSubDirNameSpec.Size = new Size(360, 18);
			this.labelTargetSubDirNameSpec.Text = "Name of the sub directory per disc:";
			// 
			// textBoxTargetSubDirNameSpec
			// 
			this.textBoxTargetSubDirNameSpec.Location = new Point(12, 140);
			this.textBoxTargetSubDirNameSpec.Name = "textBoxTargetSubDirNameSpec";
			this.textBoxTargetSubDirNameSpec.Size = new Size(360, 20);
			// 
			// checkBoxTimeLimit
			// 
			this.checkBoxTimeLimit.Location = new Point(12, 175);
			this.checkBoxTimeLimit.Name = "checkBoxTimeLimit";
			this.checkBoxTimeLimit.Size = new Size(180, 20);
			this.checkBoxTimeLimit.Text = "Time limit per disc:";
			this.checkBoxTimeLimit.CheckedChanged += new EventHandler(this.checkBoxTimeLimit_CheckedChanged);
			// 
			// numericUpDownTimeLimit
			// 
			this.numericUpDownTimeLimit.Location = new Point(195, 175);
			this.numericUpDownTimeLimit.Maximum = 14400;
			this.numericUpDownTimeLimit.Minimum = 1;
			this.numericUpDownTimeLimit.Name = "numericUpDownTimeLimit";
			this.numericUpDownTimeLimit.Size = new Size(70, 20);
			this.numericUpDownTimeLimit.Value = 60;
			// 
			// labelMinutes
			// 
			this.labelMinutes.Location = new Point(270, 177);
			this.labelMinutes.Name = "labelMinutes";
			this.labelMinutes.Size = new Size(100, 18);
			this.labelMinutes.Text = "minutes";
			// 
			// checkBoxIgnoreTimeoutIfDiscOk
			// 
			this.checkBoxIgnoreTimeoutIfDiscOk.Location = new Point(30, 200);
			this.checkBoxIgnoreTimeoutIfDiscOk.Name = "checkBoxIgnoreTimeoutIfDiscOk";
			this.checkBoxIgnoreTimeoutIfDiscOk.Size = new Size(340, 20);
			this.checkBoxIgnoreTimeoutIfDiscOk.Text = "Ignore the time limit if the disc is OK";
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = DialogResult.OK;
			this.buttonOK.Location = new Point(216, 240);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new Size(75, 25);
			this.buttonOK.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point(297, 240);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size(75, 25);
			this.buttonCancel.Text = "Cancel";
			// 
			// OptionsDialog
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new Size(384, 277);
			this.Controls.Add(this.groupBoxCopyMode);
			this.Controls.Add(this.labelTargetSubDirNameSpec);
			this.Controls.Add(this.textBoxTargetSubDirNameSpec);
			this.Controls.Add(this.checkBoxTimeLimit);
			this.Controls.Add(this.numericUpDownTimeLimit);
			this.Controls.Add(this.labelMinutes);
			this.Controls.Add(this.checkBoxIgnoreTimeoutIfDiscOk);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionsDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Options";
			this.groupBoxCopyMode.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
