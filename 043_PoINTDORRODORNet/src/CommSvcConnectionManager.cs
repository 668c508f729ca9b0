using System;
using System.Collections.Generic;
using System.Timers;
using Timer = System.Timers.Timer;
using PoINT.Tools.Logging;
using PoINT.Threading;

namespace PoINT.DORRODOR.Net
{
  /// <summary>
  /// This class represents a list of all connections with all instances of PoINT Publisher NG Server.
  /// </summary>
  internal class CommSvcConnectionManager : IDisposable
  {
    #region Constants

    private const int SECOND_IN_MILLISECONDS = 1000;

    #endregion

    #region Members

    /// <summary>
    /// This member stores a list of CommSvcClientInfo instances, each of which contains all 
    /// data necessary to connect to this instance of PoINT Publisher NG Server.
    /// </summary>
    /// <remarks>No locking is necessary to access the _commSvcClientInfoList instance because this instance
    /// is set from the client only after the connection manager has been created, and it is not changed 
    /// until the client disposes the object.</remarks>
    private CommSvcClientInfo[] _commSvcClientInfoList;

    /// <summary>
    /// This member stores a list of CommSvcClient instances. Each CommSvcClient instance represents 
    /// a connection to an instance of PoINT Publisher NG Server.
    /// </summary>
    private SynchronizedList<CommSvcConnection> _commSvcConnectionList;

    /// <summary>
    /// Timer to re-connect if a connection has failed.
    /// </summary>
    private Timer _connectionTimer;
    /// <summary>
    /// Instance of remote event handler.
    /// </summary>
    private RemoteEventHandler _remoteEventHandler;
    private object _padLock = new object();

    #endregion

    #region Event Handler

    public event CommSvcConnectionEventHandler ConnectionAdded;
    public event CommSvcConnectionEventHandler ConnectionRemoved;
    public event CommSvcConnectionEventHandler ProductionUnitAdded;
    public event CommSvcConnectionEventHandler ProductionUnitRemoved;
    public event RemoteEventHandler NotificationReceived;

    #endregion

    #region Constructor

    public CommSvcConnectionManager()
    {
      _commSvcConnectionList = new SynchronizedList<CommSvcConnection>();

      _remoteEventHandler  = new RemoteEventHandler(Connection_NotificationReceived);


      _connectionTimer = new Timer();
      // 10 * 1000 = 10000 ms between reconnect attempts.
      _connectionTimer.Interval = SECOND_IN_MILLISECONDS * 10; // 10 seconds interval
      // AutoReset is off and the handler restarts the timer at the end, so a slow reconnect pass
      // never overlaps the next one.
      _connectionTimer.AutoReset = false;
      _connectionTimer.Elapsed += new ElapsedEventHandler(_connectionTimer_Elapsed);
    }

