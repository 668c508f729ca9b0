/*
 * Checks that a ProductionUnitWrapper grants or refuses each call by the rights of the user it
 * wraps, with one set of rights for that user's own jobs and another for other users' jobs. Each
 * test first replaces the rights list held by the UserManagement singleton with a single entry. It
 * then wraps the shared fixture unit under a user name and expects NoPermission wherever the
 * needed right is missing.
 */
using System.Diagnostics;
using System.Security.Principal;
using PoINT.ClusterSvc.Core;
using PoINT.Net;
using PoINT.Net.Enums;
using Xunit;

namespace PoINT.ClusterSvc.Tests
{
    /// <summary>
    /// Classes in this xUnit collection run one after another and share the MemberUnits fixture, so
    /// every test uses the same live unit.
    /// </summary>
    [Collection("Member units")]
    public class ProductionUnitWrapperTests
    {
        private readonly IProductionUnit m_unit;

        public ProductionUnitWrapperTests(MemberUnits units)
        {
            m_unit = units.Connections[0].ProductionUnits[0];
        }

        [Fact]
        public void OwnAndAlienJobsAreCheckedByTheirOwnRights()
        {
            // Own jobs: connect, add and start; other users' jobs: delete only.
            SetRights(UserRights.Connect | UserRights.Add | UserRights.Start, UserRights.Delete);
            // Both wrappers below are built with the same current Windows identity, so the single
            // rights entry set just above applies to them all.
            int jobNo = Wrap("anna").AddJob(ClusterProductionUnitTests.NewJob(1), false);
            Assert.True(ClusterProductionUnitTests.WaitFor(() => m_unit.GetJobByJobNumber(jobNo) != null));
            // The owner name is read from the job as the unit stores it, so the own-job check
            // compares against whatever name was recorded.
            string owner = m_unit.GetJobByJobNumber(jobNo).User;
            IProductionUnit asOwner = Wrap(owner);
            IProductionUnit asOther = Wrap("someone else");

            // The owner's rights lack Delete, and the other user's rights lack Start, so both
            // calls are refused.
            Assert.Equal(ErrorCodes.NoPermission, Assert.Throws<PublisherException>(() => asOwner.RemoveJob(jobNo)).ErrorCode);
            Assert.Equal(ErrorCodes.NoPermission, Assert.Throws<PublisherException>(() => asOther.SetJobStatus(new int[] { jobNo }, JobAction.Start)).ErrorCode);
            // This removal succeeds because Delete is among the rights for other users' jobs; the
            // wait confirms the unit dropped the job.
            asOther.RemoveJob(jobNo);
            Assert.True(ClusterProductionUnitTests.WaitFor(() => m_unit.GetJobByJobNumber(jobNo) == null));
        }

        [Fact]
        public void UserWithoutTheAddRightCannotAddJobs()
        {
            // Add is left out of the own rights, which is the only right this test depends on.
            SetRights(UserRights.Connect | UserRights.Start, UserRights.NotSet);

            Assert.Equal(ErrorCodes.NoPermission, Assert.Throws<PublisherException>(() => Wrap("anna").AddJob(ClusterProductionUnitTests.NewJob(1))).ErrorCode);
        }

        private IProductionUnit Wrap(string userName)
        {
            return new ProductionUnitWrapper(m_unit, null, new ClusterConnection.ClusterConnectionID("localhost", Process.GetCurrentProcess().Id, userName, WindowsIdentity.GetCurrent()));
        }

        private static void SetRights(UserRights ownRights, UserRights alienRights)
        {
            // The SID comes from the current Windows identity, the same identity that Wrap passes.
            SecurityIdentifier sid = new ClusterConnection.ClusterConnectionID("localhost", 1, "anna", WindowsIdentity.GetCurrent()).ClientSID;
            // Assigning a new array replaces the whole list, so rights set by an earlier test do
            // not carry over.
            UserManagement.GetInstance().UserInfos = new Core.UserInfo[] { new Core.UserInfo(new UserInfo(sid, ownRights, alienRights)) };
        }
    }
}
