using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Globalization;
using System.Threading;

namespace PoINT.DORRODOR.Net.Tools
{
    internal sealed class RemotingTools
    {
        private RemotingTools()
        {
        }

        /// <summary>
        /// Connects to a well known type
        /// </summary>
        /// <param name="type">Interface that is used for the remoting</param>
        /// <returns>Object of the type</returns>
        public static object GetObject(Type type)
        {
            if (null == type)
            {
                throw new ArgumentNullException("type");
            }

            object retVal = null;

            // not so fast, initialize this static variable
            if (!m_bIsInit)
            {
                InitTypeCache();
            }

            WellKnownClientTypeEntry entry = (WellKnownClientTypeEntry)m_wellKnownTypes[type];
            if (null != entry)
            {
                try
                {
                    retVal = Activator.GetObject(entry.ObjectType, entry.ObjectUrl);
                }
                catch (Exception)
                {
                }
            }

            return retVal;
        }

        /// <summary>
        /// Connects to a remote object
        /// </summary>
        /// <param name="hostName">Name or Ip of the host</param>
        /// <param name="portNo">Port Number</param>
        /// <param name="objectName">Remote object name, e.g. "PrePressServer.rem"</param>
        /// <param name="type">Interface that is used for the remoting</param>
        /// <returns>Object of the type</returns>
        public static object GetObject(string hostName, int portNo, string objectName, Type type)
        {
            if (null == hostName)
            {
                throw new ArgumentNullException("hostName");
            }

            if (null == objectName)
            {
                throw new ArgumentNullException("objectName");
            }

            if (null == type)
            {
                throw new ArgumentNullException("type");
            }

            object retVal = null;

            try
            {
                string url = String.Format("tcp://{0}:{1}/{2}", hostName, portNo, objectName);
                retVal = Activator.GetObject(type, url);
            }
            catch (System.Net.Sockets.SocketException)
            {
            }
            catch (ArgumentOutOfRangeException)
            {
            }
            catch (Exception)
            {
            }

            return retVal;
        }

        private static bool m_bIsInit = false;
        private static CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
        private static IDictionary m_wellKnownTypes;

        private static void InitTypeCache()
        {
            m_wellKnownTypes = new Hashtable();
            WellKnownClientTypeEntry[] entries = RemotingConfiguration.GetRegisteredWellKnownClientTypes();
            foreach (WellKnownClientTypeEntry entry in entries)
            {
                if (null != entry.ObjectType)
                {
                    m_wellKnownTypes.Add(entry.ObjectType, entry);
                }
            }

            m_bIsInit = true;
        }
    }
}
