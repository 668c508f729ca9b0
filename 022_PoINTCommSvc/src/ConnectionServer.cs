/*
 * Hosts the communication service over .NET Remoting on a TCP channel. The constructor reads the
 * host name and the port, then registers the channel synchronously; in that channel the binary
 * formatter sink is followed by the client-IP sink. It then runs StartServer on a thread-pool
 * thread through an asynchronous delegate call. StartServer creates the CommunicationServer and
 * publishes it under a fixed object URI. Dispose unregisters the channel and then disconnects and
 * disposes that object, and both StartServer and Dispose write the server field while holding
 * _padLock.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;

using PoINT.Tools.Logging;

namespace PoINT.CommSvc
{
    internal sealed class ConnectionServer : IDisposable
    {
        /// <summary>
        /// This signature matches StartServer, so the start can run through BeginInvoke.
        /// </summary>
        private delegate void ServerStartDelegate(string serverName, int portNumber);
        /// <summary>
        /// Object URI under which the server instance is published; clients name it as the last
        /// part of the object URL.
        /// </summary>
        private const string REMOTE_OBJECT_NAME = "Server.rem";

        private CommunicationServer _commSvc = null;
        private object _padLock = new object();
        private TcpChannel _tcpChannel = null;

        public ConnectionServer()
        {
            // Gibt den vollqualifizierten DNS Namen des Hostsystems an.
            string computerName = ConnectionServer.GetComputerName();

            // Ermittlung der zu verwendeten Portnummer an welcher der Dienst laufen soll.
            int portNumber = ConnectionServer.GetPortNumberFromRegistry();
            Reporting.PrintLog(LogType.Info, LogLevel.Normal, "Server Info: {0} (Port: {1})", computerName, portNumber);

            // Registrieren des tcp channel objects 
            RegisterTcpChannel(portNumber);

            // Schnittstelle starten
            ServerStartDelegate ssd = new ServerStartDelegate(BeginStartServerAsync);
            // When the constructor returns, the channel is registered but the server object may
            // not yet be published. The delegate is passed as state so the callback can call
            // EndInvoke on it.
            ssd.BeginInvoke(computerName, portNumber, new AsyncCallback(EndStartServerAsync), ssd);
        }

        #region IDisposable Members

        /// <summary>
        /// The channel is unregistered before the server object is disconnected and disposed. If
        /// unregistering throws, the exception propagates and the object is not released.
        /// </summary>
        public void Dispose()
        {
            // Remoting-Channel deregistrieren.
            UnregisterTcpChannel();

            lock (_padLock)
            {
                if (_commSvc != null)
                {
                    // ressource freigeben
                    RemotingServices.Disconnect(_commSvc);
                    _commSvc.Dispose();
                    _commSvc = null;
                }
            }
        }

        #endregion

        private void BeginStartServerAsync(string computerName, int portNumber)
        {
            StartServer(computerName, portNumber);
        }

        private void EndStartServerAsync(System.IAsyncResult ar)
        {
            ServerStartDelegate ssd = (ServerStartDelegate)ar.AsyncState;
            // EndInvoke completes the asynchronous call and rethrows anything StartServer let
            // escape. StartServer logs its own exceptions, so normally nothing comes out here.
            ssd.EndInvoke(ar);
        }

        /// <summary>
        /// Does nothing if a server already exists or the host name is empty. Failures are logged
        /// but not rethrown, so the constructor's caller gets no signal of them.
        /// </summary>
        public void StartServer(string computerName, int portNumber)
        {
            // check member
            if (_commSvc == null && !string.IsNullOrEmpty(computerName))
            {
                // Server erstellen
                Reporting.PrintLog(LogType.Info, LogLevel.Normal, "Initializing communication. Host: {0}", computerName);
                try
                {
                    lock (_padLock)
                    {
                        _commSvc = new CommunicationServer(computerName,
                                                            portNumber,
                                                            new LogicLogEventHandler(Reporting.LogicLogMessage_Received));
                        _commSvc.StartServer();

                        // Server in Remoting bekannt machen.
                        RemotingConfiguration.CustomErrorsMode = CustomErrorsModes.Off;
                        // Custom errors were switched off just before this line, so remote callers
                        // receive full exception details. Marshal then publishes this instance
                        // under REMOTE_OBJECT_NAME on the registered channel.
                        RemotingServices.Marshal(_commSvc, REMOTE_OBJECT_NAME);
                    }
                }
                catch (Exception ex)
                {
                    Reporting.PrintLog(LogType.Error, LogLevel.Error, "Failed to start communication service! {0}", ex.Message);
                    Reporting.PrintLog(LogType.Error, LogLevel.Full, Properties.Resources.IDS_MSG_PRINT_STACKTRACE, ex.StackTrace);
                }
            }
        }

        private void RegisterTcpChannel(int portNumber)
        {
            // Incoming requests pass the binary formatter sink first and then reach the client-IP
            // sink linked behind it.
            BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
            serverProvider.TypeFilterLevel = TypeFilterLevel.Full;
            LinkIPInjectorSinkProvider(serverProvider);
            // The channel gets a fixed name and the port from the registry; the null client
            // provider leaves the client side with its default sinks.
            IDictionary props = new Hashtable();
            props["name"] = "tcp_commsvc";
            props["port"] = portNumber;
            _tcpChannel = new TcpChannel(props, null, serverProvider);
            try
            {
                // Channel registrieren (Mono kennt keine gesicherten tcp channels)
                ChannelServices.RegisterChannel(_tcpChannel, false);
                Reporting.PrintLog(LogType.Info, LogLevel.Normal, "Registering tcp channel on port '{0}'.", portNumber);
            }
            catch (Exception ex)
            {
                Reporting.PrintLog(LogType.Error, LogLevel.Error, "Failed to register tcp channel! {0}", ex.Message);
                Reporting.PrintLog(LogType.Error, LogLevel.Full, "Stack Trace: {0}", ex.StackTrace);
                // Rethrown so that the constructor fails before the asynchronous start is ever
                // reached.
                throw;
            }
        }

        private void UnregisterTcpChannel()
        {
            if (_tcpChannel != null)
            {
                Reporting.PrintLog(LogType.Info, LogLevel.Full, "Unregistering tcp channel.");
                try
                {
                    // Channel deregistrieren
                    ChannelServices.UnregisterChannel(_tcpChannel);
                    // The field is cleared only after success, so after a failure it still holds
                    // the channel and a later call tries again.
                    _tcpChannel = null;
                }
                catch (Exception ex)
                {
                    Reporting.PrintLog(LogType.Error, LogLevel.Error, "Failed to unregister tcp channel! {0}", ex.Message);
                    Reporting.PrintLog(LogType.Error, LogLevel.Full, "Stack Trace: {0}", ex.StackTrace);
                    throw;
                }
            }
        }

        #region Helper functions

        /// <summary>
        /// Falls back to the machine name when the host name lookup fails with a socket error;
        /// other exceptions propagate to the caller.
        /// </summary>
        private static string GetComputerName()
        {
            string computerName = null;
            try
            {
                // Get the host name of the local machine
                computerName = Dns.GetHostName();
            }
            catch (SocketException ex)
            {
                Reporting.PrintLog(LogType.Error, LogLevel.Full, "Failed to resolve dns host name. {0}", ex.Message);
                computerName = System.Environment.MachineName;
            }
            return computerName;
        }

        /// <summary>
        /// Anhand des Registryeintrages wird die zu verwendeten Portnummer zurück gegeben.
        /// Falls der Code nicht ausgelesen werden kann wird 0 zurück gegeben.
        /// </summary>
        /// <returns>Portnummer des Servers</returns>
        private static int GetPortNumberFromRegistry()
        {
            // If the registry value is absent the default 8089 is used. Any exception leaves the
            // result at 0, and that 0 is handed to the channel unchanged.
            int result = 0;
            try
            {
                PoINT.Tools.Registry reg = new PoINT.Tools.Registry(PoINT.Tools.MainKey.LocalMachine);
                result = reg.GetProfileInt(Constants.REG_COMMSVR, Constants.REG_PORT, 8089);
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Sets the client-IP provider as the formatter provider's successor. A null provider is
        /// left alone.
        /// </summary>
        private static void LinkIPInjectorSinkProvider(BinaryServerFormatterSinkProvider serverProvider)
        {
            if (serverProvider != null)
            {
                ClientIPInjectorSinkProvider clientIPInjectorSinkProvider
                    = new ClientIPInjectorSinkProvider();
                serverProvider.Next = clientIPInjectorSinkProvider;
            }
        }

        #endregion
    }
}
