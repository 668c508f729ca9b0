using System;
using System.IO;

using Microsoft.Win32;


namespace PoINT.RegSvc
{
	internal class Configuration
	{
		internal const string CONFIG_FILE_NAME = "ServerInstanceFile.xml";

		private const string CLUSTER_CONFIG_PATH = @"SOFTWARE\PoINT\PoINT Publisher\Control Server";
		private const string CONFIGFILE_VALUE_NAME = "ConfigFilePath";

		private static string _configFilePath = null;

		private Configuration()
		{
		}

		/// <summary>
		/// The path is resolved once and cached; later calls see a change only through
		/// StoreConfigFilePathToRegistry.
		/// </summary>
		internal static string GetConfigFilePath()
		{
			string path = _configFilePath;

			if (String.IsNullOrEmpty(path))
			{
				//cannot use Application.StartupPath because it does not work as
				//expected when running as a windows service. it returns the
				//system32 directory.

				path = GetDefaultConfigFilePath();
				// The registry value, when present, holds a directory; the file name is appended
				// afterwards.
				path = GetConfigFilePathFromRegistry(path);
				path = Path.Combine(path, CONFIG_FILE_NAME);

				_configFilePath = path;
			}

			return (path);
		}//GetConfigFilePath

		private static string GetDefaultConfigFilePath()
		{
			//staring with .Net 2.0 this will get the appropriate location even if
			//the user profile redirection is being used (Vista)
			string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

			path = Path.Combine(path, "PoINT");
			path = Path.Combine(path, "PoINT Publisher");

			return (path);
		}//GetDefaultConfigFilePath

		private static string GetConfigFilePathFromRegistry(string defaultPath)
		{
			string configFilePath = defaultPath;

			using (RegistryKey key = Registry.LocalMachine)
			{
				try
				{
					using (RegistryKey configKey = key.OpenSubKey(CLUSTER_CONFIG_PATH))
					{
						// A missing key makes configKey null; the resulting exception is swallowed
						// and the default path is kept.
						configFilePath = (string)configKey.GetValue(CONFIGFILE_VALUE_NAME, defaultPath);
					}
				}
				catch
				{
				}
			}

			return (configFilePath);
		}//GetConfigFilePathFromRegistry

		internal static void StoreConfigFilePathToRegistry(string path)
		{
			if (!String.IsNullOrEmpty(path))
			{

				using (RegistryKey key = Registry.LocalMachine)
				{
					try
					{
						using (RegistryKey configKey = key.CreateSubKey(CLUSTER_CONFIG_PATH))
						{
							configKey.SetValue(CONFIGFILE_VALUE_NAME, path);
						}

						// Cache is updated only after the registry write succeeds; failures are
						// silently ignored.
						_configFilePath = Path.Combine(path, CONFIG_FILE_NAME);

					}
					catch
					{
					}
				}
			}
		}//StoreConfigFilePathToRegistry
	}//class Configuration
}//namespace PoINT.RegSvc
