/*
 * Runs file copies and recorder image-formatting jobs on background workers and reports their
 * progress. It also lets callers cancel them by job id. The public static methods go through one
 * lazily created instance whose dictionary maps each job id to its running worker, and one static
 * lock guards that dictionary. A worker is registered before it starts, runs either a plain copy
 * or an image recording in DoWork, and is unregistered in RunWorkerCompleted. Progress goes to the
 * job's production unit, or, for local job ids during image formatting, to the static
 * ProgressReported event.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using PoINT.AVSDK;
using PoINT.AVSDK.Base;
using PoINT.IO;
using PoINT.DORRODOR.Net;
using PoINT.Tools;
using Publisher.Common;
using PoINT.Tools.Logging;

#endregion

namespace Publisher.Tools
{
    internal class FileTransferManager
    {
        #region Events

        /// <summary>
        /// Raised only from TriggerNotification, which image formatting calls for local job ids;
        /// the sender is the singleton instance and the args carry a percentage and a status
        /// message.
        /// </summary>
        public static event ProgressMessageEventHandler ProgressReported;

        #endregion

        #region Constructors and Initializers

        private FileTransferManager()
        {
            // Job ids are matched through the custom Comparer, so two JobId objects that are equal
            // by IsEqual count as the same key.
            workerDictionary = new Dictionary<JobId, BackgroundWorker>(new Comparer());
        }

        /// <summary>
        /// Double-checked creation: the unlocked null test skips the lock once the instance exists,
        /// and the second test inside the lock keeps two threads that both saw null from each
        /// creating an instance.
        /// </summary>
        private static FileTransferManager GetInstance()
        {
            if (__fileTransferManager == null)
            {
                lock (__padLock)
                {
                    if (__fileTransferManager == null)
                    {
                        __fileTransferManager = new FileTransferManager();
                    }
                }
            }
            return __fileTransferManager;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns as soon as the worker is started; the copy or recording runs asynchronously and
        /// reports through the production unit or ProgressReported.
        /// </summary>
        public static void BeginTransfer(JobId jobID, string sourcePath, string targetPath)
        {
            GetInstance()._BeginTransfer(jobID, sourcePath, targetPath);
        }

        /// <summary>
        /// Only requests cancellation; the entry stays registered until the worker's completion
        /// handler removes it, and an id with no running worker is ignored.
        /// </summary>
        public static void AbortTransfer(JobId jobID)
        {
            GetInstance()._AbortTransfer(jobID);
        }

        /// <summary>
        /// True from the moment BeginTransfer registers a worker until its RunWorkerCompleted
        /// removes it, so a cancelled job still counts until its worker has actually finished.
        /// </summary>
        public static bool AreTransfersInProgress
        {
            get
            {
                bool areTransfersInProgress;
                lock (__padLock)
                {
                    areTransfersInProgress = GetInstance().workerDictionary.Count > 0;
                }
                return areTransfersInProgress;
            }
        }

        public static void AbortAll()
        {
            // Enumerating Keys is allowed here because _AbortTransfer only calls CancelAsync and
            // never changes the dictionary; taking the same lock again inside it is fine because
            // Monitor locks are reentrant on one thread.
            lock (__padLock)
            {
                var instance = GetInstance();
                foreach (var jobId in instance.workerDictionary.Keys)
                {
                    instance._AbortTransfer(jobId);
                }
            }
        }

        /// <summary>
        /// Cancels any running worker for the job and drops its recorder from RecorderManager; a
        /// null id does nothing.
        /// </summary>
        public static void RemovePendingTransfer(JobId jobId)
        {
            if (jobId != null)
            {
                lock (__padLock)
                {
                    var instance = GetInstance();
                    instance._AbortTransfer(jobId);
                    RecorderManager.RemoveObject(jobId);
                }
            }
        }

        /// <summary>
        /// Removes pending work for every job held by RecorderManager whose production unit matches
        /// the given one. It also removes any job whose production unit can no longer be resolved.
        /// </summary>
        public static void RemovePendingTransfersForProductionUnit(IProductionUnit productionUnit)
        {
            if (productionUnit != null)
            {
                lock (__padLock)
                {
                    // Called only to make sure the singleton exists before RemovePendingTransfer
                    // uses it.
                    GetInstance();
                    foreach (var jobId in RecorderManager.GetAllObjects())
                    {
                        bool doRemove = false;
                        var puFullfilingJob = CommunicationClient.GetInstance().GetProductionUnitById(jobId);
                        // A job that no production unit claims any more is treated as orphaned and
                        // removed as well.
                        if (puFullfilingJob == null)
                        {
                            doRemove = true;
                        }
                        else
                        {
                            doRemove = productionUnit.IsEqual(puFullfilingJob);
                        }
                        if (doRemove)
                        {
                            RemovePendingTransfer(jobId);
                        }
                    }
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The worker must be registered before RunWorkerAsync, otherwise a very fast job could
        /// reach RunWorkerCompleted before its entry exists and stay unregistered.
        /// </summary>
        private void _BeginTransfer(JobId jobID, string sourcePath, string targetPath)
        {
            var backgroundWorker = new BackgroundWorker();
            backgroundWorker.WorkerSupportsCancellation = true;
            backgroundWorker.DoWork += _backgroundWorker_DoWork;
            backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
            // Carries the paths and job id into DoWork through the worker argument, since the
            // handler is shared by all workers.
            BackgroundWorkerRequest request = new BackgroundWorkerRequest(sourcePath, targetPath, jobID);

            lock (__padLock)
            {
                // Dictionary.Add throws ArgumentException when a worker for an equal job id is
                // still registered, so the same job cannot be started twice at once.
                GetInstance().workerDictionary.Add(jobID, backgroundWorker);
            }
            backgroundWorker.RunWorkerAsync(request);
        }

        private void _AbortTransfer(JobId jobID)
        {
            BackgroundWorker backgroundWorker;

            lock (__padLock)
            {
                // Unknown job ids are skipped silently.
                if (workerDictionary.TryGetValue(jobID, out backgroundWorker))
                {
                    backgroundWorker.CancelAsync();
                }
            }
        }

        /// <summary>
        /// Runs when DoWork returns. When DoWork ends normally it sets e.Result to a response carrying
        /// the job id, and that id unregisters the worker here. Otherwise the worker is found by reference.
        /// </summary>
        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Reading e.Result when DoWork threw would raise an exception itself, so Error is
            // checked first and a failed worker falls through to the lookup by reference.
            BackgroundWorkerResponse response = e.Error == null ? e.Result as BackgroundWorkerResponse : null;

            lock (__padLock)
            {
                var instance = GetInstance();
                if (response != null)
                {
                    instance.workerDictionary.Remove(response.JobID);
                }
                else
                {
                    JobId key = null;
                    // Linear search over the entries for the entry whose value is the finishing
                    // worker.
                    foreach (var pair in instance.workerDictionary)
                    {
                        if (ReferenceEquals(pair.Value, sender))
                        {
                            key = pair.Key;
                            break;
                        }
                    }
                    if (key != null)
                    {
                        instance.workerDictionary.Remove(key);
                    }
                }
            }
        }

        /// <summary>
        /// Picks the work for a job: a registered recorder with an empty source path means image
        /// formatting straight into the target, and anything else is a plain file copy. The
        /// response always carries the job id so the completion handler can unregister the worker
        /// by key.
        /// </summary>
        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorkerRequest request = e.Argument as BackgroundWorkerRequest;
            BackgroundWorkerResponse response = new BackgroundWorkerResponse(request.JobID);
            BackgroundWorker worker = sender as BackgroundWorker;

            if (request != null)
            {
                IRecorder recorder = RecorderManager.GetObject(request.JobID);
                //depends on if the sink for the job has been set; if not the source will be empty, but a recorder will be available.
                //read target from recorder because in this case the target was set there.
                try
                {
                    // Example: BeginTransfer(id, "", target) with a recorder registered for id
                    // records the image; the same call with a non-empty source copies the file
                    // even when a recorder exists.
                    if (recorder != null && String.IsNullOrEmpty(request.SourcePath))
                    {
                            if (ExecuteAsyncImageFormatting(worker, request.JobID,recorder, request.SourcePath, request.TargetPath))
                            {
                                // The recorder is released only after a successful recording;
                                // after a failure it stays in RecorderManager until
                                // RemovePendingTransfer drops it.
                                RecorderManager.RemoveObject(request.JobID);
                            }
                    }
                    else
                    {
                        ExecuteAsyncFileTransfer(worker, request.JobID, request.SourcePath, request.TargetPath);
                    }
                }
                catch (PublisherException)
                {
                    // A PublisherException from either path leaves a partial target, so it is
                    // deleted here; other exceptions escape DoWork and reach RunWorkerCompleted as
                    // e.Error.
                    StaticTools.SafeRemoveFile(request.TargetPath);
                }
            }

            // Set even when the work failed inside the catch, so RunWorkerCompleted can still find
            // the entry by job id.
            e.Result = response;
        }

        /// <summary>
        /// Copies the file with CopyFileEx and forwards throttled progress to the job's production
        /// unit. It then sends one final Complete or Failed report, and a user cancellation sends
        /// no final report at all.
        /// </summary>
        private void ExecuteAsyncFileTransfer(BackgroundWorker worker, JobId jobID, string sourceFilePath,
                                              string targetFilePath)
        {
            IProductionUnit productionUnit = CommunicationClient.GetInstance().GetProductionUnitById(jobID);
            // Written by the progress callback and read after the copy, so the final report
            // repeats the last byte counts seen; if the callback never fired, both stay 0.
            long _totalBytes = 0;
            long _bytesTransferred = 0;
            Timeout timeout = new Timeout(0);

            PoINT.IO.File.ProgressEventHandler progressHandler = delegate(long bytesTransferred, long totalBytes)
                                                                 {
                                                                     {
                                                                         bool cancel = false;
                                                                         // Reports only when the current Timeout has elapsed
                                                                         // or cancellation is pending, so callbacks between
                                                                         // two reports return false without contacting the
                                                                         // production unit.
                                                                         if (timeout.Elapsed || worker.CancellationPending)
                                                                         {
                                                                             FileTransferInfo transferInfo = new FileTransferInfo();
                                                                             transferInfo.JobID = jobID;
                                                                             transferInfo.BytesTransferred = bytesTransferred;
                                                                             transferInfo.TotalBytes = totalBytes;
                                                                             transferInfo.SourceFile = sourceFilePath;
                                                                             transferInfo.TargetFile = targetFilePath;
                                                                             // A pending cancellation is reported as Failed, and
                                                                             // the production unit's reply decides whether the
                                                                             // copy is told to stop.
                                                                             transferInfo.Status = worker.
                                                                                                       CancellationPending
                                                                                                       ? TransferStatus.
                                                                                                             Failed
                                                                                                       : TransferStatus.
                                                                                                             Continue;
                                                                             transferInfo.Error = TransferError.NoError;
                                                                             _totalBytes = totalBytes;
                                                                             _bytesTransferred = bytesTransferred;
                                                                             // The callback returns true exactly when the
                                                                             // production unit answers false.
                                                                             cancel = !productionUnit.
                                                                                           UpdateTransferProgress(
                                                                                           transferInfo);
                                                                             // Calling down to pu here is ok
                                                                             timeout = new Timeout(2000);
                                                                         }
                                                                         return cancel;
                                                                     }
                                                                 };

            try
            {
                Reporting.WriteLogMessage(LogType.Info, LogLevel.Normal,
                                          MessageID.MessageFileTransferInProgress, jobID, sourceFilePath, targetFilePath);

                File.CopyFileEx(sourceFilePath, targetFilePath, progressHandler);
                Reporting.WriteLogMessage(LogType.Info, LogLevel.Normal,
                                          MessageID.MessageFileTransferSucceeded, jobID, sourceFilePath);
                FileTransferInfo transferInfo = new FileTransferInfo();
                transferInfo.JobID = jobID;
                transferInfo.BytesTransferred = _bytesTransferred;
                transferInfo.TotalBytes = _totalBytes;
                transferInfo.SourceFile = sourceFilePath;
                transferInfo.TargetFile = targetFilePath;
                transferInfo.Status = TransferStatus.Complete;
                // The Complete status sets no Error field here, unlike the in-progress reports,
                // which set NoError explicitly.
                productionUnit.UpdateTransferProgress(transferInfo);
            }
            catch (Win32Exception ex)
            {
                //check if exception is user q. we dont't want to report errors that are user aborted
                bool isUserAbortedException = ex.NativeErrorCode == (int) File.NativeErrorCodes.ERROR_CANCELLED;
                // Cancellation is logged at Info level and other native errors at Error level,
                // both with the same message id.
                Reporting.WriteLogMessage(isUserAbortedException ? LogType.Info : LogType.Error, LogLevel.Normal,
                                          MessageID.ErrorFileTransferFailed, ex, jobID, sourceFilePath);
                if (!isUserAbortedException)
                {
                    FileTransferInfo transferInfo = new FileTransferInfo();
                    transferInfo.JobID = jobID;
                    transferInfo.BytesTransferred = _bytesTransferred;
                    transferInfo.TotalBytes = _totalBytes;
                    transferInfo.SourceFile = sourceFilePath;
                    transferInfo.TargetFile = targetFilePath;
                    transferInfo.Status = TransferStatus.Failed;
                    // Translates the native code into the TransferError the production unit
                    // understands, for example a full disk becomes NoSpace.
                    transferInfo.Error = MapWin32ExceptionToTransferError((File.NativeErrorCodes)ex.NativeErrorCode);
                    productionUnit.UpdateTransferProgress(transferInfo);
                }

                //abort safes
                StaticTools.SafeRemoveFile(targetFilePath);
            }
        }

        /// <summary>
        /// Records an image through the recorder into the target path and reports its progress.
        /// Progress comes from the global AvSDK status event, which this method subscribes to for
        /// the length of the call. Returns true only when Record returned without an AvException.
        /// </summary>
        private bool ExecuteAsyncImageFormatting(BackgroundWorker worker, JobId jobID, IRecorder recorder, 
                                                 string sourceFilePath, string targetFilePath)
        {
            bool result = false;
            IProductionUnit productionUnit = CommunicationClient.GetInstance().GetProductionUnitById(jobID);
            // Local ids have no production unit to report to; their progress goes out through the
            // ProgressReported event instead.
            bool isLocalID = JobIDGenerator.IsLocalID(jobID);
            long _totalBytes = 0;
            long _bytesTransferred = 0;
            Timeout timeout = new Timeout(0);
            // Passed to every notification as the job's creation time.
            DateTime startTime = DateTime.Now;

            AvStatusEventHandler statusEventHandler = (sender, args) =>
            {
                bool cancel = false;
                if (timeout.Elapsed || worker.CancellationPending)
                {
                    {
                        // Only status updates for the writing operation produce reports and
                        // restart the timeout; any other operation leaves cancel false.
                        if (args.Operation == avStatOperation.avSTO_Writing)
                        {
                            // Position and Range are scaled by 2048, for example Position 500 of
                            // Range 1000 gives 1,024,000 of 2,048,000.
                            _totalBytes = args.Range * 2048;
                            _bytesTransferred = args.Position * 2048;
                            FileTransferInfo transferInfo = new FileTransferInfo();
                            transferInfo.JobID = jobID;
                            transferInfo.BytesTransferred = _bytesTransferred;
                            transferInfo.TotalBytes = _totalBytes;
                            transferInfo.SourceFile = sourceFilePath;
                            transferInfo.TargetFile = targetFilePath;
                            transferInfo.Status = worker.CancellationPending
                                                      ? TransferStatus.Failed
                                                      : TransferStatus.Continue;
                            transferInfo.Error = TransferError.NoError;
                            if (isLocalID)
                            {
                                //no need to notify page unit
                                TriggerNotification(transferInfo, startTime);
                                // For local ids only the worker's own cancellation flag can stop
                                // the recording, since there is no production unit to answer.
                                cancel = worker.CancellationPending;
                            }
                            else
                            {
                                cancel = !productionUnit.UpdateTransferProgress(transferInfo);
                            }
                            timeout = new Timeout(2000);
                        }
                    }
                }
                // Set on every status event, so events outside a report window or outside writing
                // always reset CancelOperation to false.
                args.CancelOperation = cancel;
            };
            // StatusUpdated belongs to the shared AvSDK instance, so the handler must be removed
            // in the finally block or it would keep firing for later recordings.
            AvSDK.GetInstance().StatusUpdated += statusEventHandler;
            try
            {
                Reporting.WriteLogMessage(LogType.Info, LogLevel.Normal,
                                          MessageID.MessageImageFormatInProgress, jobID, targetFilePath);
                recorder.Record(targetFilePath);
                result = true;
                Reporting.WriteLogMessage(LogType.Info, LogLevel.Normal,
                                          MessageID.MessageImageFormatSucceeded, jobID);

                FileTransferInfo transferInfo = new FileTransferInfo();
                transferInfo.JobID = jobID;
                // BytesTransferred is set to the total so the final report reads as fully done
                // even if the last status event came before the end.
                transferInfo.BytesTransferred = _totalBytes;
                transferInfo.TotalBytes = _totalBytes;
                transferInfo.SourceFile = sourceFilePath;
                transferInfo.TargetFile = targetFilePath;
                transferInfo.Status = TransferStatus.Complete;
                if (isLocalID)
                {
                    TriggerNotification(transferInfo, startTime);
                }
                else
                {
                    productionUnit.UpdateTransferProgress(transferInfo);
                }
            }
            catch (AvException avEx)
            {
                // A cancelled recording is logged at Info level and sends no failure report, but
                // its target file is still deleted below.
                bool isUserAbortedException = avEx.ErrorCode == avErr.AVE_CANCELLED;
                //check if exception is user q. we dont't want to report errors that are user aborted
                Reporting.WriteLogMessage(isUserAbortedException ? LogType.Info : LogType.Error, LogLevel.Normal,
                                          MessageID.ErrorImageFormatFailed, avEx, jobID);
                Reporting.WriteDebugLogMessage(LogType.Error, "Stack Trace: {0}", avEx.StackTrace);
                if (!isUserAbortedException)
                {
                    FileTransferInfo transferInfo = new FileTransferInfo();
                    transferInfo.JobID = jobID;
                    transferInfo.BytesTransferred = _bytesTransferred;
                    transferInfo.TotalBytes = _totalBytes;
                    transferInfo.SourceFile = sourceFilePath;
                    transferInfo.TargetFile = targetFilePath;
                    transferInfo.Status = TransferStatus.Failed;
                    transferInfo.Error = MapAvErrorToTransferError(avEx.ErrorCode);
                    if (isLocalID)
                    {
                        TriggerNotification(transferInfo, startTime);
                    }
                    else
                    {
                        productionUnit.UpdateTransferProgress(transferInfo);
                    }
                }
                //abort safes
                StaticTools.SafeRemoveFile(targetFilePath);
            }
            finally
            {
                AvSDK.GetInstance().StatusUpdated -= statusEventHandler;
            }
            return result;
        }

        /// <summary>
        /// Builds progress args from a transfer report and raises ProgressReported; nothing happens
        /// when the report is null or no handler is attached.
        /// </summary>
        private void TriggerNotification(FileTransferInfo fileTransferInfo, DateTime startTime)
        {
            if (fileTransferInfo != null && ProgressReported != null)
            {
                // The args are keyed by the job number, not the full JobId.
                ProgressMessageArgs args = new ProgressMessageArgs(fileTransferInfo.JobID.JobNumber);
                args.Status = fileTransferInfo.Status;
                args.FileName = fileTransferInfo.TargetFile;
                args.Type = JobType.Image;
                // The percentage comes from the byte counts, which are 0 of 0 if no writing status
                // was ever seen.
                args.PercentDone = StaticTools.CalculatePercentage(fileTransferInfo.BytesTransferred,
                                                                   fileTransferInfo.TotalBytes);
                args.CreationTime = startTime;
                args.Message = GetProgressMessage(fileTransferInfo.Status, fileTransferInfo.Error);
                ProgressReported(this, args);
            }
        }

        /// <summary>
        /// Continue and Complete map to fixed format-status texts, Failed maps through the error
        /// code, and any other status gives an empty string.
        /// </summary>
        private string GetProgressMessage(TransferStatus transferStatus, TransferError transferError)
        {
            string result = string.Empty;

            if (transferStatus == TransferStatus.Continue)
            {
                result = Properties.Resources.StatusFormatInProgress;
            }
            else if (transferStatus == TransferStatus.Complete)
            {
                result = Properties.Resources.StatusFormatSucceeded;
            }
            else if (transferStatus == TransferStatus.Failed)
            {
                result = MapTransferErrorToMessage(transferError);
            }

            return result;
        }

        /// <summary>
        /// NoError and any value not listed fall through to an empty string.
        /// </summary>
        private static string MapTransferErrorToMessage(TransferError transferError)
        {
            string result = string.Empty;

            switch (transferError)
            {
                case TransferError.Aborted:
                    result = Properties.Resources.ErrorAborted;
                    break;
                case TransferError.NoSpace:
                    result = Properties.Resources.ErrorNoSpace;
                    break;
                case TransferError.AccessDenied:
                    result = Properties.Resources.ErrorAccessDenied;
                    break;
                case TransferError.IO:
                    result = Properties.Resources.ErrorIO;
                    break;
                case TransferError.SourceNotFound:
                    result = Properties.Resources.ErrorSourceNotFound;
                    break;
                case TransferError.Internal:
                    result = Properties.Resources.ErrorInternal;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Function to map Win32 exception raised during file transfer to an equivalent transfer error code to 
        /// be reported to the production controller that created the transfer request.
        /// </summary>
        /// <params name="errorCode">Native Win32 Error Code</params> 
        /// <returns>Equivalent <see cref="TransferError"/> for the given <paramref name="errorCode"/></returns>
        private static TransferError MapWin32ExceptionToTransferError(File.NativeErrorCodes errorCode)
        {
            // Anything not matched below, including ERROR_SUCCESS, ends up as Internal.
            TransferError result = TransferError.Internal;

            switch (errorCode)
            {
                case File.NativeErrorCodes.ERROR_SUCCESS: // No error occurred
                    result = TransferError.Internal;
                    break;

                case File.NativeErrorCodes.ERROR_FILE_NOT_FOUND: // The system cannot find the file specified
                    result = TransferError.SourceNotFound;
                    break;

                // A missing path is reported as an IO error, not as SourceNotFound, which is kept
                // for a missing file.
                case File.NativeErrorCodes.ERROR_PATH_NOT_FOUND: // The system cannot find the path specified
                    result = TransferError.IO;
                    break;

                case File.NativeErrorCodes.ERROR_ACCESS_DENIED: // Access is denied
                    result = TransferError.AccessDenied;
                    break;

                case File.NativeErrorCodes.ERROR_HANDLE_DISK_FULL: // The disk is full
                    result = TransferError.NoSpace;
                    break;

                case File.NativeErrorCodes.ERROR_FILE_EXISTS: // The file exists
                    result = TransferError.IO;
                    break;

                case File.NativeErrorCodes.ERROR_CANNOT_MAKE: // The directory or file cannot be created
                    result = TransferError.IO;
                    break;

                case File.NativeErrorCodes.ERROR_INVALID_NAME: // The filename, directory name, or volume label syntax is incorrect
                    result = TransferError.Internal;
                    break;

                case File.NativeErrorCodes.ERROR_DISK_FULL: // There is not enough space on the disk.
                    result = TransferError.NoSpace;
                    break;

                // Reached only if a caller passes the cancelled code; the copy path skips the
                // failure report when the copy was cancelled.
                case File.NativeErrorCodes.ERROR_CANCELLED:
                    result = TransferError.Aborted;
                    break;

                default:
                    result = TransferError.Internal;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Turns an AvException code into a TransferError for the production unit or the local
        /// notification. Several codes, including AVE_NO_ERROR and AVE_I_F_EXISTS, deliberately
        /// share Internal.
        /// </summary>
        private static TransferError MapAvErrorToTransferError(avErr avErr)
        {
            TransferError result = TransferError.Internal;
            switch (avErr)
            {
                case avErr.AVE_NO_ERROR:
                case avErr.AVE_OUT_OF_MEMORY:
                case avErr.AVE_BAD_PARM:
                case avErr.AVE_FD_NOT_FOUND:
                case avErr.AVE_I_F_EXISTS:
                case avErr.AVE_INTERNAL:
                    result = TransferError.Internal;
                    break;
                case avErr.AVE_CANCELLED:
                    result = TransferError.Aborted;
                    break;
                case avErr.AVE_FD_IO_ERROR:
                    result = TransferError.IO;
                    break;
                case avErr.AVE_FD_NO_SPACE:
                    result = TransferError.NoSpace;
                    break;
                case avErr.AVE_FD_NO_ACCESS:
                    result = TransferError.AccessDenied;
                    break;
                default:
                    result = TransferError.Internal;
                    break;
            }
            return result;
        }

        #endregion

        #region Sub Types

        /// <summary>
        /// Immutable carrier for one job's paths and id, passed to DoWork as the worker argument.
        /// </summary>
        protected class BackgroundWorkerRequest
        {
            #region Fields

            private string _sourcePath;
            private string _targetPath;
            private JobId _jobID;

            #endregion

            #region Constructors and Initializers

            public BackgroundWorkerRequest(string source, string target, JobId jobID)
            {
                _sourcePath = source;
                _targetPath = target;
                _jobID = jobID;
            }

            public string SourcePath
            {
                get { return _sourcePath; }
            }

            public string TargetPath
            {
                get { return _targetPath; }
            }

            public JobId JobID
            {
                get { return _jobID; }
            }

            #endregion
        }

        /// <summary>
        /// Returned as e.Result so the completion handler can find the worker's entry by job id.
        /// </summary>
        protected class BackgroundWorkerResponse
        {
            #region Fields

            private JobId _jobID;

            #endregion

            #region Constructors and Initializers

            public BackgroundWorkerResponse(JobId jobID)
            {
                _jobID = jobID;
            }

            public JobId JobID
            {
                get { return _jobID; }
            }

            #endregion
        }

        /// <summary>
        /// Matches job ids through JobId.IsEqual rather than by reference.
        /// </summary>
        private class Comparer : IEqualityComparer<JobId>
        {
            #region IEqualityComparer<JobId> Members

            public bool Equals(JobId x, JobId y)
            {
                // Throws if x is null, so keys passed in must not be null.
                return x.IsEqual(y);
            }

            public int GetHashCode(JobId obj)
            {
                // A constant hash can never disagree with IsEqual, whatever IsEqual compares;
                // every key lands in one bucket, so each lookup calls Equals on the entries in
                // turn.
                return 0;
            }

            #endregion
        }

        #endregion

        #region Fields

        /// <summary>
        /// Guards creation of the singleton and every read or write of workerDictionary across
        /// callers and worker threads.
        /// </summary>
        private static object __padLock = new object();
        private static FileTransferManager __fileTransferManager;

        /// <summary>
        /// Holds one entry per running job, from _BeginTransfer until RunWorkerCompleted, and is
        /// only touched under __padLock.
        /// </summary>
        private Dictionary<JobId, BackgroundWorker> workerDictionary;

        #endregion
    }
}
