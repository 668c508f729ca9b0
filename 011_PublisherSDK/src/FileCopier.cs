/*
 * Copies a file locally on a background worker and reports the outcome through the shared transfer
 * base. The constructor attaches DoWorkCopyHandler to a new worker, which the base's StartTransfer
 * later runs. The handler passes the base's ProgressHandler into the copy and then sends Complete,
 * or logs the exception and sends Failed.
 */
using System;
using System.ComponentModel;
using PoINT.Tools.Logging;
using PoINT.DORRODOR.Net;
using PoINT.IO;

namespace Publisher.SDK
{
    class FileCopier : FileTransferer
    {
        #region "Class FileCopier - methods"
        SdkLogic _sdkLogic;
        public FileCopier(SdkLogic sdkLogic,
            ICommunicationClient cc,
            string sourcePath,
            string targetPath,
            JobId jobId)
            :
            base(cc, sourcePath, targetPath, jobId)
        {
            _sdkLogic = sdkLogic;
            // StartTransfer in the base runs this worker, so it has to exist, with its handler
            // attached, before that call.
            this.Worker = new BackgroundWorker();
            this.Worker.DoWork+=new DoWorkEventHandler(DoWorkCopyHandler);
        }

        private void DoWorkCopyHandler(object sender, DoWorkEventArgs eArgs)
        {
            FileTransferArgs fileArgs = (FileTransferArgs)eArgs.Argument;
            File.ProgressEventHandler progressHandler =
                new File.ProgressEventHandler(ProgressHandler);
            // copy local
            try
            {
                File.CopyFileEx(fileArgs.SourcePath,
                    fileArgs.TargetPath,
                    progressHandler);
                this.SendFileTransferInfo(TransferStatus.Complete, TransferError.NoError);
            }
            catch (Exception ex)
            {
                // A failure other than a Win32 one, e.g. of the progress report, counts as internal.
                Win32Exception win32ex = ex as Win32Exception;
                _sdkLogic.WriteLogEntry(
                LogType.Error,
                LogLevel.Error,
                Publisher.SDK.Properties.Resources.ErrorFileTransferFailed,
                fileArgs.SourcePath, fileArgs.TargetPath, fileArgs.JobId.JobNumber,
                ex.Message);
                // The Win32 code chooses the error: a full disk gives NoSpace, while an aborted
                // request gives NoError, so a cancelled copy is reported as Failed with no error.
                this.SendFileTransferInfo(TransferStatus.Failed, win32ex != null ? MapToTransferError(win32ex.NativeErrorCode) : TransferError.Internal);
            }
            finally
            {
                // Marks the transfer ended for IsTransferTerminated, even when the failure could
                // not be reported.
                _bTerminated = true;
            }
        }
        #endregion
    }
}
