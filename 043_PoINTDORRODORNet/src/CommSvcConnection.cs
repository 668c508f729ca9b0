/*
 * Wraps one live server connection together with the client that describes its endpoint, and
 * watches that connection from two sides. A PollToEventMapper polls the connection and raises
 * notifications, which SendNotification sorts into a ConnectionClosed event, a
 * NotificationReceived event passed on to subscribers, or, for log messages, both passing on and a
 * local log entry. A lease timer calls IsAlive on the connection every two seconds in the
 * background. Dispose stops polling and the timer before disposing the connection and clearing
 * _connection, after which the timer handler and the ProductionUnits getter leave it alone.
 */
using System;
using System.Diagnostics;
using System.Security.Permissions;
using System.Threading;
using System.Timers;
using Timer = System.Timers.Timer;
using PoINT.Net;
using PoINT.Tools.Logging;

namespace PoINT.DORRODOR.Net
{
  public class CommSvcConnection : IDisposable
  {
    #region Constants

    private const int MINUTE_IN_SECONDS = 60;
    private const int SECOND_IN_MILLISECONDS = 1000;

    #endregion

    #region Members
    
    /// <summary>
    /// Set in the constructor and cleared to null by Dispose; the timer handler, ProductionUnits
    /// and Dispose check it for null before use.
    /// </summary>
    private IConnection    _connection;
    private CommSvcClient  _commSvcClient;
    private Timer          _leaseTimer;
    private PollToEventMapper _eventMapper;
    /// <summary>
    /// Guards the lease timer handler so that only one tick runs IsAlive at a time.
    /// </summary>
    private object         _padLock = new object();

    #endregion

    #region Constructor

    public CommSvcConnection( IConnection connection, CommSvcClient commSvcClient )
    {
      // Both arguments are required. Polling starts before the lease timer, so notifications can
      // arrive as soon as the mapper is running.
      if( connection == null )
      {
        throw new ArgumentNullException( "connection" );
      }

      if( commSvcClient == null )
      {
        throw new ArgumentNullException( "commSvcClient" );
      }

      _connection    = connection;
      _commSvcClient = commSvcClient;
        
      _eventMapper = new PollToEventMapper( _connection );
      _eventMapper.NotificationReceived += new ServerNotificationEventHandler(EventMapper_NotificationReceived);
      _eventMapper.StartPolling();

      InitializeLeaseTimer();
    }

    private void InitializeLeaseTimer()
    {
      _leaseTimer = new Timer();
      // Ticks every 2000 ms (2 * 1000). With AutoReset true, the timer keeps firing until Dispose
      // stops it.
      _leaseTimer.Interval = 2 * SECOND_IN_MILLISECONDS;
      _leaseTimer.Elapsed += new ElapsedEventHandler( LeaseTimer_Elapsed );
      _leaseTimer.AutoReset = true;
      _leaseTimer.Start();
    }

    private void LeaseTimer_Elapsed( object sender, ElapsedEventArgs e )
    {
      // A tick that arrives while the previous one still holds the lock returns at once instead of
      // waiting behind it, so a slow IsAlive call never piles up timer threads.
      if( !Monitor.TryEnter( _padLock ) )
      {
        return;
      }

      try
      {
        if( _connection != null )
        {
          // The result is not used here; only the call itself matters to the timer.
          _connection.IsAlive();
          _leaseTimer.Start();
        }
      }
      catch
      {
        // Exceptions should not come at this point, especially
        // while disposing the object.
        // However, in case there might be problems connecting the channel...
      }
      finally
      {
        Monitor.Exit( _padLock );
      }
    }

    #endregion

    #region Private Methods

    private void EventMapper_NotificationReceived(object sender, ServerNotificationEventArgs e)
    {
        SendNotification(e);
    }

    #endregion

    #region Public Properties

    public PoINT.Net.IProductionUnit[] ProductionUnits
    {
      get 
      {
        PoINT.Net.IProductionUnit[] productionUnits = null;
        if (_connection != null)
        {
          try
          {
            productionUnits = _connection.ProductionUnits;
          }
          catch (System.Exception e)
          {
              Reporting.GetInstance().ReportException(LogMessageId.ErrorGetProductionUnitsFailed, e);
          }
        }

        // Never returns null: a null result or a failed read (reported through Reporting) yields
        // an empty array, so callers can enumerate it directly.
        if (productionUnits == null)
        {
          productionUnits = new PoINT.Net.IProductionUnit[0];
        }

        return productionUnits;
      }
    }

    public IConnection GetConnection()
    {
      return _connection;
    }

    public string ServerName
    {
      get
      {
        return _commSvcClient.ServerName;
      }
    }

    public int PortNumber
    {
      get
      {
        return _commSvcClient.PortNumber;
      }
    }

    #endregion

    #region Public Events

    public event EventHandler ConnectionClosed;

