using System;
using Microsoft.Win32;

namespace PoINT.ClusterSvc.Core
{
    /// <summary>
    /// Static helpers that read and write values under HKEY_LOCAL_MACHINE. Every failure is
    /// swallowed: reads fall back to the caller's default and writes are dropped silently.
    /// </summary>
    public class RegistryAccess
    {
        private static object _padLock = new object();
        public const string CLUSTER_CONFIG_PATH = "SOFTWARE\\Fabrikam\\Fabrikam Mastering\\Control Server";
        public const string CONFIGFILE_VALUE_NAME = "ConfigFilePath";
        public const string LOGLEVEL_VALUE_NAME = "LogLevel";
        public const string CULTURE_VALUE_NAME = "Language";

        /// <summary>
        /// Prevents a default instance of the RegistryAccess class from being created.
        /// </summary>
        private RegistryAccess() { }

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        static RegistryAccess _registryAccess = null;
        private static RegistryAccess GetInstance()
        {
            if (_registryAccess == null)
            {
                lock (_padLock)
                {
                    if (_registryAccess == null)
                    {
                        _registryAccess = new RegistryAccess();
                    }
                }
            }
            return _registryAccess;
        }

        /// <summary>
        /// Gets the value of the specified key and value in the registry
        /// </summary>
        /// <param name="subKeyName">The sub key in HKLM</param>
        /// <param name="valueName">The name of the value</param>
        /// <param name="defaultValue">default value</param>
        /// <returns>The value or defaultValue if either subKeyName or valueName equals null or empty string, the key does not exist
        /// or the value is not a string</returns>
        public static string GetValue(string subKeyName, string valueName, string defaultValue)
        {
            string val = defaultValue;
            if (!String.IsNullOrEmpty(subKeyName) && !String.IsNullOrEmpty(valueName))
            {
                // Disposing the LocalMachine root key here does no harm, because each call takes
                // it afresh from Registry.LocalMachine.
                using (RegistryKey rkLocalMachine = Registry.LocalMachine)
                {
                    try
                    {
                        // OpenSubKey returns null for a missing key. The resulting
                        // NullReferenceException is caught below, so the default is returned.
                        using (RegistryKey rkSubkey = rkLocalMachine.OpenSubKey(subKeyName))
                        {
                            // A value that exists but is not a string throws InvalidCastException
                            // in the cast. The catch then leaves val at defaultValue.
                            val = (string)rkSubkey.GetValue(valueName, defaultValue);
                        }
                    }
                    catch { }
                }
            }
            return val;
        }

        public static int GetValue(string subKeyName, string valueName, int defaultValue)
        {
            int val = defaultValue;
            if (!String.IsNullOrEmpty(subKeyName) && !String.IsNullOrEmpty(valueName))
            {
                using (RegistryKey rkLocalMachine = Registry.LocalMachine)
                {
                    try
                    {
                        using (RegistryKey rkSubkey = rkLocalMachine.OpenSubKey(subKeyName))
                        {
                            // The boxed defaultValue comes back when the value is missing, so
                            // regValue is only null if the key itself is missing, and then the
                            // catch handles it.
                            object regValue = rkSubkey.GetValue(valueName, defaultValue);
                            // String values are parsed, so "3" gives 3 and "abc" keeps the
                            // default. Any other type goes through the unboxing cast, which throws
                            // for non-int data such as QWORD or binary, and the default is kept.
                            if (regValue.GetType() == typeof(String))
                            {
                                int i;
                                if (Int32.TryParse(regValue as String, out i))
                                    val = i;
                            }
                            else
                                val = (int)regValue;
                        }
                    }
                    catch { }
                }
            }
            return val;
        }

        public static void SetValue(string subKeyName, string valueName, string value)
        {
            // A null or empty value is never written, so an existing registry value can't be
            // cleared through this method.
            if ((!String.IsNullOrEmpty(subKeyName)) && (!String.IsNullOrEmpty(valueName)) && (!String.IsNullOrEmpty(value)))
            {

                using (RegistryKey rkLocalMachine = Registry.LocalMachine)
                {
                    // open path or create it, if it does not exist
                    try
                    {
                        // CreateSubKey opens the key for writing and creates any missing part of
                        // the path. Without admin rights under HKLM it throws, and the write is
                        // lost.
                        using (RegistryKey subKey = rkLocalMachine.CreateSubKey(subKeyName))
                        {
                            subKey.SetValue(valueName, value);
                        }
                    }
                    catch { }
                }
            }
        }
    }
}
