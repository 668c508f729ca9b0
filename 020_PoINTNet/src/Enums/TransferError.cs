namespace PoINT.Net.Enums
{
    /// <summary>
    /// Used in case of failed file transfer for the reason parameter.
    /// </summary>
    public enum TransferError
    {
        /// <summary>
        /// Unspecified error
        /// </summary>
        Aborted,
        /// <summary>
        /// Disk full, not enough space left
        /// </summary>
        NoSpace,
        /// <summary>
        /// Access denied because of filesystem permissions
        /// </summary>
        AccessDenied,
        /// <summary>
        /// Other I/O error
        /// </summary>
        IO,
        /// <summary>
        /// File cannot be found
        /// </summary>
        SourceNotFound,
        /// <summary>
        /// Internal error in either client or server
        /// </summary>
        Internal,
        /// <summary>
        /// No error: the transfer went through
        /// </summary>
        None,
    }
}
