/*
 * Represents one remoted client connection to the cluster service. It stores the client's
 * identity, its license holder, and one ProductionUnitWrapper per production unit reported by the
 * request handler. Jobs go to the first cluster unit among those units. Server notifications
 * arrive through BeginSendNotificationToClient, are filtered per client, queued and signalled
 * through an AutoResetEvent; the client collects them by calling GetNotification. Dispose disposes
 * every wrapper and raises ConnectionDisposing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PoINT.Net;
using PoINT.Threading;
using System.Threading;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting;
using System.Security.Principal;
using PoINT.Net.Enums;
using PoINT.ClusterSvc.Core;
using ClusterInterfaces;

namespace PoINT.ClusterSvc.Core
{
    internal class ClusterConnection : MarshalByRefObject, PoINT.Net.IConnection, IDisposable
    {
        /// <summary>
        /// Identifies a client by computer name, process id, user name and Windows identity; the
        /// constructor rejects empty names and a null identity.
        /// </summary>
        internal class ClusterConnectionID
        {
            private string _clientComputerName;
            private string _clientUserName;
            private WindowsIdentity _clientIdentity;
            private int _clientProcessID;

            public ClusterConnectionID(string clientComputerName, int clientProcessID, string clientUserName, WindowsIdentity clientIdentity)
            {
                if (String.IsNullOrEmpty(clientComputerName))
                    throw new ArgumentNullException("clientComputerName");
                if (String.IsNullOrEmpty(clientUserName))
                    throw new ArgumentNullException("clientUserName");
                if (clientIdentity == null)
                    throw new ArgumentNullException("clientIdentity");

                _clientComputerName = clientComputerName;
                _clientProcessID = clientProcessID;
                _clientUserName = clientUserName;
                _clientIdentity = clientIdentity;
            }

            /// <summary>
            /// Copies the four fields; the WindowsIdentity object itself is shared with the source,
            /// not duplicated.
            /// </summary>
            public ClusterConnectionID(ClusterConnectionID other)
            {
                if (other == null)
                    throw new ArgumentNullException("other");

                _clientComputerName = other._clientComputerName;
                _clientProcessID = other._clientProcessID;
                _clientUserName = other._clientUserName;
                _clientIdentity = other._clientIdentity;
            }

            public string ClientComputerName
            {
                get { return _clientComputerName; }
            }

            public string ClientUserName
            {
                get { return _clientUserName; }
            }

            public System.Security.Principal.SecurityIdentifier ClientSID
            {
                get
                {
                    // Mono's WindowsIdentity has no SID: the Unix account's stands in, with the
                    // rid the LSA stand-in gives it (2 * uid + 1000; Token is the uid).
                    try
                    {
                        return _clientIdentity.User;
                    }
                    catch (NotImplementedException)
                    {
                        // For example, a Token of 500 gives rid 2 * 500 + 1000 = 2000, that is
                        // "S-1-5-21-0-0-0-2000".
                        return new SecurityIdentifier("S-1-5-21-0-0-0-" + (2 * _clientIdentity.Token.ToInt64() + 1000));
                    }
                }
            }

            public int ClientProcessId
            {
                get { return _clientProcessID; }
            }

            public WindowsIdentity ClientIdentity
            {
                get { return _clientIdentity; }
            }

            /// <summary>
            /// Computer and user names are compared ignoring case, the process id exactly, and the
            /// SIDs by value; a null argument gives false.
            /// </summary>
            public bool IsEqual(ClusterConnectionID other)
            {
                bool equal = false;

                if (other != null)
                {
                    equal =
                        (String.Compare(_clientComputerName, other._clientComputerName, true) == 0) &&
                        (_clientProcessID == other._clientProcessID) &&
                        (String.Compare(_clientUserName, other._clientUserName, true) == 0) &&
                        (ClientSID.Equals(other.ClientSID));
                }
                return equal;
            }
        }

        private IClientRequestHandler _clientRequestHandler = null;

        private ClusterConnectionID _id = null;
        private LicenseHolder _licenseID = null;
        private PoINT.Net.ServerInfo _serverInfo = null;

        internal event EventHandler ConnectionDisposing;


        /// <summary>
        /// Filled by BeginSendNotificationToClient and drained by GetNotification.
        /// </summary>
        private SynchronizedQueue<ServerNotificationEventArgs> _notificationQueue = null;
        private SynchronizedList<ProductionUnitWrapper> _productionUnitList = null;

        /// <summary>
        /// Set after each enqueue; because it resets after releasing one wait, several enqueues can
        /// leave only one signal, which is why GetNotification checks Count first.
        /// </summary>
        private AutoResetEvent _autoResetEvent = new AutoResetEvent(false);

        public ClusterConnection(IClientRequestHandler clientRequestHandler, ClusterConnectionID id, LicenseHolder licenseID, PoINT.Net.ServerInfo serverInfo)
        {
            if (id == null)
                throw new ArgumentNullException("id");
            if (licenseID == null)
                throw new ArgumentNullException("licenseHolder");

            _clientRequestHandler = clientRequestHandler;
            // Stored as a copy, so later changes to the caller's ID object do not affect this
            // connection.
            _id = new ClusterConnectionID(id);
            _licenseID = licenseID;

            _serverInfo = serverInfo;

            _productionUnitList = new SynchronizedList<ProductionUnitWrapper>();
            _notificationQueue = new SynchronizedQueue<ServerNotificationEventArgs>();

            // Builds the wrapper list right away, so ProductionUnits is populated before the first
            // call.
            UpdateProductionUnits();
        }

        #region IConnection Members
        /// <summary>
        /// Returns a snapshot taken under the list lock, so callers can enumerate it while
        /// notifications change the list.
        /// </summary>
        IProductionUnit[] IConnection.ProductionUnits
        {
            get {
                List<IProductionUnit> productionUnitList = new List<IProductionUnit>(); ;

                lock (_productionUnitList.SyncObject)
                {
                    foreach (IProductionUnit productionUnit in _productionUnitList)
                    {
                        productionUnitList.Add(productionUnit);
                    }
                }

                return productionUnitList.ToArray();
            }
        }

        /// <summary>
        /// Makes at most two rounds. Each round dequeues at once if the queue has items, otherwise
        /// waits up to 3 seconds for the event. A null dequeue result moves on to the next round.
        /// With nothing queued, the call returns null after about 6 seconds.
        /// </summary>
        ServerNotificationEventArgs IConnection.GetNotification()
        {
            ServerNotificationEventArgs notification = null;

            for (int tries = 1; tries <= 2; tries++)
            {
                if (_notificationQueue.Count > 0 || _autoResetEvent.WaitOne(TimeSpan.FromSeconds(3), false))
                {
                    notification = _notificationQueue.Dequeue();

                    if (notification != null)
                        break;
                }
            }

            return notification;
        }

        Job.JobId IConnection.AddJob(Job job)
        {
            return ((IConnection)this).AddJob(job, true);
        }

        /// <summary>
        /// Returns null when there is no request handler. Throws NoPermission when the user may not
        /// add jobs, and NoSuitableServer when no cluster unit exists.
        /// </summary>
        Job.JobId IConnection.AddJob(Job job, bool startImmediatly)
        {
            Job.JobId jobId = null;

            if (_clientRequestHandler != null)
            {
                if (!CanAddJob())
                    throw new PublisherException(ErrorCodes.NoPermission);

                // Any user or computer set by the client is overwritten with the values of this
                // connection's ID.
                job.User = _id.ClientUserName;
                job.Computer = _id.ClientComputerName;
                
                IProductionUnit[] productionUnits = _clientRequestHandler.GetProductionUnits();

                IProductionUnit loadBalancingUnit = GetLoadBalancingUnit(productionUnits);
                if (loadBalancingUnit == null)
                    throw new PublisherException(ErrorCodes.NoSuitableServer);

                int jobNumber = loadBalancingUnit.AddJob(job, startImmediatly);

                // The job number is only meaningful together with the cluster unit's server info,
                // so the two are stored together in the ID.
                jobId = new Job.JobId(loadBalancingUnit.ServerInfo, jobNumber);
            }

            return jobId;
        }

        /// <summary>
        /// Looks for the unit whose server info matches the job ID and asks it for the job number.
        /// Returns null for a null ID or when no unit matches.
        /// </summary>
        Job IConnection.GetJobByJobId(Job.JobId jobId)
        {
            Job job = null;

            if (jobId != null)
            {
                IProductionUnit[] productionUnits = _clientRequestHandler.GetProductionUnits();

                foreach (IProductionUnit productionUnit in productionUnits)
                {
                    if (productionUnit.ServerInfo.IsEqual(jobId))
                    {
                        job = productionUnit.GetJobByJobNumber(jobId.JobNumber);
                        break;
                    }
                }
            }

            return job;
        }

        /// <summary>
        /// Answers without checking anything; a successful remote call is the sign of life.
        /// </summary>
        bool IConnection.IsAlive()
        {
            return true;
        }

        /// <summary>
        /// Disposes and clears all wrappers before notifying listeners of the disposal.
        /// </summary>
        public void Dispose()
        {
            DisposeAllProductionUnits();

            if (ConnectionDisposing != null)
                ConnectionDisposing(this, EventArgs.Empty);
        }

        #endregion IConnection Members

        internal bool IsEqual(ClusterConnection other)
        {
            return this.IsEqual(other._id);
        }

        internal bool IsEqual(ClusterConnectionID otherID)
        {
            bool equal = false;

            if (otherID != null)
            {
                equal = _id.IsEqual(otherID);
            }

            return equal;
        }

        internal ClusterConnectionID ID
        {
            get { return _id; }
        }

        internal LicenseHolder LicenseID
        {
            get { return _licenseID; }
        }



        /// <summary>
        /// Looks up the user by SID; with no entry for that SID, adding jobs is denied.
        /// </summary>
        private bool CanAddJob()
        {
            bool canAddJob = false;

            Core.UserInfo userInfo = UserManagement.GetInstance().GetUserInfo(_id.ClientSID);
            if (userInfo != null)
            {
                canAddJob = userInfo.CanAdd;
            }

            return canAddJob;
        }

        private ILease GetLease()
        {
            return GetLifetimeService() as ILease;
        }

        internal void SendConnectionClosedNotification()
        {
            BeginSendNotificationToClient(new ServerNotificationEventArgs(_serverInfo, MessageType.ConnectionClosed));
        }

        /// <summary>
        /// On DeviceAdded or DeviceRemoved, the wrappers are refreshed first, so the cluster unit
        /// below is taken from the current set.
        /// </summary>
        internal void BeginSendNotificationToClient(ServerNotificationEventArgs serverNotificationEventArgs)
        {
            if (serverNotificationEventArgs.MessageId == MessageType.DeviceAdded ||
                serverNotificationEventArgs.MessageId == MessageType.DeviceRemoved)
            {
                UpdateProductionUnits();
            }

            IProductionUnit loadBalancingUnit = GetLoadBalancingUnit(_productionUnitList.ToArray());

            if (IsNotificationIntendedForClient(serverNotificationEventArgs, loadBalancingUnit))
            {
                // The cast to ProductionUnitWrapper holds because loadBalancingUnit comes from
                // _productionUnitList, which holds only wrappers. The transfer is registered
                // before enqueueing, so it already exists when the client dequeues the
                // notification.
                if (IsGetFileNotification(serverNotificationEventArgs.MessageId))
                {
                    IFileRequest thisFileRequest = (serverNotificationEventArgs.Element as IFileRequest);
                    FileTransferInfo fileTransferInfo = new FileTransferInfo(
                        thisFileRequest.JobID, thisFileRequest.SourceFilePath, thisFileRequest.TargetFilePath);

                    ((ProductionUnitWrapper)loadBalancingUnit).RegisterFileTransfer(fileTransferInfo);
                }

                if (serverNotificationEventArgs != null)
                {
                    // Enqueue comes before Set, so a woken GetNotification finds the item.
                    _notificationQueue.Enqueue(serverNotificationEventArgs);
                    _autoResetEvent.Set();
                }
            }
        }

        /// <summary>
        /// GetFile and AbortFile notifications go only to the connection whose process id, computer
        /// and user match the job's; these name comparisons are case-sensitive. All other
        /// notifications go to every client. Nothing is delivered when there is no cluster unit.
        /// </summary>
        private bool IsNotificationIntendedForClient(ServerNotificationEventArgs serverNotificationEventArgs, IProductionUnit loadBalancingUnit)
        {
            bool isIntended = false;

            if (serverNotificationEventArgs != null && loadBalancingUnit != null)
            {
                if (IsGetFileNotification(serverNotificationEventArgs.MessageId)
                    || IsAbortFileNotification(serverNotificationEventArgs.MessageId))
                { //notification is intended for the client whichs job causes the file exchange.

                    IFileRequest thisFileRequest = (serverNotificationEventArgs.Element as IFileRequest);

                    if (thisFileRequest != null)
                    {
                        Job job = loadBalancingUnit.GetJobByJobNumber(thisFileRequest.JobID.JobNumber);

                        if (job != null &&
                            job.ProcessID == _id.ClientProcessId &&
                            (String.Compare(job.Computer, _id.ClientComputerName) == 0) &&
                            (String.Compare(job.User, _id.ClientUserName) == 0))
                        {
                            isIntended = true;
                        }
                    }
                }
                else
                {
                    //notification is intended for everybody
                    isIntended = true;
                }
            }

            return isIntended;
        }

        private static bool IsAbortFileNotification(MessageType messageType)
        {
            return (messageType == MessageType.AbortFile);
        }

        private static bool IsGetFileNotification(MessageType messageType)
        {
            return (messageType == MessageType.GetFile);
        }

        /// <summary>
        /// Held under the list lock, so no update can add wrappers while they are being disposed.
        /// </summary>
        private void DisposeAllProductionUnits()
        {
            lock (_productionUnitList.SyncObject)
            {
                foreach (ProductionUnitWrapper productionUnit in _productionUnitList)
                {
                    ((IDisposable)productionUnit).Dispose();
                }
                _productionUnitList.Clear();
            }
        }

        /// <summary>
        /// Restarts its scan after every removal, because the list cannot change while it is being
        /// enumerated. Stale wrappers are disposed first, then wrappers are added for new units,
        /// one pass over the current units.
        /// </summary>
        private void UpdateProductionUnits()
        {
            IProductionUnit[] currentProductionUnits = _clientRequestHandler.GetProductionUnits();
            // Computed from the raw units and handed to every wrapper created in this call.
            IProductionUnit loadBalancingUnit = GetLoadBalancingUnit(currentProductionUnits);
                        
            lock (_productionUnitList.SyncObject)
            {
                bool finished;
                do
                {
                    finished = true;
                    // Example: wrappers for A, B and C with current units A and C. The first scan
                    // disposes and removes B, then restarts; the second scan finds nothing to
                    // remove and ends the loop.
                    foreach (ProductionUnitWrapper oldProductionUnit in _productionUnitList)
                    {
                        if (!IsProductionUnitInList(currentProductionUnits, oldProductionUnit))
                        {
                            ((IDisposable)oldProductionUnit).Dispose();
                            _productionUnitList.Remove(oldProductionUnit);
                            finished = false;
                            break;
                        }
                    }
                } while (!finished);

                do
                {
                    finished = true;
                    foreach (IProductionUnit newProductionUnit in currentProductionUnits)
                    {
                        // Checked against a fresh snapshot, so a unit listed twice in the current
                        // array is added only once.
                        if (!IsProductionUnitInList(_productionUnitList.ToArray(), newProductionUnit))
                        {
                            _productionUnitList.Add(new ProductionUnitWrapper(newProductionUnit, loadBalancingUnit, _id));
                        }
                    }
                } while (!finished);
            }
        }

        /// <summary>
        /// Matches units by ServerInfo.IsEqual. An exception raised by any one entry makes that
        /// entry a non-match, and null arguments give false.
        /// </summary>
        private static bool IsProductionUnitInList(IProductionUnit[] productionUnits, IProductionUnit productionUnit)
        {
            bool inList = false;

            if (productionUnits != null && productionUnit != null)
            {
                foreach (IProductionUnit pU in productionUnits)
                {
                    try
                    {
                        if (pU.ServerInfo.IsEqual(productionUnit.ServerInfo))
                        {
                            inList = true;
                            break;
                        }
                    }
                    catch { }
                }
            }
            return inList;
        }

        /// <summary>
        /// Gets the first production unit that is a cluster unit.
        /// </summary>
        private static IProductionUnit GetLoadBalancingUnit(IProductionUnit[] productionUnitList)
        {
            IProductionUnit loadBalancingUnit = null;

            if (productionUnitList != null)
            {
                foreach (IProductionUnit productionUnit in productionUnitList)
                {
                    // When several cluster units exist, the array order decides which one is
                    // chosen.
                    if (productionUnit.IsClusterUnit)
                    {
                        loadBalancingUnit = productionUnit;
                        break;
                    }
                }
            }
            return loadBalancingUnit;
        }
    }
}
