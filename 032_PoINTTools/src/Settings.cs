/*
 * Process-wide configuration held in a lazily created singleton: the base share name, which starts
 * as "PntShare", and the registry key under which RegistryAccess stores the share list. The static
 * properties read and write that single instance and are exposed publicly through
 * WindowsShareManagerFactory. A change to RegistryKey affects every later registry read and write,
 * so names stored under an earlier key are no longer found.
 */
namespace PoINT.Tools
{
    //*********************************************************************************
    //* Settings
    //*********************************************************************************
    internal class Settings
    {
        /// <summary>
        /// Created on first property access.
        /// </summary>
        private static Settings __settings;
        private static object __padLock = new object();

        private string _baseShareName;
        private string _registryKey;

        //*********************************************************************************
        //* Constructor
        //*********************************************************************************
        private Settings()
        {
            _baseShareName = "PntShare";
            _registryKey = @"SOFTWARE\PoINT\WindowsShareManager";
        }

        //*********************************************************************************
        //* GetInstance
        //*********************************************************************************
        private static Settings GetInstance()
        {
            // Same double-checked locking as in Reporting: the lock is taken only while the
            // instance is still null.
            if (Settings.__settings == null)
            {
                // only one thread can get in here at a time
                lock (Settings.__padLock)
                {
                    if (Settings.__settings == null)
                    {
                        Settings.__settings = new Settings();
                    }
                }
            }
            return Settings.__settings;
        }
        
        //*********************************************************************************
        //* Public properties
        //*********************************************************************************
        public static string BaseShareName
        {
            get
            {
                return GetInstance()._baseShareName;
            }
            set
            {
                // No validation: null or empty values are stored as given.
                GetInstance()._baseShareName = value;
            }
        }

        //*********************************************************************************
        //* Registry Key
        //*********************************************************************************
        public static string RegistryKey
        {
            get
            {
                return GetInstance()._registryKey;
            }
            set
            {
                // Takes effect on the next RegistryAccess call, since the key is read anew on each
                // use.
                GetInstance()._registryKey = value;
            }
        }
    }
}
