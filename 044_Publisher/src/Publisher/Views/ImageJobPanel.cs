/*
 * A WinForms panel that lets the user choose an existing image file, shows any print data stored
 * inside it, and submits an image recording job. Picking or typing a path calls LoadImageFile.
 * That method reads a TOCHeader from the file, hands it to the recording options panel, and maps
 * it to a PrintJob for the print control. The record button builds a fresh Job from the path, the
 * options panel, the print control and m_job, then validates it and passes it to the
 * IImageRecordingJob. On success it clears the form and raises RecordingStarted. The handlers
 * share the text box path, m_job and _printJob.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PoINT.AVSDK.Base;
using PoINT.Core;
using PoINT.DORRODOR;
using PoINT.DORRODOR.Dialogs;
using PoINT.DORRODOR.Net;
using PoINT.DORRODOR.Tools;
using PoINT.Tools;
using PoINT.Tools.Logging;

using Publisher.Controls;
using Publisher.Dialogs;
using Publisher.Properties;
using Publisher.Tools;

namespace Publisher.Views
{
	/// <summary>
	/// Summary description for ImageJobPanel.
	/// </summary>
	public class ImageJobPanel : UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Label labelSubtitle;
		private System.Windows.Forms.Label labelSelectImage;
		private System.Windows.Forms.TextBox textBoxSelectImage;
		private System.Windows.Forms.Button buttonSelectImage;
		private System.Windows.Forms.OpenFileDialog openFileDialogImageFile;
		private System.Windows.Forms.Panel panelMain;
		private Publisher.Controls.RecordingOptionsPanel panelBottom;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Panel panelTitle;
        private Publisher.Controls.PrintControl printSetupControl;
		private System.Windows.Forms.CheckBox checkBoxEmbedded;
		/// <summary>
		/// Settings object shown in the recording options dialog; CreateRecordingJob copies its
		/// common settings into every new job, and ResetRecordingOptions replaces it with registry
		/// defaults.
		/// </summary>
		private PoINT.DORRODOR.Net.Job						m_job;
		/// <summary>
		/// Snapshot of the print control's settings, kept while the embedded checkbox is toggled;
		/// stays null until the box is clicked on or print properties change while it is checked.
		/// </summary>
		private PoINT.DORRODOR.Net.PrintJob					_printJob;
		/// <summary>
		/// Created once in the constructor and reused for every record click.
		/// </summary>
		private PoINT.Core.IImageRecordingJob			_imageRecordingJob;


		public ImageJobPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Selects the initial media item for the options panel, using the value exactly as
			// given.
			panelBottom.SelectMediaType(MediaItem.GetItem(avMediaType.avMT_CdR, 359999u));
			_imageRecordingJob = new ImageRecordingJob();
			ResetRecordingOptions();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Initializations and Event Handling

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageJobPanel));
			this.labelTitle = new System.Windows.Forms.Label();
			this.labelSubtitle = new System.Windows.Forms.Label();
			this.labelSelectImage = new System.Windows.Forms.Label();
			this.textBoxSelectImage = new System.Windows.Forms.TextBox();
			this.buttonSelectImage = new System.Windows.Forms.Button();
			this.openFileDialogImageFile = new System.Windows.Forms.OpenFileDialog();
			this.panelMain = new System.Windows.Forms.Panel();
			this.checkBoxEmbedded = new System.Windows.Forms.CheckBox();
			this.printSetupControl = new Publisher.Controls.PrintControl();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.panelTitle = new System.Windows.Forms.Panel();
			this.panelBottom = new Publisher.Controls.RecordingOptionsPanel();
			this.panelMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.panelTitle.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelTitle
			// 
			resources.ApplyResources(this.labelTitle, "labelTitle");
			this.labelTitle.BackColor = System.Drawing.Color.WhiteSmoke;
			this.labelTitle.Name = "labelTitle";
			// 
			// labelSubtitle
			// 
			resources.ApplyResources(this.labelSubtitle, "labelSubtitle");
			this.labelSubtitle.BackColor = System.Drawing.Color.WhiteSmoke;
			this.labelSubtitle.Name = "labelSubtitle";
			// 
			// labelSelectImage
			// 
			resources.ApplyResources(this.labelSelectImage, "labelSelectImage");
			this.labelSelectImage.Name = "labelSelectImage";
			this.labelSelectImage.Paint += new System.Windows.Forms.PaintEventHandler(this.ImageJobPanel_PaintTitle);
			// 
			// textBoxSelectImage
			// 
			resources.ApplyResources(this.textBoxSelectImage, "textBoxSelectImage");
			this.textBoxSelectImage.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
			this.textBoxSelectImage.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
			this.textBoxSelectImage.Name = "textBoxSelectImage";
			this.textBoxSelectImage.TextChanged += new System.EventHandler(this.textBoxSelectImage_TextChanged);
			// 
			// buttonSelectImage
			// 
			resources.ApplyResources(this.buttonSelectImage, "buttonSelectImage");
			this.buttonSelectImage.Name = "buttonSelectImage";
			this.buttonSelectImage.Click += new System.EventHandler(this.buttonSelectImage_Click);
			// 
			// openFileDialogImageFile
			// 
			resources.ApplyResources(this.openFileDialogImageFile, "openFileDialogImageFile");
			// 
			// panelMain
			// 
			resources.ApplyResources(this.panelMain, "panelMain");
			this.panelMain.Controls.Add(this.checkBoxEmbedded);
			this.panelMain.Controls.Add(this.textBoxSelectImage);
			this.panelMain.Controls.Add(this.printSetupControl);
			this.panelMain.Controls.Add(this.buttonSelectImage);
			this.panelMain.Controls.Add(this.labelSelectImage);
			this.panelMain.Name = "panelMain";
			// 
			// checkBoxEmbedded
			// 
			resources.ApplyResources(this.checkBoxEmbedded, "checkBoxEmbedded");
			this.checkBoxEmbedded.Name = "checkBoxEmbedded";
			this.checkBoxEmbedded.UseVisualStyleBackColor = true;
			this.checkBoxEmbedded.Click += new System.EventHandler(this.checkBoxEmbedded_Clicked);
			// 
			// printSetupControl
			// 
			resources.ApplyResources(this.printSetupControl, "printSetupControl");
			this.printSetupControl.BackColor = System.Drawing.Color.White;
			this.printSetupControl.HidePrintBefore = false;
			this.printSetupControl.Name = "printSetupControl";
			this.printSetupControl.PrintPropertiesChanged += new System.EventHandler(this.printSetupControl_FileChanged);
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.BackColor = System.Drawing.Color.WhiteSmoke;
			this.pictureBox1.Image = global::Publisher.Properties.Resources.JobImage;
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// panelTitle
			// 
			this.panelTitle.BackColor = System.Drawing.Color.WhiteSmoke;
			this.panelTitle.Controls.Add(this.labelSubtitle);
			this.panelTitle.Controls.Add(this.labelTitle);
			this.panelTitle.Controls.Add(this.pictureBox1);
			resources.ApplyResources(this.panelTitle, "panelTitle");
			this.panelTitle.Name = "panelTitle";
			// 
			// panelBottom
			// 
			resources.ApplyResources(this.panelBottom, "panelBottom");
			this.panelBottom.Cursor = System.Windows.Forms.Cursors.Default;
			this.panelBottom.HideAdvancedOptions = false;
			this.panelBottom.HideMediaTypeSelection = false;
			this.panelBottom.HideNumberOfCopiesSelection = false;
			this.panelBottom.Name = "panelBottom";
			this.panelBottom.ShowImageRecorder = false;
			this.panelBottom.ShowLoadBalancingUnits = true;
			this.panelBottom.UseOnlyCDMedia = false;
			this.panelBottom.DeviceChanged += new System.EventHandler(this.panelBottom_DeviceChanged);
			this.panelBottom.BeforeRecordButtonEnabled += new RecordingOptionsPanel.RecordButtonStatusHandler(this.panelBottom_BeforeRecordButtonEnabled);
			this.panelBottom.LinkJobSettingsClicked += new System.EventHandler(this.panelBottom_LinkJobSettingsClicked);
			this.panelBottom.RecordClicked += new System.EventHandler(this.panelBottom_RecordClicked);
			// 
			// ImageJobPanel
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.panelTitle);
			this.Controls.Add(this.panelBottom);
			this.Controls.Add(this.panelMain);
			this.Name = "ImageJobPanel";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.ImageJobPanel_Load);
			this.panelMain.ResumeLayout(false);
			this.panelMain.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.panelTitle.ResumeLayout(false);
			this.panelTitle.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		private void buttonSelectImage_Click(object sender, System.EventArgs e)
		{
			// The last used directory comes from the profile; an empty string is the default when
			// none was stored.
			string initialDir = ApplicationSettings.GetProfileString("Config.Paths", "ImageFilePath", string.Empty);
			
			openFileDialogImageFile.InitialDirectory = initialDir;
			DialogResult res = openFileDialogImageFile.ShowDialog();
			if (res == DialogResult.OK)
			{
				// Setting Text from code resets TextBox.Modified, so
				// textBoxSelectImage_TextChanged does not reload the file; LoadImageFile is called
				// explicitly below instead.
				textBoxSelectImage.Text = openFileDialogImageFile.FileName;

				// remember path for next opening
				string path = System.IO.Path.GetDirectoryName(openFileDialogImageFile.FileName);
				ApplicationSettings.WriteProfileValue("Config.Paths", "ImageFilePath", path);

				LoadImageFile();
			}

		}
		/// <summary>
		/// Checked has already toggled when Click fires. The first time the box is turned on, a new
		/// snapshot is filled from the print control and stripped of embedded data. Later turns
		/// copy the control's settings unchanged. UpdatePrintPanel then either reloads the embedded
		/// data from the image or restores the snapshot.
		/// </summary>
		private void checkBoxEmbedded_Clicked(object sender, EventArgs e) {
			if (checkBoxEmbedded.Checked == true) {
				if (_printJob == null) {
					_printJob = new PrintJob();
					printSetupControl.GetPrintJobSettings(_printJob);
					ClearEmbeddedData(_printJob);
				} else {
					printSetupControl.GetPrintJobSettings(_printJob);
				}
			}

			UpdatePrintPanel();
		}

		/// <summary>
		/// If embedded mode was on, the edited settings are saved into _printJob, which is created
		/// if needed. The box is then unchecked, so any manual edit leaves embedded mode. Setting
		/// Checked from code raises no Click, so UpdatePrintPanel does not run here.
		/// </summary>
		private void printSetupControl_FileChanged(object sender, EventArgs e) {
			if (checkBoxEmbedded.Checked == true) {
				if (_printJob == null) {
					_printJob = new PrintJob();
				}

				printSetupControl.GetPrintJobSettings(_printJob);
			}

			checkBoxEmbedded.Checked = false;
		}

		#endregion

		#region Code Specific to ImageJobPanel

		private void ImageJobPanel_Load(object sender, System.EventArgs e)
		{
			UpdateLicense();
		}

		/// <summary>
		/// Obtain license info of selected device and update print panel
		/// </summary>
		private void UpdateLicense()
		{
			// Both values stay null when no production unit is selected, and the print control
			// receives nulls.
			LicenseInfo lic	  = null;			
			Device		device = null;

			// set license info
			IProductionUnit pu = panelBottom.GetSelectedProductionUnit();
			if (pu != null)
			{
				lic    = pu.LicenseInfo;
				device = pu.Device;
			}

			printSetupControl.SetLicenseInfo(lic, device);
		}


		/// <summary>
		/// Handles the PaintTitle event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ImageJobPanel_PaintTitle(object sender, PaintEventArgs e)
		{
			// The exact type is compared, so controls derived from Label are not painted.
			if ((sender != null) && (sender.GetType() == typeof(Label)))
			{
				Label lbl = (Label)sender;
				StaticTools.DrawLine(e.Graphics, lbl.ClientRectangle);
			}
		}

		private void panelBottom_BeforeRecordButtonEnabled(object sender, RecordButtonStatusEventArgs args)
		{
			// Only checks that a path was entered; UpdateRecordButton additionally requires that
			// the file exists.
			bool enable = (textBoxSelectImage.Text.Length > 0);

			args.Enable = enable;
		}

		private void panelBottom_DeviceChanged(object sender, EventArgs e)
		{
			UpdateLicense();
		}

		private void panelBottom_LinkJobSettingsClicked(object sender, System.EventArgs e)
		{
			// Passes the same m_job object that CreateRecordingJob later copies common settings
			// from.
			RecordingOptionsDialog.ShowDialog(m_job, 
											panelBottom.GetSelectedProductionUnit(),
											panelBottom.SelectedMediaItem);
		}

		private void panelBottom_RecordClicked(object sender, System.EventArgs args)
		{
			using (HourGlass h = new HourGlass(this))
			{
				Job job = CreateRecordingJob();
				IProductionUnit productionUnit = panelBottom.GetSelectedProductionUnit();
				// The device is null when no unit is selected; ValidateForm rejects a null unit
				// first, so Record never receives one.
				Device          device         = (productionUnit != null) ? productionUnit.Device : null;

				if (ValidateForm(job, device, productionUnit))
				{
					try
					{
                        _imageRecordingJob.Record(productionUnit, job);
                        // Logs the server name for load-balancing units and the device's full name
                        // otherwise.
                        Reporting.WriteLogMessage(LogType.Error, LogLevel.Normal, MessageID.MessageCreateImageRecordingJob,
                            new object[] { productionUnit.IsLoadBalancingUnit ? productionUnit.ServerName : productionUnit.Device.FullName });
						// ClearForm also resets m_job, so dialog settings do not carry over to the
						// next job.
						ClearForm();
						TriggerRecordingStartedEvent();
					}
					catch (JobConsistencyException x)
					{
						// The specific exception types are caught before the general Exception
						// handler, which reports only the message.
						Reporting.ReportError(Resources.ErrorAddJob, Resources.IDS_ERROR_INVALID_JOB_DEFINITION, x.Message);
					}
					catch (PublisherException x)
					{
						Reporting.ReportError(Resources.ErrorAddJob, string.Format("{0} {1}", Resources.ErrorAddJobDetail, Reporting.MapPublisherErrorToMessage(x.ErrorCode)));
					}
					catch (Exception x)
					{
						Reporting.ReportError(Resources.ErrorAddJob, "{0}", x.Message);
					}
				}
			}
		}

		private void textBoxSelectImage_TextChanged(object sender, System.EventArgs e)
		{
			// Modified is true only after user edits, so Text changes made from code (ClearForm,
			// the file dialog) do not trigger a reload.
			if (textBoxSelectImage.Modified)
			{
				LoadImageFile();
			}
		}
		#endregion


		#region Public Methods

		/// <summary>
		/// Clears the path, hides the embedded checkbox and resets m_job. The options panel then
		/// shows the fresh defaults through SetJob, and recording stays disabled until a new file
		/// is chosen.
		/// </summary>
		public void ClearForm()
		{
			textBoxSelectImage.Text     = string.Empty;
			checkBoxEmbedded.Checked    = false;
			checkBoxEmbedded.Visible    = false;

			//clear the record options to defaults
			ResetRecordingOptions();

			printSetupControl.ClearForm();

			panelBottom.SetJob(m_job);

			panelBottom.EnableRecordButton(false);
		}

		#endregion

		#region Control Logic

		/// <summary>
		/// Order matters. Panel settings are read first, then the print control fills job.PrintJob,
		/// and common settings from m_job are copied last.
		/// </summary>
		private PoINT.DORRODOR.Net.Job CreateRecordingJob()
		{
			PoINT.DORRODOR.Net.Job job = new PoINT.DORRODOR.Net.Job();

			job.Type = PoINT.DORRODOR.Net.JobType.Image;
			// The typed path is converted to its UNC form before it goes into the job.
			job.ImageFile = NativeTools.GetUNCName(this.textBoxSelectImage.Text);
			
			// get current selected recording options
			panelBottom.GetJobSettings(job);

			// get current print file and embedded print controls 
			printSetupControl.GetPrintJobSettings(job.PrintJob);

			//from medium options dialog
			RecordingOptionsPanel.CopyCommonJobSettings(job, m_job);

			return job;
		}

		/// <summary>
		/// Load image file
		/// </summary>
		private void LoadImageFile()
		{
			try
			{
				// set job settings defaults
				TOCHeader header = new TOCHeader(textBoxSelectImage.Text);
				panelBottom.SetJob(header);

				UpdatePrintPanel(header);
			}
			catch 
			{
				//loading image file failed
			}			

			UpdateRecordButton();
		}

        #region UI
		private void UpdateRecordButton()
		{
			// Recording is enabled only when the typed path names an existing file.
			panelBottom.EnableRecordButton(File.Exists(textBoxSelectImage.Text));
		}
		private void UpdatePrintPanel()
		{
			if (checkBoxEmbedded.Checked)
			{
				try
				{
					// set job display defaults
					TOCHeader header = new TOCHeader(textBoxSelectImage.Text);
					UpdatePrintPanel(header);
				}
				catch
				{
					//loading image file failed
				}
			}
			else
			{
				// Unchecked: the saved snapshot is put back into the print control with no source
				// file.
				printSetupControl.SetPrintJobSettings(_printJob, null);
			}
		}

		private void UpdatePrintPanel(TOCHeader header)
		{
			// Mapping happens only when a header exists and the image file is still present.
			if ((header != null) &&
				File.Exists(textBoxSelectImage.Text))
			{
				PrintJob printJob = MapTocHeaderToPrintJob(header);

				if (printJob != null)
				{
					bool containsEmbeddedPrintFile = false;

					printSetupControl.SetPrintJobSettings(printJob, textBoxSelectImage.Text);
					// The checkbox is shown, and checked, only when the image carries an embedded
					// print file; otherwise it stays hidden.
					containsEmbeddedPrintFile = (PrintControl.PrintJobInfo.ContainsEmbeddedPrintFile(printJob));
					this.checkBoxEmbedded.Checked = containsEmbeddedPrintFile;
					this.checkBoxEmbedded.Visible = containsEmbeddedPrintFile;
				}
			}
		}
        #endregion

		/// <summary>
		/// Runs three checks in order, each only if the previous one passed. A missing unit is
		/// reported and the device combo is refreshed. For an invalid print file, the user chooses
		/// whether to continue, and Yes keeps the form valid. Simulation is accepted only for
		/// Cartridge, Tape or CustomPrinter media, so simulation on any other type returns false.
		/// </summary>
		private bool ValidateForm(PoINT.DORRODOR.Net.Job job, Device device, IProductionUnit productionUnit)
		{
			// do a lot of validations
			bool valid = true;
			if (valid && (productionUnit == null))
			{
				Reporting.ReportError(Resources.IDS_ERROR_CREATE_IMAGEJOB_FAILED_SERVEROFFLINE);
				panelBottom.UpdateDeviceCombo();
				valid = false;
			}

			// check printfile
			if (valid && (!Publisher.Tools.ViewHelpers.IsPrintfileValidAndSupported(job, device)))
			{
				DialogResult dr = MessageBox.Show(string.Format(Resources.IDS_QUESTION_INVALID_PRINTFILE, Program.ProductName), Program.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
				valid = (dr == DialogResult.Yes);
			}

			if (valid)
			{
				// check combination of simulation and small media
				valid = (!job.EnableSimulation || 
				         (job.MediaType.Type == MediaTypes.Cartridge) ||
				         (job.MediaType.Type == MediaTypes.Tape) ||
				         (job.MediaType.Type == MediaTypes.CustomPrinter));
				if (!valid)
				{
				    Reporting.ReportError(Resources.TitleStartRecordingFailed, Resources.ErrorSimulationNotSupported);
				}
			}

			return valid;
		}

        /// <summary>
        /// Returns null only for a null header. With an empty PrintFile, only the common settings
        /// below are filled and Type keeps its default. Each file case copies file, offset, length,
        /// computer and user from the header into the matching data block.
        /// </summary>
        private static PoINT.DORRODOR.Net.PrintJob MapTocHeaderToPrintJob(TOCHeader header)
        {
            PrintJob result = null;

            if (header != null)
            {
                result = new PrintJob();

                if (!string.IsNullOrEmpty(header.PrintFile))
                {
                    switch (header.PrintFileType)
                    {
                        case PrintFileType.BarTender:
                            result.Type = PrintType.Advanced;

                            result.LabelData.File = header.PrintFile;
                            result.LabelData.Offset = header.PrintFileOffset;
                            result.LabelData.Length = header.PrintFileLength;
                            result.LabelData.Computer = header.ComputerName;
                            result.LabelData.User = header.UserName;

                            // copy DataFile  associated with label file
                            if (!string.IsNullOrEmpty(header.DataFile))
                            {
                                result.LabelData.Data.File = header.DataFile;
                                result.LabelData.Data.Offset = header.DataFileOffset;
                                result.LabelData.Data.Length = header.DataFileLength;
                                result.LabelData.Data.Computer = header.ComputerName;
                                result.LabelData.Data.User = header.UserName;

                                // A label file with an attached data file turns on record number
                                // incrementing.
                                result.IncrementRecordNumbers = true;
                            }
                            break;

                        case PrintFileType.Raw:
                            result.Type = PrintType.Raw;

                            result.RawData.File = header.PrintFile;
                            result.RawData.Offset = header.PrintFileOffset;
                            result.RawData.Length = header.PrintFileLength;
                            result.RawData.Computer = header.ComputerName;
                            result.RawData.User = header.UserName;
                            break;

                        case PrintFileType.UserDefined:
                            result.Type = PrintType.UserDefined;

                            result.UserDefinedData.File = header.PrintFile;
                            result.UserDefinedData.Offset = header.PrintFileOffset;
                            result.UserDefinedData.Length = header.PrintFileLength;
                            result.UserDefinedData.Computer = header.ComputerName;
                            result.UserDefinedData.User = header.UserName;
                            break;

                        case PrintFileType.CommandLine:
                            // This print file type turns printing off, clears all three data
                            // blocks and empties the command line.
                            result.Type = PrintType.Off;

                            result.LabelData.Clear();
                            result.RawData.Clear();
                            result.UserDefinedData.Clear();

                            result.CommandLine = string.Empty;
                            break;
                    }
                }

                // common settings
                result.SerialNumber = header.StartSerialNumber;
                result.EnableRotation = header.PrintAlign;
                result.EnablePrintBefore = header.PrePrint;
            }

            return result;
        }

		#endregion


		#region Job Configuration

		public void ResetRecordingOptions()
		{
			// Replaces m_job with a new Job filled from the registry defaults.
			m_job = new PoINT.DORRODOR.Net.Job();
			ApplicationSettings.GetJobDefaultsFromRegistry(m_job);
		}
		#endregion

		public void UpdateDevices()
		{
			panelBottom.UpdateDeviceCombo();
		}

		#region RecordingStartedEvent

		public event EventHandler RecordingStarted;

		private void TriggerRecordingStartedEvent()
		{
			// Raised only after Record succeeded and the form was cleared.
			if (RecordingStarted != null)
			{
				RecordingStarted(this, EventArgs.Empty);
			}
		}
		#endregion

		#region Printfile Preview and Embedding 

		#region tools

		/// <summary>
		/// Clears each data block only when its Length is above zero. The label's attached data
		/// file is checked only inside the label branch, so it is left alone when the label itself
		/// is empty.
		/// </summary>
		private static void ClearEmbeddedData(PrintJob printJob)
		{
			if (printJob != null)
			{
				if (printJob.UserDefinedData.Length > 0)
				{
					printJob.UserDefinedData.Clear();
				}

				if (printJob.RawData.Length > 0)
				{
					printJob.RawData.Clear();
				}

				if (printJob.LabelData.Length > 0)
				{
					printJob.LabelData.Clear();

					// clear associated attached data file
					if (printJob.LabelData.Data.Length > 0)
					{
						printJob.LabelData.Data.Clear();
					}
				}

				if (!string.IsNullOrEmpty(printJob.CommandLine))
				{
					printJob.CommandLine = string.Empty;
				}
			}
		}
		#endregion

		#endregion
	}


}
