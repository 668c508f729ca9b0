/*
 * Keeps the shared list of open cluster connections for remote clients and hands out one
 * connection per client id. A new connection is created only after a license gate, a per-user
 * connect right and a license claim all succeed; a matching existing connection is reused.
 * GetConnection, the removal handlers, the Connections snapshot, notification sending and Dispose
 * all guard the list with the same lock object. A connection leaves the list through
 * RemoveConnection, either when the remoting tracker reports it disconnected or when the
 * connection raises ConnectionDisposing; licensing is then updated through the request handler.
 * Dispose detaches the tracker first, then notifies and disposes every remaining connection.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using PoINT.Net;
using PoINT.Net.Enums;
using ClusterInterfaces;


namespace PoINT.ClusterSvc.Core
{
    /// <summary>
    /// This class manages the <see cref="ClusterConnection"/>s.
    /// </summary>
    class ClusterConnectionMananger : IDisposable
    {
        #region Members

        // Holds all opened cluster connections. 
        private List<ClusterConnection> _clusterConnectionList;

        /// <summary>
        /// Passed into every new connection, and asked to update licensing after each removal.
        /// </summary>
        private IClientRequestHandler _clientRequestHandler;
        private ServerInfo _serverInfo;
        /// <summary>
        /// Reports remoting disconnections of ClusterConnection objects; set to null in Dispose so
        /// it is disposed at most once.
        /// </summary>
        private GenericTracker<ClusterConnection> _tracker;
        /// <summary>
        /// Guards _clusterConnectionList in every member; GetConnection takes it again through
        /// GetConnectionFromList on the same thread, which Monitor locks allow.
        /// </summary>
        private object _padLock = new object();

        #endregion


        #region Constructor
        
        /// <summary>
        /// Constructor with parameters.
        /// </summary>
        /// <param name="clientRequestHandler"></param>
        /// <param name="serverInfo"></param>
        public ClusterConnectionMananger(IClientRequestHandler clientRequestHandler, ServerInfo serverInfo)
        {
            _clusterConnectionList = new List<ClusterConnection>();
            _clientRequestHandler = clientRequestHandler;
            _serverInfo = serverInfo;

            _tracker = new GenericTracker<ClusterConnection>();
            // Connections dropped by remoting are removed from the list through this handler.
            _tracker.ObjectDisconnected += Tracker_ObjectDisconnected;
        }

        #endregion


        #region Public methods
             
        /// <summary>
        /// Gets a requested client connection. If the connection does not exist, the connection will opened.
        /// </summary>
        public ClusterConnection GetConnection(string clientComputerName, int clientProcessId, WindowsIdentity clientIdentity)
        {
            ClusterConnection connection = null;

            lock (_padLock)
            {
                // An empty computer name or a null identity skips all work and leaves connection
                // null, which ends in BadParam after the lock.
                if (String.IsNullOrEmpty(clientComputerName) == false && clientIdentity != null)
                {
                    LicenseHolder licenseHolder = new LicenseHolder(clientComputerName, clientIdentity.Name);

                    // Refuses only when no free client license exists and this computer/user pair
                    // is not already a known requestor, so a known requestor can reconnect even
                    // when licenses are exhausted.
                    if (Licensing.GetInstance().IsClientLicenseAvailable == false &&
                        Licensing.GetInstance().IsRequestorInList(licenseHolder) == false)
                    {
                        ClusterInterfaces.Reporting.LogMessage(this, LogType.Error, LogLevel.Normal,
                                LogMessageID.ErrorGetConnectionNoLicense);
                        throw new PublisherException(ErrorCodes.NoLicense);
                    }
                                        
                    // Existing connections are matched against this id with IsEqual, so computer,
                    // process id and user all take part in finding a reusable connection.
                    ClusterConnection.ClusterConnectionID newClientID = new ClusterConnection.ClusterConnectionID(
                        clientComputerName, clientProcessId, clientIdentity.Name, clientIdentity);
                    
                    Reporting.LogMessage(this, LogType.Info, LogLevel.Normal,
                        LogMessageID.CreatingConnection,
                        clientIdentity.Name,
                        newClientID.ClientSID.ToString(),
                        clientComputerName,
                        clientProcessId);

                    // A found connection is returned as is, without repeating the permission check
                    // or claiming another license.
                    connection = GetConnectionFromList(newClientID);
                    if (connection == null)
                    {
                        // Permission is checked before the license claim, so a refused user does
                        // not consume a license.
                        if (CanConnect(newClientID.ClientSID) == false)
                        {
                            ClusterInterfaces.Reporting.LogMessage(this, LogType.Error, LogLevel.Normal,
                                LogMessageID.ErrorGetConnectionNoPermission);
                            throw new PublisherException(ErrorCodes.NoPermission);
                        }
                        
                        if (Licensing.GetInstance().ClaimLicense(licenseHolder) == false)
                        {
                            ClusterInterfaces.Reporting.LogMessage(this, LogType.Error, LogLevel.Normal, 
                                LogMessageID.ErrorGetConnectionNoLicense);
                            throw new PublisherException(ErrorCodes.NoLicense);
                        }
                        
                        connection = new ClusterConnection(_clientRequestHandler, newClientID, licenseHolder, _serverInfo);
                        // Subscribing before the connection is listed lets it remove itself from
                        // the list when it is disposed.
                        connection.ConnectionDisposing += Connection_ConnectionDisposing;
                        _clusterConnectionList.Add(connection);
                        UserManagement.GetInstance().AddUser(newClientID.ClientSID);
                    }
                    else
                    {
                        ClusterInterfaces.Reporting.LogMessage(this, LogType.Info, LogLevel.Full, 
                            LogMessageID.RestoringConnection);
                    }
                }
                else
                {
                    ClusterInterfaces.Reporting.LogMessage(this, LogType.Warning, LogLevel.Normal, 
                        LogMessageID.ErrorGetConnectionBadIdentity);
                }
            }

            // Only the bad-identity branch reaches here with null; every other failure throws
            // inside the lock.
            if (connection == null)
            {
                throw new PublisherException(ErrorCodes.BadParam);
            }

            return connection;
        }


        /// <summary>
        /// Gets called in case of a client connection is dispoed. (client is dissconected)
        /// </summary>
        /// <param name="sender">The tracker.</param>
        /// <param name="args">Holds the client connection.</param>
        private void Tracker_ObjectDisconnected(object sender, CustomEventArgs<ClusterConnection> args)
        {
            // Shares RemoveConnection with the disposing handler, so a connection reported by both
            // paths is removed once and the second removal finds nothing.
            RemoveConnection(args.CustomObject);
        }


        /// <summary>
        /// Gets called in case of a client connection is dispoed. (client is dissconected)
        /// </summary>
        /// <param name="sender">Client connection.</param>
        /// <param name="e"></param>
        void Connection_ConnectionDisposing(object sender, EventArgs e)
        {
            // A sender that is not a ClusterConnection becomes null, which RemoveConnection
            // ignores.
            RemoveConnection(sender as ClusterConnection);
        }


        /// <summary>
        /// Gets the user right if user is allow to used the server.
        /// </summary>
        /// <param name="securityIdentifier"></param>
        /// <returns></returns>
        private static bool CanConnect(SecurityIdentifier securityIdentifier)
        {
            // A null SID, an unknown user or a user without CanConnect all yield false.
            bool result = false;
            if (securityIdentifier != null)
            {
                UserInfo user = UserManagement.GetInstance().GetUserInfo(securityIdentifier);
                if (user != null)
                {
                    result = user.CanConnect;
                }
            }

            return result;
        }

        /// <summary>
        /// Gets a client connection from _clusterConnectionList (multi threading save).
        /// </summary>
        private ClusterConnection GetConnectionFromList(ClusterConnection.ClusterConnectionID id)
        {
            // A null id returns null without taking the lock.
            ClusterConnection result = null;
            if (id != null)
            {
                lock (_padLock)
                {
                    foreach (ClusterConnection item in _clusterConnectionList)
                    {
                        if (item.IsEqual(id))
                        {
                            result = item;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        
        /// <summary>
        /// Gets the list of client connections  (multi threading save).
        /// </summary>
        /// <returns></returns>
        internal ClusterConnection[] Connections
        {
            get
            {
                ClusterConnection[] result;

                lock (_padLock)
                {
                    // Returns a copy, so callers can iterate without holding the lock while
                    // connections are added or removed.
                    result = _clusterConnectionList.ToArray();
                }

                return result;
            }
        }


        /// <summary>
        /// Removes specified client connection from the client connection list (multi threading save).
        /// if client connection is null there will be no action.
        /// </summary>
        /// <param name="connection"></param>
        private void RemoveConnection(ClusterConnection connection)
        {
            if (connection != null)
            {
                lock (_padLock)
                {
                    Reporting.LogMessage(this,
                        LogType.Info, LogLevel.Full, LogMessageID.RemovingConnection,
                        connection.ID.ClientUserName,
                        connection.ID.ClientSID,
                        connection.ID.ClientComputerName,
                        connection.ID.ClientProcessId);
                    
                    // Removing a connection that is no longer listed leaves the list unchanged.
                    _clusterConnectionList.Remove(connection);
                }

                // Runs outside the lock and after the removal, whether or not the connection was
                // still in the list.
                _clientRequestHandler.UpdateLicense();                
            }
        }


        /// <summary>
        /// Sends the notification to all connected clients.
        /// </summary>
        /// <param name="args"></param>
        internal void SendNotificationsToClients(ServerNotificationEventArgs args)
        {
            lock (_padLock)
            {
                // To make sure everything has been send before 
                // we take the next connection item.
                foreach (ClusterConnection item in _clusterConnectionList)
                {
                    // Only begins each send; holding the lock keeps the list from changing while
                    // it is enumerated.
                    item.BeginSendNotificationToClient(args);
                }
            }
        }

        
        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // The tracker is detached before connections are disposed, so no tracker event arrives
            // while the list is being emptied.
            if (_tracker != null)
            {
                _tracker.Dispose();
                _tracker = null;
            }

            lock (_padLock)
            {
                // Index 0 is read on every pass and the loop never removes it itself; it moves on
                // only when the entry leaves the list through RemoveConnection, after the
                // connection raises ConnectionDisposing.
                while (_clusterConnectionList.Count > 0)
                {
                    ClusterConnection item = _clusterConnectionList[0];
                    if (item != null)
                    {
                        // Clients are told the connection is closing before it is disposed.
                        item.SendConnectionClosedNotification();
                        item.Dispose();
                        item = null;
                    }
                }
                _clusterConnectionList.Clear();
            }
        }

        #endregion
    }
}
