/*
 * Wraps a server notification together with a client authentication handle, as the payload of
 * ServerAdapterEventHandler.
 */
using System;
using PoINT.Net;

namespace PoINT.CommSvc
{
    public class ServerAdapterEventArgs : EventArgs
    {
        private ServerNotificationEventArgs m_serverEventArgs;
        private ulong m_clientAuthHandle;

        public ServerAdapterEventArgs(ServerNotificationEventArgs serverEventArgs, ulong clientAuthHandle)
        {
            // Only the notification is checked; any handle value, zero included, is accepted.
            if (serverEventArgs == null)
            {
                throw new ArgumentNullException("serverEventArgs");
            }

            m_serverEventArgs = serverEventArgs;
            m_clientAuthHandle = clientAuthHandle;
        }

        public ServerNotificationEventArgs ServerEventArgs
        {
            get { return m_serverEventArgs; }
        }

        public ulong ClientAuthenticationHandle
        {
            get { return m_clientAuthHandle; }
        }
    }
}
