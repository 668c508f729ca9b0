// Stands in for the Windows service control manager as System.ServiceProcess.ServiceController and the
// service configuration calls (QueryServiceConfig, ChangeServiceConfig of advapi32.dll) reach it. A service
// is registered as on Windows under HKLM\SYSTEM\CurrentControlSet\Services\<name> (ImagePath, ObjectName),
// plus the stand-in's own value Port: it counts as running when that port answers on the local machine and
// as starting while its program runs without answering. Start runs the program under mono-service (lock
// file <temp>/<name>.lock), Stop sends SIGTERM to the processes running the program. The account is kept
// in ObjectName; the password is not kept and the program runs under the caller's account.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;
using Microsoft.Win32;

namespace PoINT.RegSvc.Core
{
    internal class ServiceController
    {
        private const string SERVICES_KEY = @"SYSTEM\CurrentControlSet\Services";
        private const int SIGTERM = 15;
        private const int EPERM = 1;
        private const int ERROR_ACCESS_DENIED = 5;

        private string _serviceName;

        [DllImport("libc", SetLastError = true)]
        private static extern int kill(int pid, int sig);

        public ServiceController(string serviceName)
        {
            _serviceName = serviceName;
        }

        public ServiceControllerStatus Status
        {
            get
            {
                ServiceControllerStatus status = ServiceControllerStatus.Stopped;
                if (IsPortAnswering(Convert.ToInt32(GetValue("Port"))))
                {
                    status = ServiceControllerStatus.Running;
                }
                else if (GetProcessIds().Length > 0)
                {
                    status = ServiceControllerStatus.StartPending;
                }
                return status;
            }
        }

        /// <summary>
        /// The account the service runs as (QueryServiceConfig's lpServiceStartName).
        /// </summary>
        public string StartName
        {
            get { return (string)GetValue("ObjectName"); }
        }

        public void Start()
        {
            if (Status != ServiceControllerStatus.Stopped)
            {
                throw new InvalidOperationException(String.Format(
                    "Cannot start service {0} on computer '.'. An instance of the service is already running.", _serviceName));
            }
            string program = GetProgram();
            ProcessStartInfo startInfo = new ProcessStartInfo("mono-service", String.Format(
                "-l:\"{0}\" -m:{1} -d:\"{2}\" \"{3}\"", GetLockFile(), _serviceName, Path.GetDirectoryName(program), program));
            startInfo.UseShellExecute = false;
            using (Process process = Process.Start(startInfo))
            {
                // mono-service forks the service off and returns.
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new InvalidOperationException(String.Format(
                        "Cannot start service {0} on computer '.'. mono-service ended with {1}.", _serviceName, process.ExitCode));
                }
            }
        }

        public void Stop()
        {
            int[] processIds = GetProcessIds();
            if (processIds.Length == 0)
            {
                throw new InvalidOperationException(String.Format(
                    "Cannot stop {0} service on computer '.'. The service has not been started.", _serviceName));
            }
            foreach (int processId in processIds)
            {
                if (kill(processId, SIGTERM) != 0 && Marshal.GetLastWin32Error() == EPERM)
                {
                    throw new InvalidOperationException(String.Format(
                        "Cannot stop {0} service on computer '.'.", _serviceName), new Win32Exception(ERROR_ACCESS_DENIED));
                }
            }
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            DateTime end = DateTime.UtcNow + timeout;
            while (Status != desiredStatus)
            {
                if (DateTime.UtcNow >= end)
                {
                    throw new System.ServiceProcess.TimeoutException(
                        "Time out has expired and the operation has not been completed.");
                }
                Thread.Sleep(250);
            }
        }

        /// <summary>
        /// Sets the account the service runs as (ChangeServiceConfig's lpServiceStartName).
        /// </summary>
        public void ChangeAccount(string startName, string password)
        {
            using (RegistryKey key = OpenServiceKey(true))
            {
                key.SetValue("ObjectName", startName);
            }
        }

        private RegistryKey OpenServiceKey(bool writable)
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(SERVICES_KEY + @"\" + _serviceName, writable);
            if (key == null)
            {
                throw new InvalidOperationException(String.Format(
                    "Service {0} was not found on computer '.'.", _serviceName));
            }
            return key;
        }

        private object GetValue(string name)
        {
            using (RegistryKey key = OpenServiceKey(false))
            {
                return key.GetValue(name);
            }
        }

        /// <summary>
        /// The program of the service, ImagePath without the quotes Windows puts around it.
        /// </summary>
        private string GetProgram()
        {
            return ((string)GetValue("ImagePath")).Trim('"');
        }

        private string GetLockFile()
        {
            return Path.Combine(Path.GetTempPath(), _serviceName + ".lock");
        }

        private static bool IsPortAnswering(int port)
        {
            bool answering = false;
            using (TcpClient client = new TcpClient())
            {
                try
                {
                    client.Connect(IPAddress.Loopback, port);
                    answering = true;
                }
                catch (SocketException)
                {
                }
            }
            return answering;
        }

        /// <summary>
        /// The processes whose command line names the service's program, under mono-service or
        /// started by hand.
        /// </summary>
        private int[] GetProcessIds()
        {
            string programName = Path.GetFileName(GetProgram());
            int ownId = Process.GetCurrentProcess().Id;
            List<int> processIds = new List<int>();
            foreach (string directory in Directory.GetDirectories("/proc"))
            {
                int processId;
                if (Int32.TryParse(Path.GetFileName(directory), out processId) && processId != ownId)
                {
                    try
                    {
                        foreach (string argument in File.ReadAllText(Path.Combine(directory, "cmdline")).Split('\0'))
                        {
                            if (String.Compare(Path.GetFileName(argument), programName, true) == 0)
                            {
                                processIds.Add(processId);
                                break;
                            }
                        }
                    }
                    catch (IOException)
                    {
                        // The process has ended meanwhile.
                    }
                }
            }
            return processIds.ToArray();
        }
    }
}
