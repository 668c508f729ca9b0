/*
 * Enumerates message identifiers with fixed integer values in three contiguous bands: errors from
 * 0 to 33, log header fields from 34 to 39 and status messages from 40 to 60. The explicit values
 * keep each identifier's number stable when members are inserted or reordered, so anything keyed
 * by the integer keeps matching.
 */
namespace Publisher.Tools
{
	/// <summary>
	/// Localized messages.
	/// </summary>
	/// <remarks>
	/// <block subset="none" type="note">
	/// Error messages have the prefix 'Error', log messages whose values are written to
	/// error logs are prefixed with 'Log' and status messages are prefixed with
	/// 'Message'.
	/// </block>
	/// </remarks>
	public enum MessageID : int
	{
		/// <summary>
		/// Error band starts at zero and runs without gaps up to ErrorChangeVolumeNameFailed at 33.
		/// </summary>
		ErrorAuthorizeAVSDKFailed = 0,
		ErrorAudioBuilderInsertTrackFailed = 1,
		ErrorChangeMediaTypeFailed = 2,
		ErrorCleanupFailed = 3,
		ErrorCopyBuilderCloseDeviceFailed = 4,
		ErrorCopyBuilderOpenCloseDeviceFailed = 5,
		ErrorCopyBuilderTestDriveContentFailed = 6,
		ErrorCopyBuilderUpdateDeviceListFailed = 7,
		ErrorCreateDirectoryFailedEx = 8,
		ErrorDataBuilderAddDirectoryFailed = 9,
		ErrorDataBuilderAddFileFailed = 10,
		ErrorDataBuilderCreateDirectoryFailed = 11,
		ErrorDataBuilderDeleteDirectoryFailed = 12,
		ErrorDataBuilderDeleteFileFailed = 13,
		ErrorDataBuilderRenameDirectoryFailed = 14,
		ErrorDataBuilderRenameFileFailed = 15,
		ErrorDeleteDirectoryFailedEx = 16,
		ErrorDeleteFileFailedEx = 17,
		ErrorFileTransferFailed = 18,
		ErrorGetFreeSpaceFailed = 19,
		ErrorGetSourceMediaTypeFailed = 20,
		ErrorImageFormatFailed = 21,
		ErrorInitializeJobFailed = 22,
		ErrorInitializeVolumeFailed = 23,
		ErrorLabelIndexerStartIndexingFailed = 24,
		ErrorLabelIndexerTestIndexFailed = 25,
		ErrorOpenTrayFailed = 26,
		ErrorUnlockJobFailed = 27,
		ErrorWriteDATFailed = 28,
		ErrorWriteJobInfoToImageFailed = 29,
		ErrorWritePrintLabelFailed = 30,
		ErrorWritePrintInfoFailed = 31,
		ErrorVideoBuilderAddDataFailed = 32,
		/// <summary>
		/// Listed last among errors, so the error band ends at 33 and the log headers can begin at
		/// 34.
		/// </summary>
		ErrorChangeVolumeNameFailed = 33,
		/// <summary>
		/// Log header band, values 34 to 39, one per header field written to a log.
		/// </summary>
		LogHeaderProductName = 34,
		LogHeaderVersion = 35,
		LogHeaderUserName = 36,
		LogHeaderComputerName = 37,
		LogHeaderOSVersion = 38,
		LogHeaderLogFilePath = 39,
		/// <summary>
		/// Status message band, values 40 to 60; each creation and initialization step has its own
		/// identifier.
		/// </summary>
		MessageCreateAudioImage = 40,
		MessageCreateAudioRecordingJob = 41,
		MessageCreateCopyImage = 42,
		MessageCreateCopyRecordingJob = 43,
		MessageCreateDataImage = 44,
		MessageCreateDataRecordingJob = 45,
		MessageCreateImageRecordingJob = 46,
		MessageCreatePrintRecordingJob = 47,
		MessageCreateQualityCheckJob = 48,
		MessageCreateVideoImage = 49,
		MessageCreateVideoRecordingJob = 50,
		MessageFileTransferInProgress = 51,
		MessageFileTransferSucceeded = 52,
		MessageImageFormatInProgress = 53,
		MessageImageFormatSucceeded = 54,
		MessageInitializeAudioVolume = 55,
		MessageInitializeDataVolume = 56,
		MessageInitializeVideoVolume = 57,
		MessageQueryNetwork = 58,
		MessageResetVolume = 59,
		/// <summary>
		/// Highest value; the next free number after this band is 61.
		/// </summary>
		MessageUnlocalizedString = 60,
	}
}
