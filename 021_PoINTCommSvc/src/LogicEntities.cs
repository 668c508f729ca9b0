/*
 * Defines what the service needs from a server connection. IAuthentication turns a client computer
 * name and user name into a ulong token and fills in the user's permissions. IJobController
 * manages jobs by job number. IServerAdapter joins both with IDisposable, server state and a
 * notification event. Most job and reply operations take the token that Authenticate returned.
 */
using PoINT.Net;
using System.Security.Principal;
using Enums = PoINT.Net.Enums;

namespace PoINT.CommSvc
{
    public interface IAuthentication
    {
        /// <summary>
        /// Permissions are passed by ref so the implementation can set them in addition to
        /// returning the token.
        /// </summary>
        ulong Authenticate(string clientComputerName, string clientUserName, ref UserPermissions permissions);
        void Unauthenticate(ulong authenticationToken);
    }

    /// <summary>
    /// Job Controller interface.
    /// </summary>
    public interface IJobController
    {
        Job[] Jobs { get; }

        int AddJob(Job job, ulong authenticationToken, bool startImmediatly);

        JobCheckResult CheckJob(Job job, long dataLength);

        /// <summary>
        /// Counterpart of UnlockJob, which takes the same job number.
        /// </summary>
        bool LockJob(int jobNumber);

        void ModifyJob(Job job, ulong authenticationToken);

        void RemoveJob(int jobNumber, ulong authenticationToken);

        void SetJobStatus(int[] jobList, Enums.JobAction action, ulong authenticationToken);

        void UnlockJob(int jobNumber);
    }

    /// <summary>
    /// ServerAdapter interface.
    /// </summary>
    public interface IServerAdapter : System.IDisposable, IAuthentication, IJobController
    {
        /// <summary>
        /// Raised with ServerAdapterEventArgs, which pair a server notification with a client
        /// authentication handle.
        /// </summary>
        event ServerAdapterEventHandler NotificationReceived;

        Device Device { get; }

        bool IsOperable { get; }

        bool IsServerAlive { get; }

        int NumberOfRecordedJobs { get; }

        StatusInfo LastStatus { get; }

        LicenseInfo LicenseInfo { get; }

        ServerInfo ServerInfo { get; }

        string TemporaryFilePath { get; }

        DefaultInfo GetDefaultInfo();

        string GetLogMessages(int jobNumber);
        
        void SendOIReply(string projectListPath, int jobNumber, Enums.OIReplyCode replyCode, ulong authenticationToken);

        void SetClusterServer(string clusterServerName);

        bool UpdateTransferProgress(FileTransferInfo fileTransferInfo, ulong authenticationToken);
    }
}
