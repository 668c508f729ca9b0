/*
 * Declares the shared contract for SDK readers: delegates and events for talking back to callers,
 * status and error enums, event-argument classes, an exception type, and the ISdkReader interface.
 * An implementation loads a source through LoadFile and exposes the resulting jobs through
 * JobList. Callers can then update or remove jobs, pass operator-intervention states in, and ask
 * for per-job image writing, CD-Text data and block scrambling. The reader reaches callers through
 * two events: InformationRequired, whose mutable arguments let a handler answer, and
 * LogEntryGenerated. Failures are reported as SdkException carrying an SdkErrorCode.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using static PoINT.IO.File;
using PoINT.DORRODOR.Net;
using PoINT.Tools.Logging;

namespace Publisher.SDK
{
    #region Delegates

    /// <summary>
    /// The arguments object is a reference type, so values a subscriber sets on it are seen by the
    /// code that raised the event once the handler returns.
    /// </summary>
    public delegate void SdkRequestHandler(object sender, SdkRequestEventArgs args);
    public delegate void SdkLogHandler(object sender, SdkLogEventArgs args);

    #endregion Delegates

    #region Enums

    public enum JobErrorCode
    {
        NoError,
        JobListError,
        JobListFileNotFound,
        IncompatibleProject,
        InputError
    }

    public enum LogId
    {
        Unknown,
        StringParameter
    }
    
    /// <summary>
    /// NoInterventionRequired is the first member and so the zero value that a default
    /// OperatorInterventionCode holds.
    /// </summary>
    public enum OperatorInterventionCode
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

    public enum SdkErrorCode
    {
        NoError,         //  No errors
        Cancelled,       //  i.e. Canceled by the user
        AccessDenied,    //  Writing to read only files, file is being used by another operation, other file acces problems
        DiskNoSpace,     //  Disk is full.
        SourceDataNotFound,// Source data file is not found
        IOError,
        InternalError,   //  Program errors
        LoadLogWriterFailed,  // Loging file creation failure
        InvalidDevice,   //  Device not valid for the job
        JobExists,       //  Job already in the list
        InvalidArguments //  Bad job list entry or parameter

    }

    public enum SdkRequestCode
    {
        Unknown = 0,
        ClientTempDirectory = 1
    }

    /// <summary>
    /// Unknown is 0, so an SdkRequestEventArgs whose ResponseCode no handler has set still reads
    /// Unknown rather than Succeeded or Failed.
    /// </summary>
    public enum SdkResponseCode
    {
        Unknown   = 0,
        Succeeded = 1,
        Failed    = 2
    }

    public enum TerminationMode
    {
        Silent,
        MessageBox,
        ErrorBox
    }

    #endregion Enums

    #region EventArgs

    /// <summary>
    /// Used both ways: the raiser sets RequestCode, and a handler fills Element and ResponseCode on
    /// the same instance.
    /// </summary>
    public class SdkRequestEventArgs: EventArgs
    {
        #region Private fields

        /// <summary>
        /// Untyped, so whoever reads Element must cast it to whatever the given RequestCode
        /// implies.
        /// </summary>
        private Object element;
        private SdkRequestCode requestCode;
        private SdkResponseCode responseCode;

        #endregion Private fields

        #region Public properties

        public Object Element
        {
            get { return this.element; }
            set { this.element = value; }
        }

        public SdkRequestCode RequestCode
        {
            get { return this.requestCode; }
            set { this.requestCode = value; }
        }

        public SdkResponseCode ResponseCode
        {
            get { return this.responseCode; }
            set { this.responseCode = value; }
        }

        #endregion Public properties
   
    }

    public class SdkLogEventArgs : PoINT.Tools.Logging.LogEventArgs
    {

        #region Construction
        /// <summary>
        /// Passes an empty string as the base class's text argument, so the entry is described only
        /// by LogId and the params values.
        /// </summary>
        public SdkLogEventArgs(LogType type, LogLevel level, LogId logId, params object[] args)
            : base(type, level, string.Empty, args)
        {
            this.logId = logId;
        }
        #endregion Construction


        #region Public properties

        public LogId LogId
        {
            get { return this.logId; }

        }

        public object[] Arguments
        {
            get { return base.Arguments; }
        }

        #endregion Public properties

        #region Private fields

        private LogId logId;

        #endregion
    }




    #endregion EventArgs

    #region Exceptions

    public class SdkException : Exception
    {
        #region Construction

        /// <summary>
        /// The parameterless Exception base constructor is used, so Message carries no detail and
        /// handlers should switch on ErrorCode.
        /// </summary>
        public SdkException( SdkErrorCode errorCode )
        {
            this.errorCode = errorCode;
        }

        #endregion Construction

        #region Public properties

        public SdkErrorCode ErrorCode
        {
            get { return this.errorCode; }
        }

        #endregion Public properties

        #region Private fields

        private SdkErrorCode errorCode;

        #endregion Private fields
    }

    #endregion Exceptions

    #region Interfaces

    public interface ISdkReader:IDisposable
    {
        string CustomErrorMessage { get; }
        string CustomSuccessMessage { get; }

        /// <summary>
        /// block is passed by ref, so the implementation may allocate or replace the array the
        /// caller ends up holding.
        /// </summary>
        bool GetCDTextBuffer(ref byte[] block, PoINT.DORRODOR.Net.JobId jobId);

        bool HasCompleted { get; }
        event SdkRequestHandler InformationRequired;          
        List<Job> JobList { get; }
        void LoadFile(String fileName, String serverName);
        event SdkLogHandler LogEntryGenerated;
        /// <summary>
        /// Also ref, so the scrambled result may come back in a different array than the one passed
        /// in.
        /// </summary>
        void Scramble(ref byte[] block, PoINT.DORRODOR.Net.JobId jobId);

        /// <summary>
        /// attribute, the job and the originating server name travel with the code, so one reader
        /// can track interventions per job and per server.
        /// </summary>
        void SetInterventionCode( OperatorInterventionCode interventionCode,
                                  uint attribute, 
                                  JobId jobId,  
                                  String oiFromServerName );
        
        TerminationMode TerminationMode { get;}
        bool UpdateJob(PoINT.DORRODOR.Net.Job job);
        void WriteImage(String fileName, PoINT.DORRODOR.Net.JobId jobId, ProgressEventHandler h);
        void RemoveJob(PoINT.DORRODOR.Net.Job job);
        bool JobsCompletedSuccessfully();
        /// <summary>
        /// Both out values are assigned whenever the method returns, whatever the bool result.
        /// </summary>
        bool TranslateLiMessageToLanguage(string liMessage, out string naturalMessage, out LogType logType);
    }

    #endregion Interfaces
}
