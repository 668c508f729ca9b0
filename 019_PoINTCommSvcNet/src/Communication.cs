/*
 * Declares the public contract a client uses to talk to a publishing server: numeric codes for
 * jobs, media, loaders, operator replies and logging, two event delegates, and the
 * IPublisherClient interface with the factory that creates it. The factory builds a client from a
 * PipeLogEntryHandler and, in one overload, a pipe number. Most client calls report their outcome
 * as a Response. Server notifications are raised through the NotificationReceived event. The
 * internal IClient interface receives raw callbacks and log print requests as unsigned numbers and
 * unmanaged pointers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using PoINT.CommSvc.Net.Native.Base;

namespace PoINT.CommSvc.Net
{
	#region enumerations

	/// <summary>
	/// Values are implicit, 0 through 9 in declaration order, so inserting a member shifts every
	/// later value.
	/// </summary>
	public enum AddError
	{
		NoError,
		Busy,
		Error,
		LicCopy,
		LicPublisher,
		LicAudio,
		LicDDP,
		LicSDK,
		LicAdvancedPrinting,
		NoPermission
	}

	/// <summary>
	/// These values come from the server, so explicit numbers must stay as they are. Alpha is 1 and
	/// the list runs unbroken through Pelbevan_WP3100 at 21. There is a jump to 22 for Trace_APS and
	/// another to 31 for ADR_Cyclone.
	/// </summary>
	public enum AutoloaderType
	{
		Unknown = 0,
		LSK_Alpha = 1,
		LSK_Delta3,
		LSK_Delta5,
		LSK_Delta7,
		LSK_Delta7PC,
		LSK_Gamma2,
		LSK_Gamma4,
		LSK_Gamma8,
		LSK_OmegaPro,
		LSK_DiscJet3,
		LSK_DiscJet4,
		LSK_DiscJet7,
		LSK_EagleBus,
		LSK_Shuttle,
		Pelbevan_RobotChamp7,
		Pelbevan_Samurai2,
		Pelbevan_Samurai4,
		Pelbevan_Samurai8,
		Pelbevan_WP55T,
		Pelbevan_WP55B,
		Pelbevan_WP3100,
		Trace_APS = 22,
		Trace_PW4,
		Trace_PS4,
		Trace_PW2,
		Trace_PS2,
		Rimage_Manual,
		Rimage_2000i,
		AllProSol_Apollo,
		CopyPro_MiniMax,
		ADR_Cyclone = 31,
		/// <summary>
		/// Primera_DP_II continues from ADR_Cyclone, so the three Primera members here are 32 to
		/// 34, and the next ones jump to 403, 405 and 406.
		/// </summary>
		Primera_DP_II,
		Primera_DP_PRO,
		Primera_DP_XR,
		Primera_DP_XRP = 403,
		Primera_DP_PRO_XI = 405,
		Primera_DP_4100 = 406
	}

	public enum DefectManagement
	{
		Undefined,
		Off,
		On
	}

	public enum ExecutionError
	{
		NoError,
		NoMemory,
		Syntax,
		CannotCreatePrjFile,
		PrjNotfound,
		IncompatibleProj,
		InputError,
		InvalidNamesDLevel,
		ExceedingDiscSpace,
		CompareDiff = 10,
		PjlFileCorrupt,
		NoHDSpace,
		UnrecoverableWriteError,
		IOError,
		JbxFailure,
		Cancelled,
		SlotEmpty = 18,
		SlotFull,
		Done,
		NotFound,
		AccessDenied,
		BadJob,
		Returned,
		NotLicensed,
		FormatError,
		UnsupportedMediaType,
		ConnectionError,
		/// <summary>
		/// WriteError = 9 and Internal = 17 fill the gaps left by CompareDiff = 10 and SlotEmpty =
		/// 18, so every value from 0 to 28 is used even though the members are not declared in
		/// numeric order.
		/// </summary>
		WriteError = 9,
		Internal = 17
	}

	public enum Action
	{
		Stop,
		Abort,
		Go,
		Done
	}

	public enum JobAction
	{
		Stop,
		Start,
		Break
	}

	public enum JobForecast
	{
		NoError,
		ServerNotOperable,
		NoOperableRecorder,
		NoOperablePrinter,
		NoAppropriateRecorder,
		NoAppropriatePrinter,
		NoAppropriateBin,
		NoAppropriateMedia,
		OutOfMedia,
		OutOfPrinterInk,
		OutputBinFull,
		RejectBinFull
	}

	/// <summary>
	/// Declaration order is not numeric order: Created is 1, CreatingImage 2, CdImgCreated 3,
	/// InProgress 4, and JobRecording through Done are 5 to 8, so comparisons with &lt; follow the
	/// numbers, not the listed order.
	/// </summary>
	public enum JobProgress
	{
		New,
		CreatingImage = 2,
		CdImgCreated,
		Created = 1,
		JobRecording = 5,
		JobVerifying,
		JobPrinting,
		Done,
		InProgress = 4
	}

	public enum JobState
	{
		Virginal,
		GoingToFmt,
		Formatting,
		Formatted,
		FmtStopped,
		Standby,
		Recording,
		RecStopped,
		RecStandby,
		Done,
		Error,
		TidyUp,
		TidyUpStopped,
		ErrorTidyUp
	}

	/// <summary>
	/// Publisher = 5 fills the slot between DDP at 4 and Copy at 6, and QualityCheck = 10 follows
	/// CopyDisc at 9.
	/// </summary>
	public enum JobType
	{
		Invalid,
		Print,
		Toc,
		Sdk,
		DDP,
		Copy = 6,
		Audio,
		Project,
		CopyDisc,
		Publisher = 5,
		QualityCheck = 10
	}

	/// <summary>
	/// Each medium is a single bit, so a set of media is an OR of members; for example, CD_R |
	/// DVD_R is 3. Unknown is 0, the empty set, and RecordedDisc uses the sign bit.
	/// </summary>
	[Flags]
	public enum MediaTypes
	{
		Unknown,
		RecordedDisc = -2147483648,
		CD_R = 1,
		DVD_R = 2,
		DVD_R_DL = 8,
		DVD_PLUS_R = 4,
		DVD_PLUS_R_DL = 16,
		BD_RSR = 32,
		BD_RAM = 64,
		HDDVD_R = 128
	}

	public enum OIReplyCode
	{
		Undefined,
		Ok,
		Retry,
		Abort,
		PrintRetry,
		PrintAbort,
		PrintYes,
		PrintNo,
		Done,
		Stop,
		Go
	}

	public enum OIRequestCode
	{
		NoInterventionRequired,
		InputBinEmpty,
		IrrecoverableError,
		RecoverableError,
		PrinterError,
		ProcessingStopped,
		OutputBinFull,
		SorterBinFull,
		RejectBinFull,
		PrinterOutOfInk,
		DoorIsOpen
	}

	/// <summary>
	/// Value 3 is unused; Individual3To1 is 4.
	/// </summary>
	public enum OperationMode
	{
		Individual,
		SequentialReject,
		Sequential,
		Individual3To1 = 4
	}

	public enum Originator
	{
		Server,
		StdClnt,
		SdkClnt,
		EcrClnt,
		CommSvr
	}

	/// <summary>
	/// Debug and Trace are 10 and 11, set apart from the levels at 0 to 2.
	/// </summary>
	public enum PipeLogLevel
	{
		Error,
		Normal,
		Full,
		Debug = 10,
		Trace
	}

	public enum PipeLogType
	{
		Info,
		Error,
		Warning
	}

	public enum PrintDataDelimiter
	{
		MxQuoteComma,
		QuoteComma,
		Comma,
		Tab
	}

	public enum PrintJobType
	{
		Off,
		RAW,
		Advanced,
		UserDefined,
		CommandLineExecute
	}

	/// <summary>
	/// Simulate is 2 and Verify is 3 despite their listed order; QuickCheck through Print continue
	/// at 4 to 6.
	/// </summary>
	public enum ProgressType
	{
		None,
		Record,
		Verify = 3,
		Simulate = 2,
		QuickCheck = 4,
		QualityCheck,
		Print
	}

	/// <summary>
	/// Image is 4 and Print follows at 5, while ProjectImage, listed before them, is 6.
	/// </summary>
	public enum ProjectKind
	{
		Undefined,
		Project,
		CopySlot,
		CopyVol,
		ProjectImage = 6,
		Image = 4,
		Print
	}

	/// <summary>
	/// NotSet through JobBusy run from 0 to 12; NoSuitableServer and FileTransferFailed are 1000
	/// and 1001.
	/// </summary>
	public enum Response
	{
		NotSet,
		Sent,
		Rejected,
		Terminating,
		NotReady,
		Processing,
		Finished,
		Failure,
		NoPermission,
		NoLicense,
		IncompatibleProtocol,
		MediaModeError,
		JobBusy,
		NoSuitableServer = 1000,
		FileTransferFailed
	}

	public enum SdkVersion
	{
		SdkVersion1,
		SdkVersion2
	}

	public enum ServerState
	{
		Unknown,
		Normal,
		BinMedia,
		MediaNotAvailable,
		AutoloaderNotAvailable,
		Stopped,
		Error
	}

	public enum SpareType
	{
		Unlimited,
		Limited,
		Fixed
	}

	public enum SubType
	{
		Normal = 0,
		NGSdk
	}

	#endregion


	#region Events

	public enum MessageType
	{
		JobListChanged,
		JobAdded,
		JobChanged,
		JobRemoved,
		StatusChanged,
		ConfigChanged,
		OperatorRequest,
		GetData,
		AcknowledgeData,
		LoaderDataChanged,
		ServerShutdown,
		PermissionsChanged,
		WriteLog,
		AbortFile
	}

	/// <summary>
	/// The first six members are implicit 0 to 5, and the rest carry explicit ids.
	/// </summary>
	public enum PipeLogMessageId
	{
		SendingJobAddedNotificationFailed,
		SendingJobChangedNotificationFailed,
		SendingStatusChangedNotificationFailed,
		SendingConfigChangedNotificationFailed,
		SendingLdrDataChangedNotificationFailed,
		SendingPermissionsChangedNotificationFailed,
		MessageString = 3274,
		MessageLogonPermission = 3501,
		MessageLogonLicense = 3507,
		MessageLogonUser = 3518,
		MessageFileRead = 1204,
		MessageFileWrite = 1206,
		MessageCreateThreadFailed = 3400,
		MessageNoMemory = 1008
	}

	#endregion


	#region delegates

	public delegate void PipeLogEntryHandler(object sender, PipeLogEventArgs args);

	/// <summary>
	/// This is the handler type of IPublisherClient.NotificationReceived.
	/// </summary>
	public delegate void PipeEventHandler(object sender, PipeEventArgs args);

	#endregion


	/// <summary>
	/// BT_RejPref is 768, which includes the BT_Reject bit 256, so a mask test for BT_Reject alone
	/// also matches BT_RejPref.
	/// </summary>
	[Flags]
	public enum BinType
	{
		BT_Input = 1,
		BT_Output = 16,
		BT_Reject = 256,
		BT_RejPref = 768,
		BT_Sorter = 4096
	}

	[Flags]
	public enum VerificationType
	{
		None,
		Comparison,
		FastMediaCheck,
		FullMediaCheck = 4,
		Undefined = 8
	}

	public enum TransferStatus { Continue, Complete, Failed }
	public enum TransferError { Aborted, NoSpace, AccessDenied, IO, SourceNotFound, Internal }

	public interface IPublisherClient : IDisposable
	{
		long JobListVersion { get; }
		int NumberOfJobs { get; }
		/// <summary>
		/// MarshalAs U1 makes these bool getters cross interop as a single byte.
		/// </summary>
		bool IsLoggedIn { [return: MarshalAs(UnmanagedType.U1)] get; }
		bool IsServerAlive { [return: MarshalAs(UnmanagedType.U1)] get; }

		Response AddJob(JobDefinition job, int pos, ulong clientAuthHandle);
		Response Connect();
		Response Connect(int retries);
		/// <summary>
		/// The handle is passed by ref so Authenticate can write one back; AddJob, Execute,
		/// ModifyJob, RemoveJob, SendOperatorReply and Unauthenticate take a clientAuthHandle of
		/// the same type.
		/// </summary>
		Response Authenticate(string machineId, string userId, ref ulong clientAuthHandle, Permissions permissions);
		Response Execute(ExecuteControl control, ulong clientAuthHandle);

		[return: MarshalAs(UnmanagedType.U1)]
		bool IsServerAvailable(string server, Permissions permissions);

		Response Logon(string user, string computer, Permissions permissions);
		Response Logoff();
		/// <summary>
		/// The forecast, time estimate and start time come back through ref parameters, alongside
		/// the Response.
		/// </summary>
		Response CheckJob(JobDefinition job, long dataLength, ref JobForecast forecast, ref int estimatedTimeInSeconds, ref DateTime startTime, List<WaitState> waitStateList);
		Response ModifyJob(int jobNo, JobDefinition job, ulong clientAuthHandle);
		Response QueryConfiguration(Configuration configuration);
		Response QueryDefaults(out DefaultInfo defaultInfo);
		Response QueryInstances(List<int> instanceList);
		Response QueryJob(ref long jlVersion, JobDefinition job, int jobNo, int pos);
		Response QueryJob(ref long jlVersion, JobDefinition job, int jobNo);
		Response QueryJobLogMessages(ref string logMessages, int jobNumber);
		Response QueryLicenses(LicenseInfo licenseInfo);
		Response QueryLoaderData(LoaderData loaderData);
		Response QueryMediaCapacities(MediaTypes mediaType, List<MediaType> mediaTypeList);
		Response QueryServerStatus(StatusInfo statusInfo);
		Response RemoveJob(int jobNo, ulong clientAuthHandle);
		Response SendOperatorReply(OIReplyCode replyCode, string pjlPath, ulong clientAuthHandle, int jobNo);
		Response SetClusterServer(string clusterComputerName, string clusterUserName);
		/// <summary>Indicates status of current file transfer (to client)</summary>
		Response SetTransferProgress(int jobNumber, long bytesTransferred, long totalBytes, string sourceFileName, string targetFileName, ref TransferStatus status,
			TransferError error, ulong authenticationToken);
		Response Unauthenticate(ulong clientAuthHandle);

		event PipeEventHandler NotificationReceived;
	}

	public interface IPublisherClientFactory
	{
		/// <summary>
		/// The two overloads differ only in whether a pipe number is supplied.
		/// </summary>
		IPublisherClient GetInstance(PipeLogEntryHandler logEntryHandler);
		IPublisherClient GetInstance(int pipeNo, PipeLogEntryHandler logEntryHandler);
	}
}

namespace PoINT.CommSvc.Net.Native.Base
{
	/// <summary>
	/// Callback gets its payload as an unmanaged pointer plus a size, not as a managed object;
	/// PrintLog takes type, message id and level as unsigned numbers followed by any number of
	/// arguments.
	/// </summary>
	interface IClient { unsafe void Callback(UInt32 messageType, sbyte* data, Int32 size); void PrintLog(UInt32 logType, UInt32 messageId, UInt32 logLevel, params object[] args); }
}
