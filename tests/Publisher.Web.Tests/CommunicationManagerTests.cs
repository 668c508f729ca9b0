using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Web;
using PoINT.AVSDK;
using PoINT.AVSDK.Base;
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

    // The upload page's commit: the image job names its uploaded file and goes to the first
    // production unit; the committed upload outlives the session.
    [Fact]
    public void CommittedImageJobGoesToTheServerAndKeepsItsUpload()
    {
      string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Publisher.Web.Tests.Commit." + Guid.NewGuid().ToString("N"))).FullName;
      FileManager fileManager = new FileManager();
      fileManager.CreateSession("session-c");
      long uploadId = 0;
      foreach (HttpPostedFile block in Blocks.Of("disc.iso", new byte[3000], DateTime.UtcNow, 1024))
      {
        fileManager.WriteFile("session-c", block, folder, ref uploadId);
      }
      ProductionJob job = new ProductionJob();
      job.Type = ProductionJobType.Image;
      job.NumberOfCopies = 2;
      job.MediaType = MediaItem.MediaItemList[1];
      job.ImagePath = fileManager.GetFileName("session-c", uploadId);
      manager.Connect("session-c", "127.0.0.1");

      manager.AddJob(job, "session-c");
      fileManager.SetFileToCommitted("session-c", uploadId);
      fileManager.DeleteSession("session-c");

      // The server lists the job once the engine's notification of it has come in.
      Job added = null;
      for (DateTime end = DateTime.Now.AddSeconds(20); added == null && DateTime.Now < end; Thread.Sleep(100))
      {
        added = manager.GetConnectionForSession("session-c").ProductionUnits[0].Jobs.SingleOrDefault(j => j.ImageFile == job.ImagePath);
      }
      Assert.NotNull(added);
      Assert.Equal(2, added.NumCopies);
      Assert.True(File.Exists(job.ImagePath));
      manager.Disconnect("session-c");
      Directory.Delete(folder, true);
    }

    // A data job's folder, uploaded file by file, is built into an image through the AVSDK, whose
    // licence refuses.
    [Fact]
    public void ImageOfAnUploadedFolderIsRefusedForWantOfTheAvsdkLicence()
    {
      string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Publisher.Web.Tests.Folder." + Guid.NewGuid().ToString("N"))).FullName;
      FileManager fileManager = new FileManager();
      fileManager.CreateSession("session-f");
      string[] names = { "a.txt", "sub/b.txt" };
      long uploadId = 0;
      for (int file = 0; file < names.Length; file++)
      {
        foreach (HttpPostedFile block in Blocks.Of(names[file], new byte[100], DateTime.UtcNow, 1024, file, names.Length))
        {
          fileManager.WriteFile("session-f", block, folder, ref uploadId);
        }
      }
      ProductionJob job = new ProductionJob();
      job.Type = ProductionJobType.Data;
      Assert.True(fileManager.IsFileSuccessfullyUploaded("session-f", uploadId));

      AvException refusal = Assert.Throws<AvException>(() => fileManager.CreateImageFromUpload("session-f", uploadId, job));

      Assert.Equal(avErr.AVE_ILL_LICENSE_KEY, refusal.ErrorCode);
      fileManager.DeleteSession("session-f");
      Directory.Delete(folder, true);
    }

    private static void SignIn(string userName)
    {
      HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
      HttpContext.Current.User = new GenericPrincipal(new GenericIdentity(userName), null);
    }
  }
}
