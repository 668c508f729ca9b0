using System;

namespace PoINT.RegSvc
{
	// ServerTicket - serializable class used to pass back to the client a server ticket
	// the ticket provides the server name, the port number and cluster status
	[Serializable]
	public class ServerTicket : IServerTicket	
	{
        #region Private Variables
        private string _serverName;
		/// <summary>
		/// The port is stored unchecked, so zero, negative or out-of-range values pass through
		/// unchanged.
		/// </summary>
		private int _portNumber;
		private ClusterStatus _clusterStatus;
        #endregion

        #region Constructors

        // Constructor - expects string, int and ClusterStatus enum variables to build object.
        // If the server name is null or empty then throw an exception
		public ServerTicket(string serverName, int portNumber, ClusterStatus clusterStatus)
		{
			// Both null and empty names are rejected with the same exception type, so callers
			// cannot tell the two apart by type.
			if(string.IsNullOrEmpty(serverName))
			{
				throw new ArgumentNullException("serverName");
			}
			_serverName = serverName;
			_portNumber = portNumber;
			_clusterStatus = clusterStatus;
		}

		#endregion

        #region Public Properties

        // ServerName - gets the server name from private variables

        public string ServerName
		{
			get
			{
				return _serverName;
			}
		}

		// ClusterStatus - returns the cluster status from private variables
		public ClusterStatus ClusterStatus
		{
			get
			{
				return _clusterStatus;
			}
		}

		// PortNumber - returns the port number from private variables
		public int PortNumber
		{
			get
			{
				return _portNumber;
			}
		}
		#endregion
	}

	/// <summary>
	/// These numeric values travel with serialized exceptions, so renumbering breaks agreement with
	/// peers built on the old values.
	/// </summary>
	public enum ErrorCode
	{
		NoError = 0,
		NoPermission = 1,
		AccessDenied = 2,
		BadParam = 3,
		Internal = 4,
		WriteFailure = 5,
		UnknownFailure = 6,
		PathTooLong = 7
	}
} // namespace PoINT.RegSvc
