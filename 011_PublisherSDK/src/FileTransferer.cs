/*
 * Base for background file transfers. It holds the source, target and job, runs a worker supplied
 * by the subclass with those values packed in a FileTransferArgs, and sends throttled progress
 * reports to the production unit for the job. Cancellation is a shared flag: CancelTransfer sets
 * it, SendFileTransferInfo also sets it when the unit rejects an update, and ProgressHandler reads
 * it and returns it. The copier and formatter set _bTerminated in their work handlers' finally
 * blocks, which lets callers poll IsTransferTerminated. A subclass constructor must assign Worker
 * and its DoWork handler before StartTransfer is called.
 */
using System;
using System.ComponentModel;
using PoINT.IO;
using PoINT.DORRODOR.Net;

namespace Publisher.SDK
{
    class FileTransferer : IDisposable
    {
        #region "Class FileTransferArgs"
        /// <summary>
        /// Passed as the worker argument, so DoWork handlers read the paths and job from
        /// eArgs.Argument.
        /// </summary>
        protected class FileTransferArgs
        {
            private string _sourcePath;
            private string _targetPath;
            private JobId _jobId;

            public FileTransferArgs(string sourcePath, string targetPath, JobId jobId)
            {
                _sourcePath = sourcePath;
                _targetPath = targetPath;
                _jobId = jobId;
            }

            public string SourcePath
            {
                get { return _sourcePath; }
            }

            public string TargetPath
            {
                get { return _targetPath; }
            }

            public JobId JobId
            {
                get { return _jobId; }
            }
        };
        #endregion
        #region "Class FileTransferer - locals"
        protected BackgroundWorker Worker;
        private ICommunicationClient _communicationClient;
        /// <summary>
        /// Written by CancelTransfer and by SendFileTransferInfo when the unit rejects an update;
        /// read on each progress callback and after the image write.
        /// </summary>
        private bool _bCancelTransfer;
        protected bool _bTerminated;
        protected JobId _jobId;
        private string _sourcePath;
        private string _targetPath;
        /// <summary>
        /// Hold the last values seen by ProgressHandler; they stay 0 until a callback arrives, so a
        /// final report sent before any progress carries zeros.
        /// </summary>
        private long _bytesTransferred;
        private long _totalBytes;
        /// <summary>
        /// Environment.TickCount in milliseconds at the last report; the subtraction in
        /// ProgressHandler is unchecked, so the elapsed time stays right when TickCount wraps to
        /// negative.
        /// </summary>
        int _lastProgessTime;
        #endregion
        #region "Class FileTransferer - methods"
        protected FileTransferer(ICommunicationClient cc,
                       string sourcePath,
                       string targetPath,
                       JobId jobId)
        {
            _communicationClient = cc;
            _jobId = jobId;
            _sourcePath = sourcePath;
            _targetPath = targetPath;
            _bCancelTransfer = false;
            _bTerminated = false;
            _bytesTransferred = 0;
            _totalBytes = 0;
        }

        public void Dispose()
        {
        }

        public void StartTransfer()
        {
            FileTransferArgs parameters = new FileTransferArgs(_sourcePath, _targetPath, _jobId);
            // Starting just past the reporting interval makes the first progress callback report
            // at once.
            _lastProgessTime = unchecked(Environment.TickCount - 2001);
            // RunWorkerAsync throws InvalidOperationException while the worker is busy, so a new
            // start is only possible after the previous run has finished.
            this.Worker.RunWorkerAsync(parameters);
        }

        public void CancelTransfer()
        {
            // Only sets the flag; the work keeps running until the next ProgressHandler call
            // returns true, and the final report comes from the work handler.
            _bCancelTransfer = true;
        }

        public bool IsTransferTerminated()
        {
            return _bTerminated;
        }
        #endregion

        #region "Class FileTransferer - progress reporting"
        bool TransferCancelled
        {
            get
            {
                return (_bCancelTransfer);
            }
            set
            {
                _bCancelTransfer = value;
            }
        }
        protected bool IsTransferCancelled()
        {
            return (_bCancelTransfer);
        }

