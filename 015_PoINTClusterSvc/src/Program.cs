/*
 * Entry point of the cluster service. Main sets the thread culture from the registry, starts
 * global logging and registers a TCP channel through TcpChannelProvider. Only if that registration
 * succeeds does it run either an interactive console session, when a debug switch is given, or the
 * Windows service, and it always unregisters the channel afterwards. Both paths refuse to start
 * when another process of this program is found. In console mode, log messages are echoed to the
 * console and also written to the job or global log.
 */
using System;
using System.Diagnostics;
using System.ServiceProcess;
using System.Threading;

using PoINT.Net;
using PoINT.ClusterSvc.Core;
using System.Runtime.Remoting.Lifetime;
using ClusterInterfaces;
using System.Globalization;

namespace PoINT.ClusterSvc
{
    class Program
    {
        private const string DBG_SWITCH = "debug"; 

        static void Main(string[] args)
        {
            Program.InitCulture();

            Reporting.InitGlobalLogging();
            
            // A registration failure is logged and ends Main without starting either mode.
            bool registerTcpChannelSuccess = true;

            // Registriert einen TCP Kanal
            try
            {
                TcpChannelProvider.RegisterTcpChannel();
            }
            catch (Exception ex)
            {
                ClusterInterfaces.Reporting.LogException(null, LogType.Error, LogLevel.Error, Properties.Resources.ErrorRegisterTCPChannelFailed, ex);
                registerTcpChannelSuccess = false;
            }

            if (registerTcpChannelSuccess)
            {
                try
                {
                    // Console mode is tried first; the service is started only when no debug
                    // switch was found among the arguments.
                    if (!Program.StartAsConsoleApp(args))
                    {
                        Program.StartAsService();
                    }
                }
                finally
                {
                    // Stoppt den TCP Kanal
                    try
                    {
                        // Errors here are logged and swallowed so they do not replace an exception
                        // already propagating from the startup code.
                        TcpChannelProvider.UnregisterTcpChannel();
                    }
                    catch (Exception ex)
                    {
                        ClusterInterfaces.Reporting.LogException(null, LogType.Error, LogLevel.Error, Properties.Resources.ErrorUnregisterTCPChannelFailed, ex);
                    }
                }
            }
        }

