// Stand-in for the native declarations of the robot's control engine ("CDserver") that the
// C++/CLI PoINT.CommSvc.Net marshalled: the records exchanged over the engine's pipe and their
// enumerations. Offsets and sizes are those the 019 sources state; fields they do not name sit
// where those offsets leave room.
using System.Runtime.InteropServices;

/// <summary>
/// Autoloader models as the engine numbers them; 0 is no autoloader, so no member takes it.
/// </summary>
internal enum eAlType
{
	AlAlpha = 1, AlDelta3, AlDelta5, AlDelta7, AlDelta7PC, AlGamma2, AlGamma4, AlGamma8, AlOmegaPro,
	AlDiscJet3, AlDiscJet4, AlDiscJet7, AlEagleBus, AlShuttle, AlRobot7, AlSam2, AlSam4, AlSam8,
	AlWP55T, AlWP55B, AlWP3100, AlAPS2, AlPW4, AlPS4, AlPW2, AlPS2, AlManual, Al2000i, AlYOKOHAMA,
	AlCopyPro_MiniMax, AlADR_Cyclone, AlDP_II, AlDP_Pro, AlDP_XR,
	AlNP4XR = 403, AlNP4PRO = 405, AlNP4400 = 406
}

internal enum AlOpMode
{
	AlOpIndividual, AlOpSeqReject, AlOpSequential, AlOpForced3To1, AlOpIndf3To1
}

internal enum ExecType
{
	ExecTypeStop, ExecTypeStart, ExecTypeBreak
}

internal enum JobTypes
{
	JobTypeInvalid, JobTypePrint, JobTypeToc, JobTypeSdk, JobTypeDDP, JobTypePublisher, JobTypeCopy,
	JobTypeAudio, JobTypeProject, JobTypeCopyDisc, JobTypeQualityCheck
}

internal enum SpareType
{
	SpareTypeUnlimited, SpareTypeLimited, SpareTypeFixed
}

internal static class CVerificationType
{
	[System.Flags]
	internal enum eVfy
	{
		eComparison = 1, eFastMediaCheck = 2, eFullMediaCheck = 4, eUndefined = 8
	}
}

/// <summary>
/// The print data behind a job: the RAW, advanced (BarTender) and command-line views share the
/// block at 280.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 1632)]
internal unsafe struct SPrJob
{
	[FieldOffset(0)] public int type;
	[FieldOffset(4)] public int nsdk;
	[FieldOffset(8)] public int serialNo;
	[FieldOffset(12)] public int serialIncrement;
	[FieldOffset(16)] public int fieldIdx;
	[FieldOffset(20)] public int delimiter;
	[FieldOffset(24)] public fixed sbyte value[256];
	[FieldOffset(280)] public fixed byte data[1332];
	[FieldOffset(1612)] public int rotate;
	[FieldOffset(1616)] public int rotateAngle;
	[FieldOffset(1620)] public int printBefore;
	[FieldOffset(1624)] public long advSerialNo;
}

[StructLayout(LayoutKind.Explicit, Size = 552)]
internal unsafe struct SPrRaw
{
	[FieldOffset(0)] public fixed sbyte file[260];
	[FieldOffset(264)] public long offset;
	[FieldOffset(272)] public long length;
	[FieldOffset(280)] public fixed sbyte computer[16];
	[FieldOffset(296)] public fixed sbyte user[256];
}

[StructLayout(LayoutKind.Explicit, Size = 552)]
internal unsafe struct SPrBtd
{
	[FieldOffset(0)] public fixed sbyte file[260];
	[FieldOffset(264)] public long offset;
	[FieldOffset(272)] public long length;
	[FieldOffset(280)] public fixed sbyte computer[16];
	[FieldOffset(296)] public fixed sbyte user[256];
}

[StructLayout(LayoutKind.Explicit, Size = 780)]
internal unsafe struct SPrODBC
{
	[FieldOffset(0)] public fixed sbyte whereClause[260];
	[FieldOffset(260)] public fixed sbyte userId[260];
	[FieldOffset(520)] public fixed sbyte userPwd[260];
}

