/*
 * Bridges a publisher client from the comm service layer into the logic layer's error and logging
 * types. A derived adapter passes its name to the constructor, assigns m_client, and then calls
 * Connect. Each client call returns a comm service Response, which MapErrorCode turns into an
 * ErrorCodes value. TestPipeResult then throws a PublisherException unless that value is Sent. Log
 * events raised by the client arrive in PipeLogMessage_Received, where the id, type and level are
 * translated by the mapping methods and forwarded to Reporting.PrintMessage.
 */
using PoINT.CommSvc.Net;
using PoINT.Net;

namespace PoINT.CommSvc
{
    /// <summary>
    /// Holds no client of its own: m_client stays null until a derived class assigns it, so it must
    /// be set before Connect or any other method that uses it.
    /// </summary>
    public class AdapterBase
    {
        //----------------------------------------------------------------------
        // Construction/Destruction ==============================================
        //----------------------------------------------------------------------

        //----------------------------------------------------------------------
        // CAdapterBase
        //
        // Notes          : -
        // Arguments      : -
        // Return Value   : -
        //----------------------------------------------------------------------
        protected AdapterBase(string derivedName)
        {
            // The name serves only as the module label in Connect's trace line, for example
            // "Connect [EnumerationAdapter]".
            this.m_derivedName = derivedName;
        }

        //----------------------------------------------------------------------
        // implementation =======================================================
        //----------------------------------------------------------------------

        //----------------------------------------------------------------------
        // PipeLogMessage_Received
        //
        // Notes          : This method handles the log messages coming from CommSvc
        // Arguments      : -
        //
        // Return Value   : -
        //----------------------------------------------------------------------
        protected void PipeLogMessage_Received(object sender, PipeLogEventArgs args)
        {
            // Pipe message ids not listed in the mapping come back as LogicLogId.Unknown.
            LogicLogId logicLogId = MapPipeMessageIdToLogicMessageId(args.MessageId);
            // A mapped id equal to the enum's default (zero) value is dropped without logging
            // anything.
            if (logicLogId != default(LogicLogId))
            {
                // Reporting forwards this only when a handler has been set through SetLogHandler.
                // Unlike the string overload of PrintMessage, this id-based overload does not
                // suppress a repeat of the previous message. args.Arguments is handed on
                // unformatted, together with the message id.
                Reporting.PrintMessage(this, MapPipeLogTypeToLogicLogType(args.LogType), MapPipeLogLevelToLogicLogLevel(args.LogLevel), logicLogId, args.Arguments);
            }
        }

        //----------------------------------------------------------------------
        // Connect
        //
        // Notes          : -
        // Arguments      : -
        // Return Value   : -
        //----------------------------------------------------------------------
        protected void Connect()
        {
            // Emits a trace-level entry formatted as "{1} [{0}]", with the function name first and
            // the adapter name in brackets; nothing happens when no log handler is set.
            Reporting.PrintFunctionName(this, this.m_derivedName, "Connect");
            // Dereferences m_client, so a derived constructor must assign it first; the raw
            // Response is normalised to ErrorCodes before it is tested.
            PoINT.Net.Enums.ErrorCodes result = AdapterBase.MapErrorCode(this.m_client.Connect());
            // Any mapped code other than Sent, including NotSet and
            // Finished, raises a PublisherException here.
            this.TestPipeResult(result);
        }

