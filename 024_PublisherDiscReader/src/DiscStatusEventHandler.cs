/*
 * Status handler that also receives the number of the medium concerned.
 */
namespace Publisher.DiscReader
{
    public delegate void DiscStatusEventHandler(object sender,uint	mediaNumber, StatusEventArgs args);
}
