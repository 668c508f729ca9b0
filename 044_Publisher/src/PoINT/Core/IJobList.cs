/*
 * Declares bulk operations on arrays of jobs: changing their action or deleting them.
 */
using PoINT.DORRODOR.Net;
using Publisher.Tools;

namespace PoINT.Core
{
    internal interface IJobList
    {
        void ChangeJobAction(Job[] jobList, JobAction action);

        void DeleteJobs(Job[] jobList);
    }
}
