/*
 * Immutable pair of server name and port that identifies one communication server endpoint.
 */
using System;

namespace PoINT.DORRODOR.Net
{
    /// <summary>
    /// Holds information about a server.
    /// </summary>
    public class CommSvcClientInfo
    {
        private string _serverName = null;
        private int _portNumber = 0;

        public CommSvcClientInfo(string serverName, int portNumber)
        {
            // An empty name is rejected too, also with ArgumentNullException. The port is stored
            // without any range check.
            if (string.IsNullOrEmpty(serverName))
            {
                throw new ArgumentNullException("serverName");
            }

            _serverName = serverName;
            _portNumber = portNumber;
        }

        public string ServerName
        {
            get { return _serverName; }
        }

        public int PortNumber
        {
            get { return _portNumber; }
        }
    }
}
