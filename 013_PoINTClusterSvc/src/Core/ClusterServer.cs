using System;
using System.Runtime.Remoting.Messaging;
using System.Security;
using System.Security.Permissions;
using System.Security.Principal;
using System.Threading;
using PoINT.ClusterSvc;
using PoINT.ClusterSvc.Core;
using PoINT.Net;
using PoINT.Net.Enums;

using LogLevel = ClusterInterfaces.LogLevel;
using LogType = ClusterInterfaces.LogType;
using System.Net;
using System.Net.Sockets;

namespace PoINT.ClusterSvc.Core
{
	internal class ClusterServer : MarshalByRefObject, ICommunicationServer, IDisposable
	{
		#region Constants
		private const int CONTROLSERVER_ID = 2000;
		private const int DEFAULT_INSTANCE_NUMBER = 1;
		#endregion


		#region Members
		/// <summary>
		///  An instance of <see cref="IClientRequestHandler"/> which handles client
		///  requests.
		/// </summary>
		private IClientRequestHandler _clientRequestHandler = null;

		/// <summary>
		///  The information for this server.
		/// </summary>
		private ServerInfo _serverInfo = null;

		private ClusterConnectionMananger _clusterConnectionManager;
		#endregion


        #region Construction destruction

        /// <summary>
		///   Initializes a new instance of this class and handle client requests using
		///   the given instance of <see cref="IClientRequestHandler"/>.
		/// </summary>
		/// <param name="clientRequestHandler">
		///   An instance of <see cref="IClientRequestHandler"/>
		///   which handles client requests.
		/// </param>
		public ClusterServer(IClientRequestHandler clientRequestHandler)
		{
			_clientRequestHandler = clientRequestHandler;
            _serverInfo = new ServerInfo(GetComputerName(), CONTROLSERVER_ID, DEFAULT_INSTANCE_NUMBER);

            _clusterConnectionManager = new ClusterConnectionMananger(_clientRequestHandler, _serverInfo);
        }

        public void Dispose()
        {
            _clusterConnectionManager.Dispose();
            _clusterConnectionManager = null;
        }
		#endregion



		#region ICommunicationServer Members

		public IConnection GetConnection(string clientAddress, int clientProcessID)
		{
			IConnection connection = null;

			if (!string.IsNullOrEmpty(clientAddress))
			{
				WindowsIdentity windowsIdentity = GetClientWindowsIdentity();
			    string computerName = GetComputerNameFromAddress(clientAddress);

				connection = _clusterConnectionManager.GetConnection(computerName, clientProcessID, windowsIdentity);
			}

			return connection;
		}

		public IConnection GetConnection(int clientProcessID)
		{
			IConnection connection = null;

			WindowsIdentity windowsIdentity = GetClientWindowsIdentity();
		    string computerName = GetClientComputerNameFromCallContext();

            connection = _clusterConnectionManager.GetConnection(computerName, clientProcessID, windowsIdentity);

			return connection;
		}

		IConnection ICommunicationServer.GetConnection(int clientProcessID, bool isClusterServer)
		{
			return null; // should never be reached
		}
		#endregion


		#region Properties

		/// <summary>
		///  Gets the information for this server.
		/// </summary>
		/// <value>
		///  The information for this server.
		/// </value>
		public ServerInfo ServerInfo
		{
			get
			{
				return _serverInfo;
			}
		}

		/// <summary>
		///  Gets the temporary path on the server.
		/// </summary>
		/// <value>
		///  The temporary path on the server.
		/// </value>
		public string TempFilePathOnServer
		{
			get 
			{
				return "";
			}
		}

		/// <summary>
		///  Gets the path of the server.
		/// </summary>
		/// <value>
		///  The path of the server.
		/// </value>
		public string ServerPath
		{
			get 
			{
				return "";
			}
		}
		#endregion

		void ICommunicationServer.SetClusterServer(string computerName, bool isClusterServer)
        {
        }

        #region Network address operations

        private string GetClientComputerNameFromCallContext()
        {
            string computerName = null;

            try
            {
                IPAddress ipAddress = (IPAddress)CallContext.GetData("ClientIP");

                if (ipAddress == null)
                {
                    ClusterInterfaces.Reporting.LogMessage(this, LogType.Info, LogLevel.Normal, ClusterInterfaces.LogMessageID.ErrorGetIPFromCallContextJobbed);
                }
                else
                {
                    computerName = GetComputerNameFromAddress(ipAddress);
                }
            }
            catch (SecurityException e)
            {
                ClusterInterfaces.Reporting.LogException(this, LogType.Info, LogLevel.Normal, ClusterInterfaces.LogMessageID.ErrorGetIPFromCallContext, e);
            }

            return computerName;
        }

        private string GetComputerNameFromAddress(string address)
        {
            string computerName = null;

            if (!string.IsNullOrEmpty(address))
            {
                IPAddress ipAddress;
                if (IPAddress.TryParse(address, out ipAddress))
                {
                    computerName = GetComputerNameFromAddress(ipAddress);
                }
                else
                {
                    ClusterInterfaces.Reporting.LogMessage(this, LogType.Info, LogLevel.Normal, ClusterInterfaces.LogMessageID.ErrorResolveIPAddressFailed, address);
                    computerName = address.ToString();
                }
            }

            return computerName;
        }

        private string GetComputerNameFromAddress(IPAddress address)
        {
            string computerName = null;
            if (address != null)
            {
                try
                {
                    IPHostEntry hostEntry = Dns.GetHostEntry(address);
                    if (hostEntry != null)
                    {
                        computerName = hostEntry.HostName;
                    }
                }
                catch (SocketException e)
                {
                    ClusterInterfaces.Reporting.LogException(this, LogType.Info, LogLevel.Normal, ClusterInterfaces.LogMessageID.ErrorResolveIPAddressFailed, e, address);
                    computerName = address.ToString();
                }
            }

            return computerName;
        }

        private WindowsIdentity GetClientWindowsIdentity()
        {
            WindowsIdentity windowsIdentity = null;
            try
            {
                windowsIdentity = Thread.CurrentPrincipal.Identity as WindowsIdentity;
            }
            catch (SecurityException setException)
            {
                ClusterInterfaces.Reporting.LogMessage(this, LogType.Info, LogLevel.Normal, ClusterInterfaces.LogMessageID.ErrorResolveIdentityFailed, setException);
            }

            // A remoting call under Mono carries no Windows identity: the account of the service
            // stands in for the caller.
            if (windowsIdentity == null)
            {
                windowsIdentity = WindowsIdentity.GetCurrent();
            }

            return windowsIdentity;
        }

        public static string GetComputerName()
        {
            string computerName = null;

            try
            {
                computerName = Dns.GetHostName();
            }
            catch
            {
                computerName = System.Environment.MachineName;
            }

            return computerName;
        }
        #endregion

        internal ClusterConnection[] Connections
        {
            get
            {
                return _clusterConnectionManager.Connections;
            }
        }

        internal void SendNotificationToClients(ServerNotificationEventArgs args)
        {
            _clusterConnectionManager.SendNotificationsToClients(args);
        }

        #region Remoting infrastructure
        /// <summary>
		/// Obtain a lifetime service object to control the lifetime policy.
		/// </summary>
		/// <returns>
		///   A null reference (Nothing in Visual Basic) to indicate that the current
		///   lifetime associated with the current instance never expires.
		/// </returns>
#pragma warning disable 1591
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.Infrastructure)]
#pragma warning restore 1591
        public override object InitializeLifetimeService()
        {
            return null;
        }
        #endregion        
    }
}