        /// <summary>
        /// Update Progress via COM and return cancel status.
        /// </summary>
        protected bool ProgressHandler(long bytesTransferred, long totalBytes)
        {
            TransferStatus status = TransferStatus.Continue;
            // On cancel the report shows 0 bytes transferred and the status Failed instead of
            // Continue.
            if (true == this.IsTransferCancelled())
            {
                _bytesTransferred = 0;
                status = TransferStatus.Failed;
            }
            else
            {
                _bytesTransferred = bytesTransferred;
            }
            _totalBytes = totalBytes;
            // Example: last report at tick 10000; a callback at 11500 gives 1500, which is not
            // over 2000, so nothing is sent; one at 12001 gives 2001, so it reports and resets. A
            // cancel skips the throttle so the Failed status goes out at once.
            if ((unchecked(Environment.TickCount - _lastProgessTime) > 2000) || IsTransferCancelled())
            {
                _lastProgessTime = Environment.TickCount;
                SendFileTransferInfo(status, TransferError.NoError);
            }
            // The flag is read again after sending, so a rejection by the unit during this report
            // already makes this callback return true.
            return IsTransferCancelled();
        }

        protected void SendFileTransferInfo(TransferStatus status, TransferError error)
        {
            FileTransferInfo progressInfo = new FileTransferInfo();
            progressInfo.Status = status;
            progressInfo.Error = error;
            progressInfo.JobID = this._jobId;
            progressInfo.SourceFile = this._sourcePath;
            progressInfo.TargetFile = this._targetPath;
            progressInfo.BytesTransferred = (long)this._bytesTransferred;
            progressInfo.TotalBytes = (long)this._totalBytes;
            IProductionUnit unit = this._communicationClient.GetProductionUnitById(this._jobId);
            // A false return from the unit counts as a request to cancel the transfer.
            if (!unit.UpdateTransferProgress(progressInfo))
                this._bCancelTransfer = true;
        }
        #endregion

        #region "Class FileTransferer - states"
        /// <summary>
        /// Example: ERROR_PATH_NOT_FOUND gives SourceNotFound, ERROR_REQUEST_ABORTED gives NoError,
        /// and any code not listed gives Internal.
        /// </summary>
        protected TransferError MapToTransferError(int win32error)
        {
            File.NativeErrorCodes error = (File.NativeErrorCodes)win32error;
            TransferError transferError = TransferError.NoError;
            switch (error)
            {
                case File.NativeErrorCodes.ERROR_ACCESS_DENIED:
                    transferError = TransferError.IO;
                    break;
                case File.NativeErrorCodes.ERROR_HANDLE_DISK_FULL:
                    transferError = TransferError.NoSpace;
                    break;
                case File.NativeErrorCodes.ERROR_FILE_NOT_FOUND:
                case File.NativeErrorCodes.ERROR_PATH_NOT_FOUND:
                    transferError = TransferError.SourceNotFound;
                    break;
                case File.NativeErrorCodes.ERROR_INVALID_NAME:
                    transferError = TransferError.Internal;
                    break;
                case File.NativeErrorCodes.ERROR_REQUEST_ABORTED:
                    transferError = TransferError.NoError;
                    break;
                default:
                    transferError = TransferError.Internal;
                    break;
            }
            return transferError;
        }

        /// <summary>
        /// NoError and Cancelled give NoError; InvalidArguments and any code not listed give
        /// Internal.
        /// </summary>
        protected TransferError MapToTransferError(SdkErrorCode err)
        {
            TransferError transferError = TransferError.NoError;
            switch (err)
            {
                case SdkErrorCode.NoError:
                case SdkErrorCode.Cancelled:
                    transferError = TransferError.NoError;
                    break;
                case SdkErrorCode.AccessDenied:
                    transferError = TransferError.IO;
                    break;
                case SdkErrorCode.DiskNoSpace:
                    transferError = TransferError.NoSpace;
                    break;
                case SdkErrorCode.SourceDataNotFound:
                    transferError = TransferError.SourceNotFound;
                    break;
                case SdkErrorCode.InternalError:
                    transferError = TransferError.Internal;
                    break;
                case SdkErrorCode.InvalidArguments:
                default:
                    transferError = TransferError.Internal;
                    break;
            }
            return transferError;
        }
        #endregion
    }
}
