/*
 * Keeps a live connection to each server in a configured list and reports connections as they
 * appear and disappear. UpdateClientList stores the new list, releases servers that were in the
 * saved recent list but are no longer wanted, connects to any missing servers and then writes the
 * new list back as the recent list. A one-shot timer repeats the connect round every ten seconds,
 * so servers that were unreachable are picked up later. Connections leave the list when they raise
 * ConnectionClosed or send a ConnectionClosed notification, and all notifications are forwarded
 * through NotificationReceived. _padLock guards the connection list and _connectLock keeps connect
 * rounds from overlapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ClusterInterfaces;

namespace PoINT.ClusterSvc.Core
{
    internal class CommSvcConnectionManager : IDisposable
    {
        #region Constants
        private const int SECOND_IN_MILLISECONDS = 1000;
        #endregion // Constants

        #region Members
        /// <summary>
        /// Live connections, read and written only under _padLock; entries are added by
        /// ConnectClients and removed by RemoveConnectionFromList or Dispose.
        /// </summary>
        private List<CommSvcConnection> _commSvcConnectionList;
        /// <summary>
        /// Servers the manager should be connected to, as last passed to UpdateClientList; it is
        /// null until the first call, and while it is null connect rounds do nothing.
        /// </summary>
        private CommSvcClientInfo[] _commSvcClientInfoList;
        private object _padLock = new object();
        /// <summary>
        /// Serializes connect rounds so two threads never connect to the same server at once.
        /// </summary>
        private object _connectLock = new object();
        private System.Timers.Timer _connectionTimer;
        /// <summary>
        /// The handler delegates are created once in the constructor and kept, so the same
        /// instances can be attached to each connection and later detached with -=.
        /// </summary>
        private PoINT.Net.ServerNotificationEventHandler _serverNotificationEventHandler;
        private EventHandler _connectionClosedEventHandler;
        #endregion // Members

        #region Events
        public event CommSvcConnectionEventHandler ConnectionAdded;
        public event CommSvcConnectionEventHandler ConnectionRemoved;
        public event PoINT.Net.ServerNotificationEventHandler NotificationReceived;
        #endregion // Events

        #region Constructor
        public CommSvcConnectionManager()
        {
            _commSvcConnectionList = new List<CommSvcConnection>();

            _connectionTimer = new System.Timers.Timer();
            // With AutoReset false the timer fires once per Start; the Elapsed handler restarts it
            // after its connect round, so the next round comes ten seconds after the previous one
            // ends and rounds do not pile up.
            _connectionTimer.Interval = 10000;
            _connectionTimer.AutoReset = false;
            _connectionTimer.Elapsed += new System.Timers.ElapsedEventHandler(_connectionTimer_Elapsed);

            _serverNotificationEventHandler = new PoINT.Net.ServerNotificationEventHandler(CommSvcConnection_NotificationReceived);
            _connectionClosedEventHandler = new EventHandler(CommSvcConnection_ConnectionClosed);
        }

        #endregion // Constructor

        #region IDisposable Implementation
        public void Dispose()
        {
            // The timer is stopped first so no new connect round is started by it while the list
            // is torn down.
            _connectionTimer.Stop();
            _connectionTimer.Dispose();
            lock (_padLock)
            {
                foreach (CommSvcConnection commSvcConnection in _commSvcConnectionList)
                {
                    // Handlers are detached before Dispose so the manager's callbacks do not run
                    // for connections it is tearing down; RemoveConnectionFromList would otherwise
                    // change the list under this foreach.
                    commSvcConnection.NotificationReceived -= _serverNotificationEventHandler;
                    commSvcConnection.ConnectionClosed -= _connectionClosedEventHandler;
                    commSvcConnection.Dispose();
                }
                _commSvcConnectionList.Clear();
            }
        }
        #endregion // IDisposable Implementation

        #region Auto Connect Delegate
        /// <summary>
        /// Runs on a thread-pool thread; the finally restarts the timer even when ConnectClients
        /// throws, so retries continue.
        /// </summary>
        void _connectionTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                ConnectClients();
            }
            finally
            {
                _connectionTimer.Start();
            }
        }
        #endregion // Auto Connect Delegate

        #region ConnectionClosed Delegate
        private void CommSvcConnection_ConnectionClosed(object sender, EventArgs e)
        {
            RemoveConnectionFromList(sender as CommSvcConnection);
        }
        #endregion // ConnectionClosed Delegate

        #region NotificationReceived Delegate
        private void CommSvcConnection_NotificationReceived(object sender, PoINT.Net.ServerNotificationEventArgs args)
        {
            // The connection is removed, and ConnectionRemoved raised, before the notification is
            // forwarded, so subscribers see the removal first; the ConnectionClosed notification
            // itself is still passed on.
            if (args.MessageId == PoINT.Net.Enums.MessageType.ConnectionClosed)
            {
                RemoveConnectionFromList(sender as CommSvcConnection);
            }

            TriggerNotificationReveicedEvent(args);
        }
        #endregion // NotificationReceived Delegate

        #region Public Properties
        public CommSvcConnection[] Connections
        {
            get
            {
                // Returns a copy taken under the lock, so callers can enumerate it while the live
                // list changes.
                CommSvcConnection[] connectionArray = null;
                lock (_padLock)
                {
                    connectionArray = _commSvcConnectionList.ToArray();
                }

                return connectionArray;
            }
        }
        #endregion // Public Properties

        #region Private Methods
        /// <summary>
        /// Returns null for null input; otherwise builds a client from the server name and port.
        /// </summary>
        private CommSvcClient GetCommSvcClientInstance(CommSvcClientInfo commSvcClientInfo)
        {
            CommSvcClient commSvcClient = null;
            if (commSvcClientInfo != null)
            {
                commSvcClient = new CommSvcClient(commSvcClientInfo.ServerName, commSvcClientInfo.PortNumber);
            }

            return commSvcClient;
        }
        #endregion // Private Methods

        #region Public Methods

        /// <summary>
        /// Order matters: ReleaseClientsFromCluster compares against the recent list still stored
        /// in configuration, so it must run before StoreRecentServerListToConfiguration overwrites
        /// that list with the new one. Existing connections to servers no longer listed are not
        /// removed from the connection list here.
        /// </summary>
        public void UpdateClientList(CommSvcClientInfo[] commSvcClientInfoList)
        {
            _commSvcClientInfoList = commSvcClientInfoList;
            ReleaseClientsFromCluster();
            ConnectClients();
            StoreRecentServerListToConfiguration();
        }
        #endregion // Public Methods

        #region Connect Methods

        private void ConnectClients()
        {
            // The lock covers only the if statement; the timer start after it runs outside the
            // lock. Connection attempts, which can be slow, hold _connectLock but take _padLock
            // only for the Add, so readers of Connections are not blocked meanwhile.
            lock (_connectLock)
            if (_commSvcClientInfoList != null)
            {
                foreach (CommSvcClientInfo commSvcClientInfo in _commSvcClientInfoList)
                {
                    // Servers that already have a live connection are skipped, so each round only
                    // retries the missing ones.
                    if (!IsConnectedToServer(commSvcClientInfo))
                    {
                        CommSvcClient commSvcClient = GetCommSvcClientInstance(commSvcClientInfo);
                        if (commSvcClient != null)
                        {
                            CommSvcConnection commSvcConnection = GetConnectionFromClient(commSvcClient);
                            // Null means the attempt failed and was logged; the server is tried
                            // again on the next timer round.
                            if (commSvcConnection != null)
                            {
                                lock (_padLock)
                                {
                                    _commSvcConnectionList.Add(commSvcConnection);
                                }
                                // ConnectionAdded is raised outside _padLock, on the calling
                                // thread: the timer thread or the UpdateClientList caller.
                                TriggerConnectionAddedEvent(commSvcConnection);
                            }
                        }
                    }
                }
            }

            _connectionTimer.Start();
        }
        private bool IsConnectedToServer(CommSvcClientInfo commSvcClientInfo)
        {
            bool isConnected = false;

            if (commSvcClientInfo != null)
            {
                lock (_padLock)
                {
                    foreach (CommSvcConnection commSvcConnection in _commSvcConnectionList)
                    {
                        // Matching is case-insensitive on server name and exact on port:
                        // NodeA:5000 matches nodea:5000 but not NodeA:5001.
                        if (string.Compare(commSvcConnection.ServerName, commSvcClientInfo.ServerName, true) == 0 &&
                            commSvcConnection.PortNumber == commSvcClientInfo.PortNumber)
                        {
                            isConnected = true;
                            break;
                        }
                    }
                }
            }

            return isConnected;
        }

        /// <summary>
        /// Returns null instead of throwing: every exception from GetConnection is logged as a
        /// warning and swallowed. An InvalidCastException is logged as a PublisherException with
        /// ErrorCodes.Failure rather than as the cast exception. On success both manager handlers
        /// are attached before the connection is returned.
        /// </summary>
        private CommSvcConnection GetConnectionFromClient(CommSvcClient commSvcClient)
        {
            CommSvcConnection commSvcConnection = null;
            if (commSvcClient != null)
            {
                try
                {
                    #region Logging
                    Reporting.LogMessage(this, LogType.Info, LogLevel.Normal, LogMessageID.GettingConnectionFromCommSvc, commSvcClient.ServerName);
                    #endregion // Logging
                    PoINT.Net.IConnection connection = commSvcClient.GetConnection();// this can throw an exception if no connection can been established
                    if (connection != null)
                    {
                        commSvcConnection = new CommSvcConnection(commSvcClient, connection);
                        commSvcConnection.ConnectionClosed += _connectionClosedEventHandler;
                        commSvcConnection.NotificationReceived += _serverNotificationEventHandler;
                    }
                }
                catch (InvalidCastException)
                {
                    Reporting.LogException(this, LogType.Warning, LogLevel.Normal, LogMessageID.GettingConnectionFromCommSvcFailed, new PoINT.Net.PublisherException(PoINT.Net.Enums.ErrorCodes.Failure), commSvcClient.ServerName);
                }
                catch (Exception ex)
                {
                    Reporting.LogException(this, LogType.Warning, LogLevel.Normal, LogMessageID.GettingConnectionFromCommSvcFailed, ex, commSvcClient.ServerName);
                }
            }

            return commSvcConnection;
        }
        #endregion // Connect Methods

        #region ReleaseClientsFromCluster Methods
        /// <summary>
        /// Sends a release to each server that is in the saved recent list but not in the new list.
        /// If the new list is null, IsClientInList returns false for every entry, so every recent
        /// server is released. A fresh client is built for each release rather than reusing a live
        /// connection.
        /// </summary>
        private void ReleaseClientsFromCluster()
        {
            CommSvcClientInfo[] recentServerList = GetRecentServerListFromConfiguration();

            List<CommSvcClientInfo> clientsThatAreReallyRemoved = new List<CommSvcClientInfo>();
            foreach (CommSvcClientInfo recentServerInfo in recentServerList)
            {
                if (!IsClientInList(_commSvcClientInfoList, recentServerInfo))
                {
                    clientsThatAreReallyRemoved.Add(recentServerInfo);
                }
            }

            foreach (CommSvcClientInfo removedClientInfo in clientsThatAreReallyRemoved)
            {
                CommSvcClient nextRemovedClient = GetCommSvcClientInstance(removedClientInfo);
                if (nextRemovedClient != null)
                {
                    nextRemovedClient.ReleaseClusterMember();
                }
            }
        }

        /// <summary>
        /// Equality is decided by CommSvcClientInfo.IsEqual; the loop does not stop at the first
        /// match, which does not change the result. A null list or null item gives false.
        /// </summary>
        private bool IsClientInList(CommSvcClientInfo[] commSvcClientInfo, CommSvcClientInfo clientInfo)
        {
            bool isInList = false;
            if ((commSvcClientInfo != null) && (clientInfo != null))
            {
                foreach (CommSvcClientInfo nextCommSvcClientInfo in commSvcClientInfo)
                {
                    if (nextCommSvcClientInfo.IsEqual(clientInfo))
                    {
                        isInList = true;
                    }
                }
            }

            return isInList;
        }

        /// <summary>
        /// Never returns null: a missing configuration or recent list yields an empty array, and
        /// entries with an empty name are skipped.
        /// </summary>
        private static CommSvcClientInfo[] GetRecentServerListFromConfiguration()
        {
            ClusterConfiguration config = ClusterConfigurationManager.GetConfiguration();
            List<CommSvcClientInfo> recentServerList = new List<CommSvcClientInfo>();
            if (config != null)
            {
                if (config.RecentList != null)
                {
                    foreach (ClusterServerInfo serverInfo in config.RecentList)
                    {
                        if (!string.IsNullOrEmpty(serverInfo.Name))
                        {
                            //Here we can use the port number from config, because the remote cluster should running
                            recentServerList.Add(new CommSvcClientInfo(serverInfo.Name, serverInfo.PortNumber));
                        }
                    }
                }
            }

            return recentServerList.ToArray();
        }

        /// <summary>
        /// The Contains check under the lock makes removal happen once: if ConnectionClosed and a
        /// ConnectionClosed notification both arrive for the same connection, only the first logs,
        /// raises ConnectionRemoved and disposes it. The event and Dispose run outside _padLock.
        /// </summary>
        private void RemoveConnectionFromList(CommSvcConnection commSvcConnection)
        {
            if (commSvcConnection != null)
            {
                bool isInList = false;
                lock (_padLock)
                {
                    isInList = _commSvcConnectionList.Contains(commSvcConnection);
                    if (isInList)
                    {
                        _commSvcConnectionList.Remove(commSvcConnection);
                    }
                }

                if (isInList)
                {
                    #region Logging
                    Reporting.LogMessage(this, LogType.Info, LogLevel.Normal, LogMessageID.RemovingConnectionFromCommSvc, commSvcConnection.ServerName);
                    #endregion // Logging

                    TriggerConnectionRemovedEvent(commSvcConnection);
                    commSvcConnection.Dispose();
                }
            }
        }

        #endregion // ReleaseClientsFromCluster Methods

        #region Save to Settings Helper Methods

        /// <summary>
        /// A null or empty client list is stored as a null RecentList rather than an empty array,
        /// and the configuration is saved in both cases; nothing happens when there is no
        /// configuration.
        /// </summary>
        private void StoreRecentServerListToConfiguration()
        {
            ClusterConfiguration config = ClusterConfigurationManager.GetConfiguration();
            if (config != null)
            {
                List<ClusterServerInfo> nextRecentList = new List<ClusterServerInfo>();
                foreach (CommSvcClientInfo nextCommSvcClientInfo in _commSvcClientInfoList ?? new CommSvcClientInfo[0])
                {
                    ClusterServerInfo nextServerInfo = new ClusterServerInfo();
                    nextServerInfo.Name = nextCommSvcClientInfo.ServerName;
                    nextServerInfo.PortNumber = nextCommSvcClientInfo.PortNumber;
                    nextRecentList.Add(nextServerInfo);
                }

                if (nextRecentList.Count > 0)
                {
                    config.RecentList = nextRecentList.ToArray();
                }
                else
                {
                    config.RecentList = null;
                }

                ClusterConfigurationManager.SafeConfiguration();
            }
        }

        #endregion // Save to Settings Helper Methods

        #region Trigger Events
        /// <summary>
        /// The trigger helpers raise on the current thread and skip when no handler is attached; a
        /// null connection raises nothing, which also keeps CommSvcConnectionEventArgs from
        /// throwing.
        /// </summary>
        private void TriggerConnectionAddedEvent(CommSvcConnection connection)
        {
            if (ConnectionAdded != null && connection != null)
            {
                ConnectionAdded(this, new CommSvcConnectionEventArgs(connection));
            }
        }

        private void TriggerConnectionRemovedEvent(CommSvcConnection connection)
        {
            if (ConnectionRemoved != null && connection != null)
            {
                ConnectionRemoved(this, new CommSvcConnectionEventArgs(connection));
            }
        }

        private void TriggerNotificationReveicedEvent(PoINT.Net.ServerNotificationEventArgs args)
        {
            if (NotificationReceived != null)
            {
                NotificationReceived(this, args);
            }
        }
        #endregion // Trigger Events
    }
}
