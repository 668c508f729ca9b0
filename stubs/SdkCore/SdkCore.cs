// Stand-in for the native SDK core that the C++/CLI dllsdk was linked with: the job-list records
// (CJobList, CJobDef and the print records inside them, laid out at the offsets SdkManager reads),
// the result codes and the core's functions SdkManager calls through NativeMethods. The job-list
// reader itself is in JobListParser.cs.
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using PoINT.DORRODOR.Net;
using PoINT.Tools.Logging;

namespace dllsdk
{
    /// <summary>
    /// Results of the core's functions.
    /// </summary>
    internal enum PjlErr
    {
        PJL_ERR_NO_ERROR = 0,
        PJL_ERR_INT_INTERNAL,
        PJL_ERR_INT_PREMATURE,
        PJL_ERR_FILE_TOO_LARGE,
        PJL_ERR_INVALID_DEVICE,
        PJL_ERR_OPEN_DATAFILE,
        PJL_ERR_READ_DATAFILE,
        PJL_ERR_JOB_EXISTS,
        PJL_ERR_INVALID_ARGS
    }

    internal enum eDefMgt
    {
        DEF_MGT_DISABLED = 1,
        DEF_MGT_ENABLED = 2
    }

    internal enum eSdkVersion
    {
        SDK_VERSION_1_0 = 0,
        SDK_VERSION_1_1 = 1
    }

    /// <summary>
    /// What PrJob_t.kind holds; 0 is a job without printing.
    /// </summary>
    internal enum PrJobKind
    {
        PR_JOB_RAW = 1,
        PR_JOB_BARTENDER = 2,
        PR_JOB_USERDEFINED = 3,
        PR_JOB_COMMANDLINE = 4
    }

    /// <summary>
    /// The core's character arrays; SdkManager reads a string from the address of such a field.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct PrString64_t
    {
        public fixed sbyte text[64];
    }

    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct PrString256_t
    {
        public fixed sbyte text[256];
    }

    /// <summary>
    /// The ODBC source of a label's data: query, user id and password at 8, 268 and 528.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 788)]
    internal struct PrOdbc_t
    {
    }

    /// <summary>
    /// A print file: the file name at byte 0.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 408)]
    internal unsafe struct PrRaw_t
    {
        [FieldOffset(0)] public fixed sbyte file[260];
        [FieldOffset(264)] public long offset;
        [FieldOffset(272)] public long length;
        [FieldOffset(280)] public PrString64_t computer;
        [FieldOffset(344)] public PrString64_t user;
    }

    /// <summary>
    /// The merge data of a BarTender label, laid out as PrRaw_t.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 408)]
    internal unsafe struct PrBtd_t
    {
        [FieldOffset(0)] public fixed sbyte file[260];
        [FieldOffset(264)] public long offset;
        [FieldOffset(272)] public long length;
        [FieldOffset(280)] public PrString64_t computer;
        [FieldOffset(344)] public PrString64_t user;
    }

    /// <summary>
    /// A BarTender label: the file name 4 bytes in; its data come from the ODBC block when dataLink
    /// is set, else from the BTD file.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 1608)]
    internal unsafe struct PrBarTender_t
    {
        [FieldOffset(4)] public fixed sbyte file[260];
        [FieldOffset(264)] public long offset;
        [FieldOffset(272)] public long length;
        [FieldOffset(280)] public PrString64_t computer;
        [FieldOffset(344)] public PrString64_t user;
        [FieldOffset(408)] public int dataLink;
        [FieldOffset(412)] public PrOdbc_t odbc;
        [FieldOffset(1200)] public PrBtd_t btd;
    }

    /// <summary>
    /// The print part of a job; kind selects which of raw, barTender and free is meant.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 2568)]
    internal unsafe struct PrJob_t
    {
        [FieldOffset(0)] public int kind;
        [FieldOffset(4)] public int fieldNumber;
        [FieldOffset(8)] public int whereFlags;
        [FieldOffset(12)] public int serialChaining;
        [FieldOffset(16)] public int storeLayouts;
        [FieldOffset(20)] public int rotationAngle;
        [FieldOffset(24)] public int recordNumber;
        [FieldOffset(32)] public long serialNumber;
        [FieldOffset(40)] public PrString256_t name;
        [FieldOffset(296)] public PrString256_t free;
        [FieldOffset(552)] public PrRaw_t raw;
        [FieldOffset(960)] public PrBarTender_t barTender;
    }

    /// <summary>
    /// One job of a job list and its state on the server.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct CJobDef
    {
        public fixed sbyte imageFile[260];
        public int numberOfCopies;
        public int numberOfCompletedMedia;
        public int progress;
        public int totalProgress;
        public int jobError;
        public int jobNumber;
        public long termination;
        public int queued;
        public int interventionCode;
        public uint interventionAttribute;
        public PrJob_t printJob;
    }

    /// <summary>
    /// A job list: its jobs, and how many of them are still queued (not removed from the server).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct CJobList
    {
        public int numberOfJobs;
        public int numberOfQueuedJobs;
        public CJobDef* jobs;
    }

