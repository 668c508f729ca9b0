/*
 * Default registry reader and writer, working on HKEY_LOCAL_MACHINE through Microsoft.Win32. Both
 * interface members are implemented explicitly, so they can only be reached through
 * IRegistryReader or IRegistryWriter references, which is how RegistryAccess calls them.
 */
using Microsoft.Win32;

namespace PoINT.Tools
{
    //*********************************************************************************
    //* RegistryHandler
    //*********************************************************************************
    internal class RegistryHandler : IRegistryReader, IRegistryWriter
    {
        //*********************************************************************************
        //* Public methods
        //*********************************************************************************
        string IRegistryReader.GetStringFromLocalMachine(string keyName, string valueName)
        {
            // Stays null when the key does not exist. When the key exists but the value does not,
            // the default makes the result an empty string. A stored value that is not a string
            // makes the cast throw.
            string value = null;

            using (RegistryKey localKey = Registry.LocalMachine)
            using (RegistryKey subKey = localKey.OpenSubKey(keyName))
            {
                if (subKey != null)
                {
                    value = (string)subKey.GetValue(valueName, string.Empty);
                }
            }
            return value;
        }

        void IRegistryWriter.WriteStringToLocalMachine(string keyName, string valueName, string value)
        {
            // CreateSubKey opens the key, or creates it if it is missing, with write access, so
            // values can be set or deleted.
            using (RegistryKey localKey = Registry.LocalMachine)
            using (RegistryKey subKey = localKey.CreateSubKey(keyName))
            {
                // An empty list is stored by deleting the value rather than writing an empty
                // string; a value that is already absent is left as it is.
                if (string.IsNullOrEmpty(value))
                {
                    subKey.DeleteValue(valueName, false);
                }
                else
                {
                    subKey.SetValue(valueName, value);
                }
            }
        }
    }
}
