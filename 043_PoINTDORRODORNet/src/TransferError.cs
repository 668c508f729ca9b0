namespace PoINT.DORRODOR.Net
{
    /// <summary>
    /// Specifies the reason for failure of a transfer.
    /// </summary>
    public enum TransferError
    {
        /// <summary>
        /// The transfer was aborted by the client.
        /// </summary>
        Aborted,

        /// <summary>
        /// The service provider was not able to store the file on the target file system because there was not enough space left.
        /// </summary>
        NoSpace,

        /// <summary>
        /// The service provider was not able to store the file on the target file system because the access was denied.
        /// </summary>
        AccessDenied,

        /// <summary>
        /// The service provider was not able to store the file on the target file system because an I/O error occured while writing.
        /// </summary>
        IO,

        /// <summary>
        /// The service provider was not able to set the source file, because it was not found.
        /// </summary>
        SourceNotFound,

        /// <summary>
        /// The service provider failed because of an internal error.
        /// </summary>
        Internal,

        /// <summary>
        /// The transfer has not failed.
        /// </summary>
        NoError
    }
}
