namespace PoINT.Net.Enums
{
    /// <summary>
    /// Specifies the progress states.
    /// </summary>
    public enum Progress
    {
        /// <summary>
        /// Stages in the order they occur, from New to Done. Code that compares values relies on
        /// this order.
        /// </summary>
        New,
        JobCreated,
        CreatingImage,
        CdImgCreated,
        JobInProgress,
        JobRecording,
        JobVerifying,
        JobPrinting,
        Done
    }
}
