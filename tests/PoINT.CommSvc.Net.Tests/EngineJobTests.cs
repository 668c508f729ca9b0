/*
 * Drives the engine's publisher client directly. Each test instance connects, logs on and
 * authenticates, keeping the handle that every job call and operator reply must carry, and
 * disposes the client at the end. Jobs are added with AddJob, started or stopped with Execute, and
 * read back with Query. Engine notifications arrive through NotificationReceived on another
 * thread, so the current job number sits in a volatile field and outcomes are signalled through
 * ManualResetEvents that the test waits on with timeouts.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using PoINT.CommSvc.Net;
using Xunit;

namespace PoINT.CommSvc.Net.Tests
{
  // The jobs run on the engine's recorder one after another, so the tests share one class.
  public class EngineJobTests : IDisposable
  {
    private readonly IPublisherClient m_client;
    private readonly ulong m_handle;
    /// <summary>
    /// Written by the test thread after AddJob returns and read by the notification handlers;
    /// notifications that arrive earlier compare against the old value, 0 at first.
    /// </summary>
    private volatile int m_jobNumber;

    public EngineJobTests()
    {
      ulong handle = 0;
      m_client = PublisherClientFactory.GetNewInstance(1, null);
      Assert.Equal(Response.Sent, m_client.Connect());
      Assert.Equal(Response.Sent, m_client.Logon(Environment.UserName, Environment.MachineName, new Permissions()));
      // The handle is filled in by reference here and is then passed with every job call.
      Assert.Equal(Response.Sent, m_client.Authenticate(Environment.MachineName, Environment.UserName, ref handle, new Permissions()));
      m_handle = handle;
    }

    public void Dispose()
    {
      m_client.Dispose();
    }

    [Fact]
    public void AddedJobComesBackNumberedAndReachesDoneThroughTheCallbacks()
    {
      List<int> added = new List<int>();
      List<uint> progress = new List<uint>();
      ManualResetEvent done = new ManualResetEvent(false);
      // The handler is subscribed before the job is added, so no notification about it can be
      // missed.
      m_client.NotificationReceived += delegate(object sender, PipeEventArgs args)
      {
        JobDefinition job = args.Object as JobDefinition;
        // JobAdded can arrive before m_jobNumber is assigned, so every added number is recorded
        // and checked afterwards.
        if (args.MessageType == MessageType.JobAdded)
          added.Add(job.JobNumber);
        else if (args.MessageType == MessageType.JobChanged && job.JobNumber == m_jobNumber)
        {
          progress.Add(job.TotalProgress);
          if (job.State == JobState.Done)
            done.Set();
        }
      };

      m_jobNumber = AddJob(2);
      Assert.True(m_jobNumber > 0);
      Execute(JobAction.Start);

      Assert.True(done.WaitOne(10000));
      Assert.Contains(m_jobNumber, added);
      // With two discs, the total progress is expected to pass through 50 (one of two done) and to
      // end at 100.
      Assert.Contains(50u, progress);
      Assert.Equal(100u, progress[progress.Count - 1]);
      JobDefinition reported = Query();
      Assert.Equal(JobProgress.Done, reported.Progress);
      Assert.Equal(2, reported.NumJobsDone);
    }

    [Fact]
    public void StoppedJobReportsStopped()
    {
      ManualResetEvent recording = new ManualResetEvent(false);
      ManualResetEvent stopped = new ManualResetEvent(false);
      m_client.NotificationReceived += delegate(object sender, PipeEventArgs args)
      {
        JobDefinition job = args.Object as JobDefinition;
        // Waiting for Recording makes sure Stop reaches a job that is actually running; ten discs
        // leave time for that.
        if (args.MessageType == MessageType.JobChanged && job.JobNumber == m_jobNumber && job.State == JobState.Recording)
          recording.Set();
        else if (args.MessageType == MessageType.JobChanged && job.JobNumber == m_jobNumber && job.State == JobState.RecStopped)
          stopped.Set();
      };

      m_jobNumber = AddJob(10);
      Execute(JobAction.Start);
      Assert.True(recording.WaitOne(10000));
      Execute(JobAction.Stop);

      Assert.True(stopped.WaitOne(10000));
      JobDefinition reported = Query();
      Assert.Equal(JobState.RecStopped, reported.State);
      Assert.Equal(PoINT.CommSvc.Net.Action.Stop, reported.Action);
      // Stopping mid-run leaves some of the ten discs undone.
      Assert.True(reported.NumJobsDone < 10);
      Assert.Equal(Response.Sent, m_client.RemoveJob(m_jobNumber, m_handle));
    }

    [Fact]
    public void EmptyInputBinAsksTheOperatorAndTheReplyLetsTheJobFinish()
    {
      int discs;
      using (LoaderData loaderData = new LoaderData())
      {
        Assert.Equal(Response.Sent, m_client.QueryLoaderData(loaderData));
        // The value of bin 0's FillLevelInPercent is taken as the disc count, and the job below
        // asks for one disc more, so the input bin runs empty.
        discs = loaderData.GetBin(0).FillLevelInPercent;
        // Valid bin indexes run from 0 to NumberOfBins - 1, so NumberOfBins itself is out of
        // range.
        Assert.Throws<ArgumentOutOfRangeException>(() => loaderData.GetBin(loaderData.NumberOfBins));
      }
      List<OIRequest> requests = new List<OIRequest>();
      ManualResetEvent requested = new ManualResetEvent(false);
      ManualResetEvent done = new ManualResetEvent(false);
      m_client.NotificationReceived += delegate(object sender, PipeEventArgs args)
      {
        if (args.MessageType == MessageType.OperatorRequest)
        {
          requests.Add((OIRequest)args.Object);
          requested.Set();
        }
        else if (args.MessageType == MessageType.JobChanged && ((JobDefinition)args.Object).JobNumber == m_jobNumber && ((JobDefinition)args.Object).State == JobState.Done)
          done.Set();
      };

      m_jobNumber = AddJob(discs + 1);
      Execute(JobAction.Start);

      Assert.True(requested.WaitOne(15000));
      // Exactly one operator request must have been raised, and it must carry this job's number
      // and the session handle.
      OIRequest request = Assert.Single(requests);
      Assert.Equal(OIRequestCode.InputBinEmpty, request.RequestCode);
      Assert.Equal(m_jobNumber, request.JobNo);
      Assert.Equal(m_handle, request.AuthenticationHandle);
      // A Retry reply with the same handle and job number lets the job go on to Done.
      Assert.Equal(Response.Sent, m_client.SendOperatorReply(OIReplyCode.Retry, "job.pjl", m_handle, m_jobNumber));
      Assert.True(done.WaitOne(10000));
    }

    [Fact]
    public void JobLogLinesAreNoticesWithTheirTime()
    {
      m_jobNumber = AddJob(1);
      string log = null;
      Assert.Equal(Response.Sent, m_client.QueryJobLogMessages(ref log, m_jobNumber));
      // The log holds exactly one line, the "Job added" notice with a dd-dd-yyyy hh:mm:ss time,
      // because the job has not been started.
      Assert.Matches(@"^Notice\t: \d\d-\d\d-\d{4} \d\d:\d\d:\d\d - - Job \d+: Job added\r?\n$", log);
      Assert.Equal(Response.Sent, m_client.RemoveJob(m_jobNumber, m_handle));
    }

    [Fact]
    public void ComputerNameIsStoredWithoutItsDomainAndMustFitItsField()
    {
      using (JobDefinition job = new JobDefinition())
      {
        // Everything from the first dot on is dropped, so "srv01.corp.example" is stored as
        // "srv01".
        job.Computer = "srv01.corp.example";
        Assert.Equal("srv01", job.Computer);
        // The 16-character host part does not fit the field; the setter throws and leaves the
        // previous value in place.
        Assert.Throws<ArgumentOutOfRangeException>(() => job.Computer = "workstation-0042.corp.example");
        Assert.Equal("srv01", job.Computer);
      }
    }

    private int AddJob(int discs)
    {
      using (JobDefinition job = new JobDefinition())
      {
        job.Type = JobType.Publisher;
        job.NumDiscs = discs;
        job.User = Environment.UserName;
        Assert.Equal(Response.Sent, m_client.AddJob(job, -1, m_handle));
        // JobNumber is filled in by the AddJob call and read before the definition is disposed.
        return job.JobNumber;
      }
    }

    private void Execute(JobAction action)
    {
      // The control names only the current job, so the action applies to that job alone.
      using (ExecuteControl control = new ExecuteControl(Environment.UserName, Environment.MachineName, new int[] { m_jobNumber }, action))
      {
        Assert.Equal(Response.Sent, m_client.Execute(control, m_handle));
      }
    }

    private JobDefinition Query()
    {
      long version = 0;
      JobDefinition job = new JobDefinition();
      Assert.Equal(Response.Sent, m_client.QueryJob(ref version, job, m_jobNumber));
      return job;
    }
  }
}
