using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Security.Principal;
using System.Threading;
using ClusterInterfaces;
using PoINT.Net;
using PoINT.Net.Enums;
using PoINT.Net.Flags;

namespace PoINT.ClusterSvc
{
    /// <summary>
    /// Some flags for indicating which file should be transfered
    /// </summary>
    [Flags]
    public enum ClusterJobFileTransferFlags
    {
        /// <summary>
        /// Values are bits and may be combined; 0x08 is not used.
        /// </summary>
        TransferNone = 0x00,
        TransferImageFile = 0x01,
        TransferProjFile = 0x02,
        FormattingImage = 0x04,
        TransferPrintFile = 0x10,
        TransferDatFile = 0x20
    };

    /// <summary>
    /// Order of members gives their numeric values, starting at zero.
    /// </summary>
    public enum ClusterJobTransferStatus
    {
        TransferPending,
        TransferRequested,
        TransferInProgress,
        TransferCancelPending,
        TransferComplete,
        TransferStopped
    }

    /// <summary>
    /// A job of the cluster unit: the client's job, the parts it is split into on the member
    /// units and the files it needs, which are relayed from the client through the job's folder
    /// to the units. Kept in jobs.cfg by the job manager, so everything but the two message
    /// delegates and the pending file requests is serialized.
    /// </summary>
    [Serializable]
    public class ClusterJob
    {
        #region Nested types

        /// <summary>
        /// State of the transfer of the client's files into the job's folder.
        /// </summary>
        public enum FileTransferStates
        {
            FileTransferPending,
            FileTransferInProgress,
            FileTransferComplete,
            FileTransferFailed
        }

        /// <summary>
        /// One file of the job: where the client has it and where the cluster keeps its copy.
        /// </summary>
        [Serializable]
        private class JobFile
        {
            public ClusterJobFileTransferFlags Flag;
            public string ClientFilePath;
            public string LocalFilePath;
            public ClusterJobTransferStatus Status = ClusterJobTransferStatus.TransferPending;
        }

        #endregion

        #region Private Fields

        private Job job;
        private List<ServerJob> jobParts = new List<ServerJob>();
        private string folder;
        private string logFile;
        /// <summary>
        /// The SID in its string form, as SecurityIdentifier is not serializable.
        /// </summary>
        private string clientSID;
        private List<JobFile> jobFiles = new List<JobFile>();
        private FileTransferStates fileTransferStatus;
        private long dataLength;
        private bool splittable;
        private bool splitted;
        private bool splitForFailover;
        private bool failoverEnabled;
        private bool usesSerialNumber;
        private bool stopped = true;
        private bool finishLogged;
        private bool forwardNextOIRequest = true;
        private Job.JobId lastOIRequestId;
        [NonSerialized]
        private SendProgressMessageHandler sendProgressMessage;
        [NonSerialized]
        private SendGetFilesMessageHandler sendGetFile;
        /// <summary>
        /// The requests sent to the client; a job whose files are not all in its folder is not
        /// kept over a restart, so they need not be serialized.
        /// </summary>
        [NonSerialized]
        private List<SimpleFileRequest> clientRequests;

        #endregion

        #region Constructor

