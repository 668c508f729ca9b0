/*
 * Checks that the client follows a cluster redirect. A member TestServer on one loopback address
 * refuses the connection, and a second TestServer in its own AppDomain on another address accepts
 * it. The client's log must record the redirect with both addresses. TestServer implements only
 * the ICommunicationServer calls that the client's connection path uses; the rest throw
 * NotSupportedException. Dispose undoes the setup: it unloads the cluster domain, disconnects the
 * registration object, stops the member's channel and deletes the temporary directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using PoINT.Net;
using PoINT.Net.Enums;
using Xunit;

namespace PoINT.DORRODOR.Net.Tests
{
  // A Communication Server that belongs to a cluster refuses the connection and names the cluster
  // server (021 throws ClusterServerAvailable with the cluster's computer name); the client then
  // connects to that computer on the same port. Member and cluster listen on two loopback addresses.
  public class ClusterRedirectTests : IDisposable
  {
    private const string MemberAddress = "127.0.0.1";
    private const string ClusterAddress = "127.0.0.2";

    /// <summary>
    /// Each test instance gets a unique temporary directory for the server list file.
    /// </summary>
    private readonly string dir = Path.Combine(Path.GetTempPath(), "dorrodor-" + Guid.NewGuid().ToString("N"));
    private readonly int port = Loopback.FreePort();
    private readonly List<ClientLogEventArgs> log = new List<ClientLogEventArgs>();
    private readonly TestServer member = new TestServer();
    private MarshalByRefObject registration;
    /// <summary>
    /// The cluster server needs its own AppDomain because both servers are published under the same
    /// URI, Server.rem, which one domain can hold only once.
    /// </summary>
    private AppDomain clusterDomain;

    public void Dispose()
    {
      if (clusterDomain != null)
        AppDomain.Unload(clusterDomain);
      if (registration != null)
        RemotingServices.Disconnect(registration);
      member.Stop();
      Directory.Delete(dir, true);
    }

    [Fact]
    public void AClusterMemberSendsTheClientOnToTheClusterServer()
    {
      Directory.CreateDirectory(dir);
      // Only the member is listed, so the client can reach the cluster server solely through the
      // redirect.
      registration = Loopback.ServeRegistration(dir, "<ServerInstance Name=\"" + MemberAddress + "\" PortNumber=\"" + port + "\" />");
      // Passing a cluster address makes this server refuse and name that address.
      member.Listen(MemberAddress, port, ClusterAddress);

      clusterDomain = AppDomain.CreateDomain("cluster", null, AppDomain.CurrentDomain.SetupInformation);
      // TestServer is a MarshalByRefObject, so this returns a proxy, and Connections is read
      // across the domain boundary.
      TestServer cluster = (TestServer)clusterDomain.CreateInstanceAndUnwrap(typeof(TestServer).Assembly.FullName, typeof(TestServer).FullName);
      cluster.Listen(ClusterAddress, port, null);

      using (ICommunicationClient client = CommunicationFactory.CreateNewInstance(delegate(object sender, ClientLogEventArgs args) { lock (log) log.Add(args); }, false))
      {
        client.SelectRegistrationServer(MemberAddress, port);

        // The member throws before counting, so it stays at 0 while the cluster counts the one
        // connection it handed out.
        Assert.Equal(0, member.Connections);
        Assert.Equal(1, cluster.Connections);
        ClientLogEventArgs redirect = log.Find(e => e.LogId == LogMessageId.ErrorCreateConnectionRedirect);
        // The redirect entry carries the refusing address first and the target address second.
        Assert.Equal(new object[] { MemberAddress, ClusterAddress }, redirect.Arguments);
      }
    }
  }

  // A Communication Server as the client sees it: a cluster member names its cluster server and
  // refuses; any other hands out connections that carry no units and no notifications.
  public sealed class TestServer : MarshalByRefObject, ICommunicationServer
  {
    private string clusterServer;
    private int connections;
    private TcpChannel channel;

    /// <summary>
    /// clusterServer is set before the object is published, so the first remote call already sees
    /// it.
    /// </summary>
    public void Listen(string address, int port, string clusterServer)
    {
      this.clusterServer = clusterServer;
      channel = Loopback.Listen(address, port);
      RemotingServices.Marshal(this, "Server.rem");
    }

    public void Stop()
    {
      // Stop does nothing if Listen never registered a channel.
      if (channel != null)
      {
        RemotingServices.Disconnect(this);
        ChannelServices.UnregisterChannel(channel);
      }
    }

    public int Connections
    {
      get { return connections; }
    }

    public IConnection GetConnection(int processId)
    {
      if (clusterServer != null)
        throw new PoINT.Net.PublisherException(ErrorCodes.ClusterServerAvailable, clusterServer);
      // Remoting calls run on pool threads, so the count is raised atomically.
      Interlocked.Increment(ref connections);
      return new IdleConnection();
    }

    public IConnection GetConnection(string clientAddress, int processId) { throw new NotSupportedException(); }
    public IConnection GetConnection(int clientProcessID, bool isClusterServerConnecting) { throw new NotSupportedException(); }
    public PoINT.Net.ServerInfo ServerInfo { get { throw new NotSupportedException(); } }
    public string TempFilePathOnServer { get { throw new NotSupportedException(); } }
    public string ServerPath { get { throw new NotSupportedException(); } }
    public void SetClusterServer(string computerName, bool isClusterServer) { throw new NotSupportedException(); }

    private sealed class IdleConnection : MarshalByRefObject, IConnection
    {
      public PoINT.Net.IProductionUnit[] ProductionUnits
      {
        get { return new PoINT.Net.IProductionUnit[0]; }
      }

      public ServerNotificationEventArgs GetNotification()
      {
        // The sleep keeps a client that polls in a loop from spinning; returning null means no
        // notification.
        Thread.Sleep(100);
        return null;
      }

      public bool IsAlive()
      {
        return true;
      }

      public void Dispose()
      {
      }

      public PoINT.Net.Job GetJobByJobId(PoINT.Net.Job.JobId jobId) { throw new NotSupportedException(); }
      public PoINT.Net.Job.JobId AddJob(PoINT.Net.Job job) { throw new NotSupportedException(); }
      public PoINT.Net.Job.JobId AddJob(PoINT.Net.Job job, bool startImmediately) { throw new NotSupportedException(); }
    }
  }
}
