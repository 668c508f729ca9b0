/*
 * Translates codes from several sources into resource key strings: the application's own MessageID
 * values, DORRODOR network reason codes, log message IDs and publisher errors, native file error
 * codes, and AVSDK message IDs and error codes. Each of the seven static methods is a single
 * switch that assigns one key and returns it. They share no state and need no call order. They
 * differ in what an unmatched value yields: null for the first two methods, an empty string for
 * most of the rest, and a generic internal-error key for the native error mapper. Several
 * different input codes converge on the same key.
 */
using System;
using System.Resources;
using System.Security;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Windows.Forms;
using AVSDK = PoINT.AVSDK;
using DORRODOR = PoINT.DORRODOR;

namespace Publisher.Tools
{
	/// <summary>
	/// ReportingMapper, this helper class maps language neutral codes to the IDs of
	/// language specific resources.
	/// </summary>
	internal class ReportingMapper
	{
		/// <summary>
		/// The private constructor blocks instantiation; every member of the class is static, so
		/// callers use the methods through the type name.
		/// </summary>
		private ReportingMapper() {}

        /// <summary>
        /// Selects the key for one MessageID by matching it against the cases below, one key per
        /// case. Any MessageID that has no case falls out of the switch unchanged and the method
        /// returns null, so adding a new MessageID member also needs a case here.
        /// </summary>
        internal static String MapMessageIDToResourceID(MessageID messageID)
        {
            // Starting from null rather than String.Empty is what makes unmatched IDs come back as
            // null; the DORRODOR and AVSDK mappers further down start from an empty string
            // instead.
            String resourceKey = null;

            switch (messageID)
            {
                // Publisher client logging
                case MessageID.ErrorDeleteDirectoryFailedEx:
                    // This key is also returned for
                    // MessageID.ErrorDataBuilderDeleteDirectoryFailed further down, so both IDs
                    // resolve to the same resource text.
                    resourceKey = "IDS_LOGMSG_DELETE_FOLDER_FAILED";
                    break;
                case MessageID.MessageResetVolume:
                    resourceKey = "IDS_LOGMSG_RESET_VOLUME";
                    break;
                case MessageID.ErrorUnlockJobFailed:
                    // The same key is returned by MapLogIdToResourceID for
                    // LogMessageId.ErrorUnlockJob, so a client-side and a server-side unlock
                    // failure read alike.
                    resourceKey = "IDS_LOGMSG_UNLOCK_JOB_FAILED";
                    break;
                case MessageID.ErrorAuthorizeAVSDKFailed:
                    resourceKey = "IDS_LOGMSG_AUTHORIZE_AVSDK_FAILED";
                    break;
                case MessageID.MessageQueryNetwork:
                    resourceKey = "IDS_LOGMSG_QUERYING_NETWORK";
                    break;
                case MessageID.MessageInitializeVideoVolume:
                    // The three volume-initialization messages map to keys named CREATE_ rather
                    // than INITIALIZE_; the key text, not the enum name, decides which resource is
                    // looked up.
                    resourceKey = "IDS_LOGMSG_CREATE_VIDEOVOLUME";
                    break;
                case MessageID.ErrorWriteJobInfoToImageFailed:
                    resourceKey = "IDS_LOGMSG_WRITE_JOBINFO_TO_IMAGE_FAILED";
                    break;
                case MessageID.MessageInitializeDataVolume:
                    resourceKey = "IDS_LOGMSG_CREATE_DATAVOLUME";
                    break;
                case MessageID.MessageInitializeAudioVolume:
                    resourceKey = "IDS_LOGMSG_CREATE_AUDIOVOLUME";
                    break;
                case MessageID.MessageUnlocalizedString:
                    // Unlike the IDS_LOGMSG_ keys around it, this key has its own naming form;
                    // renaming it here requires the matching resource entry to be renamed too.
                    resourceKey = "MSGID_STRING";
                    break;

                // Logfile header strings
                case MessageID.LogHeaderProductName:
                    // The log header keys below carry no IDS_ prefix, so they follow a separate
                    // naming scheme in the resources from the log message keys above.
                    resourceKey = "HeaderTitle";
                    break;
                case MessageID.LogHeaderVersion:
                    // The enum member is LogHeaderVersion but the key it resolves to is
                    // HeaderFileCreated; whatever text is stored under that key is what the header
                    // line receives for this ID.
                    resourceKey = "HeaderFileCreated";
                    break;
                case MessageID.LogHeaderUserName:
                    resourceKey = "HeaderUser";
                    break;
                case MessageID.LogHeaderComputerName:
                    resourceKey = "HeaderComputer";
                    break;
                case MessageID.LogHeaderOSVersion:
                    resourceKey = "HeaderOS";
                    break;
                case MessageID.LogHeaderLogFilePath:
                    resourceKey = "HeaderLogPath";
                    break;

                // Volume builder exceptions
                case MessageID.ErrorInitializeVolumeFailed:
                    // Volume builder failures use IDS_LOGMSG_ keys; the resource for each is
                    // selected purely by the string literal, so spelling must match the resource
                    // file exactly.
                    resourceKey = "IDS_LOGMSG_INIT_VOLUME_FAILED";
                    break;
                case MessageID.ErrorGetFreeSpaceFailed:
                    resourceKey = "IDS_LOGMSG_GET_FREESPACE_FAILED";
                    break;
                case MessageID.ErrorChangeMediaTypeFailed:
                    resourceKey = "IDS_LOGMSG_CHANGE_MEDIATYPE_FAILED";
                    break;

                // Verfiy recording job
                case MessageID.ErrorLabelIndexerStartIndexingFailed:
                    // Both label indexer cases map to keys whose wording differs from the enum
                    // name: StartIndexing resolves to START_LABELINDEXER and TestIndex resolves to
                    // TEST_INDEXFILE.
                    resourceKey = "IDS_LOGMSG_START_LABELINDEXER_FAILED";
                    break;
                case MessageID.ErrorLabelIndexerTestIndexFailed:
                    resourceKey = "IDS_LOGMSG_TEST_INDEXFILE_FAILED";
                    break;

                // Specific Volume builder exceptions
                // Audio builder
                case MessageID.ErrorAudioBuilderInsertTrackFailed:
                    resourceKey = "IDS_LOGMSG_INSERT_TRACK_FAILED";
                    break;

                // Data builders
                case MessageID.ErrorCopyBuilderOpenCloseDeviceFailed:
                    // The four copy builder cases each have a distinct key, so an open/close
                    // failure and a close-only failure produce different texts.
                    resourceKey = "IDS_LOGMSG_OPENCLOSE_DEVICE_FAILED";
                    break;
                case MessageID.ErrorCopyBuilderCloseDeviceFailed:
                    resourceKey = "IDS_LOGMSG_CLOSE_DEVICE_FAILED";
                    break;
                case MessageID.ErrorCopyBuilderTestDriveContentFailed:
                    resourceKey = "IDS_LOGMSG_TEST_DRIVECONTENT_FAILED";
                    break;
                case MessageID.ErrorCopyBuilderUpdateDeviceListFailed:
                    resourceKey = "IDS_LOGMSG_UPDATE_DEVICELIST_FAILED";
                    break;

                //Datamedia copy builder
                case MessageID.ErrorCleanupFailed:
                    // ErrorCleanupFailed resolves to a key that adds INITIAL_ to the wording of
                    // the enum name.
                    resourceKey = "IDS_LOGMSG_INITIAL_CLEANUP_FAILED";
                    break;

                // Video builder
                case MessageID.ErrorVideoBuilderAddDataFailed:
                    resourceKey = "IDS_LOGMSG_ADD_VIDEODATA_FAILED";
                    break;
                case MessageID.ErrorChangeVolumeNameFailed:
                    resourceKey = "IDS_LOGMSG_CHANGE_VOLUMENAME_FAILED";
                    break;
                case MessageID.ErrorCreateDirectoryFailedEx:
                    // This is the one MessageID case whose key uses the IDS_EXCEPTION_ prefix, and
                    // its wording names a device path rather than a directory.
                    resourceKey = "IDS_EXCEPTION_CREATEDEVICEPATH_FAILED";
                    break;

                // Printer label builder
                case MessageID.ErrorWritePrintLabelFailed:
                    resourceKey = "IDS_LOGMSG_WRITE_PRINTLABEL_FAILED";
                    break;
                case MessageID.ErrorWriteDATFailed:
                    // ErrorWriteDATFailed resolves to the PRINTDATA key, so the print data text is
                    // shown for this ID.
                    resourceKey = "IDS_LOGMSG_WRITE_PRINTDATA_FAILED";
                    break;
                case MessageID.ErrorWritePrintInfoFailed:
                    resourceKey = "IDS_LOGMSG_WRITE_PRINTINFO_FAILED";
                    break;

                // Publishers
                case MessageID.ErrorGetSourceMediaTypeFailed:
                    // The Publishers group's keys are looked up the same way as the builder keys;
                    // they have no connection to the DORRODOR publisher error keys mapped further
                    // down.
                    resourceKey = "IDS_LOGMSG_GET_SOURCE_MEDIATYPE_FAILED";
                    break;
                case MessageID.ErrorOpenTrayFailed:
                    resourceKey = "IDS_LOGMSG_OPEN_TRAY_FAILED";
                    break;

                // DataBuilder
                case MessageID.ErrorDataBuilderAddFileFailed:
                    // Most data builder keys reword the enum name: AddFile becomes INSERT_FILE,
                    // and the directory operations use FOLDER except CreateDirectory, which uses
                    // DIR.
                    resourceKey = "IDS_LOGMSG_INSERT_FILE_FAILED";
                    break;
                case MessageID.ErrorDataBuilderAddDirectoryFailed:
                    resourceKey = "IDS_LOGMSG_ADD_FOLDER_FAILED";
                    break;
                case MessageID.ErrorDataBuilderCreateDirectoryFailed:
                    resourceKey = "IDS_LOGMSG_CREATE_DIR_FAILED";
                    break;
                case MessageID.ErrorDataBuilderDeleteDirectoryFailed:
                    // This is the same key as ErrorDeleteDirectoryFailedEx at the top of the
                    // switch; changing the resource text alters both messages.
                    resourceKey = "IDS_LOGMSG_DELETE_FOLDER_FAILED";
                    break;
                case MessageID.ErrorDataBuilderDeleteFileFailed:
                    resourceKey = "IDS_LOGMSG_DELETE_FILE_FAILED";
                    break;
                case MessageID.ErrorDataBuilderRenameDirectoryFailed:
                    resourceKey = "IDS_LOGMSG_RENAME_FOLDER_FAILED";
                    break;
                case MessageID.ErrorDataBuilderRenameFileFailed:
                    resourceKey = "IDS_LOGMSG_RENAME_FILE_FAILED";
                    break;

                // Publisher Client Exceptions
                case MessageID.ErrorDeleteFileFailedEx:
                    // From here on most keys are the enum member name itself, without an IDS_
                    // prefix.
                    resourceKey = "ErrorDeleteFileFailedEx";
                    break;
                case MessageID.ErrorFileTransferFailed: 
                    // The key carries an Ex suffix the enum member lacks. It is therefore a
                    // different key from "ErrorFileTransferFailed", which
                    // MapReasonCodeToResourceID returns for the network reason code of the same
                    // name.
                    resourceKey = "ErrorFileTransferFailedEx"; 
                    break;
                case MessageID.MessageFileTransferInProgress:
                    resourceKey = "MessageFileTransferInProgress"; 
                    break;
                case MessageID.MessageFileTransferSucceeded:
                    resourceKey = "MessageFileTransferSucceeded"; 
                    break;
                case MessageID.MessageImageFormatInProgress:
                    resourceKey = "MessageImageFormatInProgress"; 
                    break;
                case MessageID.MessageImageFormatSucceeded: 
                    resourceKey = "MessageImageFormatSucceeded"; 
                    break;
                case MessageID.ErrorImageFormatFailed:		
                    resourceKey = "ErrorImageFormatFailed"; 
                    break;

                // Internal notices
                case MessageID.ErrorInitializeJobFailed:        
                    // ErrorInitializeJobFailed is the only case grouped as an internal notice, and
                    // its key equals the member name.
                    resourceKey = "ErrorInitializeJobFailed"; 
                    break;

                // JobType logging messages

                // CD - Strings
                case MessageID.MessageCreateAudioRecordingJob:
                    // Each job type below has a recording-job message and, for most types, an
                    // image message; image, print and quality-check jobs have only the
                    // recording-job case.
                    resourceKey = "MessageCreateAudioRecordingJob";
                    break;
                case MessageID.MessageCreateAudioImage:
                    resourceKey = "MessageCreateAudioImage";
                    break;

                 // DUP - Strings
                case MessageID.MessageCreateCopyRecordingJob:
                    resourceKey = "MessageCreateCopyRecordingJob";
                    break;
                case MessageID.MessageCreateCopyImage:
                    resourceKey = "MessageCreateCopyImage";
                    break;

                 // Data - Strings
                case MessageID.MessageCreateDataRecordingJob:
                    resourceKey = "MessageCreateDataRecordingJob";
                    break;
                case MessageID.MessageCreateDataImage:
                    resourceKey = "MessageCreateDataImage";
                    break;

                 // Image - Strings
                case MessageID.MessageCreateImageRecordingJob:
                    resourceKey = "MessageCreateImageRecordingJob";
                    break;

                 // Print - Strings
                case MessageID.MessageCreatePrintRecordingJob:
                    resourceKey = "MessageCreatePrintRecordingJob";
                    break;

                 // QualityCheck - Strings
                case MessageID.MessageCreateQualityCheckJob:
                    resourceKey = "MessageCreateQualityCheckJob";
                    break;

                 // Video - Strings
                case MessageID.MessageCreateVideoRecordingJob:
                    resourceKey = "MessageCreateVideoRecordingJob";
                    break;
                case MessageID.MessageCreateVideoImage:
                    resourceKey = "MessageCreateVideoImage";
                    break;
                }

            // The result is null for any MessageID not listed, so callers that feed it straight
            // into a resource lookup must handle that case themselves.
            return resourceKey;
        }

