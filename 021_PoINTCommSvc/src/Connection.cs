namespace PoINT.CommSvc {
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Threading;
    using System.Runtime;
    using System.Security.Principal;
    using System.Runtime.Remoting;
    using System.Runtime.Remoting.Lifetime;

    using PoINT.Net;
    using PoINT.Net.Enums;
    using PoINT.Net.Flags;
    using static PoINT.Net.Job;
    using PoINT.Threading;

    /// <summary>
    /// Represents the connection between one client and the application server.
    /// </summary>
    public sealed class Connection : MarshalByRefObject, IConnection, IDisposable {
        /// <summary>
        /// Stores the identification information for this connection.
        /// </summary>
        private ConnectionID _connectionID;

        /// <summary>
        /// Stores the information about the application server, to which
        /// this connection instance is connected.
        /// </summary>
        private ServerInfo _serverInfo;

        /// <summary>
        /// Stores the production units, which are available for internal use in serialized manner.
        /// </summary>
        private SynchronizedList<ProductionUnit> _productionUnitList;

        /// <summary>
        /// Stores all incoming server notifications one by one
        /// to send them to the remote client.
        /// </summary>
        private SynchronizedQueue<ServerNotificationEventArgs> _notificationQueue;

        /// <summary>
        /// Indicates, if this connection is still alive.
        /// </summary>
        private bool _isAlive;

        /// <summary>
        /// This event is raised, when this object is disposing.
        /// </summary>
        internal event EventHandler ObjectDisposed;

        AutoResetEvent _autoResetEvent = new AutoResetEvent(false);

        /// <summary>
        /// Initializes a new instance of the Connection class.
        /// </summary>
        /// <param name="connectionID">Identification information for this connection.</param>
        /// <param name="serverInfo">Information of the application server to which this connection is to be connected.</param>
        internal Connection(ConnectionID connectionID, ServerInfo serverInfo) {
            if(connectionID == null) {
                throw new ArgumentNullException("connectionID");
            }
            if(serverInfo == null) {
                throw new ArgumentNullException("serverInfo");
            }

            _connectionID = connectionID;
            _serverInfo = serverInfo;

            _productionUnitList = new SynchronizedList<ProductionUnit>();
            _notificationQueue = new SynchronizedQueue<ServerNotificationEventArgs>();
            _isAlive = true;
        }

        /// <summary>
        /// Frees all resources of this object.
        /// </summary>
        public void Dispose() {
            // The connection is marked dead first so IsAlive reports false while the units are
            // being released.
            _isAlive = false;

            // Create an server notification.
            SendNotificationToClient(MessageType.ConnectionClosed);

            DisposeAllProductionUnits();

            if(ObjectDisposed != null) {
                // Perform the event.
                ObjectDisposed(this, EventArgs.Empty);
            }
        }

        private void DisposeAllProductionUnits() {
            lock(_productionUnitList.SyncObject) {
                // A failure on one unit is logged and the loop goes on, so every unit gets a
                // disposal attempt before the list is cleared.
                foreach(ProductionUnit productionUnit in _productionUnitList) {
                    try {
                        productionUnit.Dispose();
                        Reporting.PrintMessage(
                            this,
                            LogicLogType.Info,
                            LogicLogLevel.Debug,
                            "Successfully disconnected user '{0}' from production unit #{1}.",
                            _connectionID.ClientUserName,
                            productionUnit.ServerAdapter.ServerInfo.ServerInstanceNumber
                        );
                    }
                    catch(PublisherException pubEx) {
                        Reporting.PrintMessage(this,
                            LogicLogType.Error,
                            LogicLogLevel.Error,
                            "Failed to disconnected user '{0}' from production unit #{1}! (Error: {2})",
                            _connectionID.ClientUserName,
                            productionUnit.ServerAdapter.ServerInfo.ServerInstanceNumber,
                            pubEx.Message
                        );
                    }
                }
                _productionUnitList.Clear();
            }
        }

        #region IConnection Member

        #region Properties

        /// <summary>
        /// Gets a list of all available production units.
        /// </summary>
        IProductionUnit[] IConnection.ProductionUnits {
            get {
                List<IProductionUnit> productionUnits = new List<IProductionUnit>();

                lock(_productionUnitList.SyncObject) {
                    foreach(ProductionUnit productionUnit in _productionUnitList) {
                        IProductionUnit newProductionUnit = productionUnit as IProductionUnit;
                        //Only add the production unit to the list,
                        //if the device is available for public use
                        if((newProductionUnit != null) && (newProductionUnit.Device.AutoloaderType != AutoloaderType.Unknown)) {
                            productionUnits.Add(newProductionUnit);
                        }
                    }
                }
                // The client gets a snapshot array, so later changes to the list do not affect it.
                return productionUnits.ToArray();
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Adds a new job to a production unit for further proccessing.
        /// The job will be processed immediatly.
        /// </summary>
        /// <param name="job">The job to dispatch.</param>
        /// <returns>The new job Id, which can be used to monitor the job.</returns>
        /// <exception cref="PublisherException">One of the following errors has occured:<br/>
        /// - BadJobDefinition: The supplied job is null.<br/>
        /// - NoProductionUnitFound: The server could not find any production unit
        ///     to process the job.
        /// </exception>
        JobId IConnection.AddJob(Job job) {
            return (this as IConnection).AddJob(job, true);
        }

        /// <summary>
        /// Adds a new job to a production unit for further proccessing.
        /// The job will be processed immediatly, if parameter startImmediatly is true.
        /// </summary>
        /// <param name="job">The job to dispatch.</param>
        /// <param name="startImmediatly">Flag indicates, if the jo should be started immediatly.</param>
        /// <returns>The new job Id, which can be used to monitor the job.</returns>
        /// <exception cref="PublisherException">One of the following errors has occured:<br/>
        /// - BadJobDefinition: The supplied job is null.<br/>
        /// - NoProductionUnitFound: The server could not find any production unit
        ///     to process the job.</exception>
        JobId IConnection.AddJob(Job job, bool startImmediatly) {
            if(job == null) {
                throw new ArgumentNullException("job");
            }

            JobId jobId = null;

            IProductionUnit productionUnit = FindBestFittingServerAdapter(job);
            if(productionUnit != null) {
                Reporting.PrintMessage(this,
                    LogicLogType.Info,
                    LogicLogLevel.Normal,
                    "Distributing job to production unit #{0}.",
                    productionUnit.ServerInfo.ServerInstanceNumber
                );
                // Client identity is stamped onto the job here, overwriting any values the client
                // set, with names in normalized form.
                job.ProcessID = _connectionID.ClientProcessId;
                job.User = _connectionID.NormalizedClientUserName;
                job.Computer = _connectionID.NormalizedClientComputerName;

                int jobNumber = productionUnit.AddJob(job, startImmediatly);
                // The job id pairs the unit's server info with the unit-local job number, because
                // job numbers are only unique per unit.
                jobId = new JobId(productionUnit.ServerInfo, jobNumber);
            }
            else {
                // A job that no unit can process is rejected rather than queued.
                throw new PublisherException(ErrorCodes.NoSuitableServer);
            }
            return jobId;
        }

        /// <summary>
        /// Gets a job by a given job id. The job is identified by the server instance number,
        /// where the job is processed and the job number on that server.
        /// </summary>
        /// <param name="jobId">Contains the information about the job.</param>
        /// <returns>Requested job or null, if job was not found.</returns>
        Job IConnection.GetJobByJobId(JobId jobId) {
            Job job = null;
            if(jobId != null) {
                lock(_productionUnitList.SyncObject) {
                    foreach(ProductionUnit productionUnit in _productionUnitList) {
                        // The unit is selected by the server part of the id, then asked for the
                        // job number; null is returned when no unit matches or the unit has no
                        // such job.
                        if((productionUnit as IProductionUnit).ServerInfo.IsEqual(jobId)) {
                            job = (productionUnit as IProductionUnit).GetJobByJobNumber(jobId.JobNumber);
                            break;
                        }
                    }
                }
            }
            return job;
        }

        /// <summary>
        /// Gets a notification from the application server.
        /// </summary>
        /// <returns>The next notification or null, if no notification.</returns>
        ServerNotificationEventArgs IConnection.GetNotification() {
            ServerNotificationEventArgs serverNotificationEventArgs = null;
            // Two passes bound how long a remote client is blocked per call, so the client is
            // expected to poll repeatedly.
            for(int i=0; i < 2; ++i) {
                // The queue is checked first so a notification already queued is returned without
                // waiting. Otherwise each pass waits up to 3 seconds for a signal, so an empty
                // queue returns null after about 6 seconds. A second pass covers a signal whose
                // item was already taken by an earlier call, since the event is auto-reset and one
                // Set can stand for several enqueued items.
                if( (_notificationQueue.Count != 0) || _autoResetEvent.WaitOne(TimeSpan.FromSeconds(3), false) ) {
                    // Dequeue can yield null here when another caller emptied the queue between
                    // the check and this call; the loop then tries once more.
                    serverNotificationEventArgs = _notificationQueue.Dequeue();
                    if(serverNotificationEventArgs != null) {
                        break;
                    }
                }
            }

            return serverNotificationEventArgs;
        }

        /// <summary>
        /// Test if the object instance is still alive.
        /// </summary>
        /// <returns></returns>
        bool IConnection.IsAlive() {
            return _isAlive;
        }

        #endregion Methods

        #endregion

        #region MarshalByRefObject Member

        internal ILease GetLease() {
            // Exposes the remoting lease so the owner can renew or inspect how long this remoted
            // object stays alive.
            return this.GetLifetimeService() as ILease;
        }

        #endregion

        /// <summary>
        /// This callback function is invoked by one of the production units,
        /// when a new notification is available.
        /// </summary>
        /// <param name="serverNotificationEventArgs"></param>
        private void ProductionUnit_NotificationReceived(object sender, ServerAdapterEventArgs args) {
            // Production units call this from their own threads; notifications are only queued
            // here and handed over when the client polls.
            BeginSendNotificationToClient(args.ServerEventArgs);
        }

        /// <summary>
        /// Sends a notification to the remote client.
        /// </summary>
        /// <param name="serverNotificationEventArgs">Contains the notification
        /// that should be send to the remote client.</param>
        private void BeginSendNotificationToClient(ServerNotificationEventArgs serverNotificationEventArgs) {
            // Null notifications are dropped so a null dequeued in GetNotification always means an
            // empty queue.
            if(serverNotificationEventArgs != null) {
                //This simply enqueues the notification for furture processing.
                _notificationQueue.Enqueue(serverNotificationEventArgs);
                // Wakes one waiting GetNotification call.
                _autoResetEvent.Set();
            }
        }

        /// <summary>
        /// Finds the best fitting production unit by using the serialized internal production unit list.
        /// </summary>
        /// <param name="job">The job to process.</param>
        /// <returns>The best fitting production unit, which can process the given job or
        /// null, if no production unit is found.</returns>
        private ProductionUnit FindBestFittingServerAdapter(Job job) {
            ProductionUnit foundProductionUnit = null;
            if(job != null) {
                lock(_productionUnitList.SyncObject) {
                    foreach(ProductionUnit productionUnit in _productionUnitList) {
                        IServerAdapter serverAdapter = productionUnit.ServerAdapter;
                        // Units are filtered in this order: operable, device features, then
                        // licences. Only units passing all three are compared by load.
                        if(serverAdapter.IsOperable == false) {
                            //serverAdapter is not operable and can not process the job.
                            Reporting.PrintMessage(
                                this,
                                LogicLogType.Info,
                                LogicLogLevel.Normal,
                                "Testing production unit #{0} failed. The device is not operable.",
                                (productionUnit as IProductionUnit).ServerInfo.ServerInstanceNumber);
                            continue;
                        }
                        if(DeviceCanExecuteJob(serverAdapter.Device, job) == false) {
                            //The device does not support the extended jobs.
                            Reporting.PrintMessage(
                                this,
                                LogicLogType.Error,
                                LogicLogLevel.Normal,
                                "Testing production unit #{0} failed. The device cannot execute the job.",
                                (productionUnit as IProductionUnit).ServerInfo.ServerInstanceNumber);
                            continue;
                        }
                        if(AreJobOptionsLicensed(serverAdapter.LicenseInfo, job) == false) {
                            //The job cannot be excuted, because the used option is not licensed.
                            Reporting.PrintMessage(
                                this,
                                LogicLogType.Error,
                                LogicLogLevel.Normal,
                                "Testing production unit #{0} failed. The options are not licensed.",
                                (productionUnit as IProductionUnit).ServerInfo.ServerInstanceNumber);
                            continue;
                        }
                        // A unit qualifies through its first import bin whose media type shares a
                        // type flag with the job and whose capacity is at least the job's. The
                        // break leaves the bin loop after a unit is taken, so one unit is compared
                        // against the current best at most once per qualifying bin until one wins.
                        foreach(Bin bin in serverAdapter.Device.Bins) {
                            if(bin != null) {
                                if(IsImportBin(bin)) {
                                    // Media types are matched as bit flags, so a bin accepting
                                    // several types matches a job of any one of them.
                                    if((bin.MediaType.Type & job.MediaType.Type) != 0) {
                                        if(bin.MediaType.Capacity >= job.MediaType.Capacity) {
                                            // The first qualifying unit is taken without
                                            // comparison; later units must beat it to replace it.
                                            if(foundProductionUnit == null) {
                                                foundProductionUnit = productionUnit;
                                                break;
                                            }
                                            else {
                                                // Load is the number of copies still to produce for
                                                // the job's media type. Example: jobs of 10 copies
                                                // with 4 done and 5 copies with 5 done give 6 + 0 =
                                                // 6.
                                                int newProductionUnitCapacity = GetNumberOfCurrentMedia(
                                                    productionUnit.ServerAdapter,
                                                    job.MediaType
                                                );
                                                int oldProductionUnitCapacity = GetNumberOfCurrentMedia(
                                                    foundProductionUnit.ServerAdapter,
                                                    job.MediaType
                                                );
                                                // The unit with less pending media wins; on a tie,
                                                // the unit with fewer recorded jobs wins. A unit
                                                // that loses on one bin is still tested against
                                                // later bins, which give the same counts, so the
                                                // result depends only on these two figures.
                                                if(newProductionUnitCapacity < oldProductionUnitCapacity) {
                                                    foundProductionUnit = productionUnit;
                                                    break;
                                                }
                                                else if(
                                                    (newProductionUnitCapacity == oldProductionUnitCapacity)
                                                    &&
                                                    (serverAdapter.NumberOfRecordedJobs < foundProductionUnit.ServerAdapter.NumberOfRecordedJobs)
                                                ) {
                                                    foundProductionUnit = productionUnit;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return foundProductionUnit;
        }

        /// <summary>
        /// A bin counts as an import bin when it has the Import or ImportExport flag; a null bin never
        /// does.
        /// </summary>
        private static bool IsImportBin(Bin bin) {
            bool isImportBin = false;
            if(bin != null) {
                isImportBin =
                    ((bin.Type & BinTypes.Import) == BinTypes.Import) ||
                    ((bin.Type & BinTypes.ImportExport) == BinTypes.ImportExport);
            }
            return isImportBin;
        }

        private int GetNumberOfCurrentMedia(IServerAdapter serverAdapter, MediaType mediaType) {
            int numberOfCurrentMedia = 0;
            if(serverAdapter != null && mediaType != null) {
                foreach(Job job in serverAdapter.Jobs) {
                    // Only jobs of exactly the same media type flags are counted, not overlapping
                    // ones.
                    if(job.MediaType.Type == mediaType.Type) {
                        numberOfCurrentMedia += (job.NumCopies - job.NumDone);
                    }
                }
            }
            return numberOfCurrentMedia;
        }

        private bool AreJobOptionsLicensed(LicenseInfo licenseInfo, Job job) {
            bool jobIsLicensed = true;
            // A missing licence or job rejects the unit, so a unit without licence information
            // never receives a job.
            if(licenseInfo == null || job == null) {
                jobIsLicensed = false;
            }
            else {
                // Any print type other than Off counts as printing and needs a printing licence.
                if(job.PrintJob.Type != PrintType.Off && licenseInfo.IsPrintingLicensed == false) {
                    jobIsLicensed = false;
                }
                if(jobIsLicensed) {
                    if(job.PrintJob.PrintBefore && licenseInfo.IsPrintBeforeLicensed == false) {
                        jobIsLicensed = false;
                    }
                }
                if(jobIsLicensed) {
                    if(job.Type == JobType.Sdk) {
                        // SDK jobs need a free SDK licence; when used licences reach the licensed
                        // count, the unit is rejected.
                        if(licenseInfo.UsedSDKLicences >= licenseInfo.SDKLicences) {
                            jobIsLicensed = false;
                        }
                    }
                }
            }
            return jobIsLicensed;
        }

        private bool DeviceCanExecuteJob(Device device, Job job) {
            bool deviceCanExecuteJob = true;
            // A missing device or job means the unit cannot execute it.
            if(device == null || job == null) {
                deviceCanExecuteJob = false;
            }
            else {
                if(job.PrintJob.Type != PrintType.Off && device.IsPrintingSupported == false) {
                    deviceCanExecuteJob = false;
                }
                if(deviceCanExecuteJob) {
                    // Rotator print jobs need print alignment support on the device.
                    if(job.PrintJob.IsRotator && device.IsPrintAlignSupported == false) {
                        deviceCanExecuteJob = false;
                    }
                }
                if(deviceCanExecuteJob) {
                    if(job.PrintJob.PrintBefore && device.IsPrintBeforeSupported == false) {
                        deviceCanExecuteJob = false;
                    }
                }
            }
            return deviceCanExecuteJob;
        }

        /// <summary>
        /// Compares two instances of this class.
        /// </summary>
        /// <param name="other">The other instance, to which this instance should be compared.</param>
        /// <returns>True, if both object instances are equal.</returns>
        internal bool IsEqual(Connection other) {
            bool areEqual = false;
            if(other != null) {
                // Connections are equal when their IDs are equal, regardless of production units
                // or state.
                areEqual = IsEqual(other._connectionID);
            }
            return areEqual;
        }

        /// <summary>
        /// Compares the connection ID of this object with a given connection ID.
        /// </summary>
        /// <param name="otherID">The other connection ID, to which this
        /// connection ID should be compared</param>
        /// <returns>True, if both connection ID's are equal.</returns>
        internal bool IsEqual(ConnectionID otherID) {
            bool areEqual = false;
            if(otherID != null) {
                areEqual = _connectionID.IsEqual(otherID);
            }
            return areEqual;
        }

        #region Accessors / Mutators

        /// <summary>
        /// Gets the connection ID of this object.
        /// </summary>
        internal ConnectionID ID {
            get {
                return _connectionID;
            }
        }

        #endregion Accessors / Mutators

        private void SendNotificationToClient(MessageType messageType) {
            BeginSendNotificationToClient(new ServerNotificationEventArgs(_serverInfo, messageType));
        }

        /// <summary>
        /// Adds a single server adapter to the serialized internal production unit list.
        /// </summary>
        /// <param name="serverAdapter">The server adapter to add.</param>
        internal void AddAdapter(IServerAdapter serverAdapter) {
            if(serverAdapter != null) {
                AddAdapterToList(serverAdapter);
                // Only single additions notify the client; AddAdapters adds silently.
                SendNotificationToClient(MessageType.DeviceAdded);
            }
        }

        /// <summary>
        /// Adds an array of server adapters to the serialized internal production unit list.
        /// </summary>
        /// <param name="adapterList">The server adapter array to add.</param>
        internal void AddAdapters(IServerAdapter[] adapterList) {
            if(adapterList != null) {
                foreach(IServerAdapter serverAdapter in adapterList) {
                    AddAdapterToList(serverAdapter);
                }
            }
        }

        /// <summary>
        /// Adds one server adapter to the serialized internal production unit list.
        /// </summary>
        /// <param name="adapter">The server to add.</param>
        private void AddAdapterToList(IServerAdapter serverAdapter) {
            if(serverAdapter != null) {
                // The check runs once outside the lock to skip locking in the common case, then
                // again inside it, so two threads adding the same adapter cannot both create a
                // unit for it.
                if(IsAdapterInList(serverAdapter) == false) {
                    lock(_productionUnitList.SyncObject) {
                        if(IsAdapterInList(serverAdapter) == false) {
                            try {
                                // Units are matched by server info, not by reference, so a
                                // different adapter object for the same server is treated as
                                // already present.
                                ProductionUnit productionUnit = new ProductionUnit(serverAdapter, _connectionID);
                                productionUnit.NotificationReceived += new ServerAdapterEventHandler(this.ProductionUnit_NotificationReceived);
                                _productionUnitList.Add(productionUnit);
                                Reporting.PrintMessage(
                                    this,
                                    LogicLogType.Info,
                                    LogicLogLevel.Debug,
                                    "Successfully connected user '{0}' to production unit #{1}.",
                                    _connectionID.ClientUserName,
                                    serverAdapter.ServerInfo.ServerInstanceNumber
                                );
                            }
                            catch(PublisherException pubEx) {
                                Reporting.PrintMessage(
                                    this,
                                    LogicLogType.Error,
                                    LogicLogLevel.Error,
                                    "Failed to connect user '{0}' to production unit #{1}! (Error: {2})",
                                    _connectionID.ClientUserName,
                                    serverAdapter.ServerInfo.ServerInstanceNumber,
                                    pubEx.Message
                                );
                                // Only the already-connected error is passed to the caller; other
                                // connection errors are logged and the adapter is skipped.
                                if(pubEx.ErrorCode == ErrorCodes.IdentificationFailed) {
                                    throw;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tests, if the given server adapter is already an item of the serialized inner list of production units.
        /// </summary>
        /// <param name="adapter">The server adapter to whom no match should be found.</param>
        /// <returns>True, if the adapter is already held by a production unit in the list.</returns>
        private bool IsAdapterInList(IServerAdapter serverAdapter) {
            bool isAdapterInList = false;
            if(serverAdapter != null) {
                lock(_productionUnitList.SyncObject) {
                    foreach(ProductionUnit productionUnit in _productionUnitList) {
                        if(productionUnit.ServerAdapter.ServerInfo.IsEqual(serverAdapter.ServerInfo)) {
                            isAdapterInList = true;
                            break;
                        }
                    }
                }
            }
            return isAdapterInList;
        }

        /// <summary>
        /// Removes a single server adapter from the serialized internal production unit list.
        /// </summary>
        /// <param name="serverAdapter">The server adapter to remove.</param>
        internal void RemoveAdapter(IServerAdapter serverAdapter) {
            if(serverAdapter != null) {
                lock(_productionUnitList.SyncObject) {
                    foreach(ProductionUnit productionUnit in _productionUnitList) {
                        // Removal matches the adapter by reference, unlike IsAdapterInList, which
                        // compares server info.
                        if(productionUnit.ServerAdapter == serverAdapter) {
                            // Removing inside the foreach is only tolerated because the loop
                            // breaks right after, before the enumerator moves on.
                            _productionUnitList.Remove(productionUnit);
                            productionUnit.Dispose();
                            break;
                        }
                    }
                }
                // The client is notified even when no matching unit was found.
                SendNotificationToClient(MessageType.DeviceRemoved);

                // Removing the last unit disposes the whole connection, which also queues a
                // ServerDisconnected notification.
                if(_productionUnitList.Count == 0) {
                    //If the last production unit has been removed
                    //from the internal list, this connection is no
                    //longer useful and should be disposed.
                    Dispose();
                }
            }
        }

        /// <summary>
        /// Exposes the internal list directly to test code; changes through it affect this
        /// connection.
        /// </summary>
        internal SynchronizedList<ProductionUnit> Test_ProductionUnitList {
            get {
                return _productionUnitList;
            }
        }

        internal SynchronizedQueue<ServerNotificationEventArgs> Test_NotificationQueue {
            get {
                return _notificationQueue;
            }
        }

        /// <summary>
        /// Stores very simple textual information about a connection.
        /// </summary>
        internal class ConnectionID {
            #region Fields

            /// <summary>
            /// Stores the name of the machine on which the client application
            /// is running.
            /// </summary>
            private string _clientComputerName;

            /// <summary>
            /// Stores the name of the user, who is running the client
            /// application.
            /// </summary>
            private string _clientUserName;

            /// <summary>
            /// Stores the windows identity of client process.
            /// </summary>
            private WindowsIdentity _windowsIdentity;

            /// <summary>
            /// Stores the process ID of the client process on the client
            /// side.
            /// </summary>
            private int _clientProcessID;

            #endregion Fields

            /// <summary>
            /// Initializes a new instance of the ConnectionID class.
            /// </summary>
            /// <param name="clientComputerName">Provides the name of the machine,
            /// on which the client application is running.</param>
            /// <param name="clientProcessID">Provides the process ID of the client
            /// process.</param>
            /// <param name="clientUserName">Provides the name of the user,
            /// on which behalf the client application is running.</param>
            /// <param name="windowsIdentity">Provides the windows identity of
            /// the client process.</param>
            public ConnectionID(string clientComputerName, int clientProcessID, string clientUserName, WindowsIdentity windowsIdentity) {
                // Empty names are rejected as well as null ones, so normalization always has text
                // to work on.
                if(String.IsNullOrEmpty(clientComputerName)) {
                    throw new ArgumentNullException("clientComputerName");
                }
                if(String.IsNullOrEmpty(clientUserName)) {
                    throw new ArgumentNullException("clientUserName");
                }
                if(windowsIdentity == null) {
                    throw new ArgumentNullException("windowsIdentity");
                }

                _clientComputerName = clientComputerName;
                _clientProcessID = clientProcessID;
                _clientUserName = clientUserName;
                _windowsIdentity = windowsIdentity;
            }

            /// <summary>
            /// Initializes a new instance of the ConnectionID class.
            /// </summary>
            /// <param name="other">The other instance of this class.</param>
            public ConnectionID(ConnectionID other) {
                if(other == null) {
                    throw new ArgumentNullException("other");
                }
                _clientComputerName = other._clientComputerName;
                _clientProcessID = other._clientProcessID;
                _clientUserName = other._clientUserName;
                // The copy shares the same WindowsIdentity object with the source.
                _windowsIdentity = other._windowsIdentity;
            }

            #region Properties

            /// <summary>
            /// Gets the name of the machine on which the client application
            /// is running.
            /// </summary>
            public string ClientComputerName {
                get {
                    return _clientComputerName;
                }
            }

            /// <summary>
            /// Gets the name of the machine on which the client application
            /// is running in a normalized form.
            /// </summary>
            public string NormalizedClientComputerName {
                get {
                    return GetNormalizedComputerName(_clientComputerName);
                }
            }

            /// <summary>
            /// Gets the name of the user, who is running the client
            /// application.
            /// </summary>
            public string ClientUserName {
                get {
                    return _clientUserName;
                }
            }

            /// <summary>
            /// Gets the name of the user, who is running the client
            /// application in a normalized form.
            /// </summary>
            public string NormalizedClientUserName {
                get {
                    return GetNormalizedUserName(_clientUserName);
                }
            }

            /// <summary>
            /// Gets the security identifier of the user running the client process.
            /// </summary>
            public SecurityIdentifier ClientSID {
                get {
                    return _windowsIdentity.User;
                }
            }

            /// <summary>
            /// Gets the process ID of the client process.
            /// </summary>
            public int ClientProcessId {
                get {
                    return _clientProcessID;
                }
            }

            /// <summary>
            /// Gets the windows identity of client process.
            /// </summary>
            public WindowsIdentity ClientIdentity {
                get {
                    return _windowsIdentity;
                }
            }

            #endregion Properties

            #region Methods

            /// <summary>
            /// Compares this instance of ConnectionID to another instance.
            /// </summary>
            /// <param name="other">The instance to compare with.</param>
            /// <returns>True, if this instance equals to the given one.</returns>
            public bool IsEqual(ConnectionID other) {
                bool areEqual = false;
                if(other != null) {
                    // Computer, user and identity names are compared case-insensitively, the process
                    // ID exactly (WindowsIdentity.User is not implemented under Mono).
                    areEqual =
                        (string.Compare(_clientComputerName, other._clientComputerName, true) == 0) &&
                        (_clientProcessID == other._clientProcessID) &&
                        (string.Compare(_clientUserName, other._clientUserName, true) == 0) && 
                        (string.Compare(_windowsIdentity.Name, other._windowsIdentity.Name, true) == 0);
                }
                return areEqual;
            }

            /// <summary>
            /// This method format a computer name to packed form.
            /// </summary>
            /// <param name="computerName">The original computer name or IP address.</param>
            /// <returns>New computer name.</returns>
            public static string GetNormalizedComputerName(string computerName) {
                string normalizedComputerName = null;
                if(!String.IsNullOrEmpty(computerName)) {
                    IPAddress ipAddress;
                    // An IP address is resolved through DNS; if the reverse lookup fails or yields
                    // another address, the address is kept as given.
                    if(IPAddress.TryParse(computerName, out ipAddress)) {
                        // The computer name is an IP address -> try to retrieve the host name.
                        try {
                            IPHostEntry hostEntry = Dns.GetHostEntry(ipAddress);
                            if(IPAddress.TryParse(hostEntry.HostName, out ipAddress)) {
                                // We cannot normalize the computer name. Use setted IP address instead.
                                normalizedComputerName = computerName;
                            }
                            else {
                                // Normalize recursivly
                                normalizedComputerName = GetNormalizedComputerName(hostEntry.HostName);
                            }
                        }
                        catch {
                            // Exception when no entry for the IP address found.
                            normalizedComputerName = computerName;
                        }
                    }
                    else {
                        // The computer name is not an IP address 
                        // -> cut away every char behind the first 
                        // period.
                        int periodPosition = computerName.IndexOf(".");
                        if(periodPosition != -1) {
                            // Only the host part before the first period is kept, for example
                            // "host.example.local" becomes "host".
                            normalizedComputerName = computerName.Substring(0, periodPosition);
                        }
                        else {
                            normalizedComputerName = computerName;
                        }
                    }
                }
                return normalizedComputerName;
            }

            public static string GetNormalizedUserName(string userName) {
                string normalizedUserName = null;
                if(!String.IsNullOrEmpty(userName)) {
                    while(true) {
                        int iPos = userName.IndexOf("\\");
                        if(iPos == -1) {
                            break;
                        }
                        else {
                            try {
                                // Substring at a position just past a trailing backslash yields an
                                // empty string, which ends the loop with an empty name.
                                userName = userName.Substring(iPos + 1);
                            }
                            catch {
                                break;
                            }
                        }
                    }
                    normalizedUserName = userName;
                }
                return normalizedUserName;
            }
            #endregion Methods
        }
    }
}
