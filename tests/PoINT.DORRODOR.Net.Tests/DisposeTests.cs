using System;
using System.IO;
using System.Runtime.Remoting;
using System.Threading;
using Xunit;

namespace PoINT.DORRODOR.Net.Tests
{
  // The Communication Server (022) listed twice, under two names, gives the client two connections that
  // share the one server-side connection of its process: disposing the first queues ConnectionClosed,
  // which the second one's poll thread delivers while the client is disposing it.
  public class DisposeTests : IDisposable
  {
    private readonly string dir = Path.Combine(Path.GetTempPath(), "dorrodor-" + Guid.NewGuid().ToString("N"));
    private readonly int port = Loopback.FreePort();
    private IDisposable connectionServer;
    private MarshalByRefObject registration;

    public void Dispose()
    {
      if (connectionServer != null)
        connectionServer.Dispose();
      if (registration != null)
        RemotingServices.Disconnect(registration);
      Directory.Delete(dir, true);
    }

    [Fact]
    public void AClientWithTwoConnectionsToOneServerDisposes()
    {
      Directory.CreateDirectory(dir);
      connectionServer = Loopback.ServeCommunication(port);
      registration = Loopback.ServeRegistration(dir, "<ServerInstance Name=\"127.0.0.1\" PortNumber=\"" + port + "\" />"
        + "<ServerInstance Name=\"localhost\" PortNumber=\"" + port + "\" />");

      ICommunicationClient client = CommunicationFactory.CreateNewInstance(delegate { }, false);
      client.SelectRegistrationServer("127.0.0.1", port);
      Assert.Equal(2, client.ProductionUnits.Length);

      // Each connection's poll thread ends within one GetNotification call (about 6 s).
      Thread disposing = new Thread(client.Dispose);
      disposing.IsBackground = true;
      disposing.Start();
      Assert.True(disposing.Join(TimeSpan.FromSeconds(60)), "Dispose did not return");
    }
  }
}
