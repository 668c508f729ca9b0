/*
 * Client front end that ties the remoting plumbing together. Initialisation registers a TCP
 * remoting channel, creates a ConnectionManager for production units and a
 * CommSvcConnectionManager for server connections, and wires their events to handlers here.
 * Selecting a registration server fetches the list of communication servers and hands it to the
 * connection manager. Each connection that manager reports is added to the ConnectionManager after
 * the local server process has been updated, and production unit changes flow back out through
 * this class's own events. Jobs and unit lookups pass straight to the ConnectionManager, and
 * GetProductionUnits can add or drop a synthetic load balancing unit.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using PoINT.Net;
using PoINT.DORRODOR.Net.Tools;

namespace PoINT.DORRODOR.Net
{
    internal sealed class CommunicationClient : ICommunicationClient
    {
        /// <summary>
        /// Holds the connections to the communication servers; its events drive what _connection
        /// contains.
        /// </summary>
        private CommSvcConnectionManager _connectionManager = null;
        /// <summary>
        /// Aggregates production units across all connections and receives jobs; its unit events
        /// are re-raised by this class.
        /// </summary>
        private ConnectionManager _connection = null;

        /// <summary>
        /// Registered in Init and released in Dispose. Null means no channel is registered, which
        /// lets the register and unregister steps check before acting.
        /// </summary>
        private TcpChannel _tcpChannel = null;

        public CommunicationClient(ClientLogEntryHandler logHandler)
        {
            // This overload starts the local server process by default.
            Init(logHandler, true);
        }

        public CommunicationClient(ClientLogEntryHandler logHandler, bool startLocalServerProcess)
        {
            Init(logHandler, startLocalServerProcess);
        }

        public void Dispose()
        {
            // Dispose relies on Init having created _connectionManager. The channel is released
            // first, then the server connections.
            UnregisterTcpChannel();

            _connectionManager.Dispose();
        }

        public event ProductionUnitEventHandler ProductionUnitAdded;

        public event ProductionUnitEventHandler ProductionUnitRemoved;

        public event RemoteEventHandler NotificationReceived;

        public void AddJob(Job job)
        {
            AddJob(job, true);
        }

        public void AddJob(Job job, bool startImmediatly)
        {
            // startImmediatly is passed through unchanged; the single-argument overload uses true.
            _connection.AddJob(job, startImmediatly);
        }

        public bool IsRegistrationServerAlive(string serverName, int portNumber)
        {
            bool retVal = false;

            // A null or empty name returns false without contacting anything. Otherwise the
            // registration service client probes the server.
            if (!string.IsNullOrEmpty(serverName))
            {
                retVal = ((IFactory)InternalFactory.GetInstance()).GetRegSvcClient().IsServerAlive(serverName, portNumber);
            }

            return retVal;
        }

        public IProductionUnit[] ProductionUnits
        {
            get { return _connection.ProductionUnits; }
        }

        /// <summary>
        /// The units are copied into a new list, so adding or removing the load balancing unit
        /// leaves the ConnectionManager's own array untouched.
        /// </summary>
        IProductionUnit[] ICommunicationClient.GetProductionUnits(bool includeLoadBalancing)
        {
            List<IProductionUnit> productionUnitList = new List<IProductionUnit>();

            productionUnitList.AddRange(_connection.ProductionUnits);
            if (includeLoadBalancing)
            {
                AddLoadBalancingUnit(productionUnitList);
            }
            else
            {
                // Only the first cluster unit is removed. The break right after Remove is
                // required, because continuing a foreach over a List after changing it throws
                // InvalidOperationException.
                foreach (IProductionUnit productionUnit in productionUnitList)
                {
                    if (productionUnit.IsClusterUnit)
                    {
                        productionUnitList.Remove(productionUnit);
                        break;
                    }
                }
            }

            return productionUnitList.ToArray();
        }

        /// <summary>
        /// Matches a PoINT.Net media type against a local MediaType by mapped type and by Capacity
        /// versus CapacityInBlocks. A null list or a null item gives false.
        /// </summary>
        private static bool IsMediaTypeInList(List<PoINT.Net.MediaType> mediaTypeList, MediaType mediaType)
        {
            bool retVal = false;

            if ((null != mediaTypeList) && (null != mediaType))
            {
                foreach (PoINT.Net.MediaType mt in mediaTypeList)
                {
                    if ((MediaType.MapMediaType(mt.Type) == mediaType.Type) &&
                        (mt.Capacity == mediaType.CapacityInBlocks))
                    {
                        retVal = true;
                        break;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Appends one synthetic LoadBalancingUnit only when the list has no cluster unit yet,
        /// every unit shares one server name, and that server hosts at least two units. Example:
        /// units on A and A give the single entry A=2, so a unit for A is added. Units on A and B
        /// give two entries, so nothing is added. A lone unit on A gives A=1, so nothing is added.
        /// </summary>
        private void AddLoadBalancingUnit(List<IProductionUnit> productionUnitList)
        {
            if (null != productionUnitList)
            {
                //check if already exists
                bool alreadyExists = false;
                foreach (IProductionUnit productionUnit in productionUnitList)
                {
                    if (productionUnit.IsClusterUnit)
                    {
                        alreadyExists = true;
                        break;
                    }
                }

                //Only create one cluster if more than one device is running in different process on the same machine
                if (!alreadyExists)
                {
                    //check if we have more than one production unit
                    Dictionary<string, int> machineList = new Dictionary<string, int>();
                    // Counts units per Device.ServerName. The Dictionary's default string comparer
                    // makes these keys case-sensitive.
                    foreach (IProductionUnit productionUnit in productionUnitList)
                    {
                        if (!machineList.ContainsKey(productionUnit.Device.ServerName))
                        {
                            machineList[productionUnit.Device.ServerName] = 1;
                        }
                        else
                        {
                            machineList[productionUnit.Device.ServerName]++;
                        }
                    }

                    // With exactly one entry, the loop below runs once.
                    if (1 == machineList.Count)
                    {
                        foreach (KeyValuePair<string, int> machineEntry in machineList)
                        {
                            LicenseInfo licenseInfo = null;

                            //get cluster device
                            PoINT.Net.Device device = new PoINT.Net.Device();
                            device.AutoloaderType = PoINT.Net.Enums.AutoloaderType.Unknown;
                            device.AutoloaderMode = PoINT.Net.Flags.AutoloaderMode.NotSet;
                            device.Name = "Automatic Selection";

                            if (1 < machineEntry.Value)
                            {
                                foreach (IProductionUnit productionUnit in productionUnitList)
                                {
                                    // Matching here uses the unit's ServerName, compared
                                    // case-insensitively, whereas the counting used
                                    // Device.ServerName.
                                    if (0 == string.Compare(machineEntry.Key, productionUnit.ServerName, true))
                                    {
                                        // The merged device starts from default values and grows
                                        // with each matching unit. Flags are ORed, and recorder,
                                        // drive and printer counts take the maximum, so
                                        // NumCDRecorders of 2 and 4 gives 4.
                                        device.IsAdvancedVerificationSupported |= productionUnit.Device.IsAdvancedVerificationSupported;
                                        device.IsDefectManagementEnabled |= productionUnit.Device.IsDefectManagementEnabled;
                                        device.IsPrintAlignSupported |= productionUnit.Device.IsPrintAlignSupported;
                                        device.IsPrintBeforeSupported |= productionUnit.Device.IsPrintBeforeSupported;
                                        device.NumBDRamRecorders = (ushort)Math.Max(device.NumBDRamRecorders, productionUnit.Device.NumBDRamRecorders);
                                        device.NumBDRRecorders = (ushort)Math.Max(device.NumBDRRecorders, productionUnit.Device.NumBDRRecorders);
                                        device.NumBins = 0; //bins are different even if bergen
                                        device.NumCDRecorders = (ushort)Math.Max(device.NumCDRecorders, productionUnit.Device.NumCDRecorders);
                                        device.NumDrives = (ushort)Math.Max(device.NumDrives, productionUnit.Device.NumberOfDrives);
                                        device.NumDVDMinusRDLRecorders = (ushort)Math.Max(device.NumDVDMinusRDLRecorders, productionUnit.Device.NumDVDMinusRDLRecorders);
                                        device.NumDVDMinusRRecorders = (ushort)Math.Max(device.NumDVDMinusRRecorders, productionUnit.Device.NumDVDMinusRRecorders);
                                        device.NumDVDPlusRDLRecorders = (ushort)Math.Max(device.NumDVDPlusRDLRecorders, productionUnit.Device.NumDVDPlusRDLRecorders);
                                        device.NumDVDPlusRRecorders = (ushort)Math.Max(device.NumDVDPlusRRecorders, productionUnit.Device.NumDVDPlusRRecorders);
                                        device.NumHDDVDRRecorders = (ushort)Math.Max(device.NumHDDVDRRecorders, productionUnit.Device.NumHDDVDRRecorders);
                                        device.NumPrinters = (ushort)Math.Max(device.NumPrinters, productionUnit.Device.NumberOfPrinters);

                                        //add a union from all media types
                                        List<PoINT.Net.MediaType> mediaTypes = new List<PoINT.Net.MediaType>();
                                        if (null != device.Capacities)
                                        {
                                            mediaTypes.AddRange(device.Capacities);
                                        }
                                        if (null != productionUnit.Device.Capacities)
                                        {
                                            foreach (MediaType m in productionUnit.Device.Capacities)
                                            {
                                                // A media type with the same mapped type and
                                                // capacity as one already present is skipped, so
                                                // Capacities ends up holding each pair once. New
                                                // entries are converted with GetMediaType.
                                                if (!IsMediaTypeInList(mediaTypes, m))
                                                {
                                                    mediaTypes.Add(m.GetMediaType());
                                                }
                                            }
                                        }
                                        device.Capacities = mediaTypes.ToArray();

                                        //add a union from all image formats
                                        List<string> imageFormats = new List<string>();
                                        if (null != device.SupportedPrintExtensions)
                                        {
                                            imageFormats.AddRange(device.SupportedPrintExtensions);
                                        }
                                        if (null != productionUnit.Device.SupportedPrintExtensions)
                                        {
                                            foreach (string ext in productionUnit.Device.SupportedPrintExtensions)
                                            {
                                                // Extensions are deduplicated by exact,
                                                // case-sensitive string matching, so ".bmp" and
                                                // ".BMP" would both stay.
                                                if (-1 == imageFormats.IndexOf(ext))
                                                {
                                                    imageFormats.Add(ext);
                                                }
                                            }
                                        }
                                        device.SupportedPrintExtensions = imageFormats.ToArray();

                                        //overtake first license
                                        if (null == licenseInfo)
                                        {
                                            licenseInfo = productionUnit.LicenseInfo;
                                        }
                                    }
                                }
                                // The unit is built on the shared ConnectionManager, using the
                                // server name key and the merged device. The break ends the loop,
                                // which has only one entry anyway.
                                productionUnitList.Add(new LoadBalancingUnit(_connection, machineEntry.Key, device, licenseInfo));
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each GetProductionUnitById overload hands its key unchanged to the ConnectionManager and
        /// returns its answer.
        /// </summary>
        public IProductionUnit GetProductionUnitById(ServerInfo serverInfo)
        {
            return _connection.GetProductionUnitById(serverInfo);
        }

        public IProductionUnit GetProductionUnitById(StatusInfo statusInfo)
        {
            return _connection.GetProductionUnitById(statusInfo);
        }

        public IProductionUnit GetProductionUnitById(Device device)
        {
            return _connection.GetProductionUnitById(device);
        }

        public IProductionUnit GetProductionUnitById(Job job)
        {
            return _connection.GetProductionUnitById(job);
        }

        public IProductionUnit GetProductionUnitById(JobId jobId)
        {
            return _connection.GetProductionUnitById(jobId);
        }

        public void SelectRegistrationServer(string computerName, int portNumber)
        {
            string localComputerName = computerName;
            // A "." name is turned into localhost.
            if (0 == string.Compare(".", localComputerName, true))
            {
                localComputerName = "localhost";
            }

            // Existing connections are dropped before the new list is fetched, so if fetching
            // throws, the manager is left without connections.
            _connectionManager.RemoveAll();
            CommSvcClientInfo[] commSvcClientInfoList = ((IFactory)InternalFactory.GetInstance()).GetRegSvcClient().GetCommSvcList(localComputerName, portNumber);
            _connectionManager.SetClientInfoList(commSvcClientInfoList);
        }

        /// <summary>
        /// After the removal is re-raised, the connection manager is asked to refresh its
        /// connections.
        /// </summary>
        private void Connection_ProductionUnitRemoved(object sender, ProductionUnitEventArgs args)
        {
            TriggerProductionUnitRemovedEvent(args);

            _connectionManager.UpdateConnections();
        }

        private void Connection_ProductionUnitAdded(object sender, ProductionUnitEventArgs args)
        {
            TriggerProductionUnitAddedEvent(args);
        }

        /// <summary>
        /// Keeps the ConnectionManager in step with the connection set; null connections are
        /// ignored.
        /// </summary>
        private void ConnectionManager_ConnectionRemoved(object sender, CommSvcConnectionEventArgs args)
        {
            if (null != args.Connection)
            {
                _connection.RemoveConnection(args.Connection);
            }
        }

        private void ConnectionManager_ConnectionAdded(object sender, CommSvcConnectionEventArgs args)
        {
            if (null != args.Connection)
            {
                // Update the local server process with our server info
                ServerProcessController.GetInstance().UpdateAndStartServerProcess(args.Connection.ServerName);

                // The connection joins the ConnectionManager only after the local server process
                // has been updated with that connection's server name.
                _connection.AddConnection(args.Connection);
            }
        }

        private void ConnectionManager_ProductionUnitAdded(object sender, CommSvcConnectionEventArgs args)
        {
            // Added and removed units both lead to a refresh of that connection's units in the
            // ConnectionManager.
            _connection.UpdateProductionUnits(args.Connection);
        }

        private void ConnectionManager_ProductionUnitRemoved(object sender, CommSvcConnectionEventArgs args)
        {
            _connection.UpdateProductionUnits(args.Connection);
        }

        private void ConnectionManager_NotificationReceived(object sender, RemoteEventArgs args)
        {
            TriggerNotificationReceivedEvent(args);
        }

        /// <summary>
        /// Called by both constructors. The log handler is set on the process-wide Reporting
        /// singleton, and the channel is registered before either manager is created.
        /// </summary>
        private void Init(ClientLogEntryHandler logHandler, bool startLocalServerProcess)
        {
            Reporting.GetInstance().LogEntryHandler = logHandler;

            RegisterTcpChannel();

            _connection = new ConnectionManager();

            _connection.ProductionUnitAdded += new ProductionUnitEventHandler(Connection_ProductionUnitAdded);
            // Both handlers are attached before any connection exists, so no unit event from
            // _connection can be missed.
            _connection.ProductionUnitRemoved += new ProductionUnitEventHandler(Connection_ProductionUnitRemoved);

            _connectionManager = new CommSvcConnectionManager();

            _connectionManager.ConnectionAdded += new CommSvcConnectionEventHandler(ConnectionManager_ConnectionAdded);
            _connectionManager.ConnectionRemoved += new CommSvcConnectionEventHandler(ConnectionManager_ConnectionRemoved);
            _connectionManager.ProductionUnitAdded += new CommSvcConnectionEventHandler(ConnectionManager_ProductionUnitAdded);
            _connectionManager.ProductionUnitRemoved += new CommSvcConnectionEventHandler(ConnectionManager_ProductionUnitRemoved);
            // All five handlers are attached before any client list is set through
            // SelectRegistrationServer, which is what produces connection events.
            _connectionManager.NotificationReceived += new RemoteEventHandler(ConnectionManager_NotificationReceived);

            // The flag goes to the process-wide ServerProcessController singleton, which
            // ConnectionManager_ConnectionAdded also uses.
            ServerProcessController.GetInstance().StartLocalServerProcess = startLocalServerProcess;
        }

        private void TriggerProductionUnitAddedEvent(ProductionUnitEventArgs args)
        {
            // Raised only when args is non-null and a handler is attached. The sender is this
            // client, not the inner manager.
            if ((null != args) && (null != ProductionUnitAdded))
            {
                ProductionUnitAdded(this, args);
            }
        }

        private void TriggerProductionUnitRemovedEvent(ProductionUnitEventArgs args)
        {
            if ((null != args) && (null != ProductionUnitRemoved))
            {
                ProductionUnitRemoved(this, args);
            }
        }

        private void TriggerNotificationReceivedEvent(RemoteEventArgs args)
        {
            if ((null != args) && (null != NotificationReceived))
            {
                NotificationReceived(this, args);
            }
        }

        #region "Tcp Channel"

        /// <summary>
        /// Port 0 lets the system choose a free port for this channel, and TypeFilterLevel.Low
        /// limits which types the binary server formatter deserializes.
        /// </summary>
        private void RegisterTcpChannel()
        {
            if (null == _tcpChannel)
            {
                BinaryServerFormatterSinkProvider serverSinkProvider = new BinaryServerFormatterSinkProvider();
                serverSinkProvider.TypeFilterLevel = TypeFilterLevel.Low;

                System.Collections.IDictionary props = new System.Collections.Hashtable();
                props["port"] = 0;

                _tcpChannel = new TcpChannel(props, null, serverSinkProvider);
                ChannelServices.RegisterChannel(_tcpChannel, false);
            }
        }

        private void UnregisterTcpChannel()
        {
            // Setting the field back to null lets RegisterTcpChannel create a new channel later
            // and makes a second call do nothing.
            if (null != _tcpChannel)
            {
                ChannelServices.UnregisterChannel(_tcpChannel);
                _tcpChannel = null;
            }
        }

        #endregion "Tcp Channel"
    }
}
