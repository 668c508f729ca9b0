/*
 * Drives the Publisher's job handling end to end against an in-process Communication Server. The
 * Services fixture writes a free loopback port into the CommSvr registry key and starts the
 * connection server and registration service. It then polls until the Publisher's own
 * CommunicationClient lists a production unit. JobTests shares that one fixture through
 * IClassFixture, so all its tests use the same Unit and temp folder. Internal Publisher types are
 * reached only by reflection through Core and Invoke. Each test records an image job and then
 * polls Unit.Jobs by image path until the wanted status appears or 30 seconds pass.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Threading;
using Microsoft.Win32;
using PoINT.DORRODOR.Net;
using PoINT.DORRODOR.Net.Tests;
using Xunit;

namespace Publisher.Tests
{
  // The Communication Server (022's ConnectionServer with the engine stand-in: 20 discs in the input bin)
  // and the registration service on one free loopback port, reached through the Publisher's own
  // CommunicationClient, as MainForm connects it.
  public class Services : IDisposable
  {
    /// <summary>
    /// Made unique with a GUID; it holds the test images, is passed to ServeRegistration and is
    /// deleted recursively on Dispose.
    /// </summary>
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "publisher-" + Guid.NewGuid().ToString("N"));
    private readonly IDisposable m_connectionServer;
    private readonly MarshalByRefObject m_registration;
    public readonly IProductionUnit Unit;

    public Services()
    {
      Directory.CreateDirectory(Dir);
      // Written to the registry before ConnectionServer is created, and the registration entry
      // below names the same port.
      int port = Loopback.FreePort();
      using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\PoINT\PoINT Publisher\CommSvr"))
      {
        key.SetValue("Port", port);
      }
      // ConnectionServer is non-public, so it is looked up by name in the CommSvc assembly and
      // built with its non-public constructor (the true argument).
      m_connectionServer = (IDisposable)Activator.CreateInstance(typeof(PoINT.CommSvc.MainClass).Assembly.GetType("PoINT.CommSvc.ConnectionServer"), true);
      m_registration = Loopback.ServeRegistration(Dir, "<ServerInstance Name=\"localhost\" PortNumber=\"" + port + "\" />");
      // The server may still be starting, so every round's exception is swallowed and retried
      // after 500 ms; the Assert fails the fixture after 30 seconds without a unit.
      DateTime end = DateTime.Now.AddSeconds(30);
      while (Unit == null)
      {
        Assert.True(DateTime.Now < end);
        try
        {
          Client.SelectRegistrationServer("localhost", port);
          Unit = Client.ProductionUnits.FirstOrDefault();
        }
        catch (Exception)
        {
        }
        Thread.Sleep(500);
      }
    }

    public static ICommunicationClient Client
    {
      // Resolved by reflection on each read through the static GetInstance of the core
      // CommunicationClient type.
      get { return (ICommunicationClient)Core("PoINT.DORRODOR.Net.CommunicationClient").GetMethod("GetInstance").Invoke(null, null); }
    }

    public static Type Core(string name)
    {
      // With true, GetType throws when the name is not found instead of returning null.
      return typeof(Publisher.Program).Assembly.GetType(name, true);
    }

    public static object Invoke(string type, string method, object target, params object[] args)
    {
      // Finds the method by name among static, instance, public and non-public members; two
      // overloads of one name would make GetMethod throw AmbiguousMatchException.
      MethodInfo info = Core(type).GetMethod(method, BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
      try
      {
        return info.Invoke(target, args);
      }
      catch (TargetInvocationException e)
      {
        // Rethrows the called method's own exception so tests can assert its type directly.
        throw e.InnerException;
      }
    }

    public void Dispose()
    {
      RemotingServices.Disconnect(m_registration);
      m_connectionServer.Dispose();
      Directory.Delete(Dir, true);
    }
  }

  /// <summary>
  /// All tests here share one Services instance, so each tells its job apart by a unique image
  /// path.
  /// </summary>
  public class JobTests : IClassFixture<Services>
  {
    private readonly Services m_services;

    public JobTests(Services services)
    {
      m_services = services;
    }

    private Job Record(int copies)
    {
      string image = Path.Combine(m_services.Dir, Guid.NewGuid().ToString("N") + ".iso");
      // 32 blocks of 2048 zero bytes, 65,536 bytes in all.
      File.WriteAllBytes(image, new byte[2048 * 32]);
      return Record(copies, image);
    }

    private Job Record(int copies, string image)
    {
      Job job = new Job();
      job.ImageFile = image;
      job.NumberOfCopies = copies;
      job.MediaType = new MediaType(MediaTypes.CD_R, 360000);
      Invoke("PoINT.Core.IImageRecordingJob", "Record", Activator.CreateInstance(Services.Core("PoINT.Core.ImageRecordingJob"), true), m_services.Unit, job);
      // The always-true condition returns as soon as the unit lists a job for this image, whatever
      // its status.
      return WaitFor(j => true, image);
    }

    private static object Invoke(string type, string method, object target, params object[] args)
    {
      return Services.Invoke(type, method, target, args);
    }

    /// <summary>
    /// Polls every 200 ms; on timeout the message shows "missing" or the job's last status.
    /// </summary>
    private Job WaitFor(Func<Job, bool> condition, string image)
    {
      DateTime end = DateTime.Now.AddSeconds(30);
      while (true)
      {
        Job job = m_services.Unit.Jobs.FirstOrDefault(j => j.ImageFile == image);
        if (job != null && condition(job))
          return job;
        Assert.True(DateTime.Now < end, "job " + (job == null ? "missing" : job.Status.ToString()));
        Thread.Sleep(200);
      }
    }

    [Fact]
    public void AnImageJobIsRecordedToDone()
    {
      Job job = Record(1);

      // Record may return the job at any status, so this waits again for Finished before reading
      // the completed count.
      job = WaitFor(j => j.Status == JobStatus.Finished, job.ImageFile);
      Assert.Equal(1, job.NumberOfCompletedMedia);
    }

    [Fact]
    public void TheJobListStopsStartsAndDeletesAJob()
    {
      object jobList = Activator.CreateInstance(Services.Core("PoINT.Core.JobListCore"), true);
      // More discs than the input bin holds: the job waits for the operator and stays running.
      Job job = Record(40);
      job = WaitFor(j => j.Status == JobStatus.RecordingInProgress, job.ImageFile);

      Invoke("PoINT.Core.IJobList", "ChangeJobAction", jobList, new[] { job }, JobAction.Stop);
      job = WaitFor(j => j.Status == JobStatus.Stopped, job.ImageFile);
      Invoke("PoINT.Core.IJobList", "ChangeJobAction", jobList, new[] { job }, JobAction.Start);
      job = WaitFor(j => j.Status != JobStatus.Stopped, job.ImageFile);
      Invoke("PoINT.Core.IJobList", "ChangeJobAction", jobList, new[] { job }, JobAction.Stop);
      job = WaitFor(j => j.Status == JobStatus.Stopped, job.ImageFile);
      // The job array is wrapped in an object array so Invoke passes it as the single argument
      // instead of spreading it over params.
      Invoke("PoINT.Core.IJobList", "DeleteJobs", jobList, new object[] { new[] { job } });

      // The job may stay listed for a while after DeleteJobs, so this polls until no job has its
      // image path.
      DateTime end = DateTime.Now.AddSeconds(30);
      while (m_services.Unit.Jobs.Any(j => j.ImageFile == job.ImageFile))
      {
        Assert.True(DateTime.Now < end);
        Thread.Sleep(200);
      }
    }

    [Fact]
    public void AJobWithoutAUnitIsReportedAsAnArgumentException()
    {
      object jobList = Activator.CreateInstance(Services.Core("PoINT.Core.JobListCore"), true);

      // Invoke unwraps TargetInvocationException, so the ArgumentException itself reaches
      // Assert.Throws.
      Assert.Throws<ArgumentException>(() => Invoke("PoINT.Core.IJobList", "DeleteJobs", jobList, new object[] { new[] { new Job() } }));
    }

    [Fact]
    public void AnImageTheServerCannotOpenIsTransferredByTheClientAndRecorded()
    {
      // In one process the server sees the client's files: the image is written only once the engine,
      // which could not open it, has asked for it, and the request goes to FileTransferManager as in MainForm.
      string image = Path.Combine(m_services.Dir, Guid.NewGuid().ToString("N") + ".iso");
      // 100,000 bytes counting 0 to 255 over and over, so a dropped or shifted block changes the
      // comparison.
      byte[] data = Enumerable.Range(0, 100000).Select(i => (byte)i).ToArray();
      string target = null;
      RemoteEventHandler handler = delegate(object sender, RemoteEventArgs args)
      {
        FileRequest request = args.Element as FileRequest;
        if (args.MessageType == MessageType.GetFile && request.SourceFilePath == image)
        {
          File.WriteAllBytes(image, data);
          target = request.TargetSharePath;
          // BeginTransfer is static, hence the null target; the request's job id, source path and
          // target share path are passed on.
          Invoke("Publisher.Tools.FileTransferManager", "BeginTransfer", null, request.JobID, request.SourceFilePath, target);
        }
      };
      Services.Client.NotificationReceived += handler;
      try
      {
        Job job = WaitFor(j => j.Status == JobStatus.Finished, Record(2, image).ImageFile);

        Assert.Equal(2, job.NumberOfCompletedMedia);
        Assert.Equal(data, File.ReadAllBytes(target));
        File.Delete(target);
      }
      finally
      {
        // Removed in finally so the handler does not stay on the shared client after this test.
        Services.Client.NotificationReceived -= handler;
      }
    }

    [Fact]
    public void ATransferThatFailsIsNoLongerInProgress()
    {
      // No production unit knows the job, so the copy fails on its first progress report.
      string source = Path.Combine(m_services.Dir, Guid.NewGuid().ToString("N") + ".iso");
      File.WriteAllBytes(source, new byte[2048]);
      // new Job(1).Id is an id no unit knows; the copy goes next to the source.
      Invoke("Publisher.Tools.FileTransferManager", "BeginTransfer", null, new Job(1).Id, source, source + ".copy");

      DateTime end = DateTime.Now.AddSeconds(30);
      // Passes once the static AreTransfersInProgress reads false, and fails after 30 seconds.
      while ((bool)Services.Core("Publisher.Tools.FileTransferManager").GetProperty("AreTransfersInProgress").GetValue(null))
      {
        Assert.True(DateTime.Now < end);
        Thread.Sleep(200);
      }
    }
  }
}
