/*
 * Holds one shared ICommunicationClient for the whole process, created by CommunicationFactory on
 * the first GetInstance call. The factory is given a handler, so every log entry the client raises
 * is passed on to Reporting.WriteLogMessage.
 */
namespace PoINT.DORRODOR.Net
{
    using System.Windows.Forms;
    using Publisher.Tools;
    using Publisher.Common;

    internal class CommunicationClient
    {
        #region Constructors

        private CommunicationClient()
        {

        }
        #endregion


        #region ICommunicationClient Members

        /// <summary>
        /// Double-checked locking: once the client exists, the outer null test skips the lock. The
        /// inner test stops a thread that waited on the lock from creating a second client.
        /// </summary>
        public static ICommunicationClient GetInstance()
        {
            if (__communicationClient == null)
            {
                lock (__padLock)
                {
                    if (__communicationClient == null)
                    {
                        CommunicationClient.__communicationClient = PoINT.DORRODOR.Net.CommunicationFactory.CreateNewInstance(new ClientLogEntryHandler(LogEntryGenerated));
                    }
                }
            }

            return __communicationClient;
        }

        #endregion

        #region private Methods

        private static void LogEntryGenerated(object sender, ClientLogEventArgs args)
        {
            Reporting.WriteLogMessage(args);
        }
        #endregion

        #region Members

        static readonly object __padLock = new object();
        private static ICommunicationClient __communicationClient;
        #endregion
    }
}
