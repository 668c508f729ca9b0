/*
 * Drives a ClusterProductionUnit over the two member units of the shared fixture, with MemberCore
 * as its cluster core. Each test gets a core whose members are the fixture's connections and whose
 * temporary folder is new. Start builds a cluster unit on that core and makes it the one that
 * receives the units' notifications, which Units_NotificationReceived forwards. GetParts maps each
 * member unit's jobs back to the cluster job they belong to, and WaitFor polls until the
 * asynchronous engine has caught up. The tests cover job splitting, failover, job list persistence
 * and a client connecting while a unit cannot be reached.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using PoINT.ClusterSvc.Core;
using PoINT.Net;
using PoINT.Net.Enums;
using PoINT.Net.Flags;
using Xunit;

namespace PoINT.ClusterSvc.Tests
{
    [Collection("Member units")]
    public class ClusterProductionUnitTests : IDisposable, IClientRequestHandler
    {
        private readonly MemberUnits m_units;
        private readonly MemberCore m_core = new MemberCore();
        private readonly List<ClusterProductionUnit> m_clusterUnits = new List<ClusterProductionUnit>();
        /// <summary>
        /// Passed with every job the tests add through the cluster unit.
        /// </summary>
        private readonly SecurityIdentifier m_sid = new SecurityIdentifier("S-1-5-21-0-0-0-1000");
        /// <summary>
        /// The cluster unit from the latest Start; forwarded notifications and GetParts use it.
        /// </summary>
        private ClusterProductionUnit m_clusterUnit;
        /// <summary>
        /// Returned to a ClusterConnection through IClientRequestHandler.GetProductionUnits.
        /// </summary>
        private IProductionUnit[] m_clientUnits;

        public ClusterProductionUnitTests(MemberUnits units)
        {
            m_units = units;
            m_core.Members.AddRange(units.Connections);
            // A fresh folder for each test, so one test's jobs.cfg is never read by another.
            m_core.Parameters.TmpPath = Path.Combine(units.TempPath, Guid.NewGuid().ToString());
            Directory.CreateDirectory(m_core.Parameters.TmpPath);
            m_core.Parameters.MinimalExecutionTimeInMinutes = 1;
            // The fixture outlives this instance, so Dispose unsubscribes again; otherwise later
            // tests would forward notifications to a disposed unit here.
            m_units.NotificationReceived += Units_NotificationReceived;
        }

        public void Dispose()
        {
            m_units.NotificationReceived -= Units_NotificationReceived;
            // Every cluster unit the test started is disposed, a restarted one included.
            foreach (ClusterProductionUnit clusterUnit in m_clusterUnits)
            {
                clusterUnit.Dispose();
            }
        }

        [Fact]
        public void JobIsSplitOverBothUnitsAndTheirStatusMerged()
        {
            m_core.Parameters.IsJobSplittingActivated = true;
            m_core.Parameters.IsJobSplittingDeactivatable = true;
            ClusterProductionUnit clusterUnit = Start();

            // 450 discs take 90 s on one unit, so with a minimal execution time of one minute the
            // job is split in two parts of 225.
            Job job = NewJob(450);
            job.Flags = JobFlags.IsSplittable;
            int jobNo = ((IProductionUnitConnector)clusterUnit).AddJob(job, m_sid, true);

            Job[] partsA = null, partsB = null;
            // Both member units must hold exactly one part of the job before the copies are
            // compared.
            Assert.True(WaitFor(delegate
            {
                partsA = GetParts(0, jobNo);
                partsB = GetParts(1, jobNo);
                return partsA.Length == 1 && partsB.Length == 1;
            }));
            Assert.Equal(225, partsA[0].NumCopies);
            Assert.Equal(225, partsB[0].NumCopies);

            // Stopping the job stops both parts; the job takes their state and counts.
            ((IProductionUnit)clusterUnit).SetJobStatus(new int[] { jobNo }, JobAction.Stop);
            Job merged = null;
            Assert.True(WaitFor(delegate
            {
                merged = ((IProductionUnit)clusterUnit).GetJobByJobNumber(jobNo);
                partsA = GetParts(0, jobNo);
                partsB = GetParts(1, jobNo);
                // The cluster job counts as stopped only after both parts are, and its NumDone is
                // their sum.
                return partsA[0].State == JobState.Stopped && partsB[0].State == JobState.Stopped &&
                       merged.State == JobState.Stopped && merged.NumDone == partsA[0].NumDone + partsB[0].NumDone;
            }));
            Assert.Equal(450, merged.NumCopies);

            ((IProductionUnit)clusterUnit).RemoveJob(jobNo);
            // Removing the cluster job removes its parts from both units.
            Assert.Empty(GetParts(0, jobNo));
            Assert.Empty(GetParts(1, jobNo));
        }

        [Fact]
        public void PartWithoutImageStaysBoundToItsJobOnTheUnit()
        {
            // The unit reports the job without an image with an empty path.
            IProductionUnit unit = m_units.Connections[0].ProductionUnits[0];
            ServerJob part = new ServerJob(NewJob(1));
            part.Unit = unit;
            // The job number returned by AddJob, paired with the unit's ServerInfo, forms the
            // part's id.
            part.Job.Id = new Job.JobId(unit.ServerInfo, unit.AddJob(part.Job, false));
            // The unit lists the job once the engine's notification of it is in.
            Assert.True(WaitFor(delegate { return unit.GetJobByJobNumber(part.Job.Id.JobNumber) != null; }));
            // Update reads the unit's job before it is removed; afterwards the part is expected to
            // keep SrvIdValid and to leave Restart unset.
            part.Update();
            unit.RemoveJob(part.Job.Id.JobNumber);
            Assert.True(part.SrvIdValid);
            Assert.False(part.Restart);
        }

        [Fact]
        public void PartIsReassignedWhenItsUnitFails()
        {
            m_core.Parameters.IsFailoverActivated = true;
            m_core.Parameters.FailoverReasons = FailoverReasons.ConnectionLost;
            ClusterProductionUnit clusterUnit = Start();

            // A job of its own keeps the recorder busy, so the cluster's part waits in the queue.
            IProductionUnit direct = m_units.Connections[0].ProductionUnits[0];
            int blocker = direct.AddJob(NewJob(8));
            int jobNo = ((IProductionUnitConnector)clusterUnit).AddJob(NewJob(2), m_sid, true);

            int failed = -1;
            Assert.True(WaitFor(delegate
            {
                // failed is 0 or 1 for the unit that holds the part, or -1 while neither holds one
                // yet.
                failed = GetParts(0, jobNo).Length == 1 ? 0 : (GetParts(1, jobNo).Length == 1 ? 1 : -1);
                return failed >= 0;
            }));

            // The unit's connection is lost: the cluster core drops it from the list of units.
            m_core.Members.Remove(m_units.Connections[failed]);
            ((IProductionUnitConnector)clusterUnit).UpdateProductionUnitList();
            // The remaining unit: with failed 0 this is 1, with failed 1 it is 0.
            int other = 1 - failed;
            Assert.True(WaitFor(delegate
            {
                // Every start of the job makes the job manager look at its parts again.
                ((IProductionUnit)clusterUnit).SetJobStatus(new int[] { jobNo }, JobAction.Start);
                return GetParts(other, jobNo).Length == 1;
            }));

            // The reassigned part carries both of the job's copies.
            Assert.Equal(2, GetParts(other, jobNo)[0].NumCopies);
            Assert.True(WaitFor(delegate { return ((IProductionUnit)clusterUnit).GetJobByJobNumber(jobNo).State == JobState.Finished; }));
            Assert.Equal(2, ((IProductionUnit)clusterUnit).GetJobByJobNumber(jobNo).NumDone);
            // The job added directly is removed at the end, since the fixture's units are shared
            // with later tests.
            direct.RemoveJob(blocker);
        }

        [Fact]
        public void JobListIsWrittenAndReadBackWithoutJobsThatLackTheirFiles()
        {
            ClusterProductionUnit clusterUnit = Start();
            int kept = ((IProductionUnitConnector)clusterUnit).AddJob(NewJob(3), m_sid, false);
            // This job's image is still on the client.
            Job withImage = NewJob(1);
            withImage.ImageFile = @"C:\Images\disc.iso";
            int dropped = ((IProductionUnitConnector)clusterUnit).AddJob(withImage, m_sid, false);
            // Adding jobs writes the job list into the core's temporary folder.
            Assert.True(File.Exists(Path.Combine(m_core.Parameters.TmpPath, "jobs.cfg")));
            clusterUnit.Dispose();
            // Taken off the list so that Dispose does not dispose it a second time.
            m_clusterUnits.Remove(clusterUnit);

            // The new unit on the same core reads the jobs.cfg the first one wrote.
            ClusterProductionUnit restarted = Start();

            Job job = ((IProductionUnit)restarted).GetJobByJobNumber(kept);
            Assert.Equal(3, job.NumCopies);
            // The job's id takes its server name from the ServerInfo "cluster" that the unit was
            // built with.
            Assert.Equal("cluster", job.Id.ServerName);
            // Its image path does not exist on this machine, so the job is not restored.
            Assert.Null(((IProductionUnit)restarted).GetJobByJobNumber(dropped));
        }

        [Fact]
        public void AClientConnectsWhileAUnitCannotBeReached()
        {
            // The unit's server is gone: every call to the unit fails.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // The port was free and is released again, so nothing listens on it and the proxy
            // below cannot connect.
            listener.Stop();
            // The connection gets this test as its request handler, whose GetProductionUnits
            // returns these two units, one of them unreachable.
            m_clientUnits = new IProductionUnit[] { Start(), (IProductionUnit)Activator.GetObject(typeof(IProductionUnit), "tcp://127.0.0.1:" + port + "/unit.rem") };

            // Built on a worker task so that a hang fails the test after 20 seconds instead of
            // blocking it.
            Task<ClusterConnection> connecting = Task.Run(() => new ClusterConnection(this,
                new ClusterConnection.ClusterConnectionID("pc1", 1, "anna", WindowsIdentity.GetCurrent()),
                new LicenseHolder("pc1", "anna"), new ServerInfo("cluster", 2000, 1)));

            Assert.True(connecting.Wait(TimeSpan.FromSeconds(20)));
        }

        IProductionUnit[] IClientRequestHandler.GetProductionUnits()
        {
            return m_clientUnits;
        }

        void IClientRequestHandler.UpdateLicense()
        {
        }

        private ClusterProductionUnit Start()
        {
            ClusterProductionUnit clusterUnit = new ClusterProductionUnit(m_core, new ServerInfo("cluster", 2000, 1));
            // The cluster core passes everything on to the clients.
            clusterUnit.NotificationReceived += delegate(object sender, ServerNotificationEventArgs args) { };
            m_clusterUnits.Add(clusterUnit);
            // Later notifications and GetParts refer to this unit.
            m_clusterUnit = clusterUnit;
            return clusterUnit;
        }

        private void Units_NotificationReceived(object sender, ServerNotificationEventArgs args)
        {
            ClusterProductionUnit clusterUnit = m_clusterUnit;
            // ServerShutdown messages are not forwarded, and a notification that arrives before
            // any Start is dropped.
            if (clusterUnit != null && args.MessageId != MessageType.ServerShutdown)
            {
                ((IProductionUnitConnector)clusterUnit).SetNotification(args);
            }
        }

        /// <summary>
        /// The jobs of member unit n that are parts of the cluster's job jobNo.
        /// </summary>
        private Job[] GetParts(int n, int jobNo)
        {
            List<Job> parts = new List<Job>();
            // Only the first production unit of each connection is looked at.
            foreach (Job job in m_units.Connections[n].ProductionUnits[0].Jobs)
            {
                // Jobs that belong to no cluster job give null and are skipped.
                Job.JobId master = ((IProductionUnitConnector)m_clusterUnit).GetMasterJobID(job.Id);
                if (master != null && master.JobNumber == jobNo)
                {
                    parts.Add(job);
                }
            }
            return parts.ToArray();
        }

        internal static bool WaitFor(Func<bool> condition)
        {
            // Polls every 200 ms for up to 20 seconds of wall-clock time; the condition is checked
            // at least once, so one that is already true returns at once.
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    return false;
                }
                Thread.Sleep(200);
            }
            return true;
        }

        internal static Job NewJob(int copies)
        {
            Job job = new Job();
            job.Type = JobType.Publisher;
            job.NumCopies = copies;
            // Every test job is a Publisher job on CD-R media; only the number of copies varies.
            job.MediaType = new MediaType(MediaTypes.CD_R, 700);
            return job;
        }
    }
}