		/// <summary>
		/// Selects a resource key for a DORRODOR network reason code. There is no default branch,
		/// so codes without a case leave the initial null in place and null is returned.
		/// </summary>
		internal static String MapReasonCodeToResourceID(DORRODOR.Net.ErrorReasonCode errorReasonCode)
		{
			String resourceKey = null;

			switch(errorReasonCode)
			{
				// Unknown has no body and falls through to Internal. For example, passing
				// ErrorReasonCode.Unknown matches this label, runs the assignment below it, sets
				// "ErrorInternal" and breaks; the result is the same as for Internal.
				case DORRODOR.Net.ErrorReasonCode.Unknown:
				case DORRODOR.Net.ErrorReasonCode.Internal:
					// MapPublisherErrorToResourceID returns this same key for
					// PublisherError.Internal.
					resourceKey = "ErrorInternal";
					break;
				case DORRODOR.Net.ErrorReasonCode.NoConnection:
					resourceKey = "ErrorNoConnection"; 
					break;
				case DORRODOR.Net.ErrorReasonCode.InternalSocket:
					resourceKey = "ErrorInternalSocket";
					break;
				case DORRODOR.Net.ErrorReasonCode.ConnectionRefused:
					resourceKey = "ErrorConnectionRefused";
					break;
				case DORRODOR.Net.ErrorReasonCode.AccessDenied:
					resourceKey = "ErrorAccessDenied";
					break;
				case DORRODOR.Net.ErrorReasonCode.TimedOut:
					resourceKey = "ErrorTimedOut";
					break;
				case DORRODOR.Net.ErrorReasonCode.OperationRejected:
					resourceKey = "ErrorRejected";
					break;
				case DORRODOR.Net.ErrorReasonCode.ServerTerminating:
					resourceKey = "ErrorServerTerminating";
					break;
				case DORRODOR.Net.ErrorReasonCode.ServerNotReady:
					// ServerNotReady borrows the IDS_PUB_ key also returned for
					// PublisherError.NotReady, so both error sources share one text.
					resourceKey = "IDS_PUB_NOT_READY"; 
					break;
				case DORRODOR.Net.ErrorReasonCode.NoPermission:
					// NoPermission likewise shares its key with PublisherError.NoPermission.
					resourceKey = "IDS_PUB_NO_PERMISSION";
					break;
				case DORRODOR.Net.ErrorReasonCode.NoLicense:
					// NoLicense here resolves to "ErrorNoLicense", whereas
					// PublisherError.NoLicense resolves to "IDS_AVE_NO_MORE_LICENSES"; the two
					// sources produce different texts for a missing license.
					resourceKey = "ErrorNoLicense";
					break;
				case DORRODOR.Net.ErrorReasonCode.BadProtocol:
					resourceKey = "ErrorBadProtocol";
					break;
				case DORRODOR.Net.ErrorReasonCode.BadMediaMode:
					// BadMediaMode shares the key of PublisherError.MediaModeError.
					resourceKey = "IDS_PUB_MEDIAMODE_ERROR";
					break;
				case DORRODOR.Net.ErrorReasonCode.Busy:
					resourceKey = "ErrorBusy";
					break;
				case DORRODOR.Net.ErrorReasonCode.NoServer:
					resourceKey = "ErrorNoServer";
					break;
				case DORRODOR.Net.ErrorReasonCode.FileTransferFailed:
					// Three file transfer failures resolve to three distinct keys: this one,
					// "ErrorFileTransferFailedEx" for the MessageID, and
					// "IDS_PUB_FILETRANSFER_FAILED" for the publisher error.
					resourceKey = "ErrorFileTransferFailed";
					break;
				case DORRODOR.Net.ErrorReasonCode.JobNotFound:
					resourceKey = "ErrorJobNotFound";
					break;
				case DORRODOR.Net.ErrorReasonCode.ClientIdentificationFailed:
					// ClientIdentificationFailed resolves to "ErrorIdentifyFailed", the same key
					// MapPublisherErrorToResourceID gives IdentificationFailed.
					resourceKey = "ErrorIdentifyFailed";
					break;
				case DORRODOR.Net.ErrorReasonCode.BadServer:
					resourceKey = "ErrorBadServer";
					break;
				case DORRODOR.Net.ErrorReasonCode.BadParam:
					// BadParam resolves to an AVSDK-style key, the same one returned for
					// PublisherError.BadParam and for AVSDK AVE_BAD_PARM, so all three report a
					// bad parameter with one text.
					resourceKey = "IDS_AVE_BAD_PARM";
					break;
			}

			// The result is null for codes without a case, matching MapMessageIDToResourceID but
			// not the mappers below, which return an empty string.
			return resourceKey;
		}

