using System;
using PoINT.Tools.Logging;
using PoINT.Net;

namespace PoINT.DORRODOR.Net
{
    /// <summary>
    /// Contains the cause or origin of a publisher error
    /// </summary>
    public enum ErrorReasonCode
    {
        /// <summary>
        /// Unknown error cause (Default)
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Connection to server not possible
        /// </summary>
        NoConnection = 1,
        /// <summary>
        /// Connection could not be established
        /// </summary>
        InternalSocket = 2,
        /// <summary>
        /// Connection could not be established, server not ready
        /// </summary>
        ConnectionRefused = 3,
        /// <summary>
        /// Access is denied from the server
        /// </summary>
        AccessDenied = 4,
        /// <summary>
        /// A timeout occurred on the connection
        /// </summary>
        TimedOut = 5,
        /// <summary>
        /// Internal Server Error
        /// </summary>
        Internal = 6,
        /// <summary>
        /// Possible reasons for this are an internal error or a bad command
        /// </summary>
        OperationRejected = 7,
        /// <summary>
        /// The server will stop listening to client commands
        /// any commands will be ignored
        /// </summary>
        ServerTerminating = 8,
        /// <summary>
        /// The server has not finished initialization,
        /// have patience and wait a few seconds
        /// </summary>
        ServerNotReady = 9,
        /// <summary>
        /// Operation not permitted
        /// </summary>
        NoPermission = 10,
        /// <summary>
        /// no production license installed
        /// </summary>
        NoLicense = 11,
        /// <summary>
        /// Error in the .NET remoting protocol
        /// </summary>
        BadProtocol = 12,
        /// <summary>
        /// the hardware does not run in the requested mode
        /// </summary>
        BadMediaMode = 13,
        /// <summary>
        /// Timeout
        /// </summary>
        Busy = 14,
        /// <summary>
        /// The specified publisher could not be found
        /// </summary>
        NoServer = 15,
        /// <summary>
        /// An error occured during file transfer
        /// </summary>
        FileTransferFailed = 16,
        /// <summary>
        /// Job can not be found
        /// </summary>
        JobNotFound = 17,
        /// <summary>
        /// implicitly transmitted client identification failed 
        /// </summary>
        ClientIdentificationFailed = 18,
        /// <summary>
        /// publisher responds but is not a real DORRODOR
        /// </summary>
        BadServer = 19,
        /// <summary>
        /// the calling parameter is not correct
        /// </summary>
        BadParam = 20,
    }

    /// <summary>
    /// Unique message ids to provide log messages in multiple languages
    /// </summary>
    public enum LogMessageId
    {
        /// <summary>
        /// Default value. It has no message text.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Registration server not available, connection attempt failed; check IP address, PORT, and
        /// firewall. The reason for the connection failure is attached.
        /// </summary>
        ErrorRegSvrConnectionFailed = 1,
        /// <summary>
        /// DORRODOR communication connection established
        /// </summary>
        MessageConnectionEstablished = 2,
        /// <summary>
        /// DORRODOR communication connection closed
        /// </summary>
        MessageConnectionClosed = 3,
        /// <summary>
        /// Unable to read the status. Attached is the reason for the failure.
        /// (init status, update status, device not found, no comm.)
        /// </summary>
        ErrorGetStatus = 4,
        /// <summary>
        /// Unable to read the license for the production unit. Attached is the reason for the failure.
        /// </summary>
        ErrorGetLicense = 5,
        /// <summary>
        /// Unable to read the defaults for the production unit. Attached is the reason for the failure.
        /// </summary>
        ErrorGetDefaults = 6,
        /// <summary>
        /// Unable to read the server ID for the production unit. Attached is the reason for the failure.
        /// </summary>
        ErrorGetServerId = 7,
        /// <summary>
        /// Unable to add a job to the queue. Attached is the reason for the failure.
        /// </summary>
        ErrorAddJob = 8,
        /// <summary>
        /// Unable to save the job.
        /// </summary>
        ErrorModifyJob = 9,
        /// <summary>
        /// Unable to remove the job.
        /// </summary>
        ErrorRemoveJob = 10,
        /// <summary>
        /// Unable to lock the job.
        /// </summary>
        ErrorLockJob = 11,
        /// <summary>
        /// Unable to unlock the job
        /// </summary>
        ErrorUnlockJob = 12,
        /// <summary>
        /// Unable to send an OI-reply to the production unit.
        /// Attached is the reason for the failure.
        /// </summary>
        ErrorSendOIReply = 13,

        /// <summary>
        /// Unable to start the job on production unit.
        /// </summary>
        ErrorStartJob = 14,

        /// <summary>
        /// Unable to stop the job on production unit.
        /// </summary>
        ErrorStopJob = 15,

        /// <summary>
        /// Unable to create connection to production unit.
        /// </summary>
        ErrorCreateConnection = 16,

        /// <summary>
        /// Unable to get device information from production unit.
        /// </summary>
        ErrorGetDevice = 17,

        /// <summary>
        /// Unable to get job information from production unit.
        /// </summary>
        ErrorGetJob = 18,

        /// <summary>
        /// Unable to get connection to production unit.
        /// </summary>
        ErrorGetConnection = 19,

        /// <summary>
        /// Cluster unit info not possible.
        /// </summary>
        ErrorIsClusterUnit = 20,

        /// <summary>
        /// Unable to get production units.
        /// </summary>
        ErrorGetProductionUnitsFailed = 21,

        /// <summary>
        /// Transfer of data failed.
        /// </summary>
        ErrorTransferDataFailed = 22,

        /// <summary>
        /// Splitting Selectable error.
        /// </summary>
        ErrorIsJobSplittingSelectable = 23,

        /// <summary>
        /// Logfile get failed.
        /// </summary>
        ErrorGetLogfileFailed = 24,

        /// <summary>
        /// Create Connection Redirect failed.
        /// </summary>
        ErrorCreateConnectionRedirect = 25
    }

    /// <summary>
    ///  server log event delegate
    /// </summary>
    public delegate void ClientLogEntryHandler(object sender, ClientLogEventArgs args);
}
