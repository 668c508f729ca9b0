/*
 * Holds a source path, a target path and a job id as a plain IFileRequest, either given directly
 * or copied from another request.
 */
using System;
using PoINT.Net;

namespace PoINT.ClusterSvc
{
	public class SimpleFileRequest:MarshalByRefObject,IFileRequest
	{
		public SimpleFileRequest(string sourcePath, string targetPath, Job.JobId ID)
		{
			sourceFile = sourcePath;
			targetFile = targetPath;
			jobId = ID;
		}

		public SimpleFileRequest(IFileRequest fileRequest)
		{
			sourceFile = fileRequest.SourceFilePath;
			targetFile = fileRequest.TargetFilePath;
			jobId = fileRequest.JobID;
		}

		public bool IsEqual(IFileRequest fileRequest)
		{
			bool retVal = false;

			// Requests match only when both paths are equal under case-sensitive, culture-aware
			// string.Compare and the job ids match. Two null paths count as equal.
			if (string.Compare(sourceFile, fileRequest.SourceFilePath) == 0 &&
				string.Compare(targetFile, fileRequest.TargetFilePath) == 0 &&
				jobId.IsEqual(fileRequest.JobID))
			{
				retVal = true;
			}

			return retVal;
		}

		string IFileRequest.SourceFilePath{get{return sourceFile;}}
		string IFileRequest.TargetFilePath{get{return targetFile;}}
		Job.JobId IFileRequest.JobID{get{return jobId;}}

		private string sourceFile;
		private string targetFile;
		private Job.JobId jobId;
	}
}
