/*
 * Severity levels for status messages, from Info up to Panic.
 */
namespace Publisher.DiscReader
{
    public enum StatusType : int
    {
        Info = 0, Warning = 1, Error = 2, Panic = 3
    }
}