[StructLayout(LayoutKind.Explicit, Size = 1332)]
internal unsafe struct SPrBarTender
{
	[FieldOffset(0)] public int isODBC;
	[FieldOffset(4)] public fixed sbyte file[260];
	[FieldOffset(264)] public long offset;
	[FieldOffset(272)] public long length;
	[FieldOffset(280)] public fixed sbyte computer[16];
	[FieldOffset(296)] public fixed sbyte user[256];
	[FieldOffset(552)] public fixed byte data[780];
}

[StructLayout(LayoutKind.Explicit, Size = 1320)]
internal unsafe struct SPrCmd
{
	[FieldOffset(0)] public fixed sbyte file[1024];
	[FieldOffset(1032)] public long offset;
	[FieldOffset(1040)] public long length;
	[FieldOffset(1048)] public fixed sbyte computer[16];
	[FieldOffset(1064)] public fixed sbyte user[256];
}

[StructLayout(LayoutKind.Sequential)]
internal unsafe struct JobInfo_t
{
	public int version;
	public int jobNumber;
	public int type;
	public int subType;
	public int sdk;
	public int sdkKind;
	public int sdkVersion;
	public int state;
	public int action;
	public int progress;
	public int totalProgress;
	public int execError;
	public int noDiscs;
	public int maxDiscs;
	public int noJobBusy;
	public int noJobDone;
	public int noDiscError;
	public int spareType;
	public int verification;
	public int burnProof;
	public int simulate;
	public int sorter;
	public int ddp;
	public int Explicit;
	public int defectManagement;
	public int mediaType;
	public int mediaCapacity;
	public int Label;
	public int binMask;
	public int pid;
	public byte speed;
	public long startTime;
	public long termTime;
	public fixed sbyte user[260];
	public fixed sbyte computer[16];
	public fixed sbyte dataUser[260];
	public fixed sbyte dataComputer[16];
	public fixed sbyte projectPrj[260];
	public fixed sbyte ddpFile[260];
	public fixed sbyte pjlFile[260];
	public fixed sbyte mediaKind[80];
	public SPrJob prJob;
}

