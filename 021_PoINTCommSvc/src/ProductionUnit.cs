/*
 * Serves one client connection as an IProductionUnit by passing calls on to a shared
 * IServerAdapter, with the authentication token obtained in the constructor attached to each
 * mutating call. Adapter notifications are filtered per client and re-raised through
 * NotificationReceived. A GetFile notification first gets a target path, either a temp folder for
 * a client on this machine or a per-user share for a remote one, and the transfer is recorded as
 * pending. UpdateTransferProgress removes finished transfers and drops the share once none remain.
 * Dispose unsubscribes, aborts pending transfers, releases locks and unauthenticates, in that
 * order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using PoINT.Net;
using PoINT.Net.Enums;
using PoINT.Tools.Logging;
using System.IO;

namespace PoINT.CommSvc
{
    internal class ProductionUnit : MarshalByRefObject, IProductionUnit, IDisposable
    {
        /// <summary>
        /// Set by Authenticate, where 0 means "not authenticated" so Unauthenticate skips it. Also
        /// identifies which GetFile/AbortFile notifications belong to this client.
        /// </summary>
        private ulong _authenticationToken;
        private Connection.ConnectionID _connectionID;
        private IServerAdapter _serverAdapter;
        private ServerAdapterEventHandler _serverAdapterEventHandler;
        /// <summary>
        /// Job numbers locked through this unit, so UnlockAllJobs releases only these.
        /// </summary>
        private Threading.SynchronizedList<int> _listOfLockedJobs = new Threading.SynchronizedList<int>();
        /// <summary>
        /// Transfers started by GetFile notifications and not yet finished. An empty list when a
        /// transfer starts triggers share creation, and an empty list after one finishes triggers
        /// share removal.
        /// </summary>
        private Threading.SynchronizedList<FileTransferInfo> _pendingFileTransfers = new Threading.SynchronizedList<FileTransferInfo>();

        /// <summary>
        /// Raised only for notifications that pass IsNotificationIntendedForClient and, for
        /// GetFile, successful path preparation.
        /// </summary>
        public event ServerAdapterEventHandler NotificationReceived;
        
        /// <summary>Ctor</summary>
        public ProductionUnit(IServerAdapter serverAdapter, Connection.ConnectionID connectionID)
        {
            // Authentication runs before subscribing, so a failed Authenticate throws out of the
            // constructor without leaving a handler attached to the adapter.
            if (serverAdapter == null)
            {
                throw new ArgumentNullException(nameof(serverAdapter));
            }

            _serverAdapter = serverAdapter;
            _connectionID = connectionID;
            Authenticate();
            // The delegate is kept in a field so Dispose can detach the same instance.
            _serverAdapterEventHandler = ServerAdapter_NotificationReceived;
            _serverAdapter.NotificationReceived += _serverAdapterEventHandler;
        }
        
        /// <summary>see <see cref="MarshalByRefObject.InitializeLifetimeService"/></summary>
        public override object InitializeLifetimeService()
        {
            //Produces an infinite lifetime for the remoting object
            //This effectivly overrides the lifetime managemen of the remoting infrastructur.
            return null;
        }

        internal IServerAdapter ServerAdapter
        {
            get
            {
                return _serverAdapter;
            }
        }

        /// <summary>Removes all locks created by this client.</summary>
        private void UnlockAllJobs()
        {
            // Iterates a ToArray snapshot because each UnlockJob call removes its entry from the
            // list being walked.
            lock (_listOfLockedJobs.SyncObject)
            {
                foreach (int iJobID in _listOfLockedJobs.ToArray())
                {
                    ((IProductionUnit)this).UnlockJob(iJobID);
                }
            }
        }

        /// <summary>
        /// Each pending transfer is marked Failed/Aborted, its target file deleted, its job stopped
        /// and the result reported to the adapter. The share is removed once afterwards if any
        /// transfer was pending.
        /// </summary>
        internal void TerminatePendingTransfers()
        {
            bool pendingTransfers;
            lock (_pendingFileTransfers.SyncObject)
            {
                // The count is captured before the loop to decide whether a share exists to
                // remove.
                pendingTransfers = _pendingFileTransfers.Count > 0;
                foreach (FileTransferInfo fileTransfer in _pendingFileTransfers)
                {
                    fileTransfer.Status = TransferStatus.Failed;
                    fileTransfer.Error = TransferError.Aborted;
                    SafeRemoveFile(fileTransfer.TargetFile);
                    _serverAdapter.SetJobStatus(new int[] { fileTransfer.JobID.JobNumber }, JobAction.Stop, _authenticationToken);
                    _serverAdapter.UpdateTransferProgress(fileTransfer, _authenticationToken);
                }

                if (pendingTransfers)
                {
                    Reporting.PrintDebugMessage(this, LogicLogType.Info, "TerminatePendingTransfers: Removing share for process '{0}'.", _connectionID.ClientProcessId);
                    UserShareManager.GetInstance().RemoveShare(_connectionID.ClientIdentity);
                }
            }            
        }

        #region IProductionUnit Members

        ServerInfo IProductionUnit.ServerInfo
        {
            get
            {
                return _serverAdapter.ServerInfo;
            }
        }

        Device IProductionUnit.Device
        {
            get
            {
                return _serverAdapter.Device;
            }
        }

        Job[] IProductionUnit.Jobs
        {
            get
            {
                return _serverAdapter.Jobs;
            }
        }

        /// <summary>
        /// Linear search over the adapter's job array. Returns null when no job carries the number.
        /// </summary>
        Job IProductionUnit.GetJobByJobNumber(int jobNumber)
        {
            Job     job;
            
            job = null;

            foreach (Job lJob in ((IProductionUnit)this).Jobs)
            {
                if (lJob.Id.JobNumber == jobNumber)
                {
                    job = lJob;

                    break;
                }
            }

            return job;
        }

        int IProductionUnit.AddJob(Job job)
        {
            // The one-argument overload always starts the job immediately.
            return ((IProductionUnit)this).AddJob(job, true);
        }

        int IProductionUnit.AddJob(Job job, bool startImmediately)
        {
            if (job == null)
            {
                throw new ArgumentNullException(nameof(job));
            }

            int newJobID = -1;

            // Stamps the client process id and the normalized user and computer names on the job
            // before the adapter sees it. The adapter's returned number replaces the initial -1.
            job.ProcessID = _connectionID.ClientProcessId;
            UpdateClientInfo(job);

            newJobID = _serverAdapter.AddJob(job, _authenticationToken, startImmediately);

            return newJobID;
        }

        JobCheckResult IProductionUnit.CheckJob(Job job, long dataLength)
        {
            return _serverAdapter.CheckJob(job, dataLength);
        }

        void IProductionUnit.ModifyJob(Job job)
        {
            if (job == null)
            {
                throw new ArgumentNullException(nameof(job));
            }

            _serverAdapter.ModifyJob(job, _authenticationToken);
        }

        void IProductionUnit.RemoveJob(int jobNo)
        {
            _serverAdapter.RemoveJob(jobNo, _authenticationToken);
        }

        void IProductionUnit.SetJobStatus(int[] jobList, JobAction action)
        {
            if (jobList == null)
            {
                throw new PublisherException(ErrorCodes.BadParam);
            }
            _serverAdapter.SetJobStatus(jobList, action, _authenticationToken);
        }

        bool IProductionUnit.LockJob(int jobNo)
        {
            bool locked = false;

            // Only a successful lock is recorded, so a failed attempt is never unlocked later.
            locked = _serverAdapter.LockJob(jobNo);

            if (locked)
            {
                _listOfLockedJobs.Add(jobNo);
            }

            return locked;
        }

        void IProductionUnit.UnlockJob(int jobNo)
        {
            _serverAdapter.UnlockJob(jobNo);
            _listOfLockedJobs.Remove(jobNo);
        }
        
        void IProductionUnit.SendOIReply(OIReplyCode replyCode, string projectListPath, string server, string targetComputer, int jobNo)
        {
            if (string.IsNullOrEmpty(projectListPath))
            {
                throw new PublisherException(ErrorCodes.BadParam);
            }

            // Only projectListPath, jobNo and replyCode are forwarded, and an empty path is
            // rejected before that with BadParam.
            _serverAdapter.SendOIReply(projectListPath, jobNo, replyCode, _authenticationToken);
        }

        StatusInfo IProductionUnit.LastStatus
        {
            get
            {
                return _serverAdapter.LastStatus;
            }
        }

        LicenseInfo IProductionUnit.LicenseInfo
        {
            get
            {
                return _serverAdapter.LicenseInfo;
            }
        }

        DefaultInfo IProductionUnit.DefaultInfo
        {
            get
            {
                return _serverAdapter.GetDefaultInfo();
            }
        }

        bool IProductionUnit.IsClusterUnit
        {
            get
            {
                return false;
            }
        }

        bool IProductionUnit.IsJobSplittingSelectable
        {
            get
            {
                return false;
            }
        }

        void IProductionUnit.GetJobLogFile(Job.JobId jobId, Stream outputStream)
        {
            if(jobId is null)
            {
                throw new ArgumentNullException(nameof(jobId));
            }

            if (outputStream is null)
            {
                throw new ArgumentNullException(nameof(outputStream));
            }

            Reporting.PrintMessage(this, LogicLogType.Info, LogicLogLevel.Full, "IProductionUnit.GetJobLogFile() beginning: JobNumber={0}", jobId.JobNumber);
            // The job id must belong to this server according to ServerInfo.IsEqual, otherwise
            // JobNotFound is thrown.
            if (((IProductionUnit)this).ServerInfo == null || !((IProductionUnit)this).ServerInfo.IsEqual(jobId))
            {
                throw new PublisherException(ErrorCodes.JobNotFound);
            }

            //Get the log messages
            string  fileContent = _serverAdapter.GetLogMessages(jobId.JobNumber);
            Reporting.PrintMessage(this, LogicLogType.Info, LogicLogLevel.Full, "IProductionUnit.GetJobLogFile() after : JobNumber={0}", jobId.JobNumber);
            
            //Write log messages to stream
            if (!string.IsNullOrEmpty(fileContent))
            {
                // Encoding.ASCII replaces any non-ASCII character with '?'.
                byte[] buffer = System.Text.Encoding.ASCII.GetBytes(fileContent);
                int pos = 0;

                try
                {
                    // The stream is lengthened by the full payload before the chunked writes
                    // begin.
                    outputStream.SetLength(outputStream.Length + buffer.Length);
                    Reporting.PrintMessage(this, LogicLogType.Info, LogicLogLevel.Full, "IProductionUnit.GetJobLogFile() after outputStream.SetLength: JobNumber={0}", jobId.JobNumber);

                    //Send file in 64 KB junks as max record buffer size is 64 KB
                    //See http://msdn.microsoft.com/en-us/library/system.io.filestream.read.aspx
                    while (pos < buffer.Length)
                    {
                        // Writes at most 65536 bytes per call. A 150000-byte log goes out as
                        // 65536, 65536 and 18928 bytes.
                        int bytesToWrite = Math.Min(65536, (buffer.Length - pos));

                        if (bytesToWrite > 0)
                        {
                            outputStream.Write(buffer, pos, bytesToWrite);
                            pos += bytesToWrite;
                        }
                    }
                }
                catch
                {
                    // Any failure in SetLength or Write is logged and reported to the caller as
                    // FileTransferFailed.
                    Reporting.PrintMessage(this, LogicLogType.Info, LogicLogLevel.Full, "IProductionUnit.GetJobLogFile() exception: JobNumber={0}", jobId.JobNumber);
                    throw new PublisherException(ErrorCodes.FileTransferFailed);
                }
            }
            Reporting.PrintMessage(this, LogicLogType.Info, LogicLogLevel.Full, "IProductionUnit.GetJobLogFile() end: JobNumber={0}", jobId.JobNumber);
        }

        bool IProductionUnit.UpdateTransferProgress(FileTransferInfo fileTransferInfo)
        {
            if (fileTransferInfo == null)
            {
                throw new PublisherException(ErrorCodes.BadParam);
            }

            if (fileTransferInfo.JobID == null)
            {
                throw new PublisherException(ErrorCodes.BadParam);
            }

            // Rejects progress for jobs that do not belong to this adapter's server.
            if (!_serverAdapter.ServerInfo.IsEqual(fileTransferInfo.JobID))
            {
                throw new PublisherException(ErrorCodes.JobNotFound);
            }

            bool transferSuccessfull = false;
            // A copy is taken before TargetFile may be rewritten below. It is later used for the
            // log line and to find the matching pending entry.
            FileTransferInfo fileTransferRequest = new FileTransferInfo(fileTransferInfo);
            
            // On completion, the client-side target path is mapped back to the share's local path
            // before the adapter sees it.
            if (fileTransferInfo.Status == TransferStatus.Complete)
            {
                lock (_pendingFileTransfers.SyncObject)
                {
                    ConvertShareToLocalPath(fileTransferInfo, _connectionID.ClientIdentity);
                }
            }

            transferSuccessfull = _serverAdapter.UpdateTransferProgress(fileTransferInfo, _authenticationToken);

            // A false result from the adapter is treated as the end of the transfer. The entry is
            // unregistered, and the share is removed when it was the last one.
            if (!transferSuccessfull)
            {
                Reporting.PrintMessage(this, LogicLogType.Info, LogicLogLevel.Debug, "Completing file transfer for client process '{0}'. (Status: {1}, Error: {2})", _connectionID.ClientProcessId, fileTransferRequest.Status, fileTransferRequest.Error);
                lock (_pendingFileTransfers.SyncObject)
                {
                    UnregisterFileTransfer(fileTransferRequest);

                    if (_pendingFileTransfers.Count == 0)
                    {
                        Reporting.PrintDebugMessage(this, LogicLogType.Info, "UpdateTransferProgress: Removing share for process '{0}'.", _connectionID.ClientProcessId);
                        UserShareManager.GetInstance().RemoveShare(_connectionID.ClientIdentity);
                    }
                }
            }

            return transferSuccessfull;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Unsubscribing first stops new GetFile registrations during teardown. Transfers are
        /// terminated and jobs unlocked while the token is still valid, since those calls use it.
        /// Unauthenticate comes last.
        /// </summary>
        public void Dispose()
        {
            _serverAdapter.NotificationReceived -= _serverAdapterEventHandler;
            TerminatePendingTransfers();
            UnlockAllJobs();
            Unauthenticate();
        }

        #endregion

        private void Authenticate()
        {
            UserPermissions userPermissions = new UserPermissions();
            try
            {
                // The adapter fills userPermissions through the ref argument, but the filled value
                // is not kept.
                _authenticationToken = _serverAdapter.Authenticate(
                    _connectionID.NormalizedClientComputerName,
                    _connectionID.ClientIdentity.Name,
                    ref userPermissions);           
            }
            catch
            {
                // Resetting the token to 0 keeps Unauthenticate from using it before the exception
                // is rethrown.
                _authenticationToken = 0;
                throw;
            }
        }

        private void Unauthenticate()
        {
            if (_authenticationToken != 0)
            {
                _serverAdapter.Unauthenticate(_authenticationToken);
            }
        }

        #region Server Event Processing

        /// <summary>
        /// Picks a collision-free file name in the share's local folder and points TargetFile at
        /// the matching share path. Returns false when the info is null or the identity has no
        /// share.
        /// </summary>
        internal static bool ConvertLocalPathToShare(FileTransferInfo fileTransferInfo, System.Security.Principal.WindowsIdentity windowsIdentity)
        {
            bool successfull = false;

            if (fileTransferInfo != null)
            {
                SharePathInfo sharePathInfo = UserShareManager.GetInstance().GetShareInfo(windowsIdentity);
                
                if (sharePathInfo != null)
                {
                    sharePathInfo.FileName = GenerateUniqueFileName(fileTransferInfo, sharePathInfo.LocalPath);
                    fileTransferInfo.TargetFile = sharePathInfo.ShareFileName;
                    successfull = true;
                }
            }

            return successfull;
        }

        /// <summary>
        /// Reverse of ConvertLocalPathToShare: keeps only the file name of TargetFile and
        /// substitutes the share's local path. TargetFile is left unchanged when it is empty or no
        /// share exists.
        /// </summary>
        internal static void ConvertShareToLocalPath(FileTransferInfo fileTransferInfo, System.Security.Principal.WindowsIdentity windowsIdentity)
        {
            if (fileTransferInfo != null)
            {
                if (!string.IsNullOrEmpty(fileTransferInfo.TargetFile))
                {
                    SharePathInfo sharePathInfo = UserShareManager.GetInstance().GetShareInfo(windowsIdentity);

                    if (sharePathInfo != null)
                    {
                        sharePathInfo.FileName = Path.GetFileName(fileTransferInfo.TargetFile);
                        fileTransferInfo.TargetFile = sharePathInfo.LocalFileName;
                    }
                }
            }
        }

        private bool GenerateLocalTempPath(FileTransferInfo fileTransferInfo)
        {
            bool successfull = false;

            if (fileTransferInfo != null)
            {
                try
                {
                    // One folder per client computer and process under the adapter's temp path,
                    // for example "PC1_4711".
                    string localTempFilePath = System.IO.Path.Combine(_serverAdapter.TemporaryFilePath, string.Format("{0}_{1}", _connectionID.NormalizedClientComputerName, _connectionID.ClientProcessId));

                    if (!System.IO.Directory.Exists(localTempFilePath))
                    {
                        System.IO.Directory.CreateDirectory(localTempFilePath);
                    }

                    fileTransferInfo.TargetFile = System.IO.Path.Combine(localTempFilePath, GenerateUniqueFileName(fileTransferInfo, localTempFilePath));
                    successfull = true;
                }
                catch{}
            }
            
            return successfull;
        }

        internal void RegisterFileTransfer(FileTransferInfo fileTransferInfo)
        {
            // Called under the pending list's lock from the notification handler.
            _pendingFileTransfers.Add(fileTransferInfo);
        }

        internal void UnregisterFileTransfer(FileTransferInfo fileTransferInfo)
        {
            lock (_pendingFileTransfers.SyncObject)
            {
                foreach (FileTransferInfo request in _pendingFileTransfers)
                {
                    // Matching uses IFileRequest.IsEqual, and only the first matching entry is
                    // removed.
                    if (((IFileRequest)request).IsEqual(fileTransferInfo))
                    {
                        _pendingFileTransfers.Remove(request);
                        break;
                    }
                }     
            }
        }

        /// <summary>
        /// Copies the connection's normalized user and computer into the job. For embedded print
        /// data the same values go into the Raw, BarTender (plus its embedded DAT data) or
        /// UserDefined section. Other print types get only the job-level fields.
        /// </summary>
        internal void UpdateClientInfo(Job job)
        {
            if (job != null)
            {
                job.User = _connectionID.NormalizedClientUserName;
                job.Computer = _connectionID.NormalizedClientComputerName;

                if (CoreJob.IsPrintEmbedded(job))
                {
                    switch (job.PrintJob.Type)
                    {
                        case PrintType.Raw:
                            job.PrintJob.RawData.User = job.User;
                            job.PrintJob.RawData.Computer = job.Computer;
                            break;
                        case PrintType.BarTender:
                            job.PrintJob.LabelData.User = job.User;
                            job.PrintJob.LabelData.Computer = job.Computer;

                            if (CoreJob.IsDATEmbedded(job))
                            {
                                job.PrintJob.LabelData.Data.User = job.User;
                                job.PrintJob.LabelData.Data.Computer = job.Computer;
                            }
                            break;
                        case PrintType.UserDefined:
                            job.PrintJob.UserDefinedData.User = job.User;
                            job.PrintJob.UserDefinedData.Computer = job.Computer;
                            break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Builds "Job{number}_{source file name}", using "image.img" when the source has no file
        /// name. If that name is taken, tick counts are inserted and retried until a free name is
        /// found. Job 7 with source "C:\x\a.iso" gives "Job7_a.iso", or "Job7_&lt;ticks&gt;_a.iso"
        /// on a clash. Returns null for null info or an empty folder.
        /// </summary>
        internal static string GenerateUniqueFileName(FileTransferInfo fileTransferInfo, string localPath)
        {
            string fileName = null;

            if ((fileTransferInfo != null) && (!string.IsNullOrEmpty(localPath)))
            {
                string sourceFileName = Path.GetFileName(fileTransferInfo.SourceFile);
                if( string.IsNullOrEmpty( sourceFileName ))
                {
                    sourceFileName = "image.img";
                }

                string uniqueFileName = string.Format("Job{0}_{1}", fileTransferInfo.JobID.JobNumber, sourceFileName);

                if (!File.Exists(Path.Combine(localPath, uniqueFileName)))
                {
                    fileName = uniqueFileName;
                }
                else
                {
                    do
                    {
                        uniqueFileName = string.Format("Job{0}_{1}_{2}", fileTransferInfo.JobID.JobNumber, DateTime.Now.Ticks.ToString(), sourceFileName);
                    }
                    while (File.Exists(Path.Combine(localPath, uniqueFileName)));

                    fileName = uniqueFileName;
                }
            }

            return fileName;
        }

        #endregion

        /// <summary>
        /// Notifications other than GetFile are forwarded unchanged. For GetFile, the target path
        /// is prepared under the pending-list lock, and a share is created only when no transfer is
        /// pending yet. If preparation succeeds, the transfer is registered and the notification
        /// forwarded. Otherwise the transfer is reported as Failed/Internal and subscribers never
        /// see it.
        /// </summary>
        private void ServerAdapter_NotificationReceived(object sender, ServerAdapterEventArgs args)
        {
            if (IsNotificationIntendedForClient(args))
            {
                bool success = true;

                if (IsGetFileNotification(args.ServerEventArgs.MessageId))
                {
                    lock (_pendingFileTransfers.SyncObject)
                    {
                        if (IsClientLocal())
                        {

                            success = GenerateLocalTempPath(args.ServerEventArgs.Element as FileTransferInfo);
                        }
                        else
                        {
                            if (_pendingFileTransfers.Count == 0)
                            {
                                Reporting.PrintDebugMessage(this, LogicLogType.Info, "ServerAdapter_NotificationReceived: Creating share for process '{0}'.", _connectionID.ClientProcessId);
                                success = UserShareManager.GetInstance().CreateShare(_connectionID.ClientIdentity);
                            }
                            if (success)
                            {
                                success = ConvertLocalPathToShare(args.ServerEventArgs.Element as FileTransferInfo, _connectionID.ClientIdentity);
                            }
                        }

                        if (success) 
                        {
                            RegisterFileTransfer(args.ServerEventArgs.Element as FileTransferInfo);
                            Reporting.PrintMessage(this, LogicLogType.Info, LogicLogLevel.Debug, "Initializing file transfer for client process '{0}'.", _connectionID.ClientProcessId);
                        }
                    }
                }

                if (success)
                {
                    if (NotificationReceived != null)
                    {
                        NotificationReceived(sender, args);
                    }
                }
                else // can't get a temp location
                {
                    FileTransferInfo transferInfo = args.ServerEventArgs.Element as FileTransferInfo;
                    if (transferInfo != null)
                    {
                        transferInfo.Status = TransferStatus.Failed;
                        transferInfo.Error = TransferError.Internal;
                        _serverAdapter.UpdateTransferProgress(transferInfo, _authenticationToken);
                    }
                }
            }
        }

        private bool IsClientLocal()
        {
            // Case-insensitive comparison of this machine's name with the client's normalized
            // computer name.
            return (string.Compare(System.Environment.MachineName, _connectionID.NormalizedClientComputerName,true) == 0);
        }

        /// <summary>
        /// GetFile and AbortFile are accepted only when their client handle equals this unit's
        /// token. Every other message goes to all units. Null arguments give false.
        /// </summary>
        private bool IsNotificationIntendedForClient(ServerAdapterEventArgs serverAdapterEventArgs)
        {
            bool isIntended = false;

            if ((serverAdapterEventArgs != null) && (serverAdapterEventArgs.ServerEventArgs != null))
            {
                if (IsGetFileNotification(serverAdapterEventArgs.ServerEventArgs.MessageId) ||
                    IsAbortFileNotification(serverAdapterEventArgs.ServerEventArgs.MessageId))
                {
                    isIntended = (_authenticationToken == serverAdapterEventArgs.ClientAuthenticationHandle);
                }
                else
                {
                    isIntended = true;
                }
            }

            return isIntended;
        }

        #region Helpers

        internal static bool IsAbortFileNotification(MessageType messageType)
        {
            return messageType == MessageType.AbortFile;
        }

        internal static bool IsGetFileNotification(MessageType messageType)
        {
            return messageType == MessageType.GetFile;
        }

        /// <summary>
        /// Deletion errors are logged as warnings and not rethrown, so cleanup loops keep going.
        /// </summary>
        internal static void SafeRemoveFile(string filePath)
        {
            if (!string.IsNullOrEmpty(filePath))
            {
                try
                {
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }
                }
                catch (Exception exp)
                {
                    Reporting.PrintMessage("ProductionUnit", LogicLogType.Warning, LogicLogLevel.Normal, "Failed to remove temporary file '{0}'. {1}", filePath, exp.Message);
                }
            }
        }

        #endregion

        #region Testing Support Code

        /// <summary>
        /// Exposes internal lists so tests can inspect lock and transfer bookkeeping.
        /// </summary>
        internal Threading.SynchronizedList<int> _ListOfLockedJobs_TestOnly
        {
            get
            {
                return _listOfLockedJobs;
            }
        }

        internal Threading.SynchronizedList<FileTransferInfo> _PendingTransfers_TestOnly
        {
            get
            {
                return _pendingFileTransfers;
            }
        }

        #endregion
    }
}