		/// <summary>
		/// Selects a resource key for a DORRODOR log message ID. The key starts as string.Empty, so
		/// an ID with no case returns an empty string rather than null.
		/// </summary>
		internal static String MapLogIdToResourceID(DORRODOR.Net.LogMessageId logId)
		{
			string resourceKey = string.Empty;
            
			switch(logId)
			{
				case DORRODOR.Net.LogMessageId.ErrorRegSvrConnectionFailed: 			
					// The registration-server connection failure resolves to the Ex variant, which
					// keeps it apart from the "ErrorCreateConnection" key used for
					// LogMessageId.ErrorCreateConnection below.
					resourceKey = "ErrorCreateConnectionEx";
					break;
				case DORRODOR.Net.LogMessageId.MessageConnectionEstablished:
					resourceKey = "MessageConnectionEstablished";
					break;
				case DORRODOR.Net.LogMessageId.MessageConnectionClosed:
					resourceKey = "MessageConnectionClosed";
					break;
				case DORRODOR.Net.LogMessageId.ErrorGetStatus:
					resourceKey = "ErrorGetStatus";
					break;
				case DORRODOR.Net.LogMessageId.ErrorGetLicense:
					// Key styles are mixed within this switch: some cases use IDS_ keys shared
					// with the log messages of the application, others use keys named after the
					// member.
					resourceKey = "IDS_ERROR_GET_LICENSE_FAILED";
					break;
				case DORRODOR.Net.LogMessageId.ErrorGetDefaults:
					resourceKey = "ErrorGetDefaults";
					break;
				case DORRODOR.Net.LogMessageId.ErrorGetServerId:
					resourceKey = "ErrorGetServerID";
					break;
				case DORRODOR.Net.LogMessageId.ErrorAddJob:
					resourceKey = "ErrorAddJob";
					break;
				case DORRODOR.Net.LogMessageId.ErrorModifyJob:
					resourceKey = "IDS_LOGMSG_MODIFY_JOB_FAILED";
					break;
				case DORRODOR.Net.LogMessageId.ErrorRemoveJob:
					resourceKey = "IDS_LOGMSG_REMOVE_JOB_FAILED";
					break;
				case DORRODOR.Net.LogMessageId.ErrorLockJob:
					resourceKey = "ErrorLockJob";
					break;
				case DORRODOR.Net.LogMessageId.ErrorUnlockJob:
					// This is the same key MapMessageIDToResourceID returns for
					// MessageID.ErrorUnlockJobFailed.
					resourceKey = "IDS_LOGMSG_UNLOCK_JOB_FAILED";
					break;
				case DORRODOR.Net.LogMessageId.ErrorSendOIReply:
					resourceKey = "ErrorSendOIReply";
					break;
				case DORRODOR.Net.LogMessageId.ErrorStartJob:
					resourceKey = "IDS_LOGMSG_START_JOB_FAILED";
					break;
				case DORRODOR.Net.LogMessageId.ErrorStopJob:
					resourceKey = "IDS_LOGMSG_STOP_JOB_FAILED";
					break;
				case DORRODOR.Net.LogMessageId.ErrorCreateConnection:
					resourceKey = "ErrorCreateConnection";
					break;
				case DORRODOR.Net.LogMessageId.ErrorGetDevice:
					resourceKey = "ErrorGetDevice";
					break;
				case DORRODOR.Net.LogMessageId.ErrorGetJob:
					resourceKey = "IDS_LOGMSG_GET_JOB_FAILED";
					break;
				case DORRODOR.Net.LogMessageId.ErrorGetConnection:
					resourceKey = "ErrorGetConnection";
					break;
				case DORRODOR.Net.LogMessageId.ErrorIsClusterUnit:
					resourceKey = "ErrorIsClusterUnit";
					break;
				case DORRODOR.Net.LogMessageId.ErrorGetProductionUnitsFailed:
					// Several member names end in Failed while their keys drop it:
					// GetProductionUnits, TransferData and GetLogFile.
					resourceKey = "ErrorGetProductionUnits";
					break;
				case DORRODOR.Net.LogMessageId.ErrorTransferDataFailed:
					resourceKey = "ErrorTransferData";
					break;
				case DORRODOR.Net.LogMessageId.ErrorIsJobSplittingSelectable:
					resourceKey = "ErrorIsJobSplittingSelectable";
					break;
				case DORRODOR.Net.LogMessageId.ErrorGetLogfileFailed:
					resourceKey = "ErrorGetLogFile";
					break;
				case DORRODOR.Net.LogMessageId.ErrorCreateConnectionRedirect:
					// ErrorCreateConnectionRedirect resolves to a key worded
					// GetConnectionRedirect; the key literal, not the member name, must match the
					// resource.
					resourceKey = "ErrorGetConnectionRedirect";
					break;
			}

			// Returns the selected key, or an empty string when the log ID had no case.
			return resourceKey;
		}

