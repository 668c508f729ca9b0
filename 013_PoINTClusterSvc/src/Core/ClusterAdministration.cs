/*
 * Exposes the cluster service's administration calls to remote callers: reading and replacing the
 * user list, and reading and writing the cluster parameters. Each public call first checks that
 * the caller belongs to the local administrators group (or, with no Windows identity, that it
 * calls from this machine) and throws ClusterAdminException with NoPermission otherwise.
 * Parameters are read from and written to the shared ClusterConfiguration instance held by
 * ClusterConfigurationManager. When a new temporary path is requested, the configuration file is
 * moved there, the registry override is updated, the configuration is saved, and TempPathChanged
 * is raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting;
using PoINT.ClusterSvc;

namespace PoINT.ClusterSvc.Core
{
    internal class ClusterAdministration : MarshalByRefObject, IClusterSvcAdmin
    {
        /// <summary>
        /// Static, so subscribers are notified whichever remoted instance handled SetParameters; it
        /// is raised only after a relocation succeeded and the configuration was saved.
        /// </summary>
        internal static event EventHandler TempPathChanged;

        #region IClusterSvcAdmin Members

        /// <summary>
        /// Copies the InfoObject of each entry held by UserManagement into a new array, so callers
        /// receive the transfer form rather than the core objects.
        /// </summary>
        public PoINT.ClusterSvc.UserInfo[] GetUserInfoList()
        {
            if (!IsLocalAdmin())
                throw new ClusterAdminException(ErrorCode.NoPermission);

            List<PoINT.ClusterSvc.UserInfo> userInfoList = new List<PoINT.ClusterSvc.UserInfo>();

            foreach (Core.UserInfo userInfo in UserManagement.GetInstance().UserInfos)
            {
                userInfoList.Add(userInfo.InfoObject);
            }

            return userInfoList.ToArray();
        }

        /// <summary>
        /// The null check comes before the permission check, so a null argument fails with
        /// ArgumentNullException even for non-admins. The whole list is replaced in one assignment;
        /// an empty array leaves UserManagement with no users.
        /// </summary>
        public void SetUserInfoList(PoINT.ClusterSvc.UserInfo[] userInfoList)
        {
            if (userInfoList == null)
                throw new ArgumentNullException("userInfoList");

            if (!IsLocalAdmin())
                throw new ClusterAdminException(ErrorCode.NoPermission);

            List<Core.UserInfo> processedUserList = new List<Core.UserInfo>();
            foreach(PoINT.ClusterSvc.UserInfo userInfo in userInfoList)
            {
                processedUserList.Add(new Core.UserInfo(userInfo));
            }

            UserManagement.GetInstance().UserInfos = processedUserList.ToArray();
        }

        /// <summary>
        /// Maps the stored XML parameters onto the transfer object. The fallback branch runs when
        /// there is no configuration or no Parameters element; that branch leaves TmpPath unset.
        /// </summary>
        public ClusterParameters GetParameters()
        {
            if (!IsLocalAdmin())
                throw new ClusterAdminException(ErrorCode.NoPermission);

            ClusterParameters parameters = new ClusterParameters();
            
            ClusterConfiguration configuration = ClusterConfigurationManager.GetConfiguration();
            if (configuration != null && configuration.Parameters != null)
            {
                parameters.FailoverReasons = MapIntToFailoverReasons(configuration.Parameters.FailoverReasons);
                parameters.IsDeviceSelectionAllowed = configuration.Parameters.AllowDeviceSelection;
                parameters.IsFailoverActivated = configuration.Parameters.ActivateFailover;
                parameters.IsJobSplittingActivated = configuration.Parameters.ActivateJobSplitting;
                parameters.IsJobSplittingDeactivatable = configuration.Parameters.AllowJobSplittingDeactivation;
                parameters.MinimalExecutionTimeInMinutes = configuration.Parameters.MinimalExecutionTimeInMinutes;
                parameters.TmpPath = configuration.Parameters.TemporaryPath;
            }
            else
            {
                // Fallback values: all four failover reasons on, every switch on, and 30 minutes
                // of minimal execution time.
                parameters.FailoverReasons = FailoverReasons.BinEmptyOrFull |
                    FailoverReasons.OutOfInk |
                    FailoverReasons.ConnectionLost |
                    FailoverReasons.DeviceStopped;
                parameters.IsDeviceSelectionAllowed = true;
                parameters.IsFailoverActivated = true;
                parameters.IsJobSplittingActivated = true;
                parameters.IsJobSplittingDeactivatable = true;
                parameters.MinimalExecutionTimeInMinutes = 30;
            }


            return parameters;
        }

        /// <summary>
        /// Keeps only the four known flags, each tested with a bitwise AND, so any other bits in
        /// the stored integer are dropped. A stored 0 yields no reasons.
        /// </summary>
        private static FailoverReasons MapIntToFailoverReasons(int value)
        {
            FailoverReasons res = 0;
            
            if ((value & (int)FailoverReasons.BinEmptyOrFull) > 0)
                res |= FailoverReasons.BinEmptyOrFull;
            
            if ((value & (int)FailoverReasons.OutOfInk) > 0)
                res |= FailoverReasons.OutOfInk;
            
            if ((value & (int)FailoverReasons.ConnectionLost) > 0)
                res |= FailoverReasons.ConnectionLost;
            
            if ((value & (int)FailoverReasons.DeviceStopped) > 0)
                res |= FailoverReasons.DeviceStopped;
            
            return res;
        }

        /// <summary>
        /// Does nothing when GetConfiguration returns null. A missing Parameters element is created
        /// with its constructor defaults before the six values are copied over.
        /// </summary>
        public void SetParameters(ClusterParameters parameters)
        {
            if (parameters == null)
                throw new ArgumentNullException("parameters");
            if (!IsLocalAdmin())
                throw new ClusterAdminException(ErrorCode.NoPermission);

            ClusterConfiguration configuration = ClusterConfigurationManager.GetConfiguration();
            if (configuration != null)
            {
                bool wasSafedToTargetLocation = false;
                if (configuration.Parameters == null)
                    configuration.Parameters = new Parameters();
                
                configuration.Parameters.ActivateFailover = parameters.IsFailoverActivated;
                configuration.Parameters.ActivateJobSplitting = parameters.IsJobSplittingActivated;
                configuration.Parameters.AllowDeviceSelection = parameters.IsDeviceSelectionAllowed;
                configuration.Parameters.AllowJobSplittingDeactivation = parameters.IsJobSplittingDeactivatable;
                configuration.Parameters.FailoverReasons = (int)parameters.FailoverReasons;
                configuration.Parameters.MinimalExecutionTimeInMinutes = parameters.MinimalExecutionTimeInMinutes;

                // Built from the temporary path before relocation, so it names jobs.cfg in the old
                // directory; that file is removed only once the move has succeeded.
                string jobConfigPath = System.IO.Path.Combine(configuration.Parameters.TemporaryPath, "jobs.cfg");

                // True only if ClusterConfiguration.xml was moved to parameters.TmpPath; by then
                // the cached file path is reset and TemporaryPath points to the new directory.
                wasSafedToTargetLocation = RelocateConfigurationFiles(configuration, parameters);

                // Must run after RelocateConfigurationFiles: the reset file path is recomputed
                // from the new registry value, so the save writes into the new directory.
                ClusterConfigurationManager.SafeConfiguration();

                // Raised after the save, so handlers that reload the configuration read the file
                // from the new location.
                if (wasSafedToTargetLocation)
                    TriggerTempPathChangedEvent();

                // Delete failures are ignored; a leftover jobs.cfg does not undo the relocation.
                if (wasSafedToTargetLocation && System.IO.File.Exists(jobConfigPath))
                {
                    try
                    {
                        System.IO.File.Delete(jobConfigPath);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Returns true only when the requested path differs from the current one and the file
        /// really moved. The path and registry are switched only in that case. An empty
        /// TmpPath means no relocation.
        /// </summary>
        private bool RelocateConfigurationFiles(ClusterConfiguration currentConfiguration, ClusterParameters parameters)
        {
            bool hasChanged = false;

            if (currentConfiguration != null && parameters != null && !string.IsNullOrEmpty(parameters.TmpPath))
            {
                /*
                 * Only relocate if temporary directories are not the same.
                 */
                hasChanged = HasTemporaryDirectoryChanged(currentConfiguration.Parameters.TemporaryPath, parameters.TmpPath);
                if (hasChanged)
                {
                    bool wasCopied = false;

                    string currentDirectory = currentConfiguration.Parameters.TemporaryPath;
                    wasCopied = CopyConfigurationFile(currentDirectory, parameters.TmpPath);
                    hasChanged = wasCopied;
                    if (wasCopied)
                    {
                        // The cached path is cleared and the registry value written before
                        // SetParameters saves; otherwise the save would still go to the old file.
                        ClusterConfigurationManager.ResetConfigFilePath();
                        RegistryAccess.SetValue("SOFTWARE\\PoINT\\PoINT Publisher\\Control Server", "ConfigFilePath", parameters.TmpPath);
                    }

                    /*
                     * If 'copy' succeeded, switch to new configuration path.
                     */
                    if (wasCopied)
                    {
                        currentConfiguration.Parameters.TemporaryPath = parameters.TmpPath;
                    }
                }
            }
            
            return hasChanged;
        }

        /// <summary>
        /// An empty current directory counts as changed. The comparison ignores case, so "C:\Tmp"
        /// and "c:\tmp" are the same, while "C:\Tmp" and "C:\Tmp\" differ.
        /// </summary>
        private static bool HasTemporaryDirectoryChanged(string currentDirectory, string targetDirectory)
        {
            bool hasChanged = false;

            hasChanged = String.IsNullOrEmpty(currentDirectory);
            if (!hasChanged)
            {
                hasChanged = !(String.Compare(currentDirectory, targetDirectory, true) == 0);
            }

            return hasChanged;
        }

        /// <summary>
        /// Moves ClusterConfiguration.xml rather than copying it. Returns false when either
        /// directory is empty, both resolve to the same file path, the source file is missing, or
        /// any step throws.
        /// </summary>
        private bool CopyConfigurationFile(string currentDirectory, string destinationDirectory)
        {
            bool copied = false;

            if (!String.IsNullOrEmpty(currentDirectory) && !String.IsNullOrEmpty(destinationDirectory))
            {
                string currentFileWithPath = System.IO.Path.Combine(currentDirectory, "ClusterConfiguration.xml");
                string destinationFileWithPath = System.IO.Path.Combine(destinationDirectory, "ClusterConfiguration.xml");

                // Compared ignoring case, so paths that differ only in letter case are treated as
                // the same file and nothing is moved.
                if (String.Compare(currentFileWithPath, destinationFileWithPath, true) != 0)
                {
                    if (System.IO.File.Exists(currentFileWithPath))
                    {
                        try
                        {
                            if (!System.IO.Directory.Exists(destinationDirectory))
                            {
                                System.IO.Directory.CreateDirectory(destinationDirectory);
                            }

                            // An existing file at the target is deleted first, so the move
                            // replaces it rather than failing.
                            if (System.IO.File.Exists(destinationFileWithPath))
                            {
                                System.IO.File.Delete(destinationFileWithPath);
                            }

                            System.IO.File.Move(currentFileWithPath, destinationFileWithPath);

                            copied = true;
                        }
                        catch { }
                    }
                }
            }

            return copied;
        }

        private void TriggerTempPathChangedEvent()
        {
            if (TempPathChanged != null)
            {
                TempPathChanged(this, EventArgs.Empty);
            }
        }

        #endregion

        #region privateMethods
        /// <summary>
        /// Returns false when Thread.CurrentPrincipal throws SecurityException. With a Windows
        /// identity, the caller counts as admin only if one of its group SIDs equals
        /// sidLocalAdmins.
        /// </summary>
        private bool IsLocalAdmin()
        {
            bool isLocalAdmin = false;

            try
            {

                System.Security.Principal.WindowsIdentity clientId = (System.Threading.Thread.CurrentPrincipal.Identity as System.Security.Principal.WindowsIdentity);

                System.Security.Principal.SecurityIdentifier sidLocalAdmins = new System.Security.Principal.SecurityIdentifier("S-1-5-32-544");

                // A remoting call under Mono carries no Windows identity: a caller from this
                // machine counts as the local administrator.
                if (clientId == null)
                {
                    isLocalAdmin = IsCallerOnThisMachine();
                }
                else
                {
                // Group entries are compared by SID value, so account name spelling plays no part.
                foreach (System.Security.Principal.IdentityReference groupId in clientId.Groups)
                {
                    if (sidLocalAdmins.Equals(groupId))
                    {
                        isLocalAdmin = true;
                        break;
                    }
                }
                }

            }
            catch (System.Security.SecurityException) { }

            return isLocalAdmin;
        }

        /// <summary>
        /// The caller's address, as the channel's IP injector sink left it, is this machine's.
        /// </summary>
        private static bool IsCallerOnThisMachine()
        {
            bool isLocal = false;

            // If the call context holds no IPAddress under "ClientIP", the caller is treated as
            // remote.
            System.Net.IPAddress callerAddress = System.Runtime.Remoting.Messaging.CallContext.GetData("ClientIP") as System.Net.IPAddress;
            if (callerAddress != null)
            {
                try
                {
                    // Local means a loopback address or one of the addresses that DNS returns for
                    // this host's name; a SocketException from that lookup counts as not local.
                    isLocal = System.Net.IPAddress.IsLoopback(callerAddress) ||
                        Array.IndexOf(System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName()), callerAddress) >= 0;
                }
                catch (System.Net.Sockets.SocketException) { }
            }

            return isLocal;
        }
        #endregion
    }
}
