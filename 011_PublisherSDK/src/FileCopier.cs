using System.ComponentModel;
using PoINT.Tools.Logging;
using PoINT.DORRODOR.Net;
using PoINT.IO;

namespace Publisher.SDK
{
    /// <summary>
    /// Copies the job file to the target path with File.CopyFileEx on the BackgroundWorker thread.
    /// </summary>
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
                // Complete is reported even when the copy ended because ProgressHandler asked it
                // to stop, unless CopyFileEx threw.
                this.SendFileTransferInfo(TransferStatus.Complete, TransferError.NoError);
            }
            catch (Win32Exception win32ex)
            {
                // Only Win32Exception is caught. Any other exception skips the error report and
                // the flag below.
                _sdkLogic.WriteLogEntry(
                LogType.Error,
                LogLevel.Error,
                Publisher.SDK.Properties.Resources.ErrorFileTransferFailed,
                fileArgs.SourcePath, fileArgs.TargetPath, fileArgs.JobId.JobNumber,
                win32ex.Message);
                this.SendFileTransferInfo(TransferStatus.Failed, MapToTransferError(win32ex.NativeErrorCode));
            }
            // Marks the transfer ended for IsTransferTerminated. This is reached after success or
            // a Win32 error.
            _bTerminated = true;
        }
        #endregion
    }
}
