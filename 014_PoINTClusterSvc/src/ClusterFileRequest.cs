/*
 * Copies an incoming file request into a FileTransferInfo and passes the transfer's progress and
 * final outcome to the production unit of the given ServerJob. The transfer side calls
 * ProgressHandler during the copy and SignalCompletion at the end. Both methods update the same
 * transferInfo before handing it to Unit.UpdateTransferProgress. The final outcome also sets the
 * job's TransferSucceeded flag, which IsFailoverNeeded reads.
 */
using System;
using PoINT.Net;
using PoINT.Net.Enums;
using PoINT.Tools;
using ClusterInterfaces;

namespace PoINT.ClusterSvc
{
	public class ClusterFileRequest:MarshalByRefObject,IFileRequest
	{
		public ClusterFileRequest(IFileRequest fileRequest,ServerJob job)
		{
			transferInfo = new FileTransferInfo(fileRequest.JobID,fileRequest.SourceFilePath,fileRequest.TargetFilePath);
			srvJob = job;
		}

		public bool ProgressHandler(long bytesTransferred, long totalBytes)
		{
			bool abortTransfer = false;
			transferInfo.BytesTransferred = bytesTransferred;
			transferInfo.TotalBytes = totalBytes;
			// Byte counts are stored on every call, but the unit is contacted only after the timer
			// has elapsed, so frequent callbacks do not each make a remote update.
			if (timer.Elapsed)
			{
				Reporting.LogMessage(this,
					LogType.Info,LogLevel.Trace, 
					"ClusterFileRequest.ProgressHandler(): JobNumber={0}, {1} of {2} bytes transferred ",
					transferInfo.JobID.JobNumber, bytesTransferred, totalBytes
					);
				try
				{
					transferInfo.Status = TransferStatus.Continue;
					// A false answer from the unit means the transfer must stop, so the method
					// returns true.
					abortTransfer = !srvJob.Unit.UpdateTransferProgress(transferInfo);
					Reporting.LogMessage(this,
						LogType.Info,LogLevel.Trace, 
						"ClusterFileRequest.ProgressHandler(): JobNumber={0}, abortTransfer={1}",
						transferInfo.JobID.JobNumber, 
						abortTransfer ? "true" : "false");
					if (!abortTransfer)
					{
						// The timer restarts only when the transfer continues.
						timer.Restart();
					}
				}
				catch
				{
					// The exception is logged and swallowed, so abortTransfer stays false and the
					// transfer goes on.
					Reporting.LogMessage(this,
						LogType.Error,LogLevel.Error, 
						"ClusterFileRequest.ProgressHandler() exception: JobNumber={0}",
						transferInfo.JobID.JobNumber
						);
				}
			}
			return abortTransfer;
		}
        
		public void SignalCompletion(TransferStatus status, TransferError error)
		{
			try
			{
				transferInfo.Status = status;
				transferInfo.Error = error;
				srvJob.Unit.UpdateTransferProgress(transferInfo);
				// Statuses other than Complete and Failed leave TransferSucceeded unchanged, as
				// does an exception from the update call.
				if (transferInfo.Status == TransferStatus.Complete)
				{
					srvJob.TransferSucceeded = true;
				}
				else if (transferInfo.Status == TransferStatus.Failed)
				{
					srvJob.TransferSucceeded = false;
				}
			}
			catch
			{
				Reporting.LogMessage(this,
					LogType.Error,LogLevel.Error, 
					"ClusterFileRequest.SignalCompletion() exception: JobNumber={0}",
					transferInfo.JobID.JobNumber
					);
			}

		}

		/// <summary>
		/// These identity members forward to the values copied into transferInfo when the object
		/// was built.
		/// </summary>
		string IFileRequest.SourceFilePath {get{return ((IFileRequest)transferInfo).SourceFilePath;}}
		string IFileRequest.TargetFilePath {get{return ((IFileRequest)transferInfo).TargetFilePath;}}
		Job.JobId IFileRequest.JobID{get{return ((IFileRequest)transferInfo).JobID;}}

		bool IFileRequest.IsEqual(IFileRequest other)
		{
			return ((IFileRequest)transferInfo).IsEqual(other);
		}

		FileTransferInfo transferInfo;
		ServerJob srvJob;
		private Timeout timer = new Timeout(2000);
	}
}
