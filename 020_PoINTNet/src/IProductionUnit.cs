using System;
using System.IO;
using PoINT.Net.Enums;
using PoINT.Net.Flags;

namespace PoINT.Net
{
    /// <summary>
    /// Contract a client uses to drive one production unit: queue, check, change, start, stop and
    /// remove jobs, answer operator prompts and fetch job logs.
    /// </summary>
    public interface IProductionUnit
    {
		/// <summary>
		/// Server identity and state as last reported to the client.
		/// </summary>
		ServerInfo ServerInfo { get; }

		/// <summary>
		/// The recorder and printer hardware that this unit controls.
		/// </summary>
		Device Device { get; }

        /// <summary>
        /// Gets all jobs that have been submitted
        /// </summary>
        Job[] Jobs { get; }

        /// <summary>
        /// Return job specified by job number.
        /// </summary>
        /// <param name="jobNumber">Job number to retrieve</param>
        /// <returns>Job</returns>
        Job GetJobByJobNumber(int jobNumber);

        /// <summary>
        /// Adds a job to the job queue
        /// </summary>
        /// <param name="job">The new job to add</param>
        /// <returns>The job number of the job just added</returns>
        int AddJob(Job job);

        /// <summary>
        /// Adds a job to the job queue
        /// </summary>
        /// <param name="job">The new job to add</param>
        /// <param name="startImmediately">If true, job will be started as soon as there are free deviecs to process it. 
        /// Otherwise it will be queued until started explicitly with SetJobStatus.
        /// NOTE: Temporary interface. Change to one AddJob function without startImmediately for next interface version.</param>
        /// <returns>The job number of the job just added</returns>
        [Obsolete("Temporary function. AddJob shall be altered to not start jobs immediately. Change on next interface version!")]
        int AddJob(Job job, bool startImmediately);

        /// <summary>
        /// Checks if a new job would fit
        /// </summary>
        /// <param name="job">Job that want to be checked</param>
        /// <param name="dataLength">Data length to check</param>
        /// <returns>JobCheckResult</returns>
        JobCheckResult CheckJob(Job job, long dataLength);

        /// <summary>
        /// Modifies a job in the job queue
        /// </summary>
        /// <param name="job">The job data</param>
        void ModifyJob(Job job);

        /// <summary>
        /// Removes a job from the job queue
        /// </summary>
        /// <param name="jobNo">The job number to remove</param>
        void RemoveJob(int jobNo);

        /// <summary>
        /// Sets the status of a job.
        /// </summary>
        void SetJobStatus(int[] jobList, JobAction action);

        /// <summary>
        /// Locks a job
        /// </summary>
        /// <param name="jobNo">The job number to lock</param>
        /// <returns>True on success, false on failure</returns>
        bool LockJob(int jobNo);

        /// <summary>
        /// Unlocks a job
        /// </summary>
        /// <param name="jobNo">The job number to unlock</param>
        void UnlockJob(int jobNo);

        /// <summary>
        /// Sends the reply on an operator request.
        /// </summary>
        /// <param name="replyCode">The appropriate reply</param>
        /// <param name="projectListPath">Project list path in case of 
        /// operator intervention due to a cancelled copy job. Otherwise null</param>
        /// <param name="server">Server GUID, needed in case of a cluster installation.</param>
        /// <param name="targetComputer">Computer name, needed in case of a cluster installation.</param>
        /// <param name="jobNo">Job number, needed in case of a cluster installation.</param>
        void SendOIReply(
			OIReplyCode replyCode,
			string projectListPath,
			string server,
			string targetComputer,
			int jobNo);

		/// <summary>
		/// Gets the status information
		/// </summary>
		StatusInfo LastStatus { get; }

		/// <summary>
		/// Gets the license information
		/// </summary>
		LicenseInfo LicenseInfo { get; }

		/// <summary>
		/// Get_s the default project and print preferences
		/// </summary>
		DefaultInfo DefaultInfo { get; }

		/// <summary>
		/// Gets if the unit is part of a cluster installation.
		/// </summary>
		bool IsClusterUnit { get; }

		/// <summary>
		/// Returns true if sending an unprepared job is allowed.
		/// </summary>
		bool IsJobSplittingSelectable { get; }

	    /// <summary>
	    /// Retrieves the log file for a given job id.
	    /// </summary>
	    /// <param name="jobId">The job id of the job.</param>
	    /// <param name="outputStream">the memory stream to use. It has to be dry and will be rewind when the log file has success fully transfered.</param>
	    void GetJobLogFile(Job.JobId jobId, Stream outputStream);

        /// <summary>
        /// Inform Server about progress
        /// </summary>
        /// <param name="fileTransferInfo"></param>
		bool UpdateTransferProgress(FileTransferInfo fileTransferInfo);
	}
}
