namespace PoINT.DORRODOR.Net
{
    /// <summary>
    /// Specifies the result of a transfer operation.
    /// </summary>
    public enum TransferStatus
    {
        /// <summary>
        /// The transfer is still in progress.
        /// </summary>
        Continue,

        /// <summary>
        /// The transfer has been successfully finished.
        /// </summary>
        Complete,

        /// <summary>
        /// The transfer failed.
        /// </summary>
        Failed
    }
}
