/*
 * Keeps one ClusterConfiguration in memory, reloads it from ClusterConfiguration.xml on every
 * GetConfiguration call and writes it back with SafeConfiguration. The file lives in a directory
 * under the common application data folder unless the registry holds a ConfigFilePath override.
 * The combined file path is cached until ResetConfigFilePath clears it, so a path change takes
 * effect only after that reset.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Remoting;
using ClusterInterfaces;

namespace PoINT.ClusterSvc.Core
{
    internal class ClusterConfigurationManager
    {
        private static object _padLock = new Object();

        public const string CONFIG_FILE_NAME = "ClusterConfiguration.xml";

        /// <summary>
        /// The single instance callers share: GetConfiguration hands out this object, so changes
        /// made to it are what SafeConfiguration writes.
        /// </summary>
        private ClusterConfiguration _configuration = null;

        /// <summary>
        /// Cached full path of the configuration file; null means it is rebuilt from the registry
        /// on the next GetConfigFilePath call.
        /// </summary>
        private static string _configFilePath = null;

        private ClusterConfigurationManager()
        {
            if (_configuration == null)
                _configuration = new ClusterConfiguration();
        }

        static ClusterConfigurationManager _clusterConfigurationManager = null;
        private static ClusterConfigurationManager GetInstance()
        {
            lock (_padLock)
            {
                if (_clusterConfigurationManager == null)
                {
                    lock (_padLock)
                    {
                        _clusterConfigurationManager = new ClusterConfigurationManager();
                    }
                }

                return _clusterConfigurationManager;
            }
        }

        /// <summary>
        /// Reloads from disk before returning, so each call reflects the file's current content,
        /// yet all callers receive the same object.
        /// </summary>
        public static ClusterConfiguration GetConfiguration()
        {
            ClusterConfiguration configuration = null;

            ClusterConfigurationManager configurationManager = ClusterConfigurationManager.GetInstance();
            if (configurationManager != null)
            {
                configurationManager.Load();
                configuration = configurationManager._configuration;
            }

            return configuration;
        }

        private void Load()
        {
            try
            {
                using (Stream reader = new FileStream(GetConfigFilePath(), FileMode.Open, FileAccess.Read))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(ClusterConfiguration));
                    _configuration = (ClusterConfiguration)serializer.Deserialize(reader);
                }
            }
            catch (DirectoryNotFoundException) {
                // A missing directory or file is created by writing the in-memory configuration
                // out, so the first start leaves a file holding the defaults.
                SafeConfiguration();
            }
            catch (FileNotFoundException)
            {
                SafeConfiguration();
            }
            catch (Exception ex)
            {
                // Other read or parse errors are logged and the previously loaded configuration
                // stays in use.
                ClusterInterfaces.Reporting.LogException(this, LogType.Error, LogLevel.Error, LogMessageID.ErrorLoadConfigFile, ex);
            }

            // These steps run after any load outcome, so callers always find a Parameters object
            // and a non-empty TemporaryPath.
            if (_configuration.Parameters == null)
            {
                _configuration.Parameters = new Parameters();
            }

            if (String.IsNullOrEmpty(_configuration.Parameters.TemporaryPath))
            {
                _configuration.Parameters.TemporaryPath = ClusterConfigurationManager.GetConfigPath();
            }
        }

        /// <summary>
        /// FileMode.Create overwrites any existing file. Errors are logged and not rethrown, so
        /// callers cannot tell whether the save worked.
        /// </summary>
        public static void SafeConfiguration()
        {
            ClusterConfigurationManager configurationManager = ClusterConfigurationManager.GetInstance();

            if (configurationManager != null)
            {
                try
                {
                    if (System.IO.Directory.Exists(ClusterConfigurationManager.GetConfigPath()) == false)
                    {
                        System.IO.Directory.CreateDirectory(ClusterConfigurationManager.GetConfigPath());
                    }

                    using (Stream writer = new FileStream(ClusterConfigurationManager.GetConfigFilePath(), FileMode.Create, FileAccess.Write))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(ClusterConfiguration));
                        serializer.Serialize(writer, configurationManager._configuration);
                    }
                }
                catch (Exception exc)
                {
                    ClusterInterfaces.Reporting.LogException(configurationManager, LogType.Error, LogLevel.Error, LogMessageID.ErrorSafeConfigFile, exc);
                }
            }
        }

        private static string GetConfigPath()
        {
            string configFileDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);

            configFileDirectory = System.IO.Path.Combine(configFileDirectory, "PoINT");
            configFileDirectory = System.IO.Path.Combine(configFileDirectory, "PoINT Publisher");

            // The registry value replaces the default directory when it is present; a successful
            // relocation in ClusterAdministration writes it.
            string overriddenConfigFileDirectory = RegistryAccess.GetValue("SOFTWARE\\PoINT\\PoINT Publisher\\Control Server",
                "ConfigFilePath", configFileDirectory);

            return overriddenConfigFileDirectory;
        }

        public static string GetConfigFilePath()
        {
            // Built once and then reused; ResetConfigFilePath forces a rebuild.
            if (String.IsNullOrEmpty(_configFilePath))
            {
                _configFilePath = GetConfigPath();
                _configFilePath = System.IO.Path.Combine(_configFilePath, CONFIG_FILE_NAME);
            }

            return _configFilePath;
        }

        /// <summary>
        /// Must be called after the registry override changes, or later saves and loads keep using
        /// the old file.
        /// </summary>
        internal static void ResetConfigFilePath()
        {
            _configFilePath = null;
        }
    }
}
