using System;
using System.Collections;
using System.Runtime.Remoting;

namespace PoINT.Net
{

    /// <summary>
    /// An RPC translator unit based on .NET Remoting
    /// </summary>
    public class RemotingTools
    {
        #region Private constructor

        /// <summary>
        /// Disable default constructors with a private one
        /// </summary>
        private RemotingTools() { }

        #endregion

        #region Private members and methods

        /// <summary>
        /// Is the type cache initialized
        /// </summary>
        private static bool _isInitialized;

        /// <summary>
        /// The type cache of <para>WellKnownClientType</para>s
        /// </summary>
        private static IDictionary _wellKnownTypes;

        #endregion

        #region Public static methods

        /// <summary>
        /// Get a remote object based on an existing interface on both sides
        /// </summary>
        /// <param name="type">The object or interface type</param>
        /// <returns>The remote object or interface</returns>
        public static object GetObject(Type type)
        {
            object result = null;

            if (type != null)
            {
                // initialize cache
                if (!_isInitialized)
                {
                    InitTypeCache();
                }

                // resolve the type
                WellKnownClientTypeEntry entry = (WellKnownClientTypeEntry)_wellKnownTypes[type];
                if (entry != null)
                {
                    try
                    {
                        result = Activator.GetObject(entry.ObjectType, entry.ObjectUrl);
                    }
                    catch (Exception) { }
                }
            }

            return result;
        }

        /// <summary>
        /// Get a remote object based on an existing interface on both sides
        /// </summary>
        /// <param name="hostName">The Host name where the object was stored</param>
        /// <param name="portNo">The port the host listens on for the object</param>
        /// <param name="remoteObjectName">The remote object name</param>
        /// <param name="type">The object type</param>
        /// <returns>The remote object or interface</returns>
        public static object GetObject(string hostName, int portNo, string remoteObjectName, Type type)
        {
            object result = null;

            if (!string.IsNullOrEmpty(hostName) && !string.IsNullOrEmpty(remoteObjectName) && type != null)
            {
                try
                {
                    string objectAddress = string.Format("tcp://{0}:{1}/{2}", hostName, portNo, remoteObjectName);
                    result = Activator.GetObject(type, objectAddress);

                }
                catch (Exception) { }
            }

            return result;
        }


        #endregion

        #region Private methods

        /// <summary>
        /// Initialize the remote type cache
        /// </summary>
        private static void InitTypeCache()
        {
            _wellKnownTypes = new Hashtable();

            // collect all entries on the client's side
            foreach (WellKnownClientTypeEntry entry in RemotingConfiguration.GetRegisteredWellKnownClientTypes())
            {
                if (entry.ObjectType != null)
                {
                    _wellKnownTypes.Add(entry.ObjectType, entry);
                }
            }
            _isInitialized = true;
        }

        #endregion
    }
}
