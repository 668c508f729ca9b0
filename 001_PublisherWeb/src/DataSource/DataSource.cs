using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Publisher.Web.DataSource
{
	/// <summary>
	/// Provides access to a PoINT.Net.Job for the ListView control.
	/// </summary>
	public class ListJob
	{
		PoINT.Net.Job _job;

		/// <summary>
		/// Constructs the ListJob class.
		/// </summary>
		/// <param name="job">The PoINT.Net.Job.</param>
		public ListJob(PoINT.Net.Job job)
		{
			if (job == null)
			{
				throw new ArgumentNullException("job");
			}

			_job = job;
		}

		/// <summary>
		/// Provides access to the job id.
		/// </summary>
		public int JobId
		{
			get
			{
				return _job.Id.JobNumber;
			}
		}

		/// <summary>
		/// Provides access to the job's submission time.
		/// </summary>
		public DateTime SubmissionTime
		{
			get
			{
				return _job.CreationTime;
			}
		}

		/// <summary>
		/// Provides access to the job status.
		/// </summary>
		public string Status
		{
			get
			{
				return GetMessageFromJobStatus(_job.State);
			}
		}

		/// <summary>
		/// Returns the displayable message from a given job state.
		/// </summary>
		/// <param name="jobState">The job state.</param>
		/// <returns>A string representing a message.</returns>
		private string GetMessageFromJobStatus(PoINT.Net.Enums.JobState jobState)
		{
			string statusString = Resources.Resource.MessageStatusUnknown;
			switch (jobState)
			{
				case PoINT.Net.Enums.JobState.Virginal:
				case PoINT.Net.Enums.JobState.Stopped:
					statusString = Resources.Resource.MessageStatusStopped;
					break;
				case PoINT.Net.Enums.JobState.Finished:
					statusString = Resources.Resource.MessageStatusFinished;
					break;
				case PoINT.Net.Enums.JobState.Standby:
					statusString = Resources.Resource.MessageStatusQueued;
					break;
				case PoINT.Net.Enums.JobState.RecordingInProgress:
				case PoINT.Net.Enums.JobState.FormatInPreparation:
				case PoINT.Net.Enums.JobState.FormatInProgress:
				case PoINT.Net.Enums.JobState.FormatComplete:
				case PoINT.Net.Enums.JobState.CleanUp:
				case PoINT.Net.Enums.JobState.RecordingStopping:
				case PoINT.Net.Enums.JobState.RecordingAborting:
					statusString = Resources.Resource.MessageStatusRunning;
					break;
			}

			return statusString;
		}

		/// <summary>
		/// Provides access to the job user.
		/// </summary>
		public string User
		{
			get
			{
				// Shown as "user at computer", using the values stored with the job.
				return string.Format("{0} at {1}", _job.User, _job.Computer);
			}
		}

		/// <summary>
		/// Provides access to the job message.
		/// </summary>
		public string Message
		{
			get
			{
				return string.Format(Resources.Resource.MessageMediaProduced, _job.NumDone, _job.NumCopies);
			}
		}
	}

	/// <summary>
	/// Provides a simple list of PoINT.Net.Jobs for an ASP.NET ObjectDataSource.
	/// </summary>
	public class DataSource
	{
		/// <summary>
		/// Provides access to the production unit.
		/// </summary>
		PoINT.Net.IProductionUnit productionUnit;

		/// <summary>
		/// Constructs the DataSource class.
		/// </summary>
		public DataSource()
		{
		}

		/// <summary>
		/// Returns the jobs currently in the PoINT queue.
		/// </summary>
		/// <returns>The jobs.</returns>
		public List<ListJob> GetJobs()
		{
			List<ListJob> JobsList = new List<ListJob>();

			// With no production unit assigned, this returns an empty list instead of throwing.
			if (productionUnit != null)
			{
				foreach (PoINT.Net.Job job in productionUnit.Jobs)
				{
					JobsList.Add(new ListJob(job));
				}
			}

			return JobsList;
		}

		/// <summary>
		/// Returns the jobs currently in the PoINT queue.
		/// </summary>
		/// <returns>The jobs.</returns>
		public List<ListJob> GetJobs(bool showOnlyOwnJobs)
		{
			List<ListJob> JobsList = new List<ListJob>();

			if (productionUnit != null)
			{
				foreach (PoINT.Net.Job job in productionUnit.Jobs)
				{
					// The comparison is case-insensitive and uses the logged-in name with its
					// domain removed, since the job's user name is stored without a domain.
					if (!showOnlyOwnJobs || string.Compare(GetNormalizedUserName(HttpContext.Current.User.Identity.Name), job.User, true) == 0)
					{
						JobsList.Add(new ListJob(job));
					}
				}
			}

			return JobsList;
		}

		/// <summary>
		/// Strips the domain from an user name if any and returns the cleaned user name.
		/// </summary>
		/// <param name="userName">The user name currently logged in.</param>
		/// <returns>The user name authenticated from POinT's point of view.</returns>
		private string GetNormalizedUserName(string userName)
		{
			// Returns only the name as it was retrieved from POINT.
			// We launch a request from our AppPool this will be the format returned.
			string authUserName = userName;
			if (!string.IsNullOrEmpty(userName))
			{
				int pos = 0;
				while (true)
				{
					// Strips one "domain\" prefix per pass until no backslash is left. Example:
					// "a\b\c" becomes "c".
					pos = userName.IndexOf("\\");
					if (pos == -1)
					{
						break;
					}

					try
					{
						userName = userName.Substring(pos + 1);
					}
					catch
					{
						break;
					}
				}

				authUserName = userName;
			}

			return authUserName;
		}

		/// <summary>
		/// Deletes a job.
		/// </summary>
		/// <param name="jobId">The job id.</param>
		public void DeleteJob(int jobId)
		{
			// First, stop the job.
			productionUnit.SetJobStatus(new int[] { jobId }, PoINT.Net.Enums.JobAction.Stop);
			// Then remove it.
			productionUnit.RemoveJob(jobId);
		}

		/// <summary>
		/// Provides access to the production unit.
		/// </summary>
		public PoINT.Net.IProductionUnit ProductionUnit
		{
			get
			{
				return productionUnit;
			}
			set
			{
				productionUnit = value;
			}
		}
	}
}
