using System;
using PoINT.Net;
using System.Collections.Generic;

using LogLevel = ClusterInterfaces.LogLevel;
using LogType = ClusterInterfaces.LogType;

namespace PoINT.ClusterSvc.Core
{
    /// <summary>
    /// Helper class for the connection between Comm Svc and ClusterSvc. 
    /// </summary>
    internal class UpdateTimer
    {
        private IConnection _connection;
        private System.Timers.Timer _timer;

        public event EventHandler ObjectDisconnected;

        public UpdateTimer(IConnection connection)
        {
            _connection = connection;
            InitTimer();
        }

        /// <summary>
        /// Initialises the timer which is used for polling the connection.
        /// </summary>
        private void InitTimer()
        {
            _timer = new System.Timers.Timer();
            _timer.Interval = 2000;
            _timer.Elapsed += new System.Timers.ElapsedEventHandler(Timer_Elapsed);
            _timer.AutoReset = false;
        }


        /// <summary>
        /// Starts the timer.
        /// </summary>
        public void Start()
        {
            _timer.Start();
        }

        /// <summary>
        /// Stops the timer.
        /// </summary>
        public void Stop()
        {
            _timer.Stop();
        }

        /// <summary>
        /// Timer loop: Is raised, when interval is reached.
        /// </summary>
        private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                this._connection.IsAlive();
                _timer.Start();
            }
            catch
            {
                TriggerObjectDisconnectedEvent();
            }
        }

        /// <summary>
        /// Raises the ObjectDisconnected event.
        /// </summary>
        private void TriggerObjectDisconnectedEvent()
        {
            if (ObjectDisconnected != null)
            {
                ObjectDisconnected(this, EventArgs.Empty);
            }
        }
    }

    internal class CommSvcConnection : IDisposable
    {
		private const int MINUTE_IN_SECONDS = 60;
		private const int SECOND_IN_MILLISECONDS = 1000;

		#region Members
        private IConnection _connection;

        private CommSvcClient _commSvcClient;
        private PollToEventMapper _eventMapper;
        private UpdateTimer _updateTimer;

        #endregion

        #region Events

        // Is raised if an network error has occured.
        public event EventHandler ConnectionClosed;

        /// <summary>
        /// Is raised when the notification handler receives a server notification
        /// </summary>
        public event ServerNotificationEventHandler NotificationReceived;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="commSvcClient">The CommSvc client for the new instance.</param>
        /// <param name="connection">The connection to the CommSvc service.</param>
        public CommSvcConnection(CommSvcClient commSvcClient, IConnection connection)
        {
			if (commSvcClient == null)
			{
				throw new ArgumentNullException("commSvcClient");
			}

            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            _commSvcClient = commSvcClient;
            _connection = connection;

            _eventMapper = new PollToEventMapper(_connection);
            _eventMapper.NotificationReceived += new ServerNotificationEventHandler(EventMapper_NotificationReceived);
            _eventMapper.StartPolling();

            _updateTimer = new UpdateTimer(_connection);
            _updateTimer.ObjectDisconnected += new EventHandler(UpdateTimer_ObjectDisconnected);
            _updateTimer.Start();
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Is raised when a timeout occurs. (Connection should be closed).
        /// </summary>
        /// <param name="sender">CommSvc production unit that caused the event.</param>
        /// <param name="args">No information.</param>
        private void CommSvcProductionUnit_RequestTimedOut(object sender, EventArgs args)
        {
            TriggerConnectionClosedEvent();
        }

        /// <summary>
        /// Handle notification event.
        /// </summary>
        /// <param name="sender">CommSvc production unit that caused the event.</param>
        /// <param name="args">Notification information.</param>
        private void EventMapper_NotificationReceived(object sender, ServerNotificationEventArgs args)
        {
            TriggerServerNotificationEvent(args);
        }

        /// <summary>
        /// Is raised when the connection was closed (Timeout).  (Connection should be closed).
        /// </summary>
        private void UpdateTimer_ObjectDisconnected(object sender, EventArgs e)
        {
            TriggerConnectionClosedEvent();
        }

        /// <summary>
        /// Triggers the ConnectionClosed event.
        /// </summary>
        private void TriggerConnectionClosedEvent()
        {
            if (ConnectionClosed != null)
            {
                ConnectionClosed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Triggers the NotificationReceived event.
        /// </summary>
        /// <param name="args">Notification information.</param>
        private void TriggerServerNotificationEvent(ServerNotificationEventArgs args)
        {
            if (NotificationReceived != null)
            {
                NotificationReceived(this, args);
            }
        }
        #endregion

        #region Construction / Destruction

        /// <summary>
        /// Disposes this instance of the class.
        /// </summary>
        public void Dispose()
        {
            _eventMapper.StopPolling();
            _updateTimer.Stop();
            
            if (_connection != null)
            {
                try
                {
                    ((IDisposable)_connection).Dispose();
                }
                catch { }
                _connection = null;
            }
        }

        #endregion

        #region Properties
        // Gets the CommSvc production units.
        public IProductionUnit[] ProductionUnits
        {
            get
            {
                IProductionUnit[] pus = null;
                if (_connection != null)
                {
                    try
                    {
                        List<CommSvcProductionUnit> temp = new List<CommSvcProductionUnit>();
                        CommSvcProductionUnit cspu;
                        foreach (IProductionUnit pu in _connection.ProductionUnits)
                        {
                            cspu = new CommSvcProductionUnit(pu);
                            cspu.RequestTimedOut += new EventHandler(CommSvcProductionUnit_RequestTimedOut);
                            temp.Add(cspu);
                        }

                        pus = temp.ToArray();
                    }
                    catch (Exception e)
                    {
                        ClusterInterfaces.Reporting.LogException(this, LogType.Info, LogLevel.Error, ClusterInterfaces.LogMessageID.ErrorGetProductionUnit, e, ServerName);

                        TriggerConnectionClosedEvent();
                    }
                }

                if (pus == null)
                {
                    pus = new IProductionUnit[0];
                }

                return pus;
            }
        }

		public string ServerName
		{
			get { return _commSvcClient.ServerName; }
		}

		public int PortNumber
		{
			get { return _commSvcClient.PortNumber; }
		}
        #endregion
    }
}
