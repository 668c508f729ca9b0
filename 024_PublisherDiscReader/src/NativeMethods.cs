/*
 * Declares the interop layer for a native disc-loader copy library. It holds size constants, enums
 * whose numeric values must match the native codes, sequential Unicode layouts for the structures
 * passed across the boundary, and callback delegate types. Wrapper methods manage unmanaged
 * buffers: they allocate HGlobal memory, write each structure's StructLength as its marshaled size
 * before the native call, read results back with PtrToStructure, and free the memory in finally
 * blocks. Device enumeration takes two native calls, one to get the count and one to fill the
 * records. Native error codes are translated into the program's ErrorCode values, with Internal as
 * the fallback.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


namespace Publisher.DiscReader
{
    /// <summary>
    /// Has no access modifier, so the class is internal to the assembly. Every member shown is
    /// static or a nested type, so no instance is ever created or needed.
    /// </summary>
    class NativeMethods
    {
        //################################################################################
        // CONSTANTS:
        //

        // - ACE library name (as they appear in DLL file)

        private const string DLLNAME = "DLLALC32.DLL";


        // - Fixed String Sizes
        //

        private const int ALC_MAX_LDR_NAME = 48;
        /// <summary>
        /// These limits are character counts, not byte counts. With CharSet.Unicode each ByValTStr
        /// character takes two bytes, and the marshaler keeps one slot for the terminating null, so
        /// a bin name can hold at most 23 visible characters.
        /// </summary>
        private const int ALC_MAX_BIN_NAME = 24;
        /// <summary>
        /// Fixes alcDevInfo.InputBins at exactly eight inline entries. The array read back always
        /// has eight elements, whatever NoOfInputBins holds.
        /// </summary>
        private const int ALC_MAX_BINS = 8;
        /// <summary>
        /// Sizes alcCopyJob.DestPath, so that field alone takes 1024 × 2 = 2048 bytes of the
        /// marshaled job structure.
        /// </summary>
        private const int ALC_MAX_PATH = 1024;
        /// <summary>
        /// Both this limit and the job name limit size fields inside alcSubDirInfo. A longer
        /// managed string is cut to fit when the structure is marshaled.
        /// </summary>
        private const int ALC_MAX_SUBDIRSPEC = 256;
        private const int ALC_MAX_JOBNAME = 246;


        //################################################################################
        // ENUMERATIONS:

        //
        // THE "alcErr" ENUMERATION HAS BEEN DEFINED BELOW -- Please consult
        // DLLALC32.CPP and ALCERR.RC files for the actual meaning of each value.
        //

        public enum alcErr
        {
            /// <summary>
            /// These values arrive as raw native return codes, so each number must match the native
            /// library exactly. The gaps between groups (12–99, 109–199 and so on) have no names;
            /// such a value still converts to alcErr but falls to the default branch of
            /// MapAceErrorToErrorCode.
            /// </summary>
            ACE_NO_ERROR = 0,
            ACE_BUSY = 1,
            ACE_BAD_HANDLE = 2,
            ACE_BAD_ADDRESS = 3,
            ACE_BAD_PARM = 4,
            ACE_BAD_REQUEST = 5,
            ACE_OUT_OF_MEMORY = 6,
            ACE_CANCELLED = 7,
            ACE_INTERNAL = 8,
            ACE_ILL_LICENSE_KEY = 9,
            ACE_NO_MORE_LICENSES = 10,
            ACE_NO_UID = 11,
            //
            ACE_DRIVE_NOT_SUPPORTED = 100,
            ACE_DRIVE_NOT_READY = 101,
            ACE_DRIVE_NO_DISC = 102,
            ACE_DRIVE_RO = 103,
            ACE_DRIVE_FAILURE = 104,
            ACE_DRIVE_WRITE_ERROR = 105,
            ACE_DRIVE_NO_ACCESS = 106,
            ACE_DRIVE_NOT_PRESENT = 107,
            ACE_DRIVE_NO_RIGHTS = 108,
            //
            ACE_DISC_ALREADY_MOUNTED = 200,
            ACE_DISC_NOT_MOUNTED = 201,
            ACE_DISC_RO = 202,
            ACE_DISC_NO_SPACE = 203,
            ACE_DISC_ILL_FORMAT = 204,
            ACE_DISC_READ_ERROR = 205,
            ACE_DISC_WRITE_ERROR = 206,
            ACE_DISC_LOCKED = 207,
            ACE_DISC_NOT_EMPTY = 208,
            ACE_DISC_ILL_TYPE = 209,
            ACE_DISC_UNRECORDED = 210,
            ACE_DISC_TIME_OUT = 211,
            ACE_DISC_TIME_OUT_ON_ERRORS = 212,
            //
            ACE_FD_NOT_FOUND = 400,
            ACE_FD_NO_ACCESS = 401,
            ACE_FD_NO_HANDLES = 402,
            ACE_FD_BAD_HANDLE = 403,
            ACE_FD_BAD_FORMAT = 404,
            ACE_FD_READ_ERROR = 405,
            ACE_FD_WRITE_ERROR = 406,
            ACE_FD_IO_ERROR = 407,
            ACE_FD_READ_ONLY = 408,
            ACE_FD_NO_SPACE = 409,
            ACE_FD_ILL_NAME = 410,
            ACE_FD_NO_CDI_APP = 411,
            ACE_FD_EXISTS = 412,
            ACE_FD_LEVEL = 413,
            //
            ACE_VOL_BAD_CATALOG = 500,
            ACE_VOL_BAD_ISRC = 501,
            ACE_VOL_ID_NOT_UNIQUE = 502,
            ACE_VOL_FD_EXISTS = 503,
            ACE_VOL_FD_NOT_FOUND = 504,
            ACE_VOL_FD_ILL_NAME = 505,
            ACE_VOL_FD_ILL_PATH = 506,
            ACE_VOL_D_ILL_LEVEL = 507,
            ACE_VOL_FD_NO_ACCESS = 508,
            ACE_VOL_BAD_STRUCTURE = 509,
            ACE_VOL_VERIFICATION_ERROR = 510,
            //
            ACE_I_F_EXISTS = 600,
            ACE_I_FD_NOT_FOUND = 601,
            ACE_I_FD_ILL_NAME = 602,
            ACE_I_FD_NO_ACCESS = 603,
            ACE_I_F_ILL_FORMAT = 604,
            ACE_I_F_ILL_VERSION = 605,
            ACE_I_F_NO_HANDLES = 606,
            ACE_I_F_NO_SPACE = 607,
            ACE_I_F_IO_ERROR = 608,
            //
            ACE_LDR_NO_ACCESS = 1000,
            ACE_LDR_NOT_PRESENT = 1001,
            ACE_LDR_COMM_FAILURE = 1002,
            ACE_LDR_PAUSED = 1003,
            ACE_LDR_ERROR = 1004,
            /// <summary>
            /// The numbering jumps here from 1004 to 1020, and later to 1040 and 1050. Keep the
            /// explicit values when editing, because a member added without one takes the previous
            /// value plus one.
            /// </summary>
            ACE_LDR_NO_DISC = 1020,
            ACE_LDR_ELEM_FULL = 1021,
            ACE_LDR_ROT_NOT_PRESENT = 1022,
            ACE_LDR_ROT_FAILURE = 1023,
            ACE_LDR_DOOR_OPEN = 1024,
            ACE_LDR_DISC_LOST = 1025,
            ACE_LDR_GRIPPER_EMPTY = 1026,
            ACE_LDR_GRIPPER_FULL = 1027,
            ACE_LDR_COULD_NOT_PICK = 1028,
            ACE_LDR_COULD_NOT_DROP = 1029,
            ACE_LDR_PUT_MULTIPLE_DISCS = 1030,
            ACE_LDR_PRINT_ERROR = 1040,
            ACE_LDR_PRINTER_NO_INK = 1041,
            ACE_LDR_PRINTER_JAM = 1042,
            ACE_LDR_PRINTER_PAUSED = 1043,
            ACE_LDR_CONFIG_ERROR = 1050,
            ACE_LDR_DRIVE_INVALID = 1051
        } ;

        //
        // THE "alcMsgType" ENUMERATION HAS BEEN DEFINED BELOW -- Please consult
        // DLLALC32.CPP file for the actual meaning of each value.
        //

        public enum alcMsgType
        {
            /// <summary>
            /// Values are implicit, so alcTypeInfo is 0 and alcTypePanic is 3. Reordering these
            /// members changes which native codes they match.
            /// </summary>
            alcTypeInfo,
            alcTypeWarning,
            alcTypeError,
            alcTypePanic
        } ;

        //
        // THE "alcMsgTag" ENUMERATION HAS BEEN DEFINED BELOW -- Please consult
        // DLLALC32.CPP file for the actual meaning of each value.
        //

        public enum alcMsgTag
        {
            /// <summary>
            /// Implicit values again: alcTagPureText is 0, alcTagFmtText 1, alcTagPathText 2.
            /// </summary>
            alcTagPureText,
            alcTagFmtText,
            alcTagPathText
        } ;

        //
        // THE "alcLicCode" ENUMERATION HAS BEEN DEFINED BELOW -- Please consult
        // DLLALC32.CPP file for the actual meaning of each value.
        //

        public enum alcLicCode
        {
            /// <summary>
            /// alcLC_NoLicense is 0. The license wrapper below also returns it whenever the native
            /// call fails, so callers cannot tell a failure from a real no-license answer.
            /// </summary>
            alcLC_NoLicense,
            alcLC_NonDRLicense,
            alcLC_DRLicense
        } ;


        //
        // THE "alcLoaderType" ENUMERATION HAS BEEN DEFINED BELOW -- Please consult
        // DLLALC32.CPP file for the actual meaning of each value.
        //

        public enum alcLoaderType
        {
            alcLT_Unknown,
            //												0-9 reserved for generic devices
            alcLT_PTDP_II = 10,
            /// <summary>
            /// After an explicit value the following members count up from it: alcLT_PTDP_PRO is
            /// 11, alcLT_PTDP_XR 12, alcLT_PTDP_XRP 13.
            /// </summary>
            alcLT_PTDP_PRO,
            alcLT_PTDP_XR,
            alcLT_PTDP_XRP,
            //												10-19 reserved for PTDP family ldrs
            alcLT_WP55T = 20,
            /// <summary>
            /// By the same rule alcLT_WP55B is 21 and alcLT_WP3100 is 22.
            /// </summary>
            alcLT_WP55B,
            alcLT_WP3100	// 20-29 reserved for WILLIAM & PARTNER ldrs
        } ;

        //
        // THE "alcOpMode" ENUMERATION HAS BEEN DEFINED BELOW -- Please consult
        // DLLALC32.CPP file for the actual meaning of each value.
        //

        public enum alcOpMode
        {
            alcOM_Unknown,
            //
            alcOM_Individual,
            /// <summary>
            /// alcOM_Unknown takes 0, so alcOM_Individual is 1, alcOM_IndivNoReject 2,
            /// alcOM_Sequential 3 and alcOM_SeqNoReject 4.
            /// </summary>
            alcOM_IndivNoReject,
            alcOM_Sequential,
            alcOM_SeqNoReject
        } ;

        //
        // THE "alcCopyStatus" ENUMERATION HAS BEEN DEFINED BELOW -- Please consult
        // THE RELEVANT DOC FOR THE ACTUAL MEANING OF EACH VALUE.
        //

        public enum alcCopyStatus
        {
            alcJS_Error,
            //
            alcJS_DiscInProgress = 10,
            /// <summary>
            /// Each status group starts at a multiple of ten, so the tens digit identifies the
            /// group. For example, alcJS_DiscGood is 11, alcJS_FileGoodCreationError 33,
            /// alcJS_DirBadCreationError 44 and alcJS_LoadBad 52.
            /// </summary>
            alcJS_DiscGood,
            alcJS_DiscBad,
            //
            alcJS_TrackInProgress = 20,
            alcJS_TrackGood,
            alcJS_TrackBad,
            //
            alcJS_FileInProgress = 30,
            alcJS_FileGood,
            alcJS_FileBad,
            alcJS_FileGoodCreationError,
            alcJS_FileBadCreationError,
            //
            alcJS_DirInProgress = 40,
            alcJS_DirGood,
            alcJS_DirBad,
            alcJS_DirGoodCreationError,
            alcJS_DirBadCreationError,
            //
            alcJS_LoadInProgress = 50,
            alcJS_LoadNoDisc,
            alcJS_LoadBad
        } ;

        //
        // THE "alcJobType" ENUMERATION HAS BEEN DEFINED BELOW -- Please consult
        // THE RELEVANT DOC FOR THE ACTUAL MEANING OF EACH VALUE.
        //

        public enum alcJobType
        {
            //
            alcJT_ImageRaw = 1,
            /// <summary>
            /// alcJT_ImageToc is 2. No member has the value 0, so a default-initialized alcCopyJob
            /// has a Type that matches no named job type.
            /// </summary>
            alcJT_ImageToc,
            //
            alcJT_Tree = 10
        } ;

        //
        // THE "alcCbAction" ENUMERATION HAS BEEN DEFINED BELOW -- Please consult
        // THE RELEVANT DOC FOR THE ACTUAL MEANING OF EACH VALUE.
        //

        public enum alcCbAction
        {
            /// <summary>
            /// This is the return type of alcJobStatCbFunc. Values are implicit 0 to 2, so a
            /// callback returning 0 means alcCA_Continue.
            /// </summary>
            alcCA_Continue,
            alcCA_AbortJob,
            alcCA_AbortMedium
        }

        //################################################################################
        // STRUCTURES / POINTER TYPES:
        //

        //
        // THE "xxxInfo" STRUCTURES HAVE BEEN DEFINED BELOW -- Please consult
        // DLLALC32.H header file for the actual member data of each structure.
        //

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public class alcLicInfo
        {
            /// <summary>
            /// Declared as a class rather than a struct, so Marshal.PtrToStructure(IntPtr, object)
            /// can fill an existing instance, which the license wrapper does. StructLength is set
            /// to the marshaled size before the native call.
            /// </summary>
            public uint StructLength;
            public alcLicCode LicenseCode;
        }

        /// <summary>
        /// Also a class, so the device-list wrapper can fill a new instance for each slot. Its
        /// marshaled size is the stride between consecutive records in the unmanaged device array.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public class alcDevInfo
        {
            public uint StructLength;
            /// <summary>
            /// Uses the same 48-character limit as alcCopyJob.LdrName, so a loader name read here
            /// fits back into a job unchanged.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = ALC_MAX_LDR_NAME)]
            public string Name;
            public alcLoaderType DeviceType;
            public alcOpMode OpMode;
            public uint NoOfInputBins;
            /// <summary>
            /// The bins are embedded inline, not behind a pointer. All eight alcBinInfo records sit
            /// inside each device record, which is why the record size grows with ALC_MAX_BINS.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = ALC_MAX_BINS)]
            public alcBinInfo[] InputBins;
            /// <summary>
            /// Error is the last field, so its offset depends on every field above it. Adding,
            /// removing or reordering fields in any of these sequential layouts shifts all later
            /// offsets.
            /// </summary>
            public alcErr Error;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct alcBinInfo
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = ALC_MAX_BIN_NAME)]
            public string Name;
            public uint ElemAddr;
            // internal use
            public uint SeqNo;
        }

        //
        // THE "alcCopyJob" AND "alcCopyStat" STRUCTURES HAVE BEEN DEFINED BELOW
        // -- Please consult DLLALC32.H header file for the actual meaning of
        // each element in these structures. Please also consult DLLALC32.CPP
        // file for the details of types "alcJobStatCbFunc" and "alcDiscMsgCbFunc".
        //

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct alcCopyJob
        {
            public uint StructLength;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = ALC_MAX_LDR_NAME)]
            public string LdrName;
            public uint BinAddr;
            //
            public alcJobType Type;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = ALC_MAX_PATH)]
            public string DestPath;
            /// <summary>
            /// alcSubDirInfo and alcTimeLimits are value types, so their fields are laid out inline
            /// inside the job structure rather than referenced.
            /// </summary>
            public alcSubDirInfo SubDirInfo;
            //
            public alcJobStatCbFunc pCB;
            public System.IntPtr pUserData;
            public uint nUserData;
            //
            public alcDiscMsgCbFunc pMsgCb;
            public uint BadDiscToRejectBin;
            public alcTimeLimits TimeLimits;
        }

        /// <summary>
        /// The status arrives by ref as the native structure for the current event. The callback
        /// answers with an alcCbAction value.
        /// </summary>
        public delegate alcCbAction alcJobStatCbFunc(ref alcCopyStat pCS);
        /// <summary>
        /// Receives a media number in addition to the message structure. A bool return marshals by
        /// default as a four-byte Win32 BOOL.
        /// </summary>
        public delegate bool alcDiscMsgCbFunc(uint mediaNumber, ref alcMsgStruct pMS);


        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct alcCopyStat
        {
            public alcJobType JobType;
            public uint MediaNo;
            /// <summary>
            /// Under CharSet.Unicode a char field marshals as a two-byte UTF-16 unit, so
            /// DriveLetter takes two bytes and the fields after it are aligned from there.
            /// </summary>
            public char DriveLetter;
            //
            public alcCopyStatus Status;
            public alcErr CurErr;
            public System.IntPtr pUserParam;
            public uint nUserParam;
            //
            public uint NoOfGoodFilesCopied;
            public uint NoOfGoodDirsCopied;
            public uint NoOfBadFilesCopied;
            public uint NoOfBadDirsCopied;
            /// <summary>
            /// Path names are kept as raw IntPtr values. The marshaler copies only the pointer
            /// numbers and does no string conversion, so reading the text needs an explicit Marshal
            /// call inside the callback.
            /// </summary>
            public System.IntPtr pCurVolPathName;
            public System.IntPtr pCurHdPathName;
            public uint TotalNoOfTracks;
            public uint NoOfGoodTracks;
            public uint NoOfBadTracks;
            //
            public System.IntPtr MsgStruct;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct alcSubDirInfo
        {
            public uint StartSequenceNumber;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = ALC_MAX_SUBDIRSPEC)]
            public string DestSubDirNameSpec;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = ALC_MAX_JOBNAME)]
            public string JobName;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct alcTimeLimits
        {
            public uint MaxCopyTimePerDisc;
            /// <summary>
            /// Declared as int rather than bool, so callers pass an integer and the field always
            /// takes four bytes.
            /// </summary>
            public int IgnoreTimeoutIfDiscOk;
        }

        //
        // THE "alcMsg" STRUCTURES HAVE BEEN DEFINED BELOW AND SO ARE THEIR TYPES
        // -- Please consult DLLALC32.H header file for the actual meaning of
        // each element in these structures. Please also consult DLLALC32.CPP
        // file for the details of type "alcMsgCbFunc".
        //

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct alcMsgStruct
        {
            public alcMsgType eType;
            /// <summary>
            /// nItems and lpItem travel as a plain count and a raw pointer. The marshaler does not
            /// follow lpItem, so whatever it points to must be read manually with Marshal methods.
            /// </summary>
            public int nItems;
            public System.IntPtr lpItem;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct alcMsgItem
        {
            public alcMsgTag eTag;
            /// <summary>
            /// In a Unicode-charset struct a string field marshals as a pointer to a UTF-16 string,
            /// so each item is an enum-sized tag followed by one pointer.
            /// </summary>
            public string lpStr;
        }

        /// <summary>
        /// The delegate-lifetime rule applies here too: keep a reference to any delegate passed to
        /// AlcRegisterMsgCbFunc for as long as it stays registered.
        /// </summary>
        public delegate bool alcMsgCbFunc(ref alcMsgStruct pMS);


        //################################################################################
        // DLL IMPORT STATEMENTS:
        //

        // - ACE library DLLIMPORT methods accessible to application
        //

        [DllImport(DLLNAME, EntryPoint = "AlcRegisterMsgCbFuncW", CharSet = CharSet.Unicode)]
        public static extern alcErr AlcRegisterMsgCbFunc(NativeMethods.alcMsgCbFunc pCbFunc);

        /// <summary>
        /// This raw entry point is public and takes an IntPtr to a caller-prepared alcLicInfo
        /// buffer. With no EntryPoint set, the export is looked up by the method name. The
        /// parameterless overload below handles allocation for it.
        /// </summary>
        [DllImport(DLLNAME, CharSet = CharSet.Unicode)]
        public static extern alcErr AlcGetLicenseInfo(
            System.IntPtr pLI	// alcLicInfo pointer
        );

        /// <summary>
        /// Kept private, so outside code only reaches the List-based overload. The overload calls
        /// it once with IntPtr.Zero to learn the device count, then again with a filled buffer.
        /// </summary>
        [DllImport(DLLNAME, EntryPoint = "AlcGetDevListW", CharSet = CharSet.Unicode)]
        private static extern alcErr AlcGetDevList(
            System.IntPtr pDI,	// alcDevInfo pointer
            ref uint nDevs
            );

        /// <summary>
        /// The job is passed by ref, so the native side gets a pointer to a marshaled copy, and any
        /// changes it makes are copied back into the caller's struct after the call returns.
        /// </summary>
        [DllImport(DLLNAME, EntryPoint = "AlcStartCopyJobW", CharSet = CharSet.Unicode)]
        public static extern alcErr AlcStartCopyJob(
            ref alcCopyJob pJob
            );

        #region Useful API wrappers

        //
        // GETTING LICENSE INFO. RETURNS alcLC_NoLicense UPON ERROR.
        //
        public static NativeMethods.alcLicCode AlcGetLicenseInfo()
        {
            // This default stands unless the native call succeeds. Every native error, for example
            // ACE_BAD_PARM or ACE_ILL_LICENSE_KEY, therefore comes back as alcLC_NoLicense, and
            // the error code itself is discarded.
            NativeMethods.alcLicCode retVal = NativeMethods.alcLicCode.alcLC_NoLicense;
            // Create a structure and get its size
            NativeMethods.alcLicInfo licInfo = new NativeMethods.alcLicInfo();
            // The unmanaged size of the formatted class serves twice: as the buffer size and as
            // the StructLength value the native side receives.
            int nStructSizeLic = Marshal.SizeOf(typeof(NativeMethods.alcLicInfo));
            // Allocate pointer space and set members of structure
            // and copy structure to the pointer
            IntPtr pDevInfo = Marshal.AllocHGlobal(nStructSizeLic);
            // The buffer is allocated before the try, so the finally block frees it even if
            // marshaling or the native call throws.
            try
            {
                // Declare of variables to be used
                NativeMethods.alcErr alcErr = NativeMethods.alcErr.ACE_NO_ERROR;
                // Set the length of data, i.e. struct, to be copied
                // Copy this structure to the pointer
                NativeMethods.alcLicInfo TempLicInfo = new NativeMethods.alcLicInfo();
                // A fresh instance carries StructLength into the buffer, so the first field the
                // native function reads is the caller's structure size.
                TempLicInfo.StructLength = (uint)nStructSizeLic;
                // fDeleteOld is false because the buffer was just allocated and holds no earlier
                // marshaled structure to release.
                Marshal.StructureToPtr(TempLicInfo, (IntPtr)pDevInfo.ToInt64(), false);

                // Get license type
                alcErr = AlcGetLicenseInfo(pDevInfo);
                if (alcErr == NativeMethods.alcErr.ACE_NO_ERROR)
                {
                    // The buffer is copied back only on success. On failure licInfo stays
                    // untouched and the default result is returned.
                    Marshal.PtrToStructure((IntPtr)pDevInfo.ToInt64(), licInfo);
                    retVal = licInfo.LicenseCode;
                }
            }
            finally
            {
                // Free the pointer allocated
                Marshal.FreeHGlobal(pDevInfo);
            }

            return retVal;
        }

        //
        // GETTING DEVICE LIST. RETURNS ANY ACE ERROR UPON ERROR.
        //
        public static NativeMethods.alcErr AlcGetDevList(List<NativeMethods.alcDevInfo> deviceList)
        {
            // This starting value is overwritten at once by the first native call, so it never
            // reaches the caller on its own.
            NativeMethods.alcErr retVal = NativeMethods.alcErr.ACE_NO_ERROR;

            // nDevs goes in as 0 with a null buffer. The count the native side writes back decides
            // the size of the second call's buffer.
            uint nDevs = 0;
            int nStructSizeDev = Marshal.SizeOf(typeof(NativeMethods.alcDevInfo));
            // Get list of devices
            retVal = NativeMethods.AlcGetDevList(System.IntPtr.Zero, ref nDevs);
            // The list is cleared after the first call whatever its result, so on failure or zero
            // devices the caller gets an empty list. A null list throws here, after the native
            // call has already run.
            deviceList.Clear();
            // Create device array, read device info and add it to the list
            if (retVal == NativeMethods.alcErr.ACE_NO_ERROR && nDevs > 0)
            {
                // Holds nDevs records back to back with stride nStructSizeDev. For example, 3
                // devices need 3 × nStructSizeDev bytes, and device 2 starts at offset 2 ×
                // nStructSizeDev. The product is computed as uint, then cast to int.
                System.IntPtr pDevArr = Marshal.AllocHGlobal((int)(nDevs * nStructSizeDev));
                try
                {
                    // StructLength is written into every slot, not only the first, so each entry
                    // the native side fills carries the record size.
                    for (int nI = 0; nI < nDevs; nI++)
                    {
                        NativeMethods.alcDevInfo TempDevInfo = new NativeMethods.alcDevInfo();
                        TempDevInfo.StructLength = (uint)nStructSizeDev;
                        // Slot addresses are computed through Int64 so the arithmetic holds on
                        // 64-bit processes. fDeleteOld is false because the memory is freshly
                        // allocated.
                        Marshal.StructureToPtr(TempDevInfo, (IntPtr)(pDevArr.ToInt64() + (nI * nStructSizeDev)), false);
                    }
                    // This second call gets the real buffer. nDevs is passed by ref again, so the
                    // read loop below uses whatever count this call leaves in it.
                    retVal = AlcGetDevList(pDevArr, ref nDevs);
                    if (retVal == NativeMethods.alcErr.ACE_NO_ERROR)
                    {
                        for (int nI = 0; nI < nDevs; nI++)
                        {
                            // A new instance is created for each slot. Reusing one object would
                            // make every list entry reference the same device.
                            NativeMethods.alcDevInfo DevInfo = new NativeMethods.alcDevInfo();
                            Marshal.PtrToStructure((IntPtr)(pDevArr.ToInt64() + (nI * nStructSizeDev)), DevInfo);

                            // Entries are added in native array order, so list index nI matches
                            // slot nI.
                            deviceList.Add(DevInfo);
                        }
                    }

                }
                finally
                {
                    // Freed only after every record has been copied into managed objects, so the
                    // list holds no reference into unmanaged memory.
                    Marshal.FreeHGlobal(pDevArr);
                }
            }

            // Returns the last native result: the first call's error if it failed, ACE_NO_ERROR
            // with an empty list if it reported no devices, otherwise the second call's result.
            return retVal;

        }

        //
        // MAPPING ERROR CODE FROM native TO ourselves
        //
        public static ErrorCode MapAceErrorToErrorCode(NativeMethods.alcErr alcErr)
        {
            // Internal is the fallback. Any value matched by no case below, such as an undeclared
            // integer cast to alcErr (for example 300), maps to ErrorCode.Internal, the same
            // result as ACE_INTERNAL.
            ErrorCode errorCode = ErrorCode.Internal;

            // Every declared alcErr member has its own case and maps one-to-one by name. A native
            // code added to the enum without a matching case here maps to Internal.
            switch (alcErr)
            {
                case NativeMethods.alcErr.ACE_NO_ERROR:
                    errorCode = ErrorCode.NoError;
                    break;
                case NativeMethods.alcErr.ACE_BUSY:
                    errorCode = ErrorCode.Busy;
                    break;
                case NativeMethods.alcErr.ACE_BAD_HANDLE:
                    errorCode = ErrorCode.BadHandle;
                    break;
                case NativeMethods.alcErr.ACE_BAD_ADDRESS:
                    errorCode = ErrorCode.BadAddress;
                    break;
                case NativeMethods.alcErr.ACE_BAD_PARM:
                    errorCode = ErrorCode.BadParm;
                    break;
                case NativeMethods.alcErr.ACE_BAD_REQUEST:
                    errorCode = ErrorCode.BadRequest;
                    break;
                case NativeMethods.alcErr.ACE_OUT_OF_MEMORY:
                    errorCode = ErrorCode.OutOfMemory;
                    break;
                case NativeMethods.alcErr.ACE_CANCELLED:
                    errorCode = ErrorCode.Cancelled;
                    break;
                case NativeMethods.alcErr.ACE_INTERNAL:
                    errorCode = ErrorCode.Internal;
                    break;
                case NativeMethods.alcErr.ACE_ILL_LICENSE_KEY:
                    errorCode = ErrorCode.IllLicenseKey;
                    break;
                case NativeMethods.alcErr.ACE_NO_MORE_LICENSES:
                    errorCode = ErrorCode.NoMoreLicenses;
                    break;
                case NativeMethods.alcErr.ACE_NO_UID:
                    errorCode = ErrorCode.NoUID;
                    break;
                case NativeMethods.alcErr.ACE_DRIVE_NOT_SUPPORTED:
                    errorCode = ErrorCode.DriveNotSupported;
                    break;
                case NativeMethods.alcErr.ACE_DRIVE_NOT_READY:
                    errorCode = ErrorCode.DriveNotReady;
                    break;
                case NativeMethods.alcErr.ACE_DRIVE_NO_DISC:
                    errorCode = ErrorCode.DriveNoDisc;
                    break;
                case NativeMethods.alcErr.ACE_DRIVE_RO:
                    errorCode = ErrorCode.DriveReadOnly;
                    break;
                case NativeMethods.alcErr.ACE_DRIVE_FAILURE:
                    errorCode = ErrorCode.DriveFailure;
                    break;
                case NativeMethods.alcErr.ACE_DRIVE_WRITE_ERROR:
                    errorCode = ErrorCode.DriveWriteError;
                    break;
                case NativeMethods.alcErr.ACE_DRIVE_NO_ACCESS:
                    errorCode = ErrorCode.DriveNoAccess;
                    break;
                case NativeMethods.alcErr.ACE_DRIVE_NOT_PRESENT:
                    errorCode = ErrorCode.DriveNotPresent;
                    break;
                case NativeMethods.alcErr.ACE_DRIVE_NO_RIGHTS:
                    errorCode = ErrorCode.DriveNoRights;
                    break;
                case NativeMethods.alcErr.ACE_DISC_ALREADY_MOUNTED:
                    errorCode = ErrorCode.DiscAlreadyMounted;
                    break;
                case NativeMethods.alcErr.ACE_DISC_NOT_MOUNTED:
                    errorCode = ErrorCode.DiscNotMounted;
                    break;
                case NativeMethods.alcErr.ACE_DISC_RO:
                    errorCode = ErrorCode.DiscReadOnly;
                    break;
                case NativeMethods.alcErr.ACE_DISC_NO_SPACE:
                    errorCode = ErrorCode.DiscNoSpace;
                    break;
                case NativeMethods.alcErr.ACE_DISC_ILL_FORMAT:
                    errorCode = ErrorCode.DiscIllFormat;
                    break;
                case NativeMethods.alcErr.ACE_DISC_READ_ERROR:
                    errorCode = ErrorCode.DiscReadError;
                    break;
                case NativeMethods.alcErr.ACE_DISC_WRITE_ERROR:
                    errorCode = ErrorCode.DiscWriteError;
                    break;
                case NativeMethods.alcErr.ACE_DISC_LOCKED:
                    errorCode = ErrorCode.DiscLocked;
                    break;
                case NativeMethods.alcErr.ACE_DISC_NOT_EMPTY:
                    errorCode = ErrorCode.DiscNotEmpty;
                    break;
                case NativeMethods.alcErr.ACE_DISC_ILL_TYPE:
                    errorCode = ErrorCode.DiscIllType;
                    break;
                case NativeMethods.alcErr.ACE_DISC_UNRECORDED:
                    errorCode = ErrorCode.DiscUnrecorded;
                    break;
                case NativeMethods.alcErr.ACE_DISC_TIME_OUT:
                    errorCode = ErrorCode.DiscCopyTimeout;
                    break;
                case NativeMethods.alcErr.ACE_DISC_TIME_OUT_ON_ERRORS:
                    errorCode = ErrorCode.DiscCopyTimeoutOnErrors;
                    break;
                case NativeMethods.alcErr.ACE_FD_NOT_FOUND:
                    errorCode = ErrorCode.FDNotFound;
                    break;
                case NativeMethods.alcErr.ACE_FD_NO_ACCESS:
                    errorCode = ErrorCode.FDNoAccess;
                    break;
                case NativeMethods.alcErr.ACE_FD_NO_HANDLES:
                    errorCode = ErrorCode.FDNoHandle;
                    break;
                case NativeMethods.alcErr.ACE_FD_BAD_HANDLE:
                    errorCode = ErrorCode.FDBadHandle;
                    break;
                case NativeMethods.alcErr.ACE_FD_BAD_FORMAT:
                    errorCode = ErrorCode.FDBadFormat;
                    break;
                case NativeMethods.alcErr.ACE_FD_READ_ERROR:
                    errorCode = ErrorCode.FDReadError;
                    break;
                case NativeMethods.alcErr.ACE_FD_WRITE_ERROR:
                    errorCode = ErrorCode.FDWriteError;
                    break;
                case NativeMethods.alcErr.ACE_FD_IO_ERROR:
                    errorCode = ErrorCode.FDIOError;
                    break;
                case NativeMethods.alcErr.ACE_FD_READ_ONLY:
                    errorCode = ErrorCode.FDReadOnly;
                    break;
                case NativeMethods.alcErr.ACE_FD_NO_SPACE:
                    errorCode = ErrorCode.FDNoSpace;
                    break;
                case NativeMethods.alcErr.ACE_FD_ILL_NAME:
                    errorCode = ErrorCode.FDIllName;
                    break;
                case NativeMethods.alcErr.ACE_FD_NO_CDI_APP:
                    errorCode = ErrorCode.FDNoCDIApp;
                    break;
                case NativeMethods.alcErr.ACE_FD_EXISTS:
                    errorCode = ErrorCode.FDExists;
                    break;
                case NativeMethods.alcErr.ACE_FD_LEVEL:
                    errorCode = ErrorCode.FDLevel;
                    break;
                case NativeMethods.alcErr.ACE_VOL_BAD_CATALOG:
                    errorCode = ErrorCode.VolBadCatalog;
                    break;
                case NativeMethods.alcErr.ACE_VOL_BAD_ISRC:
                    errorCode = ErrorCode.VolBadISRC;
                    break;
                case NativeMethods.alcErr.ACE_VOL_ID_NOT_UNIQUE:
                    errorCode = ErrorCode.VolIDNotUnique;
                    break;
                case NativeMethods.alcErr.ACE_VOL_FD_EXISTS:
                    errorCode = ErrorCode.VolFDExists;
                    break;
                case NativeMethods.alcErr.ACE_VOL_FD_NOT_FOUND:
                    errorCode = ErrorCode.VolFDNotFound;
                    break;
                case NativeMethods.alcErr.ACE_VOL_FD_ILL_NAME:
                    errorCode = ErrorCode.VolFDIllName;
                    break;
                case NativeMethods.alcErr.ACE_VOL_FD_ILL_PATH:
                    errorCode = ErrorCode.VolFDIllPath;
                    break;
                case NativeMethods.alcErr.ACE_VOL_D_ILL_LEVEL:
                    errorCode = ErrorCode.VolDIllLevel;
                    break;
                case NativeMethods.alcErr.ACE_VOL_FD_NO_ACCESS:
                    errorCode = ErrorCode.VolFDNoAccess;
                    break;
                case NativeMethods.alcErr.ACE_VOL_BAD_STRUCTURE:
                    errorCode = ErrorCode.VolBadStructure;
                    break;
                case NativeMethods.alcErr.ACE_VOL_VERIFICATION_ERROR:
                    errorCode = ErrorCode.VolVerificationError;
                    break;
                // The image-file cases are ordered differently from the enum. Order does not
                // matter in a switch, so coverage is checked by comparing names against the enum.
                case NativeMethods.alcErr.ACE_I_F_EXISTS:
                    errorCode = ErrorCode.ImageFExists;
                    break;
                case NativeMethods.alcErr.ACE_I_F_ILL_FORMAT:
                    errorCode = ErrorCode.ImageFIllFormat;
                    break;
                case NativeMethods.alcErr.ACE_I_F_ILL_VERSION:
                    errorCode = ErrorCode.ImageFIllVersion;
                    break;
                case NativeMethods.alcErr.ACE_I_F_IO_ERROR:
                    errorCode = ErrorCode.ImageFIOError;
                    break;
                case NativeMethods.alcErr.ACE_I_F_NO_HANDLES:
                    errorCode = ErrorCode.ImageFNoHandles;
                    break;
                case NativeMethods.alcErr.ACE_I_F_NO_SPACE:
                    errorCode = ErrorCode.ImageFNoSpace;
                    break;
                case NativeMethods.alcErr.ACE_I_FD_ILL_NAME:
                    errorCode = ErrorCode.ImageFDIllName;
                    break;
                case NativeMethods.alcErr.ACE_I_FD_NO_ACCESS:
                    errorCode = ErrorCode.ImageFDNoAccess;
                    break;
                case NativeMethods.alcErr.ACE_I_FD_NOT_FOUND:
                    errorCode = ErrorCode.ImageFDNotFound;
                    break;
                // The loader cases start with ACE_LDR_ERROR, then follow alphabetical order rather
                // than the enum's numeric order. Note that ACE_LDR_ELEM_FULL maps to
                // LdrElementFull.
                case NativeMethods.alcErr.ACE_LDR_ERROR:
                    errorCode = ErrorCode.LdrError;
                    break;
                case NativeMethods.alcErr.ACE_LDR_COMM_FAILURE:
                    errorCode = ErrorCode.LdrCommFailure;
                    break;
                case NativeMethods.alcErr.ACE_LDR_CONFIG_ERROR:
                    errorCode = ErrorCode.LdrConfigError;
                    break;
                case NativeMethods.alcErr.ACE_LDR_COULD_NOT_DROP:
                    errorCode = ErrorCode.LdrCouldNotDrop;
                    break;
                case NativeMethods.alcErr.ACE_LDR_COULD_NOT_PICK:
                    errorCode = ErrorCode.LdrCouldNotPick;
                    break;
                case NativeMethods.alcErr.ACE_LDR_DISC_LOST:
                    errorCode = ErrorCode.LdrDiscLost;
                    break;
                case NativeMethods.alcErr.ACE_LDR_DOOR_OPEN:
                    errorCode = ErrorCode.LdrDoorOpen;
                    break;
                case NativeMethods.alcErr.ACE_LDR_DRIVE_INVALID:
                    errorCode = ErrorCode.LdrDriveInvalid;
                    break;
                case NativeMethods.alcErr.ACE_LDR_ELEM_FULL:
                    errorCode = ErrorCode.LdrElementFull;
                    break;
                case NativeMethods.alcErr.ACE_LDR_GRIPPER_EMPTY:
                    errorCode = ErrorCode.LdrGripperEmpty;
                    break;
                case NativeMethods.alcErr.ACE_LDR_GRIPPER_FULL:
                    errorCode = ErrorCode.LdrGripperFull;
                    break;
                case NativeMethods.alcErr.ACE_LDR_NO_ACCESS:
                    errorCode = ErrorCode.LdrNoAccess;
                    break;
                case NativeMethods.alcErr.ACE_LDR_NO_DISC:
                    errorCode = ErrorCode.LdrNoDisc;
                    break;
                case NativeMethods.alcErr.ACE_LDR_NOT_PRESENT:
                    errorCode = ErrorCode.LdrNotPresent;
                    break;
                case NativeMethods.alcErr.ACE_LDR_PAUSED:
                    errorCode = ErrorCode.LdrPaused;
                    break;
                case NativeMethods.alcErr.ACE_LDR_PRINT_ERROR:
                    errorCode = ErrorCode.LdrPrintError;
                    break;
                case NativeMethods.alcErr.ACE_LDR_PRINTER_JAM:
                    errorCode = ErrorCode.LdrPrinterJam;
                    break;
                case NativeMethods.alcErr.ACE_LDR_PRINTER_NO_INK:
                    errorCode = ErrorCode.LdrPrinterNoInk;
                    break;
                case NativeMethods.alcErr.ACE_LDR_PRINTER_PAUSED:
                    errorCode = ErrorCode.LdrPrinterPaused;
                    break;
                case NativeMethods.alcErr.ACE_LDR_PUT_MULTIPLE_DISCS:
                    errorCode = ErrorCode.LdrPutMultipleDiscs;
                    break;
                case NativeMethods.alcErr.ACE_LDR_ROT_FAILURE:
                    errorCode = ErrorCode.LdrRotFailure;
                    break;
                case NativeMethods.alcErr.ACE_LDR_ROT_NOT_PRESENT:
                    errorCode = ErrorCode.LdrRotNotPresent;
                    break;
                // Falls through with errorCode still set to Internal.
                default:
                    break;
            }

            return errorCode;
        }

        #endregion
    }
}