		/// <summary>
		/// Selects a resource key for a native file error code. Because the switch ends in a
		/// default branch, every input yields a non-empty key; codes without their own case report
		/// the generic internal error.
		/// </summary>
		internal static String MapWin32ExceptionToResourceID(PoINT.IO.File.NativeErrorCodes errorCode)
		{
			String resourceKey = String.Empty;

			switch(errorCode)
			{
				case PoINT.IO.File.NativeErrorCodes.ERROR_SUCCESS:
					// ERROR_SUCCESS gets the same key as the default branch, so a success code
					// passed here produces the same text as an unrecognised one.
					resourceKey = "IDS_AVE_INTERNAL"; //CreateFile failed (should've never happend, exception already thrown)
					break;
				case PoINT.IO.File.NativeErrorCodes.ERROR_FILE_NOT_FOUND:
					// FILE_NOT_FOUND and PATH_NOT_FOUND both resolve to IDS_AVE_FD_NOT_FOUND, the
					// key the AVSDK mapper gives AVE_FD_NOT_FOUND, so native and AVSDK not-found
					// errors read the same.
					resourceKey = "IDS_AVE_FD_NOT_FOUND";
					break;
				case PoINT.IO.File.NativeErrorCodes.ERROR_PATH_NOT_FOUND:
					resourceKey = "IDS_AVE_FD_NOT_FOUND";
					break;
				case PoINT.IO.File.NativeErrorCodes.ERROR_ACCESS_DENIED:
					// This is also the key returned for ErrorReasonCode.AccessDenied and
					// PublisherError.AccessDenied.
					resourceKey = "ErrorAccessDenied";
					break;
				case PoINT.IO.File.NativeErrorCodes.ERROR_DISK_FULL:
					// ERROR_DISK_FULL and ERROR_HANDLE_DISK_FULL below share this key.
					resourceKey = "ErrorDiscFull";
					break;
				case PoINT.IO.File.NativeErrorCodes.ERROR_FILE_EXISTS:
					resourceKey = "ErrorFileExists";
					break;
				case PoINT.IO.File.NativeErrorCodes.ERROR_CANNOT_MAKE:
					// ERROR_CANNOT_MAKE is reported as a create-file failure.
					resourceKey = "ErrorCreateFileFailed";
					break;
                case PoINT.IO.File.NativeErrorCodes.ERROR_HANDLE_DISK_FULL:
                    resourceKey = "ErrorDiscFull";
                    break;
				case PoINT.IO.File.NativeErrorCodes.ERROR_INVALID_NAME:
					// An invalid name is reported with the AVSDK volume-level illegal-name key,
					// the same one AVE_VOL_FD_ILL_NAME resolves to, not the file-level
					// IDS_AVE_FD_ILL_NAME.
					resourceKey = "IDS_AVE_VOL_FD_ILL_NAME";
					break;
				case PoINT.IO.File.NativeErrorCodes.ERROR_REQUEST_ABORTED:
					// An aborted request shares the key of AVSDK AVE_CANCELLED, so it reads as a
					// cancellation.
					resourceKey = "IDS_AVE_CANCELLED";
					break;
				default:
					// The fallback for every native code without its own case. This is what keeps
					// the method from returning an empty string.
					resourceKey = "IDS_AVE_INTERNAL";
					break;
			}
			
			return resourceKey;
		}

