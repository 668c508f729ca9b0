namespace PoINT.Net
{
    /// <summary>
    /// Describes one file transfer by its source, target and job. FileTransferInfo treats two
    /// requests as equal when the paths match ignoring case and the job ids are equal.
    /// </summary>
    public interface IFileRequest
    {
        /// <summary>
        /// Source file path
        /// </summary>
        string SourceFilePath
        {
            get;
        }

        /// <summary>
        /// Target file path
        /// </summary>
        string TargetFilePath
        {
            get;
        }

        /// <summary>
        /// Job ID
        /// </summary>
        Job.JobId JobID
        {
            get;
        }

        /// <summary>
        /// To compare that the object that calle is equal to the that based on value
        /// </summary>
        /// <param name="other">other src, target and jobid</param>
        /// <returns>false: if not equal.
        ///          true: if equal </returns>
        bool IsEqual(IFileRequest other);
    }
}