        //----------------------------------------------------------------------
        // MapErrorCode
        //
        // Notes          : Map returned comm svc code to logic code
        // Arguments      : ErrorCodes original - comm svc error code
        // Return Value   : ErrorCodes matching code or NotSet
        //----------------------------------------------------------------------
        internal static PoINT.Net.Enums.ErrorCodes MapErrorCode(PoINT.CommSvc.Net.Response response)
        {
            // Responses not listed below fall back to NotSet, which TestPipeResult
            // treats as a failure because it is not Sent.
            PoINT.Net.Enums.ErrorCodes errorCode = PoINT.Net.Enums.ErrorCodes.NotSet;
            // Each comm service Response maps to the ErrorCodes member of the same name. For
            // example, Response.Rejected becomes ErrorCodes.Rejected, and Connect then throws
            // PublisherException(Rejected).
            switch (response)
            {
                case PoINT.CommSvc.Net.Response.NoSuitableServer:
                    errorCode = PoINT.Net.Enums.ErrorCodes.NoSuitableServer;
                    break;
                case PoINT.CommSvc.Net.Response.Failure:
                    errorCode = PoINT.Net.Enums.ErrorCodes.Failure;
                    break;
                case PoINT.CommSvc.Net.Response.Sent:
                    errorCode = PoINT.Net.Enums.ErrorCodes.Sent;
                    break;
                case PoINT.CommSvc.Net.Response.IncompatibleProtocol:
                    errorCode = PoINT.Net.Enums.ErrorCodes.IncompatibleProtocol;
                    break;
                case PoINT.CommSvc.Net.Response.Rejected:
                    errorCode = PoINT.Net.Enums.ErrorCodes.Rejected;
                    break;
                case PoINT.CommSvc.Net.Response.MediaModeError:
                    errorCode = PoINT.Net.Enums.ErrorCodes.MediaModeError;
                    break;
                case PoINT.CommSvc.Net.Response.NoPermission:
                    errorCode = PoINT.Net.Enums.ErrorCodes.NoPermission;
                    break;
                case PoINT.CommSvc.Net.Response.NoLicense:
                    errorCode = PoINT.Net.Enums.ErrorCodes.NoLicense;
                    break;
                case PoINT.CommSvc.Net.Response.Processing:
                    errorCode = PoINT.Net.Enums.ErrorCodes.Processing;
                    break;
                case PoINT.CommSvc.Net.Response.JobBusy:
                    errorCode = PoINT.Net.Enums.ErrorCodes.JobBusy;
                    break;
                case PoINT.CommSvc.Net.Response.NotSet:
                    errorCode = PoINT.Net.Enums.ErrorCodes.NotSet;
                    break;
                case PoINT.CommSvc.Net.Response.Terminating:
                    errorCode = PoINT.Net.Enums.ErrorCodes.Terminating;
                    break;
                case PoINT.CommSvc.Net.Response.FileTransferFailed:
                    errorCode = PoINT.Net.Enums.ErrorCodes.FileTransferFailed;
                    break;
                case PoINT.CommSvc.Net.Response.NotReady:
                    errorCode = PoINT.Net.Enums.ErrorCodes.NotReady;
                    break;
                case PoINT.CommSvc.Net.Response.Finished:
                    errorCode = PoINT.Net.Enums.ErrorCodes.Finished;
                    break;
            }
            return errorCode;
        }

        //----------------------------------------------------------------------
        // MapPipeLogLevelToLogicLogLevel
        //
        // Notes          : -
        // Arguments      : PipeLogLevel level -
        //
        // Return Value   : private LogicLogLevel
        //----------------------------------------------------------------------
        private LogicLogLevel MapPipeLogLevelToLogicLogLevel(PipeLogLevel level)
        {
            // Levels outside the five listed cases fall back to Full, the same value that
            // PipeLogLevel.Full yields.
            LogicLogLevel result = LogicLogLevel.Full;
            // Matching is by member name, not by casting the numeric value, so PipeLogLevel.Trace
            // becomes LogicLogLevel.Trace whatever the underlying numbers are.
            switch (level)
            {
                case PipeLogLevel.Debug:
                    result = LogicLogLevel.Debug;
                    break;
                case PipeLogLevel.Error:
                    result = LogicLogLevel.Error;
                    break;
                case PipeLogLevel.Full:
                    result = LogicLogLevel.Full;
                    break;
                case PipeLogLevel.Normal:
                    result = LogicLogLevel.Normal;
                    break;
                case PipeLogLevel.Trace:
                    result = LogicLogLevel.Trace;
                    break;
            }
            return result;
        }

        //----------------------------------------------------------------------
        // MapPipeLogTypeToLogicLogType
        //
        // Notes          : -
        // Arguments      : PipeLogType type -
        //
        // Return Value   : private LogicLogType
        //----------------------------------------------------------------------
        private LogicLogType MapPipeLogTypeToLogicLogType(PipeLogType type)
        {
            // Any type other than Info or Warning, including unlisted values, is reported as
            // Error, so an unrecognised pipe type is never shown at a milder severity.
            LogicLogType result = LogicLogType.Error;
            switch (type)
            {
                case PipeLogType.Error:
                    result = LogicLogType.Error;
                    break;
                case PipeLogType.Info:
                    result = LogicLogType.Info;
                    break;
                case PipeLogType.Warning:
                    result = LogicLogType.Warning;
                    break;
            }
            return result;
        }

