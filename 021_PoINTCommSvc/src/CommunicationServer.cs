using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Services;
using System.Security;
using System.Security.Permissions;
using System.Security.Principal;
using System.Threading;
using System.Timers;

using Microsoft.Win32;

using PoINT.Net;
using PoINT.Net.Enums;

namespace PoINT.CommSvc
{
    /// <summary>
    /// Represents the server application for the PoINT remote communication interface.
    /// </summary>
    public sealed class CommunicationServer : MarshalByRefObject, ICommunicationServer, ITrackingHandler, IDisposable
    {
        private const int SECOND_IN_MILLISECONDS = 1000;

        private List<IServerAdapter> m_adapterList;
        private List<Connection> m_connectionList;
        private readonly ServerInfo m_serverInfo;
        private EnumerationAdapter m_enumServer;
        private System.Timers.Timer m_pollTimer;

        private ClusterComputerInfo _clusterComputerInfo;

        #region Construction / Destruction

        /// <summary>
        /// Initializes a new instance of the CommunicationServer class.
        /// </summary>
        /// <param name="serverComputerName">The name of the computer that this instance is running on.</param>
        /// <param name="portNumber">The port that the service is running on.</param>
        /// <param name="logHandler">The logging handler to use with this instance.</param>
        public CommunicationServer(String serverComputerName, Int32 portNumber, LogicLogEventHandler logHandler)
        {
            // Verify that the parameters are valid.
            if(String.IsNullOrEmpty(serverComputerName))
            {
                throw new ArgumentNullException("serverComputerName");
            }

            // Initialize the reporting mechanism.
            Reporting.SetLogHandler(logHandler);

            Reporting.PrintDebugMessage(this, LogicLogType.Info, "Constructing new CommunicationServer instance ...");

            // Initialize a new ServerInfo object for this instance.
            m_serverInfo = new ServerInfo(serverComputerName, (Int64) SECOND_IN_MILLISECONDS, portNumber);

            // Initialize the member data.
            m_adapterList = new List<IServerAdapter>();
            m_connectionList = new List<Connection>();
            _clusterComputerInfo = new ClusterComputerInfo();

            this.GetClusterComputerNameFromRegistry();

            // Connect to the enumerater service.
            ConnectToEnumerationServer();

            // Register for tracking handler notifications.
            TrackingServices.RegisterTrackingHandler(this);
        }

        /// <summary>
        /// Connects to the enumeration server.
        /// </summary>
        private void ConnectToEnumerationServer()
        {
            try
            {
                Reporting.PrintMessage(this, LogicLogType.Info, LogicLogLevel.Normal, "Connecting to the Enumeration Service ...");

                m_enumServer = new EnumerationAdapter();

            }
            catch (PublisherException exception)
            {
                Reporting.PrintMessage(this, LogicLogType.Warning, LogicLogLevel.Error, LogicLogId.ErrorConntectToEnumServerFailed, exception.Message);
            }
        }

