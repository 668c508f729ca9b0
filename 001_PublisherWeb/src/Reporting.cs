/*
 * Static logging helpers. WriteLogEntry formats a message and appends it, with a time stamp and
 * the module name, to a fixed log file under the common application data folder.
 * DebugWriteLogEntry has an empty body, so every debug call has no effect.
 */
using System;
using System.IO;

namespace Publisher.Web
{
    public class Reporting
    {
        //Konstruktoren
        private Reporting()
        {
        }

        //Methoden
        public static void DebugWriteLogEntry(string module, string message, params object[] args)
        {
        }

        public static void WriteLogEntry(string module, string message, params object[] args)
        {
            try
            {
                string filePath = GetLogPath();
                // Any failure is swallowed and the entry lost, for example a missing folder (this
                // code does not create it), a locked file or a malformed format string.
                using (FileStream stream = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.Read))
                {
                    using (StreamWriter writer = new StreamWriter(stream))
                    {
                        // {0:T} is the current culture's long time pattern, with no date.
                        writer.WriteLine("{0:T} - [{1}] {2}", DateTime.Now, module, string.Format(message, args));
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private static string GetLogPath()
        {
            string filePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            filePath = Path.Combine(filePath, "PoINT");
            filePath = Path.Combine(filePath, "PoINT Publisher");
            filePath = Path.Combine(filePath, "webclient.log");
            return filePath;
        }
    }
}
