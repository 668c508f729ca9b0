/*
 * Delegate signature for handlers of a finished copy operation.
 */
namespace Publisher.DiscReader
{
    public delegate void CopyFinishEventHandler(object sender,
        CopyFinishedEventArgs args);
}
