/*
 * Server channel sink that copies the client IP address from the transport headers into the
 * logical call context slot "ClientIP", then hands every request on to the next sink.
 * ProcessMessage handles synchronous requests. It also pushes this sink onto the sink stack with
 * the request headers as state, so AsyncProcessResponse is called for asynchronous replies and
 * repeats the lookup on the headers it receives. The provider builds the sink with the next sink
 * already created. The sink never answers a request by itself; it only forwards.
 */
using System;
using System.IO;
using System.Collections;
using System.Net;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Channels;

namespace PoINT.CommSvc
{
    class ClientIPInjectorSink
                    : BaseChannelObjectWithProperties, IServerChannelSink
    {
        #region Constructor
        /// <summary>
        /// The next sink is required because every message is forwarded to it.
        /// </summary>
        public ClientIPInjectorSink(IServerChannelSink nextSink)
        {
            if (nextSink == null)
            {
                throw new ArgumentNullException("nextSink");
            }

            m_nextSink = nextSink;
        }
        #endregion

        #region IServerChannelSink Members

        /// <summary>
        /// Returning null means this sink supplies no response stream of its own and adds nothing
        /// to the reply.
        /// </summary>
        public Stream GetResponseStream(
                                    IServerResponseChannelSinkStack sinkStack,
                                    object state,
                                    IMessage msg,
                                    ITransportHeaders headers)
        {
            // Nothing to do.

            return null;
        }

        public ServerProcessing ProcessMessage(
                                IServerChannelSinkStack sinkStack,
                                IMessage requestMsg,
                                ITransportHeaders requestHeaders,
                                Stream requestStream,
                                out IMessage responseMsg,
                                out ITransportHeaders responseHeaders,
                                out Stream responseStream)
        {
            // Enthält das Request-Message-Objekt einer .Net-CurrentSession die IP-Addresse des Client.
            // Folglich handelt es sich bei diesen Request-Message-Objekt um eine MRO-Objekt.
            try
            {
                // Wenn MRO
                IPAddress ipAddress = (IPAddress)requestHeaders["__IPAddress"];
                // If the header is missing, the indexer gives null, the cast lets it through and
                // the slot is set to null. A value of another type, or null headers, throws; the
                // exception is swallowed and the slot keeps its previous value.
                CallContext.SetData("ClientIP", ipAddress);
            }
            catch (Exception)
            {
                // CO
            }

            // Do stuff before delegating.
            if (sinkStack != null)
            {
                // Pushing with the request headers as state registers this sink for
                // AsyncProcessResponse. Those headers come back there as the state argument, which
                // must then be non-null.
                sinkStack.Push(this, requestHeaders);
            }

            // The next sink's status and out values are returned untouched, so this sink never
            // alters a request or a reply.
            ServerProcessing processing = m_nextSink.ProcessMessage(
                                            sinkStack,
                                            requestMsg, requestHeaders,
                                            requestStream,
                                            out responseMsg, 
                                            out responseHeaders,
                                            out responseStream);

            return processing;
        }

        public void AsyncProcessResponse(IServerResponseChannelSinkStack sinkStack,
                                            object state,
                                            IMessage msg,
                                            ITransportHeaders headers,
                                            Stream stream)
        {
            // Every argument is checked, so an asynchronous reply without a stream or without the
            // pushed state throws instead of being forwarded.
            if (sinkStack == null)
            {
                throw new ArgumentNullException("sinkStack");
            }

            if (state == null)
            {
                throw new ArgumentNullException("state");
            }

            if (msg == null)
            {
                throw new ArgumentNullException("msg");
            }

            if (headers == null)
            {
                throw new ArgumentNullException("headers");
            }

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            try
            {
                // If MRO
                IPAddress ipAddress = (IPAddress)headers["__IPAddress"];
                // This is the same lookup as in ProcessMessage, applied to the headers passed with
                // the asynchronous reply.
                CallContext.SetData("ClientIP", ipAddress);
            }
            catch (Exception)
            {
            // If CO
            }

            // Do stuff before delegating.
            sinkStack.AsyncProcessResponse(msg, headers, stream);
        }

        /// <summary>
        /// Exposes the sink given at construction, so the remoting infrastructure can walk the
        /// chain.
        /// </summary>
        public IServerChannelSink NextChannelSink
        {
            get
            {
                return m_nextSink;
            }
        }

        #endregion

        #region IChannelSinkBase Members

        /// <summary>
        /// Returns the dictionary kept by the base class; this sink adds no properties of its own.
        /// </summary>
        public IDictionary Properties
        {
            get
            {
                return base.Properties;
            }
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Set once in the constructor, checked for null there, and never changed afterwards.
        /// </summary>
        private IServerChannelSink m_nextSink;

        #endregion
    }


}
