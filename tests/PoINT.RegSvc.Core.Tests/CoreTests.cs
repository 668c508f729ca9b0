/*
 * Runs the registration service and the core client in one process over remoting on loopback, and
 * checks how the core forwards a server list and translates failures into its ErrorCode values.
 * The service's remoting setup happens once, when the static port field is first initialized. The
 * constructor then uses reflection to reset the static state both assemblies keep, so each test
 * gets a fresh server file, an empty cached list and the current ports. The cluster side is either
 * a port nothing listens on or a refusing admin object that one test registers.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using Xunit;

namespace PoINT.RegSvc.Core.Tests
{
  // RegSvc runs in this process from its own remoting configuration, on a free loopback port; the
  // core is pointed at it and at a cluster port of its own. The cluster service is not built yet, so
  // its side is a refusing admin object or nothing at all.
  public class CoreTests : IDisposable
  {
    /// <summary>
    /// This field must stay above RegSvcPort, because static initializers run in textual order and
    /// StartRegSvc reads this assembly's location.
    /// </summary>
    private static readonly Assembly RegSvc = Assembly.Load("RegSvc");
    private static readonly int RegSvcPort = StartRegSvc();
    private readonly string dir = Path.Combine(Path.GetTempPath(), "regsvccore-" + Guid.NewGuid().ToString("N"));

    public CoreTests()
    {
      Directory.CreateDirectory(dir);
      SetStatic(RegSvc, "PoINT.RegSvc.Configuration", "_configFilePath", Path.Combine(dir, "ServerInstanceFile.xml"));
      SetStatic(RegSvc, "PoINT.RegSvc.CommSvcServerList", "_commSvcServerList", null);
      SetStatic(typeof(Core).Assembly, "PoINT.RegSvc.Core.RegSvcClient", "_portNumber", RegSvcPort);
      // A fresh free port with no listener, so cluster calls fail unless a test registers a
      // service on it.
      SetStatic(typeof(Core).Assembly, "PoINT.RegSvc.Core.ClusterSvcClient", "_portNumber", FreePort());
    }

    public void Dispose()
    {
      Directory.Delete(dir, true);
    }

    private static void SetStatic(Assembly assembly, string type, string field, object value)
    {
      // If the field name is misspelled, GetField returns null and the test fails with a
      // NullReferenceException instead of an assertion.
      assembly.GetType(type, true).GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
    }

    private static int FreePort()
    {
      TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
      listener.Start();
      int port = ((IPEndPoint)listener.LocalEndpoint).Port;
      listener.Stop();
      return port;
    }

    // RegSvc.exe.config with the free port, under a channel name of its own beside the core's "tcp".
    private static int StartRegSvc()
    {
      int port = FreePort();
      string config = Path.Combine(Path.GetTempPath(), "regsvccore-" + port + ".config");
      File.WriteAllText(config, File.ReadAllText(RegSvc.Location + ".config")
        .Replace("port=\"8090\"", "name=\"regsvc\" port=\"" + port + "\""));
      // The configuration is read during this call, so the temporary file can be deleted right
      // after.
      RemotingConfiguration.Configure(config, false);
      File.Delete(config);
      return port;
    }

    private static ErrorCode ErrorOf(Action call)
    {
      // Assert.Throws requires exactly CoreException, not a derived type, and fails if the call
      // returns normally.
      return Assert.Throws<CoreException>(call).ErrorCode;
    }

    [Fact]
    public void AServerListSetThroughTheCoreIsReadBack()
    {
      using (Core core = new Core())
      {
        core.SetServerInfoList(new[] {
          new ServerInfo("srvA", 8089, ServerType.NotSet),
          new ServerInfo("srvB", 8189, ServerType.ClusterClient) });

        Assert.Equal(new[] { "srvA:8089:NotSet", "srvB:8189:ClusterClient" },
          core.GetServerInfoList().Select(s => s.ServerName + ":" + s.PortNumber + ":" + s.ServerType).ToArray());
      }
    }

    [Fact]
    public void AServerListTheServiceCannotWriteArrivesAsInternalError()
    {
      File.WriteAllText(Path.Combine(dir, "file"), "");
      // The path now runs through a plain file, so the service cannot create the server file and
      // the core reports InternalError.
      SetStatic(RegSvc, "PoINT.RegSvc.Configuration", "_configFilePath", Path.Combine(dir, "file", "ServerInstanceFile.xml"));

      using (Core core = new Core())
      {
        Assert.Equal(ErrorCode.InternalError,
          ErrorOf(() => core.SetServerInfoList(new[] { new ServerInfo("srvA", 8089, ServerType.NotSet) })));
      }
    }

    [Fact]
    public void AnAbsentClusterServiceIsReportedAsNotRunning()
    {
      using (Core core = new Core())
      {
        // Nothing listens on the cluster port set in the constructor, and the core reports this as
        // ServiceNotRunning.
        Assert.Equal(ErrorCode.ServiceNotRunning, ErrorOf(() => core.GetUserInfoList()));
      }
    }

    [Fact]
    public void AClusterCallRefusedByTheServiceArrivesAsPermissionDenied()
    {
      int port = FreePort();
      // A channel name of its own lets this channel exist beside the service's channel and the
      // core's channel.
      TcpChannel channel = new TcpChannel(new System.Collections.Hashtable { { "name", "cluster" }, { "port", port } }, null, null);
      ChannelServices.RegisterChannel(channel, false);
      RemotingConfiguration.RegisterWellKnownServiceType(typeof(RefusingClusterAdmin), "ClusterSvcAdmin.rem", WellKnownObjectMode.Singleton);
      SetStatic(typeof(Core).Assembly, "PoINT.RegSvc.Core.ClusterSvcClient", "_portNumber", port);
      try
      {
        using (Core core = new Core())
        {
          Assert.Equal(ErrorCode.PermissionDenied, ErrorOf(() => core.GetParameters()));
        }
      }
      finally
      {
        // Only the channel is unregistered; later tests go back to the port set in the
        // constructor.
        ChannelServices.UnregisterChannel(channel);
      }
    }

    // The cluster service's answer to a caller without the right.
    private class RefusingClusterAdmin : MarshalByRefObject, ClusterSvc.IClusterSvcAdmin
    {
      public ClusterSvc.UserInfo[] GetUserInfoList() { throw Refusal(); }
      public void SetUserInfoList(ClusterSvc.UserInfo[] userInfoList) { throw Refusal(); }
      public ClusterSvc.ClusterParameters GetParameters() { throw Refusal(); }
      public void SetParameters(ClusterSvc.ClusterParameters parameters) { throw Refusal(); }

      private static Exception Refusal() { return new ClusterSvc.ClusterAdminException(ClusterSvc.ErrorCode.NoPermission); }
    }
  }
}
