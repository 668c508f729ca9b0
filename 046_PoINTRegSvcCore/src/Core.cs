using System;
using System.Net.Sockets;
using Microsoft.Win32;
using System.IO;
using System.Threading;
using PoINT.Net;

namespace PoINT.RegSvc.Core
{
    /// <summary>
    /// Implements the functionality of the frontend administration application of the
    /// PoINT registration and cluster service. This include the changing of configuration and
    /// registration information.
    /// </summary>
    public class Core : IDisposable
    {
        #region Initialization and disposition

        /// <summary>
        /// Initializes a new instance of the <see cref="Core"/> class.
        /// </summary>
        public Core()
        {
            // For binary and XML serialization on the client side the appropriated
            // channel must be used.
            TcpChannelProvider.RegisterTcpChannel();
        }

        /// <summary>
        /// Disposes all allocated ressources of this instance.
        /// </summary>
        public void Dispose()
        {
            TcpChannelProvider.UnregisterTcpChannel();
        }
        #endregion

        #region Functions

        /// <summary>
        /// Gets a list of <see cref="ServerInfo"/> objects, that contaion informations
        /// about the registration and cluster servers of the network.
        /// </summary>
        /// <returns>An array of <see cref="ServerInfo"/> objects.</returns>
        /// <exception cref="CoreException">Getting the data from the PoINT registration
        /// service has failed.</exception>
        public ServerInfo[] GetServerInfoList()
        {
            return RegSvcClient.GetServerInfoList();
        }

        /// <summary>
        /// Gets a list of <see cref="UserInfo"/> objects, that are necessary for the 
        /// authentication on cluster servers.
        /// </summary>
        /// <returns>An array of <see cref="UserInfo"/> objects.</returns>
        /// <exception cref="CoreException">Getting the data from the PoINT cluster service
        /// has failed.</exception>
        public UserInfo[] GetUserInfoList()
        {
            return ClusterSvcClient.GetUserInfoList();
        }

        /// <summary>
        /// Set a list of <see cref="ServerInfo"/> objects, that contaion informations
        /// about the registration and cluster servers of the network.
        /// </summary>
        /// <param name="serverInfoList">An array of <see cref="ServerInfo"/> objects.</param>
        /// <exception cref="CoreException">Sending the data to the PoINT registration
        /// service has failed.</exception>
        public void SetServerInfoList(ServerInfo[] serverInfoList)
        {
            if (serverInfoList == null)
            {
                throw new ArgumentNullException("serverInfoList");
            }

            RegSvcClient.SetServerInfoList(serverInfoList);
        }

        /// <summary>
        /// Sets a list of <see cref="UserInfo"/> objects, that are necessary for the 
        /// authentication on cluster servers.
        /// </summary>
        /// <param name="userInfoList">An array of <see cref="UserInfo"/> objects.</param>
        /// <exception cref="CoreException">Sending the data to the PoINT cluster service
        /// has failed.</exception>
        public void SetUserInfoList(UserInfo[] userInfoList)
        {
            if (userInfoList == null)
            {
                throw new ArgumentNullException("userInfoList");
            }

            ClusterSvcClient.SetUserInfoList(userInfoList);
        }

        /// <summary>
        /// Gets a <see cref="ClusterParameters"/> object that contains cluster configuration
        /// data from the PoINT cluster service.
        /// </summary>
        /// <returns>A <see cref="ClusterParameters"/> object.</returns>
        /// <exception cref="CoreException">Getting the data from the PoINT cluster service
        /// has failed.</exception>
        public ClusterParameters GetParameters()
        {
            return ClusterSvcClient.GetParameters();
        }

        /// <summary>
        /// Sets a <see cref="ClusterParameters"/> object. This object contains configuration 
        /// data to the PoINT cluster service
        /// </summary>
        /// <param name="parameters">A <see cref="ClusterParameters"/> object.</param>
        /// <exception cref="CoreException">Sending the data to the PoINT cluster service
        /// has failed.</exception>
        public void SetParameters(ClusterParameters parameters)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            ClusterSvcClient.SetParameters(parameters);
        }

        /// <summary>
        /// Gets the windows account name that is used from the cluster service.
        /// </summary>
        /// <returns>The windows account name that is used from the cluster service.</returns>
        /// <exception cref="CoreException">Getting the account name from the system has failed.</exception>
        public string GetClusterAccountName()
        {
            return ClusterSvcClient.GetAcountName();
        }

        /// <summary>
        /// Sets the <paramref name="userName"/> and the <paramref name="password"/> as the account
        /// that the cluster service should use.
        /// </summary>
        /// <param name="userName">User name of the cluster service.</param>
        /// <param name="password">Password of the cluster service.</param>
        public void SetClusterAccount(string userName, string password)
        {
            if (String.IsNullOrEmpty(userName))
            {
                throw new ArgumentNullException("userName");
            }
            ClusterSvcClient.SetAccount(userName, password);
        }

