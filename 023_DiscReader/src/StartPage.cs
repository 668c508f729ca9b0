/*
 * Lays out a fixed page of labels, input boxes and four buttons, and passes each button click on
 * as a public event. Fields marked internal are the ones other code in the assembly reads or fills
 * in.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DiscReader
{
	/// <summary>
	/// The wizard's first page: source device, destination, job name, start number and the copy
	/// options. The buttons only raise events; MainForm does the work.
	/// </summary>
	public class StartPage : UserControl
	{
		/// <summary>
		/// Each event is raised with this page as sender, not the button, and only when a handler
		/// is attached.
		/// </summary>
		public event EventHandler OptionsClick;
		public event EventHandler BrowseClick;
		public event EventHandler StartClick;
		public event EventHandler ModifySourceClick;

		internal Label labelSourceDevice;
		internal Label labelSourceBin;
		internal Button buttonModifySource;
		internal TextBox textBoxDestination;
		internal TextBox textJobName;
		/// <summary>
		/// Ranges from 0 to 99999, since Minimum keeps its default, and starts at 1.
		/// </summary>
		internal NumericUpDown numericUpDownStartSequenceNumber;
		internal Label textCopyMode;
		internal Label textTargetSubDirectoryNameSpec;
		internal Label textTimeLimit;
		private Label labelSource;
		private Label labelDestination;
		private Label labelJobName;
		private Label labelStartSequenceNumber;
		private Label labelCopyMode;
		private Label labelTargetSubDirectoryNameSpec;
		private Label labelTimeLimit;
		private Button buttonBrowse;
		private Button buttonOptions;
		private Button buttonStart;

		public StartPage()
		{
			InitializeComponent();
		}

		private void buttonOptions_Click(object sender, EventArgs e)
		{
			if(OptionsClick != null)
			{
				OptionsClick(this, e);
			}
		}

		private void buttonBrowse_Click(object sender, EventArgs e)
		{
			if(BrowseClick != null)
			{
				BrowseClick(this, e);
			}
		}

		private void buttonStart_Click(object sender, EventArgs e)
		{
			if(StartClick != null)
			{
				StartClick(this, e);
			}
		}

		private void buttonModifySource_Click(object sender, EventArgs e)
		{
			if(ModifySourceClick != null)
			{
				ModifySourceClick(this, e);
			}
		}

		/// <summary>
		/// Every label is 20 pixels high with white text; only the text, position and width vary.
		/// </summary>
		private static Label NewLabel(string text, int x, int y, int width)
		{
			Label label = new Label();
			label.Text = text;
			label.ForeColor = Color.White;
			label.Location = new Point(x, y);
			label.Size = new Size(width, 20);
			return label;
		}

		/// <summary>
		/// UseVisualStyleBackColor is off so the Control back colour shows; every button is 110 by
		/// 25.
		/// </summary>
		private static Button NewButton(string text, int x, int y, EventHandler click)
		{
			Button button = new Button();
			button.Text = text;
			button.BackColor = SystemColors.Control;
			button.UseVisualStyleBackColor = false;
			button.Location = new Point(x, y);
			button.Size = new Size(110, 25);
			button.Click += click;
			return button;
		}

		/// <summary>
		/// Positions are absolute: captions at x 15, fields at x 130 and buttons at x 445, inside a
		/// 570 by 330 page.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelSource = NewLabel("Source:", 15, 18, 110);
			this.labelSourceDevice = NewLabel(string.Empty, 130, 18, 300);
			this.labelSourceBin = NewLabel(string.Empty, 130, 40, 300);
			this.buttonModifySource = NewButton("Modify...", 445, 15, this.buttonModifySource_Click);

			this.labelDestination = NewLabel("Destination:", 15, 83, 110);
			this.textBoxDestination = new TextBox();
			this.textBoxDestination.Location = new Point(130, 80);
			this.textBoxDestination.Size = new Size(300, 20);
			this.buttonBrowse = NewButton("Browse...", 445, 78, this.buttonBrowse_Click);

			this.labelJobName = NewLabel("Job name:", 15, 118, 110);
			this.textJobName = new TextBox();
			this.textJobName.Location = new Point(130, 115);
			this.textJobName.Size = new Size(200, 20);

			this.labelStartSequenceNumber = NewLabel("Start number:", 15, 153, 110);
			this.numericUpDownStartSequenceNumber = new NumericUpDown();
			this.numericUpDownStartSequenceNumber.Location = new Point(130, 150);
			this.numericUpDownStartSequenceNumber.Size = new Size(80, 20);
			this.numericUpDownStartSequenceNumber.Maximum = 99999;
			this.numericUpDownStartSequenceNumber.Value = 1;

			this.labelCopyMode = NewLabel("Copy mode:", 15, 198, 110);
			this.textCopyMode = NewLabel(string.Empty, 130, 198, 300);
			this.labelTargetSubDirectoryNameSpec = NewLabel("Sub directory:", 15, 221, 110);
			this.textTargetSubDirectoryNameSpec = NewLabel(string.Empty, 130, 221, 300);
			this.labelTimeLimit = NewLabel("Time limit:", 15, 244, 110);
			this.textTimeLimit = NewLabel(string.Empty, 130, 244, 300);
			this.buttonOptions = NewButton("Options...", 445, 195, this.buttonOptions_Click);

			this.buttonStart = NewButton("Start", 445, 290, this.buttonStart_Click);

			this.Controls.AddRange(new Control[] {
				this.labelSource, this.labelSourceDevice, this.labelSourceBin, this.buttonModifySource,
				this.labelDestination, this.textBoxDestination, this.buttonBrowse,
				this.labelJobName, this.textJobName,
				this.labelStartSequenceNumber, this.numericUpDownStartSequenceNumber,
				this.labelCopyMode, this.textCopyMode,
				this.labelTargetSubDirectoryNameSpec, this.textTargetSubDirectoryNameSpec,
				this.labelTimeLimit, this.textTimeLimit, this.buttonOptions,
				this.buttonStart });
			this.Name = "StartPage";
			this.Size = new Size(570, 330);
		}
	}
}
