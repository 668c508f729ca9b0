using System;
using System.Linq;
using PoINT.Net;
using PoINT.Net.Enums;
using PoINT.ClusterSvc.Core;
using System.Security.Principal;

namespace PoINT.ClusterSvc
{
    /// <summary>
    /// Job manager for handling jobNo on the cluster system unit
    /// </summary>
    public interface IClusterJobManager : IDisposable
    {
        /// <summary>
        /// Returns a list of all jobNo in the production unit
        /// </summary>
        Job[] Jobs { get; }

        /// <summary>
        /// Returns an jobNo with the given jobNo number
        /// </summary>
        /// <param name="jobNo">JobNo, which should be selected</param>
        /// <returns>An jobNo with the selected jobNo number, NULL if no jobNo is found managed by the cluster system unit</returns>
        Job GetJobByJobNo(int jobNo);

        /// <summary>
        /// Returns an jobNo with the given jobNo number
        /// </summary>
        /// <param name="jobNo">JobNo, which should be selected</param>
        /// <returns>An jobNo with the selected jobNo number, NULL if no jobNo is found managed by the cluster system unit</returns>
        ClusterJob GetClusterJobByJobNo(int jobNo);

        /// <summary>
        /// Returns an jobNo with the given JobId
        /// </summary>
        /// <param name="jobId">Job ID for the search</param>
        /// <returns>An jobNo with the selected jobNo number, NULL if no jobNo is found managed by the cluster system unit</returns>
        ClusterJob GetClusterJobBySrvJobId(Job.JobId jobId);

        /// <summary>
        /// Adds a new JobNo to the cluster production unit
        /// </summary>
        /// <param name="job">Job, which should be added</param>
        /// <param name="startImmediatly">if set to <c>true</c> starts the job immediately.</param>
        /// <returns>Job number of the added jobNo (0 if the jobNo could not be added)</returns>
        int AddJob(Job job, SecurityIdentifier clientSID, bool startImmediatly);

        /// <summary>
        /// Adds a new JobNo to the cluster production unit
        /// </summary>
        /// <param name="job">Job, which should be added</param>
        /// <param name="unit">Production unit, which should hande that job</param>
        /// <param name="startImmediatly">if set to <c>true</c> starts the job immediately.</param>
        /// <returns>Job number of the added jobNo (0 if the jobNo could not be added)</returns>
        int AddJob(Job job, IProductionUnit unit, SecurityIdentifier clientSID, bool startImmediatly);

        /// <summary>
        /// Modifies an jobNo in the cluster production unit
        /// </summary>
        /// <param name="job">Job, which should be added, either from client side or started from the cluster production unit</param>
        void ModifyJob(Job job);

        /// <summary>
        /// Removes an jobNo from the cluster production unit
        /// </summary>
        /// <param name="jobNo">JobNo, which should be removed</param>
        void RemoveJob(int jobNo);

        /// <summary>
        /// Stops or continues an jobNo 
        /// </summary>
        /// <param name="jobList">Job numbers, which should be stopped or continued</param>
        /// <param name="action">Action, which should be performed on the jobs</param>
        void SetJobStatus(int[] jobList, JobAction action);

        /// <summary>
        /// Locks a certain job
        /// </summary>
        /// <param name="jobNo">Job number of the job, which should be locked</param>
        /// <returns>TRUE if the job could be locked (meanning it was not locked before), FALSE if the job could not be locked.</returns>
        bool LockJob(int jobNo);

        /// <summary>
        /// Unlocks a certain job
        /// </summary>
        /// <param name="jobNo">Job number of the job, which should be unlocked</param>
        void UnlockJob(int jobNo);

        /// <summary>
        /// Send the progress of a file transfer to the corrensponding cluster job
        /// </summary>
        /// <param name="fileTransferInfo">The information part from the server unit should be:
        ///                                   -MessageId GetFiles
        ///                                   -Element FileTransferinfo
        ///                                   -SenderId ServerName</param>
        bool UpdateTransferProgress(FileTransferInfo fileTransferInfo);

        /// <summary>
        /// Send a reply to a production unit
        /// </summary>
        /// <param name="replyCode">Part of an jobNo OI</param>
        /// <param name="projectListPath">Part of an jobNo OI</param>
        /// <param name="client">Client for the reply</param>
        /// <param name="targetComputer">Target computer for the reply</param>
        void SendOIReply(OIReplyCode replyCode, string projectListPath, string client, string targetComputer, int jobNo);

        /// <summary>
        /// Serializes the full job list
        /// </summary>
        /// <returns>TRUE if the job list could be stored without any errors.</returns>
        bool SerializeJobList();

        /// <summary>
        /// Deserializes the full job list
        /// </summary>
        /// <returns>TRUE if the job list could be retrieved without any errors.</returns>
        bool DeSerializeJobList();

        /// <summary>
        /// Updates the full job list for all production units
        /// </summary>
        void UpdateProductionUnitList();

        /// <summary>
        /// Takes over a file request that a unit raised with a GetFiles notification.
        /// </summary>
        void StartFileTransferToServerUnit(IFileRequest fileRequest);

        /// <summary>
        /// Returns a notification to raise at cluster level, or null when there is none.
        /// </summary>
        ServerNotificationEventArgs SetNotification(ServerNotificationEventArgs args);
    }
}