		/// <summary>
		/// Selects a resource key for a DORRODOR publisher error. The key starts as string.Empty,
		/// and codes without a case return it unchanged.
		/// </summary>
		internal static String MapPublisherErrorToResourceID(DORRODOR.Net.PublisherError errorCode)
		{
			string resourceKey = string.Empty;

			switch(errorCode)
			{
    			case DORRODOR.Net.PublisherError.Failure:
					// The status-like members here (Finished, Processing, Sent and the others)
					// each have their own IDS_PUB_ key, so the method serves success states as
					// well as failures.
					resourceKey = "IDS_PUB_FAILURE";
					break;
				case DORRODOR.Net.PublisherError.Finished:
					resourceKey = "IDS_PUB_FINISHED";
					break;
				case DORRODOR.Net.PublisherError.IncompatibleProtocol:
					resourceKey = "IDS_PUB_INCOMPATIBLE_PROTOCOL";
					break;
				case DORRODOR.Net.PublisherError.JobBusy:
					resourceKey = "IDS_PUB_JOB_BUSY";
					break;
				case DORRODOR.Net.PublisherError.MediaModeError:
					resourceKey = "IDS_PUB_MEDIAMODE_ERROR";
					break;
				case DORRODOR.Net.PublisherError.NoLicense:
					// NoLicense resolves to an AVSDK license key here, unlike
					// ErrorReasonCode.NoLicense, which resolves to "ErrorNoLicense".
					resourceKey = "IDS_AVE_NO_MORE_LICENSES";
					break;
				case DORRODOR.Net.PublisherError.NoPermission:
					resourceKey = "IDS_PUB_NO_PERMISSION";
					break;
				case DORRODOR.Net.PublisherError.NotReady:
					resourceKey = "IDS_PUB_NOT_READY";
					break;
				case DORRODOR.Net.PublisherError.NotSet:
					// NotSet explicitly yields an empty string, which callers cannot tell apart
					// from an unmatched code.
					resourceKey = string.Empty;
					break;
				case DORRODOR.Net.PublisherError.Processing:
					resourceKey = "IDS_PUB_PROCESSING";
					break;
				case DORRODOR.Net.PublisherError.Rejected:
					resourceKey = "IDS_PUB_REJECTED";
					break;
				case DORRODOR.Net.PublisherError.Sent:
					resourceKey = "IDS_PUB_SENT";
					break;
				case DORRODOR.Net.PublisherError.Terminating:
					resourceKey = "IDS_PUB_TERMINATING";
					break;

				case DORRODOR.Net.PublisherError.NoSuitableServer:
					resourceKey = "IDS_PUB_NO_SUITABLE_SERVER";
					break;
				case DORRODOR.Net.PublisherError.FileTransferFailed:
					resourceKey = "IDS_PUB_FILETRANSFER_FAILED";
					break;
   				case DORRODOR.Net.PublisherError.ConnectionFailed:
					// ConnectionFailed resolves to a key worded ConnectToServerFailed, distinct
					// from the DORRODOR log connection keys.
					resourceKey = "ErrorConnectToServerFailed";
					break;
				case DORRODOR.Net.PublisherError.AccessDenied:
					resourceKey = "ErrorAccessDenied";
					break;
				case DORRODOR.Net.PublisherError.BadCredentials: 
					// BadCredentials has a key of its own; ErrorReasonCode has no matching case in
					// its mapper.
					resourceKey = "ErrorBadCredentials"; 
					break;
				case DORRODOR.Net.PublisherError.Internal: 
					resourceKey = "ErrorInternal"; 
					break;
				case DORRODOR.Net.PublisherError.JobNotFound:
					resourceKey = "ErrorJobNotFound";
					break;
				case DORRODOR.Net.PublisherError.IdentificationFailed:
					resourceKey = "ErrorIdentifyFailed";
					break;
				case DORRODOR.Net.PublisherError.BadParam:
					// This key is shared with ErrorReasonCode.BadParam and AVSDK AVE_BAD_PARM.
					resourceKey = "IDS_AVE_BAD_PARM";
					break;
				case DORRODOR.Net.PublisherError.BadServer:
					resourceKey = "ErrorBadServer";
					break;								
			}
		
			// Returns the selected key, or an empty string for NotSet and for codes without a
			// case.
			return resourceKey;
		}

