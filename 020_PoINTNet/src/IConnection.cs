using System;

namespace PoINT.Net
{
    /// <summary>
    /// A connection to a Print Engine Server.
    /// </summary>
    public interface IConnection : IDisposable
    {
        /// <summary>
        /// Requests the up-to-date capabilities of the service provider.
        /// The LEServer knows how many production units and printers are connected to the PE Server and
        /// find out which capabilities are available to the calling client.
        /// </summary>
        IProductionUnit[] ProductionUnits { get; }

        /// <summary>
        /// Fetches a notification event from this connection. Warning: It
        /// must be fetched before the next event comes in!
        /// </summary>
        /// <returns>An object holding the notification status</returns>
        ServerNotificationEventArgs GetNotification();

        /// <summary>
        /// Gets a job by its job ID.
        /// </summary>
        /// <param name="jobId">The job ID</param>
        /// <returns>A Job object containing the job properties</returns>
        Job GetJobByJobId(Job.JobId jobId);

        /// <summary>
        /// Applies job settings to this connection and and passes it to the server, which returns
        /// the <code>JOB_ID</code> for the first print job in this sequence.
        /// This will cause the service provider to start processing the job. To abort the print
        /// job, see Constants.
        /// </summary>
        /// <param name="job">A Job object containing the job properties</param>
        /// <returns>The id of the job.</returns>
        Job.JobId AddJob(Job job);

        /// <summary>
        /// Applies job settings to this connection and and passes it to the server, which returns
        /// the <code>JOB_ID</code> for the first print job in this sequence.
        /// This will cause the service provider to start processing the job. To abort the print
        /// job, see Constants.
        /// </summary>
        /// <param name="job">A Job object containing the job properties</param>
        /// <param name="startImmediately">
        /// If true, the new job will be started immediately.
        /// Due to locks in the server, this parameter controls, whether the job should start immediately after adding it to the list.
        /// Untill we have removed these problems, the workaround is to first add the job (parameter false), then change it, then start it explicitly with Start.
        /// </param>
        /// <returns>The id of the job.</returns>
        [Obsolete("Temporary function. AddJob shall be altered to not start jobs immediately. Change on next interface version!")]
        Job.JobId AddJob(Job job, bool startImmediately);

        /// <summary>
        /// Test iff the connection is alive
        /// </summary>
        /// <returns>True, if the connection is alive</returns>
        bool IsAlive();
    }
}
