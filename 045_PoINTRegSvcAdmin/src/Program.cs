using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using PoINT.DORRODOR;

namespace PoINT.RegSvc.Admin
{
    internal static class Program
    {
        /// <summary>
        /// The language chosen in the language dialog takes effect here, at the next start.
        /// </summary>
        [STAThread]
        static void Main()
        {
            CultureInfo culture = LanguageManagement.GetCultureInfoFromRegistryLanguage();
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
