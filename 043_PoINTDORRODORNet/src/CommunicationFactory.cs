using PoINT.Net;

namespace PoINT.DORRODOR.Net
{
    /// <summary>
    /// CommunicationFactory Summary.
    /// </summary>
    public sealed class CommunicationFactory
    {
        #region "Constructor"

        private CommunicationFactory()
        {
        }

        /// <summary>
        /// Creates a new Instance of ICommunicationClient
        /// </summary>
        /// <param name="logHandler">The ClientLogEntryHandler.</param>
        public static ICommunicationClient CreateNewInstance(ClientLogEntryHandler logHandler)
        {
            return new CommunicationClient(logHandler);
        }

        /// <summary>
        /// Creates a new Instance of ICommunicationClient, the local server can optionally be started
        /// </summary>
        /// <param name="logHandler">The ClientLogEntryHandler.</param>
        /// <param name="startLocalServerProcess">Start a local server, if it is not already running</param>
        public static ICommunicationClient CreateNewInstance(ClientLogEntryHandler logHandler, bool startLocalServerProcess)
        {
            return new CommunicationClient(logHandler, startLocalServerProcess);
        }

        #endregion
    }
}
