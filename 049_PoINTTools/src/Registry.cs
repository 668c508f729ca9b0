/*
 * Stores and reads named profile values either in an XML file or in the Windows registry, chosen
 * by which constructor built the Registry object. The path constructor sets file mode: each call
 * joins path and key into a dotted name, loads the file afresh through ConfigReader and, for
 * writes, saves the whole document back. The MainKey constructor leaves the file path null, so
 * calls go to the static RegistryReader methods under the chosen hive. Reads report failure with a
 * marker (null, int.MinValue or uint.MaxValue), which the public getters replace with the caller's
 * default. File and registry errors are caught and become false or those markers rather than being
 * thrown.
 */
using System;
using Microsoft.Win32;
using System.Globalization;
using System.Threading;
using System.IO;


namespace PoINT.Tools
{

    /// <summary>
    /// Selects the hive for registry mode: LocalUsers maps to the current user's hive, LocalMachine
    /// to the machine hive and Users to the hive holding all user profiles; NotSet maps to no hive,
    /// so registry calls made with it fail.
    /// </summary>
    public enum MainKey
    {
        NotSet = 0,
        LocalUsers = 1,
        LocalMachine = 2,
        Users = 3
    }

    /// <summary>
    /// Registry to get and store values. Main use of this specific
    /// registry wrapper is to have code handling Windows Registry and
    /// some other storage in one class with consistent interface.
    /// </summary>
    public class Registry
    {
        /// <summary>
        /// Appended when the constructor's path has no extension, so a directory path such as
        /// Settings becomes Settings\config.xml.
        /// </summary>
        private const string DEFAULT_FILE = "config.xml";

        /// <summary>
        /// Non-empty only in file mode; every public method tests it to choose between the XML file
        /// and the registry.
        /// </summary>
        private string _configFilePath;
        /// <summary>
        /// Static, so each new instance overwrites it with the current thread culture's number
        /// format; it is passed as the format provider when key paths are built.
        /// </summary>
        private static NumberFormatInfo _numberFormatInfo;
        /// <summary>
        /// Hive used in registry mode; stays NotSet in file mode.
        /// </summary>
        private MainKey _registryMainKey;


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="path">Path to configuration file or directory.</param>
        public Registry(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("path");
            }

            // CommonInit must run first because it clears _configFilePath, which is assigned just
            // below.
            CommonInit();

            // check path
            if (!System.IO.Path.HasExtension(path))
            {
                // no extension, add default file name
                _configFilePath = System.IO.Path.Combine(path, DEFAULT_FILE);
            }
            else
            {
                // Any path with an extension is taken as the file itself, including a directory
                // whose name contains a dot.
                _configFilePath = path;
            }
        }

		/// <summary>
		/// Constructor.
		/// </summary>
		public Registry(MainKey key)
        {
            // CommonInit leaves _configFilePath null, and that null is what routes every later
            // call to the registry.
            CommonInit();

            _registryMainKey = key;
        }

        /// <summary>
        /// Only path is checked here; in registry mode an empty key still creates the subkey and
        /// returns true without storing anything, while in file mode GenerateKeyPath yields null
        /// for it and the write returns false.
        /// </summary>
        public bool WriteProfileValue(string path, string key, object value)
        {
            bool ret = false;

            if (!string.IsNullOrEmpty(path))
            {
                if (string.IsNullOrEmpty(_configFilePath))
                {
                    ret = RegistryReader.SetValue(_registryMainKey, path, key, value);
                }
                else
                {
                    ret = WriteConfigValue(GenerateKeyPath(path, key), value);
                }
            }

            return ret;
        }

        public string GetProfileString(string path, string key, string defaultValue)
        {
            string ret = null;

            // A value that is missing, unreadable or not a string comes back as null and is
            // replaced by defaultValue; an empty string that is actually stored is returned as is.
            if (!string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(key))
            {
                if (string.IsNullOrEmpty(_configFilePath))
                {
                    ret = RegistryReader.GetStringValue(_registryMainKey, path, key);
                }
                else
                {
                    ret = GetConfigString(GenerateKeyPath(path, key));
                }
            }

            // check for default value
            if (ret == null)
            {
                ret = defaultValue;
            }

            return ret;
        }

        /// <summary>
        /// int.MinValue doubles as the not-found marker, so a stored int.MinValue cannot be told
        /// apart from a missing value and yields defaultValue. Booleans written in file mode read
        /// back here as 1 or 0.
        /// </summary>
        public int GetProfileInt(string path, string key, int defaultValue)
        {
            int ret = int.MinValue;
            
            if (!string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(key))
            {
                if (string.IsNullOrEmpty(_configFilePath))
                {
                    ret = RegistryReader.GetIntValue(_registryMainKey, path, key);
                }
                else
                {
                    ret = GetConfigInt(GenerateKeyPath(path, key));
                }
            }

            // check for default value
            if (ret == int.MinValue)
            {
                ret = defaultValue;
            }

            return ret;
        }

