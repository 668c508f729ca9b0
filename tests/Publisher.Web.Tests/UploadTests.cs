using System;
using System.IO;
using System.Linq;
using System.Web;
using Xunit;

namespace Publisher.Web.Tests
{
  public sealed class UploadTests : IDisposable
  {
    private readonly string folder = Path.Combine(Path.GetTempPath(), "Publisher.Web.Tests.Upload." + Guid.NewGuid().ToString("N"));
    private readonly FileManager fileManager = new FileManager();

    public UploadTests()
    {
      Directory.CreateDirectory(folder);
      fileManager.CreateSession("session");
    }

    public void Dispose()
    {
      fileManager.CleanUp();
      Directory.Delete(folder, true);
    }

    // The image page queues its job in the session's job manager; the upload page finds it by id
    // and its file, sent in three blocks behind the header, arrives whole with its time.
    [Fact]
    public void ImageJobsFileSentInBlocksArrivesWhole()
    {
      ProductionJob job = new ProductionJob();
      job.UseEmbeddedData = true;
      int jobId = SessionJobManager.GetInstance().AddJob(job);
      byte[] data = Enumerable.Range(0, 2500).Select(i => (byte)i).ToArray();
      DateTime modified = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
      long uploadId = 0;

      foreach (HttpPostedFile block in Blocks.Of("disc.iso", data, modified, 1024))
      {
        Assert.Equal(WriteStatus.Success, fileManager.WriteFile("session", block, folder, ref uploadId));
      }

      Assert.Same(job, SessionJobManager.GetInstance().GetJob(jobId));
      Assert.True(SessionJobManager.GetInstance().IsJobUsingEmbeddedData(jobId));
      Assert.True(fileManager.IsFileSuccessfullyUploaded("session", uploadId));
      string path = fileManager.GetFileName("session", uploadId);
      Assert.Equal(data, File.ReadAllBytes(path));
      Assert.Equal(modified, File.GetLastWriteTimeUtc(path));
    }

    // A later block of an upload the server does not know: its file is missing there, and the
    // status sent back to the client maps to the page's "target file missing".
    [Fact]
    public void BlockOfAnUnknownUploadFindsNoTargetFile()
    {
      long uploadId = 42;
      HttpPostedFile second = Blocks.Of("disc.iso", new byte[2000], DateTime.UtcNow, 1024).ElementAt(1);

      WriteStatus status = fileManager.WriteFile("session", second, folder, ref uploadId);

      Assert.Equal(WriteStatus.ErrorTargetFileMissing, status);
      Assert.Equal(status, ClientDataModule.MapStatusCodeToWriteStatus(ClientDataModule.MapWriteStatusToStatusCode(status)));
    }

    // The first block of an upload for a session the file manager does not hold: the upload is
    // refused and leaves no file behind.
    [Fact]
    public void FirstBlockOfAnUnknownSessionIsRefusedWithoutAFile()
    {
      long uploadId = 0;
      HttpPostedFile first = Blocks.Of("disc.iso", new byte[2000], DateTime.UtcNow, 1024).First();

      Assert.Equal(WriteStatus.ErrorTargetFileMissing, fileManager.WriteFile("other", first, folder, ref uploadId));
      Assert.Empty(Directory.GetFiles(folder, "*", SearchOption.AllDirectories));
    }

    // A block sent twice is a bad block: the upload fails and its file on the server is deleted.
    [Fact]
    public void BlockSentTwiceFailsTheUploadAndDeletesItsFile()
    {
      HttpPostedFile[] blocks = Blocks.Of("disc.iso", new byte[3000], DateTime.UtcNow, 1024).ToArray();
      long uploadId = 0;
      fileManager.WriteFile("session", blocks[0], folder, ref uploadId);
      fileManager.WriteFile("session", blocks[1], folder, ref uploadId);

      WriteStatus status = fileManager.WriteFile("session", Blocks.Of("disc.iso", new byte[3000], DateTime.UtcNow, 1024).ElementAt(1), folder, ref uploadId);

      Assert.Equal(WriteStatus.ErrorBadBlock, status);
      Assert.False(fileManager.IsFileSuccessfullyUploaded("session", uploadId));
      Assert.Empty(Directory.GetFiles(folder));
    }
  }
}
