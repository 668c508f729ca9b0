/*
 * Opens connections to one communication server described by a CommSvcClientInfo. It builds a
 * remoting proxy for the object Server.rem at the configured host and port, asks that server for a
 * connection tagged with the current process id, and wraps the answer in a CommSvcConnection that
 * also receives this client. When the server answers with a cluster-redirect error naming another
 * computer, the request is repeated against that computer on the same port. Failures are logged
 * and produce a null result rather than an exception.
 */
using System;
using System.Diagnostics;
using PoINT.Net;
using PoINT.DORRODOR.Net.Tools;
using PoINT.Tools.Logging;

namespace PoINT.DORRODOR.Net
{
    /// <summary>
    /// Class for the communication to a CommSvc.
    /// </summary>
    public class CommSvcClient : IDisposable
    {
        private const string REMOTE_OBJECT_NAME = "Server.rem";

        private CommSvcClientInfo _commSvcClientInfo = null;

        public CommSvcClient(CommSvcClientInfo commSvcClientInfo)
        {
            if (commSvcClientInfo == null)
            {
                throw new ArgumentNullException("commSvcClientInfo");
            }

            _commSvcClientInfo = commSvcClientInfo;
        }

        public void Dispose()
        {
        }

        public CommSvcConnection GetConnection()
        {
            return GetConnection(_commSvcClientInfo.ServerName, _commSvcClientInfo.PortNumber);
        }

        private CommSvcConnection GetConnection(string computerName, int portNumber)
        {
            CommSvcConnection retVal = null;

            ICommunicationServer remoteObject = GetInterface(computerName, portNumber);

            if (null != remoteObject)
            {
                try
                {
                    // The remote server receives this process's id, and the new CommSvcConnection
                    // is handed this client as well.
                    retVal = new CommSvcConnection(remoteObject.GetConnection(Process.GetCurrentProcess().Id), this);

                    Reporting.GetInstance().PostLogEntry(LogType.Info, LogLevel.Normal,
                        LogMessageId.MessageConnectionEstablished, ServerName);
                }
                catch (PoINT.Net.PublisherException pe)
                {
                    // Redirect only when the error says a cluster server is available and names a
                    // computer. The retry recurses with that name but keeps the configured port,
                    // and its result, possibly null, becomes the result here.
                    if ((pe.ErrorCode == PoINT.Net.Enums.ErrorCodes.ClusterServerAvailable) &&
                        (!String.IsNullOrEmpty(pe.ComputerName)))
                    {
                        Reporting.GetInstance().PostLogEntry(LogType.Info, LogLevel.Normal,
                            LogMessageId.ErrorCreateConnectionRedirect, _commSvcClientInfo.ServerName, pe.ComputerName);
                        retVal = GetConnection(pe.ComputerName, _commSvcClientInfo.PortNumber);
                    }
                    else
                    {
                        Reporting.GetInstance().ReportException(LogMessageId.ErrorCreateConnection, pe, ServerName);
                    }
                }
                catch (Exception e)
                {
                    Reporting.GetInstance().ReportException(LogMessageId.ErrorCreateConnection, e, ServerName);
                }
            }

            // Null when no proxy could be built or the connection attempt threw.
            return retVal;
        }

        private static ICommunicationServer GetInterface(string computerName, int portNumber)
        {
            string localComputerName = computerName;
            if (0 == String.Compare(localComputerName, Environment.MachineName, true))
            {
                localComputerName = "localhost";
            }

            return (ICommunicationServer)Tools.RemotingTools.GetObject(localComputerName, portNumber, REMOTE_OBJECT_NAME, typeof(ICommunicationServer));
        }

        public string ServerName
        {
            get { return _commSvcClientInfo.ServerName; }
        }

        public int PortNumber
        {
            get { return _commSvcClientInfo.PortNumber; }
        }
    }
}
