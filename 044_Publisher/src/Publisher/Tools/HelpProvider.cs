using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Windows.Forms;

namespace Publisher.Tools
{
    /// <summary>
    /// Class provides online help activation functionality.
    /// </summary>
    internal class HelpProvider
    {
        // data members
        private static Process _helpProcess;

        // constructors
        private HelpProvider()
        {
        }

        // public methods
        /// <summary>
        /// <para>Displays the online help.</para>
        /// </summary>
        /// <returns>
        /// <para>Nothing.</para>
        /// </returns>
        public static void DisplayHelp()
        {
            DisplayHelp(null);
        }

        /// <summary>
        /// <para>Displays the online help for the given topic.</para>
        /// </summary>
        /// <param name="topic">
        /// <para>Topic to be displayed.</para>
        /// </param>
        /// <returns>
        /// <para>Nothing.</para>
        /// </returns>
        public static void DisplayHelp(string topic)
        {
            // Only one help viewer is kept open: any earlier one is killed first, and a failure to
            // kill it (for example, because it already exited) is ignored.
            if (_helpProcess != null)
            {
                try
                {
                    _helpProcess.Kill();
                }
                catch (Exception)
                {
                }
                _helpProcess = null;
            }

            _helpProcess = new Process();
            try
            {
                // hh.exe is looked up in the parent folder of the system directory.
                _helpProcess.StartInfo.FileName = Path.Combine(
                    Path.GetDirectoryName(Environment.GetFolderPath(Environment.SpecialFolder.System)), "hh.exe");

                // With no topic the whole help file opens; otherwise the topic page is addressed
                // inside the compiled help file under /Documents/.
                if (String.IsNullOrEmpty(topic))
                {
                    _helpProcess.StartInfo.Arguments = String.Format(
                        "{0}/{1}", Application.StartupPath, GetLanguageDependendOnlineHelpName());
                }
                else
                {
                    _helpProcess.StartInfo.Arguments = String.Format(
                        "mk:@MSITStore:{0}/{1}::/Documents/{2}",
                        Application.StartupPath, GetLanguageDependendOnlineHelpName(), topic);
                }

                _helpProcess.Start();
            }
            catch (Exception)
            {
                // Without hh.exe (Mono has no system directory) there is no help; the window
                // that asked for it stays.
                _helpProcess = null;
            }
        }

        /// <summary>
        /// <para>Gets the relative path of the language dependent online help file.</para>
        /// </summary>
        /// <returns>
        /// <para>Relative path of the help file.</para>
        /// </returns>
        public static string GetLanguageDependendOnlineHelpName()
        {
            return String.Concat(
                GetLanguageTokenFromCurrentCulture(),
                @"\",
                "Fabrikam Publisher NG - Client.chm");
        }

        // private methods
        /// <summary>
        /// <para>Gets the language specific abbreviation from the actual culture</para>
        /// </summary>
        /// <returns>
        /// <para>Language token.</para>
        /// </returns>
        private static string GetLanguageTokenFromCurrentCulture()
        {
            // Cultures other than the four matched below, and a null culture, fall back to "en".
            string lang = "en";

#if NO_PUBLISHER_SETTINGS
            // Linked without the Publisher's Program (RegSvcAdmin): the UI thread's culture.
            CultureInfo culture = Application.CurrentCulture;
#else
            CultureInfo culture = Program.CurrentCulture;
#endif
            if (culture != null)
            {
                if (culture.Name.StartsWith("en"))
                {
                    lang = "en";
                }
                else if (culture.Name.StartsWith("de"))
                {
                    lang = "de";
                }
                else if (culture.Name.StartsWith("fr"))
                {
                    lang = "fr";
                }
                else if (culture.Name.StartsWith("ja"))
                {
                    lang = "ja";
                }
            }
            return lang;
        }
    }
}
