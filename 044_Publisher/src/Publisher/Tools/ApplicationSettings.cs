/*
 * Reads and writes application settings kept in config.xml under the configuration path, through
 * one lazily created ApplicationSettings instance that wraps a PoINT.Tools.Registry.
 * ApplicationSettingsConstants supplies the section paths and keys that callers pass in. Every
 * getter starts from the caller's default and returns it unchanged if the read throws, logging the
 * error instead of rethrowing. GetJobDefaultsFromRegistry builds a job's recording defaults in
 * layers: hard-coded values, then the production unit's DefaultInfo, then values read from the
 * configuration file.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Drawing;
using System.Windows.Forms;
using PoINT.DORRODOR.Net;
using Publisher.Common;


namespace Publisher.Tools
{
    /// <summary>
    /// String constants passed as the path and key arguments of the profile methods. In the calls
    /// shown, the Config.Settings and Config.Views values serve as section paths and the other
    /// constants as keys.
    /// </summary>
    public class ApplicationSettingsConstants
    {
        public const string Config = "Config";
        public const string ConfigSettings = "Config.Settings";
        public const string ConfigViews = "Config.Views";
        public const string ConfigPaths = "Config.Paths";

        public const string CDSpeed = "Data.CD";
        public const string DVDSpeed = "Data.DVD";
        public const string BDSpeed = "Data.BD";
        public const string HDDVDSpeed = "Data.HDDVD";
        public const string Capacity = "Data.CurrentCapacity";
        public const string MediaType = "Data.CurrentMediaType";
        public const string AudioType = "Data.CurrentAudioMediaType";
        public const string BurnProof = "RecordingOptions.BurnProof";
        public const string Simulate = "RecordingOptions.Simulate";
        public const string Verify = "RecordingOptions.Verification";
        public const string AllowOverburn = "RecordingOptions.AllowOversize";

        public const string FastMediaCheck = "RecordingOptions.FastMediaCheck";
        public const string FullMediaCheck = "RecordingOptions.FullMediaCheck";
        
        public const string NumCopies = "RecordingOptions.NumCopies";
        public const string MaxCopies = "RecordingOptions.MaxCopies";
        public const string NumSpare = "RecordingOptions.NumSpare";
        public const string MaxSpare = "RecordingOptions.MaxSpare";
        public const string LimitSpare = "RecordingOptions.LimitedSpareMedia";
        public const string StopOnError = "CopyOptions.StopOnReadError";
        
        public const string OpenTray = "CopyOptions.OpenTray";
        public const string ISOLevel = "ISO9660Options.Level1";
        public const string ISOCharSet = "ISO9660Options.CharSet";
        public const string ISOExtMaxDepth = "ISO9660Options.ExtendMaxDirDepth";
        public const string ISOExtMaxPath = "ISO9660Options.ExtendMaxPathLength";
        public const string ISONoDot = "ISO9660Options.NoTrailingDot";
        public const string ISONoVersion = "ISO9660Options.NoFileVersionNumber";
        public const string ISODirLimitDisabled = "ISO9660Options.DisableDirLimit";

        public const string DataReadSpeed = "ReadingSpeed.Data";
        public const string AudioReadSpeed = "ReadingSpeed.Audio";
        
        public const string PrintAlign = "Printing.Align";
        public const string PrintBefore = "Printing.PrintBefore";

        public const string ShowOwnJobs = "JobList.ShowOwnJobs";
        public const string ShowOwnActiveJobs = "ActiveJobList.ShowOwnActiveJobs";

        public const string IndexInterval = "Indexer.Interval";
        public const string IndexExtensions = "Indexer.Extensions";

        public const string AppTemp = "TempPath";
        public const string LogfilePath = "LogFilePath";
        public const string DatPath = "DatFilePath";
        public const string ImagePath = "ImageFilePath";
        public const string VideoPath = "VideoPath";
        public const string IndexPaths = "IndexPaths";
        public const string LabelPath = "LabelPath";
        public const string AudioPath = "AudioPath";
        public const string AudioStorePath = "AudioStorePath";
        public const string DataPath = "DataPath";
        public const string DataStorePath = "DataStorePath";
        public const string CopyStorePath = "CopyStorePath";
        public const string VideoStorePath = "VideoStorePath";
        public const string PoolSetupPath = "LabelPoolSetupPath";

        public const string LocationX = "Main.Location.X";
        public const string LocationY = "Main.Location.Y";
        public const string WinWidth = "Main.Size.Width";
        public const string WinHeight = "Main.Size.Height";
        
        public const string DataSplitter = "DataBrowserSplitter";
        public const string MainSplitter = "Main.Splitter";

        public const string Language = "Language";

        public const string LogLevel = "LogLevel";

        public const string VideoType = "VideoType";
        
        public const string PortNumber = "PortNumber";
        public const string StandardCompliantVideo = "Video.StandardCompliant";
        public const string ServerName = "ServerName";        

        /// <summary>
        /// GetJobDefaultsFromRegistry assigns -1 as every new job's Speed; MAXIMUM_JOB_SPEED is
        /// 0xFF, which is 255.
        /// </summary>
        public const int UNDEFINED_JOB_SPEED = -1;
        public const int MAXIMUM_JOB_SPEED = 0xFF;
    }

    internal class ApplicationSettings
    {
        /// <summary>
        /// Serializes creation of the single instance in GetInstance.
        /// </summary>
        private static object _padLock = new object();

        private static ApplicationSettings _appSettings;
        
        /// <summary>
        /// Stays null if the constructor failed to open config.xml. The getters then throw inside
        /// their try blocks, log the error and return their defaults.
        /// </summary>
        private PoINT.Tools.Registry _registry;

        /// <summary>
        /// Any failure while locating or loading config.xml is logged and swallowed. Construction
        /// itself therefore does not throw, and the instance exists even without a usable registry.
        /// </summary>
        private ApplicationSettings() 
        {
            try
            {
                string path = StaticTools.GetConfigPath();
                path = Path.Combine(path, "config.xml");
                _registry = new PoINT.Tools.Registry(path);
            }
            catch(Exception ex)
            {
                Reporting.WriteDebugLogMessage(PoINT.Tools.Logging.LogType.Error, "Failed to load configuration file.", ex);
            }
        }

        /// <summary>
        /// The null check and the creation both run under _padLock, so concurrent first callers
        /// share one instance. The inner lock only re-enters the monitor this thread already holds.
        /// </summary>
        private static ApplicationSettings GetInstance()
        {
            lock(_padLock)
            {
                if(_appSettings == null)
                {
                    lock(_padLock)
                    {
                        _appSettings = new ApplicationSettings();
                    }
                }
                
                return _appSettings;
            }
        }

        /// <summary>
        /// Booleans are stored as integers. The default is handed to the registry as 1 or 0, and
        /// the result is true only when the value read is exactly 1, so a stored 2 or -1 reads as
        /// false.
        /// </summary>
        public static bool GetProfileBool(string path, string key, bool defaultValue)
        {
            bool result = defaultValue;

            ApplicationSettings instance = GetInstance();
            if(instance != null)
            {
                try
                {
                    result = instance._registry.GetProfileInt(path, key, (defaultValue) ? 1 : 0) == 1;
                }
                catch(Exception ex)
                {
                    Reporting.WriteDebugLogMessage(PoINT.Tools.Logging.LogType.Error, "An error occurred getting a profile value. (Key. {0})", ex, key);
                }
            }

            return result;
        }

        public static int GetProfileInt(string path, string key, int defaultValue)
        {
            int result = defaultValue;

            ApplicationSettings instance = GetInstance();
            if(instance != null)
            {
                try
                {
                    result = instance._registry.GetProfileInt(path, key, defaultValue);
                }
                catch(Exception ex)
                {
                    Reporting.WriteDebugLogMessage(PoINT.Tools.Logging.LogType.Error, "An error occurred getting a profile value. (Key: {0})", ex, key);
                }
            }

            return result;
        }

        /// <summary>
        /// Same fallback pattern as GetProfileInt, so a null defaultValue is what comes back when
        /// the read throws.
        /// </summary>
        public static string GetProfileString(string path, string key, string defaultValue)
        {
            string result = defaultValue;

            ApplicationSettings instance = GetInstance();
            if(instance != null)
            {
                try
                {
                    result = instance._registry.GetProfileString(path, key, defaultValue);
                }
                catch(Exception ex)
                {
                    Reporting.WriteDebugLogMessage(PoINT.Tools.Logging.LogType.Error, "An error occurred getting a profile value. (Key: {0})", ex, key);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns false both when the registry reports failure and when the write throws; the
        /// error log includes the key and the value.
        /// </summary>
        public static bool WriteProfileValue(string path, string key, object value)
        {
            bool result = false;

            ApplicationSettings instance = GetInstance();
            if(instance != null)
            {
                try
                {
                    result = instance._registry.WriteProfileValue(path, key, value);
                }
                catch(Exception ex)
                {
                    Reporting.WriteDebugLogMessage(PoINT.Tools.Logging.LogType.Error, "An error occurred writing a profile value. (Key: {0}, Value: {1})", ex, key, value);
                }
            }
    
            return result;
        }

        /// <summary>
        /// Defaults are layered. The hard-coded values below apply when there is no production unit
        /// or DefaultInfo, and the unit's values replace them. Each is then only the fallback
        /// handed to GetProfileBool, so a value read from the configuration file wins. For example,
        /// if the unit enables verification but the read of RecordingOptions.Verification returns
        /// 0, the job ends with verification off. A null job is left untouched.
        /// </summary>
        public static void GetJobDefaultsFromRegistry(Job job)
        {
            if(job != null)
            {
                bool enableBurnProof = true;
                bool enableSimulation = false;
                bool enableVerification = false;
                bool enableFastMediaCheck = false;
                bool enableFullMediaCheck = false;

                // Spare-media settings have no production-unit source. They are read from the
                // Config.Views section, not from Config.Settings like the recording flags.
                bool limitedSpareMedia = false;
                int numSpareMedia = 1;

                // The production unit is looked up through the shared communication client. No try
                // block surrounds this call, so an exception here reaches the caller.
                IProductionUnit pUnit = CommunicationClient.GetInstance().GetProductionUnitById(job);
                if((pUnit != null) && (pUnit.DefaultInfo != null))
                {
                    enableBurnProof = pUnit.DefaultInfo.EnableBURNProof;
                    enableSimulation = pUnit.DefaultInfo.EnableSimulation;
                    enableVerification = pUnit.DefaultInfo.EnableVerification;
                    enableFastMediaCheck = pUnit.DefaultInfo.EnableFastMediaCheck;
                    enableFullMediaCheck = pUnit.DefaultInfo.EnableFullMediaCheck;
                }

                enableBurnProof = GetProfileBool(ApplicationSettingsConstants.ConfigSettings, ApplicationSettingsConstants.BurnProof, enableBurnProof);
                enableSimulation = GetProfileBool(ApplicationSettingsConstants.ConfigSettings, ApplicationSettingsConstants.Simulate, enableSimulation);
                enableVerification = GetProfileBool(ApplicationSettingsConstants.ConfigSettings, ApplicationSettingsConstants.Verify, enableVerification);
                enableFastMediaCheck = GetProfileBool(ApplicationSettingsConstants.ConfigSettings, ApplicationSettingsConstants.FastMediaCheck, enableFastMediaCheck);
                enableFullMediaCheck = GetProfileBool(ApplicationSettingsConstants.ConfigSettings, ApplicationSettingsConstants.FullMediaCheck, enableFullMediaCheck);

                limitedSpareMedia = GetProfileBool(ApplicationSettingsConstants.ConfigViews, ApplicationSettingsConstants.LimitSpare, limitedSpareMedia);
                numSpareMedia = GetProfileInt(ApplicationSettingsConstants.ConfigViews, ApplicationSettingsConstants.NumSpare, numSpareMedia);

                job.EnableBURNProof = enableBurnProof;
                job.EnableSimulation = enableSimulation;
                job.EnableVerification = enableVerification;
                job.EnableFastMediaCheck = enableFastMediaCheck;
                job.EnableFullMediaCheck = enableFullMediaCheck;

                // The spare count is applied only for limited spares. With unlimited spares,
                // NumberOfSpareMedia keeps whatever value the job already had.
                if(limitedSpareMedia)
                {
                    job.SpareType = SpareType.Limited;
                    job.NumberOfSpareMedia = numSpareMedia;
                }
                else
                {
                    job.SpareType = SpareType.Unlimited;
                }

                // Speed is reset to undefined and the job is marked splittable, whatever the unit
                // or the configuration says.
                job.Speed = ApplicationSettingsConstants.UNDEFINED_JOB_SPEED;
                job.IsSplittable = true;
            }
        }

        /// <summary>
        /// Maps a data mode to the key that holds its stored speed. Any mode not listed in the
        /// switch falls back to the CD key, Data.CD, which is also the initial value.
        /// </summary>
        public static string GetProfileKeyFromDataMode(Publisher.Common.DataMode dataMode)
        {
            string profileKey = ApplicationSettingsConstants.CDSpeed;

            switch(dataMode)
            {
                case Publisher.Common.DataMode.CD:
                    profileKey = ApplicationSettingsConstants.CDSpeed;
                    break;
                
                case Publisher.Common.DataMode.DVD:
                    profileKey = ApplicationSettingsConstants.DVDSpeed;
                    break;

                case Publisher.Common.DataMode.BD:
                    profileKey = ApplicationSettingsConstants.BDSpeed;
                    break;

                case Publisher.Common.DataMode.HDDVD:
                    profileKey = ApplicationSettingsConstants.HDDVDSpeed;
                    break;
            }

            return profileKey;
        }
    }
}