    /// <summary>
    /// The core's description of a server; the manager only holds pointers to it.
    /// </summary>
    internal struct CServerResources
    {
    }

    internal static partial class NativeMethods
    {
        /// <summary>
        /// Reads the job list fileName into a new list. Each problem is reported to logCb (with pObj)
        /// as a message of the core, in the form TranslateLiMessage reads.
        /// </summary>
        internal static unsafe PjlErr LoadJobList(sbyte* fileName, CJobList** ppList, void* pObj, GetLogCbDelegate logCb)
        {
            JobListParser parser = new JobListParser(new string(fileName), pObj, logCb);
            PjlErr err = parser.Read();
            if (err == PjlErr.PJL_ERR_NO_ERROR)
            {
                *ppList = parser.CreateJobList();
            }
            return err;
        }

        internal static unsafe void FreeJobList(CJobList* pList)
        {
            Marshal.FreeHGlobal((IntPtr)pList->jobs);
            Marshal.FreeHGlobal((IntPtr)pList);
        }

        /// <summary>
        /// 1 once no job of the list is queued any more, else 0.
        /// </summary>
        internal static unsafe int IsJobListCompleted(CJobList* pList)
        {
            return pList->numberOfQueuedJobs == 0 ? 1 : 0;
        }

        /// <summary>
        /// Takes the jobs that are done (progress 8) out of the queue; they stay in the list.
        /// </summary>
        internal static unsafe void RemoveJobFromList(CJobList* pList)
        {
            int queued = 0;
            for (int i = 0; i < pList->numberOfJobs; i++)
            {
                CJobDef* pJ = &pList->jobs[i];
                if (pJ->progress == 8)
                    pJ->queued = 0;
                queued += pJ->queued;
            }
            pList->numberOfQueuedJobs = queued;
        }

        /// <summary>
        /// Closes the operator intervention a job may still hold.
        /// </summary>
        internal static unsafe void CleanupTickets(CJobDef* pJ)
        {
            pJ->interventionCode = 0;
            pJ->interventionAttribute = 0;
        }

        internal static unsafe void SetNumberOfCopies(CJobDef* pJ, int numberOfCopies)
        {
            pJ->numberOfCopies = numberOfCopies;
        }

        /// <summary>
        /// The core numbers a job's progress steps as Progress does, New (0) to Done (8).
        /// </summary>
        internal static int MapToJobDefProgress(Progress progress)
        {
            return (int)progress;
        }

        /// <summary>
        /// The core's job errors are numbered as ExecutionError; 0 is no error.
        /// </summary>
        internal static int MapExecutionError2Error(ExecutionError executionError)
        {
            return (int)executionError;
        }

        /// <summary>
        /// Writes the job's image to fileName, reporting to progress before the first and after each
        /// block; a true answer stops the writing (no error: the caller asked for it).
        /// </summary>
        internal static unsafe PjlErr WriteImage(CJobDef* pJ, sbyte* fileName, PoINT.IO.File.ProgressEventHandler progress)
        {
            string imageFile = new string(pJ->imageFile);
            if (!System.IO.File.Exists(imageFile))
                return PjlErr.PJL_ERR_OPEN_DATAFILE;
            try
            {
                PoINT.IO.File.CopyFileEx(imageFile, new string(fileName), progress);
            }
            catch (Win32Exception ex)
            {
                if (ex.NativeErrorCode != (int)PoINT.IO.File.NativeErrorCodes.ERROR_CANCELLED)
                    return PjlErr.PJL_ERR_READ_DATAFILE;
            }
            return PjlErr.PJL_ERR_NO_ERROR;
        }

        /// <summary>
        /// The core's messages reach the manager as their name and tab-separated arguments; these
        /// are their texts (English only) and types.
        /// </summary>
        private static readonly string[][] liMessages =
        {
            new string[] { "PJL_MSG_LIST_LOADED", "Info", "Job list \"{0}\": {1} job(s)" },
            new string[] { "PJL_MSG_OPEN_FAILED", "Error", "Cannot open job list \"{0}\": {1}" },
            new string[] { "PJL_MSG_READ_FAILED", "Error", "Cannot read job list \"{0}\": {1}" },
            new string[] { "PJL_MSG_BAD_LINE", "Error", "Job list \"{0}\", line {1}: \"{2}\" is not allowed" },
            new string[] { "PJL_MSG_NO_JOB", "Error", "Job list \"{0}\" holds no job" }
        };

        /// <summary>
        /// The text of the core's message name in language, or null for a name the core does not
        /// have. Other languages than English get the English text.
        /// </summary>
        internal static string GetLiMessageText(string language, string name, out LogType logType)
        {
            foreach (string[] message in liMessages)
            {
                if (message[0] == name)
                {
                    logType = (LogType)Enum.Parse(typeof(LogType), message[1]);
                    return message[2];
                }
            }
            logType = LogType.Info;
            return null;
        }
    }
}
