using System;
using System.Collections.Generic;

using PoINT.Net;
using PoINT.ClusterSvc.Core;
using PoINT.RegSvc;

namespace PoINT.ClusterSvc
{
    /// <summary>
    /// Asks the registration service on this machine for the Communication Servers that are
    /// members of the cluster.
    /// </summary>
    internal class RegSvcClient : IRegSvcClient, IDisposable
    {
        private const string REMOTE_OBJECT_NAME = "ClusterSvcQueryInterface.rem";
        private const int PORT_NUMBER = 8090;

        private IClusterSvcQuery _clusterSvcQuery;

        public RegSvcClient()
        {
            _clusterSvcQuery = (IClusterSvcQuery)RemotingTools.GetObject("localhost", PORT_NUMBER, REMOTE_OBJECT_NAME, typeof(IClusterSvcQuery));
        }

        /// <summary>
        /// Tickets without a server name are left out.
        /// </summary>
        public CommSvcClientInfo[] GetCommSvcList()
        {
            List<CommSvcClientInfo> commSvcList = new List<CommSvcClientInfo>();

            if (_clusterSvcQuery != null)
            {
                foreach (IServerTicket ticket in _clusterSvcQuery.GetServerList())
                {
                    if (!string.IsNullOrEmpty(ticket.ServerName))
                    {
                        commSvcList.Add(new CommSvcClientInfo(ticket.ServerName, ticket.PortNumber));
                    }
                }
            }

            return commSvcList.ToArray();
        }

        public void Dispose()
        {
            _clusterSvcQuery = null;
        }
    }
}
