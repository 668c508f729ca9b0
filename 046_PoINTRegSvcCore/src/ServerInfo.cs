namespace PoINT.RegSvc.Core
{
    /// <summary>
    /// Represents a server of the registration service's server list.
    /// </summary>
    public class ServerInfo
    {
        private string _serverName;
        private int _portNumber;
        private ServerType _serverType;

        /// <summary>
        /// Initialises a new instance of the class <see cref="ServerInfo"/>.
        /// </summary>
        /// <param name="serverName">Name of the server.</param>
        /// <param name="portNumber">Port number of the server.</param>
        /// <param name="serverType">The part the server plays in the cluster.</param>
        public ServerInfo(string serverName, int portNumber, ServerType serverType)
        {
            _serverName = serverName;
            _portNumber = portNumber;
            _serverType = serverType;
        }

        /// <summary>
        /// Gets the name of the server.
        /// </summary>
        public string ServerName
        {
            get { return _serverName; }
        }

        /// <summary>
        /// Gets the port number of the server.
        /// </summary>
        public int PortNumber
        {
            get { return _portNumber; }
        }

        /// <summary>
        /// Gets the part the server plays in the cluster.
        /// </summary>
        public ServerType ServerType
        {
            get { return _serverType; }
        }
    }
}
