using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;
using System.Web;
using PoINT.Net;
using PoINT.Net.Enums;
using PoINT.Net.Flags;
using Publisher.Web.DataSource;
using Xunit;

namespace Publisher.Web.Tests
{
  public class CommunicationManagerTests : IClassFixture<CommunicationServerFixture>
  {
    private readonly CommunicationManager manager = CommunicationManager.GetInstance();

    // Two sessions of one site share the server's connection for the site's process: the first
    // to log out must leave it open for the other.
    [Fact]
    public void ASessionThatDisconnectsLeavesTheOtherConnected()
    {
      manager.Connect("session-a", "127.0.0.1");
      manager.Connect("session-b", "127.0.0.1");
      Assert.Single(manager.GetConnectionForSession("session-a").ProductionUnits);

      manager.Disconnect("session-a");

      Assert.False(manager.IsConnected("session-a"));
      Assert.True(manager.GetConnectionForSession("session-b").IsAlive());
      manager.Disconnect("session-b");
    }

    // The job list's "own jobs": the server keeps the job's user without domain; the signed-in
    // name is compared without its domain and regardless of case.
    [Fact]
    public void OwnJobsAreThoseOfTheSignedInUserWithoutDomain()
    {
      manager.Connect("session-d", "127.0.0.1");
      IConnection connection = manager.GetConnectionForSession("session-d");
      Job job = new Job();
      job.Type = JobType.Publisher;
      job.NumCopies = 1;
      job.MediaType = new MediaType(MediaTypes.CD_R, 700);
      connection.AddJob(job);
      DataSource.DataSource dataSource = new DataSource.DataSource();
      dataSource.ProductionUnit = connection.ProductionUnits[0];

      SignIn("DOMAIN\\" + WindowsIdentity.GetCurrent().Name.ToUpperInvariant());
      List<ListJob> own = dataSource.GetJobs(true);
      SignIn("someone-else");

      Assert.NotEmpty(own);
      Assert.Empty(dataSource.GetJobs(true));
      Assert.Equal(own.Count, dataSource.GetJobs(false).Count);
      manager.Disconnect("session-d");
    }

    private static void SignIn(string userName)
    {
      HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
      HttpContext.Current.User = new GenericPrincipal(new GenericIdentity(userName), null);
    }
  }
}
