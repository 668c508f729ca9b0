using PoINT.Net;
using System;
using System.Diagnostics;
using PoINT.Net.Log;
using PoINT.ClusterSvc.Core;
using Message = PoINT.Net.Enums.MessageType;

using LogLevel = ClusterInterfaces.LogLevel;
using LogType = ClusterInterfaces.LogType;

namespace PoINT.ClusterSvc
{
    internal class CommSvcClient
    {
        private CommSvcClientInfo _commSvcClientInfo = null;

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
            return (ICommunicationServer)RemotingTools.GetObject(_commSvcClientInfo.ServerName, _commSvcClientInfo.PortNumber, "Server.rem", typeof(ICommunicationServer));
        }

        public IConnection GetConnection()
        {
            IConnection connection = null;
            ICommunicationServer remoteObject = GetRemoteProxy();
            if (remoteObject != null)
            {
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
                    remoteObject.SetClusterServer(null, true);
                }
                catch (Exception ex)
                {
                    ClusterInterfaces.Reporting.LogException(this, LogType.CONSOLE, LogLevel.WARN, ClusterInterfaces.LogMessageID.LOGMSG_CLUSTER_WARN_FAILED_TO_REMOVE_CLUSTER_MEMBER, ex, _commSvcClientInfo.ServerName);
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

                    if (e.GetType() == typeof(PublisherException))
                    {
                        PublisherException pubException = e as PublisherException;

                        if ((int)pubException.ErrorCode == (int)Message.MsgExcServerIsClusterMember)
                        {
                            if (string.Compare(clusterName, pubException.ComputerName, true) == 0)
                            {
                                reportException = false;
                            }
                        }
                    }
                    
                    if (reportException)
                    {
                        ClusterInterfaces.Reporting.LogException(this, LogType.CONSOLE, LogLevel.WARN, ClusterInterfaces.LogMessageID.LOGMSG_CLUSTER_WARN_FAILED_TO_REGISTER_CLUSTER, e, _commSvcClientInfo.ServerName);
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
