/*
 * Enumerates reply codes, where an unset value defaults to Unknown (zero).
 */
namespace Publisher.SDK
{
    public enum OpReplyCode
    {
        Unknown = 0,
        Ok,
        Retry,
        Abort,
        PrintRetry,
        PrintAbort,

        /// <summary>
        /// Numbering continues implicitly across the blank line, so Done equals 6.
        /// </summary>
        Done,
        Go,
        Stop,
    };
}
