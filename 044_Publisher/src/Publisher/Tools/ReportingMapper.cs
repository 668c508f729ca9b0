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
		/// The private constructor keeps the class from being instantiated; all members are static
		/// lookups.
		/// </summary>
		private ReportingMapper() {}

        /// <summary>
        /// Maps a client-side MessageID to a resource key. Values without a case return null rather
        /// than an empty string, so callers passing the result to a resource lookup have to handle
        /// null for unmapped IDs.
        /// </summary>
        internal static String MapMessageIDToResourceID(MessageID messageID)
        {
            // The null start value is what reaches the caller when no case matches.
            String resourceKey = null;

            // Several MessageIDs share keys with other mappings, for example the delete-folder and
            // unlock-job texts, so editing one of those resource strings changes messages from
            // more than one source.
            switch (messageID)
            {
                // Publisher client logging
                case MessageID.ErrorDeleteDirectoryFailedEx:
                    // The same key is used by ErrorDataBuilderDeleteDirectoryFailed further down.
                    resourceKey = "IDS_LOGMSG_DELETE_FOLDER_FAILED";
                    break;
                case MessageID.MessageResetVolume:
                    resourceKey = "IDS_LOGMSG_RESET_VOLUME";
                    break;
                case MessageID.ErrorUnlockJobFailed:
                    resourceKey = "IDS_LOGMSG_UNLOCK_JOB_FAILED";
                    break;
                case MessageID.ErrorAuthorizeAVSDKFailed:
                    resourceKey = "IDS_LOGMSG_AUTHORIZE_AVSDK_FAILED";
                    break;
                case MessageID.MessageQueryNetwork:
                    resourceKey = "IDS_LOGMSG_QUERYING_NETWORK";
                    break;
                case MessageID.MessageInitializeVideoVolume:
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
                // Used for text that is logged as-is; the resource behind this key carries the
                // message without translation.
                case MessageID.MessageUnlocalizedString:
                    resourceKey = "MSGID_STRING";
                    break;

                // Logfile header strings
                case MessageID.LogHeaderProductName:
                    resourceKey = "HeaderTitle";
                    break;
                // The version entry uses the file-created text, so the header line reads as a
                // creation note rather than a version number.
                case MessageID.LogHeaderVersion:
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
                    resourceKey = "IDS_LOGMSG_INITIAL_CLEANUP_FAILED";
                    break;

                // Video builder
                case MessageID.ErrorVideoBuilderAddDataFailed:
                    resourceKey = "IDS_LOGMSG_ADD_VIDEODATA_FAILED";
                    break;
                case MessageID.ErrorChangeVolumeNameFailed:
                    resourceKey = "IDS_LOGMSG_CHANGE_VOLUMENAME_FAILED";
                    break;
                // This key comes from the exception group although the case sits with the video
                // builder messages.
                case MessageID.ErrorCreateDirectoryFailedEx:
                    resourceKey = "IDS_EXCEPTION_CREATEDEVICEPATH_FAILED";
                    break;

                // Printer label builder
                case MessageID.ErrorWritePrintLabelFailed:
                    resourceKey = "IDS_LOGMSG_WRITE_PRINTLABEL_FAILED";
                    break;
                case MessageID.ErrorWriteDATFailed:
                    resourceKey = "IDS_LOGMSG_WRITE_PRINTDATA_FAILED";
                    break;
                case MessageID.ErrorWritePrintInfoFailed:
                    resourceKey = "IDS_LOGMSG_WRITE_PRINTINFO_FAILED";
                    break;

                // Publishers
                case MessageID.ErrorGetSourceMediaTypeFailed:
                    resourceKey = "IDS_LOGMSG_GET_SOURCE_MEDIATYPE_FAILED";
                    break;
                case MessageID.ErrorOpenTrayFailed:
                    resourceKey = "IDS_LOGMSG_OPEN_TRAY_FAILED";
                    break;

                // DataBuilder
                case MessageID.ErrorDataBuilderAddFileFailed:
                    resourceKey = "IDS_LOGMSG_INSERT_FILE_FAILED";
                    break;
                case MessageID.ErrorDataBuilderAddDirectoryFailed:
                    resourceKey = "IDS_LOGMSG_ADD_FOLDER_FAILED";
                    break;
                case MessageID.ErrorDataBuilderCreateDirectoryFailed:
                    resourceKey = "IDS_LOGMSG_CREATE_DIR_FAILED";
                    break;
                case MessageID.ErrorDataBuilderDeleteDirectoryFailed:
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
                    // From here the resource keys equal the enum names, so renaming an enum member
                    // does not rename its resource.
                    resourceKey = "ErrorDeleteFileFailedEx";
                    break;
                case MessageID.ErrorFileTransferFailed: 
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
                    resourceKey = "ErrorInitializeJobFailed"; 
                    break;

                // JobType logging messages

                // CD - Strings
                case MessageID.MessageCreateAudioRecordingJob:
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

            return resourceKey;
        }

		/// <summary>
		/// Maps a server reason code to a resource key. Codes without a case return null, unlike
		/// the PublisherError, Win32 and AVSDK mappings, which start from an empty string.
		/// </summary>
		internal static String MapReasonCodeToResourceID(DORRODOR.Net.ErrorReasonCode errorReasonCode)
		{
			String resourceKey = null;

			switch(errorReasonCode)
			{
				case DORRODOR.Net.ErrorReasonCode.ErrorOK:
				// ErrorOK shares the ErrorInternal text, so a caller that reaches this mapping
				// with a success code still gets a non-empty key to show.
				case DORRODOR.Net.ErrorReasonCode.ErrorInternal:
					resourceKey = "ErrorInternal";
					break;
				case DORRODOR.Net.ErrorReasonCode.ErrorNoConnection:
					resourceKey = "ErrorNoConnection"; 
					break;
				case DORRODOR.Net.ErrorReasonCode.ErrorInternalSocket:
					resourceKey = "ErrorInternalSocket";
					break;
				case DORRODOR.Net.ErrorReasonCode.ErrorConnectionRefused:
					resourceKey = "ErrorConnectionRefused";
					break;
				case DORRODOR.Net.ErrorReasonCode.ErrorAccessDenied:
					resourceKey = "ErrorAccessDenied";
					break;
				case DORRODOR.Net.ErrorReasonCode.ErrorTimedOut:
					resourceKey = "ErrorTimedOut";
					break;
				case DORRODOR.Net.ErrorReasonCode.ErrorRejected:
					resourceKey = "ErrorRejected";
					break;
				case DORRODOR.Net.ErrorReasonCode.ErrorServerTerminating:
					resourceKey = "ErrorServerTerminating";
					break;
				case DORRODOR.Net.ErrorReasonCode.ErrorPublisherNotReady:
					// Publisher-not-ready and no-permission use the same keys as the matching
					// PublisherError values, so both paths show identical text.
					resourceKey = "IDS_PUB_NOT_READY"; 
					break;
				case DORRODOR.Net.ErrorReasonCode.ErrorNoPermission:
					resourceKey = "IDS_PUB_NO_PERMISSION";
					break;
				case DORRODOR.Net.ErrorReasonCode.ErrorNoLicense:
					resourceKey = "ErrorNoLicense";
					break;
				case DORRODOR.Net.ErrorReasonCode.ErrorBadProtocol:
					resourceKey = "ErrorBadProtocol";
					break;
				case DORRODOR.Net.ErrorReasonCode.ErrorMediatypeMismatch:
					// A media type mismatch reuses the publisher media mode text.
					resourceKey = "IDS_PUB_MEDIAMODE_ERROR";
					break;
				case DORRODOR.Net.ErrorReasonCode.ErrorBusy:
					resourceKey = "ErrorBusy";
					break;
				case DORRODOR.Net.ErrorReasonCode.ErrorNoServer:
					resourceKey = "ErrorNoServer";
					break;
				case DORRODOR.Net.ErrorReasonCode.ErrorFileTransferFailed:
					resourceKey = "ErrorFileTransferFailed";
					break;
				case DORRODOR.Net.ErrorReasonCode.ErrorJobNotFound:
					resourceKey = "ErrorJobNotFound";
					break;
				case DORRODOR.Net.ErrorReasonCode.ErrorIdentifyFailed:
					resourceKey = "ErrorIdentifyFailed";
					break;
				case DORRODOR.Net.ErrorReasonCode.ErrorBadServer:
					resourceKey = "ErrorBadServer";
					break;
				case DORRODOR.Net.ErrorReasonCode.ErrorBadParameter:
					// Bad parameter reuses the burning engine's bad-parameter text, shared with
					// the AVSDK and PublisherError mappings.
					resourceKey = "IDS_AVE_BAD_PARM";
					break;
			}

			return resourceKey;
		}

		/// <summary>
		/// Maps a server log message ID to a resource key. Unlisted IDs return an empty string, not
		/// null.
		/// </summary>
		internal static String MapLogIdToResourceID(DORRODOR.Net.LogMessageId logId)
		{
			string resourceKey = string.Empty;
            
			switch(logId)
			{
				case DORRODOR.Net.LogMessageId.LogCreateConnectionEx: 			
					resourceKey = "ErrorCreateConnectionEx";
					break;
				case DORRODOR.Net.LogMessageId.LogConnectionEstablished:
					resourceKey = "MessageConnectionEstablished";
					break;
				case DORRODOR.Net.LogMessageId.LogConnectionClosed:
					resourceKey = "MessageConnectionClosed";
					break;
				case DORRODOR.Net.LogMessageId.LogGetStatus:
					resourceKey = "ErrorGetStatus";
					break;
				case DORRODOR.Net.LogMessageId.LogGetLicense:
					// Several log IDs map to the IDS_LOGMSG or IDS_ERROR keys instead of Error*
					// names; these are shared with other mappings and must exist in the resource
					// file under exactly these names.
					resourceKey = "IDS_ERROR_GET_LICENSE_FAILED";
					break;
				case DORRODOR.Net.LogMessageId.LogGetDefaults:
					resourceKey = "ErrorGetDefaults";
					break;
				case DORRODOR.Net.LogMessageId.LogGetServerId:
					resourceKey = "ErrorGetServerID";
					break;
				case DORRODOR.Net.LogMessageId.LogAddJob:
					resourceKey = "ErrorAddJob";
					break;
				case DORRODOR.Net.LogMessageId.LogModifyJob:
					resourceKey = "IDS_LOGMSG_MODIFY_JOB_FAILED";
					break;
				case DORRODOR.Net.LogMessageId.LogRemoveJob:
					resourceKey = "IDS_LOGMSG_REMOVE_JOB_FAILED";
					break;
				case DORRODOR.Net.LogMessageId.LogLockJob:
					resourceKey = "ErrorLockJob";
					break;
				case DORRODOR.Net.LogMessageId.LogUnlockJob:
					// Same key as MessageID.ErrorUnlockJobFailed, so both report the unlock
					// failure with one text.
					resourceKey = "IDS_LOGMSG_UNLOCK_JOB_FAILED";
					break;
				case DORRODOR.Net.LogMessageId.LogSendOIReply:
					resourceKey = "ErrorSendOIReply";
					break;
				case DORRODOR.Net.LogMessageId.LogStartJob:
					resourceKey = "IDS_LOGMSG_START_JOB_FAILED";
					break;
				case DORRODOR.Net.LogMessageId.LogStopJob:
					resourceKey = "IDS_LOGMSG_STOP_JOB_FAILED";
					break;
				case DORRODOR.Net.LogMessageId.LogCreateConnection:
					resourceKey = "ErrorCreateConnection";
					break;
				case DORRODOR.Net.LogMessageId.LogGetDevice:
					resourceKey = "ErrorGetDevice";
					break;
				case DORRODOR.Net.LogMessageId.LogGetJob:
					resourceKey = "IDS_LOGMSG_GET_JOB_FAILED";
					break;
				case DORRODOR.Net.LogMessageId.LogGetConnection:
					resourceKey = "ErrorGetConnection";
					break;
				case DORRODOR.Net.LogMessageId.LogIsClusterUnit:
					resourceKey = "ErrorIsClusterUnit";
					break;
				case DORRODOR.Net.LogMessageId.LogGetProductionUnits:
					resourceKey = "ErrorGetProductionUnits";
					break;
				case DORRODOR.Net.LogMessageId.LogTransferData:
					resourceKey = "ErrorTransferData";
					break;
				case DORRODOR.Net.LogMessageId.LogIsJobSplittingSelectable:
					resourceKey = "ErrorIsJobSplittingSelectable";
					break;
				case DORRODOR.Net.LogMessageId.LogGetLogFile:
					resourceKey = "ErrorGetLogFile";
					break;
				case DORRODOR.Net.LogMessageId.LogGetConnectionRedirect:
					resourceKey = "ErrorGetConnectionRedirect";
					break;
			}

			return resourceKey;
		}

		/// <summary>
		/// Maps a native file system error to a resource key. This is the only mapping with a
		/// default branch, so every code, including unknown ones, yields a non-empty key; unknown
		/// codes get the internal error text.
		/// </summary>
		internal static String MapWin32ExceptionToResourceID(PoINT.IO.File.NativeErrorCodes errorCode)
		{
			String resourceKey = String.Empty;

			switch(errorCode)
			{
				case PoINT.IO.File.NativeErrorCodes.ERROR_SUCCESS:
					// A success code is shown as an internal error, because it is only expected
					// here when a failed call reports no error.
					resourceKey = "IDS_AVE_INTERNAL"; //CreateFile failed (should've never happend, exception already thrown)
					break;
				// File-not-found and path-not-found share one text, so the user sees the same
				// message for either.
				case PoINT.IO.File.NativeErrorCodes.ERROR_FILE_NOT_FOUND:
					resourceKey = "IDS_AVE_FD_NOT_FOUND";
					break;
				case PoINT.IO.File.NativeErrorCodes.ERROR_PATH_NOT_FOUND:
					resourceKey = "IDS_AVE_FD_NOT_FOUND";
					break;
				case PoINT.IO.File.NativeErrorCodes.ERROR_ACCESS_DENIED:
					// "ErrorAccessDenied" is shared with the server reason code and the client
					// access-denied error.
					resourceKey = "ErrorAccessDenied";
					break;
				// ERROR_DISK_FULL and ERROR_HANDLE_DISK_FULL both map to "ErrorDiscFull"; keep
				// them together if the key is renamed.
				case PoINT.IO.File.NativeErrorCodes.ERROR_DISK_FULL:
					resourceKey = "ErrorDiscFull";
					break;
				case PoINT.IO.File.NativeErrorCodes.ERROR_FILE_EXISTS:
					resourceKey = "ErrorFileExists";
					break;
				case PoINT.IO.File.NativeErrorCodes.ERROR_CANNOT_MAKE:
					resourceKey = "ErrorCreateFileFailed";
					break;
                case PoINT.IO.File.NativeErrorCodes.ERROR_HANDLE_DISK_FULL:
                    resourceKey = "ErrorDiscFull";
                    break;
				case PoINT.IO.File.NativeErrorCodes.ERROR_INVALID_NAME:
					// An invalid Win32 name reuses the engine's volume illegal-name text.
					resourceKey = "IDS_AVE_VOL_FD_ILL_NAME";
					break;
				case PoINT.IO.File.NativeErrorCodes.ERROR_REQUEST_ABORTED:
					// An aborted request is reported with the engine's cancelled text, so user
					// cancellation reads the same from either source.
					resourceKey = "IDS_AVE_CANCELLED";
					break;
				default:
					resourceKey = "IDS_AVE_INTERNAL";
					break;
			}
			
			return resourceKey;
		}

		/// <summary>
		/// Maps a server or client publisher status to a resource key. PublisherOk deliberately
		/// yields an empty string, and so do unlisted values, so an empty result cannot tell
		/// success apart from an unmapped code.
		/// </summary>
		internal static String MapPublisherErrorToResourceID(DORRODOR.Net.PublisherError errorCode)
		{
			string resourceKey = string.Empty;

			switch(errorCode)
			{
    			case DORRODOR.Net.PublisherError.PublisherFailure:
					resourceKey = "IDS_PUB_FAILURE";
					break;
				case DORRODOR.Net.PublisherError.PublisherFinished:
					resourceKey = "IDS_PUB_FINISHED";
					break;
				case DORRODOR.Net.PublisherError.PublisherIncompatibleProtocol:
					resourceKey = "IDS_PUB_INCOMPATIBLE_PROTOCOL";
					break;
				case DORRODOR.Net.PublisherError.PublisherJobBusy:
					resourceKey = "IDS_PUB_JOB_BUSY";
					break;
				case DORRODOR.Net.PublisherError.PublisherMediaModeError:
					resourceKey = "IDS_PUB_MEDIAMODE_ERROR";
					break;
				case DORRODOR.Net.PublisherError.PublisherNoMoreLicenses:
					// Shares the engine's no-more-licenses text with avNoMoreLicenses.
					resourceKey = "IDS_AVE_NO_MORE_LICENSES";
					break;
				case DORRODOR.Net.PublisherError.PublisherNoPermission:
					resourceKey = "IDS_PUB_NO_PERMISSION";
					break;
				case DORRODOR.Net.PublisherError.PublisherNotReady:
					resourceKey = "IDS_PUB_NOT_READY";
					break;
				// Success has no text; callers can test for an empty key to skip reporting.
				case DORRODOR.Net.PublisherError.PublisherOk:
					resourceKey = string.Empty;
					break;
				case DORRODOR.Net.PublisherError.PublisherProcessing:
					resourceKey = "IDS_PUB_PROCESSING";
					break;
				case DORRODOR.Net.PublisherError.PublisherRejected:
					resourceKey = "IDS_PUB_REJECTED";
					break;
				case DORRODOR.Net.PublisherError.PublisherSent:
					resourceKey = "IDS_PUB_SENT";
					break;
				case DORRODOR.Net.PublisherError.PublisherTerminating:
					resourceKey = "IDS_PUB_TERMINATING";
					break;

				// Values from here on are raised on the client side rather than reported by the
				// server, yet they use the same enum and the same resource table.
				case DORRODOR.Net.PublisherError.ClientErrorNoSuitableServerFound:
					resourceKey = "IDS_PUB_NO_SUITABLE_SERVER";
					break;
				case DORRODOR.Net.PublisherError.ClientErrorFileTransferFailed:
					resourceKey = "IDS_PUB_FILETRANSFER_FAILED";
					break;
   				case DORRODOR.Net.PublisherError.ClientErrorConnectToServerFailed:
					resourceKey = "ErrorConnectToServerFailed";
					break;
				case DORRODOR.Net.PublisherError.ClientErrorAccessDenied:
					resourceKey = "ErrorAccessDenied";
					break;
				case DORRODOR.Net.PublisherError.ClientErrorBadCredentials: 
					resourceKey = "ErrorBadCredentials"; 
					break;
				// Client internal errors use the same key as the server's ErrorInternal and
				// ErrorOK codes.
				case DORRODOR.Net.PublisherError.ClientErrorInternal: 
					resourceKey = "ErrorInternal"; 
					break;
				case DORRODOR.Net.PublisherError.ClientErrorJobNotFound:
					resourceKey = "ErrorJobNotFound";
					break;
				case DORRODOR.Net.PublisherError.ClientErrorIdentifyFailed:
					resourceKey = "ErrorIdentifyFailed";
					break;
				case DORRODOR.Net.PublisherError.ClientErrorBadParameter:
					resourceKey = "IDS_AVE_BAD_PARM";
					break;
				case DORRODOR.Net.PublisherError.ClientErrorBadServer:
					resourceKey = "ErrorBadServer";
					break;								
			}
		
			return resourceKey;
		}

		/// <summary>
		/// Maps a burning engine message ID to a resource key. Unlisted IDs return an empty string.
		/// </summary>
		internal static String MapAvMessageIDToResourceID(AVSDK.MessageId messageId)
		{
			string resourceKey = string.Empty;
            
			switch(messageId)
			{
				case AVSDK.MessageId.AVSDK_ADD_FILESET_FAILED: 
					resourceKey = "IDS_AV_ADD_FILESET_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_ADD_OBJECT_FAILED:  
					resourceKey = "IDS_AV_ADD_OBJECT_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_CREATE_DIR_FAILED: 
					resourceKey = "IDS_AV_CREATE_DIR_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_CREATE_IMAGE_FAILED: 
					resourceKey = "IDS_AV_CREATE_IMAGE_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_CREATE_VOLUME_FAILED: 
					resourceKey = "IDS_AV_CREATE_VOLUME_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_DEV_CLOSE_FAILED: 
					resourceKey = "IDS_AV_CLOSE_DEVICE_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_FIND_CLOSE_FAILED: 
					resourceKey = "IDS_AV_CLOSE_FINDHANDLE_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_TRAY_CLOSE_FAILED: 
					resourceKey = "IDS_AV_CLOSE_TRAY_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_DELETE_DIR_FAILED: 
					resourceKey = "IDS_AV_DELETE_DIR_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_DELETE_FILE_FAILED: 
					resourceKey = "IDS_AV_DELETE_FILE_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_DESTROY_VOLUME_FAILED: 
					resourceKey = "IDS_AV_DESTROY_VOLUME_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_ERASE_FAILED: 
					resourceKey = "IDS_AV_ERASE_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_FINALIZE_FAILED: 
					resourceKey = "IDS_AV_FINALIZE_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_FIND_FIRST_FAILED: 
					resourceKey = "IDS_AV_FIND_FIRST_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_FIND_NEXT_FAILED: 
					resourceKey = "IDS_AV_FIND_NEXT_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_GET_DEVICEINFO_FAILED: 
					resourceKey = "IDS_AV_GET_DEVICEINFO_FAILED";
					break;   
				case AVSDK.MessageId.AVSDK_GET_DEVICELIST_FAILED:
					resourceKey = "IDS_AV_GET_DEVICELIST_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_GET_DISCINFO_FAILED: 
					resourceKey = "IDS_AV_GET_DISCINFO_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_GET_FREESPACE_FAILED: 
					resourceKey = "IDS_AV_GET_FREESPACE_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_GET_NUMDEVICES_FAILED: 
					resourceKey = "IDS_AV_GET_NUMDEVICES_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_GET_TRACKINFO_FAILED: 
					resourceKey = "IDS_AV_GET_TRACKINFO_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_GET_TRACKPARAMETERS_FAILED: 
					resourceKey = "IDS_AV_GET_TRACKPARAMETERS_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_GET_USEDIMAGESPACE_FAILED: 
					resourceKey = "IDS_AV_GET_USEDIMAGESPACE_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_GET_USEDSPACE_FAILED: 
					resourceKey = "IDS_AV_GET_USEDSPACE_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_GET_VOLUMEINFO_FAILED: 
					resourceKey = "IDS_AV_GET_VOLUMEINFO_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_MOUNT_DEVICE_FAILED: 
					resourceKey = "IDS_AV_MOUNT_DEVICE_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_DEV_OPEN_FAILED: 
					resourceKey = "IDS_AV_OPEN_DEVICE_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_TRAY_OPEN_FAILED: 
					resourceKey = "IDS_AV_OPEN_TRAY_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_REGISTER_MESSAGECB_FAILED: 
					resourceKey = "IDS_AV_REGISTER_MESSAGECB_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_REGISTER_STATUSCB_FAILED: 
					resourceKey = "IDS_AV_REGISTER_STATUSCB_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_RENAME_FAILED: 
					resourceKey = "IDS_AV_RENAME_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_RESET_LOCK_COUNTER_FAILED:
					resourceKey = "IDS_AV_RESET_LOCK_COUNTER_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_RESET_READSPEED_FAILED: 
					resourceKey = "IDS_AV_RESET_READSPEED_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_SAFE_FAILED:
					resourceKey = "IDS_AV_SAFE_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_SET_CACHE_OPTIONS_FAILED:
					resourceKey = "IDS_AV_SET_CACHE_OPTIONS_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_SET_ISOOPTIONS_FAILED: 
					resourceKey = "IDS_AV_SET_ISOOPTIONS_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_SET_ISORULES_FAILED: 
					resourceKey = "IDS_AV_SET_ISORULES_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_SET_JOLIETOPTIONS_FAILED: 
					resourceKey = "IDS_AV_SET_JOLIETOPTIONS_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_SET_JOLIETRULES_FAILED: 
					resourceKey = "IDS_AV_SET_JOLIETRULES_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_SET_READSPEED_FAILED: 
					resourceKey = "IDS_AV_SET_READSPEED_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_SET_REC_OPTIONS_FAILED: 
					resourceKey = "IDS_AV_SET_REC_OPTIONS_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_SET_SPEED_AND_MODE_FAILED: 
					resourceKey = "IDS_AV_SET_SPEED_AND_MODE_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_SET_UDFRULES_FAILED: 
					resourceKey = "IDS_AV_SET_UDFRULES_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_SET_UIDPATH_FAILED: 
					resourceKey = "IDS_AV_SET_UIDPATH_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_SET_VOLUMEATTRIBUTE_FAILED: 
					resourceKey = "IDS_AV_SET_VOLUMEATTRIBUTE_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_SET_VSET_ATTRIBUTE_FAILED: 
					resourceKey = "IDS_AV_SET_VSET_ATTRIBUTE_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_UNMOUNT_DEVICE_FAILED: 
					resourceKey = "IDS_AV_UNMOUNT_DEVICE_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_WRITE_DISC_FAILED: 
					resourceKey = "IDS_AV_WRITE_DISC_FAILED";
					break;
				case AVSDK.MessageId.AVSDK_WRITE_IMAGE_FAILED: 
					resourceKey = "IDS_AV_WRITE_IMAGE_FAILED";
					break;
			}

			return resourceKey;
		}

		/// <summary>
		/// Maps a burning engine error code to a resource key. avSuccess and unlisted codes both
		/// return an empty string.
		/// </summary>
		internal static String MapAvErrorCodeToResourceID(AVSDK.Base.avErr err)
		{
			string resourceKey = string.Empty;
            
			switch(err)
			{
				// Success has no text; an empty key means nothing to report, and the same empty
				// string comes back for codes without a case.
				case AVSDK.Base.avErr.avSuccess:
					resourceKey = string.Empty;
					break;
				case AVSDK.Base.avErr.avBusy: 
					resourceKey = "IDS_AVE_BUSY";
					break;
				case AVSDK.Base.avErr.avBadHandle: 
					resourceKey = "IDS_AVE_BAD_HANDLE";
					break;
				case AVSDK.Base.avErr.avBadAddress: 
					resourceKey = "IDS_AVE_BAD_ADDRESS";
					break;
				case AVSDK.Base.avErr.avBadParameter: 
					resourceKey = "IDS_AVE_BAD_PARM";
					break;
				case AVSDK.Base.avErr.avBadRequest: 
					resourceKey = "IDS_AVE_BAD_REQUEST";
					break;
				case AVSDK.Base.avErr.avOutOfMemory: 
					resourceKey = "IDS_AVE_OUT_OF_MEMORY";
					break;
				case AVSDK.Base.avErr.avCancelled: 
					resourceKey = "IDS_AVE_CANCELLED";
					break;
				case AVSDK.Base.avErr.avInternalError: 
					resourceKey = "IDS_AVE_INTERNAL";
					break;
				case AVSDK.Base.avErr.avIllegalLicenseKey:
					resourceKey = "IDS_AVE_ILL_LICENSE_KEY";
					break;
				case AVSDK.Base.avErr.avNoMoreLicenses:
					resourceKey = "IDS_AVE_NO_MORE_LICENSES";
					break;
				case AVSDK.Base.avErr.avNoUserIdentification:
					resourceKey = "IDS_AVE_NO_UID";
					break;
				case AVSDK.Base.avErr.avNotSupported:
					resourceKey = "IDS_AVE_DRIVE_NOT_SUPPORTED";
					break;
				case AVSDK.Base.avErr.avNotReady:
					resourceKey = "IDS_AVE_DRIVE_NOT_READY";
					break;
				case AVSDK.Base.avErr.avNoDisc:
					resourceKey = "IDS_AVE_DRIVE_NO_DISC";
					break;
				case AVSDK.Base.avErr.avReadonly: 
					resourceKey = "IDS_AVE_DRIVE_RO";
					break;
				case AVSDK.Base.avErr.avDeviceFailure: 
					resourceKey = "IDS_AVE_DRIVE_FAILURE";
					break;
				// avWriteError and avDiscWriteError share one text, so the user cannot tell them
				// apart from the message alone.
				case AVSDK.Base.avErr.avWriteError: 
					resourceKey = "IDS_AVE_DISC_WRITE_ERROR";
					break;
				case AVSDK.Base.avErr.avNoAccess: 
					resourceKey = "IDS_AVE_DRIVE_NO_ACCESS";
					break;
				case AVSDK.Base.avErr.avDeviceNotPresent:
					resourceKey = "IDS_AVE_DRIVE_NOT_PRESENT";
					break;
				case AVSDK.Base.avErr.avNoRights:
					resourceKey = "IDS_AVE_DRIVE_NO_RIGHTS";
					break;  
				case AVSDK.Base.avErr.avDiscAlreadyMounted:
					resourceKey = "IDS_AVE_DISC_ALREADY_MOUNTED";
					break;
				case AVSDK.Base.avErr.avNotMounted:
					resourceKey = "IDS_AVE_DISC_NOT_MOUNTED";
					break;
				case AVSDK.Base.avErr.avDiscReadonly: 
					resourceKey = "IDS_AVE_DISC_RO";
					break;
				case AVSDK.Base.avErr.avNoSpace: 
					resourceKey = "IDS_AVE_DISC_NO_SPACE";
					break;
				case AVSDK.Base.avErr.avBadFormat: 
					resourceKey = "IDS_AVE_DISC_ILL_FORMAT";
					break;
				case AVSDK.Base.avErr.avDiscReadError: 
					resourceKey = "IDS_AVE_DISC_READ_ERROR";
					break;
				case AVSDK.Base.avErr.avDiscWriteError: 
					resourceKey = "IDS_AVE_DISC_WRITE_ERROR";
					break;
				case AVSDK.Base.avErr.avDiscLocked: 
					resourceKey = "IDS_AVE_DISC_LOCKED";
					break;
				case AVSDK.Base.avErr.avNotEmpty: 
					resourceKey = "IDS_AVE_DISC_NOT_EMPTY";
					break;
				case AVSDK.Base.avErr.avBadType: 
					resourceKey = "IDS_AVE_DISC_ILL_TYPE";
					break;
				case AVSDK.Base.avErr.avUnrecordedDiscFound: 
					resourceKey = "IDS_AVE_DISC_UNRECORDED";
					break;
				case AVSDK.Base.avErr.avNoDiscFound:
					resourceKey = "IDS_AVE_DISC_EMPTY";
					break;	
				// avFileNotFound uses the same key as the Win32 not-found codes, so file-not-found
				// messages read alike from both sources.
				case AVSDK.Base.avErr.avFileNotFound: 
					resourceKey = "IDS_AVE_FD_NOT_FOUND";
					break;
				case AVSDK.Base.avErr.avFileAccess: 
					resourceKey = "IDS_AVE_FD_NO_ACCESS";
					break;
				case AVSDK.Base.avErr.avFileNoHandle: 
					resourceKey = "IDS_AVE_FD_NO_HANDLES";
					break;
				case AVSDK.Base.avErr.avFileBadHandle: 
					resourceKey = "IDS_AVE_FD_BAD_HANDLE";
					break;
				case AVSDK.Base.avErr.avFileBadFormat: 
					resourceKey = "IDS_AVE_FD_BAD_FORMAT";
					break;
				case AVSDK.Base.avErr.avFileReadError: 
					resourceKey = "IDS_AVE_FD_READ_ERROR";
					break;
				case AVSDK.Base.avErr.avFileWriteError: 
					resourceKey = "IDS_AVE_FD_WRITE_ERROR";
					break;
				case AVSDK.Base.avErr.avFileIOError: 
					resourceKey = "IDS_AVE_FD_IO_ERROR";
					break;
				case AVSDK.Base.avErr.avFileNoSpace: 
					resourceKey = "IDS_AVE_FD_NO_SPACE";
					break;
				case AVSDK.Base.avErr.avFileBadName: 
					resourceKey = "IDS_AVE_FD_ILL_NAME";
					break;
				case AVSDK.Base.avErr.avFileNoCDIApplication: 
					resourceKey = "IDS_AVE_FD_NO_CDI_APP";
					break;
				// The key names for the avV codes below do not always follow the enum names; go by
				// the key string when editing resources, not by the code name.
				case AVSDK.Base.avErr.avVInternalError:
					resourceKey = "IDS_AVE_VOL_BAD_CATALOG";
					break;
				case AVSDK.Base.avErr.avVIllegalISRC:
					resourceKey = "IDS_AVE_VOL_BAD_ISRC";
					break;
				case AVSDK.Base.avErr.avVIdNotUnique: 
					resourceKey = "IDS_AVE_VOL_ID_NOT_UNIQUE";
					break;
				// The quota-exceeded codes use the "exists" keys, so the shown message follows the
				// resource text, not the enum name.
				case AVSDK.Base.avErr.avVQuotaAttributesExceeded:
					resourceKey = "IDS_AVE_VOL_FD_EXISTS";
					break;
				case AVSDK.Base.avErr.avVFilesetRefMissing: 
					resourceKey = "IDS_AVE_VOL_FD_NOT_FOUND";
					break;
				case AVSDK.Base.avErr.avVIllegalNameAccess: 
					resourceKey = "IDS_AVE_VOL_FD_ILL_NAME";
					break;
				case AVSDK.Base.avErr.avVIllegalPathName: 
					resourceKey = "IDS_AVE_VOL_FD_ILL_PATH";
					break;
				case AVSDK.Base.avErr.avVIllegalDirectoryLevel: 
					resourceKey = "IDS_AVE_VOL_D_ILL_LEVEL";
					break;
				case AVSDK.Base.avErr.avVAccessDenied: 
					resourceKey = "IDS_AVE_VOL_FD_NO_ACCESS";
					break;
				case AVSDK.Base.avErr.avVBadStructure: 
					resourceKey = "IDS_AVE_VOL_BAD_STRUCTURE";
					break;
				case AVSDK.Base.avErr.avIQuotaAttributesExceeded: 
					resourceKey = "IDS_AVE_I_F_EXISTS";
					break;
				case AVSDK.Base.avErr.avIFilesetRefMissing: 
					resourceKey = "IDS_AVE_I_FD_NOT_FOUND";
					break;
				case AVSDK.Base.avErr.avIIllegalNameAccess: 
					resourceKey = "IDS_AVE_I_FD_ILL_NAME";
					break;
				case AVSDK.Base.avErr.avIAccessDenied: 
					resourceKey = "IDS_AVE_I_FD_NO_ACCESS";
					break;
				case AVSDK.Base.avErr.avIBadFormat: 
					resourceKey = "IDS_AVE_I_F_ILL_FORMAT";
					break;
				case AVSDK.Base.avErr.avIIllegalVersion: 
					resourceKey = "IDS_AVE_I_F_ILL_VERSION";
					break;
				case AVSDK.Base.avErr.avISystemNoHandle: 
					resourceKey = "IDS_AVE_I_F_NO_HANDLES";
					break;
				case AVSDK.Base.avErr.avINoSpace: 
					resourceKey = "IDS_AVE_I_F_NO_SPACE";
					break;
				case AVSDK.Base.avErr.avIReadWriteError: 
					resourceKey = "IDS_AVE_I_F_IO_ERROR";
					break;
			}

			return resourceKey;
		}
	}
}