        /// <summary>
        /// Cleans up the resources held by this instance.
        /// </summary>
        public void Dispose()
        {
            Reporting.PrintDebugMessage(this, LogicLogType.Info, "Cleaning up Communication Service resources.");
            TrackingServices.UnregisterTrackingHandler(this);

            if (m_pollTimer != null)
            {
                m_pollTimer.Stop();
            }

            Connection connection;

            lock (m_connectionList)
            {
                while (m_connectionList.Count > 0)
                {
                    connection = m_connectionList[0];

                    if (connection != null)
                    {
                        connection.Dispose();
                        connection = null;
                    }
                }
                m_connectionList.Clear();
            }

            if (m_enumServer != null)
            {
                Reporting.PrintMessage(this, LogicLogType.Info, LogicLogLevel.Normal, "Disconnecting from the Enumerator Service ...");
                m_enumServer = null;
            }

            lock (m_adapterList)
            {
                foreach (IServerAdapter serverAdapter in m_adapterList)
                {
                    Reporting.PrintMessage(this, LogicLogType.Info, LogicLogLevel.Normal, LogicLogId.InfoDisconnectedPPInstance, serverAdapter.ServerInfo.ServerInstanceNumber);
                    serverAdapter.Dispose();
                }
                m_adapterList.Clear();
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the server information for this instance.
        /// </summary>
        public ServerInfo ServerInfo
        {
            get { return m_serverInfo; }
        }

        /// <summary>
        /// Gets the path for the temporary files on the server.
        /// </summary>
        public String TempFilePathOnServer
        {
            get
            {
                String path = null;
                IServerAdapter serverAdapter;
                lock(m_adapterList)
                {
                    if(m_adapterList.Count > 0)
                    {
                        serverAdapter = m_adapterList[0];
                        path = serverAdapter.TemporaryFilePath;
                    }
                }

                return path;
            }
        }

        /// <summary>
        /// Gets the server path on the server.
        /// </summary>
        public String ServerPath
        {
            get
            {
                String path = null;
                Assembly executingAssembly = Assembly.GetExecutingAssembly();

                if (executingAssembly != null)
                {
                    path = executingAssembly.Location;
                    if (Path.HasExtension(path))
                    {
                        path = Path.GetDirectoryName(path);
                    }
                }

                return path;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets a connection for the specified client process on the calling computer.
        /// </summary>
        /// <param name="clientProcessID">The client process ID.</param>
        /// <returns>The connection for the client.</returns>
        public IConnection GetConnection(Int32 clientProcessID)
        {
            Reporting.PrintDebugMessage(this, LogicLogType.Info, "Getting connection for process {0}.", clientProcessID);

            String clientComputerName = this.GetClientComputerNameFromCallContext();

            return this.GetConnection(clientComputerName, clientProcessID, false);
        }

        /// <summary>
        /// Gets a connection for the specified client process on the calling computer.
        /// </summary>
        /// <param name="clientProcessID">The client process ID.</param>
        /// <param name="isClusterServerConnecting">True if the caller is the Cluster Server.</param>
        /// <returns>The connection for the client.</returns>
        public IConnection GetConnection(Int32 clientProcessID, Boolean isClusterServerConnecting)
        {
            Reporting.PrintDebugMessage(this, LogicLogType.Info, "Getting connection for process {0} (Is Cluster Server: {1}).", clientProcessID, isClusterServerConnecting);

            String clientComputerName = this.GetClientComputerNameFromCallContext();

            return this.GetConnection(clientComputerName, clientProcessID, isClusterServerConnecting);
        }

        /// <summary>
        /// Gets a connection for the specified client process on the computer with the given address.
        /// </summary>
        /// <param name="clientAddress">The IP address of the client computer.</param>
        /// <param name="clientProcessID">The client process ID.</param>
        /// <returns>The connection for the client or null if no address was given.</returns>
        public IConnection GetConnection(String clientAddress, Int32 clientProcessID)
        {
            Reporting.PrintDebugMessage(this, LogicLogType.Info, "Getting connection for computer {0}, process {1}.", clientAddress, clientProcessID);

            IConnection connection = null;

            if (!String.IsNullOrEmpty(clientAddress))
            {
                String clientComputerName = this.GetClientComputerNameFromAddress(clientAddress);
                connection = this.GetConnection(clientComputerName, clientProcessID, false);
            }

            return connection;
        }

        /// <summary>
        /// Assigns this server instance to a Cluster Server or releases it.
        /// </summary>
        /// <param name="computerName">The name of the Cluster Server computer, or empty to release the assignment.</param>
        /// <param name="isClusterServer">True if the caller is the Cluster Server.</param>
        public void SetClusterServer(String computerName, Boolean isClusterServer)
        {
            // In the case of an empty computer name we first need to check whether a Cluster Server had been defined previously.
            // If so, we have to check whether the client that calls here is the same as the Cluster Server defined earlier.
            if (String.IsNullOrEmpty(computerName))
            {
                if (_clusterComputerInfo.IsSet)
                {
                    String clientComputerName = this.GetClientComputerNameFromCallContext();
                    if (this.IsClusterServerConnecting(clientComputerName, isClusterServer))
                    {
                        _clusterComputerInfo.Set(null);

                        this.UpdateAdapters();

                        this.WriteClusterComputerNameToRegistry();
                    }
                    else
                    {
                        throw new PublisherException(ErrorCodes.ClusterServerAvailable, _clusterComputerInfo.GetName());
                    }
                }
            }
            else
            {
                String clientComputerName = this.GetClientComputerNameFromCallContext();
                if (!this.IsClusterServerConnecting(clientComputerName, isClusterServer))
                {
                    if (_clusterComputerInfo.IsSet)
                    {
                        throw new PublisherException(ErrorCodes.ClusterServerAvailable, _clusterComputerInfo.GetName());
                    }
                    else
                    {
                        _clusterComputerInfo.ComputerName = computerName;
                        _clusterComputerInfo.IPAddress = this.GetIPAddressFromCallContext();

                        this.UpdateAdapters();

                        this.WriteClusterComputerNameToRegistry();
                    }
                }
            }
        }

        #endregion

        #region ITrakingHandler Members

        /// <summary>
        /// Method invoked when an MBR object is disconnected from remoting.
        /// </summary>
        /// <param name="obj">The object being disconnected.</param>
        [SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.Infrastructure)]
        public void DisconnectedObject(Object obj)
        {
            Reporting.PrintMessage(this, LogicLogType.Info, LogicLogLevel.Full, "Disconnecting '{0}'", obj.ToString());
            if((obj != null) && (obj.GetType() == typeof(Connection)))
            {
                RemoveConnection(obj as Connection, true);
            }
        }

        /// <summary>
        /// Method invoked when an MBR object is marshaled remotely.
        /// </summary>
        /// <param name="obj">The object being marshaled.</param>
        [SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.Infrastructure)]
        public void MarshaledObject(Object obj, ObjRef or)
        {
        }

        /// <summary>
        /// Method invoked when an MBR object is unmarshaled from a remoting call.
        /// </summary>
        /// <param name="obj">The object being unmarshaled.</param>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.Infrastructure)]
        public void UnmarshaledObject(Object obj, ObjRef or)
        {
        }

        #endregion

        #region Event handlers

        void connection_ObjectDisposed(object sender, EventArgs e)
        {
            if ((sender != null) && (sender.GetType() == typeof(Connection)))
            {
                RemoveConnection(sender as Connection, false);
            }
        }

        void PollTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.UpdateAdapterList();
            m_pollTimer.Start();
        }

        #endregion

        #region Private Methods

        #region Connection related methods

        /// <summary>
        /// Searches for an existing and returns it or creates 
        /// a new connection for the specified client process.
        /// </summary>
        /// <param name="clientProcessId">The client process ID.</param>
        /// <returns>A new connection object.</returns>
        private IConnection GetConnection(String clientComputerName, Int32 clientProcessId, Boolean isClusterServer)
        {
            // We need to have the client user name available in order to be able to create a connection.
            if (String.IsNullOrEmpty(clientComputerName))
            {
                throw new PublisherException(ErrorCodes.IdentificationFailed);
            }

            // Get the client thread context information.
            // Currently there is no way to get the client user name if the call is leaving the server host.
            WindowsIdentity clientIdentity = this.GetClientWindowsIdentity();
            // A remoting call under Mono carries no Windows identity: the account of the service
            // stands in for the caller.
            if (clientIdentity == null)
            {
                clientIdentity = WindowsIdentity.GetCurrent();
            }
            if (clientIdentity == null)
            {
                Reporting.PrintMessage(this, LogicLogType.Error, LogicLogLevel.Error, "Failed to create connection for user on computer '{0}' (Process: {1})! The user could not be identified.", clientComputerName, clientProcessId);
                throw new PublisherException(ErrorCodes.IdentificationFailed);
            }

            Connection createdConnection = null;

            // Do not allow client connections while the CommSvr is assigned to a cluster, unless is the Cluster Server itself that is trying to connect.
            if (this.IsAssignedToCluster && !this.IsClusterServerConnecting(clientComputerName, isClusterServer))
            {
                Reporting.PrintMessage(this, LogicLogType.Error, LogicLogLevel.Error, "Failed to create connection for user '{0}' ({1}) on computer '{2}' (Process: {3})! The user cannot directly connect to a server assigned to a control unit.", clientIdentity.Name, clientIdentity.AuthenticationType, clientComputerName, clientProcessId);
                throw new PublisherException(ErrorCodes.ClusterServerAvailable, _clusterComputerInfo.GetName());
            }

            // Generate the connection ID.
            Connection.ConnectionID connectionId = new Connection.ConnectionID(clientComputerName, clientProcessId, clientIdentity.Name, clientIdentity);

            // Check whether a connection for this ID already exists.
            createdConnection = this.GetConnectionFromList(connectionId);

            if (createdConnection == null)
            {
                // Create a new connection object for the client and add it to the list.
                try
                {
                    // Create a new adapter set for the connection.
                    createdConnection = new Connection(connectionId, m_serverInfo);

                    createdConnection.AddAdapters(m_adapterList.ToArray());
                    createdConnection.ObjectDisposed += new EventHandler(connection_ObjectDisposed);

                    lock (m_connectionList)
                    {
                        m_connectionList.Add(createdConnection);
                    }

                    Reporting.PrintMessage(this, LogicLogType.Info, LogicLogLevel.Normal, "Successfully created connection for user '{0}' ({1}) on computer '{2}' (Process: {3}).", clientIdentity.Name, clientIdentity.AuthenticationType, clientComputerName, clientProcessId);
                }
                catch (PublisherException exception)
                {
                    Reporting.PrintMessage(this, LogicLogType.Error, LogicLogLevel.Error, "Failed to create connection for user '{0}' ({1}) on computer '{2}' (Process: {3})! {4}", clientIdentity.Name, clientIdentity.AuthenticationType, clientComputerName, clientProcessId, exception.Message);
                    throw;
                }
                catch (Exception exception)
                {
                    Reporting.PrintMessage(this, LogicLogType.Error, LogicLogLevel.Error, "Failed to create connection for user '{0}' ({1}) on computer '{2}' (Process: {3})! {4}", clientIdentity.Name, clientIdentity.AuthenticationType, clientComputerName, clientProcessId, exception.Message);
                    throw new PublisherException(ErrorCodes.Internal);
                }
            }
    
            return createdConnection;
        }

        /// <summary>
        /// Searches for a connection with the specified connection ID in the server list.
        /// </summary>
        /// <param name="connectionID">The connection ID.</param>
        /// <returns>The desired connection or null if it does not exist.</returns>
        private Connection GetConnectionFromList(Connection.ConnectionID connectionID)
        {
            Connection result = null;

            if (connectionID != null)
            {
                lock (m_connectionList)
                {
                    foreach (Connection connection in m_connectionList)
                    {
                        if (connection.IsEqual(connectionID))
                        {
                            result = connection;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Initializes the windows share manager.
        /// </summary>
        private void InitializeShareManager()
        {
            if (!UserShareManager.GetInstance().IsInitialized && m_adapterList.Count > 0)
            {
                try
                {
                    IServerAdapter serverAdapter = m_adapterList[0];
                    UserShareManager.GetInstance().Initialize(serverAdapter.TemporaryFilePath);
                }
                catch (Exception exception)
                {
                    Reporting.PrintMessage(this, LogicLogType.Error, LogicLogLevel.Normal, "Failed to initialize share directory. {0}", exception.Message);
                }
            }
        }

        /// <summary>
        /// Determines whether a given IP address is assigned to the local machine.
        /// </summary>
        /// <param name="address">The IP address to check.</param>
        /// <returns>True if the IP address is assigned to the local machine, false otherwise.</returns>
        private static Boolean IsLocalAddress(IPAddress address)
        {
            Boolean result = false;

            if (address != null)
            {
                result = IPAddress.IsLoopback(address);
                if (!result)
                {
                    foreach (IPAddress localAddress in Dns.GetHostAddresses(Dns.GetHostName()))
                    {
                        if (localAddress.Equals(address))
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the client computer name from the client IP address.
        /// </summary>
        /// <param name="address">The IP address as a string.</param>
        /// <returns>The DNS name of the calling client.</returns>
        private String GetClientComputerNameFromAddress(String address)
        {
            String result = null;
    
            if (!String.IsNullOrEmpty(address))
            {
                try
                {
                    IPAddress serverIPAddress = (IPAddress) CallContext.GetData("ClientIP");
                    IPAddress clientIPAddress = IPAddress.Parse(address);
                    
                    if (IsLocalAddress(serverIPAddress) && (clientIPAddress != null))
                    {
                        result = this.GetComputerNameFromAddress(clientIPAddress);
                    }
                }
                catch (Exception)
                {
                }
            }

            return result;
        }
    
        /// <summary>
        /// Gets the client IP address from the call context.
        /// </summary>
        /// <returns>The IP address of the calling client.</returns>
        private String GetIPAddressFromCallContext()
        {
            String result = null;
            try
            {
                // Try and get the client IP address.
                IPAddress clientIPAddress = (IPAddress) CallContext.GetData("ClientIP");
                
                if (clientIPAddress == null)
                {
                    Reporting.PrintDebugMessage(this, LogicLogType.Error, "Failed to get the IP address from the call context.");
                }
                else
                {
                    result = clientIPAddress.ToString();
                }
            }
            catch (SecurityException exception)
            {
                Reporting.PrintDebugMessage(this, LogicLogType.Error, "Failed to get the IP address from the call context. {0}", exception.Message);
            }

            return result;
        }
    
        /// <summary>
        /// Gets the client computer name from the IP address.
        /// </summary>
        /// <returns>The DNS name of the calling client.</returns>
        private String GetClientComputerNameFromCallContext()
        {
            String result = null;
            try
            {
                // Try and get the client IP address.
                IPAddress clientIPAddress = (IPAddress) CallContext.GetData("ClientIP");

                if (clientIPAddress == null)
                {
                    Reporting.PrintDebugMessage(this, LogicLogType.Error, "Failed to get the IP address from the call context.");
                }
                else
                {
                    result = this.GetComputerNameFromAddress(clientIPAddress);
                }
            }
            catch (SecurityException exception)
            {
                Reporting.PrintDebugMessage(this, LogicLogType.Error, "Failed to get the IP address from the call context. {0}", exception.Message);
            }

            return result;
        }

        /// <summary>
        /// Gets the computer name from an IP address.
        /// </summary>
        /// <param name="address">The IP address to do the lookup for.</param>
        /// <returns>The host name, or the address itself if it cannot be resolved.</returns>
        private String GetComputerNameFromAddress(IPAddress address)
        {
            String result = null;
            
            if (address != null)
            {
                try
                {
                    // Get the host entry from the client IP address.
                    IPHostEntry hostEntry = Dns.GetHostEntry(address);

                    if (hostEntry != null)
                    {
                        // Mono resolves a loopback address to "localhost" where Windows gives this computer's name.
                        result = IPAddress.IsLoopback(address) ? Dns.GetHostName() : hostEntry.HostName;
                    }
                }
                catch (SocketException exception)
                {
                    Reporting.PrintDebugMessage(this, LogicLogType.Error, "Failed to resolve the IP address '{0}'. {1}", address, exception.Message);
                    result = address.ToString();
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the windows identity from the user context.
        /// </summary>
        /// <returns>The identity of the caller as defiend by Microsoft Windows. Null if the client has no windows identity.</returns>
        private WindowsIdentity GetClientWindowsIdentity()
        {
            WindowsIdentity result = null;

            try
            {
                result = Thread.CurrentPrincipal.Identity as WindowsIdentity;
            }
            catch (SecurityException exception)
            {
                Reporting.PrintDebugMessage(this, LogicLogType.Error, "Failed to resolve the client identity. {0}", exception.Message);
            }

            return result;

        }

        #endregion

        /// <summary>
        /// Gets a lifetime service object to control the lifetime policy for this instance.
        /// </summary>
        /// <returns>Null, so that this instance lives forever.</returns>
        [SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.Infrastructure)]
        public override Object InitializeLifetimeService()
        {
            return null;
        }

        private Boolean IsAssignedToCluster
        {
            get { return _clusterComputerInfo.IsSet; }
        }

        private Boolean IsClusterServerConnecting(String clientComputerName, Boolean isClusterServer)
        {
            Boolean result = false;

            if (isClusterServer && !String.IsNullOrEmpty(clientComputerName))
            {
                if (!String.IsNullOrEmpty(_clusterComputerInfo.ComputerName))
                {
                    result = String.Compare(Connection.ConnectionID.GetNormalizedComputerName(_clusterComputerInfo.ComputerName), Connection.ConnectionID.GetNormalizedComputerName(clientComputerName), true) == 0;
                }

                if (!result && !String.IsNullOrEmpty(_clusterComputerInfo.IPAddress))
                {
                    result = String.Compare(Connection.ConnectionID.GetNormalizedComputerName(_clusterComputerInfo.IPAddress), Connection.ConnectionID.GetNormalizedComputerName(clientComputerName), true) == 0;
                }
            }

            return result;
        }

        /// <summary>
        /// Start up the communication server.
        /// </summary>
        public void StartServer()
        {
            if (m_pollTimer == null)
            {
                // Setup timer for update polling.
                m_pollTimer = new System.Timers.Timer();
                m_pollTimer.Interval = 5000;
                m_pollTimer.AutoReset = false;
                m_pollTimer.Elapsed += new ElapsedEventHandler(PollTimer_Elapsed);
            }

            UpdateAdapterList();
        }

        private void RemoveConnection(Connection connection, Boolean bDispose)
        {
            if (connection != null)
            {
                lock (m_connectionList)
                {
                    if (m_connectionList.Contains(connection))
                    {
                        Reporting.PrintDebugMessage(this, LogicLogType.Info, "Removing connection '{0}'...", connection.ID.ClientUserName);
                        m_connectionList.Remove(connection);
                        if (bDispose)
                        {
                            connection.Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update the available adapters based on the server availability.
        /// </summary>
        private void UpdateAdapterList()
        {
            Reporting.PrintTraceMessage(this, LogicLogType.Info, "Getting list with PoINT Publisher NG - Server instances.");

            // Call the enumeration service for up to date information.
            try
            {
                Int32[] serverInstances = null;

                if (m_enumServer != null)
                {
                    try
                    {
                        serverInstances = m_enumServer.GetServerList();
                    }
                    catch (PublisherException exception)
                    {
                        Reporting.PrintDebugMessage(this, LogicLogType.Error, "   Unable to query enumerator service. {0}", exception.Message);
                        ConnectToEnumerationServer();
                    }
                }
                else
                {
                    Int32[] dummy = new Int32[1];

                    dummy[0] = 1;
                    serverInstances = dummy;
                }

                if (serverInstances != null)
                {
                    Reporting.PrintTraceMessage(this, LogicLogType.Info, "   Enumerator Service delivered {0} entries.", serverInstances.Length);

                    // Update the server instances.
                    lock (m_adapterList)
                    {
                        // Remove unavailable servers from the connection list.
                        Boolean bFoundMatch = false;
                        while (!bFoundMatch)
                        {
                            bFoundMatch = true;

                            // Try and find non matching servers.
                            foreach (IServerAdapter serverAdapter in m_adapterList)
                            {
                                Boolean bIsAlive = false;
                                if (serverAdapter.IsServerAlive)
                                {
                                    foreach (Int32 serverNumber in serverInstances)
                                    {
                                        if (serverAdapter.ServerInfo.ServerInstanceNumber == serverNumber)
                                        {
                                            bIsAlive = true;
                                            break;
                                        }
                                    }
                                }

                                if (!bIsAlive)
                                {
                                    Int32 serverInstanceNumber = serverAdapter.ServerInfo.ServerInstanceNumber;
                                    Reporting.PrintMessage(this, LogicLogType.Info, LogicLogLevel.Normal, LogicLogId.InfoDisconnectedPPInstance, serverInstanceNumber);


                                    // Remove unavailable adapters from the current list of active connections.
                                    lock (m_connectionList)
                                    {
                                        // We copy the connection list to be able to modify it while iterating through it.
                                        // The consequence is that we should not insert new elements at this time !
                                        List<Connection> connectionCopy = new List<Connection>(m_connectionList);
                                        foreach (Connection connection in connectionCopy)
                                        {
                                            connection.RemoveAdapter(serverAdapter);
                                        }
                                    }

                                    // Remove the corresponding server adapter and help for destruction. 
                                    m_adapterList.Remove(serverAdapter);
                                    serverAdapter.Dispose();

                                    bFoundMatch = false;
                                    break;
                                }
                            }
                        }

                        // Add newly found servers.
                        foreach (Int32 instanceNumber in serverInstances)
                        {
                            Boolean bAdapterExists = false;

                            foreach (IServerAdapter existingAdapter in m_adapterList)
                            {
                                if (existingAdapter.ServerInfo.ServerInstanceNumber == instanceNumber)
                                {
                                    bAdapterExists = true;
                                    break;
                                }
                            }

                            if (!bAdapterExists)
                            {
                                try
                                {
                                    IServerAdapter serverAdapter = new ServerAdapter(new ServerInfo(m_serverInfo.ServerName, m_serverInfo.ServerID, instanceNumber));

                                    try
                                    {
                                        serverAdapter.SetClusterServer(_clusterComputerInfo.GetName());
                                    }
                                    catch (Exception ex)
                                    {
                                        if ((ex is PublisherException) && (((PublisherException)ex).ErrorCode == ErrorCodes.NoLicense))
                                        {
                                            _clusterComputerInfo.Set(null);
                                            this.WriteClusterComputerNameToRegistry();
                                        }
                                        else
                                        {
                                            throw ex;
                                        }
                                    }

                                    lock (m_connectionList)
                                    {
                                        foreach (Connection connection in m_connectionList)
                                        {
                                            connection.AddAdapter(serverAdapter);
                                        }
                                    }

                                    m_adapterList.Add(serverAdapter);

                                    this.InitializeShareManager();
                                    Reporting.PrintMessage(this, LogicLogType.Info, LogicLogLevel.Normal, LogicLogId.InfoConnectedToPPInstance, instanceNumber);
                                }
                                catch (SocketException exception)
                                {
                                    Reporting.PrintMessage(this, LogicLogType.Error, LogicLogLevel.Error, LogicLogId.ErrorCreateServerConnectionFailed, exception.Message);
                                }
                                catch (InvalidOperationException exception)
                                {
                                    Reporting.PrintMessage(this, LogicLogType.Error, LogicLogLevel.Error, LogicLogId.ErrorCreateServerConnectionFailed, exception.Message);
                                }
                                catch (PublisherException exception)
                                {
                                    Reporting.PrintMessage(this, LogicLogType.Error, LogicLogLevel.Error, LogicLogId.ErrorCreateServerConnectionFailed, exception.Message);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Reporting.PrintMessage(this, LogicLogType.Error, LogicLogLevel.Error, "Unhandled exception in 'UpdateAdapterList'. {0} (StackTrace: {1})", exception.Message, exception.StackTrace);
            }
            finally
            {
                m_pollTimer.Start();
            }
        }
        private void GetClusterComputerNameFromRegistry()
        {
            using (RegistryKey localMachine = Registry.LocalMachine)
            {
                try
                {
                    using (RegistryKey subKey = localMachine.OpenSubKey(@"SOFTWARE\PoINT\PoINT Publisher\CommSvr"))
                    {
                        if (subKey != null)
                        {
                            String computerName = (string)subKey.GetValue("ClusterMember");

                            _clusterComputerInfo.Set(computerName);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        private void UpdateAdapters()
        {
            lock (m_adapterList)
            {
                try
                {
                    foreach (IServerAdapter adapter in m_adapterList)
                    {
                        adapter.SetClusterServer(_clusterComputerInfo.GetName());
                    }
                }
                catch (Exception ex)
                {
                    if ((ex is PublisherException) && (((PublisherException)ex).ErrorCode == ErrorCodes.NoLicense))
                    {
                        _clusterComputerInfo.Set(null);
                        this.WriteClusterComputerNameToRegistry();

                        Reporting.PrintMessage(this, LogicLogType.Error, LogicLogLevel.Error, "Failed to assign load balancing service to server. {0}", "The server has no Control Server license.");
                    }
                    else
                    {
                        Reporting.PrintMessage(this, LogicLogType.Error, LogicLogLevel.Error, "Failed to assign load balancing service to server. {0}", ex.Message);
                    }
                    throw ex;
                }
            }
        }

        private void WriteClusterComputerNameToRegistry()
        {
            using (RegistryKey localMachine = Registry.LocalMachine)
            {
                try
                {
                    using (RegistryKey subKey = localMachine.OpenSubKey(@"SOFTWARE\PoINT\PoINT Publisher\CommSvr", true))
                    {
                        if (subKey != null)
                        {
                            String clusterMemberName = _clusterComputerInfo.Get();

                            if (String.IsNullOrEmpty(clusterMemberName))
                            {
                                subKey.DeleteValue("ClusterMember", false);
                            }
                            else
                            {
                                subKey.SetValue("ClusterMember", clusterMemberName);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }
    }
}