[StructLayout(LayoutKind.Sequential)]
internal struct JobWaitState_t
{
	internal enum eOIRequestCode
	{
			eInterventionCodeNone, eInterventionCodeInputEmpty, eInterventionCodeOutputFull,
			eInterventionCodeSorterFull, eInterventionCodeRejectFull, eInterventionCodeOutOfInk,
			eInterventionCodeDoorIsOpen, eInterventionCodeAllSheet1InBinEmpty,
			eInterventionCodeAllSheet1InBinLow, eInterventionCodeAllSheet2InBinEmpty,
			eInterventionCodeAllSheet2InBinLow, eInterventionCodeAllSheet3InBinEmpty,
			eInterventionCodeAllSheet3InBinLow, eInterventionCodeAllSheet4InBinEmpty,
			eInterventionCodeAllSheet4InBinLow, eInterventionCodeAllSheet5InBinEmpty,
			eInterventionCodeAllSheet5InBinLow, eInterventionCodeAllSheet6InBinEmpty,
			eInterventionCodeAllSheet6InBinLow, eInterventionCodeAllSheet7InBinEmpty,
			eInterventionCodeAllSheet7InBinLow, eInterventionCodeAllSheet8InBinEmpty,
			eInterventionCodeAllSheet8InBinLow, eInterventionCodeAllSheet9InBinEmpty,
			eInterventionCodeAllSheet9InBinLow, eInterventionCodeAllSheet10InBinEmpty,
			eInterventionCodeAllSheet10InBinLow, eInterventionCodeAlert1InBinEmpty,
			eInterventionCodeAlert1InBinLow, eInterventionCodeAlert2InBinEmpty,
			eInterventionCodeAlert2InBinLow, eInterventionCodeAlert3InBinEmpty,
			eInterventionCodeAlert3InBinLow, eInterventionCodeAlert4InBinEmpty,
			eInterventionCodeAlert4InBinLow, eInterventionCodeAlert5InBinEmpty,
			eInterventionCodeAlert5InBinLow, eInterventionCodeAlert6InBinEmpty,
			eInterventionCodeAlert6InBinLow, eInterventionCodeAlert7InBinEmpty,
			eInterventionCodeAlert7InBinLow, eInterventionCodeAlert8InBinEmpty,
			eInterventionCodeAlert8InBinLow, eInterventionCodeAlert9InBinEmpty,
			eInterventionCodeAlert9InBinLow, eInterventionCodeAlert10InBinEmpty,
			eInterventionCodeAlert10InBinLow, eInterventionCodeIrrecoverableError,
			eInterventionCodeRecoverableError, eInterventionCodePrinterFault, eInterventionCodeExtSDSChkSum,
			eInterventionCodeExtSDS, eInterventionCodeExtSDSType, eInterventionCodeExtSDSIdNotFound,
			eInterventionCodeExtSDSIdFrmtErr, eInterventionCodeOutOfCut1Sheets, eInterventionCodeCut1SheetEnd,
			eInterventionCodeOutOfCut2Sheets, eInterventionCodeCut2SheetEnd, eInterventionCodeOutOfCut3Sheets,
			eInterventionCodeCut3SheetEnd, eInterventionCodeOutOfCut4Sheets, eInterventionCodeCut4SheetEnd,
			eInterventionCodeOutOfCut5Sheets, eInterventionCodeCut5SheetEnd, eInterventionCodeOutOfCut6Sheets,
			eInterventionCodeCut6SheetEnd, eInterventionCodeOutOfCut7Sheets, eInterventionCodeCut7SheetEnd,
			eInterventionCodeOutOfCut8Sheets, eInterventionCodeCut8SheetEnd, eInterventionCodeOutOfCut9Sheets,
			eInterventionCodeCut9SheetEnd, eInterventionCodeOutOfCut10Sheets, eInterventionCodeCut10SheetEnd,
			eInterventionCodeCutAlert1Sheets, eInterventionCodeCutAlert1End, eInterventionCodeCutAlert2Sheets,
			eInterventionCodeCutAlert2End, eInterventionCodeCutAlert3Sheets, eInterventionCodeCutAlert3End,
			eInterventionCodeCutAlert4Sheets, eInterventionCodeCutAlert4End, eInterventionCodeCutAlert5Sheets,
			eInterventionCodeCutAlert5End, eInterventionCodeCutAlert6Sheets, eInterventionCodeCutAlert6End,
			eInterventionCodeCutAlert7Sheets, eInterventionCodeCutAlert7End, eInterventionCodeCutAlert8Sheets,
			eInterventionCodeCutAlert8End, eInterventionCodeCutAlert9Sheets, eInterventionCodeCutAlert9End,
			eInterventionCodeCutAlert10Sheets, eInterventionCodeCutAlert10End,
			eInterventionCodeCutDeliver1Sheets, eInterventionCodeCutDeliver1End,
			eInterventionCodeCutDeliver2Sheets, eInterventionCodeCutDeliver2End,
			eInterventionCodeCutDeliver3Sheets, eInterventionCodeCutDeliver3End,
			eInterventionCodeCutDeliver4Sheets, eInterventionCodeCutDeliver4End,
			eInterventionCodeCutDeliver5Sheets, eInterventionCodeCutDeliver5End,
			eInterventionCodeCutDeliver6Sheets, eInterventionCodeCutDeliver6End,
			eInterventionCodeCutDeliver7Sheets, eInterventionCodeCutDeliver7End,
			eInterventionCodeCutDeliver8Sheets, eInterventionCodeCutDeliver8End,
			eInterventionCodeCutDeliver9Sheets, eInterventionCodeCutDeliver9End,
			eInterventionCodeCutDeliver10Sheets, eInterventionCodeCutDeliver10End,
			eInterventionCodeForceContinueCmd
	}

	public eOIRequestCode eRequestCode;
	public uint uAttribute;
}

[StructLayout(LayoutKind.Sequential)]
internal struct ConfigInfo_t
{
	public int number_of_drives;
	public int printer_present;
	public int advanced_verify;
	public int double_sided_print;
	public int support_print_align;
	public int defect_management;
	public int alType;
	public ushort no_of_cd_r_drives;
	public ushort no_of_dvd_minus_r_drives;
	public ushort no_of_dvd_plus_r_drives;
	public ushort no_of_dvd_minus_plus_r_drives;
	public ushort no_of_dvd_minus_r_dl_drives;
	public ushort no_of_dvd_plus_r_dl_drives;
	public ushort no_of_dvd_minus_plus_r_dl_drives;
	public ushort no_of_bd_drives;
	public ushort no_of_bd_ram_drives;
	public ushort no_of_hddvd_drives;
}

