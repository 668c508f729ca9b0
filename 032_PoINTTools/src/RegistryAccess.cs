/*
 * Keeps a list of share names as one semicolon-separated string in the registry value
 * PendingShares, under Settings.RegistryKey. Each operation reads the whole value, edits the list
 * in memory and writes the whole value back, so the stored string is the only state. The public
 * overloads use RegistryHandler, and the internal overloads take a reader and writer, falling back
 * to RegistryHandler for either one that is null. Read and write failures are reported through
 * Reporting.PostError and are not propagated to the caller.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections.Specialized;

namespace PoINT.Tools
{
    //*********************************************************************************
    //* RegistryAccess
    //*********************************************************************************
    internal class RegistryAccess
    {
        /// <summary>
        /// Name of the registry value that holds the list; its entries are separated by ';'.
        /// </summary>
        private const string SHARE_VALUE_NAME = "PendingShares";

        /// <summary>
        /// The class only exposes static members, so it is never instantiated.
        /// </summary>
        private RegistryAccess() 
        { 
        }

        //*********************************************************************************
        //* Public methods
        //*********************************************************************************
        public static string[] GetShareNamesFromRegistry()
        {
            return GetShareNamesFromRegistry(null);
        }
        /// <summary>
        /// Returns the stored names in stored order. A missing key, an empty value or a failed read
        /// gives an empty array, never null. Example: a stored "b;;a;" yields ["b","a"], because
        /// empty entries are dropped.
        /// </summary>
        internal static string[] GetShareNamesFromRegistry(IRegistryReader reader)
        {
            StringCollection shareNames = new StringCollection();
            string valueFromRegistry;
            string[] resultArray;
            IRegistryReader registryReader = GetReader(reader);

            try
            {
                valueFromRegistry = registryReader.GetStringFromLocalMachine(Settings.RegistryKey, RegistryAccess.SHARE_VALUE_NAME);
                if (!string.IsNullOrEmpty(valueFromRegistry))
                {
                    shareNames.AddRange( valueFromRegistry.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
                }
            }
            catch (Exception e)
            {
                // A failed read is reported and swallowed, which leaves shareNames empty.
                Reporting.PostError("RegistryAccess.GetShareNamesFromRegistry", "GetStringFromLocalMachine failed. {0}", e.Message);
            }

            // StringCollection has no ToArray, so the array is sized and filled explicitly.
            resultArray = new string[shareNames.Count];
            shareNames.CopyTo(resultArray, 0);

            return resultArray;
        }
        
        //-----------------------------------------------------------------------------------------------

        public static void WriteShareNameToRegistry(string shareName)
        {
            WriteShareNameToRegistry(shareName, null, null);
        }
        /// <summary>
        /// Puts shareName at the front of the list unless an entry already equals it exactly
        /// (case-sensitive). Null or empty names are ignored. Example: with "a;b" stored, adding
        /// "c" writes "c;a;b", while adding "a" writes "a;b" back unchanged.
        /// </summary>
        internal static void WriteShareNameToRegistry(string shareName, IRegistryReader reader, IRegistryWriter writer)
        {
            if (!string.IsNullOrEmpty(shareName))
            {
                IRegistryReader registryReader = GetReader(reader);
                IRegistryWriter registryWriter = GetWriter(writer);

                string valueFromRegistry = null;

                try
                {
                    valueFromRegistry = registryReader.GetStringFromLocalMachine(Settings.RegistryKey, RegistryAccess.SHARE_VALUE_NAME);                    
                }
                catch (Exception e)
                {
                    // If the read fails, valueFromRegistry stays null, so the value written below
                    // is just shareName and it replaces whatever was stored.
                    Reporting.PostError("RegistryAccess.WriteShareNameToRegistry", "GetStringFromLocalMachine failed. {0}", e.Message);
                }

                // With a missing or empty list the name becomes the whole value; otherwise it is
                // prepended only if none of the split entries equals it.
                if (string.IsNullOrEmpty(valueFromRegistry))
                {
                    valueFromRegistry = shareName;
                }
                else if (Array.IndexOf(valueFromRegistry.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries), shareName) == -1)
                {
                    valueFromRegistry = string.Format("{0};{1}", shareName, valueFromRegistry);
                }

                try
                {
                    // The value is written even when the name was already present, in which case
                    // the same string is written back.
                    registryWriter.WriteStringToLocalMachine(Settings.RegistryKey, RegistryAccess.SHARE_VALUE_NAME, valueFromRegistry);
                }
                catch (Exception e)
                {
                    // The report carries the key, the value name and the full list that was to be
                    // stored.
                    string message = string.Format("(Parameters: {0}, {1}, {2})", Settings.RegistryKey, RegistryAccess.SHARE_VALUE_NAME, valueFromRegistry);
                    Reporting.PostError("RegistryAccess.WriteShareNameToRegistry", "WriteStringToLocalMachine failed. {0} {1}", e.Message, message);
                }
            }
        }

        //-----------------------------------------------------------------------------------------------

        public static void RemoveShareFromRegistry(string shareName)
        {
            RemoveShareFromRegistry(shareName, null, null);
        }
        /// <summary>
        /// Removes the first exact, case-sensitive match of shareName and writes back the rest; if
        /// nothing was stored or the read failed, nothing is written. Example: "a;b;a" minus "a"
        /// writes "b;a". Removing the last entry writes an empty string, which RegistryHandler
        /// turns into deleting the value.
        /// </summary>
        internal static void RemoveShareFromRegistry(string shareName, IRegistryReader reader, IRegistryWriter writer)
        {
            if (!string.IsNullOrEmpty(shareName))
            {
                IRegistryReader registryReader = GetReader(reader);
                IRegistryWriter registryWriter = GetWriter(writer);

                string valueFromRegistry = null;

                try
                {
                    valueFromRegistry = registryReader.GetStringFromLocalMachine(Settings.RegistryKey, RegistryAccess.SHARE_VALUE_NAME);
                }
                catch (Exception e)
                {
                    Reporting.PostError("RegistryAccess.RemoveShareFromRegistry", "GetStringFromLocalMachine failed. {0}", e.Message);
                }

                if (!string.IsNullOrEmpty(valueFromRegistry))
                {
                    List<string> shareNameList = new List<string>();
                    shareNameList.AddRange(valueFromRegistry.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
                    // List.Remove drops only the first occurrence and does nothing when the name
                    // is absent; the list is still written back, without any empty entries.
                    shareNameList.Remove(shareName);

                    valueFromRegistry = BuildStringFromList(shareNameList);

                    try
                    {
                        registryWriter.WriteStringToLocalMachine(Settings.RegistryKey, RegistryAccess.SHARE_VALUE_NAME, valueFromRegistry);
                    }
                    catch (Exception e)
                    {
                        string message = string.Format("(Parameters: {0}, {1}, {2})", Settings.RegistryKey, RegistryAccess.SHARE_VALUE_NAME, valueFromRegistry);
                        Reporting.PostError("RegistryAccess.RemoveShareFromRegistry", "WriteStringToLocalMachine failed. {0} {1}", e.Message, message);
                    }
                }
            }
        }

        //*********************************************************************************
        //* Private methods
        //*********************************************************************************
        private static string BuildStringFromList(List<string> shareNameList)
        {
            // Joins the entries with ';' and adds no trailing separator; an empty list gives an
            // empty string. Example: ["b","a"] gives "b;a".
            StringBuilder resultString = new StringBuilder();

            foreach (string s in shareNameList)
            {
                if (resultString.Length > 0)
                {
                    resultString.Append(";");
                }
                resultString.Append(s);
            }

            return resultString.ToString();
        }

        /// <summary>
        /// Returns the injected reader if one is given, otherwise a new RegistryHandler for this
        /// call.
        /// </summary>
        private static IRegistryReader GetReader(IRegistryReader reader)
        {
            if (reader != null)
            {
                return reader;
            }
            return new RegistryHandler();
        }

        /// <summary>
        /// Returns the injected writer if one is given, otherwise a new RegistryHandler for this
        /// call.
        /// </summary>
        private static IRegistryWriter GetWriter(IRegistryWriter writer)
        {
            if (writer != null)
            {
                return writer;
            }
            return new RegistryHandler();
        }
    }
}
