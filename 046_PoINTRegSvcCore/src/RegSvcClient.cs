using System;
using System.Collections.Generic;
using IRegSvcGUIQuery = PoINT.RegSvc.IRegSvcGUIQuery;
using IServerTicket = PoINT.RegSvc.IServerTicket;
using ClusterStatus = PoINT.RegSvc.ClusterStatus;
using PoINT.Net;

namespace PoINT.RegSvc.Core
{
    internal class RegSvcClient
    {
        /// <summary>
        /// The port of the registration service, 8090 as in its remoting configuration.
        /// </summary>
        private static int _portNumber = 8090;

        private RegSvcClient()
        {
        }

        /// <summary>
        /// Get server information for cluster and registration servers.
        /// </summary>
        /// <returns>An array of <see cref="ServerInfo"/> objects.</returns>
        /// <exception cref="CoreException">Getting information from the remote registration
        /// service has failed.</exception>
        public static ServerInfo[] GetServerInfoList()
        {
            List<ServerInfo> serverInfos = new List<ServerInfo>();

            try
            {
                IRegSvcGUIQuery service = GetInterface();
                foreach (PoINT.RegSvc.IServerTicket serverTicket in service.GetServerList())
                {
                    // Fails the whole list on any entry without a name rather than skipping that
                    // entry.
                    if (string.IsNullOrEmpty(serverTicket.ServerName))
                    {
                        throw new CoreException(ErrorCode.BadParameter);
                    }
                    serverInfos.Add(new ServerInfo(serverTicket.ServerName, serverTicket.PortNumber,
                        MapClusterStatusToServerType(serverTicket.ClusterStatus)));
                }
            }
            catch (Exception ex)
            {
                Reporting.EvaluateAndRethrowException(ex);
            }

            return serverInfos.ToArray();
        }

        /// <summary>
        /// Sets server information for cluster and registration servers.
        /// </summary>
        /// <param name="serverInfoList">An array of <see cref="ServerInfo"/> objects.</param>
        /// <exception cref="CoreException">Sending information to the remote registration
        /// service has failed.</exception>
        public static void SetServerInfoList(ServerInfo[] serverInfoList)
        {
            if (serverInfoList == null)
            {
                throw new ArgumentNullException("serverInfoList");
            }

            try
            {
                List<IServerTicket> serverTicketList = new List<IServerTicket>();

                IRegSvcGUIQuery service = GetInterface();
                foreach (ServerInfo serverInfo in serverInfoList)
                {
                    // Builds the registration service's own ServerTicket type, not the nested
                    // private class below.
                    serverTicketList.Add(new PoINT.RegSvc.ServerTicket(serverInfo.ServerName, 
                        serverInfo.PortNumber, MapServerTypeToClusterStatus(serverInfo.ServerType)));
                }
                service.SetServerList(serverTicketList.ToArray());
            }
            catch (Exception ex)
            {
                Reporting.EvaluateAndRethrowException(ex);
            }
        }

        internal static void SetConfigPath(string configPath)
        {
            if (string.IsNullOrEmpty(configPath))
            {
                throw new ArgumentNullException("configPath");
            }

            try
            {
                IRegSvcGUIQuery service = GetInterface();
                service.SetConfigFilePath(configPath);
            }
            catch (Exception ex)
            {
                Reporting.EvaluateAndRethrowException(ex);
            }
        }

        /// <summary>
        /// Maps from a ServerType to the registration service's ClusterStatus
        /// </summary>
        /// <param name="serverType">ServerType</param>
        /// <returns>A ClusterStatus</returns>
        private static ClusterStatus MapServerTypeToClusterStatus(ServerType serverType)
        {
            ClusterStatus clusterStatus = ClusterStatus.NotSet;
            // Unknown values fall through to NotSet in both directions.
            switch (serverType)
            {
                case ServerType.NotSet:
                    clusterStatus = ClusterStatus.NotSet;
                    break;
                case ServerType.ClusterServer:
                    clusterStatus = ClusterStatus.Server;
                    break;
                case ServerType.ClusterClient:
                    clusterStatus = ClusterStatus.Client;
                    break;
            }
            return clusterStatus;
        }

        /// <summary>
        /// Maps from a a registration service's ClusterStatus to the ServerType
        /// </summary>
        /// <param name="clusterStatus">ClusterStatus</param>
        /// <returns>A ServerType</returns>
        private static ServerType MapClusterStatusToServerType(ClusterStatus clusterStatus)
        {
            ServerType serverType = ServerType.NotSet;
            switch (clusterStatus)
            {
                case ClusterStatus.NotSet:
                    serverType = ServerType.NotSet;
                    break;
                case ClusterStatus.Server:
                    serverType = ServerType.ClusterServer;
                    break;
                case ClusterStatus.Client:
                    serverType = ServerType.ClusterClient;
                    break;
            }
            return serverType;
        }

        /// <summary>
        /// Gets an remote object, that represents the IRegSvcGUIQuery interface.
        /// </summary>
        /// <returns>An object reference of type <see cref="IRegSvcGUIQuery"/>.</returns>
        /// <exception cref="CoreException">Getting the remote object has failed.</exception>
        static IRegSvcGUIQuery GetInterface()
        {
            // The registration service is reached on the local machine, port 8090, under this
            // fixed object name.
            return (IRegSvcGUIQuery)RemotingTools.GetObject("localhost", 
                _portNumber, 
                "RegSvcGUIQueryInterface.rem",
                typeof(IRegSvcGUIQuery));
        }

        /// <summary>
        /// Exposes a <see cref="IServerTicket"/> interface.
        /// </summary>
        private class ServerTicket : IServerTicket
        {
            private string _serverName;
            private int _portNumber;
            private ClusterStatus _clusterStatus;

            /// <summary>
            /// Initialises instance of type ServerTicket.
            /// </summary>
            /// <param name="serverName">Name of the server.</param>
            /// <param name="portNumber">Server port number.</param>
            /// <param name="clusterStatus">Type of the server.</param>
            public ServerTicket(string serverName, int portNumber, ClusterStatus clusterStatus)
            {
                // An empty name is rejected with ArgumentNullException, the same as a null one.
                if (string.IsNullOrEmpty(serverName))
                {
                    throw new ArgumentNullException("serverName");
                }
                _serverName = serverName;
                _portNumber = portNumber;
                _clusterStatus = clusterStatus;
            }

            public string ServerName
            {
                get { return _serverName; }
            }

            public int PortNumber
            {
                get { return _portNumber; }
            }

            public ClusterStatus ClusterStatus
            {
                get { return _clusterStatus; }
            }
        }
    }
}
