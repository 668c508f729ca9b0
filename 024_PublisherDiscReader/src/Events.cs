/*
 * Defines the objects this library passes to its events and the exception it throws, each wrapping
 * native values and translating them to public enums and strings when read. CopyStatusEventArgs
 * either wraps a native copy-status record from the status callback, or carries an explicit status
 * and mode for the Initializing and Aborting events that DiscReader raises itself.
 * StatusEventArgs, DiscStatusEventArgs and ReaderException translate message types and error codes
 * the same way. Unlisted native status and message types fall back to Error.
 */
namespace Publisher.DiscReader
{
    using System;
    using System.Runtime.InteropServices;

    public class CopyStatusEventArgs : EventArgs
    {
        /// <summary>
        /// When the explicit-status constructor is used, only JobType is filled in this record. The
        /// paths then read as empty strings, the counts as zero and DriveLetter as the zero
        /// character.
        /// </summary>
        NativeMethods.alcCopyStat copyStatus;
        /// <summary>
        /// NotSet means the status is derived from the native record; any other value overrides the
        /// native status.
        /// </summary>
        CopyStatus copyStatusCode;

        internal CopyStatusEventArgs(NativeMethods.alcCopyStat copyStatus)
        {
            this.copyStatus = copyStatus;
            this.copyStatusCode = CopyStatus.NotSet;
        }

        internal CopyStatusEventArgs(CopyStatus copyStatus, CopyMode copyMode)
        {
            copyStatusCode = copyStatus;
            // Only the job type is set, so CopyMode still reports the mode the job was started
            // with.
            this.copyStatus.JobType = DiscReader.MapCopyModeToJobType(copyMode);
        }

        public string SourcePath
        {
            get { return GetStringFromIntPtr(copyStatus.pCurVolPathName); }
        }

        public string DestinationPath
        {
            get { return GetStringFromIntPtr(copyStatus.pCurHdPathName); }
        }

        public ErrorCode ErrorCode
        {
            // Translated from the native error field on each read. That field is left unset by the
            // explicit-status constructor.
            get { return NativeMethods.MapAceErrorToErrorCode(copyStatus.CurErr); }
        }

        public char DriveLetter
        {
            get { return copyStatus.DriveLetter; }
        }

        public CopyMode CopyMode
        {
            get { return DiscReader.MapJobTypeToCopyMode(copyStatus.JobType); }
        }

        /// <summary>
        /// An explicit status wins. Otherwise the native status is mapped, so for example
        /// alcJS_DiscGood reads as DiscGood.
        /// </summary>
        public CopyStatus CopyStatus
        {
            get
            {
                CopyStatus status = this.copyStatusCode;
                if (status == CopyStatus.NotSet)
                {
                    status = MapCopyStatus(copyStatus.Status);
                }

                return status;
            }
        }

        public int NumberOfCopiedFiles
        {
            get { return (int)copyStatus.NoOfGoodFilesCopied; }
        }

        public int NumberOfBadFiles
        {
            get { return (int)copyStatus.NoOfBadFilesCopied; }
        }

        public int NumberOfCopiedDirs
        {
            get { return (int)copyStatus.NoOfGoodDirsCopied; }
        }

        public int NumberOfBadDirs
        {
            get { return (int)copyStatus.NoOfBadDirsCopied; }
        }

        public int DiscNumber
        {
            get { return (int)copyStatus.MediaNo; }
        }

        /// <summary>
        /// IntPtr.Zero gives an empty string rather than null. Any other pointer is read as a
        /// null-terminated UTF-16 string.
        /// </summary>
        private static string GetStringFromIntPtr(IntPtr inputString)
        {
            string outputString = string.Empty;
            if (inputString != IntPtr.Zero)
            {
                outputString = Marshal.PtrToStringUni(inputString);
            }

            return outputString;
        }

        /// <summary>
        /// Translates native job states one to one. Any value not listed reads as Error, the same
        /// as alcJS_Error.
        /// </summary>
        private static CopyStatus MapCopyStatus(NativeMethods.alcCopyStatus status)
        {
            CopyStatus copyStatus = CopyStatus.Error;
            switch (status)
            {
                case NativeMethods.alcCopyStatus.alcJS_DirBad:
                    copyStatus = CopyStatus.DirBad;
                    break;
                case NativeMethods.alcCopyStatus.alcJS_DirGood:
                    copyStatus = CopyStatus.DirGood;
                    break;
                case NativeMethods.alcCopyStatus.alcJS_DirGoodCreationError:
                    copyStatus = CopyStatus.DirGoodCreationError;
                    break;
                case NativeMethods.alcCopyStatus.alcJS_DirInProgress:
                    copyStatus = CopyStatus.DirInProgress;
                    break;
                case NativeMethods.alcCopyStatus.alcJS_DiscBad:
                    copyStatus = CopyStatus.DiscBad;
                    break;
                case NativeMethods.alcCopyStatus.alcJS_DiscGood:
                    copyStatus = CopyStatus.DiscGood;
                    break;
                case NativeMethods.alcCopyStatus.alcJS_DiscInProgress:
                    copyStatus = CopyStatus.DiscInProgress;
                    break;
                case NativeMethods.alcCopyStatus.alcJS_Error:
                    copyStatus = CopyStatus.Error;
                    break;
                case NativeMethods.alcCopyStatus.alcJS_FileBad:
                    copyStatus = CopyStatus.FileBad;
                    break;
                case NativeMethods.alcCopyStatus.alcJS_FileBadCreationError:
                    copyStatus = CopyStatus.FileBadCreationError;
                    break;
                case NativeMethods.alcCopyStatus.alcJS_FileGood:
                    copyStatus = CopyStatus.FileGood;
                    break;
                case NativeMethods.alcCopyStatus.alcJS_FileGoodCreationError:
                    copyStatus = CopyStatus.FileGoodCreationError;
                    break;
                case NativeMethods.alcCopyStatus.alcJS_FileInProgress:
                    copyStatus = CopyStatus.FileInProgress;
                    break;
                case NativeMethods.alcCopyStatus.alcJS_TrackBad:
                    copyStatus = CopyStatus.TrackBad;
                    break;
                case NativeMethods.alcCopyStatus.alcJS_TrackGood:
                    copyStatus = CopyStatus.TrackGood;
                    break;
                case NativeMethods.alcCopyStatus.alcJS_TrackInProgress:
                    copyStatus = CopyStatus.TrackInProgress;
                    break;
                case NativeMethods.alcCopyStatus.alcJS_LoadBad:
                    copyStatus = CopyStatus.LoadingBad;
                    break;
                case NativeMethods.alcCopyStatus.alcJS_LoadInProgress:
                    copyStatus = CopyStatus.LoadingInProgress;
                    break;
                case NativeMethods.alcCopyStatus.alcJS_LoadNoDisc:
                    copyStatus = CopyStatus.LoadingNoDisc;
                    break;
            }

            return copyStatus;
        }
    }