        /// <summary>
        /// Takes a copy of the client's job under the cluster's job id. The job's files are
        /// listed with the names their copies get in the folder; the job log is written there too.
        /// </summary>
        public ClusterJob(Job job, Job.JobId jobId, string folder, SecurityIdentifier clientSID)
        {
            if (job == null) throw new ArgumentNullException("job");
            if (jobId == null) throw new ArgumentNullException("jobId");

            this.job = new Job();
            this.job.Copy(job);
            this.job.Id = jobId;
            this.folder = folder;
            this.logFile = Path.Combine(folder, String.Format("Job_{0}.log", jobId.JobNumber));
            this.clientSID = (clientSID != null) ? clientSID.Value : null;
            this.splittable = (job.Flags & JobFlags.IsSplittable) == JobFlags.IsSplittable;

            AddJobFile(ClusterJobFileTransferFlags.TransferImageFile, job.ImageFile);
            AddJobFile(ClusterJobFileTransferFlags.TransferProjFile, job.ProjectFile);
            AddJobFile(ClusterJobFileTransferFlags.TransferPrintFile, GetPrintFile(job.PrintJob));
            AddJobFile(ClusterJobFileTransferFlags.TransferDatFile, GetDataFile(job.PrintJob));

            fileTransferStatus = (jobFiles.Count > 0) ? FileTransferStates.FileTransferPending : FileTransferStates.FileTransferComplete;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The job as the client sees it: the parts' states and counts merged.
        /// </summary>
        public Job Job
        {
            get { return job; }
        }

        public ServerJob[] JobParts
        {
            get { return jobParts.ToArray(); }
        }

        public string LogFile
        {
            get { return logFile; }
        }

        /// <summary>
        /// Size of the job's image in the job's folder, 0 until it is there.
        /// </summary>
        public long DataLength
        {
            get { return dataLength; }
        }

        public bool Splittable
        {
            get { return splittable; }
            set { splittable = value; }
        }

        public bool Splitted
        {
            get { return splitted; }
            set { splitted = value; }
        }

        public bool SplitForFailover
        {
            get { return splitForFailover; }
            set { splitForFailover = value; }
        }

        public bool FailoverEnabled
        {
            get { return failoverEnabled; }
            set { failoverEnabled = value; }
        }

        /// <summary>
        /// The parts number their discs on: each part starts where the one before ends.
        /// </summary>
        public bool UsesSerialNumber
        {
            get { return usesSerialNumber; }
            set { usesSerialNumber = value; }
        }

        /// <summary>
        /// True until the job is started and after it has been stopped or cancelled.
        /// </summary>
        public bool Stopped
        {
            get { return stopped; }
        }

        public bool FileTransferComplete
        {
            get { return fileTransferStatus == FileTransferStates.FileTransferComplete; }
        }

        public FileTransferStates FileTransferStatus
        {
            get { return fileTransferStatus; }
        }

        /// <summary>
        /// False once an operator request of this job went to the client, until the job is
        /// started again.
        /// </summary>
        public bool ForwardNextOIRequest
        {
            get { return forwardNextOIRequest; }
            set { forwardNextOIRequest = value; }
        }

        public Job.JobId LastOIRequestId
        {
            get { return lastOIRequestId; }
            set { lastOIRequestId = value; }
        }

        public SendProgressMessageHandler SendProgressMessage
        {
            get { return sendProgressMessage; }
            set { sendProgressMessage = value; }
        }

        public SendGetFilesMessageHandler SendGetFile
        {
            get { return sendGetFile; }
            set { sendGetFile = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// A unit's job is the same job as long as it has the same id, copies and image. A part
        /// of a job without an image holds none (null), the unit's copy an empty path.
        /// </summary>
        public static bool AreJobsEqual(Job job1, Job job2)
        {
            bool equal = false;

            if (job1 != null && job2 != null && job1.Id != null)
            {
                equal = job1.Id.IsEqual(job2.Id) &&
                        job1.NumCopies == job2.NumCopies &&
                        String.Compare(job1.ImageFile ?? String.Empty, job2.ImageFile ?? String.Empty, true) == 0;
            }
            return equal;
        }

        /// <summary>
        /// Adds parts (the splitter leaves unused entries null); with startJobParts they go to
        /// their units at once, else with the next StartJobParts.
        /// </summary>
        public void AddJobParts(ServerJob[] parts, bool startJobParts)
        {
            foreach (ServerJob part in parts)
            {
                if (part != null)
                {
                    jobParts.Add(part);
                }
            }

            if (startJobParts)
            {
                StartJobParts();
            }
        }

        /// <summary>
        /// Adds the parts not yet on a unit to their units, started. A part its unit refuses stays
        /// unassigned, which the job manager takes as a reason for failover.
        /// </summary>
        public void StartJobParts()
        {
            foreach (ServerJob part in jobParts)
            {
                if (part.Status == ServerJobStatus.Unassigned && part.Unit != null)
                {
                    try
                    {
                        int jobNo = part.Unit.AddJob(part.Job);
                        part.Job.Id = new Job.JobId(part.Unit.ServerInfo, jobNo);
                        part.Status = ServerJobStatus.Assigned;
                        Reporting.LogMessage(this, logFile, LogType.Info, LogLevel.Error, LogMessageID.AssignJobSucceeded, part.Job.NumCopies, part.Job.Id.ServerName, jobNo);
                    }
                    catch (Exception e)
                    {
                        Reporting.LogException(this, logFile, LogType.Error, LogLevel.Error, LogMessageID.ErrorAssignJobFailed, e, part.Job.NumCopies);
                    }
                }
            }
        }

        /// <summary>
        /// Puts newPart in the place of oldPart: it takes the copies oldPart has not done (and
        /// their serial numbers) and goes to its unit at once. oldPart is taken off its unit where
        /// the unit still answers.
        /// </summary>
        public void ReassignJobPart(ServerJob oldPart, ServerJob newPart)
        {
            RemoveFromUnit(oldPart);
            oldPart.Status = ServerJobStatus.Reassigned;

            int done = oldPart.Job.NumDone;
            newPart.Job.NumCopies = oldPart.Job.NumCopies - done;
            newPart.Job.NumDone = 0;
            newPart.Job.NumBusy = 0;
            newPart.Job.NumBad = 0;
            newPart.Job.TotalProgressInPercent = 0;
            if (usesSerialNumber)
            {
                AdvanceSerialNumbers(newPart.Job, done);
            }
            newPart.Status = ServerJobStatus.Unassigned;
            jobParts.Add(newPart);

            StartJobParts();
            if (newPart.Status == ServerJobStatus.Assigned)
            {
                Reporting.LogMessage(this, logFile, LogType.Info, LogLevel.Error, LogMessageID.FailoverSucceeded, oldPart.Job.Id.ServerName, newPart.Job.Id.ServerName, newPart.Job.NumCopies);
            }
        }

        /// <summary>
        /// When a part is done while another still has copies that are not on the recorder, half
        /// of those go to the unit of the done part: the slower part is cut down, and a new part
        /// with the copies cut off (and their serial numbers) is started on the free unit.
        /// </summary>
        public void RebalanceJobParts()
        {
            List<ServerJob> running = new List<ServerJob>();
            List<ServerJob> done = new List<ServerJob>();

            foreach (ServerJob part in jobParts)
            {
                if (part.Status == ServerJobStatus.Done)
                {
                    done.Add(part);
                }
                else if (part.Status == ServerJobStatus.Running || part.Status == ServerJobStatus.Queued)
                {
                    running.Add(part);
                }
            }

            if (running.Count == 0 || done.Count == 0)
            {
                return;
            }

            // The part that is furthest behind gives copies to the unit that finished first.
            running.Sort(new SortByMaxProgress());
            done.Sort(new SortByMinProgress());
            ServerJob slowPart = running[0];
            IProductionUnit freeUnit = null;
            foreach (ServerJob part in done)
            {
                if (part.Unit != null && !IsUnitBusy(part.Unit))
                {
                    freeUnit = part.Unit;
                    break;
                }
            }

            int copiesLeft = slowPart.Job.NumCopies - slowPart.Job.NumDone - slowPart.Job.NumBusy;
            if (freeUnit == null || copiesLeft < 2)
            {
                return;
            }

            int copiesMoved = copiesLeft / 2;
            try
            {
                Job shortened = new Job();
                shortened.Copy(slowPart.Job);
                shortened.NumCopies -= copiesMoved;
                slowPart.Unit.ModifyJob(shortened);

                ServerJob newPart = new ServerJob(slowPart.Job);
                newPart.Job.Id = new Job.JobId(job.Id);
                newPart.Job.NumCopies = copiesMoved;
                newPart.Job.NumDone = 0;
                newPart.Job.NumBusy = 0;
                newPart.Job.NumBad = 0;
                newPart.Job.TotalProgressInPercent = 0;
                if (usesSerialNumber)
                {
                    AdvanceSerialNumbers(newPart.Job, shortened.NumCopies);
                }
                newPart.Unit = freeUnit;
                slowPart.Job.NumCopies = shortened.NumCopies;

                Reporting.LogMessage(this, logFile, LogType.Info, LogLevel.Error, LogMessageID.RebalancingSucceeded, copiesMoved, slowPart.Job.Id.ServerName, freeUnit.ServerInfo.ServerName);
                AddJobParts(new ServerJob[] { newPart }, true);
            }
            catch (Exception e)
            {
                Reporting.LogException(this, logFile, LogType.Warning, LogLevel.Normal, LogMessageID.ErrorRebalancingFailed, e, slowPart.Job.Id.ServerName);
            }
        }

        /// <summary>
        /// Takes all parts off their units and deletes the job's folder.
        /// </summary>
        public void RemoveJobParts()
        {
            foreach (ServerJob part in jobParts)
            {
                RemoveFromUnit(part);
            }
            jobParts.Clear();

            try
            {
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
            catch (Exception e)
            {
                Reporting.LogException(this, LogType.Warning, LogLevel.Normal, LogMessageID.ErrorDeleteTempPathFailed, e, folder);
            }
        }

        /// <summary>
        /// Takes over the client's changes. A change of the number of copies goes to the last part
        /// that is not done; a unit that refuses it makes the call fail.
        /// </summary>
        public void ModifyJob(Job modifiedJob)
        {
            int additionalCopies = modifiedJob.NumCopies - job.NumCopies;
            Job.JobId jobId = new Job.JobId(job.Id);

            job.Copy(modifiedJob);
            job.Id = jobId;

            if (additionalCopies != 0)
            {
                Reporting.LogMessage(this, logFile, LogType.Info, LogLevel.Error, LogMessageID.NumberOfCopiesChanged, job.NumCopies - additionalCopies, job.NumCopies);

                ServerJob lastPart = null;
                foreach (ServerJob part in jobParts)
                {
                    if (part.Status != ServerJobStatus.Reassigned && part.Status != ServerJobStatus.Done)
                    {
                        lastPart = part;
                    }
                }

                if (lastPart != null)
                {
                    if (lastPart.Status != ServerJobStatus.Unassigned && lastPart.Unit != null)
                    {
                        Job partJob = new Job();
                        partJob.Copy(lastPart.Job);
                        partJob.NumCopies += additionalCopies;
                        try
                        {
                            lastPart.Unit.ModifyJob(partJob);
                        }
                        catch (Exception e)
                        {
                            Reporting.LogException(this, logFile, LogType.Error, LogLevel.Error, LogMessageID.ErrorModifyJobFailed, e, lastPart.Job.Id.ServerName);
                            throw;
                        }
                    }
                    lastPart.Job.NumCopies += additionalCopies;
                }
            }
        }

        /// <summary>
        /// Start, stop or cancel the job: the action goes to every part on a unit. A job without
        /// parts only takes the state, its parts are made when the job manager starts it.
        /// </summary>
        public void SetJobStatus(JobAction action)
        {
            stopped = (action != JobAction.Start);
            if (action == JobAction.Start)
            {
                forwardNextOIRequest = true;
                lastOIRequestId = null;
                if (fileTransferStatus == FileTransferStates.FileTransferFailed)
                {
                    fileTransferStatus = FileTransferStates.FileTransferPending;
                }
            }

            bool onUnit = false;
            foreach (ServerJob part in jobParts)
            {
                if (IsOnUnit(part) && part.Status != ServerJobStatus.Done)
                {
                    onUnit = true;
                    try
                    {
                        part.Unit.SetJobStatus(new int[] { part.Job.Id.JobNumber }, action);
                    }
                    catch (Exception e)
                    {
                        Reporting.LogException(this, logFile, LogType.Error, LogLevel.Error, LogMessageID.ErrorStartJobFailed, e, part.Job.Id.ServerName, action);
                    }
                }
            }

            if (!onUnit && job.State != JobState.Finished)
            {
                switch (action)
                {
                    case JobAction.Start: job.State = JobState.Standby; break;
                    case JobAction.Stop: job.State = JobState.Stopped; break;
                    case JobAction.Break: job.State = JobState.Failed; break;
                }
            }
        }

        /// <summary>
        /// Reads each part back from its unit and merges them into the job; the client is told
        /// when that changed the job.
        /// </summary>
        public void UpdateJobStatus()
        {
            foreach (ServerJob part in jobParts)
            {
                if (part.Status != ServerJobStatus.Unassigned && part.Status != ServerJobStatus.Reassigned)
                {
                    int doneBefore = part.Job.NumDone;
                    part.Update();
                    if (part.SrvIdValid && !part.ConnectionError)
                    {
                        UpdatePartStatus(part, doneBefore);
                    }
                }
            }

            if (MergeJobParts() && sendProgressMessage != null)
            {
                sendProgressMessage(job);
            }
        }

        /// <summary>
        /// Takes over a job a unit reported in a notification, if it is one of the parts.
        /// </summary>
        public void UpdateServerJobStatus(Job serverJob)
        {
            foreach (ServerJob part in jobParts)
            {
                if (part.Status != ServerJobStatus.Reassigned && IsOnUnit(part) && part.Job.Id.IsEqual(serverJob.Id))
                {
                    int doneBefore = part.Job.NumDone;
                    part.Job.Copy(serverJob);
                    UpdatePartStatus(part, doneBefore);
                    MergeJobParts();
                    break;
                }
            }
        }

        /// <summary>
        /// Binds the parts to the units after the list of units changed or the job was read from
        /// jobs.cfg: a part on a unit by its job id, a part not yet on a unit by the unit chosen
        /// for it. A part whose unit is gone has none.
        /// </summary>
        public void UpdateJobProductionUnits(IProductionUnit[] units)
        {
            foreach (ServerJob part in jobParts)
            {
                ServerInfo partServer = null;
                try
                {
                    if (part.Status != ServerJobStatus.Unassigned)
                    {
                        partServer = part.Job.Id;
                    }
                    else if (part.Unit != null)
                    {
                        partServer = part.Unit.ServerInfo;
                    }
                }
                catch
                {
                }

                IProductionUnit found = null;
                if (partServer != null)
                {
                    foreach (IProductionUnit unit in units)
                    {
                        try
                        {
                            if (unit.ServerInfo.IsEqual(partServer))
                            {
                                found = unit;
                                break;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                part.Unit = found;
            }
        }

        /// <summary>
        /// Asks the client for the job's files: one GetFile request each, to be copied into the
        /// job's folder.
        /// </summary>
        public void TransferFilesFromClient()
        {
            if (sendGetFile == null)
            {
                return;
            }

            fileTransferStatus = FileTransferStates.FileTransferInProgress;
            clientRequests = new List<SimpleFileRequest>();
            Reporting.LogMessage(this, logFile, LogType.Info, LogLevel.Error, LogMessageID.StartFileTransferToLBServer, jobFiles.Count);

            foreach (JobFile jobFile in jobFiles)
            {
                SimpleFileRequest request = new SimpleFileRequest(jobFile.ClientFilePath, jobFile.LocalFilePath, job.Id);
                jobFile.Status = ClusterJobTransferStatus.TransferRequested;
                clientRequests.Add(request);
                sendGetFile(job, request);
            }
        }

        /// <summary>
        /// Progress of a copy from the client into the job's folder. False tells the client to
        /// stop: the transfer is unknown, has failed or the job has been stopped. The job's files
        /// are complete when the last one is.
        /// </summary>
        public bool UpdateTransferProgress(FileTransferInfo fileTransferInfo)
        {
            JobFile jobFile = null;
            if (clientRequests != null)
            {
                for (int i = 0; i < clientRequests.Count; i++)
                {
                    if (clientRequests[i].IsEqual(fileTransferInfo))
                    {
                        jobFile = jobFiles[i];
                        break;
                    }
                }
            }

            if (jobFile == null || fileTransferStatus != FileTransferStates.FileTransferInProgress)
            {
                return false;
            }

            bool goOn = true;
            switch (fileTransferInfo.Status)
            {
                case TransferStatus.Continue:
                    jobFile.Status = stopped ? ClusterJobTransferStatus.TransferCancelPending : ClusterJobTransferStatus.TransferInProgress;
                    goOn = !stopped;
                    break;

                case TransferStatus.Complete:
                    jobFile.Status = ClusterJobTransferStatus.TransferComplete;
                    Reporting.LogMessage(this, logFile, LogType.Info, LogLevel.Error, LogMessageID.FileTransferSucceeded, jobFile.ClientFilePath, jobFile.LocalFilePath);
                    FileInfo localFile = new FileInfo(jobFile.LocalFilePath);
                    if (jobFile.Flag == ClusterJobFileTransferFlags.TransferImageFile && localFile.Exists)
                    {
                        dataLength = localFile.Length;
                    }
                    if (jobFiles.TrueForAll(delegate(JobFile f) { return f.Status == ClusterJobTransferStatus.TransferComplete; }))
                    {
                        fileTransferStatus = FileTransferStates.FileTransferComplete;
                    }
                    break;

                default:
                    jobFile.Status = ClusterJobTransferStatus.TransferStopped;
                    fileTransferStatus = FileTransferStates.FileTransferFailed;
                    Reporting.LogMessage(this, logFile, LogType.Error, LogLevel.Error, LogMessageID.ErrorFileTransferFailedToClusterServer, jobFile.ClientFilePath, fileTransferInfo.Error);
                    goOn = false;
                    break;
            }

            if (sendProgressMessage != null)
            {
                sendProgressMessage(job);
            }
            return goOn;
        }

        /// <summary>
        /// A unit asks for a file of its part: the copy in the job's folder is copied to where the
        /// unit wants it, in the background, reporting progress and the end to the unit.
        /// </summary>
        public void StartFileTransferToServerUnit(IFileRequest fileRequest)
        {
            ServerJob serverJob = null;
            foreach (ServerJob part in jobParts)
            {
                if (part.Status != ServerJobStatus.Reassigned && IsOnUnit(part) && part.Job.Id.IsEqual(fileRequest.JobID))
                {
                    serverJob = part;
                    break;
                }
            }

            if (serverJob == null || serverJob.Unit == null)
            {
                return;
            }

            string sourceFile = GetLocalFilePath(fileRequest.SourceFilePath);
            string targetFile = fileRequest.TargetFilePath;
            ClusterFileRequest request = new ClusterFileRequest(fileRequest, serverJob);
            serverJob.TransferSucceeded = false;

            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    PoINT.IO.File.CopyFileEx(sourceFile, targetFile, request.ProgressHandler);
                    request.SignalCompletion(TransferStatus.Complete, TransferError.None);
                }
                catch (Win32Exception e)
                {
                    Reporting.LogException(this, logFile, LogType.Error, LogLevel.Error, LogMessageID.ErrorFileTransferFailedToProductionUnit, e, sourceFile, serverJob.Job.Id.ServerName);
                    request.SignalCompletion(TransferStatus.Failed, MapTransferError(e.NativeErrorCode));
                }
            });
        }

        /// <summary>
        /// Names of the job's copies in its folder: the print file, the data file the label takes
        /// its records from (the job's serial numbers), null where the job has none, and the job
        /// log.
        /// </summary>
        public void CreateLocalFileNames(out string infoFilePath, out string serialFilePath, out string jobLogFilePath)
        {
            infoFilePath = GetLocalFileName(GetPrintFile(job.PrintJob));
            serialFilePath = GetLocalFileName(GetDataFile(job.PrintJob));
            jobLogFilePath = logFile;
        }

        #endregion

        #region Private Helper Functions

        private void AddJobFile(ClusterJobFileTransferFlags flag, string clientFilePath)
        {
            if (!String.IsNullOrEmpty(clientFilePath))
            {
                JobFile jobFile = new JobFile();
                jobFile.Flag = flag;
                jobFile.ClientFilePath = clientFilePath;
                jobFile.LocalFilePath = GetLocalFileName(clientFilePath);
                jobFiles.Add(jobFile);
            }
        }

        private static string GetPrintFile(PrintJob printJob)
        {
            switch (printJob.Type)
            {
                case PrintType.Raw: return printJob.RawData.File;
                case PrintType.BarTender: return printJob.LabelData.File;
                case PrintType.UserDefined: return printJob.UserDefinedData.File;
                default: return null;
            }
        }

        private static string GetDataFile(PrintJob printJob)
        {
            if (printJob.Type == PrintType.BarTender && !printJob.LabelData.IsOdbc)
            {
                return printJob.LabelData.Data.File;
            }
            return null;
        }

        /// <summary>
        /// The copy of a client's file in the job's folder, under the file's name; the client may
        /// name it in either kind of path.
        /// </summary>
        private string GetLocalFileName(string clientFilePath)
        {
            if (String.IsNullOrEmpty(clientFilePath))
            {
                return null;
            }
            string fileName = clientFilePath.Substring(clientFilePath.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
            return Path.Combine(folder, fileName);
        }

        /// <summary>
        /// A unit names the file as the client did; the cluster has it in the job's folder.
        /// </summary>
        private string GetLocalFilePath(string clientFilePath)
        {
            foreach (JobFile jobFile in jobFiles)
            {
                if (String.Compare(jobFile.ClientFilePath, clientFilePath, true) == 0)
                {
                    return jobFile.LocalFilePath;
                }
            }
            return clientFilePath;
        }

        private static TransferError MapTransferError(int nativeErrorCode)
        {
            switch ((PoINT.IO.File.NativeErrorCodes)nativeErrorCode)
            {
                case PoINT.IO.File.NativeErrorCodes.ERROR_CANCELLED:
                case PoINT.IO.File.NativeErrorCodes.ERROR_REQUEST_ABORTED:
                    return TransferError.Aborted;
                case PoINT.IO.File.NativeErrorCodes.ERROR_DISK_FULL:
                case PoINT.IO.File.NativeErrorCodes.ERROR_HANDLE_DISK_FULL:
                    return TransferError.NoSpace;
                case PoINT.IO.File.NativeErrorCodes.ERROR_ACCESS_DENIED:
                    return TransferError.AccessDenied;
                case PoINT.IO.File.NativeErrorCodes.ERROR_FILE_NOT_FOUND:
                case PoINT.IO.File.NativeErrorCodes.ERROR_PATH_NOT_FOUND:
                    return TransferError.SourceNotFound;
                default:
                    return TransferError.IO;
            }
        }

        /// <summary>
        /// Moves the serial and record numbers of a part on by the copies before it.
        /// </summary>
        private void AdvanceSerialNumbers(Job partJob, int copiesBefore)
        {
            if (partJob.PrintJob.LEStartSerialNumber != UInt32.MaxValue)
            {
                partJob.PrintJob.LEStartSerialNumber += (ulong)copiesBefore;
            }
            if (partJob.PrintJob.IncrementSerialNumber)
            {
                partJob.PrintJob.StartSerialNumber += (uint)copiesBefore;
            }
        }

        private static bool IsOnUnit(ServerJob part)
        {
            return part.Status != ServerJobStatus.Unassigned && part.Unit != null;
        }

        private bool IsUnitBusy(IProductionUnit unit)
        {
            foreach (ServerJob part in jobParts)
            {
                if (part.Unit == unit && (part.Status == ServerJobStatus.Running || part.Status == ServerJobStatus.Queued || part.Status == ServerJobStatus.Assigned))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Stops a part and takes it off its unit; a unit that no longer answers is left as it is.
        /// </summary>
        private void RemoveFromUnit(ServerJob part)
        {
            if (IsOnUnit(part) && part.SrvIdValid)
            {
                int[] jobNumbers = new int[] { part.Job.Id.JobNumber };
                try
                {
                    if (part.Status != ServerJobStatus.Done)
                    {
                        part.Unit.SetJobStatus(jobNumbers, JobAction.Stop);
                    }
                    part.Unit.RemoveJob(part.Job.Id.JobNumber);
                }
                catch (Exception e)
                {
                    Reporting.LogException(this, logFile, LogType.Warning, LogLevel.Normal, LogMessageID.ErrorRemoveJobFailed, e, part.Job.Id.ServerName);
                }
            }
        }

        /// <summary>
        /// The part's status from its job's state on the unit; the discs it newly finished count
        /// for its unit.
        /// </summary>
        private void UpdatePartStatus(ServerJob part, int doneBefore)
        {
            switch (part.Job.State)
            {
                case JobState.Finished: part.Status = ServerJobStatus.Done; break;
                case JobState.Failed: part.Status = ServerJobStatus.Error; break;
                case JobState.Stopped: part.Status = ServerJobStatus.Stopped; break;
                case JobState.Virginal: part.Status = ServerJobStatus.Assigned; break;
                case JobState.Standby: part.Status = ServerJobStatus.Queued; break;
                default: part.Status = ServerJobStatus.Running; break;
            }

            if (part.Job.NumDone > doneBefore && part.Unit != null)
            {
                UnitManager.GetInstance().IncrementNoOfProducedMedia(part.Unit, part.Job.NumDone - doneBefore);
            }
        }

        /// <summary>
        /// Merges the parts into the job: the discs done and bad of all parts (a reassigned part
        /// keeps those it did), the busy ones and the progress of the parts still in play, and the
        /// state of the part least far on: running, queued, stopped, failed, new; finished only
        /// when all are. Returns whether the job changed.
        /// </summary>
        private bool MergeJobParts()
        {
            int numDone = 0, numBad = 0, numBusy = 0;
            double copiesProgressed = 0;
            JobState state = JobState.Finished;
            bool anyActive = false;
            DateTime terminationTime = DateTime.MinValue;

            foreach (ServerJob part in jobParts)
            {
                numDone += part.Job.NumDone;
                numBad += part.Job.NumBad;
                if (part.Status == ServerJobStatus.Reassigned)
                {
                    copiesProgressed += part.Job.NumDone;
                    continue;
                }

                anyActive = true;
                numBusy += part.Job.NumBusy;
                copiesProgressed += part.Job.TotalProgressInPercent * part.Job.NumCopies / 100.0;
                if (part.Job.TerminationTime > terminationTime)
                {
                    terminationTime = part.Job.TerminationTime;
                }
                if (GetStateRank(part.Job.State) < GetStateRank(state))
                {
                    state = part.Job.State;
                    job.ExecutionError = part.Job.ExecutionError;
                }
            }

            if (!anyActive)
            {
                return false;
            }

            uint progress = (job.NumCopies > 0) ? (uint)Math.Min(100, copiesProgressed * 100 / job.NumCopies) : 0;
            bool changed = job.State != state || job.NumDone != numDone || job.NumBad != numBad ||
                           job.NumBusy != numBusy || job.TotalProgressInPercent != progress;

            job.State = state;
            job.NumDone = numDone;
            job.NumBad = numBad;
            job.NumBusy = numBusy;
            job.TotalProgressInPercent = progress;

            if (state == JobState.Finished)
            {
                job.TerminationTime = terminationTime;
                if (!finishLogged)
                {
                    finishLogged = true;
                    Reporting.LogMessage(this, logFile, LogType.Info, LogLevel.Error, LogMessageID.JobFinished, job.Id.JobNumber);
                    Reporting.LogMessage(this, logFile, LogType.Info, LogLevel.Error, LogMessageID.NumberOfProducedMedia, numDone, numBad);
                }
            }
            return changed;
        }

        private static int GetStateRank(JobState state)
        {
            switch (state)
            {
                case JobState.Finished: return 5;
                case JobState.Virginal: return 4;
                case JobState.Failed: return 3;
                case JobState.Stopped: return 2;
                case JobState.Standby: return 1;
                default: return 0;
            }
        }

        #endregion
    }
}
