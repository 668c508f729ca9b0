using System;


namespace PoINT.ClusterSvc.Core
{
    /// <summary>
    /// Gets called in case of object is disconnected (no longer in use).
    /// </summary>
    internal class GenericTracker<T> : IObjectDisposedListener, IDisposable where T : class
    {
        /// <summary>
        /// To broadcast the connection is disconnected event to the listeners.
        /// </summary>
        public event CustomEventHandler<T> ObjectDisconnected;

        /// <summary>
        /// Constructor
        /// </summary>
        public GenericTracker()
            : base()
        {
            RemotingTrackerHandler.AddListener(this);
        }


        /// <summary>
        /// Triggers the objects disconnected event.
        /// </summary>
        /// <param name="obj"></param>
        void IObjectDisposedListener.TriggerObjectDisconnectedEvent(object obj)
        {
            if (ObjectDisconnected != null && obj != null && obj.GetType() == typeof(T))
            {
                ObjectDisconnected(this, new CustomEventArgs<T>(obj as T));
            }
        }


        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            RemotingTrackerHandler.RemoveListener(this);
        }
    }
}
