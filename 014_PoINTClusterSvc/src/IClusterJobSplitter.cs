using PoINT.Net;
using PoINT.ClusterSvc.Core;

namespace PoINT.ClusterSvc
{
    /// <summary>
    /// Job Splitter interface to split a single job into multiple jobs (amongst all non busy server units)
    /// </summary>
    public interface IClusterJobSplitter
    {
        /// <summary>
        /// Gets a list of all suitable unit jobs
        /// </summary>
        /// <param name="clusterJob">a job that should be split</param>
        /// <returns>a list ([] if no server is suitable) of all server units that could be used for splitting</returns>
        IProductionUnit[] GetSuitableTargetUnits(ClusterJob clusterJob);

        /// <summary>
        /// Gets a list of all suitable unit jobs (independant of a cluster job, if the units have not been assigned already)
        /// </summary>
        /// <param name="job">Job, that should be splitted (or help for the decision)</param>
        /// <param name="dataLength">Data length of the job, that should be splitted</param>
        IProductionUnit[] GetSuitableTargetUnits(ServerJob job, long dataLength, bool includeUnitsWithError);

        /// <summary>
        /// Splits one (unsplit) job into multiple jobs (to be handled by multiple server units)
        /// </summary>
        /// <param name="clusterJob">cluster job to be splited (will not be altered or changed in this function)</param>
		/// <param name="availableUnits">array of units available for this job (not necessarily assigned, but belonging to the same product class)</param>
        /// <param name="param">parameters that indicate how to split the job</param>
    /// <param name="partialJobs">out parameter returns the split jobs (entire buffer!)</param>
    void SplitJob(ClusterJob clusterJob, IProductionUnit[] availableUnits, ClusterParameters param, out ServerJob[] partialJobs);
    }
}
