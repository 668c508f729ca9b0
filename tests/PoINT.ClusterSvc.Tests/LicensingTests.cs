/*
 * Checks the client licence count of the Licensing instance that all tests use. The constructor
 * clears its holders by updating it with no jobs and no connections. SetLicense then sets the
 * number of licences, ClaimLicense asks for one, and UpdateLicense recounts the holders from job
 * owners and open connections.
 */
using System.Security.Principal;
using PoINT.ClusterSvc.Core;
using PoINT.Net;
using PoINT.Net.Enums;
using Xunit;

namespace PoINT.ClusterSvc.Tests
{
    [Collection("Member units")]
    public class LicensingTests : IClientRequestHandler
    {
        /// <summary>
        /// GetInstance is used by every test here, so each constructor resets the holders before
        /// its test runs.
        /// </summary>
        private readonly Licensing m_licensing = Licensing.GetInstance();

        public LicensingTests(MemberUnits units)
        {
            // No jobs and no connections: nobody holds a licence.
            m_licensing.UpdateLicense(new Job[0], new ClusterConnection[0]);
        }

        [Fact]
        public void ClaimIsRefusedWhenAllLicencesAreHeldButNotToAHolder()
        {
            m_licensing.SetLicense(1);

            // With one licence, the first holder takes it.
            Assert.True(m_licensing.ClaimLicense(new LicenseHolder("pc1", "anna")));
            // The same user on the same computer, in another spelling, holds no second licence.
            Assert.True(m_licensing.ClaimLicense(new LicenseHolder("PC1.example.org", "Anna")));
            // A different user on the same computer needs a licence of its own and is refused.
            Assert.False(m_licensing.ClaimLicense(new LicenseHolder("pc1", "ben")));
            Assert.False(m_licensing.IsClientLicenseAvailable);
        }

        [Fact]
        public void HoldersAreCountedFromUnfinishedJobsAndOpenConnections()
        {
            m_licensing.SetLicense(2);
            ClusterConnection connection = new ClusterConnection(this,
                new ClusterConnection.ClusterConnectionID("pc3", 1, "carl", WindowsIdentity.GetCurrent()),
                new LicenseHolder("pc3", "carl"), new ServerInfo("cluster", 2000, 1));
            Job running = NewJob("pc1", "anna", JobState.RecordingInProgress);

            // Holders after this update: anna, counted once through the running and the standby
            // job, and carl through the connection; ben's finished job holds none, so two holders
            // take both licences.
            m_licensing.UpdateLicense(new Job[] { running, NewJob("pc1", "anna", JobState.Standby), NewJob("pc2", "ben", JobState.Finished) },
                new ClusterConnection[] { connection });

            Assert.False(m_licensing.IsClientLicenseAvailable);
            Assert.True(m_licensing.IsRequestorInList(new LicenseHolder("pc1", "anna")));
            Assert.True(m_licensing.IsRequestorInList(new LicenseHolder("pc3", "carl")));
            Assert.False(m_licensing.IsRequestorInList(new LicenseHolder("pc2", "ben")));

            running.State = JobState.Failed;
            // With her only job failed, anna no longer holds a licence, and carl alone leaves one
            // of the two free.
            m_licensing.UpdateLicense(new Job[] { running }, new ClusterConnection[] { connection });
            Assert.True(m_licensing.IsClientLicenseAvailable);
        }

        private static Job NewJob(string computer, string user, JobState state)
        {
            Job job = new Job();
            job.Computer = computer;
            job.User = user;
            job.State = state;
            return job;
        }

        IProductionUnit[] IClientRequestHandler.GetProductionUnits()
        {
            return new IProductionUnit[0];
        }

        void IClientRequestHandler.UpdateLicense()
        {
        }
    }
}