		/// <summary>
		/// Selects a resource key for an AVSDK message ID. Keys follow an IDS_AV_ prefix with
		/// upper-case wording of the operation, and unmatched IDs return string.Empty.
		/// </summary>
		internal static String MapAvMessageIDToResourceID(AVSDK.MessageId messageId)
		{
			string resourceKey = string.Empty;
            
			switch(messageId)
			{
				case AVSDK.MessageId.AddFileSetFailed: 
					resourceKey = "IDS_AV_ADD_FILESET_FAILED";
					break;
				case AVSDK.MessageId.AddObjectFailed:  
					resourceKey = "IDS_AV_ADD_OBJECT_FAILED";
					break;
				case AVSDK.MessageId.CreateDirFailed: 
					resourceKey = "IDS_AV_CREATE_DIR_FAILED";
					break;
				case AVSDK.MessageId.CreateImageFailed: 
					resourceKey = "IDS_AV_CREATE_IMAGE_FAILED";
					break;
				case AVSDK.MessageId.CreateVolFailed: 
					resourceKey = "IDS_AV_CREATE_VOLUME_FAILED";
					break;
				case AVSDK.MessageId.CloseDevFailed: 
					resourceKey = "IDS_AV_CLOSE_DEVICE_FAILED";
					break;
				case AVSDK.MessageId.CloseFindHandleFailed: 
					resourceKey = "IDS_AV_CLOSE_FINDHANDLE_FAILED";
					break;
				case AVSDK.MessageId.CloseTrayFailed: 
					resourceKey = "IDS_AV_CLOSE_TRAY_FAILED";
					break;
				case AVSDK.MessageId.DeleteDirFailed: 
					resourceKey = "IDS_AV_DELETE_DIR_FAILED";
					break;
				case AVSDK.MessageId.DeleteFileFailed: 
					resourceKey = "IDS_AV_DELETE_FILE_FAILED";
					break;
				case AVSDK.MessageId.DestroyVolFailed: 
					resourceKey = "IDS_AV_DESTROY_VOLUME_FAILED";
					break;
				case AVSDK.MessageId.EraseFailed: 
					resourceKey = "IDS_AV_ERASE_FAILED";
					break;
				case AVSDK.MessageId.FinalizeFailed: 
					resourceKey = "IDS_AV_FINALIZE_FAILED";
					break;
				case AVSDK.MessageId.FindFirst: 
					// FindFirst and FindNext have no Failed suffix in their names, yet their keys
					// end in _FAILED like the rest.
					resourceKey = "IDS_AV_FIND_FIRST_FAILED";
					break;
				case AVSDK.MessageId.FindNext: 
					resourceKey = "IDS_AV_FIND_NEXT_FAILED";
					break;
				case AVSDK.MessageId.GetDevInfoFailed: 
					// Several keys expand abbreviations of the member names: Dev becomes DEVICE,
					// Vol becomes VOLUME and Param becomes PARAMETERS.
					resourceKey = "IDS_AV_GET_DEVICEINFO_FAILED";
					break;   
				case AVSDK.MessageId.GetDevListFailed:
					resourceKey = "IDS_AV_GET_DEVICELIST_FAILED";
					break;
				case AVSDK.MessageId.GetDiscInfoFailed: 
					resourceKey = "IDS_AV_GET_DISCINFO_FAILED";
					break;
				case AVSDK.MessageId.GetFreeSpaceFailed: 
					resourceKey = "IDS_AV_GET_FREESPACE_FAILED";
					break;
				case AVSDK.MessageId.GetNumDevsFailed: 
					resourceKey = "IDS_AV_GET_NUMDEVICES_FAILED";
					break;
				case AVSDK.MessageId.GetTrackInfoFailed: 
					resourceKey = "IDS_AV_GET_TRACKINFO_FAILED";
					break;
				case AVSDK.MessageId.GetTrackParamFailed: 
					resourceKey = "IDS_AV_GET_TRACKPARAMETERS_FAILED";
					break;
				case AVSDK.MessageId.GetUsedImagespaceFailed: 
					resourceKey = "IDS_AV_GET_USEDIMAGESPACE_FAILED";
					break;
				case AVSDK.MessageId.GetUsedSpaceFailed: 
					resourceKey = "IDS_AV_GET_USEDSPACE_FAILED";
					break;
				case AVSDK.MessageId.GetVolInfoFailed: 
					resourceKey = "IDS_AV_GET_VOLUMEINFO_FAILED";
					break;
				case AVSDK.MessageId.MountDevFailed: 
					resourceKey = "IDS_AV_MOUNT_DEVICE_FAILED";
					break;
				case AVSDK.MessageId.OpenDevFailed: 
					resourceKey = "IDS_AV_OPEN_DEVICE_FAILED";
					break;
				case AVSDK.MessageId.OpenTrayFailed: 
					resourceKey = "IDS_AV_OPEN_TRAY_FAILED";
					break;
				case AVSDK.MessageId.RegisterMessageCBFailed: 
					resourceKey = "IDS_AV_REGISTER_MESSAGECB_FAILED";
					break;
				case AVSDK.MessageId.RegisterStatusCBFailed: 
					resourceKey = "IDS_AV_REGISTER_STATUSCB_FAILED";
					break;
				case AVSDK.MessageId.RenameFailed: 
					resourceKey = "IDS_AV_RENAME_FAILED";
					break;
				case AVSDK.MessageId.ResetLockCounterFailed:
					resourceKey = "IDS_AV_RESET_LOCK_COUNTER_FAILED";
					break;
				case AVSDK.MessageId.ResetReadSpeedFailed: 
					resourceKey = "IDS_AV_RESET_READSPEED_FAILED";
					break;
				case AVSDK.MessageId.SafeFailed:
					// The member name SafeFailed and its key are used as they stand.
					resourceKey = "IDS_AV_SAFE_FAILED";
					break;
				case AVSDK.MessageId.SetCacheOptionsFailed:
					resourceKey = "IDS_AV_SET_CACHE_OPTIONS_FAILED";
					break;
				case AVSDK.MessageId.SetIsoOptionsFailed: 
					resourceKey = "IDS_AV_SET_ISOOPTIONS_FAILED";
					break;
				case AVSDK.MessageId.SetIsoRulesFailed: 
					resourceKey = "IDS_AV_SET_ISORULES_FAILED";
					break;
				case AVSDK.MessageId.SetJolietOptionsFailed: 
					resourceKey = "IDS_AV_SET_JOLIETOPTIONS_FAILED";
					break;
				case AVSDK.MessageId.SetJolietRulesFailed: 
					resourceKey = "IDS_AV_SET_JOLIETRULES_FAILED";
					break;
				case AVSDK.MessageId.SetReadSpeedFailed: 
					resourceKey = "IDS_AV_SET_READSPEED_FAILED";
					break;
				case AVSDK.MessageId.SetRecOptionsFailed: 
					resourceKey = "IDS_AV_SET_REC_OPTIONS_FAILED";
					break;
				case AVSDK.MessageId.SetSpeedAndModeFailed: 
					resourceKey = "IDS_AV_SET_SPEED_AND_MODE_FAILED";
					break;
				case AVSDK.MessageId.SetUdfRulesFailed: 
					resourceKey = "IDS_AV_SET_UDFRULES_FAILED";
					break;
				case AVSDK.MessageId.SetUIDPathFailed: 
					// SetUIDPathFailed is mapped here; the error code AVE_NO_UID has its own key
					// in MapAvErrorCodeToResourceID.
					resourceKey = "IDS_AV_SET_UIDPATH_FAILED";
					break;
				case AVSDK.MessageId.SetVolAttributeFailed: 
					resourceKey = "IDS_AV_SET_VOLUMEATTRIBUTE_FAILED";
					break;
				case AVSDK.MessageId.SetVSetAttributeFailed: 
					resourceKey = "IDS_AV_SET_VSET_ATTRIBUTE_FAILED";
					break;
				case AVSDK.MessageId.UnmountDevFailed: 
					resourceKey = "IDS_AV_UNMOUNT_DEVICE_FAILED";
					break;
				case AVSDK.MessageId.WriteDiscFailed: 
					resourceKey = "IDS_AV_WRITE_DISC_FAILED";
					break;
				case AVSDK.MessageId.WriteImageFailed: 
					resourceKey = "IDS_AV_WRITE_IMAGE_FAILED";
					break;
			}

			// Returns the selected key, or an empty string when the AVSDK message ID had no case.
			return resourceKey;
		}

