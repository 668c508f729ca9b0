/*
 * Maps share directory paths to their share objects for WindowsShareManager, with a lookup by path
 * and a reverse lookup by share name.
 */
using System.Collections.Generic;

namespace PoINT.Tools
{
    //*********************************************************************************
    //* ShareDictionary
    //*********************************************************************************
    internal class ShareDictionary : Dictionary<string, IWindowsShare>
    {
        /// <summary>
        /// Returns null for a null or empty path or for one that is not a key; keys are compared
        /// with the dictionary's default, case-sensitive comparer.
        /// </summary>
        public IWindowsShare GetShareFromDirectoryName(string directoryName)
        {
            IWindowsShare windowsShare = null;
            if (  (!string.IsNullOrEmpty(directoryName)) && (this.ContainsKey(directoryName)) ) 
            {
                windowsShare = this[directoryName];
            }

            return windowsShare;
        }

        /// <summary>
        /// Scans the entries linearly and compares share names case-insensitively; returns the path
        /// of the first match in enumeration order, or null if none matches.
        /// </summary>
        public string GetDirectoryNameFromShareName(string shareName)
        {
            string directoryName = null;
            foreach (KeyValuePair<string, IWindowsShare> keyValuePair in this)
            {
                if (string.Compare(keyValuePair.Value.ShareName, shareName, true) == 0)
                {
                    directoryName = keyValuePair.Key;
                    break;
                }
            }
            
            return directoryName;
        }
    }
}