        //----------------------------------------------------------------------
        // MapPipeMessageIdToLogicMessageId
        //
        // Notes          : -
        // Arguments      : PipeLogMessageId messageId -
        //
        // Return Value   : protected LogicLogId
        //----------------------------------------------------------------------
        protected LogicLogId MapPipeMessageIdToLogicMessageId(PipeLogMessageId messageId)
        {
            LogicLogId result = LogicLogId.Unknown;
            // The first six cases turn notification send failures into PipeErrorSend ids. The
            // other eight carry message-file, memory, string, thread-creation and logon events
            // through unchanged in meaning.
            switch (messageId)
            {
                case PipeLogMessageId.SendingConfigChangedNotificationFailed:
                    result = LogicLogId.PipeErrorSendConfigChangedFailed;
                    break;
                case PipeLogMessageId.SendingJobAddedNotificationFailed:
                    result = LogicLogId.PipeErrorSendJobAddedFailed;
                    break;
                case PipeLogMessageId.SendingJobChangedNotificationFailed:
                    result = LogicLogId.PipeErrorSendJobChangedFailed;
                    break;
                case PipeLogMessageId.SendingLdrDataChangedNotificationFailed:
                    result = LogicLogId.PipeErrorSendLdrDataFailed;
                    break;
                case PipeLogMessageId.SendingPermissionsChangedNotificationFailed:
                    result = LogicLogId.PipeErrorSendPermissionChangedFailed;
                    break;
                case PipeLogMessageId.SendingStatusChangedNotificationFailed:
                    result = LogicLogId.PipeErrorSendStatusChangedFailed;
                    break;
                case PipeLogMessageId.MessageFileRead:
                    result = LogicLogId.PipeMessageFileRead;
                    break;
                case PipeLogMessageId.MessageFileWrite:
                    result = LogicLogId.PipeMessageFileWrite;
                    break;
                case PipeLogMessageId.MessageNoMemory:
                    result = LogicLogId.PipeMessageNoMemory;
                    break;
                case PipeLogMessageId.MessageString:
                    result = LogicLogId.PipeMessageString;
                    break;
                case PipeLogMessageId.MessageCreateThreadFailed:
                    result = LogicLogId.PipeMessageCreateThreadFailed;
                    break;
                case PipeLogMessageId.MessageLogonLicense:
                    // The logic-side member is spelled PipeMessageLogonLicence, unlike the
                    // pipe-side MessageLogonLicense; use each spelling as it stands when adding
                    // cases.
                    result = LogicLogId.PipeMessageLogonLicence;
                    break;
                case PipeLogMessageId.MessageLogonPermission:
                    result = LogicLogId.PipeMessageLogonPermission;
                    break;
                case PipeLogMessageId.MessageLogonUser:
                    result = LogicLogId.PipeMessageLogonUser;
                    break;
            }
            return result;
        }

        //----------------------------------------------------------------------
        // TestPipeResult
        //
        // Notes          : -
        // Arguments      : ErrorCodes response -
        //
        // Return Value   : void
        //----------------------------------------------------------------------
        protected void TestPipeResult(PoINT.Net.Enums.ErrorCodes response)
        {
            // Success is strictly Sent; every other value becomes an exception
            // carrying that code.
            if (response != PoINT.Net.Enums.ErrorCodes.Sent)
            {
                // The exception carries the mapped code, so callers can tell NoLicense from
                // Rejected and the like without seeing the original Response.
                throw new PoINT.Net.PublisherException(response);
            }
        }

        //----------------------------------------------------------------------
        // members ===============================================================
        //----------------------------------------------------------------------
        protected PoINT.CommSvc.Net.IPublisherClient m_client;
        /// <summary>
        /// Connect reads this as the module label for its trace line.
        /// </summary>
        protected string m_derivedName;
    }
}
