/*
 * Starts a single-instance Windows Forms application. Main enables visual styles and exits with an
 * error report if another process of the same name runs in the same session. Otherwise it
 * refreshes the edition, applies a culture from the registry, deletes leftover temp files, writes
 * a user registry key and runs MainForm. After the form closes, the communication client singleton
 * is disposed, and cleanup runs again, even after a caught exception. NumberFormat and
 * CurrentCulture read the culture that SetCulture stores, and CommonAppSettings loads its
 * configuration lazily.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;

using Publisher.Tools;
using Publisher.Common;

using PoINT.Tools;
using PoINT.Tools.Logging;
using PoINT.DORRODOR;
using PoINT.DORRODOR.Net;
using PoINT.DORRODOR.Tools;
using System.Diagnostics;
using OemInfo = PoINT.DORRODOR.Tools.OemInfo;

namespace Publisher
{
	public sealed class Program
	{
        #region Constants

        public const string LOGVIEWER_NAME = "LogViewer.exe";
        public const string LABELEDIT_NAME = "LabelEditor.exe";

        #endregion

        #region Members

        /// <summary>
        /// Set only by SetCulture, and only when the registry yields a culture; while null,
        /// NumberFormat and CurrentCulture fall back to the calling thread's culture.
        /// </summary>
        private static CultureInfo _currentCulture = null;

		/// <summary>
		/// Holds the common app settings.
		/// </summary>
		private static Config _commonAppSettings = null;


		#endregion
				
		#region Construction / Destruction

		/// <summary>
		/// The class has only static members, and the private constructor keeps outside code from
		/// creating instances.
		/// </summary>
		private Program()
		{
		}
		#endregion

        #region Properties

        /// <summary>
        /// Loads ClientSettings.xml from the config directory on first access and caches the
        /// result. If loading fails, a warning is logged and null is returned; because the field
        /// stays null, every later access tries to load the file again.
        /// </summary>
        public static Config CommonAppSettings
        {
            get
            {
                if (_commonAppSettings == null)
                {
                    // Load the common app configuration...
                    try
                    {
                        string path = StaticTools.GetConfigPath(true);
                        string filename = Path.Combine(path, "ClientSettings.xml");
                        using (TextReader reader = new StreamReader(filename))
                        {
                            XmlSerializer deserializer = new XmlSerializer(typeof(Config));
                            _commonAppSettings = (Config)deserializer.Deserialize(reader);
                        }
                    }
                    catch (Exception ex)
                    {
                        string strMessage = string.Empty;
                        // XmlSerializer usually wraps the real cause of a deserialization error in
                        // an InvalidOperationException, so the inner message is preferred when
                        // present.
                        if (ex.InnerException != null)
                        {
                            strMessage = ex.InnerException.Message;
                        }
                        else
                        {
                            strMessage = ex.Message;
                        }
                        Reporting.WriteDebugLogMessage(LogType.Warning,
                            string.Format("Failed to load the global application settings. {0}", strMessage));
                    }
                }

                return _commonAppSettings;
            }
        }


        /// <summary>
        /// Gets the product's name (differs depending on the oem edition).
        /// </summary>
        public static string ProductName
        {
            get
            {
                string name = null;

                // Only the Pelbevan edition gets a name suffix. Every other value, including
                // unknown ones, uses the plain application product name.
                switch (OemInfo.OEMVersion)
                {
                    case OEMType.Pelbevan:
                        name = string.Format("{0} - PELBEVAN Edition", Application.ProductName);
                        break;

                    case OEMType.PoINT:
                    case OEMType.Torlafen:
                    case OEMType.Siemens:
                    default:
                        name = Application.ProductName;
                        break;
                }
                return name;
            }
        }

        /// <summary>
        /// The fallback is evaluated on each call, so before SetCulture succeeds it reflects
        /// whichever thread asks.
        /// </summary>
        public static IFormatProvider NumberFormat
        {
            get
            {
                if (Program._currentCulture == null)
                {
                    return Thread.CurrentThread.CurrentCulture.NumberFormat;
                }
                else
                {
                    return _currentCulture.NumberFormat;
                }
            }
        }

        public static CultureInfo CurrentCulture
        {
            get
            {
                if (Program._currentCulture == null)
                {
                    return Thread.CurrentThread.CurrentCulture;
                }
                else
                {
                    return _currentCulture;
                }
            }
        }

        #endregion

        #region Windows Version Information

        /// <summary>
        /// Maps Environment.OSVersion to a name for the 9x family and NT versions 4.0 through 6.1;
        /// any other combination falls back to "Major.Minor". For example, NT 6.1 build 7601 with
        /// "Service Pack 1" gives "Windows 7 (Build 7601, Service Pack 1)", and NT 10.0 build 19045
        /// without a service pack gives "10.0 (Build 19045)".
        /// </summary>
        public static string GetVersionString()
        {
            OperatingSystem osInfo = Environment.OSVersion;

            StringBuilder sbOSName = new StringBuilder();
            if (osInfo.Platform == PlatformID.Win32Windows)
            {
                // On the 9x platform, minor version 0 matches neither check and ends up in the
                // numeric fallback.
                if (osInfo.Version.Minor == 10)  sbOSName.Append("Windows 98");
                if (osInfo.Version.Minor == 90)  sbOSName.Append("Windows Me");
            }
            else if (osInfo.Platform == PlatformID.Win32NT)
            {
                if (osInfo.Version.Major == 4)
                {
                    sbOSName.Append("Windows NT 4.0");
                }
                else if (osInfo.Version.Major == 5)
                {
                    switch (osInfo.Version.Minor)
                    {
                        case 0: sbOSName.Append("Windows 2000"); break;
                        case 1: sbOSName.Append("Windows XP"); break;
                        case 2: sbOSName.Append("Windows Server 2003"); break;
                    }
                }
                else if (osInfo.Version.Major == 6)
                {
                    switch (osInfo.Version.Minor)
                    {
                        case 0: sbOSName.Append("Windows Vista"); break;
                        case 1: sbOSName.Append("Windows 7"); break;
                        default: break;
                    }
                }
            }

            if (sbOSName.Length == 0)
            {
                // unknown
                sbOSName.AppendFormat("{0}.{1}", osInfo.Version.Major, osInfo.Version.Minor);
            }

            // The build number and any service pack are appended in parentheses for both named and
            // numeric results.
            sbOSName.AppendFormat(" (Build {0}", osInfo.Version.Build.ToString());
            if (!string.IsNullOrEmpty(osInfo.ServicePack))
            {
                sbOSName.AppendFormat(", {0}", osInfo.ServicePack);
            }
            sbOSName.Append(")");

            return sbOSName.ToString();
        }
        #endregion

        #region Entry Point

        /// <summary>
        /// Writes an empty-named, empty value under the product's key through the Registry helper
        /// with MainKey.LocalUsers.
        /// </summary>
        private static void CreateUserRegistryKey()
        {
            PoINT.Tools.Registry regis = new PoINT.Tools.Registry(PoINT.Tools.MainKey.LocalUsers);
            regis.WriteProfileValue("SOFTWARE\\PoINT\\PoINT Publisher", "", "");
        }

        /// <summary>
        /// Applies the registry-selected culture to the thread's formatting and UI culture and to
        /// Windows Forms, and stores it for NumberFormat and CurrentCulture. Main calls this before
        /// MainForm is created, so the form's resources and formatting use it. When the lookup
        /// returns null, nothing changes and the thread's existing culture stays in effect.
        /// </summary>
        private static void SetCulture()
        {
            CultureInfo _culture = LanguageManagement.GetCultureInfoFromRegistryLanguage();
            if (null != _culture)
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = _culture;
                System.Threading.Thread.CurrentThread.CurrentUICulture = _culture;
                System.Windows.Forms.Application.CurrentCulture = _culture;
                _currentCulture = _culture;
            }
        }

        /// <summary>
        /// Checks whether another instance of this application is running.
        /// </summary>
        /// <returns>
        /// True, if another instance of this application is running.
        /// False otherwise.
        /// </returns>
        private static bool IsInstanceRunning()
        {
            bool blnIsInstanceRunning = false;
            Process currentProcess = Process.GetCurrentProcess();

            try
            {
                // Processes are matched only by name. Another process counts as an instance only
                // if it has a different Id and the same session, so copies in other users'
                // sessions do not block startup.
                Process[] rgDORRODORProcesses = Process.GetProcessesByName(currentProcess.ProcessName);
                foreach (Process process in rgDORRODORProcesses)
                {
                    if ((currentProcess.Id != process.Id) &&
                        (currentProcess.SessionId == process.SessionId))
                    {
                        blnIsInstanceRunning = true;
                    }
                }
            }
            catch (Exception)
            {
                // If the process list cannot be read, the check reports no other instance and
                // startup continues.
                blnIsInstanceRunning = false;
            }
            return blnIsInstanceRunning;
        }

        /// <summary>
        /// Any temp files in the working directory are not removed due to program crashes.
        /// This method attempts to delete those remaining files.
        /// </summary>
        private static void PerformCleanup()
        {
            string workingDir = StaticTools.GetWorkingDir();

            // cleanup the temporary files...
            try
            {
                // Only *.tmp files directly in the working directory are deleted.
                // SafeRemoveDirectory is still called afterwards, even when the directory was
                // missing or listing it failed.
                string[] foundFilenames = Directory.GetFiles(workingDir, "*.tmp");
                foreach (string file in foundFilenames)
                {
                    // file exceptions are handled within this method
                    StaticTools.SafeRemoveFile(file);
                }
            }
            catch (DirectoryNotFoundException)
            {
                // no reason to process any further...
            }
            catch (Exception ex)
            {
                Reporting.WriteLogMessage(LogType.Error, LogLevel.Error, MessageID.ErrorCleanupFailed, ex);
            }

            // attempt to remove the main directory...
            StaticTools.SafeRemoveDirectory(workingDir);
        }

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                Application.EnableVisualStyles();

                Application.DoEvents();

                // The check comes before all other setup. A second instance therefore returns
                // without changing culture, temp files or the registry. Because return leaves Main
                // from inside the try, it also skips the final PerformCleanup.
                if (IsInstanceRunning())
                {
                    Reporting.ReportError(Properties.Resources.IDS_ERROR_INSTANCE_RUNNING);
                    return;
                }

                OemInfo.UpdateEdition();
                SetCulture();
                PerformCleanup();

                // Run the application form...
                CreateUserRegistryKey();
                try
                {
                    // Blocks until the main form closes. The finally block disposes the
                    // communication client singleton even if Run throws.
                    Application.Run(new MainForm());
                }
                finally
                {
                    // Make sure that all remaining communication to the dorroDor server and service is shut down.
                    PoINT.DORRODOR.Net.CommunicationClient.GetInstance().Dispose();
                }
            }
            catch (Exception ex)
            {
                // Otherwise the exception ends here without any message. Only when the first
                // argument is "/debug", compared case-insensitively, are the message and stack
                // trace shown.
                if ((args.Length > 0) && (0 == String.Compare(args[0], "/debug", true)))
                {
                    MessageBox.Show(string.Format("Exception in main: {0}\n\nStackTrace:\n{1}", ex.Message, ex.StackTrace));
                }
            }

            // Runs after a normal exit and after a caught exception, so temp files left by this
            // run are removed as well.
            PerformCleanup();
        }
		#endregion
	}
}