        private static void InitCulture()
        {
            // The Language value under the Control Server key wins; when it is absent the current
            // culture name is used, which keeps the existing culture.
            string cultureName = RegistryAccess.GetValue("SOFTWARE\\PoINT\\PoINT Publisher\\Control Server", "Language", Thread.CurrentThread.CurrentCulture.Name);

            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Only the prefix counts: de-AT or de maps to de-DE, while a name such as es-ES
            // matches none and leaves the current culture in place.
            if (cultureName.StartsWith("en")) culture = new CultureInfo("en-US");
            if (cultureName.StartsWith("de")) culture = new CultureInfo("de-DE");
            if (cultureName.StartsWith("fr")) culture = new CultureInfo("fr-FR");
            if (cultureName.StartsWith("ja")) culture = new CultureInfo("ja-JP");

            if (culture != null)
            {
                // Setting the UI culture as well makes resource lookups, such as the localized
                // error messages, follow the chosen language.
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }

        [Conditional("DEBUG")]
        private static void InitLeaseTimes()
        {
            ConsoleColor defaultColor = Console.ForegroundColor;
            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.WriteLine("!!! Using short lease times !!!");
            Console.ForegroundColor = defaultColor;

            LifetimeServices.LeaseTime = TimeSpan.FromSeconds(30);
            LifetimeServices.LeaseManagerPollTime = TimeSpan.FromSeconds(10);
            LifetimeServices.RenewOnCallTime = TimeSpan.FromSeconds(30);
            LifetimeServices.SponsorshipTimeout = TimeSpan.FromSeconds(1);
        }

        private static void StartAsService()
        {
            ServiceBase[] servicesToRun;
            Service service = new Service();
            servicesToRun = new ServiceBase[] { service };

            if (Program.IsInstanceRunning())
            {
                // A second instance is not run; the refusal is recorded as an event log entry
                // through the service instead.
                service.WriteEventLogEntry(Properties.Resources.ErrorInstanceRunning);
            }
            else
            {
                // ServiceBase.Run blocks until the service is stopped, so the channel cleanup in
                // Main runs only afterwards.
                ServiceBase.Run(servicesToRun);
            }
        }

        private static bool StartAsConsoleApp(string[] args)
        {
            // Each argument is checked. A leading slash or dash followed by debug in any letter
            // case, such as -DEBUG or /Debug, selects console mode. --debug does not match,
            // because the text after the first character is -debug. Each matching argument starts
            // its own console session in turn.
            bool debugFlagFound = false;

            // ueberprueft, ob der Service als Konsolenanweungung gestartet werden soll
            foreach (string argument in args)
            {
                if (argument.Length > 0)
                {
                    if ((argument[0] == '/') || (argument[0] == '-'))
                    {
                        if (string.Compare(argument.Substring(1), DBG_SWITCH, true) == 0)
                        {
                            debugFlagFound = true;
                            Console.WriteLine("PoINT Publisher NG - Cluster Service (Debug Mode)");

                            if (Program.IsInstanceRunning())
                            {
                                Console.WriteLine("Another instance of PoINT Publisher NG - Cluster Service is already running.");
                                Console.WriteLine("\nPress <enter> to exit.");
                                Console.ReadLine();
                            }
                            else
                            {
                                // Routes log messages to Reporting_LogMessageGenerated so they
                                // show on the console during the session.
                                ClusterInterfaces.Reporting.RegisterLogMessageEventHandler(Reporting_LogMessageGenerated);

                                // Startet den Service
                                try
                                {
                                    // The host is disposed before the registry service client, so
                                    // the cluster core and the host's own channel are closed
                                    // first. An exception from either is printed with its stack
                                    // trace, and the session waits for enter.
                                    using (RegSvcClient regSvcClient = new RegSvcClient())
                                    {
                                        using (ClusterSvcHost host = new ClusterSvcHost())
                                        {
                                            host.Connect(regSvcClient);

                                            Console.WriteLine("\nPress <enter> to stop service.\n");
                                            Console.ReadLine();

                                            host.Disconnect();
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Console.WriteLine("Starting the service failed.\nMessage: " + ex.Message);
                                    Console.WriteLine(" StackTrace: " + ex.StackTrace);
                                    Console.WriteLine("\nPress <enter> to stop service.\n");
                                    Console.ReadLine();
                                }
                            }
                        }
                    }
                }
            }

            // True when at least one debug switch was seen, which tells Main not to start the
            // service.
            return debugFlagFound;
        }

        internal static void Reporting_LogMessageGenerated(object sender, LogMessageEventArgs args)
        {
            // Every message goes to the console. It then goes to the job log when it carries a log
            // file path, and to the global log otherwise.
            Reporting.WriteToConsole(args);
            if (!string.IsNullOrEmpty(args.LogFilePath))
            {
                Reporting.WriteToJobLog(args);
            }
            else
            {
                Reporting.WriteToGlobalLog(args);
            }
        }

        private static bool IsInstanceRunning()
        {
            // Reports whether a process other than this one runs the same program.
            bool instanceIsRunning = false;

            Process currentProcess = Process.GetCurrentProcess();

            try
            {
                // Search for other running processes with the same image file name as the current process
                Process[] sameNameProcesses = Process.GetProcessesByName(currentProcess.ProcessName);

                // Under Mono other instances are named after the runtime (mono-sgen):
                // they are found by this program among their modules.
                if (Type.GetType("Mono.Runtime") != null)
                {
                    sameNameProcesses = PoINT.Tools.RuntimeProcesses.GetByModule(currentProcess);
                }

                foreach (Process instance in sameNameProcesses)
                {
                    // The current process is excluded by its id, so only a different process
                    // counts as a running instance.
                    if (currentProcess.Id != instance.Id)
                    {
                        instanceIsRunning = true;
                    }
                }
            }
            catch (Exception)
            {
                // If enumerating processes fails, the check reports no other instance, so startup
                // goes ahead.
                instanceIsRunning = false;
            }

            return instanceIsRunning;
        }
    }
}
