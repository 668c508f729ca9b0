namespace PoINT.Net.Enums
{
    /// <summary>
    /// Operator intervention request
    /// </summary>
    public enum OIReplyCode
    {
        /// <summary>
        /// No answer sent
        /// </summary>
        Undefined=0,
        /// <summary>
        /// No OIRequest pending or press OK button
        /// </summary>
        Ok,
        /// <summary>
        /// Press "RETRY" button
        /// </summary>
        Retry,
        /// <summary>
        /// Press "CANCEL" button
        /// </summary>
        Abort,
        /// <summary>
        /// Press "RETRY" button
        /// </summary>
        PrintRetry,
        /// <summary>
        /// Press "ABORT" button
        /// </summary>
        PrintAbort,
        /// <summary>
        /// Print code was okay, print label
        /// </summary>
        PrintYes,
        /// <summary>
        /// Print code was not okay, don't print label
        /// </summary>
        PrintNo,
        /// <summary>
        /// Done, Stop and Go follow PrintNo with implicit values 8, 9 and 10. Inserting a member
        /// above them would shift these numbers.
        /// </summary>
        Done,
        Stop,
        Go
    }
}
