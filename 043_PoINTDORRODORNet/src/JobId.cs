/*
 * Wraps a library job id, built either from an existing one or from a server plus a job number,
 * and exposes its number, a comparison, its server view and a text form.
 */
using System;

namespace PoINT.DORRODOR.Net
{
	public sealed class JobId
	{
		private PoINT.Net.Job.JobId _jobId;
	
		internal JobId(PoINT.Net.Job.JobId jobId)
		{
			if (jobId == null)
			{
				throw new ArgumentNullException("jobId");
			}

			_jobId = jobId;
		}
		public JobId(ServerInfo serverInfo, int jobNumber)
		{
			if (serverInfo == null)
			{
				throw new ArgumentNullException("serverInfo");
			}

			_jobId = new PoINT.Net.Job.JobId(serverInfo.GetInfo(), jobNumber);
		}
		
		internal PoINT.Net.Job.JobId GetId()
		{
			return _jobId;
		}

		/// <summary>
		/// The number of this job
		/// </summary>
		public int JobNumber
		{
			get
			{
				return _jobId.JobNumber;
			}
		}


		public bool IsEqual(JobId other)
		{
			return _jobId.IsEqual(other._jobId);
		}
		
		public static explicit operator ServerInfo(JobId jobID)
		{
			return new ServerInfo((PoINT.Net.ServerInfo)jobID._jobId);
		}

		public override string ToString() { 
			// Joins the server name and job number with an underscore, so job 7 on a server named
			// Alpha gives "Alpha_7".
			return string.Format("{0}_{1}", ((PoINT.Net.ServerInfo)_jobId).ServerName, _jobId.JobNumber);
		}
	}
}
