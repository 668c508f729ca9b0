using System;
using PoINT.DORRODOR.Net;

namespace PoINT.Core
{
	/// <summary>
	/// Passes the start, stop and delete requests of the job lists to the production unit that
	/// holds each job.
	/// </summary>
	class JobListCore : IJobList
	{
		#region IJobList implementation
		void IJobList.ChangeJobAction(Job[] jobList, JobAction action)
		{
			if( jobList == null )
				throw new System.ArgumentNullException("jobList");

			foreach( Job job in jobList )
			{
				GetProductionUnit(job).SetJobStatus(new int[] { job.Id.JobNumber }, action);
			}
		}

		void IJobList.DeleteJobs(Job[] jobList)
		{
			if( jobList == null )
				throw new System.ArgumentNullException("jobList");

			foreach( Job job in jobList )
			{
				GetProductionUnit(job).RemoveJob(job);
			}
		}
		#endregion

		/// <summary>
		/// A job whose unit is no longer connected stops the loop with an ArgumentException, which
		/// the job lists report as a server that was not found; the jobs before it are done.
		/// </summary>
		private static IProductionUnit GetProductionUnit(Job job)
		{
			IProductionUnit productionUnit = CommunicationClient.GetInstance().GetProductionUnitById(job);
			if( productionUnit == null )
				throw new System.ArgumentException("No production unit holds the job.", "jobList");
			return productionUnit;
		}
	}
}