[StructLayout(LayoutKind.Sequential)]
internal unsafe struct ConfigInfoEx_t
{
	public fixed sbyte serverName[64];
	public fixed sbyte company[64];
	public fixed sbyte desc[256];
	public fixed sbyte comment[256];
	public fixed sbyte imagepath[260];
}

[StructLayout(LayoutKind.Sequential)]
internal struct DefaultsInfo_t
{
	public uint speed;
	public uint dvd_speed;
	public uint bd_speed;
	public uint hddvd_speed;
	public int simulate;
	public int burnproof;
	public int printAfter;
}

[StructLayout(LayoutKind.Sequential)]
internal struct LicInfo_t
{
	public int Print;
	public int PrintBefore;
	public int MP3;
	public int LblEdt;
	public int Acrobat;
	public uint PBLicenseCnt;
	public uint PBLicensesUsed;
	public uint CBLicenseCnt;
	public uint CBLicensesUsed;
	public uint ABLicenseCnt;
	public uint ABLicensesUsed;
	public uint DDLicenseCnt;
	public uint DDLicensesUsed;
	public uint SDLicenseCnt;
	public uint SDLicensesUsed;
	public uint APLicenseCnt;
	public uint APLicensesUsed;
	public uint ECLicenseCnt;
	public uint ECLicensesUsed;
}

/// <summary>
/// 712 bytes: a 16-byte header, then six 116-byte bin records.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal unsafe struct LdrDataEx_t
{
	public int lCapacity;
	public int alOpMode;
	public int lBins;
	public int lReserved;
	public fixed byte bins[6 * 116];
}

/// <summary>
/// One autoloader bin; ulFillLevel carries the number of discs in it (0xFFFFFFFF when unknown).
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal unsafe struct BinDataEx_t
{
	public int lId;
	public fixed sbyte szName[16];
	public int lCapability;
	public int lMode;
	public int lMediaType;
	public int lMediaCapacity;
	public int lBlockSize;
	public int lLabelType;
	public fixed sbyte szMediaTypeName[64];
	public uint ulFillLevel;
	public int lFillLevelSupported;
}

[StructLayout(LayoutKind.Sequential)]
internal unsafe struct SCapac_t
{
	public uint mediaType;
	public uint cbCpy;
	public fixed sbyte name[64];
}

[StructLayout(LayoutKind.Sequential)]
internal struct SPermissions
{
	public int lOwner;
	public int lAlien;
	public int lLimit;
}

[StructLayout(LayoutKind.Sequential)]
internal struct SUserPerm
{
	public int lOwner;
	public int lAlien;
	public int lLimit;
}

/// <summary>
/// 168 bytes of progress for one drive or printer.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal unsafe struct SArDev
{
	public fixed sbyte devText[20];
	public fixed sbyte jobText[20];
	public fixed sbyte progText[116];
	public int lArProgType;
	public int lArProgress;
	public int lTotalProgress;
}

/// <summary>
/// Eight drive records, the printer record, an 80-byte header and the status text.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal unsafe struct SStatusArea
{
	public fixed byte devices[9 * 168];
	public fixed sbyte header[80];
	public fixed sbyte status[256];
	public int ulStatusMsg;
	public int lState;
}

/// <summary>
/// Followed by lJobCnt job numbers from byte 284; the record is allocated to hold them all.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal unsafe struct GoStopCtrl
{
	public int lExecType;
	public int lJobCnt;
	public int lReserved;
	public fixed sbyte user[256];
	public fixed sbyte computer[16];
	public fixed int jobs[1];
}

[StructLayout(LayoutKind.Explicit, Size = 380)]
internal unsafe struct PmsgAbortFile
{
	[FieldOffset(64)] public long authHandle;
	[FieldOffset(112)] public int jobNumber;
	[FieldOffset(120)] public fixed sbyte targetPath[260];
}
