/*
 * Acts as the client side of one remoting link to a CommSvc service, identified by server name and
 * port. GetConnection first registers this computer as the cluster server on that service through
 * SetClusterMember, and only then asks for a connection tagged with the current process id.
 * ReleaseClusterMember later withdraws the registration by sending a null computer name. Every
 * call builds a fresh proxy from the stored server name and port. Remote failures are logged
 * rather than thrown, so callers only ever see a null connection or a false result.
 */
using PoINT.Net;
using System;
using System.Diagnostics;
using PoINT.ClusterSvc.Core;

using LogLevel = ClusterInterfaces.LogLevel;
using LogType = ClusterInterfaces.LogType;

namespace PoINT.ClusterSvc
{
    internal class CommSvcClient
    {
        private CommSvcClientInfo _commSvcClientInfo = null;

        /// <summary>
        /// A null or empty server name throws ArgumentNullException; the port number is not
        /// checked.
        /// </summary>
        public CommSvcClient(string serverName, int portNumber)
        {
            if (string.IsNullOrEmpty(serverName))
            {
                throw new ArgumentNullException("serverName");
            }

            _commSvcClientInfo = new CommSvcClientInfo(serverName, portNumber);
        }

        private ICommunicationServer GetRemoteProxy()
        {
            // Resolves the object published as "Server.rem" at the stored host and port; nothing
            // is cached, so each caller works with its own proxy.
            return (ICommunicationServer)RemotingTools.GetObject(_commSvcClientInfo.ServerName, _commSvcClientInfo.PortNumber, "Server.rem", typeof(ICommunicationServer));
        }

        public IConnection GetConnection()
        {
            IConnection connection = null;
            ICommunicationServer remoteObject = GetRemoteProxy();
            if (remoteObject != null)
            {
                // Registration must succeed before a connection is requested; if it fails, or the
                // proxy is null, the method returns null.
                if (SetClusterMember())
                {
                    int processId = Process.GetCurrentProcess().Id;
                    connection = remoteObject.GetConnection(processId, true);
                }
            }

            return connection;
        }

        public void ReleaseClusterMember()
        {
            ICommunicationServer remoteObject = GetRemoteProxy();
            if (remoteObject != null)
            {
                try
                {
                    // Sends a null computer name to give up the cluster-server role on that
                    // service; a failure is only logged.
                    remoteObject.SetClusterServer(null, true);
                }
                catch (Exception ex)
                {
                    ClusterInterfaces.Reporting.LogException(this, LogType.Info, LogLevel.Normal, ClusterInterfaces.LogMessageID.ErrorReleaseClusterMemberFailed, ex, _commSvcClientInfo.ServerName);
                }
            }
        }

        private bool SetClusterMember()
        {
            bool success = false;

            ICommunicationServer remoteObject = GetRemoteProxy();

            if (remoteObject != null)
            {
                string clusterName = ClusterServer.GetComputerName();
                
                try
                {
                    remoteObject.SetClusterServer(clusterName, true);
                    success = true;
                }
                catch (Exception e)
                {
                    bool reportException = true;

                    // Only an exact PublisherException type is inspected. A ClusterServerAvailable
                    // error whose computer name equals this host's, compared case-insensitively,
                    // is not logged, but success still stays false, so GetConnection returns null
                    // in that case too.
                    if (e.GetType() == typeof(PublisherException))
                    {
                        PublisherException pubException = e as PublisherException;

                        if ((int)pubException.ErrorCode == (int)PoINT.Net.Enums.ErrorCodes.ClusterServerAvailable)
                        {
                            if (string.Compare(clusterName, pubException.ComputerName, true) == 0)
                            {
                                reportException = false;
                            }
                        }
                    }
                    
                    if (reportException)
                    {
                        ClusterInterfaces.Reporting.LogException(this, LogType.Info, LogLevel.Normal, ClusterInterfaces.LogMessageID.ErrorAssignClusterMemberFailed, e, _commSvcClientInfo.ServerName);
                    }
                }
            }

            return success;
        }

        public string ServerName
        {
            get
            {
                return _commSvcClientInfo.ServerName;
            }
        }

        public int PortNumber
        {
            get
            {
                return _commSvcClientInfo.PortNumber;
            }
        }
    }
}
