/*
 * Queries a registration server over remoting through the ClientQueryInterface.rem object. One
 * method turns the server's tickets into CommSvcClientInfo entries; the other uses the same query
 * as a liveness probe. Both give an empty or false result for an empty server name without
 * contacting anything.
 */
using System;
using System.Collections.Generic;
using PoINT.RegSvc;
using PoINT.Tools.Logging;

namespace PoINT.DORRODOR.Net
{
    internal class RegSvcClient : IRegistrationServiceClient
    {
        internal RegSvcClient()
        {
        }

        CommSvcClientInfo[] IRegistrationServiceClient.GetCommSvcList(string serverName, int portNumber)
        {
            List<CommSvcClientInfo> retVal = new List<CommSvcClientInfo>();

            if (!string.IsNullOrEmpty(serverName))
            {
                try
                {
                    IClientQuery remoteObject = GetInterface(serverName, portNumber);

                    // A null proxy means RemotingTools could not build one. This is logged as an
                    // error, and an empty array is returned.
                    if (null == remoteObject)
                    {
                        Reporting.GetInstance().PostLogEntry(LogType.Error, LogLevel.Error,
                            LogMessageId.ErrorRegSvrConnectionFailed,
                            serverName.ToUpper());
                    }
                    else
                    {
                        IServerTicket[] tickets = remoteObject.GetServerList();

                        foreach (IServerTicket ticket in tickets)
                        {
                            // Tickets without a server name are logged as warnings and skipped, so
                            // three tickets with one blank name yield two entries.
                            if (string.IsNullOrEmpty(ticket.ServerName))
                            {
                                Reporting.GetInstance().PostLogEntry(LogType.Warning, LogLevel.Normal, 
                                    "The information retrieved from the Registration Server contains invalid data.");
                            }
                            else
                            {
                                retVal.Add(new CommSvcClientInfo(ticket.ServerName, ticket.PortNumber));
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any failure while querying goes to ReportExceptionAndRethrow with the
                    // upper-cased server name, rather than returning the partial list.
                    Reporting.GetInstance().ReportExceptionAndRethrow(LogMessageId.ErrorRegSvrConnectionFailed,
                        e, serverName.ToUpper());
                }
            }

            return retVal.ToArray();
        }

        bool IRegistrationServiceClient.IsServerAlive(string serverName, int portNumber)
        {
            bool retVal = false;

            if (!string.IsNullOrEmpty(serverName))
            {
                try
                {
                    IClientQuery remoteObject = GetInterface(serverName, portNumber);

                    if (null != remoteObject)
                    {
                        // Activator.GetObject only creates a proxy without contacting the server,
                        // so a real call is needed here. Its result is discarded, and any
                        // exception counts as not alive.
                        remoteObject.GetServerList();

                        retVal = true;
                    }
                }
                catch (Exception)
                {
                    retVal = false;
                }
            }

            return retVal;
        }

        private static IClientQuery GetInterface(string serverName, int portNumber)
        {
            IClientQuery retVal = null;

            // A null or empty name yields null without building a proxy.
            if (!string.IsNullOrEmpty(serverName))
            {
                retVal = (IClientQuery)Tools.RemotingTools.GetObject(serverName, portNumber,
                    "ClientQueryInterface.rem", typeof(IClientQuery));
            }

            return retVal;
        }
    }
}
