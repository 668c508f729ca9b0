using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Services;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Proxies;


namespace PoINT.ClusterSvc.Core
{
    /// <summary>
    /// Manages the <see cref="RemotingTracker"/>.
    /// </summary>
    class RemotingTrackerHandler
    {
        #region Singleton

        // No duplications of the same object using .NET remoting means only one instance of 
        // RemotingTrackerHandler can be in use.
        private static RemotingTrackerHandler _singleInstance;

        private List<IObjectDisposedListener> _objectList;
        private RemotingTracker _tracker;
        private static object _padLock = new object();

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor with no parameters.
        /// </summary>
        private RemotingTrackerHandler()
        {
            _objectList = new List<IObjectDisposedListener>();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Adds a listener.
        /// </summary>
        /// <param name="listener"></param>
        public static void AddListener(IObjectDisposedListener listener)
        {
            lock (_padLock)
            {
                RemotingTrackerHandler instance = GetInstance();
                if (instance != null)
                {
                    if (instance._objectList.Count == 0)
                    {
                        instance._tracker = new RemotingTracker();
                        instance._tracker.ObjectDisconnected = ObjectDisconnected;
                    }
                    instance._objectList.Add(listener);
                }
            }
        }


        /// <summary>
        /// Removes a listener from the list.
        /// </summary>
        /// <param name="listener"></param>
        public static void RemoveListener(IObjectDisposedListener listener)
        {
            lock (_padLock)
            {
                RemotingTrackerHandler instance = GetInstance();
                if (instance != null)
                {
                    instance._objectList.Remove(listener);
                    if (instance._objectList.Count == 0)
                    {
                        // We need to dispose it at this point otherwise we are in 
                        // danger to get in deadlock when connecting and disconnecting 
                        // to the server.
                        instance._tracker.ObjectDisconnected = null; 
                        instance._tracker.Dispose();
                    }
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        private static RemotingTrackerHandler GetInstance()
        {
            if (_singleInstance == null)
            {
                lock (_padLock)
                {
                    _singleInstance = new RemotingTrackerHandler();
                }
            }
            return _singleInstance;
        }


        /// <summary>
        /// Gets called in case of disconnection.
        /// </summary>
        /// <param name="obj"></param>
        private static void ObjectDisconnected(object obj)
        {
            lock (_padLock)
            {
                RemotingTrackerHandler instance = GetInstance();
                if (instance != null)
                {
                    foreach (IObjectDisposedListener listener in instance._objectList)
                    {
                        listener.TriggerObjectDisconnectedEvent(obj);
                    }
                }
            }
        }

        #endregion


        #region Additional classes

        /// <summary>
        /// Creates a tracker that gets called in case of an object is disconnected (no longer in use).
        /// </summary>
        private class RemotingTracker : ITrackingHandler
        {
            /// <summary>
            /// Delegate that gets called in case of an object is disconnected (no longer in use).
            /// </summary>
            /// <param name="obj">The disconnected object.</param>
            public delegate void ObjectDisconnectedHandler(object obj);

            /// <summary>
            /// Event that gets called in case of disconnection.
            /// </summary>
            public ObjectDisconnectedHandler ObjectDisconnected;

            
            /// <summary>
            /// Constructor
            /// </summary>
            public RemotingTracker()
                : base()
            {
                TrackingServices.RegisterTrackingHandler(this);
            }


            /// <summary>
            /// Triggers gets called by the remoting framework in case of an object is disconnected (no longer in use).
            /// </summary>
            /// <param name="obj">Disconnected object.</param>
            void ITrackingHandler.DisconnectedObject(object obj)
            {
                TriggerObjectDisconnectedEvent(obj);
            }


            /// <summary>
            /// Gets called if an object is sent by reference to a remote application.
            /// </summary>
            /// <param name="obj">Object that has been sent by reference.</param>
            /// <param name="or">Object with information how to build a proxy for the object that has been marshaled.</param>
            void ITrackingHandler.MarshaledObject(object obj, ObjRef or)
            {
                // Just to satisfy the ITrackingHandler interface.
            }


            /// <summary>
            /// Gets called if an object reference is used in a remote application.
            /// </summary>
            /// <param name="obj">Proxy of the object.</param>
            /// <param name="or">Object with information how to build a proxy for the object that has been unmarshaled.</param>
            void ITrackingHandler.UnmarshaledObject(object obj, ObjRef or)
            {
                // Just to satisfy the ITrackingHandler interface.
            }


            /// <summary>
            /// Dispose
            /// </summary>
            public void Dispose()
            {
                TrackingServices.UnregisterTrackingHandler(this);
            }


            /// <summary>
            /// Tiggers thje object disconnected event.
            /// </summary>
            /// <param name="obj">The disconnected object.</param>
            private void TriggerObjectDisconnectedEvent(object obj)
            {
                if (ObjectDisconnected != null && obj != null)
                {
                    ObjectDisconnected(obj);
                }
            }
        }

        #endregion
    }
}
