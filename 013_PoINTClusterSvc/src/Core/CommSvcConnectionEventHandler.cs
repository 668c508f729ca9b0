/*
 * Event argument type and matching delegate that carry one CommSvcConnection to subscribers;
 * CommSvcConnectionManager uses them for its ConnectionAdded and ConnectionRemoved events.
 */
using System;

namespace PoINT.ClusterSvc.Core
{
    #region Event Handler


    internal delegate void CommSvcConnectionEventHandler(object sender, CommSvcConnectionEventArgs args);
    
    internal class CommSvcConnectionEventArgs : EventArgs
    {
        private CommSvcConnection _connection = null;

        public CommSvcConnectionEventArgs(CommSvcConnection connection)
        {
            // Rejecting null here means handlers can read Connection without a null check.
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            _connection = connection;
        }

        internal CommSvcConnection Connection
        {
            get { return _connection; }
        }
    }
    #endregion // Event Handler
}
