/*
 * Entry point of the process. It reads the command line to decide between running as a console
 * program and running as a Windows service. It then sets the remoting lease times, the product
 * name and version, the culture from the registry and logging, and starts one mode or the other.
 * In console mode a ConnectionServer lives until Enter is pressed; in service mode the service
 * runs only if no other instance is found. The static properties expose the culture, the product
 * data and the program directory to the rest of the program.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting.Lifetime;
using System.ServiceProcess;
using System.Threading;

using PoINT.Tools.Logging;

namespace PoINT.CommSvc
{
    public class MainClass
    {
        /// <summary>
        /// Compared case-insensitively after a leading '/' or '-'.
        /// </summary>
        private const string DBG_SWITCH = "debug";

        private static CultureInfo currentCulture;
        private static string productName;
        private static string productVersion;

        private MainClass()
        {
        }

        private static void Main(string[] args)
        {
            // In debug mode the single-instance check runs before any setup; in service mode it
            // runs later, in StartAsService.
            bool debugMode = ContainsDebugSwitch(args);
            if (debugMode)
            {
                Console.WriteLine("PoINT Publisher NG - Communication Server (Debug Mode)");
                Console.WriteLine();

                // in Debug mode check whether other instance is already running
                if (IsInstanceRunning())
                {
                    Console.WriteLine("Another instance of PoINT Publisher NG - Communication Server is already running.");
                    Console.WriteLine("\nPress <enter> to exit.");
                    Console.ReadLine();
                    return;
                }
            }

            // These global lease defaults apply to leases created afterwards, and they are set
            // here before ConnectionServer marshals its object.
            LifetimeServices.LeaseTime = TimeSpan.FromMinutes(5);
            LifetimeServices.RenewOnCallTime = TimeSpan.FromMinutes(5);

            SetProductInfo();

            // read language setting and change culture
            SetCulture();

            // initialize logging
            Reporting.InitLogging();

            if (debugMode)
            {
                StartAsConsoleApp();
            }
            else
            {
                StartAsService();
            }
        }

        public static CultureInfo MainCulture
        {
            get { return currentCulture; }
        }

        public static string ProductName
        {
            get { return productName; }
        }

        public static string ProductVersion
        {
            get { return productVersion; }
        }

        /// <summary>
        /// Directory of the executing assembly's file; on failure the error is logged and an empty
        /// string is returned.
        /// </summary>
        public static string StartupPath
        {
            get
            {
                string path = string.Empty;
                try
                {
                    Assembly assembly = Assembly.GetExecutingAssembly();
                    DirectoryInfo tempDirInfo = Directory.GetParent(assembly.Location);
                    path = tempDirInfo.FullName;
                }
                catch (Exception ex)
                {
                    Reporting.PrintLog(LogType.Error, LogLevel.Error, "Failed to get startup path. {0}", ex.Message);
                }
                return path;
            }
        }

        /// <summary>
        /// Returns true if any process found by this process's name, or by module under Mono, has a
        /// different id. Any exception counts as no other instance.
        /// </summary>
        private static bool IsInstanceRunning()
        {
            bool isRunning = false;
            Process current = Process.GetCurrentProcess();

            try
            {
                Process[] runningInstances = Process.GetProcessesByName(current.ProcessName);

                // Under Mono other instances are named after the runtime (mono-sgen):
                // they are found by this program among their modules.
                if (Type.GetType("Mono.Runtime") != null)
                {
                    runningInstances = PoINT.Tools.RuntimeProcesses.GetByModule(current);
                }
                foreach (Process p in runningInstances)
                {
                    if (p.Id != current.Id)
                    {
                        isRunning = true;
                    }
                }
            }
            catch (Exception)
            {
                // Assuming that no other instance is running in
                // case there was an exception.
                isRunning = false;
            }
            return isRunning;
        }


        /// <summary>
        /// Reads the language from the registry with "en-US" as the default and maps it by prefix.
        /// "de-AT" becomes de-DE and "fr" becomes fr-FR. "it-IT" matches nothing, so the thread
        /// keeps its culture and MainCulture reports that existing culture.
        /// </summary>
        private static void SetCulture()
        {
            PoINT.Tools.Registry reg = new PoINT.Tools.Registry(PoINT.Tools.MainKey.LocalMachine);
            string language = reg.GetProfileString(Constants.REG_COMMSVR, Constants.REG_LANGUAGE, "en-US");

            // only change culture in case language is English, German or French
            currentCulture = Thread.CurrentThread.CurrentCulture;
            CultureInfo resourceCulture = null;
            if (language.StartsWith("en"))
            {
                resourceCulture = new CultureInfo("en-US");
            }
            else if (language.StartsWith("de"))
            {
                resourceCulture = new CultureInfo("de-DE");
            }
            else if (language.StartsWith("fr"))
            {
                resourceCulture = new CultureInfo("fr-FR");
            }

            if (resourceCulture != null)
            {
                // Changes both the formatting culture and the UI culture used for resource lookup,
                // but only on the current thread.
                Thread.CurrentThread.CurrentCulture = resourceCulture;
                Thread.CurrentThread.CurrentUICulture = resourceCulture;
                currentCulture = resourceCulture;
            }
        }

        private static void SetProductInfo()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            AssemblyName assemblyName = assembly.GetName();
            productName = assemblyName.Name;
            // Name and version come from the identity of the executing assembly.
            productVersion = assemblyName.Version.ToString();
        }

        /// <summary>
        /// "/DEBUG" and "-debug" match. "--debug" doesn't, because the remainder is "-debug". A
        /// lone "-" is skipped by the length check.
        /// </summary>
        private static bool ContainsDebugSwitch(string[] args)
        {
            bool debugFound = false;

            foreach (string s in args)
            {
                if (s[0] == '/' || s[0] == '-')
                {
                    if (s.Length > 1)
                    {
                        if (string.Compare(s.Substring(1), DBG_SWITCH, true) == 0)
                        {
                            debugFound = true;
                            break;
                        }
                    }
                }
            }

            return debugFound;
        }

        private static void StartAsConsoleApp()
        {
            try
            {
                // write start up message to log file
                Reporting.WriteInitialLogEntries();
            }
            catch (Exception)
            {
                // logging is optional -> ignore exceptions
            }

            // start service
            try
            {
                // Leaving the using block after Enter disposes the server, which unregisters the
                // channel and releases the object. "Server started." is printed once the channel
                // is registered, possibly while the server object is still being started on
                // another thread.
                using (new ConnectionServer())
                {
                    Console.WriteLine("Server started.");
                    Console.WriteLine("\nPress <enter> to stop server.\n");
                    Console.ReadLine();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Starting server failed.\nMessage: " + ex.Message);
                Console.WriteLine("Press <enter> to exit.");
                Console.ReadLine();
            }
        }

        private static void StartAsService()
        {
            ServiceBase[] ServicesToRun;
            Service service = new Service();
            ServicesToRun = new ServiceBase[] { service };

            // The check runs before ServiceBase.Run. If another instance exists, an error message
            // goes to service.WriteLogMessage and the process ends without running the service.
            if (IsInstanceRunning())
            {
                service.WriteLogMessage(Properties.Resources.IDS_ERROR_INSTANCE_RUNNING, EventLogEntryType.Error);
                return;
            }

            ServiceBase.Run(ServicesToRun);
        }
    }
}