    private void TriggerConnectionClosedEvent()
    {
      if (this.ConnectionClosed != null)
      {
        this.ConnectionClosed(this, EventArgs.Empty);
      }
    }

    public event RemoteEventHandler NotificationReceived;

    /// <summary>
    /// A closed connection raises ConnectionClosed, and message types not listed are ignored.
    /// </summary>
    private void SendNotification(ServerNotificationEventArgs args)
    {
      if( args == null )
      {
        return;
      }

      switch (args.MessageId)
      {
        case PoINT.Net.Enums.MessageType.ConnectionClosed:
          TriggerConnectionClosedEvent();
          break;

        case PoINT.Net.Enums.MessageType.JobListChanged:
        case PoINT.Net.Enums.MessageType.JobAdded:
        case PoINT.Net.Enums.MessageType.JobRemoved:
        case PoINT.Net.Enums.MessageType.JobChanged:
        case PoINT.Net.Enums.MessageType.DeviceAdded:
        case PoINT.Net.Enums.MessageType.DeviceRemoved:
        case PoINT.Net.Enums.MessageType.StatusChanged:
        case PoINT.Net.Enums.MessageType.LoaderDataChanged:
        case PoINT.Net.Enums.MessageType.ConfigChanged:
        case PoINT.Net.Enums.MessageType.OperatorRequest:
        case PoINT.Net.Enums.MessageType.ServerShutdown:
        case PoINT.Net.Enums.MessageType.PermissionsChanged:
        case PoINT.Net.Enums.MessageType.GetFile:
        case PoINT.Net.Enums.MessageType.AbortFile:
          SendNotifcationToClient(new RemoteEventArgs(args));
          break;

        // Log messages go to subscribers and are also written to the local log.
        case PoINT.Net.Enums.MessageType.WriteLog:
          SendNotifcationToClient(new RemoteEventArgs(args));
          SendRemoteNotificationToLog(args);
          break;
      }
    }

    private static void SendRemoteNotificationToLog(ServerNotificationEventArgs args)
    {
      if (args == null)
      {
        return;
      }

      // Only elements that are LogMessage instances and carry no job number are logged, at Debug
      // level; job-related log messages reach subscribers only.
      PoINT.Net.LogMessage logMessage = args.Element as PoINT.Net.LogMessage;
      if ((logMessage != null) &&
        !IsJobMessage(logMessage))
      {
        Reporting.GetInstance().PostLogEntry(MapLogType(logMessage.Type),
                LogLevel.Debug, logMessage.Buffer);
      }

    }

    private void SendNotifcationToClient(RemoteEventArgs args)
    {
      if (this.NotificationReceived != null)
      {
        this.NotificationReceived(this, args);
      }
    }

    /// <summary>
    /// Values equal to Error, Warning or Info map to themselves; any other number falls back to
    /// Error.
    /// </summary>
    private static LogType MapLogType(uint logType)
    {
      LogType mappedLogType = LogType.Error;
      
      if (logType == (uint) LogType.Error)
      {
        mappedLogType = LogType.Error;
      }
      else if (logType == (uint) LogType.Warning)
      {
        mappedLogType = LogType.Warning;
      }
      else if (logType == (uint) LogType.Info)
      {
        mappedLogType = LogType.Info;
      }
    

      return mappedLogType;
    }

    private static bool IsJobMessage(PoINT.Net.LogMessage message)
    {
      bool bIsJobMessage = false;

      if (message != null)
      {
        // A JobNumber of -1 marks a message that is not tied to a job; any other value, including
        // 0, counts as a job message.
        bIsJobMessage = (message.JobNumber != -1);
      }

      return bIsJobMessage;
    }

    #endregion

    #region IDisposable Members

    public void Dispose()
    {
      // Polling and the lease timer are stopped before the connection is disposed. A second call
      // finds _connection null and does nothing.
      if( _connection != null )
      {
        try
        {
          _eventMapper.StopPolling();
          _leaseTimer.Stop();
          ((IDisposable)_connection).Dispose();
          _connection = null;
        }
        catch( Exception )
        {
        }
      }
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Passes straight through to the connection; call only before Dispose clears _connection.
    /// </summary>
    internal PoINT.Net.Job.JobId AddJob(PoINT.Net.Job job, bool startImmediatly)
    {
      return _connection.AddJob(job, startImmediatly);
    }

    internal PoINT.Net.Job GetJobByJobId(PoINT.Net.Job.JobId jobId)
    {
      return _connection.GetJobByJobId(jobId);
    }

    internal bool IsAlive()
    {
      bool bIsAlive = false;

      try
      {
        // Any exception from the connection is reported as false, so UpdateConnections in the
        // manager treats a throwing connection as dead.
        bIsAlive = _connection.IsAlive();
      }
      catch
      {
      }

      return bIsAlive;
    }

    #endregion
  }
}
