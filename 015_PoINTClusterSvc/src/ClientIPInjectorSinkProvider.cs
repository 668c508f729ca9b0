/*
 * Plugs a server channel sink provider into a .NET Remoting server sink chain. When the channel
 * builds its sinks, the provider asks the next provider for its sink and wraps that sink in a
 * ClientIPInjectorSink, so incoming messages pass through the wrapper before reaching it.
 */
using System;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Services;
using PoINT.CommSvc;

namespace PoINT.ClusterSvc
{
    internal class ClientIPInjectorSinkProvider : IServerChannelSinkProvider
    {
        #region Private Members

        private IServerChannelSinkProvider m_nextProvider = null;

        #endregion

        #region IServerChannelSinkProvider Members

        public IServerChannelSink CreateSink(IChannelReceiver channel)
        {
            // Let's call next provider
            if (channel == null)
            {
                throw new ArgumentNullException("channel");
            }

            // Without a following provider no sink is built and null is returned, rather than a
            // wrapper around nothing.
            if (m_nextProvider == null)
                return null;

            IServerChannelSink nextSink = m_nextProvider.CreateSink(channel);
            return new ClientIPInjectorSink(nextSink);
        }

        public IServerChannelSinkProvider Next
        {
            get
            {
                return m_nextProvider;
            }
            set
            {
                m_nextProvider = value;
            }
        }

        /// <summary>
        /// Left empty: the provider adds nothing to the channel data.
        /// </summary>
        public void GetChannelData(IChannelDataStore channelData)
        {
        }

        #endregion
    }
}
