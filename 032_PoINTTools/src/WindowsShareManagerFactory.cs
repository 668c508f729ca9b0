/*
 * Public entry point of the library: it creates share managers and exposes the process-wide
 * settings and the error event. The static members forward to WindowsShareManager, Settings and
 * Reporting, and the explicit interface implementation lets callers depend on
 * IWindowsShareManagerFactory instead.
 */
namespace PoINT.Tools
{
    //*********************************************************************************
    //* WindowsShareManagerFactory
    //*********************************************************************************
    public class WindowsShareManagerFactory : IWindowsShareManagerFactory
    {
        private WindowsShareManagerFactory()
        {
        }

        /// <summary>
        /// Each call builds a new manager whose constructor already releases the shares listed in
        /// the registry, so RegistryKey should be set before this call.
        /// </summary>
        public static IWindowsShareManager GetNewInstance(string basePath)
        {
            return new WindowsShareManager(basePath);
        }

        internal static IWindowsShareManager GetNewInstance(string basePath, IWindowsShareFactory windowsShareFactory,
            IRegistryReader reader, IRegistryWriter writer)
        {
            return new WindowsShareManager(basePath, windowsShareFactory, reader, writer);
        }

        /// <summary>
        /// Same result as the static GetNewInstance.
        /// </summary>
        IWindowsShareManager IWindowsShareManagerFactory.GetInstance(string basePath)
        {
            return GetNewInstance(basePath);
        }

        //
        // Settings
        //
        public static string BaseShareName
        {
            get { return Settings.BaseShareName; }
            set { Settings.BaseShareName = value; }
        }

        //Registry Key
        public static string RegistryKey
        {
            get { return Settings.RegistryKey; }
            set { Settings.RegistryKey = value; }
        }

        //
        // Error reporting
        //
        public static event MessageHandler ErrorReported
        {
            // Handlers attached here receive every error the library posts through Reporting until
            // they are removed.
            add { Reporting.RegisterErrorHandler(value); }
            remove { Reporting.UnregisterErrorHandler(value); }
        }
    }
}
