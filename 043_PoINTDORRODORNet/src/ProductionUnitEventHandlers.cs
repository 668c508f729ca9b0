/*
 * Declares delegate signatures for comm-service connection events and file-request events.
 */
namespace PoINT.DORRODOR.Net
{
    public delegate void CommSvcConnectionEventHandler(object sender, CommSvcConnectionEventArgs args);

    public delegate void FileRequestEventHandler(object sender, FileRequestEventArgs e);
}
