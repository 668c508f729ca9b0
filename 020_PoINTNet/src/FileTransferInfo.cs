using System;

namespace PoINT.Net
{
    /// <summary>
    /// Object holding the status of file transfer.
    /// </summary>
    [Serializable()]
    public class FileTransferInfo : IFileRequest
    {
        /// <summary>
        /// JobID for this file transfer
        /// </summary>
        private Job.JobId _jobID;

        /// <summary>
        /// Number of bytes transfered
        /// </summary>
        private long _bytesTransfered;

        /// <summary>
        /// Total size of file in bytes
        /// </summary>
        private long _totalFileSizeInBytes;

        /// <summary>
        /// Status of file transfer
        /// </summary>
        private Enums.TransferStatus _status;

        /// <summary>
        /// Error of file transfer
        /// </summary>
        private Enums.TransferError _error;

        /// <summary>
        /// Source path for file transfer
        /// </summary>
        private string _sourcePath;

        /// <summary>
        /// Target path for file transfer
        /// </summary>
        private string _targetPath;

        /// <summary>
        /// Constructor
        /// </summary>
        public FileTransferInfo(Job.JobId jobID, string sourcePath, string targetPath)
        {
            // Byte counts start at 0, and status and error start at their first enum values (0)
            // until they are set.
            _jobID = jobID;
            _sourcePath = sourcePath;
            _targetPath = targetPath;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public FileTransferInfo(Job.JobId jobID, string sourcePath)
        {
            _jobID = jobID;
            // The target path stays null until it is set through TargetFile.
            _sourcePath = sourcePath;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public FileTransferInfo(Job.JobId jobID, long bytesTransfered, long totalFileSize, 
            Enums.TransferStatus status, Enums.TransferError error, string sourcePath, string targetPath)
        {
            _jobID = jobID;
            _bytesTransfered = bytesTransfered;
            _totalFileSizeInBytes = totalFileSize;
            _status = status;
            _error = error;
            _sourcePath = sourcePath;
            _targetPath = targetPath;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        public FileTransferInfo(FileTransferInfo other)
        {
            // A null source leaves every field at its default, so the new object has no job id and
            // no paths.
            if (other != null)
            {
                // The job id is shared with the source, not copied, so both objects refer to the
                // same JobId.
                _jobID = other.JobID;
                _bytesTransfered = other._bytesTransfered;
                _totalFileSizeInBytes = other._totalFileSizeInBytes;
                _status = other._status;
                _error = other._error;
                _sourcePath = other._sourcePath;
                _targetPath = other._targetPath;
            }
        }

        /// <summary>
        /// Returns file JobID
        /// </summary>
        public Job.JobId JobID
        {
            get
            {
                return _jobID;
            }
        }

        /// <summary>
        /// Returns number of bytes transfered
        /// </summary>
        public long BytesTransferred
        {
            get
            {
                return _bytesTransfered;
            }
            set
            {
                _bytesTransfered = value;
            }
        }

        /// <summary>
        /// Returns total number of bytes to transfer
        /// </summary>
        public long TotalBytes
        {
            get
            {
                return _totalFileSizeInBytes;
            }
            set
            {
                _totalFileSizeInBytes = value;
            }
        }

        /// <summary>
        /// Returns state of atomic file transfer
        /// </summary>
        public Enums.TransferStatus Status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
            }
        }

        /// <summary>
        /// Returns error of atomic file transfer
        /// </summary>
        public Enums.TransferError Error
        {
            get
            {
                return _error;
            }
            set
            {
                _error = value;
            }
        }

        /// <summary>
        /// Returns source file path to be transferd
        /// </summary>
        public string SourceFile
        {
            // The source path cannot be changed after construction, while the target path can.
            get { return _sourcePath; }
        }

        /// <summary>
        /// Gets/Sets target file path for file transfer
        /// </summary>
        public string TargetFile
        {
            get { return _targetPath; }
            set { _targetPath = value; }
        }

        //--- Interface IFileRequest ----------------------------------------

        /// <summary>
        /// Returns source file path to be transferd
        /// </summary>
        string IFileRequest.SourceFilePath
        {
            get { return _sourcePath; }
        }

        /// <summary>
        /// Gets target file path for file transfer
        /// </summary>
        string IFileRequest.TargetFilePath
        {
            get { return _targetPath; }
        }

        /// <summary>
        /// Gets Job ID for file transfer
        /// </summary>
        Job.JobId IFileRequest.JobID
        {
            get { return _jobID; }
        }

        /// <summary>
        /// Two requests match when both paths are equal ignoring case and the job ids are equal.
        /// This object's job id must not be null, because IsEqual is called on it.
        /// </summary>
        bool IFileRequest.IsEqual(IFileRequest other)
        {
            bool isEqual = false;

            if (other != null)
            {
                // string.Compare treats two null paths as equal, so two requests that both lack a
                // target path can still match.
                isEqual = ((string.Compare(_sourcePath, other.SourceFilePath, true) == 0) &&
                    (string.Compare(_targetPath, other.TargetFilePath, true) == 0) &&
                    (_jobID.IsEqual(other.JobID)));
            }
            return isEqual;
        }
    }
}
