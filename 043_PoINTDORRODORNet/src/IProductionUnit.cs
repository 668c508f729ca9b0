using System;
using System.IO;

namespace PoINT.DORRODOR.Net
{
    /// <summary>
    /// Commands and state queries for one production unit, meaning one server instance.
    /// </summary>
    public interface IProductionUnit
    {
        // commands to send to the server
        
        /// <summary>
        /// Adds a new job (needs to have the status INACTIVE).
        /// </summary>
        /// <param name="job">To job to be added.</param>
        void AddJob(Job job);

        /// <summary>
        /// Adds a new job (needs to have the status INACTIVE) and immediatly activates (set status to FormatInPreparation)
        /// the job if startImmediatly equals true. 
        /// </summary>
        /// <param name="job">To job to be added.</param>
        /// <param name="startImmediatly">Indicator if the current job should be started immediatly (set JobStatus to FormatInPeparation).</param>
        void AddJob(Job job, bool startImmediatly);

        /// <summary>
        /// Gets info about the default settings for media access modes, etc.
        /// </summary>
        DefaultInfo DefaultInfo { get; }
        
        /// <summary>
        /// Gets device information about the CDRecorder / Robot, etc. location.
        /// </summary>
        Device Device { get; }

        /// <summary>
        /// Retreives the job by a given jobnumber.
        /// </summary>
        Job GetJobByJobNumber(int jobNumber);

        /// <summary>
        /// Gets the log file for the given job (including detailed information for quality checks, 
        /// information about duplication errors, etc.)
        /// </summary>
        /// <param name="job">Job to get the logs from.</param>
        /// <param name="targetPath">Path where to save the file.</param>
        void GetLogFile(Job job, string targetPath);

        /// <summary>
        /// Get the log file from the given job and writes it to the specified outputStream (introduced for DORRODOR 1.1)
        /// </summary>
        /// <param name="job">The job to get the logs from.</param>
        /// <param name="outputStream">The output stream to write the logs to.</param>
        void GetLogFile(Job job, Stream outputStream);

        /// <summary>
        /// Returns true if the current server is a cluster production unit.
        /// </summary>
        /// <value>
        /// <c>true</c> if the server is a cluster production unit; otherwise, <c>false</c>.
        /// </value>
        /// <exception cref="CommunicationException">if the last status from a job is not up to date.</exception>
        bool IsClusterUnit { get; }
        
        /// <summary>
        /// Returns true if the current server is a load balancing production unit.
        /// </summary>
        /// <value>
        /// <c>true</c> if the server is a load balancing production unit; otherwise, <c>false</c>.
        /// </value>
        /// <exception cref="CommunicationException">If the last status from a job is not up to date.</exception>
        bool IsLoadBalancingUnit { get; }

        /// <summary>
        /// Compares the ServerInfo Object from two given production unit objects.
        /// </summary>
        /// <param name="other">IProduction unit object to compare with</param>
        bool IsEqual(IProductionUnit other);

        /// <summary>
        /// Compares the ServerInfo Object with the given servername and instance number.
        /// </summary>
        /// <param name="serverName">The name of the server (computer name).</param>
        /// <param name="instanceNumber">The instance number of the PoINT Publisher NG.</param>
        /// <returns>True if they are equal false otherwise.</returns>
        bool IsEqual(string serverName, int instanceNumber);

        /// <summary>
        /// Gets a value indicating whether job splitting is applicable.
        /// </summary>
        /// <value>
        /// <c>true</c> if job splitting is applicable; otherwise, <c>false</c>.
        /// </value>
        /// <exception cref="CommunicationException">If the last status from a job is not up to date.</exception>
        bool IsJobSplittingSelectable { get; }

        /// <summary>
        /// Gets the list of jobs from the PU asynchronously.
        /// </summary>
        /// <value>The list of jobs.</value>
        Job[] Jobs { get; }

        /// <summary>
        /// Gets the last status information.
        /// </summary>
        /// <value>The last status information.</value>
        StatusInfo LastStatus { get; }

        /// <summary>
        /// Gets the license info (internal state information). 
        /// </summary>
        /// <value>The license info.</value>
        LicenseInfo LicenseInfo { get; }
        
        /// <summary>
        /// Gets the name of the server.
        /// </summary>
        /// <value>The name of the server.</value>
        string ServerName { get; }

        /// <summary>
        /// Locks the job so that only this client can modify it.
        /// </summary>
        /// <param name="job">The job.</param>
        bool LockJob(Job job);

        /// <summary>
        /// Modifies the given job (the only modifyable parameters are parameters, job info should be unchanged and label parameters).
        /// </summary>
        /// <param name="job">Job to be modified.</param>
        void ModifyJob(Job job);

        /// <summary>
        /// Removes the job from the list by jobnumber (for historical jobs) or jobid (for current jobs).
        /// </summary>
        /// <param name="job">The job to be removed.</param>
        void RemoveJob(Job job);

        /// <summary>
        /// Sends the OI reply. This method is normally used by the Automation Manager to send replies 
        /// while running the PPLIST module. The Automation Manager receives the OI-Requests through the 
        /// notification events of the DORRODOR delegate handlers.
        /// One exception is the list of projects parameter. It can be submitted as a parameter to the
        /// DORRODOR server or to the desired device (stated in the SERVER parameter). If there is no such
        /// parameter or if it is an empty string then the PU will try to determine its own directory 
        /// to find the file. This will however be only successful if the Publisher is started locally.
        /// </summary>
        /// <param name="replyCode">The reply code to send.</param>
        /// <param name="projectListPath">Contains the list of projects as a whole string, seperated by comma, no spaces.</param>
        /// <param name="server">The name of the server that PPLIST should use.</param>
        /// <param name="targetComputer">The target computers for which this reply is meant.</param>
        /// <param name="jobNo">Job number of the project this reply refers to.</param>
        void SendOIReply(OIReplyCode replyCode, string projectListPath, string server, string targetComputer, int jobNo);

        /// <summary>
        /// Changes the status of the jobs according to the action parameter.
        /// </summary>
        /// <param name="jobNumberList">The job number list.</param>
        /// <param name="action">The action.</param>
        void SetJobStatus(int[] jobNumberList, JobAction action);

        /// <summary>
        /// Unlocks the job so that it can be modified by other clients.
        /// </summary>
        /// <param name="job">The job to be unlocked.</param>
        void UnlockJob(Job job);

        /// <summary>
        /// Returns true if transfer is possible. In addition the TransferProgressInfo object inside the request
        /// object is updated to monitor the current progress. 
        /// </summary>
        /// <param name="fileTransferInfo">
        /// The file transfer request.
        /// </param>
        /// <returns>
        /// <c>True</c> if transfer was successful.
        /// </returns>
        bool UpdateTransferProgress(FileTransferInfo fileTransferInfo);
    }
}