    /// <summary>
    /// Carries the outcome that DiscReader worked out from the error code and the statistics, plus
    /// the raw native error, which is translated to ErrorCode on each read.
    /// </summary>
    public class CopyFinishedEventArgs : EventArgs
    {
        CopyFinishMode copyFinishMode;
        NativeMethods.alcErr errorCode;

        internal CopyFinishedEventArgs(CopyFinishMode copyFinishMode, NativeMethods.alcErr errorCode)
        {
            this.copyFinishMode = copyFinishMode;
            this.errorCode = errorCode;
        }

        public CopyFinishMode FinishMode { get { return copyFinishMode; } }

        public ErrorCode ErrorCode { get { return NativeMethods.MapAceErrorToErrorCode(errorCode); } }
    }

    /// <summary>
    /// Used for both general and per-disc messages. DiscReader passes the media number as a
    /// separate argument of DiscStatusChanged.
    /// </summary>
    public class StatusEventArgs : EventArgs
    {
        StatusType statusType;
        string message;

        internal StatusEventArgs(NativeMethods.alcMsgType msgType, string message)
        {
            // Empty text is rejected just like null, both with ArgumentNullException, so Message
            // is never null or empty.
            if (String.IsNullOrEmpty(message))
                throw new ArgumentNullException("message");

            statusType = MapMsgTypeToStatusType(msgType);
            this.message = message;
        }

        public StatusType StatusType { get { return statusType; } }

        public string Message { get { return message; } }

        /// <summary>
        /// Unlisted native message types are reported as Error.
        /// </summary>
        private static StatusType MapMsgTypeToStatusType(NativeMethods.alcMsgType msgType)
        {
            StatusType statusType = StatusType.Error;
            switch (msgType)
            {
                case NativeMethods.alcMsgType.alcTypeError:
                    statusType = StatusType.Error;
                    break;
                case NativeMethods.alcMsgType.alcTypeInfo:
                    statusType = StatusType.Info;
                    break;
                case NativeMethods.alcMsgType.alcTypePanic:
                    statusType = StatusType.Panic;
                    break;
                case NativeMethods.alcMsgType.alcTypeWarning:
                    statusType = StatusType.Warning;
                    break;
            }

            return statusType;
        }
    }

    /// <summary>
    /// Applies the same validation and type mapping as StatusEventArgs, but also keeps the media
    /// number on the object.
    /// </summary>
    public class DiscStatusEventArgs : EventArgs
    {
        uint mediaNumber;
        StatusType statusType;
        string message;

        internal DiscStatusEventArgs(uint mediaNumber, NativeMethods.alcMsgType msgType, string message)
        {
            if (String.IsNullOrEmpty(message))
                throw new ArgumentNullException("message");

            this.mediaNumber = mediaNumber;
            statusType = MapMsgTypeToStatusType(msgType);
            this.message = message;
        }

        public uint MediaNumber { get { return mediaNumber; } }

        public StatusType StatusType { get { return statusType; } }

        public string Message { get { return message; } }

        /// <summary>
        /// Repeats the StatusEventArgs mapping. A change must be made in both places, or the two
        /// event kinds report different types for the same native value.
        /// </summary>
        private static StatusType MapMsgTypeToStatusType(NativeMethods.alcMsgType msgType)
        {
            StatusType statusType = StatusType.Error;
            switch (msgType)
            {
                case NativeMethods.alcMsgType.alcTypeError:
                    statusType = StatusType.Error;
                    break;
                case NativeMethods.alcMsgType.alcTypeInfo:
                    statusType = StatusType.Info;
                    break;
                case NativeMethods.alcMsgType.alcTypePanic:
                    statusType = StatusType.Panic;
                    break;
                case NativeMethods.alcMsgType.alcTypeWarning:
                    statusType = StatusType.Warning;
                    break;
            }

            return statusType;
        }
    }

    /// <summary>
    /// Thrown when a native registration or device-list call fails. Only the native error code is
    /// kept; no message or inner exception is passed to the base class.
    /// </summary>
    public class ReaderException : Exception
    {
        NativeMethods.alcErr errorCode;

        internal ReaderException(NativeMethods.alcErr errorCode)
        {
            this.errorCode = errorCode;
        }

        public ErrorCode ErrorCode { get { return NativeMethods.MapAceErrorToErrorCode(errorCode); } }
    }
}
