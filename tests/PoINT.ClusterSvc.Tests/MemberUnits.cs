/*
 * Provides the shared fixture for the "Member units" test collection: two Communication Servers
 * published over .NET Remoting on loopback ports, with a connection to each, plus a MemberCore
 * that offers the units of its chosen connections to a cluster unit. The fixture first points
 * Mono's registry at its temporary folder and records the configuration path there, then starts
 * both units and forwards their notifications through one event. Dispose closes the connections,
 * disconnects and disposes the servers, unregisters the channels and deletes the temporary folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using Microsoft.Win32;
using PoINT.ClusterSvc.Core;
using PoINT.CommSvc;
using PoINT.Net;
using Xunit;

namespace PoINT.ClusterSvc.Tests
{
    /// <summary>
    /// xUnit builds one MemberUnits for all classes in the collection, passes it to their
    /// constructors and disposes it after the last test; classes of one collection do not run in
    /// parallel.
    /// </summary>
    [CollectionDefinition("Member units")]
    public class MemberUnitsCollection : ICollectionFixture<MemberUnits>
    {
    }

    /// <summary>
    /// Two Communication Servers (unitA, unitB) with the engine stand-in, each published on a free
    /// loopback port, and the cluster's connections to them. The engine is one robot for the whole
    /// process, so both units record on it. The registry and the cluster's configuration are the
    /// tests' own.
    /// </summary>
    public sealed class MemberUnits : IDisposable
    {
        private readonly List<IChannel> m_channels = new List<IChannel>();
        private readonly List<CommunicationServer> m_servers = new List<CommunicationServer>();

        public MemberUnits()
        {
            // One folder for each test process id.
            TempPath = Path.Combine(Path.GetTempPath(), "ClusterSvc.Tests." + Process.GetCurrentProcess().Id);
            // Set before the registry is first used below, so Mono keeps its registry under the
            // temporary folder.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(TempPath, "registry"));
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\PoINT\PoINT Publisher\Control Server"))
            {
                key.SetValue("ConfigFilePath", Path.Combine(TempPath, "config"));
            }

            Connections = new CommSvcConnection[] { StartUnit("unitA"), StartUnit("unitB") };
            foreach (CommSvcConnection connection in Connections)
            {
                connection.NotificationReceived += delegate(object sender, ServerNotificationEventArgs args)
                {
                    // The event is copied to a local first, so it cannot become null between the
                    // check and the call.
                    ServerNotificationEventHandler handler = NotificationReceived;
                    if (handler != null)
                    {
                        handler(sender, args);
                    }
                };
            }
        }

        public string TempPath { get; private set; }

        internal CommSvcConnection[] Connections { get; private set; }

        /// <summary>
        /// The units' notifications, as the cluster core passes them on.
        /// </summary>
        public event ServerNotificationEventHandler NotificationReceived;

        public void Dispose()
        {
            foreach (CommSvcConnection connection in Connections)
            {
                connection.Dispose();
            }
            // Each server is disconnected from Remoting before it is disposed.
            foreach (CommunicationServer server in m_servers)
            {
                RemotingServices.Disconnect(server);
                server.Dispose();
            }
            foreach (IChannel channel in m_channels)
            {
                // Unregistering closes the channels, so their names and ports are free again.
                ChannelServices.UnregisterChannel(channel);
            }
            Directory.Delete(TempPath, true);
        }

        private CommSvcConnection StartUnit(string name)
        {
            int port = GetFreePort();
            IDictionary properties = new Hashtable();
            // Each channel is named after its unit, because Remoting refuses to register a second
            // channel with the same name.
            properties["name"] = name;
            properties["port"] = port;
            properties["bindTo"] = "127.0.0.1";
            BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
            // Full lets the server deserialize any type in incoming calls, not only the set the
            // low filter level allows.
            serverProvider.TypeFilterLevel = TypeFilterLevel.Full;
            // The Communication Server's sink puts the caller's address into the call context.
            serverProvider.Next = (IServerChannelSinkProvider)Activator.CreateInstance(typeof(MainClass).Assembly.GetType("PoINT.CommSvc.ClientIPInjectorSinkProvider"), true);
            TcpChannel channel = new TcpChannel(properties, new BinaryClientFormatterSinkProvider(), serverProvider);
            ChannelServices.RegisterChannel(channel, false);
            m_channels.Add(channel);

            CommunicationServer server = new CommunicationServer(name, port, delegate(object sender, LogicLogEventArgs args) { });
            server.StartServer();
            m_servers.Add(server);
            // Published under the unit's name plus ".rem" on this port, the address the proxy
            // below connects to.
            RemotingServices.Marshal(server, name + ".rem");

            ICommunicationServer proxy = (ICommunicationServer)Activator.GetObject(typeof(ICommunicationServer), "tcp://127.0.0.1:" + port + "/" + name + ".rem");
            // The connection is requested through the remote proxy, as a client would, with the
            // local address and this process's id.
            IConnection connection = proxy.GetConnection("127.0.0.1", Process.GetCurrentProcess().Id);
            return new CommSvcConnection(new CommSvcClient("127.0.0.1", port), connection);
        }

        private static int GetFreePort()
        {
            // Port 0 lets the system choose a free port, which is read back and then released for
            // the channel.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }

    /// <summary>
    /// The cluster core as the cluster unit sees it: the units of the member connections it has
    /// and the cluster's parameters.
    /// </summary>
    internal sealed class MemberCore : IClusterCore
    {
        public readonly List<CommSvcConnection> Members = new List<CommSvcConnection>();
        public readonly ClusterParameters Parameters = new ClusterParameters();

        IProductionUnit[] IClusterCore.GetProductionUnitList()
        {
            // Built on each call from the current Members, so removing a member takes effect on
            // the next call.
            List<IProductionUnit> units = new List<IProductionUnit>();
            foreach (CommSvcConnection member in Members)
            {
                units.AddRange(member.ProductionUnits);
            }
            return units.ToArray();
        }

        ClusterParameters IClusterCore.GetClusterParameters()
        {
            // The same object is returned every time, so changes a test makes to Parameters are
            // what the cluster unit reads.
            return Parameters;
        }
    }
}
