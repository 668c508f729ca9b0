/*
 * Owns the service's remoting channel and its cluster core for one run. Construction registers a
 * TCP channel whose server chain is the binary formatter followed by the client IP injector
 * provider. Connect then builds and connects a ClusterCore, and Disconnect disconnects it. Dispose
 * releases the core before unregistering the channel.
 */
using System;
using System.Collections;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Channels;

using PoINT.ClusterSvc.Core;
using System.Runtime.Serialization.Formatters;

namespace PoINT.ClusterSvc
{
    internal class ClusterSvcHost : IDisposable
    {
        /// <summary>
        /// Set by RegisterTcpChannel and cleared by UnregisterTcpChannel; null means this host has
        /// no channel registered, which keeps registration from happening twice.
        /// </summary>
        private TcpChannel _tcpChannel = null;

        private ClusterCore _clusterCore = null;

        public ClusterSvcHost()
        {
            this.RegisterTcpChannel();
        }

        public void Dispose()
        {

            if (_clusterCore != null)
            {
                _clusterCore.Dispose();
                _clusterCore = null;
            }

            this.UnregisterTcpChannel();
        }

        private void RegisterTcpChannel()
        {
            if (_tcpChannel == null)
            {
                BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
                // The Low filter level restricts the types the binary formatter will deserialize
                // from incoming calls to those needed for basic remoting.
                serverProvider.TypeFilterLevel = TypeFilterLevel.Low;
                ClusterSvcHost.LinkIpInjectionSinkProvider(serverProvider);

                IDictionary channelProperties = new Hashtable();
                channelProperties["name"] = "tcp_clustersvc";
                // The port comes from the Port value under the Control Server registry key and is
                // 8089 when that value is absent.
                channelProperties["port"] = RegistryAccess.GetValue("SOFTWARE\\PoINT\\PoINT Publisher\\Control Server", "Port", 8089);

                _tcpChannel = new TcpChannel(channelProperties, null, serverProvider);
                // Mono knows no secured tcp channels.
                ChannelServices.RegisterChannel(_tcpChannel, false);
            }
        }

        private static void LinkIpInjectionSinkProvider(BinaryServerFormatterSinkProvider serverProvider)
        {
            if (serverProvider != null)
            {
                ClientIPInjectorSinkProvider clientIPInjectorSinkProvider = new ClientIPInjectorSinkProvider();
                // The injector provider becomes the formatter's successor, so its sink receives
                // each request after the formatter has deserialized it.
                serverProvider.Next = clientIPInjectorSinkProvider;
            }
        }

        public void Connect(IRegSvcClient regSvcClient)
        {
            // Only the first call creates and connects a core; later calls leave the existing core
            // untouched.
            if (_clusterCore == null)
            {
                _clusterCore = new ClusterCore(regSvcClient);

                if (_clusterCore != null)
                {
                    _clusterCore.Connect();
                }
            }
        }

        public void Disconnect()
        {
          _clusterCore.Disconnect();
        }

        private void UnregisterTcpChannel()
        {
            if (_tcpChannel != null)
            {
                ChannelServices.UnregisterChannel(_tcpChannel);
                _tcpChannel = null;
            }
        }
    }
}
