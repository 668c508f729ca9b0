/*
 * Checks that ClusterAdministration.SetParameters, given a new settings folder whose name is
 * already taken by a file, leaves the job list in the previous folder in place.
 */
using System.IO;
using System.Net;
using System.Runtime.Remoting.Messaging;
using PoINT.ClusterSvc.Core;
using Xunit;

namespace PoINT.ClusterSvc.Tests
{
    [Collection("Member units")]
    public class ClusterAdministrationTests
    {
        private readonly MemberUnits m_units;

        public ClusterAdministrationTests(MemberUnits units)
        {
            m_units = units;
        }

        [Fact]
        public void ASettingsFolderThatCannotBeUsedKeepsTheJobList()
        {
            // The administrator calls from this machine; the new folder's name is taken by a file.
            CallContext.SetData("ClientIP", IPAddress.Loopback);
            ClusterAdministration administration = new ClusterAdministration();
            ClusterParameters parameters = administration.GetParameters();
            // The job list is created in the current folder before the folder setting is changed.
            string jobList = Path.Combine(parameters.TmpPath, "jobs.cfg");
            File.WriteAllText(jobList, "");
            parameters.TmpPath = Path.Combine(m_units.TempPath, "taken");
            // A plain file sits at the new path, so no folder can be created there.
            File.WriteAllText(parameters.TmpPath, "");

            administration.SetParameters(parameters);

            Assert.True(File.Exists(jobList));
        }
    }
}
