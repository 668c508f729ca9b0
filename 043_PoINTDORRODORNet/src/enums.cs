using System;

namespace PoINT.DORRODOR.Net
{
    public enum Action
    {
        Stop = 0,
        Aborted = 1,
        Running = 2,
        Done = 3
    }

    public enum AutoloaderType
    {
        /// <summary>
        /// Default value before the hardware type is detected.
        /// </summary>
        Unknown = 0,    // Virginal value
        LSK_Alpha = 1,
        LSK_Delta3 = 2,
        LSK_Delta5 = 3,
        LSK_Delta7 = 4,
        LSK_Delta7PC = 5,
        LSK_Gamma2 = 6,
        LSK_Gamma4 = 7,
        LSK_Gamma8 = 8,
        LSK_OmegaPro = 9,
        LSK_DiscJet3 = 10,
        LSK_DiscJet4 = 11,
        LSK_DiscJet7 = 12,
        LSK_EagleBus = 13,
        LSK_Shuttle = 14,
        Pelbevan_RobotChamp7 = 15,
        Pelbevan_Samurai2 = 16,
        Pelbevan_Samurai4 = 17,
        Pelbevan_Samurai8 = 18,
        Pelbevan_WP55T = 19,
        Pelbevan_WP55B = 20,
        Pelbevan_WP3100 = 21,
        Trace_APS = 22,
        Trace_PW4 = 23,
        Trace_PS4 = 24,
        Trace_PW2 = 25,
        Trace_PS2 = 26,
        Rimage_Manual = 27,
        Rimage_2000i = 28,
        AllProSol_Apollo = 29,
        CopyPro_MiniMax = 30,
        ADR_Cyclone = 31,
        Primera_DP_II = 32,
        Primera_DP_PRO = 33,
        Primera_DP_XR = 34,
        Primera_DP_XRP = 35,
        Primera_DP_PRO_XI = 36,
        Primera_DP_4100 = 37
    }

    /// <summary>
    /// Values are bit flags, so a bin can carry several roles, such as Import | Export = 17.
    /// </summary>
    [Flags]
    public enum BinTypes
    {
        Unknown = 0,
        Import = 1,
        ImportExport = 2,
        Export = 16,
        ExportReject = 32,
        Reject = 256,
        PreferedReject = 512,
        Sorter = 1024
    }

    public enum DefectManagement
    {
        Undefined = 0,
        Off = 1,
        On = 2
    }

    public enum ExecutionError
    {
        /// <summary>
        /// Values come from implicit numbering starting at zero. Inserting a member shifts every
        /// value after it.
        /// </summary>
        NoError = 0,                    // No error
        NoMemory,                       // Server out of memory
        Syntax,                         // Unknown command or bad parameter
        CannotCreateProjectFile,        // No access to project file
        ProjectNotFound,                // Project not found
        IncompatibleProject,            // Version mismatch
        InputError,                     // Input error
        InvalidNamesDLevel,             // Non-existent data level
        ExceedingCDSpace,               // Not enough space on CD
        WriteError,                     // Non-recoverable write error
        CompareDiff,                    // Compare error
        PjlFileCorrupt,                 // Pjlf corrupted
        NoHDSpace,                      // Out of HD space
        IrrecoverableWriteError,        // Failure Sim/Parallel write
        IOError,                        // Unexpected write error
        JBXFailure,                     // JBX Error
        Cancelled,                      // User abort
        Internal,                       // Internal error
        SlotEmpty,                      // CDMS slot not loaded
        SlotFull,                       // CDMS slot not empty
        Done,                           // Action completed
        NotFound,                       // File not found
        AccessDenied,                   // No rights to access physical resource
        BadJob,                         // Command for wrong job
        Returned,                       // Disc was returned
        NotLicensed,                    // Unit is in demo mode
        FormatError,                    // ECC Format error
        UnsupportedMediaType,           // Can't identify type or DLT2 media
        ConnectionError,                // Communication error
        NoSuitableServer                // All units busy
    }

    // File types corresponding to PublisherFile values
    public enum FileType
    {
        Image = 0,
        Print = 1,
        DAT = 2,
        Project = 3
    }

    public enum JobAction
    {
        Stop = 0,
        Start = 1,
        Break = 2
    }

    public enum JobStatus
    {
        Virginal = 0,
        Finished = 1,
        Failed = 2,
        Standby = 3,
        Stopped = 4,
        FormatInPreparation = 5,
        FormatInProgress = 6,
        FormatStopping = 7,
        FormatAborting = 8,
        FormatComplete = 9,
        RecordingInProgress = 10,
        RecordingStopping = 11,
        RecordingAborting = 12,
        CleanUp = 13,
        CleanUpStopping = 14,
        CleanUpAborting = 15,
        CleanUpFailed = 16,
        MasterJobRunning = 17
    }
        
    public enum JobType
    {
        Unknown = 0,
        Data = 1,
        Audio = 2,
        Video = 3,
        Copy = 4,
        Image = 5,
        Print = 6,
        QualityCheck = 7,
        Publisher = 8,
        Sdk = 9,
        Project = 10,
        DDP = 11,
    }

    /// <summary>
    /// RecordedDisc is the high bit and is combined with a media type, for example CD_R |
    /// RecordedDisc = 0x80000001.
    /// </summary>
    [Flags]
    public enum MediaTypes : uint
    {
        Unknown = 0,
        CD_R = 0x1,
        DVD_R = 0x2,
        DVD_PLUS_R = 0x4,
        DVD_R_DL = 0x8,
        DVD_PLUS_R_DL = 0x10,
        BD_RSR = 0x20,
        BD_RAM = 0x40,
        HDDVD_R = 0x80,
        Cartridge = 0x100,
        Tape = 0x200,
        CustomPrinter = 0x400,
        Other = 0x800,
        RecordedDisc = 0x80000000
    }

    /// <summary>
    /// message type for DORRODOR client notifications
    /// </summary>
    public enum MessageType
    {
        Unknown = 0,
        JobListChanged = 1,
        JobAdded = 2,
        JobChanged = 3,
        JobRemoved = 4,
        StatusChanged = 5,
        DeviceAdded = 6,
        DeviceRemoved = 7,
        DeviceChanged = 8,
        OperatorRequest = 9,
        ServerShutdown = 10,
        PermissionsChanged = 11,
        WriteLog = 12,
        GetFile = 13,
        AbortFile = 14
    }

    public enum OIReplyCode
    {
        Undefined = 0,
        Ok = 1,
        Retry = 2,
        Abort = 3,
        PrintRetry = 4,
        PrintAbort = 5,
        PrintYes = 6,
        PrintNo = 7,
        Done = 8,
        Stop = 9,
        Go = 10
    }
}
