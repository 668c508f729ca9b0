/*
 * Delegate signature for handlers that receive copy status changes.
 */
namespace Publisher.DiscReader
{
    public delegate void CopyStatusEventHandler(object sender,
        CopyStatusEventArgs args);
}
