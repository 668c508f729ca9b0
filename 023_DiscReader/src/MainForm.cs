/*
 * Drives a three-page Windows Forms wizard that sets up a disc reader, starts a copy job and shows
 * its progress and final statistics. The constructor loads saved copy options into ReaderOptions.
 * The Load handler gets the reader from a factory, subscribes to its events and initializes
 * devices. The Start handler then pushes the page inputs and options into the reader, writes a log
 * header and starts copying. Reader events can arrive off the UI thread; they are marshalled back
 * with Invoke and folded into a per-disc progress map that drives the progress page text.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using PoINT.Controls;
using PoINT.DORRODOR;
using Publisher.DiscReader;
using DiscReader.Properties;

namespace DiscReader
{
	public class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Assigned in MainForm_Load from the factory; the form is closed when that assignment or
		/// its native module fails.
		/// </summary>
		private Publisher.DiscReader.IDiscReader discReader;
		/// <summary>
		/// Holds the latest copy status for each disc number. UpdateProgressMap writes it, the
		/// progress counters sum over it, and ResetUI clears it when the user returns to the setup
		/// page.
		/// </summary>
		private Dictionary<int, CopyStatusEventArgs> progressMap;

		private ReaderOptions readerOptions;

		/// <summary>
		/// Time the per-disc status label last changed. MinValue means nothing has been shown yet,
		/// and IsUpdateScheduled treats that as due at once.
		/// </summary>
		private DateTime lastUpdate = DateTime.MinValue;

		/// <summary>
		/// Seconds a routine status stays on the per-disc label before another routine status may
		/// replace it.
		/// </summary>
		private readonly double defaultTimeout = 0.5;
		/// <summary>
		/// Seconds an important status stays protected on the per-disc label before a routine
		/// status may overwrite it.
		/// </summary>
		private readonly double extendedTimeout = 2;

		/// <summary>
		/// Hold time currently in force; IsUpdateScheduled switches it between the two values
		/// above.
		/// </summary>
		private double currentTimeout = 1;

		/// <summary>
		/// Cleared only when device initialization throws one of the license error codes. While
		/// false, the source button shows a warning instead of the device dialog.
		/// </summary>
		private bool bIsLicensed = true;
		/// <summary>
		/// Set once the user confirms abort-and-exit during a busy copy. The completion handler
		/// then closes the form instead of showing the summary. Both places read or write it under
		/// lock(this).
		/// </summary>
		private bool bClosing = false;
		private LogHandler logHandler;

		#region Form Controls

		/// <summary>
		/// Holds the copy options shown on the start page and handed to the reader. They are loaded
		/// from application settings when constructed and written back by storeReaderOptions.
		/// </summary>
		private class ReaderOptions
		{
			private Publisher.DiscReader.CopyMode copyMode;

			private string targetSubDirNameSpec;

			private int maxCopyTimePerDisc;

			private bool ignoreTimeoutIfDiscOk;

			public ReaderOptions()
			{
				loadReaderOptions();
			}

			/// <summary>
			/// Starts from fixed defaults (Data mode, empty name spec, -1 for no limit, ignore
			/// timeout on a good disc) and then overrides them from settings.
			/// </summary>
			private void loadReaderOptions()
			{
				copyMode = Publisher.DiscReader.CopyMode.Data;
				targetSubDirNameSpec = "";
				maxCopyTimePerDisc = -1;
				ignoreTimeoutIfDiscOk = true;

				try
				{
					// The stored integer is accepted only if it equals a defined CopyMode value.
					// Otherwise copyMode keeps the Data default, so a stored number with no
					// matching member leaves Data in place.
					foreach(Publisher.DiscReader.CopyMode entry in Enum.GetValues(typeof(Publisher.DiscReader.CopyMode)))
					{
						if((int)entry == Settings.Default.CopyMode)
						{
							copyMode = (Publisher.DiscReader.CopyMode)Settings.Default.CopyMode;
							break;
						}
					}
				}
				catch(NullReferenceException)
				{
					// Ignore this exception (and use default value)
				}

				// These values are copied as stored; only the time limit gets an upper bound
				// below.
				targetSubDirNameSpec = Settings.Default.TargetSubDirNameSpec;
				maxCopyTimePerDisc = Settings.Default.MaxCopyTimePerDisc;
				// Caps the limit at 14400. Smaller values, including -1 for no limit, pass through
				// unchanged; a stored 20000 becomes 14400.
				if(maxCopyTimePerDisc > 14400)
				{
					maxCopyTimePerDisc = 14400;
				}
				ignoreTimeoutIfDiscOk = Settings.Default.IgnoreIfDiscOk;
			}

			/// <summary>
			/// Writes all four options back and saves the settings so they persist. It is called
			/// after the options dialog is confirmed with OK.
			/// </summary>
			public void storeReaderOptions()
			{
				Settings.Default.CopyMode = (int)copyMode;
				Settings.Default.TargetSubDirNameSpec = targetSubDirNameSpec;
				Settings.Default.MaxCopyTimePerDisc = maxCopyTimePerDisc;
				Settings.Default.IgnoreIfDiscOk = ignoreTimeoutIfDiscOk;
				Settings.Default.Save();
			}

			public Publisher.DiscReader.CopyMode CopyMode
			{
				get { return copyMode; }
				set { copyMode = value; }
			}

			/// <summary>
			/// Localized mode name, used both on the start page and in the log header. A mode
			/// outside the three handled cases yields a fixed English text.
			/// </summary>
			public string CopyModeText
			{
				get
				{
					string result;

					switch(CopyMode)
					{
						case Publisher.DiscReader.CopyMode.TOC:
							result = Resources.CopyModeTOC;
							break;
						case Publisher.DiscReader.CopyMode.Raw:
							result = Resources.CopyModeRaw;
							break;
						case Publisher.DiscReader.CopyMode.Data:
							result = Resources.CopyModeData;
							break;
						default:
							result = "Unknown copy mode";
							break;
					}
					return result;
				}
			}

			public string TargetSubDirNameSpec
			{
				get { return targetSubDirNameSpec; }
				set { targetSubDirNameSpec = value; }
			}

			public int MaxCopyTimePerDisc
			{
				get { return maxCopyTimePerDisc; }
				set { maxCopyTimePerDisc = value; }
			}

			public bool IgnoreTimeoutIfDiscOk
			{
				get { return ignoreTimeoutIfDiscOk; }
				set { ignoreTimeoutIfDiscOk = value; }
			}

			/// <summary>
			/// -1 shows the "off" text. Any other value is formatted into the time template, and
			/// the ignore-on-good-disc suffix is appended when that flag is set.
			/// </summary>
			public string TimeLimitText
			{
				get
				{
					string result;
					if(MaxCopyTimePerDisc == -1)
					{
						result = Resources.TimeLimitOff;
					}
					else
					{
						System.Text.StringBuilder sb = new System.Text.StringBuilder();
						sb.AppendFormat(Resources.TimeLimitTime, MaxCopyTimePerDisc);
						if(ignoreTimeoutIfDiscOk)
						{
							sb.Append(Resources.TimeLimitIgnoreOnDiscOk);
						}
						result = sb.ToString();
					}
					return result;
				}
			}
		}


		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panelBottom;
		private System.Windows.Forms.Button buttonClose;
		private BackgroundPanel backgroundPanel1;
		private System.Windows.Forms.Panel panelTitle;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button buttonBack;
		private System.Windows.Forms.HelpProvider helpProvider1;
		private StartPage panelSetup;
		private ProgressPage panelProgress;
		private SummaryPage panelReport;
		private System.Windows.Forms.ToolTip toolTip1;
		/// <summary>
		/// The three pages of the wizard; SetPageVisible shows exactly one of them at a time.
		/// </summary>
		private enum PageMode
		{
			Setup,
			Progress,
			Summary
		}
		private ImageButton buttonHelp;
		private System.Windows.Forms.Label label1;
		private ImageButton buttonLog;
		private ImageButton buttonLanguage;

		#endregion

		#region Construction and Destruction

		/// <summary>
		/// DockPanels must follow InitializeComponent, because the page panels are created there.
		/// ReaderOptions must exist before showReaderOptionsOnStartPage reads it. The reader itself
		/// is only created later, in MainForm_Load.
		/// </summary>
		public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			DockPanels();
			logHandler = new LogHandler();
			bIsLicensed = true;
			bClosing = false;
			progressMap = new Dictionary<int, CopyStatusEventArgs>();
			readerOptions = new ReaderOptions();

			showReaderOptionsOnStartPage();
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Requests the abort and disables the button so the request cannot be sent twice; ResetUI
		/// re-enables it for the next job.
		/// </summary>
		private void buttonAbort_Click(object sender, System.EventArgs e)
		{
			discReader.Abort();

			panelProgress.buttonAbort.Enabled = false;
		}

		/// <summary>
		/// Clears inputs, summary lines and the progress map before going back to setup, so a new
		/// job starts from an empty state.
		/// </summary>
		private void buttonBack_Click(object sender, System.EventArgs e)
		{
			ResetUI();
			SetPageVisible(PageMode.Setup);
		}

		/// <summary>
		/// Copies the current options into the dialog and reads them back only on OK, saving them
		/// at once. The start page text is refreshed in either case.
		/// </summary>
		private void buttonOptions_Click(object sender, System.EventArgs e)
		{
			OptionsDialog optionsDialog = new OptionsDialog();
			optionsDialog.CopyMode = readerOptions.CopyMode;
			optionsDialog.TargetSubDirNameSpec = readerOptions.TargetSubDirNameSpec;
			optionsDialog.MaxCopyTimePerDisc = readerOptions.MaxCopyTimePerDisc;
			optionsDialog.IgnoreTimeoutIfDiscOk = readerOptions.IgnoreTimeoutIfDiscOk;

			if(optionsDialog.ShowDialog() == DialogResult.OK)
			{
				readerOptions.CopyMode = optionsDialog.CopyMode;
				readerOptions.TargetSubDirNameSpec = optionsDialog.TargetSubDirNameSpec;
				readerOptions.MaxCopyTimePerDisc = optionsDialog.MaxCopyTimePerDisc;
				readerOptions.IgnoreTimeoutIfDiscOk = optionsDialog.IgnoreTimeoutIfDiscOk;
				readerOptions.storeReaderOptions();
			}

			showReaderOptionsOnStartPage();
		}

		private void showReaderOptionsOnStartPage()
		{
			panelSetup.textCopyMode.Text = readerOptions.CopyModeText;
			panelSetup.textTargetSubDirectoryNameSpec.Text = readerOptions.TargetSubDirNameSpec;
			panelSetup.textTimeLimit.Text = readerOptions.TimeLimitText;
		}

		/// <summary>
		/// Seeds the folder dialog from the destination box, or from the last used destination when
		/// the box is empty. If both are empty, the dialog keeps its own default.
		/// </summary>
		private void buttonBrowse_Click(object sender, System.EventArgs e)
		{
			string selectedPath = panelSetup.textBoxDestination.Text;
			if(string.IsNullOrEmpty(selectedPath))
			{
				selectedPath = Settings.Default.LastDestination;
			}

			if(!string.IsNullOrEmpty(selectedPath))
			{
				folderBrowserDialog1.SelectedPath = selectedPath;
			}

			if(folderBrowserDialog1.ShowDialog() == DialogResult.OK)
			{
				panelSetup.textBoxDestination.Text = folderBrowserDialog1.SelectedPath;
			}
		}

		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void buttonModifySource_Click(object sender, System.EventArgs e)
		{
			// The license flag is decided once in MainForm_Load; without a license the device
			// dialog is never opened.
			if(bIsLicensed)
			{
				// An empty device list shows a warning and writes a log entry instead of opening
				// an empty selection dialog.
				if(discReader.Devices.Length == 0)
				{
					// Skip display of device selection dialog and show hint that no device is available
					CustomMessageBox.DisplayModal(this, Resources.WarningNoDeviceTitle, Resources.WarningNoDeviceMessage);
					logHandler.WriteLogEntryById(LogHandler.LogType.Warning, LogHandler.LogLevel.Error, "LogNoDevice");
				}
				else
				{
					DeviceSelectionDialog deviceSelectionDialog = new DeviceSelectionDialog();
					deviceSelectionDialog.SetDeviceList(discReader.Devices);

					deviceSelectionDialog.CurrentDevice = discReader.CurrentDevice;
					deviceSelectionDialog.CurrentBin = discReader.CurrentBin;
					// The reject-bin choice is stored per device name, so it is reloaded for the
					// current device each time the dialog opens.
					deviceSelectionDialog.MoveDubiousDiscsToRejectBin = getTargetForDubiousDiscsFromRegistry();

					if(deviceSelectionDialog.ShowDialog() == DialogResult.OK)
					{
						// save in DLL
						discReader.CurrentDevice = deviceSelectionDialog.CurrentDevice;
						discReader.CurrentBin = deviceSelectionDialog.CurrentBin;
						// CurrentDevice is assigned before the registry write below, so the flag
						// is saved under the newly selected device's name.
						discReader.MoveDubiousDiscsToRejectBin = deviceSelectionDialog.MoveDubiousDiscsToRejectBin;

						// save in the registry
						setTargetForDubiousDiscsToRegistry(deviceSelectionDialog.MoveDubiousDiscsToRejectBin);

						UpdateDeviceText();
					}
				}
			}
			else
			{
				CustomMessageBox.DisplayModal(this, Resources.WarningNoLicenseTitle, Resources.WarningNoLicenseMessage);
			}
		}

		/// <summary>
		/// Reads the per-device registry flag. Any nonzero value gives true, and with no current
		/// device the result is false.
		/// </summary>
		private bool getTargetForDubiousDiscsFromRegistry()
		{
			int res = 0;
			if(discReader.CurrentDevice != null)
			{
				res = (int)RegistrySettings.GetValue(discReader.CurrentDevice.Name, "RejectBinSelection", 0);
			}
			return res == 0 ? false : true;
		}

		/// <summary>
		/// Stores 1 or 0 under the current device's name; nothing is written when no device is
		/// selected.
		/// </summary>
		private void setTargetForDubiousDiscsToRegistry(bool toRejectBin)
		{
			if(discReader.CurrentDevice != null)
			{
				RegistrySettings.SetValue(discReader.CurrentDevice.Name, "RejectBinSelection", toRejectBin == true ? 1 : 0);
			}
		}

		/// <summary>
		/// Pushes the saved options into the reader. In an unchecked context the cast turns -1 (no
		/// limit) into uint.MaxValue.
		/// </summary>
		private void setDiscReaderCopyOptions()
		{
			discReader.CopyMode = readerOptions.CopyMode;
			discReader.TargetSubDirNameSpec = readerOptions.TargetSubDirNameSpec;
			discReader.MaxCopyTimePerDisc = (uint)readerOptions.MaxCopyTimePerDisc;
			discReader.IgnoreTimeoutIfDiscOk = readerOptions.IgnoreTimeoutIfDiscOk;
		}

		/// <summary>
		/// Runs only when validation passes. The reader and log handler get the job parameters and
		/// the license is refreshed before the log header is written, because the header reads
		/// these values back from the reader. Copying starts last.
		/// </summary>
		private void buttonStart_Click(object sender, System.EventArgs e)
		{
			if(AreParametersValid())
			{
				discReader.TargetPath = panelSetup.textBoxDestination.Text;
				discReader.TargetSubDirNameSpec = readerOptions.TargetSubDirNameSpec;
				discReader.JobName = panelSetup.textJobName.Text;
				// AreParametersValid has already rejected a start number of 0.
				discReader.StartSequenceNumber = (uint)panelSetup.numericUpDownStartSequenceNumber.Value;

				// Remembers the destination so the browse dialog can start there next time.
				Settings.Default.LastDestination = discReader.TargetPath;
				Settings.Default.Save();

				setDiscReaderCopyOptions();

				logHandler.TargetSubDirNameSpec = readerOptions.TargetSubDirNameSpec;
				logHandler.JobName = panelSetup.textJobName.Text;
				logHandler.StartSequenceNumber = (uint)panelSetup.numericUpDownStartSequenceNumber.Value;

				discReader.UpdateLicense();

				WriteLogHeader();

				discReader.StartCopyOperation();
			}
		}

		private void buttonHelp_Click(object sender, EventArgs e)
		{
			DisplayHelp();
		}

		private void buttonLanguage_Click(object sender, EventArgs e)
		{
			DisplayLanguageDialog();
		}

		private void buttonLog_Click(object sender, EventArgs e)
		{
			DisplayLogFile();
		}

		/// <summary>
		/// The reader may raise this on a worker thread. Invoke re-enters the method on the UI
		/// thread and blocks the caller until it returns.
		/// </summary>
		private void discReader_CopyOperationCompleted(object sender, CopyFinishedEventArgs e)
		{
			if(InvokeRequired)
			{
				// Using sender might involute multi threaded access on the discReader
				CopyFinishEventHandler copyFinishEventHandlerDelegate = discReader_CopyOperationCompleted;
				Invoke(copyFinishEventHandlerDelegate, new object[] { sender, e });
			}
			else
			{
				// Pairs with the lock in FormClosing, so bClosing cannot change between this check
				// and the close.
				lock(this)
				{
					// A close was confirmed during the copy, so the form closes now that the
					// operation has completed; FormClosing cancels a close only while IsBusy is
					// true.
					if(bClosing)
					{
						System.Threading.Thread.Sleep(200);
						Close();
					}
					else
					{
						logHandler.WriteLogEntry(e.FinishMode, e.ErrorCode, discReader.Statistics);

						if(e.FinishMode == CopyFinishMode.Failed && e.ErrorCode == ErrorCode.Busy)
						{
							// The device is used by another application and cannot be used by this tool.
							// We interpret this as "no device available", so go back to the start page.
							// We let the user abort the operation because a device can change its access mode quite spontaneously.

							// Setup mode
							SetPageVisible(PageMode.Setup);
							CustomMessageBox.DisplayModal(this, "Device in use!", "The autoloader is currently used by another application.");
						}
						else
						{
							UpdateCompletionPage(e.FinishMode);

							// Summary mode
							SetPageVisible(PageMode.Summary);
						}
					}

					// The log handler is cleaned up after every completion, on the closing path as
					// well.
					logHandler.Cleanup();
				}
			}
		}
		
		/// <summary>
		/// Marshals to the UI thread, switches to the progress page on the first status of a job,
		/// logs the status and refreshes the progress display.
		/// </summary>
		private void discReader_CopyStatusChanged(object sender, CopyStatusEventArgs args)
		{
			if(InvokeRequired)
			{
				// Using sender might involute multi threaded access on the discReader
				CopyStatusEventHandler copyStatusEventHandlerDelegate = discReader_CopyStatusChanged;
				Invoke(copyStatusEventHandlerDelegate, new object[] { sender, args });
			}
			else
			{
				if(!panelProgress.Visible)
				{
					SetPageVisible(PageMode.Progress);
				}

				logHandler.WriteLogEntry(args);

				UpdateProgress(args);
			}
		}

		private void discReader_StatusChanged(object sender, StatusEventArgs args)
		{
			// Note that this one can happen on a background thread
			// be careful if you decide to use control properties
			logHandler.WriteLogEntry(0, args);
		}

		private void discReader_DiscStatusChanged(object sender, uint mediaNumber, StatusEventArgs args)
		{
			// Note that this one can happen on a background thread
			// be careful if you decide to use control properties
			logHandler.WriteLogEntry(mediaNumber, args);
		}

		/// <summary>
		/// While a copy is busy, every close attempt is cancelled. The first attempt asks for
		/// confirmation, and on Yes it aborts and sets bClosing. Later attempts only show an
		/// "aborting" notice. The completion handler performs the actual close.
		/// </summary>
		private void MainForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			lock(this)
			{
				if(discReader != null && discReader.IsBusy)
				{
					if(bClosing)
					{
						CustomMessageBox.DisplayModal(this, Resources.WarningAbortingTitle, Resources.WarningAbortingMessage);
					}
					else
					{
						DialogResult result = MessageBox.Show(
							Resources.QuestionAbortAndExit,
							Application.ProductName,
							MessageBoxButtons.YesNo,
							MessageBoxIcon.Warning);
						if(result == DialogResult.Yes)
						{
							discReader.Abort();
							bClosing = true;
						}
					}
					e.Cancel = true;
				}
			}
		}
		
		/// <summary>
		/// The finally block restores the normal cursor on every exit path, including the early
		/// returns when the reader module cannot be loaded.
		/// </summary>
		private void MainForm_Load(object sender, System.EventArgs e)
		{
			Cursor = Cursors.AppStarting;

			try
			{
				// Blanks the progress page before any status arrives. UpdateDeviceText here shows
				// the no-device text, since discReader is still null.
				UpdateProgress(null);

				// Setup mode
				SetPageVisible(PageMode.Setup);

				UpdateDeviceText();

				try
				{
					// Any exception while creating the reader is treated as a missing module, and
					// the form is closed.
					discReader = DiscReaderFactory.GetDiscReader();
				}
				catch(Exception)
				{
					MessageBox.Show(
						this,
						Resources.ErrorModuleMissing,
						Application.ProductName,
						MessageBoxButtons.OK,
						MessageBoxIcon.Hand);

					Close();
					return;
				}

				try
				{
					// A ReaderException here is only logged and startup continues; a missing
					// native library closes the form.
					discReader.InitializeEventHandling();
				}
				catch(ReaderException ex)
				{
					logHandler.WriteLogEntryById(LogHandler.LogType.Error, LogHandler.LogLevel.Error, "LogRegisterEventsFailed", logHandler.MapErrorCodeToLogMessage(ex.ErrorCode));
				}
				catch(DllNotFoundException)
				{
					MessageBox.Show(
						this,
						Resources.ErrorModuleMissing,
						Application.ProductName,
						MessageBoxButtons.OK,
						MessageBoxIcon.Hand);

					Close();
					return;
				}

				// The options are pushed and the events subscribed before the devices are
				// initialized.
				setDiscReaderCopyOptions();

				discReader.CopyStatusChanged += discReader_CopyStatusChanged;
				discReader.CopyOperationCompleted += discReader_CopyOperationCompleted;
				discReader.StatusChanged += discReader_StatusChanged;
				discReader.DiscStatusChanged += discReader_DiscStatusChanged;

				try
				{
					// A license error code from device initialization clears bIsLicensed; other
					// errors are only logged. When this call throws, the reject-bin flag is not
					// loaded.
					discReader.InitializeDevices();
					discReader.MoveDubiousDiscsToRejectBin = getTargetForDubiousDiscsFromRegistry();
				}
				catch(ReaderException ex)
				{
					logHandler.WriteLogEntryById(LogHandler.LogType.Error, LogHandler.LogLevel.Error, "LogInitDeviceListFailed", logHandler.MapErrorCodeToLogMessage(ex.ErrorCode));
					bIsLicensed = IsLicenseValid(ex.ErrorCode);
				}

				// Shows the device and bin picked by initialization, or the no-device text.
				UpdateDeviceText();
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Each call appends one white, auto-sized line to the summary's flow panel; ResetUI clears
		/// these lines.
		/// </summary>
		private void AddLabelToStatistics(string text)
		{
			System.Windows.Forms.Label labelMessage = new System.Windows.Forms.Label();

			labelMessage.Text = text;
			labelMessage.Margin = new Padding(18, 0, 3, 5);
			labelMessage.ForeColor = System.Drawing.Color.White;
			labelMessage.AutoSize = true;

			panelReport.flowLayoutPanelStatistics.Controls.Add(labelMessage);
		}

		/// <summary>
		/// Checks device and bin first, then destination, then start number, and stops at the first
		/// failure so only one balloon appears. With both the device and the destination missing,
		/// only the device tip is shown.
		/// </summary>
		private bool AreParametersValid()
		{
			bool bAreParametersValid = true;

			if(discReader.CurrentDevice == null || discReader.CurrentBin == null)
			{
				panelSetup.labelSourceDevice.Focus();
				ShowToolTip(Resources.ToolTipSourceDeviceMissingTitle, Resources.ToolTipSourceDeviceMissingMessage, panelSetup.labelSourceDevice, 4000);

				panelSetup.buttonModifySource.Focus();
				bAreParametersValid = false;
			}

			if(bAreParametersValid && panelSetup.textBoxDestination.TextLength == 0)
			{
				ShowToolTip(Resources.ToolTipTargetPathMissingTitle, Resources.ToolTipTargetPathMissingMessage, panelSetup.textBoxDestination);

				panelSetup.textBoxDestination.Focus();
				bAreParametersValid = false;
			}

			if(bAreParametersValid && panelSetup.numericUpDownStartSequenceNumber.Value == 0)
			{
				ShowToolTip(Resources.ToolTipStartSequenceNumberMissingTitle, Resources.ToolTipStartSequenceNumberMissingMessage, panelSetup.numericUpDownStartSequenceNumber);

				panelSetup.numericUpDownStartSequenceNumber.Focus();
				bAreParametersValid = false;
			}

			return bAreParametersValid;
		}

		/// <summary>
		/// The help path is recomputed from the current culture before every display.
		/// </summary>
		private void DisplayHelp()
		{
			SetLanguageDependendOnlineHelpName();
			Help.ShowHelp(this, helpProvider1.HelpNamespace, HelpNavigator.TableOfContents);
		}

		/// <summary>
		/// Only writes the chosen language to the registry; nothing here reapplies it to the open
		/// form.
		/// </summary>
		private void DisplayLanguageDialog()
		{
			LanguageSelectionDialog languageSelectionDialog = new LanguageSelectionDialog();

			// Set selection value
			languageSelectionDialog.SelectedLanguage = LanguageManagement.GetLanguageFromRegistry();

			if(languageSelectionDialog.ShowDialog() == DialogResult.OK)
			{
				// Write to registry
				LanguageManagement.WriteLanguageToRegistry(languageSelectionDialog.SelectedLanguage);
			}
		}

		/// <summary>
		/// Looks for the viewer in a LogViewer folder under the parent of the startup directory.
		/// Nothing happens if the log directory or file is missing, and a failed start shows an
		/// error box.
		/// </summary>
		private void DisplayLogFile()
		{
			string logViewerExe = Directory.GetParent(Application.StartupPath).FullName;
			logViewerExe = Path.Combine(logViewerExe, "LogViewer");
			logViewerExe = Path.Combine(logViewerExe, "LogViewer.exe");
			if(Directory.Exists(Path.GetDirectoryName(logHandler.LogPath)))
			{
				if(File.Exists(logHandler.LogPath))
				{
					Process p = new Process();
					p.StartInfo.FileName = logViewerExe;
					// Quotes the path so a path with spaces reaches the viewer as a single
					// argument.
					p.StartInfo.Arguments = String.Format("\"{0}\"", logHandler.LogPath);
					try
					{
						p.Start();
					}
					catch(Exception)
					{
						MessageBox.Show(Resources.ErrorLogViewerMissing, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Places the help file in a subfolder named by the language token, under the executable's
		/// directory.
		/// </summary>
		private void SetLanguageDependendOnlineHelpName()
		{
			string helpFileForLanguage = Path.Combine(GetLanguageTokenFromCurrentCulture(), "Bulk Reader.chm");
			helpFileForLanguage = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), helpFileForLanguage);
			helpProvider1.HelpNamespace = helpFileForLanguage;
		}

		/// <summary>
		/// Maps the culture name prefix to one of four tokens; any other culture, or a null
		/// culture, falls back to "en". For example, "de-CH" gives "de" and "es-ES" gives "en".
		/// </summary>
		private static string GetLanguageTokenFromCurrentCulture()
		{
			string retVal = "en";

			CultureInfo cultureInfo = Thread.CurrentThread.CurrentCulture;
			if(cultureInfo != null)
			{
				if(cultureInfo.Name.StartsWith("en"))
				{
					retVal = "en";
				}
				else if(cultureInfo.Name.StartsWith("de"))
				{
					retVal = "de";
				}
				else if(cultureInfo.Name.StartsWith("fr"))
				{
					retVal = "fr";
				}
				else if(cultureInfo.Name.StartsWith("ja"))
				{
					retVal = "ja";
				}
			}

			return retVal;
		}

		/// <summary>
		/// Sums the copied file and directory counts over the latest status of each disc; an empty
		/// map yields 0 and 0.
		/// </summary>
		private void GetStatusFromProgressMap(out int numFiles, out int numDirs)
		{
			numFiles = 0;
			numDirs = 0;

			foreach(CopyStatusEventArgs entry in progressMap.Values)
			{
				numFiles += entry.NumberOfCopiedFiles;
				numDirs += entry.NumberOfCopiedDirs;
			}
		}

		/// <summary>
		/// Make sure that all panel layering is done, or the center panel will get garbled when the
		/// shorter formatted pages are displayed.
		/// </summary>
		private void DockPanels()
		{
			panelSetup.Dock = DockStyle.Fill;
			panelProgress.Dock = DockStyle.Fill;
			panelReport.Dock = DockStyle.Fill;
		}

		/// <summary>
		/// Counts discs whose latest status is not one of the six listed end or setup states.
		/// UpdateProgress calls it only when no loading is in progress.
		/// </summary>
		private int GetNumberOfBusyDiscs()
		{
			int numberOfBusyDiscs = 0;

			foreach(CopyStatusEventArgs entry in progressMap.Values)
			{
				if(entry.CopyStatus != CopyStatus.LoadingBad &&
					entry.CopyStatus != CopyStatus.Initializing &&
					entry.CopyStatus != CopyStatus.Aborting &&
					entry.CopyStatus != CopyStatus.DiscGood &&
					entry.CopyStatus != CopyStatus.DiscBad &&
					entry.CopyStatus != CopyStatus.Error)
				{
					++numberOfBusyDiscs;
				}
			}
			return numberOfBusyDiscs;
		}

		/// <summary>
		/// Counts discs whose latest stored status is a load in progress.
		/// </summary>
		private int GetNumberOfLoadingOperations()
		{
			int numberOfLoadingOperations = 0;

			foreach(CopyStatusEventArgs entry in progressMap.Values)
			{
				if(entry.CopyStatus == CopyStatus.LoadingInProgress)
				{
					++numberOfLoadingOperations;
				}
			}

			return numberOfLoadingOperations;
		}

		/// <summary>
		/// Errors, bad results, initializing, aborting and loading states count as important.
		/// IsUpdateScheduled shows these at once and protects them for the extended timeout.
		/// </summary>
		private bool IsImportantStatus(CopyStatus copyStatus)
		{
			bool bIsImportantStatus = false;

			switch(copyStatus)
			{

				case CopyStatus.Error:
				case CopyStatus.FileBad:
				case CopyStatus.FileGoodCreationError:
				case CopyStatus.FileBadCreationError:
				case CopyStatus.DirBad:
				case CopyStatus.DiscBad:
				case CopyStatus.TrackBad:
				case CopyStatus.DirGoodCreationError:
				case CopyStatus.Initializing:
				case CopyStatus.Aborting:
				case CopyStatus.LoadingInProgress:
				case CopyStatus.LoadingNoDisc:
				case CopyStatus.LoadingBad:
					bIsImportantStatus = true;
					break;

				default:
					break;
			}

			return bIsImportantStatus;
		}

		/// <summary>
		/// Only the two license error codes count as invalid; every other code leaves the license
		/// valid.
		/// </summary>
		private static bool IsLicenseValid(ErrorCode errorCode)
		{
			bool valid = true;

			switch(errorCode)
			{
				case ErrorCode.IllLicenseKey:
				case ErrorCode.NoMoreLicenses:
					valid = false;
					break;

				default:
					break;
			}

			return valid;
		}

		/// <summary>
		/// An important status always updates the label and holds it for 2 s. A routine status
		/// updates only if nothing was shown yet or the hold has expired, and then holds it for 0.5
		/// s. Example: after an error at t=0, a good file at t=1 is suppressed, but one at t=2.1
		/// replaces it.
		/// </summary>
		private bool IsUpdateScheduled(CopyStatus copyStatus)
		{
			bool bIsUpdateScheduled = false;

			if(IsImportantStatus(copyStatus))
			{
				// IMPORTANT_STATUS
				bIsUpdateScheduled = true;

				lastUpdate = DateTime.Now;
				currentTimeout = extendedTimeout;
			}
			else if(lastUpdate.CompareTo(DateTime.MinValue) == 0 ||
				DateTime.Now.CompareTo(lastUpdate.AddSeconds(currentTimeout)) > 0)
			{
				// No update shown yet or default timeout elapsed
				bIsUpdateScheduled = true;

				lastUpdate = DateTime.Now;
				currentTimeout = defaultTimeout;
			}

			return bIsUpdateScheduled;
		}

		/// <summary>
		/// Finish modes without a case return an empty string.
		/// </summary>
		private static string MapCopyFinishModeToMessage(CopyFinishMode copyFinishMode)
		{
			string messageString = string.Empty;
			switch(copyFinishMode)
			{
				case CopyFinishMode.Cancelled:
					messageString = Resources.FinishModeCancelled;
					break;

				case CopyFinishMode.Failed:
					messageString = Resources.FinishModeFailed;
					break;

				case CopyFinishMode.FinishedWithErrors:
					messageString = Resources.FinishModeFinishedWithErrors;
					break;

				case CopyFinishMode.FinishedWithoutDiscs:
					messageString = Resources.FinishModeFinishedWithoutDiscs;
					break;

				case CopyFinishMode.Succeeded:
					messageString = Resources.FinishModeSucceeded;
					break;
			}
			return messageString;
		}

		/// <summary>
		/// Statuses without a case produce empty label text.
		/// </summary>
		private static string MapCopyStatusToMessage(CopyStatus copyStatus)
		{
			string messageString = string.Empty;

			switch(copyStatus)
			{
				case CopyStatus.Error:
					messageString = Resources.CopyStatusError;
					break;

				case CopyStatus.FileInProgress:
					messageString = Resources.CopyStatusFileInProgress;
					break;

				case CopyStatus.FileGood:
					messageString = Resources.CopyStatusFileGood;
					break;

				case CopyStatus.FileBad:
					messageString = Resources.CopyStatusFileBad;
					break;

				case CopyStatus.FileGoodCreationError:
					messageString = Resources.CopyStatusFileGoodCreationError;
					break;

				case CopyStatus.FileBadCreationError:
					messageString = Resources.CopyStatusFileBadCreationError;
					break;

				case CopyStatus.DirInProgress:
					messageString = Resources.CopyStatusDirInProgress;
					break;

				case CopyStatus.DirGood:
					messageString = Resources.CopyStatusDirGood;
					break;

				case CopyStatus.DirBad:
					messageString = Resources.CopyStatusDirBad;
					break;

				case CopyStatus.DirGoodCreationError:
					messageString = Resources.CopyStatusDirGoodCreationError;
					break;

				case CopyStatus.DiscInProgress:
					messageString = Resources.CopyStatusDiscInProgress;
					break;

				case CopyStatus.DiscGood:
					messageString = Resources.CopyStatusDiscGood;
					break;

				case CopyStatus.DiscBad:
					messageString = Resources.CopyStatusDiscBad;
					break;

				case CopyStatus.TrackInProgress:
					messageString = Resources.CopyStatusTrackInProgress;
					break;

				case CopyStatus.TrackGood:
					messageString = Resources.CopyStatusTrackGood;
					break;

				case CopyStatus.TrackBad:
					messageString = Resources.CopyStatusTrackBad;
					break;

				case CopyStatus.Initializing:
					messageString = Resources.CopyStatusInitializing;
					break;

				case CopyStatus.Aborting:
					messageString = Resources.CopyStatusAborting;
					break;

				case CopyStatus.LoadingInProgress:
					messageString = Resources.CopyStatusLoadingInProgress;
					break;

				case CopyStatus.LoadingNoDisc:
					messageString = Resources.CopyStatusLoadingNoDisc;
					break;

				case CopyStatus.LoadingBad:
					messageString = Resources.CopyStatusLoadingBad;
					break;

				default:
					break;
			}
			return messageString;
		}

		/// <summary>
		/// Restores the setup inputs to empty destination and start number 1, clears the summary
		/// lines and the progress map, re-enables abort and blanks the progress page. Clearing the
		/// map keeps counts from the previous job out of the next one.
		/// </summary>
		private void ResetUI()
		{
			panelSetup.textBoxDestination.Text = string.Empty;

			panelSetup.numericUpDownStartSequenceNumber.Value = 1;

			panelReport.flowLayoutPanelStatistics.Controls.Clear();

			progressMap.Clear();
			panelProgress.buttonAbort.Enabled = true;

			UpdateProgress(null);
		}

		/// <summary>
		/// Shows exactly one page; the back button is shown only on the summary.
		/// </summary>
		private void SetPageVisible(PageMode pageMode)
		{
			panelSetup.Visible = pageMode == PageMode.Setup;
			panelProgress.Visible = pageMode == PageMode.Progress;
			panelReport.Visible = pageMode == PageMode.Summary;
			buttonBack.Visible = pageMode == PageMode.Summary;
		}

		private void ShowToolTip(string title, string message, Control parent)
		{
			ShowToolTip(title, message, parent, 3000);
		}

		/// <summary>
		/// Creates a new balloon tooltip for each call and shows it relative to the control, at the
		/// control's Left plus 20 horizontally and -60 vertically, for the given milliseconds.
		/// </summary>
		private void ShowToolTip(string title, string message, Control parent, int duration)
		{
			ToolTip toolTip = new ToolTip();

			// try to show the tooltip on the image
			int left = parent.Left + 20;

			// configure tooltip
			toolTip.IsBalloon = true;
			toolTip.ToolTipTitle = title;
			toolTip.ToolTipIcon = ToolTipIcon.Warning;
			toolTip.UseAnimation = true;
			toolTip.UseFading = true;

			// show
			toolTip.Show(message, parent, left, -60, duration);
		}

		/// <summary>
		/// Colors the outcome: yellow for cancelled or no discs, red for failed or finished with
		/// errors, white otherwise. It then adds one line each for media, files and directories,
		/// and a tracks line only when tracks exist.
		/// </summary>
		private void UpdateCompletionPage(CopyFinishMode copyFinishMode)
		{
			panelReport.labelCompletionMessage.Text = MapCopyFinishModeToMessage(copyFinishMode);

			switch(copyFinishMode)
			{
				case CopyFinishMode.Cancelled:
				case CopyFinishMode.FinishedWithoutDiscs:
					panelReport.labelCompletionMessage.ForeColor = System.Drawing.Color.Yellow;
					break;

				case CopyFinishMode.Failed:
				case CopyFinishMode.FinishedWithErrors:
					panelReport.labelCompletionMessage.ForeColor = System.Drawing.Color.Red;
					break;

				default:
					panelReport.labelCompletionMessage.ForeColor = System.Drawing.Color.White;
					break;
			}

			IStatistics statistics = discReader.Statistics;

			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			// Number of CDs processed ("1 CD processed." or "n CDs processed.")
			if(statistics.NumberOfMedia == 1)
			{
				sb.Append(Resources.ReportMediumProcessed);
			}
			else
			{
				sb.AppendFormat(Resources.ReportMediaProcessed, statistics.NumberOfMedia);
			}
			if(statistics.NumberOfBadDiscs == 1)
			{
				sb.Append(" ");
				sb.Append(Resources.ReportMediumFailed);
			}
			else if(statistics.NumberOfBadDiscs > 1)
			{
				sb.Append(" ");
				sb.AppendFormat(Resources.ReportMediaFailed, statistics.NumberOfBadDiscs);
			}
			sb.Append(".");

			if(sb.Length > 0)
			{
				AddLabelToStatistics(sb.ToString());
			}

			// Number of Files copied
			sb = new System.Text.StringBuilder();

			if(statistics.NumberOfGoodFiles == 1)
			{
				sb.Append(Resources.ReportFileCopied);
			}
			else
			{
				sb.AppendFormat(Resources.ReportFilesCopied, statistics.NumberOfGoodFiles);
			}
			if(statistics.NumberOfBadFiles == 1)
			{
				sb.Append(" ");
				sb.Append(Resources.ReportFileFailed);
			}
			else if(statistics.NumberOfBadFiles > 1)
			{
				sb.Append(" ");
				sb.AppendFormat(Resources.ReportFilesFailed, statistics.NumberOfBadFiles);
			}
			sb.AppendFormat(".");

			if(sb.Length > 0)
			{
				AddLabelToStatistics(sb.ToString());
			}

			// Number of Directories copied
			sb = new System.Text.StringBuilder();
			if(statistics.NumberOfGoodDirs == 1)
			{
				sb.Append(Resources.ReportDirectoryCopied);
			}
			else
			{
				sb.AppendFormat(Resources.ReportDirectoriesCopied, statistics.NumberOfGoodDirs);
			}
			if(statistics.NumberOfBadDirs == 1)
			{
				sb.Append(" ");
				sb.Append(Resources.ReportDirectoryFailed);
			}
			else if(statistics.NumberOfBadDirs > 1)
			{
				sb.Append(" ");
				sb.AppendFormat(Resources.ReportDirectoriesFailed, statistics.NumberOfBadDirs);
			}
			sb.AppendFormat(".");

			if(sb.Length > 0)
			{
				AddLabelToStatistics(sb.ToString());
			}

			// Number of Tracks copied (CDDA only)
			if(statistics.TotalNumberOfTracks > 0)
			{
				sb = new System.Text.StringBuilder();

				// Both track templates get the good-track count, and the plural one also gets the
				// total; 10 tracks with 8 good formats 8 and 10.
				if(statistics.TotalNumberOfTracks == 1)
				{
					sb.AppendFormat(Resources.ReportTrackCopied, statistics.NumberOfGoodTracks);
				}
				else
				{
					sb.AppendFormat(Resources.ReportTracksCopied, statistics.NumberOfGoodTracks, statistics.TotalNumberOfTracks);
				}
				if(statistics.NumberOfBadTracks == 1)
				{
					sb.Append(" ");
					sb.Append(Resources.ReportTrackFailed);
				}
				else if(statistics.NumberOfBadTracks > 1)
				{
					sb.Append(" ");
					sb.AppendFormat(Resources.ReportTracksFailed, statistics.NumberOfBadTracks);
				}
				sb.AppendFormat(".");

				if(sb.Length > 0)
				{
					AddLabelToStatistics(sb.ToString());
				}
			}
		}

		/// <summary>
		/// Shows the no-device text when the reader or its current device is missing. The bin label
		/// stays empty until a bin is selected.
		/// </summary>
		private void UpdateDeviceText()
		{
			if(discReader == null || discReader.CurrentDevice == null)
			{
				panelSetup.labelSourceDevice.Text = Resources.LabelNoDevice;
				panelSetup.labelSourceBin.Text = string.Empty;
			}
			else
			{
				panelSetup.labelSourceDevice.Text = DecoratedDeviceName.Name(discReader.CurrentDevice);

				if(discReader.CurrentBin == null)
				{
					panelSetup.labelSourceBin.Text = string.Empty;
				}
				else
				{
					panelSetup.labelSourceBin.Text = discReader.CurrentBin.Name;
				}
			}
		}

		/// <summary>
		/// A null argument blanks the page. Otherwise the event goes into the map first, so every
		/// count below already includes it.
		/// </summary>
		private void UpdateProgress(CopyStatusEventArgs args)
		{
			if(args == null)
			{
				panelProgress.labelStatus.Text = string.Empty;
				panelProgress.panelProgressInfo.Visible = false;
			}
			else
			{
				UpdateProgressMap(args);

				// Update totals from map
				int countFiles;
				int countDirs;
				GetStatusFromProgressMap(out countFiles, out countDirs);

				// The progress info panel appears once the event carries a source path or any file
				// or directory has been copied.
				bool isDiscAdvancing = !string.IsNullOrEmpty(args.SourcePath) || countFiles > 0 || countDirs > 0;

				int numberOfLoadingOperations = GetNumberOfLoadingOperations();

				// Build files/dir/status strings
				string filesMessageText;
				if(countFiles == 1)
				{
					filesMessageText = Resources.ReportFileCopied;
					filesMessageText += ".";
				}
				else
				{
					filesMessageText = string.Format(Resources.ReportFilesCopied, countFiles);
					filesMessageText += ".";
				}

				string dirsMessageText;
				if(countDirs == 1)
				{
					dirsMessageText = Resources.ReportDirectoryCopied;
					dirsMessageText += ".";
				}
				else
				{
					dirsMessageText = string.Format(Resources.ReportDirectoriesCopied, countDirs);
					dirsMessageText += ".";
				}

				string messageString;
				// Loading messages take priority over copy messages; two discs loading shows the
				// plural loading text whatever the current status is.
				if(numberOfLoadingOperations == 0)
				{
					int numberOfBusyDiscs = GetNumberOfBusyDiscs();

					switch(args.CopyStatus)
					{
						case CopyStatus.Initializing:
							messageString = Resources.CopyStatusInitializing;
							break;

						case CopyStatus.Aborting:
							messageString = Resources.CopyStatusAborting;
							break;

						default:
							// With no busy disc, the previous status text is kept rather than
							// blanked.
							if(numberOfBusyDiscs == 0)
							{
								messageString = panelProgress.labelStatus.Text;
							}
							else if(numberOfBusyDiscs == 1)
							{
								messageString = Resources.ReportCopyDisc;
							}
							else
							{
								messageString = string.Format(Resources.ReportCopyDiscs, numberOfBusyDiscs);
							}
							break;
					}
				}
				else if(numberOfLoadingOperations == 1)
				{
					messageString = Resources.ReportLoadingDisc;
				}
				else
				{
					messageString = string.Format(Resources.ReportLoadingDiscs, numberOfLoadingOperations);
				}

				panelProgress.labelStatus.Text = messageString;

				panelProgress.labelFilesCopied.Text = filesMessageText;
				panelProgress.labelDirsCopied.Text = dirsMessageText;

				// Set information for particular disc
				if(IsUpdateScheduled(args.CopyStatus))
				{
					// The per-disc label is throttled by IsUpdateScheduled, while the totals above
					// change on every event.
					panelProgress.labelSource.Text = MapCopyStatusToMessage(args.CopyStatus);
				}

				// File and directory counts apply only to Data mode and are hidden in the other
				// modes.
				panelProgress.labelFilesCopied.Visible = args.CopyMode == CopyMode.Data;
				panelProgress.labelDirsCopied.Visible = args.CopyMode == CopyMode.Data;

				panelProgress.panelProgressInfo.Visible = isDiscAdvancing;
			}
		}

		/// <summary>
		/// Keeps only the latest status per disc number. A no-disc status removes that disc's
		/// entry, and Initializing events are never stored, so they neither add nor overwrite an
		/// entry.
		/// </summary>
		private void UpdateProgressMap(CopyStatusEventArgs args)
		{
			if(args != null)
			{
				if(args.CopyStatus == CopyStatus.LoadingNoDisc)
				{
					if(progressMap.ContainsKey(args.DiscNumber))
					{
						progressMap.Remove(args.DiscNumber);
					}
				}
				else if(args.CopyStatus != CopyStatus.Initializing)
				{
					progressMap[args.DiscNumber] = args;
				}
			}
		}

		/// <summary>
		/// The Conditional attribute drops calls to this method from builds without DEBUG. It logs
		/// every map entry between two marker lines.
		/// </summary>
		[Conditional("DEBUG")]
		private void DumpMap()
		{
			logHandler.WriteLogEntryById(LogHandler.LogType.Info, LogHandler.LogLevel.Error, "MSGID_STRING", "* **** ProgressMapDump ****");
			foreach(KeyValuePair<int, CopyStatusEventArgs> entry in progressMap)
			{
				logHandler.WriteLogEntryById(LogHandler.LogType.Info, LogHandler.LogLevel.Error, "MSGID_STRING", new object[] { string.Format("* Disc Number: {0}; Copy Status: {1}; Error Code: {2}; Dirs: {3}; Files: {4}", entry.Value.DiscNumber, entry.Value.CopyStatus, entry.Value.ErrorCode, entry.Value.NumberOfCopiedDirs, entry.Value.NumberOfCopiedFiles) });
			}
			logHandler.WriteLogEntryById(LogHandler.LogType.Info, LogHandler.LogLevel.Error, "MSGID_STRING", "* **** END ProgressMapDump ****");
		}

		/// <summary>
		/// Reads the device and bin names, so it depends on AreParametersValid having confirmed
		/// both are set. It ends with an empty line entry.
		/// </summary>
		private void WriteLogHeader()
		{
			logHandler.WriteLogEntryById(LogHandler.LogType.Info, LogHandler.LogLevel.Normal, "LogCopyParam");
			logHandler.WriteLogEntryById(LogHandler.LogType.Info, LogHandler.LogLevel.Normal, discReader.IsDiscReaderLicensed ? "LogLicenseInfoDiscReader" : "LogLicenseInfoNoDiscReader");
			logHandler.WriteLogEntryById(LogHandler.LogType.Info, LogHandler.LogLevel.Normal, "LogTargetSubDirNameSpec", readerOptions.TargetSubDirNameSpec);
			logHandler.WriteLogEntryById(LogHandler.LogType.Info, LogHandler.LogLevel.Normal, "LogJobName", discReader.JobName);
			logHandler.WriteLogEntryById(LogHandler.LogType.Info, LogHandler.LogLevel.Normal, "LogStartSequenceNumber", discReader.StartSequenceNumber);
			logHandler.WriteLogEntryById(LogHandler.LogType.Info, LogHandler.LogLevel.Normal, "LogCopyParamSource", discReader.CurrentDevice.Name, discReader.CurrentBin.Name);
			logHandler.WriteLogEntryById(LogHandler.LogType.Info, LogHandler.LogLevel.Normal, "LogCopyParamMode", readerOptions.CopyModeText);
			logHandler.WriteLogEntryById(LogHandler.LogType.Info, LogHandler.LogLevel.Normal, "LogCopyParamTimeLimit", readerOptions.TimeLimitText);
			logHandler.WriteLogEntryById(LogHandler.LogType.Info, LogHandler.LogLevel.Normal, "LogCopyParamTarget", discReader.TargetPath);
			logHandler.WriteLogEntryById(LogHandler.LogType.Info, LogHandler.LogLevel.Normal, "MSGID_STRING", string.Empty);
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer container, which owns toolTip1, before the base form's own
			// disposal.
			if(disposing && components != null)
			{
				components.Dispose();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.panelBottom = new System.Windows.Forms.Panel();
			this.buttonBack = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.panelTitle = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.panel1 = new System.Windows.Forms.Panel();
			this.helpProvider1 = new System.Windows.Forms.HelpProvider();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.panelReport = new DiscReader.SummaryPage();
			this.panelProgress = new DiscReader.ProgressPage();
			this.panelSetup = new DiscReader.StartPage();
			this.backgroundPanel1 = new PoINT.Controls.BackgroundPanel();
			this.buttonLanguage = new PoINT.Controls.ImageButton();
			this.buttonLog = new PoINT.Controls.ImageButton();
			this.buttonHelp = new PoINT.Controls.ImageButton();
			this.panelBottom.SuspendLayout();
			this.panelTitle.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelBottom
			// 
			resources.ApplyResources(this.panelBottom, "panelBottom");
			this.panelBottom.Controls.Add(this.buttonLanguage);
			this.panelBottom.Controls.Add(this.buttonLog);
			this.panelBottom.Controls.Add(this.buttonHelp);
			this.panelBottom.Controls.Add(this.buttonBack);
			this.panelBottom.Controls.Add(this.buttonClose);
			this.panelBottom.Cursor = System.Windows.Forms.Cursors.Default;
			this.panelBottom.Name = "panelBottom";
			this.helpProvider1.SetShowHelp(this.panelBottom, ((bool)(resources.GetObject("panelBottom.ShowHelp"))));
			// 
			// buttonBack
			// 
			resources.ApplyResources(this.buttonBack, "buttonBack");
			this.buttonBack.BackColor = System.Drawing.SystemColors.Control;
			this.buttonBack.Name = "buttonBack";
			this.helpProvider1.SetShowHelp(this.buttonBack, ((bool)(resources.GetObject("buttonBack.ShowHelp"))));
			this.buttonBack.UseVisualStyleBackColor = false;
			this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
			// 
			// buttonClose
			// 
			resources.ApplyResources(this.buttonClose, "buttonClose");
			this.buttonClose.BackColor = System.Drawing.SystemColors.Control;
			this.buttonClose.Name = "buttonClose";
			this.helpProvider1.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
			this.buttonClose.UseVisualStyleBackColor = false;
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// panelTitle
			// 
			this.panelTitle.BackColor = System.Drawing.Color.Transparent;
			this.panelTitle.BackgroundImage = global::DiscReader.Properties.Resources.header;
			this.panelTitle.Controls.Add(this.label1);
			resources.ApplyResources(this.panelTitle, "panelTitle");
			this.panelTitle.Name = "panelTitle";
			this.helpProvider1.SetShowHelp(this.panelTitle, ((bool)(resources.GetObject("panelTitle.ShowHelp"))));
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Image = global::DiscReader.Properties.Resources.Title;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			this.helpProvider1.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
			// 
			// folderBrowserDialog1
			// 
			resources.ApplyResources(this.folderBrowserDialog1, "folderBrowserDialog1");
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Controls.Add(this.panelReport);
			this.panel1.Controls.Add(this.panelProgress);
			this.panel1.Controls.Add(this.panelSetup);
			this.panel1.Name = "panel1";
			this.helpProvider1.SetShowHelp(this.panel1, ((bool)(resources.GetObject("panel1.ShowHelp"))));
			// 
			// helpProvider1
			// 
			resources.ApplyResources(this.helpProvider1, "helpProvider1");
			// 
			// panelReport
			// 
			this.panelReport.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(84)))), ((int)(((byte)(84)))), ((int)(((byte)(84)))));
			resources.ApplyResources(this.panelReport, "panelReport");
			this.panelReport.Name = "panelReport";
			this.helpProvider1.SetShowHelp(this.panelReport, ((bool)(resources.GetObject("panelReport.ShowHelp"))));
			// 
			// panelProgress
			// 
			this.panelProgress.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(84)))), ((int)(((byte)(84)))), ((int)(((byte)(84)))));
			resources.ApplyResources(this.panelProgress, "panelProgress");
			this.panelProgress.Name = "panelProgress";
			this.helpProvider1.SetShowHelp(this.panelProgress, ((bool)(resources.GetObject("panelProgress.ShowHelp"))));
			this.panelProgress.AbortClicked += new System.EventHandler(this.buttonAbort_Click);
			// 
			// panelSetup
			// 
			this.panelSetup.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(84)))), ((int)(((byte)(84)))), ((int)(((byte)(84)))));
			resources.ApplyResources(this.panelSetup, "panelSetup");
			this.panelSetup.Name = "panelSetup";
			this.helpProvider1.SetShowHelp(this.panelSetup, ((bool)(resources.GetObject("panelSetup.ShowHelp"))));
			this.panelSetup.OptionsClick += new System.EventHandler(this.buttonOptions_Click);
			this.panelSetup.BrowseClick += new System.EventHandler(this.buttonBrowse_Click);
			this.panelSetup.StartClick += new System.EventHandler(this.buttonStart_Click);
			this.panelSetup.ModifySourceClick += new System.EventHandler(this.buttonModifySource_Click);
			// 
			// backgroundPanel1
			// 
			resources.ApplyResources(this.backgroundPanel1, "backgroundPanel1");
			this.backgroundPanel1.Name = "backgroundPanel1";
			this.helpProvider1.SetShowHelp(this.backgroundPanel1, ((bool)(resources.GetObject("backgroundPanel1.ShowHelp"))));
			this.backgroundPanel1.TabStop = false;
			// 
			// buttonLanguage
			// 
			this.buttonLanguage.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonLanguage.DefaultImage = global::DiscReader.Properties.Resources.Language;
			this.buttonLanguage.DisabledImage = null;
			this.buttonLanguage.FlatAppearance.BorderSize = 0;
			this.buttonLanguage.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.buttonLanguage.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.buttonLanguage, "buttonLanguage");
			this.buttonLanguage.HoverImage = global::DiscReader.Properties.Resources.Language_Hover;
			this.buttonLanguage.Image = global::DiscReader.Properties.Resources.Language;
			this.buttonLanguage.Name = "buttonLanguage";
			this.buttonLanguage.PressedImage = global::DiscReader.Properties.Resources.Language_Pressed;
			this.helpProvider1.SetShowHelp(this.buttonLanguage, ((bool)(resources.GetObject("buttonLanguage.ShowHelp"))));
			this.toolTip1.SetToolTip(this.buttonLanguage, resources.GetString("buttonLanguage.ToolTip"));
			this.buttonLanguage.UseVisualStyleBackColor = true;
			this.buttonLanguage.Click += new System.EventHandler(this.buttonLanguage_Click);
			// 
			// buttonLog
			// 
			this.buttonLog.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonLog.DefaultImage = global::DiscReader.Properties.Resources.Report;
			this.buttonLog.DisabledImage = null;
			this.buttonLog.FlatAppearance.BorderSize = 0;
			this.buttonLog.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.buttonLog.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.buttonLog, "buttonLog");
			this.buttonLog.HoverImage = global::DiscReader.Properties.Resources.Report_Hover;
			this.buttonLog.Image = global::DiscReader.Properties.Resources.Report;
			this.buttonLog.Name = "buttonLog";
			this.buttonLog.PressedImage = global::DiscReader.Properties.Resources.Report_Pressed;
			this.helpProvider1.SetShowHelp(this.buttonLog, ((bool)(resources.GetObject("buttonLog.ShowHelp"))));
			this.toolTip1.SetToolTip(this.buttonLog, resources.GetString("buttonLog.ToolTip"));
			this.buttonLog.UseVisualStyleBackColor = true;
			this.buttonLog.Click += new System.EventHandler(this.buttonLog_Click);
			// 
			// buttonHelp
			// 
			this.buttonHelp.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonHelp.DefaultImage = global::DiscReader.Properties.Resources.Help1;
			this.buttonHelp.DisabledImage = null;
			this.buttonHelp.FlatAppearance.BorderSize = 0;
			this.buttonHelp.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.buttonHelp.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.HoverImage = global::DiscReader.Properties.Resources.Help_Hover;
			this.buttonHelp.Image = global::DiscReader.Properties.Resources.Help1;
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.PressedImage = global::DiscReader.Properties.Resources.Help_Pressed;
			this.helpProvider1.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
			this.toolTip1.SetToolTip(this.buttonHelp, resources.GetString("buttonHelp.ToolTip"));
			this.buttonHelp.UseVisualStyleBackColor = true;
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// MainForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.backgroundPanel1);
			this.Controls.Add(this.panelBottom);
			this.Controls.Add(this.panelTitle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.helpProvider1.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.MaximizeBox = false;
			this.Name = "MainForm";
			this.helpProvider1.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
			this.panelBottom.ResumeLayout(false);
			this.panelTitle.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
