using System;
using System.IO;
using System.Runtime.Remoting;
using System.Threading;
using Xunit;

namespace PoINT.DORRODOR.Net.Tests
{
  // The Communication Server (022) runs here on a free loopback port, the registration service is
  // reached through its channel and names it; the job goes through the client library only.
  public class JobTests : IDisposable
  {
    private readonly string dir = Path.Combine(Path.GetTempPath(), "dorrodor-" + Guid.NewGuid().ToString("N"));
    private readonly int port = Loopback.FreePort();
    private readonly AutoResetEvent changed = new AutoResetEvent(false);
    private IDisposable connectionServer;
    private MarshalByRefObject registration;
    private Job lastChange;

    public void Dispose()
    {
      if (connectionServer != null)
        connectionServer.Dispose();
      if (registration != null)
        RemotingServices.Disconnect(registration);
      Directory.Delete(dir, true);
      Directory.Delete(Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH"), true);
    }

    [Fact]
    public void AJobAddedThroughTheLibraryIsTakenToDone()
    {
      Directory.CreateDirectory(dir);
      connectionServer = Loopback.ServeCommunication(port);
      registration = Loopback.ServeRegistration(dir, "<ServerInstance Name=\"127.0.0.1\" PortNumber=\"" + port + "\" />");

      using (ICommunicationClient client = CommunicationFactory.CreateNewInstance(delegate { }, false))
      {
        client.NotificationReceived += delegate(object sender, RemoteEventArgs args)
        {
          if (args.MessageType == MessageType.JobChanged)
          {
            lastChange = (Job)args.Element;
            changed.Set();
          }
        };
        client.SelectRegistrationServer("127.0.0.1", port);
        IProductionUnit unit = Assert.Single(client.ProductionUnits);

        Job job = new Job();
        job.Type = JobType.Publisher;
        job.NumberOfCopies = 2;
        job.MediaType = new MediaType(MediaTypes.CD_R, 359847);
        unit.AddJob(job);

        while (changed.WaitOne(30000) && lastChange.Status != JobStatus.Finished)
        {
        }
        Assert.True(lastChange.IsSame(job));
        Assert.Equal(JobStatus.Finished, lastChange.Status);
        Assert.Equal(2, lastChange.NumberOfCompletedMedia);
      }
    }

    // The server listed twice, under two names, gives the client two connections that share the one
    // server-side connection of its process: disposing the first queues ConnectionClosed, which the
    // second one's poll thread delivers while the client is disposing it.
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
