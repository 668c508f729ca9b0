/*
 * Delegate signature for handlers of general status messages.
 */
namespace Publisher.DiscReader
{
    public delegate void StatusEventHandler(object sender,
        StatusEventArgs args);
}
