/*
 * Checks which servers the registration service hands to clients, to the cluster service and to
 * the administration tool, based on the server file each test writes. The constructor redirects
 * the file into a per-test directory and uses reflection to clear the cached list, so each query
 * reads the file afresh. It also works out where the cluster executable would be installed
 * relative to the service assembly. One test creates the executable there so the service sees a
 * local cluster, and Dispose removes it again.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using PoINT.RegSvc;
using Xunit;

namespace PoINT.RegSvc.Tests
{
  // The queries are internal to RegSvc.exe and are reached as the remoting configuration reaches them:
  // by type name, through their public interfaces. Each test points the server list at its own file.
  public class ServerListQueryTests : IDisposable
  {
    private static readonly Assembly RegSvc = Assembly.Load("RegSvc");
    private readonly string dir = Path.Combine(Path.GetTempPath(), "regsvc-" + Guid.NewGuid().ToString("N"));
    private readonly string clusterExe;

    public ServerListQueryTests()
    {
      Directory.CreateDirectory(dir);
      SetStatic("PoINT.RegSvc.Configuration", "_configFilePath", Path.Combine(dir, "ServerInstanceFile.xml"));
      SetStatic("PoINT.RegSvc.CommSvcServerList", "_commSvcServerList", null);
      string programFiles = Path.GetDirectoryName(Path.GetDirectoryName(RegSvc.Location));
      // Goes two levels up from the assembly file, which is the parent of its directory, and then
      // down to ClusSvr\ClusterService.exe.
      clusterExe = Path.Combine(Path.Combine(programFiles, "ClusSvr"), "ClusterService.exe");
    }

    public void Dispose()
    {
      Directory.Delete(dir, true);
      if (File.Exists(clusterExe))
        File.Delete(clusterExe);
    }

    private static void SetStatic(string type, string field, object value)
    {
      RegSvc.GetType(type, true).GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
    }

    private static T Query<T>(string type)
    {
      // Passing true lets Activator use a non-public constructor as well.
      return (T)Activator.CreateInstance(RegSvc.GetType(type, true), true);
    }

    private void WriteServerFile(string instances)
    {
      File.WriteAllText(Path.Combine(dir, "ServerInstanceFile.xml"),
        "<?xml version=\"1.0\"?><ServerList xmlns=\"http://tempuri.org/CommSvcAssociationSchema.xsd\">" + instances + "</ServerList>");
    }

    private static string[] Names(IServerTicket[] tickets)
    {
      return tickets.Select(t => t.ServerName + ":" + t.PortNumber + ":" + t.ClusterStatus).ToArray();
    }

    private static IServerTicket[] ClientList()
    {
      return Query<IClientQuery>("PoINT.RegSvc.ClientListQuery").GetServerList();
    }

    private static IServerTicket[] ClusterList()
    {
      return Query<IClusterSvcQuery>("PoINT.RegSvc.ClusterSvcListQuery").GetServerList();
    }

    [Fact]
    public void ClientsGetTheNonMembersAndTheClusterGetsTheMembers()
    {
      WriteServerFile("<ServerInstance Name=\"srvA\" /><ServerInstance Name=\"srvB\" PortNumber=\"8189\" IsClusterMember=\"true\" />"
        + "<ServerInstance Name=\"srvC\" PortNumber=\"8289\" />");

      // srvA has no PortNumber and is listed with 8089. srvB, a cluster member, goes only to the
      // cluster list.
      Assert.Equal(new[] { "srvA:8089:NotSet", "srvC:8289:NotSet" }, Names(ClientList()));
      Assert.Equal(new[] { "srvB:8189:Client" }, Names(ClusterList()));
    }

    [Fact]
    public void AMissingServerFileIsCreatedAndClientsGetTheDefaultTicket()
    {
      // Without a server file, clients get only the local host on port 8089, and the service
      // writes a new server file.
      Assert.Equal(new[] { Dns.GetHostName() + ":8089:NotSet" }, Names(ClientList()));
      Assert.Empty(ClusterList());
      Assert.Contains("<ServerList", File.ReadAllText(Path.Combine(dir, "ServerInstanceFile.xml")));
    }

    [Fact]
    public void AnInstalledLocalClusterIsOfferedToClientsButNotToTheCluster()
    {
      WriteServerFile("<ServerInstance Name=\"srvB\" IsClusterMember=\"true\" />");
      Directory.CreateDirectory(Path.GetDirectoryName(clusterExe));
      File.WriteAllText(clusterExe, "");

      // With the executable present, clients get only the local host marked Server; srvB, a
      // member, is still withheld from them.
      Assert.Equal(new[] { Dns.GetHostName() + ":8089:Server" }, Names(ClientList()));
      // srvB has no PortNumber, so it also gets 8089.
      Assert.Equal(new[] { "srvB:8089:Client" }, Names(ClusterList()));
    }

    [Fact]
    public void TheAdministrationToolStoresTheListWithoutTheLocalCluster()
    {
      IRegSvcGUIQuery gui = Query<IRegSvcGUIQuery>("PoINT.RegSvc.RegSvcClientQuery");

      gui.SetServerList(new IServerTicket[] {
        new ServerTicket("srvA", 8089, ClusterStatus.NotSet),
        new ServerTicket("srvB", 8189, ClusterStatus.Client),
        new ServerTicket("local", 8089, ClusterStatus.Server) });

      // The entry with Server status is dropped when the list is stored. srvB is kept, but as a
      // Client the clients do not see it.
      Assert.Equal(new[] { "srvA:8089:NotSet", "srvB:8189:Client" }, Names(gui.GetServerList()));
      Assert.Equal(new[] { "srvA:8089:NotSet" }, Names(ClientList()));
      Assert.DoesNotContain("local", File.ReadAllText(Path.Combine(dir, "ServerInstanceFile.xml")));
    }
  }
}
