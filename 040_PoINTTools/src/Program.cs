/*
 * Starts the log viewer. It reads a file path, a language code and a refresh switch from the
 * command line. Without a language code it uses the system language if supported, otherwise
 * English. It then sets the thread's culture and UI culture and runs the main form with those
 * settings.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;

namespace PoINT.Tools
{
    internal class Program
    {
        private Program()
        {
        }

        [STAThread]
        static void Main(string[] args)
        {
            string commandLineParameterLang = null;
            string commandLineParameterPath = null;
            bool commandLineDisableRefresh = false;        

            Application.EnableVisualStyles();
            Application.DoEvents();

            // A bare argument is the file path, "/norefresh" turns off refresh, and any other "/x"
            // is a language code. The last one given wins. A switch holds no second "/", so an
            // absolute path on Mono ("/var/log/x.log") stays a path.
            foreach (string param in args)
            {
                if (param.StartsWith("/") && param.IndexOf('/', 1) == -1)
                {
                    if (string.Compare(param, "/norefresh", true) == 0)
                    {
                        commandLineDisableRefresh = true;
                    }
                    else
                    {
                        // The code is stored without the slash and in lower case, so "/DE" becomes
                        // "de" as SetCurrentCulture expects.
                        commandLineParameterLang = param.Substring(1, param.Length - 1).ToLower();
                    }
                }
                else
                {
                    commandLineParameterPath = param;
                }
            }

            if (commandLineParameterLang == null)
            {
                commandLineParameterLang = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
                // Only the four languages SetCurrentCulture knows are taken from the system.
                if (!(commandLineParameterLang.Equals("en") || commandLineParameterLang.Equals("de") || commandLineParameterLang.Equals("fr") || commandLineParameterLang.Equals("ja")))
                {
                    commandLineParameterLang = "en";
                }
            }

            SetCurrentCulture(commandLineParameterLang);

            LogViewerForm lvf = new LogViewerForm(commandLineParameterPath, commandLineParameterLang);
            lvf.DisableRefresh = commandLineDisableRefresh;
            Application.Run(lvf);
        }

        /// <summary>
        /// Sets formatting and resource culture for the UI thread. An unknown code given on the
        /// command line leaves both unchanged, though the form still gets that code.
        /// </summary>
        private static void SetCurrentCulture(string langId)
        {
            CultureInfo ci = null;

            if (langId.Equals("en"))
            {
                ci = new System.Globalization.CultureInfo("en-US");
            }
            else if (langId.Equals("de"))
            {
                ci = new System.Globalization.CultureInfo("de-DE");
            }
            else if (langId.Equals("fr"))
            {
                ci = new System.Globalization.CultureInfo("fr-FR");
            }
            else if (langId.Equals("ja"))
            {
                ci = new System.Globalization.CultureInfo("ja-JP");
            }

            if (ci != null)
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = ci;
                System.Threading.Thread.CurrentThread.CurrentUICulture = ci;
            }
        }
    }
}