        /// <summary>
        /// uint.MaxValue is the not-found marker; a registry DWORD holding -1 converts to
        /// 4294967295, matches the marker and so also yields defaultValue.
        /// </summary>
        [CLSCompliant(false)]
        public uint GetProfileInt(string path, string key, uint defaultValue)
        {
            uint ret = uint.MaxValue;
            
            if (!string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(key))
            {
                if (string.IsNullOrEmpty(_configFilePath))
                {
                    ret = RegistryReader.GetUnsignedIntValue(_registryMainKey, path, key);
                }
                else
                {
                    ret = GetConfigUnsignedInt(GenerateKeyPath(path, key));
                }
            }

            // check for default value
            if (ret == uint.MaxValue)
            {
                ret = defaultValue;
            }

            return ret;
        }

        private void CommonInit()
        {
            _configFilePath = null;
            _registryMainKey = MainKey.NotSet;
            _numberFormatInfo = Thread.CurrentThread.CurrentCulture.NumberFormat;
        }

        /// <summary>
        /// Loads the config file anew on every call; read errors are swallowed and the reader is
        /// still returned, so a missing file leaves its document empty and the getters find
        /// nothing.
        /// </summary>
        private ConfigReader OpenReader()
        {
            var ret = new ConfigReader();

            try
            {
                ret.ReadFile(_configFilePath);
            }
            catch (Exception)
            {
            }

            return ret;
        }

        /// <summary>
        /// Builds a document with a single empty Config root element and saves it to the config
        /// file straight away; an exception turns the result into null.
        /// </summary>
        private ConfigReader CreateReader()
        {
            var ret = new ConfigReader();

            try
            {
                ret.ReadString("<Config />");
                ret.WriteFile(_configFilePath);
            }
            catch (Exception)
            {
                ret = null;
            }

            return ret;
        }

        /// <summary>
        /// Example: path "App Settings" and key "Width" give "App Settings.Width", then
        /// "AppSettings.Width" once spaces are removed; ConfigReader later turns the dots into
        /// XPath slashes.
        /// </summary>
        private static string GenerateKeyPath(string path, string key)
        {
            string ret = null;

            if (!string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(key))
            {
                // generate XPath
                ret = string.Format(_numberFormatInfo, "{0}.{1}", path, key);
                // remove whitespaces
                ret = ret.Replace(" ", string.Empty);
                // Only a key ending in a dot leaves trailing dots here, since key is known to be
                // non-empty: key "Size." gives "App.Size".
                ret = ret.TrimEnd(new char[] { '.' });
            }
            
            return ret;
        }

        private bool WriteConfigValue(string name, object value)
        {
            bool ret = false;

            if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(_configFilePath) && value != null)
            {
                // open ConfigReader
                ConfigReader reader = this.OpenReader();
                // check if we need to create a new reader
                if (reader == null)
                {
                    // no file, create reader and set base structure
                    reader = this.CreateReader();
                }

                if (reader != null)
                {
                    // set value to config file
                    if (value.GetType() == typeof(bool))
                    {
                        // Booleans are stored as 1 or 0, so GetProfileInt can read them back.
                        ret = reader.SetValue(name, Convert.ToInt32((bool)value));
                    }
                    else if (value.GetType() == typeof(string))
                    {
                        // An empty string is not written and the method returns false.
                        if (!string.IsNullOrEmpty(value.ToString()))
                        {
                            ret = reader.SetValue(name, value);
                        }
                    }
                    else
                    {
                        ret = reader.SetValue(name, value);
                    }

                    // check if value was set
                    if (ret)
                    {
                        // Only a successful SetValue leads to saving, and WriteFile rewrites the
                        // whole document as indented UTF-16 text, creating the directory if
                        // needed.
                        ret = reader.WriteFile(_configFilePath);
                    }
                }
            }

