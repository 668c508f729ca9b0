/*
 * Starts the local cdserver process on demand when the client targets a server on this machine.
 * One process-wide instance holds a flag that enables this and the Process it last started or
 * found. UpdateAndStartServerProcess acts only when the flag is set and the given name equals this
 * machine's host name, ignoring case. It then reuses a running cdserver or launches cdserver.exe
 * from a sibling folder of the assembly's directory, logging through Reporting.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using PoINT.Tools.Logging;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace PoINT.DORRODOR.Net
{
    internal class ServerProcessController
    {
        private static object _padLock = new object();
        private static ServerProcessController _controller;
        /// <summary>
        /// False until a caller sets StartLocalServerProcess, so by default no process is ever
        /// started.
        /// </summary>
        private bool _startServerProcess;
        /// <summary>
        /// Holds the started or found process; once assigned, it is replaced only when a running
        /// cdserver is found.
        /// </summary>
        private Process _serverProcess;

        private ServerProcessController()
        {
        }

        public static ServerProcessController GetInstance()
        {
            // thread save singleton
            ServerProcessController controller;
            lock (_padLock)
            {
                if (_controller == null)
                {
                    lock (_padLock)
                    {
                        _controller = new ServerProcessController();
                    }
                }
                controller = _controller;
            }
            return controller;
        }

        public bool StartLocalServerProcess
        {
            get { return _startServerProcess; }
            set { _startServerProcess = value; }
        }

        public void UpdateAndStartServerProcess(string serverName)
        {
            if ( !String.IsNullOrEmpty(serverName) )
            {
                if (_startServerProcess) // Only create a local server process if required
                {
                    // find out if we need to start the server ourselfs
                    bool isLocalServer = false;
                    string machineName = GetMachineName();

                    // Only an exact host-name match counts as local, so names such as "localhost"
                    // or an IP address do not trigger a start.
                    if (String.Compare(serverName, machineName, true) == 0)
                    {
                        isLocalServer = true;
                    }

                    if (isLocalServer)
                    {
                        // GetProcessesByName takes the process name without the ".exe" extension.
                        Process[] processes = Process.GetProcessesByName("cdserver");
                        if (processes.Length == 0)
                        {
                            // start the server process
                            Assembly currentAssembly = Assembly.GetExecutingAssembly();
                            // The path is resolved relative to the assembly's directory, one level
                            // up. An assembly in ...\App\bin gives ...\App\cdserver\cdserver.exe.
                            DirectoryInfo currentDirectory = new DirectoryInfo(Path.GetDirectoryName(currentAssembly.Location));

                            // go one up
                            String serverPath = currentDirectory.Parent.FullName;

                            serverPath = Path.Combine(serverPath, "cdserver");
                            serverPath = Path.Combine(serverPath, "cdserver.exe");


                            // A start is attempted only while no Process object has been assigned,
                            // even a failed one. After that no further start is tried until a
                            // running cdserver is found and replaces the field.
                            if (_serverProcess == null)
                            {
                                // log some info
                                Reporting.GetInstance().PostLogEntry(LogType.Info, LogLevel.Normal, "Starting PoINT Publisher NG - Server process. (Server Path: '{0}')", serverPath);
                                _serverProcess = new Process();
                                _serverProcess.StartInfo.FileName = serverPath;

                                try
                                {
                                    _serverProcess.Start();
                                }
                                catch (Exception e)
                                {
                                    // A failed start is only logged as a warning; no exception
                                    // reaches the caller.
                                    Reporting.GetInstance().PostLogEntry(LogType.Warning, LogLevel.Full, "Starting the PoINT Publisher NG - Server process failed. {0}", e.Message);
                                }
                            }
                        }
                        else
                        {
                            // When several cdserver processes run, the first one returned is kept.
                            _serverProcess = processes[0];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prefers the DNS host name and falls back to Environment.MachineName only when
        /// Dns.GetHostName throws a SocketException.
        /// </summary>
        private static string GetMachineName()
        {
            string machineName = null;
            
            try
            {
                machineName = Dns.GetHostName();
            }
            catch (SocketException)
            {
                machineName = Environment.MachineName;
            }
            return machineName;
        }
   }
}
