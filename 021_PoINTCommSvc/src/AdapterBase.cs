using PoINT.CommSvc.Net;
using PoINT.Net;

namespace PoINT.CommSvc
{
    /// <summary>
    /// Base for adapters that talk to the service through m_client; derived constructors must
    /// assign m_client before calling Connect.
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
            // Pipe messages without a mapping resolve to LogicLogId.Unknown and are dropped when
            // that equals the enum default.
            LogicLogId logicLogId = MapPipeMessageIdToLogicMessageId(args.MessageId);
            if (logicLogId != default(LogicLogId))
            {
                // Arguments are passed unformatted; the log event args combine them with the
                // resource text for the message id.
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
            Reporting.PrintFunctionName(this, this.m_derivedName, "Connect");
            // Throws NullReferenceException if m_client is still null.
            PoINT.Net.Enums.ErrorCodes result = AdapterBase.MapErrorCode(this.m_client.Connect());
            // Any mapped code other than ERROR_CODE_SUCCESS, including NO_ERROR and
            // SUCCESS_WARPACK_CONVERTED, raises a PublisherException here.
            this.TestPipeResult(result);
        }

        //----------------------------------------------------------------------
        // MapErrorCode
        //
        // Notes          : Map returned comm svc code to logic code
        // Arguments      : ErrorCodes original - comm svc error code
        // Return Value   : ErrorCodes matching code or ERROR_CODE_NO_ERROR
        //----------------------------------------------------------------------
        internal static PoINT.Net.Enums.ErrorCodes MapErrorCode(PoINT.CommSvc.Net.Response response)
        {
            // Responses not listed below fall back to ERROR_CODE_NO_ERROR, which TestPipeResult
            // treats as a failure because it is not ERROR_CODE_SUCCESS.
            PoINT.Net.Enums.ErrorCodes errorCode = PoINT.Net.Enums.ErrorCodes.ERROR_CODE_NO_ERROR;
            switch (response)
            {
                case PoINT.CommSvc.Net.Response.INSTANCE_LIMIT_REACHED:
                    errorCode = PoINT.Net.Enums.ErrorCodes.ERROR_CODE_INSTANCE_LIMIT_REACHED;
                    break;
                case PoINT.CommSvc.Net.Response.CREATE_THREAD_FAILED:
                    errorCode = PoINT.Net.Enums.ErrorCodes.ERROR_CODE_CREATE_THREAD_FAILED;
                    break;
                // Only this case yields the code that TestPipeResult accepts.
                case PoINT.CommSvc.Net.Response.SUCCESS:
                    errorCode = PoINT.Net.Enums.ErrorCodes.ERROR_CODE_SUCCESS;
                    break;
                case PoINT.CommSvc.Net.Response.INVALID_PROTOCOL_VERSION:
                    errorCode = PoINT.Net.Enums.ErrorCodes.ERROR_CODE_INVALID_PROTOCOL_VERSION;
                    break;
                case PoINT.CommSvc.Net.Response.INVALID_USER:
                    errorCode = PoINT.Net.Enums.ErrorCodes.ERROR_CODE_INVALID_USER;
                    break;
                case PoINT.CommSvc.Net.Response.USER_OR_PASSWORD_REJECTED:
                    errorCode = PoINT.Net.Enums.ErrorCodes.ERROR_CODE_USER_OR_PASSWORD_REJECTED;
                    break;
                case PoINT.CommSvc.Net.Response.NO_PERMISSION:
                    errorCode = PoINT.Net.Enums.ErrorCodes.ERROR_CODE_NO_PERMISSION;
                    break;
                case PoINT.CommSvc.Net.Response.NO_LICENCE:
                    errorCode = PoINT.Net.Enums.ErrorCodes.ERROR_CODE_NO_LICENCE;
                    break;
                case PoINT.CommSvc.Net.Response.NO_MEMORY_ERROR:
                    errorCode = PoINT.Net.Enums.ErrorCodes.ERROR_CODE_NO_MEMORY_ERROR;
                    break;
                case PoINT.CommSvc.Net.Response.DB_APP_ID_NOT_UNIQUE:
                    errorCode = PoINT.Net.Enums.ErrorCodes.ERROR_CODE_DB_APP_ID_NOT_UNIQUE;
                    break;
                case PoINT.CommSvc.Net.Response.NO_ERROR:
                    errorCode = PoINT.Net.Enums.ErrorCodes.ERROR_CODE_NO_ERROR;
                    break;
                case PoINT.CommSvc.Net.Response.TIMEOUT_BAD_RESPONSE:
                    errorCode = PoINT.Net.Enums.ErrorCodes.ERROR_CODE_TIMEOUT_BAD_RESPONSE;
                    break;
                case PoINT.CommSvc.Net.Response.NO_DATA_EXCHANGE_ERROR:
                    errorCode = PoINT.Net.Enums.ErrorCodes.ERROR_CODE_NO_DATA_EXCHANGE_ERROR;
                    break;
                case PoINT.CommSvc.Net.Response.TIMEOUT_NO_RESPONSE:
                    errorCode = PoINT.Net.Enums.ErrorCodes.ERROR_CODE_TIMEOUT_NO_RESPONSE;
                    break;
                // A converted success still maps to a distinct code and therefore fails
                // TestPipeResult.
                case PoINT.CommSvc.Net.Response.SUCCESS_WARPACK_CONVERTED:
                    errorCode = PoINT.Net.Enums.ErrorCodes.ERROR_CODE_SUCCESS_WARPACK_CONVERTED;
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
            // Unlisted pipe levels are logged at Full.
            LogicLogLevel result = LogicLogLevel.Full;
            switch (level)
            {
                case PipeLogLevel.DETAILED_DEBUG_LEVEL:
                    result = LogicLogLevel.Debug;
                    break;
                case PipeLogLevel.ERROR_LEVEL:
                    result = LogicLogLevel.Error;
                    break;
                case PipeLogLevel.FULL_LOG_LEVEL:
                    result = LogicLogLevel.Full;
                    break;
                case PipeLogLevel.NORMAL_LOG_LEVEL:
                    result = LogicLogLevel.Normal;
                    break;
                case PipeLogLevel.TRACE_DEBUG_LEVEL:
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
            // Unlisted pipe log types are reported as errors so they are not lost at a lower
            // severity.
            LogicLogType result = LogicLogType.Error;
            switch (type)
            {
                case PipeLogType.ADAPTER_ERROR:
                    result = LogicLogType.Error;
                    break;
                case PipeLogType.ADAPTER_INFO:
                    result = LogicLogType.Info;
                    break;
                case PipeLogType.ADAPTER_WARNING:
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
            // Unknown is the fallback that PipeLogMessage_Received filters out.
            LogicLogId result = LogicLogId.Unknown;
            switch (messageId)
            {
                case PipeLogMessageId.PL_PipeCommSvcMessage_SendConfigChangedFailed:
                    result = LogicLogId.PipeErrorSendConfigChangedFailed;
                    break;
                case PipeLogMessageId.PL_PipeCommSvcMessage_SendJobAddedFailed:
                    result = LogicLogId.PipeErrorSendJobAddedFailed;
                    break;
                case PipeLogMessageId.PL_PipeCommSvcMessage_SendJobChangedFailed:
                    result = LogicLogId.PipeErrorSendJobChangedFailed;
                    break;
                case PipeLogMessageId.PL_PipeCommSvcMessage_SendLdrDataFailed:
                    result = LogicLogId.PipeErrorSendLdrDataFailed;
                    break;
                case PipeLogMessageId.PL_PipeCommSvcMessage_SendPermissionChangedFailed:
                    result = LogicLogId.PipeErrorSendPermissionChangedFailed;
                    break;
                case PipeLogMessageId.PL_PipeCommSvcMessage_SendStatusChangedFailed:
                    result = LogicLogId.PipeErrorSendStatusChangedFailed;
                    break;
                case PipeLogMessageId.PL_PipeCommSvcMessage_FileRead:
                    result = LogicLogId.PipeMessageFileRead;
                    break;
                case PipeLogMessageId.PL_PipeCommSvcMessage_FileWrite:
                    result = LogicLogId.PipeMessageFileWrite;
                    break;
                case PipeLogMessageId.PL_PipeCommSvcMessage_NoMemory:
                    result = LogicLogId.PipeMessageNoMemory;
                    break;
                case PipeLogMessageId.PL_PipeCommSvcMessage_String:
                    result = LogicLogId.PipeMessageString;
                    break;
                case PipeLogMessageId.PL_PipeCommSvcMessage_CreateThreadFailed:
                    result = LogicLogId.PipeMessageCreateThreadFailed;
                    break;
                case PipeLogMessageId.PL_PipeCommSvcMessage_LogonLicence:
                    result = LogicLogId.PipeMessageLogonLicence;
                    break;
                case PipeLogMessageId.PL_PipeCommSvcMessage_LogonPermission:
                    result = LogicLogId.PipeMessageLogonPermission;
                    break;
                case PipeLogMessageId.PL_PipeCommSvcMessage_LogonUser:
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
            // Success is strictly ERROR_CODE_SUCCESS; every other value becomes an exception
            // carrying that code.
            if (response != PoINT.Net.Enums.ErrorCodes.ERROR_CODE_SUCCESS)
            {
                throw new PoINT.Net.PublisherException(response);
            }
        }

        //----------------------------------------------------------------------
        // members ===============================================================
        //----------------------------------------------------------------------
        protected PoINT.CommSvc.Net.IPublisherClient m_client;
        /// <summary>
        /// Name used in trace output of the connection steps.
        /// </summary>
        protected string m_derivedName;
    }
}
