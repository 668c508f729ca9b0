/*
 * Keeps at most one TCP remoting channel registered through a lazily created singleton.
 * RegisterTcpChannel builds and registers the channel only while none is held, and
 * UnregisterTcpChannel removes it and clears the field so a later register builds a new one. The
 * singleton is fetched under a shared static lock.
 */
using System.Collections;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;

namespace PoINT.Net
{
    /// <summary>
    /// Provide a TcpChannel
    /// </summary>
    public class TcpChannelProvider
    {
        #region Private constructors

        /// <summary>
        /// Singleton pattern
        /// </summary>
        private TcpChannelProvider() { }

        /// <summary>
        /// Factory method to get the only one instance of <para>TcpChannelProvider</para>
        /// </summary>
        private static TcpChannelProvider GetInstance()
        {
            lock (_padLock)
            {
                if (_tcpChannelProvider == null)
                {
                    lock (_padLock)
                    {
                        _tcpChannelProvider = new TcpChannelProvider();
                    }
                }
                return _tcpChannelProvider;
            }
        }

        #endregion

        #region Private fields

        /// <summary>
        /// Null until registered and again after unregistering; the register and unregister calls
        /// act only on its null state.
        /// </summary>
        private TcpChannel _tcpChannel;

        /// <summary>
        /// Thread-safe lock padding
        /// </summary>
        private static object _padLock = new object();

        private static TcpChannelProvider _tcpChannelProvider;

        #endregion

        #region Public static members

        /// <summary>
        /// Register a client side TCP channel
        /// </summary>
        public static void RegisterTcpChannel()
        {
            TcpChannelProvider provider = GetInstance();
            if (provider != null && provider._tcpChannel == null)
            {
                BinaryServerFormatterSinkProvider binSinkProv = new BinaryServerFormatterSinkProvider();
                // Full lets the server sink deserialize all types, not only the default low-level
                // set.
                binSinkProv.TypeFilterLevel = TypeFilterLevel.Full;

                IDictionary tcpProps = new Hashtable();
                // Port 0 lets the system choose any free port.
                tcpProps["port"] = 0;
                tcpProps["name"] = "tcp";

                // A null client sink provider keeps the channel's default client formatter.
                provider._tcpChannel = new TcpChannel(tcpProps, null, binSinkProv);
                // False registers the channel without requiring channel security.
                ChannelServices.RegisterChannel(provider._tcpChannel, false);
            }
        }

        /// <summary>
        /// Unregister the TCP channel from the naming service
        /// </summary>
        public static void UnregisterTcpChannel()
        {
            TcpChannelProvider provider = GetInstance();
            if (provider != null && provider._tcpChannel != null)
            {
                ChannelServices.UnregisterChannel(provider._tcpChannel);
                // Clearing the field lets a later RegisterTcpChannel create a fresh channel.
                provider._tcpChannel = null;
            }
        }

        #endregion
    }
}
