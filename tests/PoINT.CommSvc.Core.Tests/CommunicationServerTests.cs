/*
 * Runs a CommunicationServer inside the test process and drives it through one IConnection. The
 * tests add jobs, poll notifications until a job finishes, and check licence refusals and logged
 * text. xUnit creates a new instance for each test, so each test gets its own server, started in
 * the constructor and disposed afterwards. The log callback may fire on server threads, so
 * messages are collected into m_log under a lock and read under the same lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using PoINT.Net;
using PoINT.Net.Enums;
using PoINT.Net.Flags;
using Xunit;

namespace PoINT.CommSvc.Tests
{
    // The engine stand-in is one robot for the whole process, so the tests share one server.
    public class CommunicationServerTests : IDisposable
    {
        private readonly CommunicationServer m_server;
        private readonly IConnection m_connection;
        private readonly List<string> m_log = new List<string>();

        public CommunicationServerTests()
        {
            m_server = new CommunicationServer(Environment.MachineName, 0, delegate(object sender, LogicLogEventArgs args) { lock (m_log) m_log.Add(args.Message); });
            m_server.StartServer();
            // ConnectionServer's sink puts the caller's address into the call context.
            CallContext.SetData("ClientIP", IPAddress.Loopback);
            // The connection is requested under the current process id, after the call-context
            // address is in place.
            m_connection = m_server.GetConnection(Process.GetCurrentProcess().Id);
        }

        public void Dispose()
        {
            m_server.Dispose();
        }

        [Fact]
        public void AddedJobReachesFinishedThroughTheNotifications()
        {
            // Assert.Single also proves the server exposes exactly one production unit.
            IProductionUnit unit = Assert.Single(m_connection.ProductionUnits);
            Assert.Equal(AutoloaderType.LSK_Gamma2, unit.Device.AutoloaderType);

            Job.JobId jobId = m_connection.AddJob(NewJob(2));

            JobState state = JobState.Virginal;
            DateTime end = DateTime.Now.AddSeconds(30);
            // The loop is bounded at 30 seconds; if the deadline passes first, state is not
            // Finished and the assertion below fails.
            while (state != JobState.Finished && DateTime.Now < end)
            {
                ServerNotificationEventArgs args = m_connection.GetNotification();
                // GetNotification can return null when nothing is queued, and such a turn is
                // simply skipped.
                Job job = args == null ? null : args.Element as Job;
                // Only JobChanged notifications for this job id update the state; all others are
                // dropped.
                if (args != null && args.MessageId == MessageType.JobChanged && job.Id.IsEqual(jobId))
                {
                    state = job.State;
                }
            }

            Assert.Equal(JobState.Finished, state);
            Job done = m_connection.GetJobByJobId(jobId);
            // Two copies were requested, so both must be counted done.
            Assert.Equal(2, done.NumDone);
            Assert.Equal(Progress.Done, done.Progress);
        }

        [Fact]
        public void PrintJobIsRefusedWithoutPrintingLicence()
        {
            Job job = NewJob(1);
            job.PrintJob.Type = PrintType.Raw;

            // A job added through the connection gets NoSuitableServer when no unit accepts it.
            // The log records why unit #1 was passed over, in contrast to the unit-level call in
            // the next test, which gets NoLicense directly.
            PublisherException refused = Assert.Throws<PublisherException>(() => m_connection.AddJob(job));
            Assert.Equal(ErrorCodes.NoSuitableServer, refused.ErrorCode);
            lock (m_log)
            {
                Assert.Contains("Testing production unit #1 failed. The options are not licensed.", m_log);
            }
        }

        [Fact]
        public void PrintJobForTheUnitIsRefusedByTheEngineWithoutLicence()
        {
            IProductionUnit unit = Assert.Single(m_connection.ProductionUnits);
            Job print = NewJob(1);
            print.PrintJob.Type = PrintType.Raw;
            Job printBefore = NewJob(1);
            // PrintBefore alone, with no print type set, also makes the job a print job that the
            // engine refuses.
            printBefore.PrintJob.PrintBefore = true;

            Assert.Equal(ErrorCodes.NoLicense, Assert.Throws<PublisherException>(() => unit.AddJob(print)).ErrorCode);
            Assert.Equal(ErrorCodes.NoLicense, Assert.Throws<PublisherException>(() => unit.AddJob(printBefore)).ErrorCode);
        }

        [Fact]
        public void AJobWithBracesInItsProjectPathIsAdded()
        {
            Job job = NewJob(1);
            // Braces are what String.Format reads as placeholders; the assertion checks that the
            // logged line keeps the path verbatim.
            job.ProjectFile = @"C:\Projects\Backup {2024}.ppj";

            m_connection.AddJob(job, false);

            lock (m_log)
            {
                Assert.Contains(@"* Project: 'C:\Projects\Backup {2024}.ppj'", m_log);
            }
        }

        [Fact]
        public void AJobForEitherOfTwoMediaKeepsBoth()
        {
            IProductionUnit unit = Assert.Single(m_connection.ProductionUnits);
            Job job = NewJob(1);
            // Two media flags combined in one type; the job must come back with both still set.
            job.MediaType = new MediaType(MediaTypes.DVD_R | MediaTypes.DVD_PLUS_R, 4700);

            int jobNo = unit.AddJob(job, false);

            // The unit lists the job once the engine's notification of it is in.
            Job added = null;
            // Polls every 100 ms for up to 30 seconds.
            for (DateTime end = DateTime.Now.AddSeconds(30); added == null && DateTime.Now < end; Thread.Sleep(100))
            {
                added = unit.GetJobByJobNumber(jobNo);
            }
            Assert.Equal(MediaTypes.DVD_R | MediaTypes.DVD_PLUS_R, added.MediaType.Type);
            // The job was added without starting, so it is removed here rather than left queued on
            // the unit.
            unit.RemoveJob(jobNo);
        }

        /// <summary>
        /// Builds a plain publisher job for one CD_R medium of size 700; tests change single fields
        /// afterwards.
        /// </summary>
        private static Job NewJob(int copies)
        {
            Job job = new Job();
            job.Type = JobType.Publisher;
            job.NumCopies = copies;
            job.MediaType = new MediaType(MediaTypes.CD_R, 700);
            return job;
        }
    }
}
