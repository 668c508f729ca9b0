using System;
using System.Threading;
using System.ComponentModel;

namespace PoINT.Net
{
    /// <summary>
    /// A mapper class to periodically poll notification events from the connection
    /// and send them out as .NET events.
    /// Cannot be used for remoting connections!!
    /// </summary>
    public class PollToEventMapper
    {
        // Delegate for asynchronous polling
        private delegate void AsyncServerCaller(AsyncRequest request);

        /// <summary>
        /// Notification events received from the connection
        /// </summary>
        public event ServerNotificationEventHandler NotificationReceived;
        /// <summary>
        /// One request object is created in the constructor and passed to the polling thread on every
        /// start.
        /// </summary>
        private AsyncRequest _request;    // Request object used by the background thread
        private Thread _backgroundWorker;
        private bool _abortThread;


        /// <summary>
        /// Initialize our mapper class
        /// </summary>
        public PollToEventMapper(IConnection connection)
        {
            // A null connection is rejected at once rather than failing later inside the polling
            // thread.
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            // Initialize our request object for the background thread with specifics of
            // the requesting interface and the our notification handler delegate
            _request = new AsyncRequest(connection, new ServerNotificationEventHandler(ServerNotification_Received));

            // Initialize our background thread for async polling
            _backgroundWorker = new Thread(new ParameterizedThreadStart(BackgroundWorker_DoWork));
            // Thread.Start works only once per thread, so StartPolling creates a new thread
            // when this one has already run.
            _abortThread = false;
        }

        // Handler for background worker run
        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

        }

        /// <summary>
        /// Start polling for notify events
        /// </summary>
        public void StartPolling()
        {
            // Start background poll thread
            _abortThread = false;
            // Polling runs until StopPolling is called.
            if (_backgroundWorker.IsAlive)
            {
                return;
            }
            if (_backgroundWorker.ThreadState != ThreadState.Unstarted)
            {
                _backgroundWorker = new Thread(new ParameterizedThreadStart(BackgroundWorker_DoWork));
            }
            _backgroundWorker.Start(_request);
        }

        /// <summary>
        /// Stop polling for notify events
        /// </summary>
        public void StopPolling()
        {
            // The flag is only checked between polls, so StopPolling waits until the current
            // GetNotification call returns.
            _abortThread = true;
            // Join blocks the caller until the polling loop has ended; if GetNotification never
            // returns, this call never returns either.
            _backgroundWorker.Join();
        }

        // Handler for actual background thread code, which is run in case of thread start
        private void BackgroundWorker_DoWork(object obj)
        {
            AsyncRequest req = obj as AsyncRequest;
            // Each pass makes exactly one GetNotification call and then checks the flag again.
            while (!_abortThread)
            {
                IAsyncResult caller = null;
                AsyncServerCaller dlgt = new AsyncServerCaller(AsyncCallerFunction);
                try
                {
                    // EndInvoke follows BeginInvoke at once, so one poll finishes before the next
                    // starts, and notifications are raised in the order they are fetched.
                    caller = dlgt.BeginInvoke(req, null, null);
                    dlgt.EndInvoke(caller);
                }
                catch
                {
                    // Intentionally empty
                }
            }
        }

        // Handler for background thread caller
        private void AsyncCallerFunction(AsyncRequest request)
        {
            // Failures from the connection or from subscribers are swallowed, so one failing poll
            // or handler does not stop the loop, but it also raises no error.
            try
            {
                ServerNotificationEventArgs eventData;
                eventData = request.Connection.GetNotification();
                // Subscribers are called on the polling side, not on the thread that called
                // StartPolling.
                request.NotificationReceivedHandler(this, eventData);
            }
            catch 
            {
                // Intentionally empty
            }
        }

        // Notify event handler
        void ServerNotification_Received(object sender, ServerNotificationEventArgs args)
        {
            // With no subscribers, a fetched notification is dropped.
            if (NotificationReceived != null)
            {
                NotificationReceived(sender, args);
            }
        }

        // Polling request object
        private class AsyncRequest
        {
            private IConnection _connection;
            private ServerNotificationEventHandler _notificationReceivedHandler;

            /// <summary>
            /// Both values are set only here and are read-only afterwards.
            /// </summary>
            public AsyncRequest(IConnection connection, ServerNotificationEventHandler notificationReceivedHandler)
            {
                _connection = connection;
                _notificationReceivedHandler = notificationReceivedHandler;
            }

            public IConnection Connection
            {
                get { return _connection; }
            }

            public ServerNotificationEventHandler NotificationReceivedHandler
            {
                get { return _notificationReceivedHandler; }
            }
        }
    }
}
