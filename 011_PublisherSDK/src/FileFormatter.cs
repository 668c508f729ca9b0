/*
 * Writes an image from an SDK reader to the target path on a background worker, reporting progress
 * and outcome through the shared transfer base. As with the copier, the constructor binds the work
 * handler, which the base's StartTransfer starts. The reader gets the target path, the job and the
 * progress handler, but not the source path. An SdkException is mapped through the SdkErrorCode
 * overload without logging; any other exception is logged and reported as Internal.
 */
using System;
using System.ComponentModel;
using PoINT.IO;
using PoINT.Tools.Logging;
using PoINT.DORRODOR.Net;

namespace Publisher.SDK
{
    class FileFormatter : FileTransferer
    {
        #region "Class FileFormatter - methods"
        private ISdkReader _sdkReader;
        private SdkLogic _sdkLogic;
        public FileFormatter(SdkLogic sdkLogic,
            ISdkReader reader,
            ICommunicationClient cc,
            string sourcePath,
            string targetPath,
            JobId jobId)
            :
            base(cc, sourcePath, targetPath, jobId)
        {
            this._sdkReader = reader;
            this._sdkLogic = sdkLogic;
            this.Worker = new BackgroundWorker();
            this.Worker.DoWork += new DoWorkEventHandler(DoWorkFormatHandler);
        }

        private void DoWorkFormatHandler(object sender, DoWorkEventArgs eArgs)
        {
            FileTransferArgs fileArgs = (FileTransferArgs)eArgs.Argument;
            File.ProgressEventHandler progressHandler =
                new File.ProgressEventHandler(ProgressHandler);
            try
            {
                // The job id is taken from the base field rather than from fileArgs; StartTransfer
                // built fileArgs from that same field.
                this._sdkReader.WriteImage(fileArgs.TargetPath,
                    this._jobId, progressHandler);
                // A transfer cancelled during writing is reported as Failed with NoError, not as
                // Complete.
                this.SendFileTransferInfo(this.IsTransferCancelled() ? TransferStatus.Failed : TransferStatus.Complete, TransferError.NoError);
            }
            catch (SdkException sdkEx)
            {
                // A Cancelled code maps to NoError, so a cancel that surfaces as an exception is
                // reported the same way as one caught after a normal return.
                this.SendFileTransferInfo(TransferStatus.Failed, this.MapToTransferError(sdkEx.ErrorCode));
            }
            catch (Exception ex)
            {
                this._sdkLogic.WriteLogEntry(LogType.Error, LogLevel.Error,
                    Publisher.SDK.Properties.Resources.ErrorFileTransferFailed,
                    fileArgs.SourcePath, fileArgs.TargetPath, fileArgs.JobId.JobNumber, ex.Message);
                this.SendFileTransferInfo(TransferStatus.Failed, TransferError.Internal);
            }
            finally
            {
                _bTerminated = true;
            }
        }
        #endregion
    }
}