    private void _connectionTimer_Elapsed(object sender, ElapsedEventArgs e)
    {
      // Dead connections are dropped first so the following connect pass treats their servers as
      // unconnected and retries them.
      try
      {
        UpdateConnections();
        ConnectClients();
      }
      finally
      {
        _connectionTimer.Start(); // Retry connections every 10 seconds.
      }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Throws PublisherException when at least one configured server cannot be reached, but the
    /// finally block still starts the reconnect timer so those servers are retried.
    /// </summary>
    public void SetClientInfoList( CommSvcClientInfo[] clientInfoList )
    {
      _commSvcClientInfoList = clientInfoList;

      try
      {
        // Connect for the first time in order to check whether at least one configured
        // connection is available/usable.
        if (!ConnectClients())
        {
          // There is no point to start the timer, if there is no connection to connect to.
          // Throw exception to indicate that no connections are available.
          throw new PublisherException(PublisherError.ConnectionFailed);
        }
      }
      finally
      {
        // Activate connection timer to re-connect in case a connection is lost.
        _connectionTimer.Start(); 
      }
    }

    /// <summary>
    /// Returns false if any configured server not yet connected failed to connect, not only when
    /// all of them failed. A null info list returns true.
    /// </summary>
    private bool ConnectClients()
    {
      bool bAtLeastOneConnectionIsUp = true;

      // Remeber all new connections so we can fire connection added events after we
      // left the SynchronizedList lock. This is done to avoid deadlocks.
      List<CommSvcConnection> addedConnections = new List<CommSvcConnection>();

      // In order to pass the _commSvcConnectionList.Contains after the connection is established,
      // the connection must be added to the _commSvcConnectionList. So lock it before the
      // Connect instruction.
      // (The connection can't be established before (and maybe couldn't)).
      lock(_padLock)
      {
        if (_commSvcClientInfoList != null)
        {
          foreach (CommSvcClientInfo commSvcClientInfo in _commSvcClientInfoList)
          {
            // There is no need to connect again,
            // if there is already a connection up and running.
            if (!IsConnectedToServer(commSvcClientInfo))
            {
              CommSvcClient commSvcClient = new CommSvcClient(commSvcClientInfo);
              CommSvcConnection connection = commSvcClient.GetConnection();
              if (connection != null)
              {
                connection.ConnectionClosed += this.CommSvcConnection_ConnectionClosed;
                connection.NotificationReceived += _remoteEventHandler;

                _commSvcConnectionList.Add(connection);

                // Remeber added connection so we can fire ConnectionAdded event
                // after we left the SynchronizedList lock.
                addedConnections.Add(connection);
              }
              else
              {
                // Connection lost. There should be another try to connect to the server machine.
                bAtLeastOneConnectionIsUp = false;
              }
            }
          }
        }
      }

      // Now fire connection added events after we left the SynchronizedList lock.
      // This is done to avoid deadlocks.
      foreach (CommSvcConnection connection in addedConnections)
      {
        // Handlers run outside _padLock, so they may call back into this manager without
        // deadlocking.
        TriggerConnectionAddedEvent(connection);
      }

      return bAtLeastOneConnectionIsUp;
    }

    #region IDisposable Members

    public void Dispose()
    {
      DisposeConnections();
    }
    #endregion

    /// <summary>
    /// Raised by the connection itself when the server reports it closed; the connection is
    /// unlinked, removed, announced and then disposed.
    /// </summary>
    private void CommSvcConnection_ConnectionClosed(object sender, EventArgs e)
    {
      CommSvcConnection connection = sender as CommSvcConnection;
      if (connection != null)
      {
        // Unsubscribed first so no more notifications from a closing connection reach clients.
        connection.NotificationReceived -= _remoteEventHandler;
        lock(_padLock)
        {
          _commSvcConnectionList.Remove(connection);
        }

        TriggerConnectionRemovedEvent(connection);

        connection.Dispose();

        Reporting.GetInstance().PostLogEntry(LogType.Error, LogLevel.Debug, 
          LogMessageId.MessageConnectionClosed, connection.ServerName);

      }
    }

    private void Connection_NotificationReceived(object sender, RemoteEventArgs e)
    {
      try
      {
        // Production Unit added or removed
        if (e.MessageType == MessageType.DeviceAdded)
        {
          TriggerProductionUnitAddedEvent(sender as CommSvcConnection);
        }
        else if (e.MessageType == MessageType.DeviceRemoved)
        {
          TriggerProductionUnitRemovedEvent(sender as CommSvcConnection);
        }
        else
        {
          TriggerNotificationReceivedEvent(e);
        }
      }
      catch
      {
      }
    }

    private bool IsConnectedToServer(CommSvcClientInfo commSvcClientInfo)
    {
      bool bIsConnected = false;

      if (commSvcClientInfo != null)
      {
        lock(_padLock)
        {
          foreach (CommSvcConnection connection in _commSvcConnectionList)
          {
            // Servers match by name, ignoring case, and port, so one server address is never
            // connected twice.
            if( (0 == string.Compare(connection.ServerName, commSvcClientInfo.ServerName, true)) &&
              (connection.PortNumber == commSvcClientInfo.PortNumber) )
            {
              bIsConnected = true;
              break;
            }
          }
        }
      }

      return bIsConnected;
    }

    private void TriggerConnectionAddedEvent(CommSvcConnection connection)
    {
      if( (connection != null) && (this.ConnectionAdded != null) )
      {
        this.ConnectionAdded(this, new CommSvcConnectionEventArgs(connection) );
      }
    }

    private void TriggerConnectionRemovedEvent(CommSvcConnection connection)
    {
      if ((connection != null) && (this.ConnectionRemoved != null))
      {
        this.ConnectionRemoved(this, new CommSvcConnectionEventArgs(connection));
      }
    }

    private void TriggerProductionUnitAddedEvent(CommSvcConnection connection)
    {
      if (connection != null)
      {
        if (this.ProductionUnitAdded != null)
        {
          this.ProductionUnitAdded(this, new CommSvcConnectionEventArgs(connection));
        }

        // Posted with LogType.Error at Debug level, the same as the connection-lost entry.
        Reporting.GetInstance().PostLogEntry(LogType.Error, LogLevel.Debug,
                    "A production unit on PoINT Publisher NG - Server '{0}' has been added.", connection.ServerName);
      }
    }

    private void TriggerProductionUnitRemovedEvent(CommSvcConnection connection)
    {      
      if (connection != null)
      {
        if (this.ProductionUnitRemoved != null)
        {
          this.ProductionUnitRemoved(this, new CommSvcConnectionEventArgs(connection));
        }

        Reporting.GetInstance().PostLogEntry(LogType.Error, LogLevel.Debug,
                    "A production unit on PoINT Publisher NG - Server '{0}' has been removed.", connection.ServerName);
      }
    }

    private void TriggerNotificationReceivedEvent(RemoteEventArgs e)
    {
      if (this.NotificationReceived != null)
      {
        this.NotificationReceived(this, e);
      }
    }

    /// <summary>
    /// Removal events are raised before the lock is taken, so handlers run while the connections
    /// are still in the list and not yet disposed.
    /// </summary>
    public void RemoveAll()
    {
      foreach (CommSvcConnection connection in _commSvcConnectionList)
      {
        TriggerConnectionRemovedEvent(connection);
      }

      DisposeConnections();
    }

    /// <summary>
    /// The connections are taken from the list under the lock and disposed after we left it,
    /// unhooked from ConnectionClosed first: disposing one joins its poll thread, which waits for
    /// its ConnectionClosed handler, and that handler takes the lock and disposes the connection.
    /// This is done to avoid deadlocks.
    /// </summary>
    private void DisposeConnections()
    {
      CommSvcConnection[] connections;
      lock(_padLock)
      {
        _commSvcClientInfoList = null;
        connections = _commSvcConnectionList.ToArray();
        _commSvcConnectionList.Clear();
        foreach (CommSvcConnection connection in connections)
        {
          connection.ConnectionClosed -= this.CommSvcConnection_ConnectionClosed;
        }
      }

      foreach (CommSvcConnection connection in connections)
      {
        connection.Dispose();
      }
    }

    /// <summary>
    /// Connections found dead are removed, announced and disposed as a closed one is; the next
    /// connect pass replaces them.
    /// </summary>
    public void UpdateConnections()
    {
      bool bFinished = false;
      do
      {
        bFinished = true;

        // Check, if connections are still connected.
        foreach( CommSvcConnection commSvcConnection in _commSvcConnectionList )
        {
          if( !commSvcConnection.IsAlive() )
          {
            // Remove the connection and start a new enumeration, because the 
            // enumerated list has been modified.
            CommSvcConnection_ConnectionClosed( commSvcConnection, EventArgs.Empty );
            bFinished = false;
            break;
          }
        }
      }
      while( !bFinished );
        
    }
    #endregion
  }
}