		/// <summary>
		/// Selects a resource key for an AVSDK error code. Keys are the member name with an IDS_
		/// prefix, except for the cases noted below; unmatched codes return string.Empty.
		/// </summary>
		internal static String MapAvErrorCodeToResourceID(AVSDK.Base.avErr err)
		{
			string resourceKey = string.Empty;
            
			switch(err)
			{
				case AVSDK.Base.avErr.AVE_NO_ERROR:
					// AVE_NO_ERROR deliberately maps to an empty string, the same value an
					// unmatched code produces, so callers cannot tell success from an unknown
					// error by the key alone.
					resourceKey = string.Empty;
					break;
				case AVSDK.Base.avErr.AVE_BUSY: 
					resourceKey = "IDS_AVE_BUSY";
					break;
				case AVSDK.Base.avErr.AVE_BAD_HANDLE: 
					resourceKey = "IDS_AVE_BAD_HANDLE";
					break;
				case AVSDK.Base.avErr.AVE_BAD_ADDRESS: 
					resourceKey = "IDS_AVE_BAD_ADDRESS";
					break;
				case AVSDK.Base.avErr.AVE_BAD_PARM: 
					resourceKey = "IDS_AVE_BAD_PARM";
					break;
				case AVSDK.Base.avErr.AVE_BAD_REQUEST: 
					resourceKey = "IDS_AVE_BAD_REQUEST";
					break;
				case AVSDK.Base.avErr.AVE_OUT_OF_MEMORY: 
					resourceKey = "IDS_AVE_OUT_OF_MEMORY";
					break;
				case AVSDK.Base.avErr.AVE_CANCELLED: 
					resourceKey = "IDS_AVE_CANCELLED";
					break;
				case AVSDK.Base.avErr.AVE_INTERNAL: 
					resourceKey = "IDS_AVE_INTERNAL";
					break;
				case AVSDK.Base.avErr.AVE_ILL_LICENSE_KEY:
					resourceKey = "IDS_AVE_ILL_LICENSE_KEY";
					break;
				case AVSDK.Base.avErr.AVE_NO_MORE_LICENSES:
					resourceKey = "IDS_AVE_NO_MORE_LICENSES";
					break;
				case AVSDK.Base.avErr.AVE_NO_UID:
					resourceKey = "IDS_AVE_NO_UID";
					break;
				case AVSDK.Base.avErr.AVE_DRIVE_NOT_SUPPORTED:
					resourceKey = "IDS_AVE_DRIVE_NOT_SUPPORTED";
					break;
				case AVSDK.Base.avErr.AVE_DRIVE_NOT_READY:
					resourceKey = "IDS_AVE_DRIVE_NOT_READY";
					break;
				case AVSDK.Base.avErr.AVE_DRIVE_NO_DISC:
					resourceKey = "IDS_AVE_DRIVE_NO_DISC";
					break;
				case AVSDK.Base.avErr.AVE_DRIVE_RO: 
					resourceKey = "IDS_AVE_DRIVE_RO";
					break;
				case AVSDK.Base.avErr.AVE_DRIVE_FAILURE: 
					resourceKey = "IDS_AVE_DRIVE_FAILURE";
					break;
				case AVSDK.Base.avErr.AVE_DRIVE_WRITE_ERROR: 
					// AVE_DRIVE_WRITE_ERROR takes the DISC write key rather than a DRIVE key, so
					// it shares its text with AVE_DISC_WRITE_ERROR below.
					resourceKey = "IDS_AVE_DISC_WRITE_ERROR";
					break;
				case AVSDK.Base.avErr.AVE_DRIVE_NO_ACCESS: 
					resourceKey = "IDS_AVE_DRIVE_NO_ACCESS";
					break;
				case AVSDK.Base.avErr.AVE_DRIVE_NOT_PRESENT:
					resourceKey = "IDS_AVE_DRIVE_NOT_PRESENT";
					break;
				case AVSDK.Base.avErr.AVE_DRIVE_NO_RIGHTS:
					resourceKey = "IDS_AVE_DRIVE_NO_RIGHTS";
					break;  
				case AVSDK.Base.avErr.AVE_DISC_ALREADY_MOUNTED:
					resourceKey = "IDS_AVE_DISC_ALREADY_MOUNTED";
					break;
				case AVSDK.Base.avErr.AVE_DISC_NOT_MOUNTED:
					resourceKey = "IDS_AVE_DISC_NOT_MOUNTED";
					break;
				case AVSDK.Base.avErr.AVE_DISC_RO: 
					resourceKey = "IDS_AVE_DISC_RO";
					break;
				case AVSDK.Base.avErr.AVE_DISC_NO_SPACE: 
					resourceKey = "IDS_AVE_DISC_NO_SPACE";
					break;
				case AVSDK.Base.avErr.AVE_DISC_ILL_FORMAT: 
					resourceKey = "IDS_AVE_DISC_ILL_FORMAT";
					break;
				case AVSDK.Base.avErr.AVE_DISC_READ_ERROR: 
					resourceKey = "IDS_AVE_DISC_READ_ERROR";
					break;
				case AVSDK.Base.avErr.AVE_DISC_WRITE_ERROR: 
					resourceKey = "IDS_AVE_DISC_WRITE_ERROR";
					break;
				case AVSDK.Base.avErr.AVE_DISC_LOCKED: 
					resourceKey = "IDS_AVE_DISC_LOCKED";
					break;
				case AVSDK.Base.avErr.AVE_DISC_NOT_EMPTY: 
					resourceKey = "IDS_AVE_DISC_NOT_EMPTY";
					break;
				case AVSDK.Base.avErr.AVE_DISC_ILL_TYPE: 
					resourceKey = "IDS_AVE_DISC_ILL_TYPE";
					break;
				case AVSDK.Base.avErr.AVE_DISC_UNRECORDED: 
					resourceKey = "IDS_AVE_DISC_UNRECORDED";
					break;
				case AVSDK.Base.avErr.AVE_DISC_EMPTY:
					// AVE_DISC_EMPTY and AVE_DISC_UNRECORDED above have separate keys, as do
					// AVE_DISC_NOT_EMPTY and AVE_DISC_EMPTY.
					resourceKey = "IDS_AVE_DISC_EMPTY";
					break;	
				case AVSDK.Base.avErr.AVE_FD_NOT_FOUND: 
					// The FD, VOL_FD and I_FD families each have their own not-found, illegal-name
					// and no-access keys; AVE_FD_NOT_FOUND, AVE_VOL_FD_NOT_FOUND and
					// AVE_I_FD_NOT_FOUND resolve to three different resources.
					resourceKey = "IDS_AVE_FD_NOT_FOUND";
					break;
				case AVSDK.Base.avErr.AVE_FD_NO_ACCESS: 
					resourceKey = "IDS_AVE_FD_NO_ACCESS";
					break;
				case AVSDK.Base.avErr.AVE_FD_NO_HANDLES: 
					resourceKey = "IDS_AVE_FD_NO_HANDLES";
					break;
				case AVSDK.Base.avErr.AVE_FD_BAD_HANDLE: 
					resourceKey = "IDS_AVE_FD_BAD_HANDLE";
					break;
				case AVSDK.Base.avErr.AVE_FD_BAD_FORMAT: 
					resourceKey = "IDS_AVE_FD_BAD_FORMAT";
					break;
				case AVSDK.Base.avErr.AVE_FD_READ_ERROR: 
					resourceKey = "IDS_AVE_FD_READ_ERROR";
					break;
				case AVSDK.Base.avErr.AVE_FD_WRITE_ERROR: 
					resourceKey = "IDS_AVE_FD_WRITE_ERROR";
					break;
				case AVSDK.Base.avErr.AVE_FD_IO_ERROR: 
					resourceKey = "IDS_AVE_FD_IO_ERROR";
					break;
				case AVSDK.Base.avErr.AVE_FD_NO_SPACE: 
					resourceKey = "IDS_AVE_FD_NO_SPACE";
					break;
				case AVSDK.Base.avErr.AVE_FD_ILL_NAME: 
					resourceKey = "IDS_AVE_FD_ILL_NAME";
					break;
				case AVSDK.Base.avErr.AVE_FD_NO_CDI_APP: 
					resourceKey = "IDS_AVE_FD_NO_CDI_APP";
					break;
				case AVSDK.Base.avErr.AVE_VOL_BAD_CATALOG:
					resourceKey = "IDS_AVE_VOL_BAD_CATALOG";
					break;
				case AVSDK.Base.avErr.AVE_VOL_BAD_ISRC:
					resourceKey = "IDS_AVE_VOL_BAD_ISRC";
					break;
				case AVSDK.Base.avErr.AVE_VOL_ID_NOT_UNIQUE: 
					resourceKey = "IDS_AVE_VOL_ID_NOT_UNIQUE";
					break;
				case AVSDK.Base.avErr.AVE_VOL_FD_EXISTS:
					resourceKey = "IDS_AVE_VOL_FD_EXISTS";
					break;
				case AVSDK.Base.avErr.AVE_VOL_FD_NOT_FOUND: 
					// The volume-level codes below are keyed with the VOL_ infix, so they are
					// separate resources from the FD-level codes above.
					resourceKey = "IDS_AVE_VOL_FD_NOT_FOUND";
					break;
				case AVSDK.Base.avErr.AVE_VOL_FD_ILL_NAME: 
					resourceKey = "IDS_AVE_VOL_FD_ILL_NAME";
					break;
				case AVSDK.Base.avErr.AVE_VOL_FD_ILL_PATH: 
					resourceKey = "IDS_AVE_VOL_FD_ILL_PATH";
					break;
				case AVSDK.Base.avErr.AVE_VOL_D_ILL_LEVEL: 
					resourceKey = "IDS_AVE_VOL_D_ILL_LEVEL";
					break;
				case AVSDK.Base.avErr.AVE_VOL_FD_NO_ACCESS: 
					resourceKey = "IDS_AVE_VOL_FD_NO_ACCESS";
					break;
				case AVSDK.Base.avErr.AVE_VOL_BAD_STRUCTURE: 
					resourceKey = "IDS_AVE_VOL_BAD_STRUCTURE";
					break;
				case AVSDK.Base.avErr.AVE_I_F_EXISTS: 
					// The I_ codes form a third family of keys; AVE_I_F_NO_SPACE and
					// AVE_FD_NO_SPACE, for instance, resolve to different resources.
					resourceKey = "IDS_AVE_I_F_EXISTS";
					break;
				case AVSDK.Base.avErr.AVE_I_FD_NOT_FOUND: 
					resourceKey = "IDS_AVE_I_FD_NOT_FOUND";
					break;
				case AVSDK.Base.avErr.AVE_I_FD_ILL_NAME: 
					resourceKey = "IDS_AVE_I_FD_ILL_NAME";
					break;
				case AVSDK.Base.avErr.AVE_I_FD_NO_ACCESS: 
					resourceKey = "IDS_AVE_I_FD_NO_ACCESS";
					break;
				case AVSDK.Base.avErr.AVE_I_F_ILL_FORMAT: 
					resourceKey = "IDS_AVE_I_F_ILL_FORMAT";
					break;
				case AVSDK.Base.avErr.AVE_I_F_ILL_VERSION: 
					resourceKey = "IDS_AVE_I_F_ILL_VERSION";
					break;
				case AVSDK.Base.avErr.AVE_I_F_NO_HANDLES: 
					resourceKey = "IDS_AVE_I_F_NO_HANDLES";
					break;
				case AVSDK.Base.avErr.AVE_I_F_NO_SPACE: 
					resourceKey = "IDS_AVE_I_F_NO_SPACE";
					break;
				case AVSDK.Base.avErr.AVE_I_F_IO_ERROR: 
					resourceKey = "IDS_AVE_I_F_IO_ERROR";
					break;
			}

			// Returns the selected key, or an empty string for AVE_NO_ERROR and for codes without
			// a case.
			return resourceKey;
		}
	}
}
