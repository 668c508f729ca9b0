/*
 * Server sink provider that builds a ClientIPInjectorSink around the sink created by the next
 * provider, placing the IP-copying sink directly in front of it in the chain. ConnectionServer
 * links it behind the binary formatter provider.
 */
using System;
using System.Runtime.Remoting.Channels;

namespace PoINT.CommSvc
{
    class ClientIPInjectorSinkProvider : IServerChannelSinkProvider
    {
        #region IServerChannelSinkProvider Members

        public IServerChannelSink CreateSink(IChannelReceiver channel)
        {
            if (channel == null)
            {
                throw new ArgumentNullException("channel");
            }


            // Without a next provider there is nothing to wrap, so no sink is created; Next has to
            // be set before the channel builds its chain.
            if (m_nextProvider == null)
            {
                return null;
            }

            IServerChannelSink next;
            next = m_nextProvider.CreateSink(channel);
            return new ClientIPInjectorSink(next);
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
        /// Contributes no data to the channel.
        /// </summary>
        public void GetChannelData(IChannelDataStore channelData)
        {
            // Nothing to do.
        }

        #endregion

        private IServerChannelSinkProvider m_nextProvider;
    }
}