            return ret;
        }

        private string GetConfigString(string path)
        {
            string ret = null;

            if (!string.IsNullOrEmpty(path))
            {
                ConfigReader reader = this.OpenReader();
                // OpenReader always returns a reader, so no null check is needed before reading.
                ret = reader.GetStringValue(path);
            }

            return ret;
        }

        private int GetConfigInt(string path)
        {
            int ret = int.MinValue;

            if (!string.IsNullOrEmpty(path))
            {
                ConfigReader reader = this.OpenReader();
                ret = reader.GetNumericValue(path);
            }

            return ret;
        }

        private uint GetConfigUnsignedInt(string path)
        {
            var ret = uint.MaxValue;

            if (!string.IsNullOrEmpty(path))
            {
                ConfigReader reader = this.OpenReader();
                ret = reader.GetUnsignedNumericValue(path);
            }

            return ret;
        }
    }

    /// <summary>
    /// Static helpers over the Windows registry; the private constructor prevents instances. Each
    /// method gets the hive key, does one operation inside a try that swallows any exception, and
    /// then closes the hive key.
    /// </summary>
    internal class RegistryReader
    {
        private RegistryReader()
        {
        }

        public static bool SetValue(MainKey mainKey, string path, string name, object value)
        {
            bool ret = false;

            if (!string.IsNullOrEmpty(path))
            {
                RegistryKey mainkey = GetMainRegistryKey(mainKey);
                if (mainkey != null)
                {
                    try
                    {
                        // CreateSubKey opens the subkey or creates the whole path, and true is
                        // returned once it succeeds, even when name is empty, value is null or an
                        // empty string and nothing is stored.
                        using (RegistryKey key = mainkey.CreateSubKey(path))
                        {
                            if (!string.IsNullOrEmpty(name) && value != null)
                            {
                                if (value.GetType() != typeof(string) || !string.IsNullOrEmpty(value as string))
                                {
                                    // The registry API picks the value kind from the runtime type:
                                    // an int becomes a DWORD, a string a string value, a byte
                                    // array binary data, and other types such as bool are stored
                                    // as their text.
                                    key.SetValue(name, value);
                                }
                            }
                            ret = true;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    mainkey.Close();
                }
            }

            return ret;
        }

        public static int GetIntValue(MainKey mainKey, string path, string key)
        {
            int ret = int.MinValue;

            if (!string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(key))
            {
                RegistryKey mainkey = GetMainRegistryKey(mainKey);
                if (mainkey != null)
                {
                    try
                    {
                        // OpenSubKey opens read-only and yields null for a missing subkey; the
                        // GetValue call then throws and the catch leaves int.MinValue.
                        using (RegistryKey regkey = mainkey.OpenSubKey(path))
                        {
                            object val = regkey.GetValue(key);
                            // A missing value comes back null, and calling GetType on it fails the
                            // same way.
                            if (val.GetType() == typeof(string))
                            {
                                int temp;
                                // String values are parsed with the current culture, so text such
                                // as "42" still reads as 42; unparsable text leaves int.MinValue.
                                if (int.TryParse(val as string, out temp))
                                {
                                    ret = temp;
                                }
                            }
                            else
                            {
                                // A DWORD unboxes to int; any other kind, such as a QWORD, throws
                                // InvalidCastException and leaves int.MinValue.
                                ret = (int)val;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    mainkey.Close();
                }
            }

            return ret;
        }

        [CLSCompliant(false)]
        public static uint GetUnsignedIntValue(MainKey mainKey, string path, string key)
        {
            uint ret = uint.MaxValue;

            if (!string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(key))
            {
                RegistryKey mainkey = GetMainRegistryKey(mainKey);
                if (mainkey != null)
                {
                    try
                    {
                        using (RegistryKey regkey = mainkey.OpenSubKey(path))
                        {
                            object val = regkey.GetValue(key);
                            if (val.GetType() == typeof(string))
                            {
                                uint temp;
                                if (uint.TryParse(val as string, out temp))
                                {
                                    ret = temp;
                                }
                            }
                            else
                            {
                                // The DWORD is read again and its bits reinterpreted without
                                // overflow checking: a stored -2 becomes 4294967294.
                                ret = unchecked((uint)(int)regkey.GetValue(key));
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    mainkey.Close();
                }
            }

            return ret;
        }

        public static string GetStringValue(MainKey mainKey, string path, string key)
        {
            string ret = null;

            if (!string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(key))
            {
                RegistryKey mainkey = GetMainRegistryKey(mainKey);
                if (mainkey != null)
                {
                    try
                    {
                        using (RegistryKey regkey = mainkey.OpenSubKey(path))
                        {
                            // The as cast yields null for kinds that are not strings, such as
                            // DWORDs, and the caller then uses its default.
                            ret = regkey.GetValue(key) as string;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    mainkey.Close();
                }
            }
            return ret;
        }


        private static RegistryKey GetMainRegistryKey(MainKey mainKey)
        {
            RegistryKey ret = null;

            switch (mainKey)
            {
                case MainKey.LocalMachine:
                    ret = Microsoft.Win32.Registry.LocalMachine;
                    break;

                case MainKey.LocalUsers:
                    ret = Microsoft.Win32.Registry.CurrentUser;
                    break;

                case MainKey.Users:
                    ret = Microsoft.Win32.Registry.Users;
                    break;
                
                // NotSet or any undefined number yields null, which makes every caller skip the
                // registry and return its failure value.
                default:
                    break;
            }

            return ret;
        }
    }
}
