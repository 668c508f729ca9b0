/*
 * Declares the service's logging and notification vocabulary: two event delegates, a message type,
 * a verbosity level and numeric message ids. A LogicLogEventArgs carries one type and one level,
 * together with either ready text or a LogicLogId plus its arguments.
 */
namespace PoINT.CommSvc
{
    using System.Diagnostics.CodeAnalysis;

    public delegate void LogicLogEventHandler(object sender, LogicLogEventArgs args);
    public delegate void ServerAdapterEventHandler(object sender, ServerAdapterEventArgs args);

    /// <summary>
    /// Kind of a log entry, separate from LogicLogLevel, so an Error entry can carry any verbosity;
    /// UserShareManager, for example, logs errors at Normal and at Full.
    /// </summary>
    public enum LogicLogType
    {
        Info = 0,
        Error = 1,
        Warning = 2
    }

    /// <summary>
    /// Ordered from least to most verbose; Debug and Trace sit at 10 and 11, leaving 3 to 9
    /// unnamed. LogicLogEventArgs uses Debug when no level is given.
    /// </summary>
    public enum LogicLogLevel
    {
        Error = 0,
        Normal = 1,
        Full = 2,
        Debug = 10,
        Trace = 11
    }

    /// <summary>
    /// Silences code-analysis rule CA1027, which would otherwise suggest marking this enum with
    /// FlagsAttribute.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags", Justification = "Error is flags!")]
    public enum LogicLogId
    {
        Unknown = 0x0000,

        /// <summary>
        /// Error ids run contiguously from 0x0001 to 0x0028, that is 1 to 40.
        /// </summary>
        ErrorAcknowledgeFailed = 0x0001,
        ErrorAddDeviceToListFailed = 0x0002,
        ErrorAddDeviceToListFailedEx = 0x0003,
        ErrorAddJobFailed = 0x0004,
        ErrorAddJobToListFailed = 0x0005,
        ErrorAuthenticateFailed = 0x0006,
        ErrorConntectToEnumServerFailed = 0x0007,
        ErrorConnectFailed = 0x0008,
        ErrorCreateConnectionFailed = 0x0009,
        ErrorCreateJobFailed = 0x000a,
        ErrorCreateServerConnectionFailed = 0x000b,
        ErrorDisposeConnectionFailed = 0x000c,
        ErrorGetDefaultsFailed = 0x000d,
        ErrorGetDeviceConfigFailed = 0x000e,
        ErrorGetLoaderDataFailed = 0x000f,
        ErrorGetLicensesFailed = 0x0010,
        ErrorGetJobInfoFailed = 0x0011,
        ErrorGetMediaCapacityFailed = 0x0012,
        ErrorGetServerInstancesFailed = 0x0013,
        ErrorGetServerStatusFailed = 0x0014,
        ErrorIncompatibleProtocol = 0x0015,
        ErrorInvalidNotification = 0x0016,
        ErrorJobBusy = 0x0017,
        ErrorJobNotFound = 0x0018,
        ErrorLogonFailed = 0x0019,
        ErrorLogoffFailed = 0x001a,
        ErrorModifyJobFailed = 0x001b,
        ErrorNotReady = 0x001c,
        ErrorOperationFailed = 0x001d,
        ErrorOperationNotLicensed = 0x001e,
        ErrorOperationNotPermitted = 0x001f,
        ErrorOperationRejected = 0x0020,
        ErrorRemoveJobFailed = 0x0021,
        ErrorRemoveJobFromList = 0x0022,
        ErrorSendAcknowledgementFailed = 0x0023,
        ErrorSendOperatorReplyFailed = 0x0024,
        ErrorSendNotificationFailed = 0x0025,
        ErrorUnauthenticateFailed = 0x0026,
        ErrorUpdateDeviceInListFailed = 0x0027,
        ErrorUpdateJobInListFailed = 0x0028,

        /// <summary>
        /// Value 0x0029 (41) lies between the error block and the four info ids 0x002a to 0x002d.
        /// </summary>
        MessageParameter = 0x0029,

        InfoConnectedToPPInstance = 0x002a,
        InfoCreateConnectionForUser = 0x002b,
        InfoDisconnectedPPInstance = 0x002c,
        InfoDisposeConnection = 0x002d,

        /// <summary>
        /// Pipe ids start at 0x03e8, which is 1000, so they cannot collide with the block above;
        /// send failures come first, then message ids up to 0x03f5 (1013).
        /// </summary>
        PipeErrorSendJobAddedFailed = 0x03e8,
        PipeErrorSendJobChangedFailed = 0x03e9,
        PipeErrorSendStatusChangedFailed = 0x03ea,
        PipeErrorSendConfigChangedFailed = 0x03eb,
        PipeErrorSendLdrDataFailed = 0x03ec,
        PipeErrorSendPermissionChangedFailed = 0x03ed,

        PipeMessageString = 0x03ee,
        PipeMessageLogonPermission = 0x03ef,
        PipeMessageLogonLicence = 0x03f0,
        PipeMessageLogonUser = 0x03f1,
        PipeMessageFileRead = 0x03f2,
        PipeMessageFileWrite = 0x03f3,
        PipeMessageCreateThreadFailed = 0x03f4,
        PipeMessageNoMemory = 0x03f5,
    }
}
