/*
 * Keeps one process-wide registry that maps web session IDs to connections obtained from a
 * communication server reached over .NET Remoting at a fixed local TCP endpoint. Connect asks
 * ConnectViaCode for a connection only when the session has none; the new connection is recorded
 * both in the connection list and in the session map. Disconnect drops the session entry and
 * disposes the connection once no remaining entry refers to it. Job submission, connection checks
 * and lease refresh all find their connection through GetConnectionForSession, under the map lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Remoting.Channels.Tcp;
using PoINT.Net;
using PoINT.Net.Enums;

namespace Publisher.Web
{
    public class CommunicationManager : IDisposable
    {
        /// <summary>
        /// Guards only the creation of the singleton instance.
        /// </summary>
        private static object _padLock = new Object();

        //Mitglieder
        private List<IConnection> m_connectionList;
        /// <summary>
        /// Maps a session ID to its connection and client address. The dictionary object also
        /// serves as the lock for every lookup and change.
        /// </summary>
        private Dictionary<string, ConnectionMapItem> m_sessionConnectionMap;
        private static CommunicationManager _communicationManager;

        //Konstruktoren
        private CommunicationManager()
        {
            m_connectionList = new List<IConnection>();
            m_sessionConnectionMap = new Dictionary<string, ConnectionMapItem>();
        }

        //Methoden
        public static CommunicationManager GetInstance()
        {
            // The lock makes the null test and the creation atomic, so concurrent first calls
            // share one instance.
            lock (_padLock)
            {
                if (_communicationManager == null)
                {
                    _communicationManager = new CommunicationManager();
                }
                return _communicationManager;
            }
        }

        #region IDisposable Member

        /// <summary>
        /// Lock order is session map, then connection list, as in Disconnect and ConnectViaCode.
        /// </summary>
        public void Dispose()
        {
            lock (m_sessionConnectionMap)
            {
                lock (m_connectionList)
                {
                    // Each connection is disposed before both collections are emptied. Afterwards
                    // no session finds a connection, and Connect would request a new one.
                    foreach (IConnection connection in m_connectionList)
                    {
                        connection.Dispose();
                    }
                    m_sessionConnectionMap.Clear();
                    m_connectionList.Clear();
                }
            }
        }

        #endregion IDisposable Member

        /// <summary>
        /// Returns null for a null or empty ID or an unknown session rather than throwing;
        /// IsConnected and the other callers treat null as "not connected".
        /// </summary>
        public IConnection GetConnectionForSession(string sessionID)
        {
            IConnection connection = null;
            if (!string.IsNullOrEmpty(sessionID))
            {
                // Monitor locks are reentrant, so Disconnect, ConnectViaCode and UpdateLease can
                // call this while they already hold the same lock.
                lock (m_sessionConnectionMap)
                {
                    if (m_sessionConnectionMap.ContainsKey(sessionID))
                    {
                        connection = m_sessionConnectionMap[sessionID].Connection;
                    }
                }
            }
            return connection;
        }

        public bool IsConnected(string sessionID)
        {
            return (GetConnectionForSession(sessionID) != null);
        }

        public void AddJob(ProductionJob job, string sessionID)
        {
            if (job == null)
            {
                throw new ArgumentNullException("job");
            }
            if (string.IsNullOrEmpty(sessionID))
            {
                throw new ArgumentNullException("sessionId");
            }

            // With no connection, or with no production units, the job is dropped without error;
            // otherwise only the first unit receives it.
            IConnection connection = GetConnectionForSession(sessionID);
            if (connection != null)
            {
                IProductionUnit[] productionUnits = connection.ProductionUnits;
                if (productionUnits.Length > 0)
                {
                    productionUnits[0].AddJob(job.GetPublisherJob());
                }
            }
        }

        public void Connect(string sessionID, string clientAddress)
        {
            if (string.IsNullOrEmpty(sessionID))
            {
                throw new ArgumentNullException("sessionId");
            }

            // Unlocked pre-check. ConnectViaCode repeats it under the map lock, so two concurrent
            // calls for one session create at most one connection.
            IConnection connection = GetConnectionForSession(sessionID);
            if (connection == null)
            {
                ConnectViaCode(sessionID, clientAddress);
            }
        }

        public void Disconnect(string sessionID)
        {
            if (string.IsNullOrEmpty(sessionID))
            {
                throw new ArgumentNullException("sessionId");
            }

            // Holding the map lock across the removal and the check keeps other threads from
            // mapping this connection in between.
            lock (m_sessionConnectionMap)
            {
                IConnection connection = GetConnectionForSession(sessionID);
                m_sessionConnectionMap.Remove(sessionID);
                if (connection != null)
                {
                    lock (m_connectionList)
                    {
                        // The connection is removed from the list and disposed only once no other
                        // session entry refers to it. IsConnectionInList takes the map lock again,
                        // which this thread already holds.
                        if (!IsConnectionInList(connection))
                        {
                            m_connectionList.Remove(connection);
                            connection.Dispose();
                            connection = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each call builds a fresh remoting proxy and reads the property from the server.
        /// </summary>
        public string GetTemporaryFilePath()
        {
            return GetServerObject().TempFilePathOnServer;
        }

        public string GetServerPath()
        {
            return GetServerObject().ServerPath;
        }

        private void ConnectViaCode(string sessionID, string clientAddress)
        {
            if (string.IsNullOrEmpty(sessionID))
            {
                throw new ArgumentNullException("sessionId");
            }
            lock (m_sessionConnectionMap)
            {
                IConnection connection;
                connection = GetConnectionForSession(sessionID);
                if (connection == null)
                {
                    // The remote call runs while the map lock is held, so other lookups wait until
                    // it returns or throws. A PublisherException from ConnectToAdapter leaves both
                    // collections unchanged.
                    connection = ConnectToAdapter(GetServerObject(), clientAddress);
                    if (connection != null)
                    {
                        lock (m_connectionList)
                        {
                            m_connectionList.Add(connection);
                        }
                    } 
                }
                // The ContainsKey test keeps Add from throwing on a duplicate key.
                // ConnectionMapItem throws ArgumentNullException for an empty clientAddress.
                if (connection != null && !m_sessionConnectionMap.ContainsKey(sessionID))
                {
                    m_sessionConnectionMap.Add(sessionID, new ConnectionMapItem(connection, clientAddress));
                }
            }
        }

        /// <summary>
        /// Compares by reference against every session entry and returns true on the first match; a
        /// null connection gives false.
        /// </summary>
        private bool IsConnectionInList(IConnection connection)
        {
            bool connectionFound = false;
            if (connection != null)
            {
                lock (m_sessionConnectionMap)
                {
                    foreach (ConnectionMapItem item in m_sessionConnectionMap.Values)
                    {
                        // A failed comparison is logged and that entry counts as no match, so the
                        // scan goes on.
                        try
                        {
                            if (item.Connection == connection)
                            {
                                connectionFound = true;
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            Reporting.DebugWriteLogEntry("Failed to compare connections. {0} ({1})", ex.Message, ex.GetType());
                        }
                    }
                }
            }
            return connectionFound;
        }

        private static ICommunicationServer GetServerObject()
        {
            // Activator.GetObject only builds a proxy. The server is first contacted when a member
            // is used, so connection failures surface at that call.
            return GetObject("127.0.0.1", 8089, typeof(ICommunicationServer)) as ICommunicationServer;
        }
        
        private static object GetObject(string address, int portNo, Type type)
        {
            string uri = string.Format("tcp://{0}:{1}/Server.rem", address, portNo);
            object obj = Activator.GetObject(type, uri);
            return obj;
        }

        private IConnection ConnectToAdapter(ICommunicationServer communicationServer, string clientAddress)
        {
            IConnection connection = null;
            if (communicationServer == null)
            {
                Reporting.WriteLogEntry("CommunicationManager", "Internal: Server object is invalid.");
            }
            else
            {
                // Remoting, socket and any unexpected failures become PublisherException with
                // NoSuitableServer. A PublisherException raised by the server is rethrown
                // unchanged, so callers only ever see PublisherException from this method.
                try
                {
                    // Sends this process's ID along with the client address.
                    connection = communicationServer.GetConnection(clientAddress, Process.GetCurrentProcess().Id);
                    Reporting.DebugWriteLogEntry("CommunicationManager", "Created connection for address: '{0}'.", clientAddress);
                }
                catch (RemotingException ex)
                {
                    Reporting.DebugWriteLogEntry("CommunicationManager", "Failed to connect. {0}", ex.Message);
                    throw new PublisherException(ErrorCodes.NoSuitableServer);
                }
                catch (SocketException ex)
                {
                    Reporting.DebugWriteLogEntry("CommunicationManager", "Failed to connect. {0}", ex.Message);
                    throw new PublisherException(ErrorCodes.NoSuitableServer);
                }
                catch (PublisherException ex)
                {
                    Reporting.DebugWriteLogEntry("CommunicationManager", "Failed to connect. {0}", ex.Message);
                    throw;
                }
                catch (Exception ex)
                {
                    Reporting.DebugWriteLogEntry("CommunicationManager", "Failed to connect. {0} ({1})", ex.Message, ex.GetType());
                    Reporting.DebugWriteLogEntry("CommunicationManager", "- Stack Trace: {1}", ex.StackTrace);
                    if (ex.InnerException != null)
                    {
                        Reporting.DebugWriteLogEntry("CommunicationManager", "- Inner Exception: {0}", ex.InnerException.Message);
                    }
                    throw new PublisherException(ErrorCodes.NoSuitableServer);
                }
            }
            return connection;
        }

        /// <summary>
        /// Calls IsAlive on the session's connection, under both the map lock and the connection's
        /// own lock. With no connection, lock(null) throws ArgumentNullException, which is caught
        /// and logged like any other failure, so this method never throws.
        /// </summary>
        public void UpdateLease(string sessionID)
        {
            try
            {
                lock (m_sessionConnectionMap)
                {
                    IConnection connection = GetConnectionForSession(sessionID);
                    lock (connection)
                    {
                        connection.IsAlive();
                    }
                }
            }
            catch (Exception ex)
            {
                string message = "Failed to refresh lease time for session '{0}'. {1}";
                Reporting.WriteLogEntry("CommunicationManager", message, sessionID, ex.Message);
            }
        }

        /// <summary>
        /// Immutable pairing of a connection and the client address it was requested for. Both are
        /// required, and the constructor throws if either is missing.
        /// </summary>
        private class ConnectionMapItem
        {
            //Mitglieder
            private IConnection connection;
            private string clientAddress;

            //Konstruktoren
            public ConnectionMapItem(IConnection connection, string clientAddress)
            {
                if (connection == null)
                {
                    throw new ArgumentNullException("connection");
                }
                if (string.IsNullOrEmpty(clientAddress))
                {
                    throw new ArgumentNullException("clientAddress");
                }
                this.connection = connection;
                this.clientAddress = clientAddress;
            }

            //Eigenschaften
            public IConnection Connection
            {
                get { return connection; }
            }

            public string ClientAddress
            {
                get { return clientAddress; }
            }
        }
    }
}
