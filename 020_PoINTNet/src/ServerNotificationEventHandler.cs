namespace PoINT.Net
{
    /// <summary>
    /// Handler for notifications sent by the server
    /// </summary>
    public delegate void ServerNotificationEventHandler(object sender, ServerNotificationEventArgs args);
}
