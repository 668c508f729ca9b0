namespace PoINT.Net.Enums
{
    /// <summary>
    /// Message types used in ServerNotificationEventHandler event
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// The general job list has been changed.
        /// </summary>
        JobListChanged,
        /// <summary>
        /// A job has been added to the general job list.
        /// </summary>
        JobAdded,
        /// <summary>
        /// A job in the general job list has been changed.
        /// </summary>
        JobChanged,
        /// <summary>
        /// A job in the general job list has been removed.
        /// </summary>
        JobRemoved,
        /// <summary>
        /// The general server status has changed
        /// </summary>
        StatusChanged,
        /// <summary>
        /// The server configuration has changed
        /// </summary>
        ConfigChanged,
        /// <summary>
        /// The server wants to communicate with the operator (reply required)
        /// </summary>
        OperatorRequest,
        /// <summary>
        /// The data on the autoloader has changed
        /// </summary>
        LoaderDataChanged,
        /// <summary>
        /// The server is closing
        /// </summary>
        ServerShutdown,
        /// <summary>
        /// Communication server connection closed
        /// </summary>
        ConnectionClosed,
        /// <summary>
        /// The permissions for a function have changed
        /// </summary>
        PermissionsChanged = 100,
        /// <summary>
        /// Write to log file
        /// </summary>
        WriteLog,
        /// <summary>
        /// The server wants a file from a client (e.g. command 
        /// or print instruction file)
        /// </summary>
        GetFile,
        /// <summary>
        /// The server is terminating the file transfer for an unspecified reason
        /// </summary>
        AbortFile,
        /// <summary>
        /// Message that a device has been added.
        /// </summary>
        DeviceAdded,
        /// <summary>
        /// Message that a device has been removed.
        /// </summary>
        DeviceRemoved
    }
}