        /// <summary>
        /// Sets the name and path of the registration service configuration file.
        /// </summary>
        /// <param name="configPath">Name and path of the configuration file.</param>
        public void SetRegSvcConfigPath(string configPath)
        {
            if (string.IsNullOrEmpty(configPath))
            {
                throw new ArgumentNullException("configPath");
            }
            RegSvcClient.SetConfigPath(configPath);
        }

        /// <summary>
        /// Restarts the cluster service.
        /// </summary>
        public void RestartClusterService()
        {
            ServiceControl.RestartService();
            // Polls until the service answers, giving up after five minutes of waiting.
            Timeout timeout = new Timeout(5);   // five minutes
            bool timeoutOccured = true;
            while (timeoutOccured)
            {
                try
                {
                    // A successful parameter read is used as proof that the restarted service
                    // accepts remoting calls.
                    ClusterSvcClient.GetParameters();
                    timeoutOccured = false;
                }
                catch (CoreException)
                {
                    // The CoreException is rethrown when the time limit runs out or the service
                    // has stopped, so a crashed service fails fast instead of waiting the full
                    // timeout.
                    if (timeout.Elapsed)
                    {
                        throw;
                    }
                    if (!ServiceControl.IsServiceRunning())
                    {
                        throw;
                    }
                    // Waits one second between polls so that connection attempts do not spin.
                    Thread.Sleep(1000);
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether the cluster service is installed on
        /// this machine or not.
        /// 
        /// If the application starts up, a windows registry key of the cluster service
        /// is searched. 
        /// If the registry key is not available (maybe because of missing access rights),
        /// the existance of the ClusterService.exe is searched afterwards.
        /// </summary>
        /// <value>
        /// True if the cluster service is installed; otherwise, false.
        /// </value>
        /// <exception cref="CoreException">Trying to access the registry has failed.</exception>
        public bool IsClusterServiceInstalled
        {
            get
            {
                bool ret = false;

                // The file check is only a fallback for when the registry lookup fails or finds
                // nothing.
                ret = IsRegistryKeyPresent();
                if (!ret)
                {
                    ret = IsApplicationFilePresent();
                }

                return ret;
            }
        }

        #endregion

        #region IsClusterServiceInstalled functions

        /// <summary>
        /// Indicates whether the cluster service registry key is present or not.
        /// </summary>
        /// <returns>True if the registry key is present; otherwise, false.</returns>
        internal static bool IsRegistryKeyPresent()
        {
            bool ret = false;

            // Registry.LocalMachine is a shared static key and is not disposed here.
            RegistryKey rootKey = Registry.LocalMachine;
            {
                try
                {
                    // Only the presence of the service key is checked; no values under it are
                    // read.
                    using (RegistryKey key = rootKey.OpenSubKey(
                        @"SYSTEM\CurrentControlSet\Services\PPClusSvr"))
                    {
                        ret = (key != null);
                    }
                }
                catch
                {
                    // The registry key is not present or
                    // we don't have the rights to read it
                }
            }

            return ret;
        }

        /// <summary>
        /// Indicates whether the cluster service application file is present or not.
        /// </summary>
        /// <returns>True if the application file is present; otherwise, false.</returns>
        internal static bool IsApplicationFilePresent()
        {
            bool ret = false;
            string startupPath = GetStartupPath();
            if (!string.IsNullOrEmpty(startupPath))
            {
                try
                {
                    // Going up two directories from this assembly's file leads to the installation
                    // root, which is expected to contain ClusSvr\ClusterService.exe.
                    startupPath = Path.GetDirectoryName(startupPath);
                    startupPath = Path.GetDirectoryName(startupPath);
                    startupPath = Path.Combine(startupPath, "ClusSvr");
                    startupPath = Path.Combine(startupPath, "ClusterService.exe");
                    ret = File.Exists(startupPath);
                }
                catch
                {
                    // The file is not present or
                    // we don't have the rights to read it
                }
            }
            return ret;
        }

        /// <summary>
        /// Gets the startup path of the current process.
        /// </summary>
        /// <returns>The startup path of the current process.</returns>
        internal static string GetStartupPath()
        {
            string ret = null;

            System.Reflection.Assembly assembly = 
                System.Reflection.Assembly.GetExecutingAssembly();

            if (assembly != null)
            {
                ret = assembly.Location;
            }

            return ret;
        }

        #endregion

        #region Timeout

        private class Timeout
        {

            private long _endTimeInTicks;

            /// <summary>
            /// Initialises a new instance of type Timeout.
            /// </summary>
            /// <param name="timeoutIntervalInMinutes">Timeout interval in minutes.</param>
            public Timeout(int timeoutIntervalInMinutes)
            {
                // Uses local wall-clock time, so changing the system clock or a daylight-saving
                // shift moves the deadline.
                _endTimeInTicks = DateTime.Now.Ticks + 
                    TimeSpan.FromMinutes(timeoutIntervalInMinutes).Ticks;    
            }

            /// <summary>
            /// Gets a value indicating whether the timeout has elapsed.
            /// </summary>
            /// <value>True if the timeout has elapsed; otherwise, false.</value>
            public bool Elapsed
            {
                get { return DateTime.Now.Ticks >= _endTimeInTicks; }
            }
        }

        #endregion
    }
}
