/*
 * Connects managed DORRODOR jobs to native job definitions (CJobDef) held in a native job list.
 * JobLink pairs each managed Job with its CJobDef pointer, and FindJobDef and FindJobLink search
 * m_jobLink for a JobId. Conversion helpers copy native print-job structs into managed PrintJob
 * objects and copy managed job status back into CJobDef. Log messages go from WriteLogEntry out
 * through the LogEntryGenerated event, and native PJL error codes are translated to SdkErrorCode
 * values. Both events keep their handlers in delegate fields whose add and remove accessors lock
 * the SdkManager instance.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using static PoINT.IO.File;
using PoINT.DORRODOR.Net;
using Publisher.SDK;

using ntrPt             = System.IntPtr;

using PoINT.Tools;
using PoINT.Tools.Logging;

namespace dllsdk
{
    //
    //  Links a managed job to its unmanaged job definition
    //

    internal class JobLink : IDisposable
    {
        /// <summary>
        /// The managed job this link belongs to; FindJobDef and FindJobLink compare its Id against
        /// the JobId they search for.
        /// </summary>
        PoINT.DORRODOR.Net.Job m_job;
        /// <summary>
        /// Native job definition paired with m_job, stored exactly as passed in; no code here
        /// allocates or frees it.
        /// </summary>
        unsafe CJobDef *m_pJobDef;

        /// <summary>
        /// Stores both references unchanged, with no check for a null job or a null pointer.
        /// </summary>
        public unsafe JobLink(PoINT.DORRODOR.Net.Job job, CJobDef *pJD)
        {
            m_job = job;
            m_pJobDef = pJD;
        }

        private void ReleaseManaged()
        {
        }

        #region IDisposable Members
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool e)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Read-only; the search loops use it to match JobIds, so a link whose job is null would
        /// make them throw.
        /// </summary>
        public PoINT.DORRODOR.Net.Job job
        {
            get { return m_job; }
        }

        public unsafe CJobDef* jobDef
        {
            get { return m_pJobDef; }
        }
    }

    internal partial class SdkManager : ISdkReader, IMsgCallback
    {
        // The information request event -> used to request information during publish process
        public virtual event SdkRequestHandler InformationRequired
        {
            // Synchronized accessors lock the SdkManager instance, so two threads subscribing at
            // once cannot overwrite each other's Combine result.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Delegate.Combine returns a new delegate, and only assigning it back to the field
                // registers the handler.
                m_informationRequired = (SdkRequestHandler)Delegate.Combine(m_informationRequired, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                // Removing a handler that was never added leaves the field unchanged; removing the
                // last one sets it to null, which raise_InformationRequired checks for.
                m_informationRequired = (SdkRequestHandler)Delegate.Remove(m_informationRequired, value);
            }
        }

        // Broadcasts log messages to the SDK client
        public virtual event SdkLogHandler LogEntryGenerated
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Same pattern as InformationRequired; the combined delegate is what
                // raise_LogEntryGenerated invokes.
                m_logEntryGenerated = (SdkLogHandler)Delegate.Combine(m_logEntryGenerated, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_logEntryGenerated = (SdkLogHandler)Delegate.Remove(m_logEntryGenerated, value);
            }
        }

        // Shows whether a job process has been initiated
        public virtual unsafe bool HasCompleted
        {
            get
            {
                // True when no native job list exists yet, or when the native check returns
                // exactly 1; any other return value counts as not completed.
                return m_pJobList == null || NativeMethods.IsJobListCompleted(m_pJobList) == 1;
            }
        }

        // Provides access to the list of print jobs
        public virtual List<PoINT.DORRODOR.Net.Job> JobList
        {
            // Returns the field itself rather than a copy, so callers see the same list instance
            // and any changes they make to it.
            get { return m_jobList; }
        }

        // Ensures that proper SDK errors will be used
        public SdkErrorCode MapToSdkErrorCode(PjlErr e)
        {
            SdkErrorCode n;
            switch (e)
            {
                case PjlErr.PJL_ERR_NO_ERROR:
                    n = SdkErrorCode.NoError;
                    break;
                // These three internal codes all reach the client as InternalError.
                case PjlErr.PJL_ERR_INT_INTERNAL:
                case PjlErr.PJL_ERR_FILE_TOO_LARGE:
                case PjlErr.PJL_ERR_INT_PREMATURE:
                    n = SdkErrorCode.InternalError;
                    break;
                case PjlErr.PJL_ERR_INVALID_DEVICE:
                    n = SdkErrorCode.InvalidDevice;
                    break;
                // Opening and reading a data file are reported separately: an open failure becomes
                // SourceDataNotFound and a read failure becomes IOError.
                case PjlErr.PJL_ERR_OPEN_DATAFILE:
                    n = SdkErrorCode.SourceDataNotFound;
                    break;
                case PjlErr.PJL_ERR_READ_DATAFILE:
                    n = SdkErrorCode.IOError;
                    break;
                case PjlErr.PJL_ERR_JOB_EXISTS:
                    n = SdkErrorCode.JobExists;
                    break;
                case PjlErr.PJL_ERR_INVALID_ARGS:
                    n = SdkErrorCode.InvalidArguments;
                    break;
                // Any code not listed, including new native codes, becomes InternalError.
                default:
                    n = SdkErrorCode.InternalError;
                    break;
            }
            return n;
        }

        /// <summary>
        /// The value is ignored, so calling this has no effect.
        /// </summary>
        public virtual void SetProgress(int e)
        {
            //Nothing to set here.
        }

        //
        //  Remove a job from the SDK job list
        //
        public virtual unsafe void RemoveJob(PoINT.DORRODOR.Net.Job job)
        {
            // Looks up the native definition through m_jobLink; null means no link with this job's
            // Id was found.
            CJobDef *pJ = FindJobDef(job.Id);
            if (pJ != null)
            {
                // Progress is set to 8 before the error and completion checks, whatever its
                // earlier value.
                pJ->progress = 8;
                // The counts are compared as unsigned values. For example, 2 completed media out
                // of 3 copies with jobError 0 sets jobError to 14, while an existing nonzero error
                // is kept.
                if (pJ->jobError == 0 && (uint)pJ->numberOfCompletedMedia < (uint)pJ->numberOfCopies) 
                {
                    pJ->jobError = 14;
                }
                else if (pJ->numberOfCompletedMedia == pJ->numberOfCopies) 
                {
                    // Reached when the first test fails and the counts are equal, e.g. 3 of 3
                    // copies, and this includes a job that already carries an error.
                    pJ->totalProgress = 100;
                }

                //Clean up the tickets
                NativeMethods.CleanupTickets(pJ);

                // Remove the SDK job from the job queue
                NativeMethods.RemoveJobFromList(m_pJobList);
            }
            else
            {
                // The failure is logged through LogEntryGenerated before the throw, so subscribers
                // see it even if the exception is caught further up.
                WriteLogEntry(LogType.Error, "SdkManager::RemoveJob(): Cannot find SDK Job");
                throw new Exception("Cannot identify job");
            }
        }

        //
        //  Write a log entry
        //
        public virtual void WriteLogEntry(LogType e, string n)
        {
            SdkLogEventArgs t;

            // The message travels as the single element of the argument array; level and id are
            // always Normal and StringParameter.
            object[] p = new object[1];

            p[0] = n;
            t = new SdkLogEventArgs(e, LogLevel.Normal, LogId.StringParameter, p);
            // Reaches the client only if a handler is subscribed; otherwise the message is
            // dropped.
            raise_LogEntryGenerated(this, t);
        }
        //
        // Constructor
        //
        static SdkManager()
        {

        }

        /// <summary>
        /// Frees native resources only, the same path that Dispose(false) takes.
        /// </summary>
        private void Finalise()
        {
            FreeResources();
        }
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool e)
        {
            // True releases the managed state and then the native resources; false, used from
            // finalisation, frees the native resources only.
            if (e)
                ReleaseManaged();
            else
                FreeResources();
        }

        public void Dispose()
        {
            // Suppressing finalization after Dispose(true) keeps the runtime from running cleanup
            // a second time for this object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #region Private methods

        //
        // Find a job definition by JobId
        //
        private unsafe CJobDef *FindJobDef(JobId jobId)
        {
            // Stays null when no link matches, so callers must check the result before
            // dereferencing it.
            CJobDef *pJ = null;

            // Linear scan where the first match wins, so a later link with the same job Id is
            // never returned.
            foreach (JobLink t in m_jobLink)
            {
                if (t.job.IsSame(jobId))
                {
                    pJ = t.jobDef;
                    break;
                }
            }
            return pJ;
        }

        /// <summary>
        /// Same search as FindJobDef, but returns the whole link, or null when none matches.
        /// </summary>
        private JobLink FindJobLink(JobId jobId)
        {
            JobLink retVal = null;

            foreach (JobLink e in m_jobLink)
            {
                if (e.job.IsSame(jobId))
                {
                    retVal = e;
                    break;
                }
            }
            return retVal;
        }
        
        /// <summary>
        /// Raw stays Raw, BarTender becomes Advanced and CommandLine becomes UserDefined.
        /// </summary>
        PrintType TocPrintFileType2PrintJobType(PrintFileType pfType)
        {
            // Any file type other than the three listed maps to Off.
            PrintType n = PrintType.Off;
            switch (pfType)
            {
                case PrintFileType.Raw:
                    n = PrintType.Raw;
                    break;
                case PrintFileType.BarTender:
                    n = PrintType.Advanced;
                    break;
                case PrintFileType.CommandLine:
                    n = PrintType.UserDefined;
                    break;
            }
            return n;
        }

        /// <summary>
        /// Copies the managed job's status into the native definition; failures while copying the
        /// Id, copy count or termination time are logged, not thrown.
        /// </summary>
        private unsafe void CopyStati2CJobDef(PoINT.DORRODOR.Net.Job job, CJobDef* pJ)
        {
            // A New managed progress leaves the native progress as it was.
            if (job.Progress != Progress.New)
            {
                // The native progress value comes from a native mapping call, so it need not equal
                // the managed enum's number.
                pJ->progress = (int)NativeMethods.MapToJobDefProgress(job.Progress);
            }

            // totalProgress is copied only when the native progress is 0 or above 3. For example,
            // progress 2 keeps the old total, while progress 5 takes job.TotalProgress.
            if (pJ->progress > 3 || pJ->progress == 0)
            {
                pJ->totalProgress = (int)job.TotalProgress;
            }

            // Replaces whatever jobError held before, including a value that RemoveJob set.
            pJ->jobError = (int)NativeMethods.MapExecutionError2Error(job.ExecutionError);
            pJ->numberOfCompletedMedia = job.NumberOfCompletedMedia;

            // A failure inside this block is logged and swallowed, and fields assigned before the
            // failing step keep their new values.
            try
            {
                pJ->jobNumber = job.Id.JobNumber;
                NativeMethods.SetNumberOfCopies(pJ, job.NumberOfCopies);

                // A DateTime whose ToBinary is 0 (the default value) is stored as 0 rather than
                // passed to ToFileTime, which throws for times before 1601.
                if (job.TerminationTime.ToBinary() != 0)
                    pJ->termination = job.TerminationTime.ToFileTime();
                else
                    pJ->termination = 0;
            }
            catch(ArgumentException ae)
            {
                // Also catches ArgumentOutOfRangeException, for example from ToFileTime with a
                // nonzero time before 1601. Only the message is logged, and termination is left
                // unchanged.
                WriteLogEntry( LogType.Error, ae.Message) ;
            }
            catch(Exception e)
            {
                // Any other failure is logged the same way and does not propagate.
                WriteLogEntry(LogType.Error, e.Message);
            }
        }

        /// <summary>
        /// DEF_MGT_ENABLED gives On, DEF_MGT_DISABLED gives Off, and every other value gives
        /// Undefined.
        /// </summary>
        DefectManagement MapDefectManagement(eDefMgt dmgt)
        {
            DefectManagement n;
            if (dmgt != eDefMgt.DEF_MGT_ENABLED)
            {
                DefectManagement e;
                if (dmgt == eDefMgt.DEF_MGT_DISABLED) 
                    e = DefectManagement.Off; 
                else
                    e = DefectManagement.Undefined;
                n = e;
            }
            else
                n = DefectManagement.On;
            return n;        
        }

        /// <summary>
        /// Only SDK_VERSION_1_1 gives SdkVersion2; every other value, including unknown ones, gives
        /// SdkVersion1.
        /// </summary>
        SdkVersion MapSdkVersion(eSdkVersion ver)
        {
            SdkVersion n;
            if (ver == eSdkVersion.SDK_VERSION_1_1)
                n = SdkVersion.SdkVersion2;
            else
                n = SdkVersion.SdkVersion1;
            return n;
        }

        /// <summary>
        /// Fills a managed PrintJob from a native PrJob_t, and kind decides which member is read: 1
        /// reads raw into RawData, 2 reads barTender into LabelData, 3 reads raw into
        /// UserDefinedData, and 4 reads free as the command line.
        /// </summary>
        unsafe void PrJob_t2PrintJob(PrJob_t *p, PoINT.DORRODOR.Net.PrintJob pr)
        {
            if (p->kind == 3)
                PrRaw_t2RawData(&p->raw, pr.UserDefinedData);

            // The command line is read from free up to its first zero byte.
            if (p->kind == 4)
                pr.CommandLine = new string((sbyte*)&p->free);

            pr.FieldNumber = p->fieldNumber;
            // Any nonzero flag becomes true, and 0 becomes false.
            pr.IncrementRecordNumbers = p->whereFlags != 0;
            pr.EnableRotation = p->serialChaining != 0;

            if (p->kind == 2)
                PrBarTender_t2LabelData(&(p->barTender), pr.LabelData);

            // The managed serial number is one higher than the native one; for example, native 0
            // becomes 1.
            pr.SerialNumber = p->serialNumber + 1L;
            pr.EnablePrintBefore = p->storeLayouts != 0;

            if (p->kind == 1)
                PrRaw_t2RawData(&(p->raw), pr.RawData);

            pr.RotationAngle = p->rotationAngle;
            pr.RecordNumber = p->recordNumber;

            PrintType type;
            // Keep this table in step with PrintType2PrJobKind; unknown kinds become Off.
            switch (p->kind)
            {
                case 1:
                    type = PrintType.Raw;
                    break;
                case 2:
                    type = PrintType.Advanced;
                    break;
                case 3:
                    type = PrintType.UserDefined;
                    break;
                case 4:
                    type = PrintType.CommandLine;
                    break;
                default:
                    type = PrintType.Off;
                    break;
            }
            pr.Type = type;
            // FieldValue is taken from name, read up to its first zero byte.
            pr.FieldValue = new string((sbyte*)&p->name);
        }

        /// <summary>
        /// Uses the same kind-to-type table as PrJob_t2PrintJob, applied to a PrJobKind enum value.
        /// </summary>
        PrintType PrintType2PrJobKind(PrJobKind kind)
        {
            PrintType retVal;
            // Enum values 1 to 4 map to cases 0 to 3; 0 or anything above 4 becomes Off.
            switch ((int)kind - 1)
            {
                case 0:
                    retVal = PrintType.Raw;
                    break;
                case 1:
                    retVal = PrintType.Advanced;
                    break;
                case 2:
                    retVal = PrintType.UserDefined;
                    break;
                case 3:
                    retVal = PrintType.CommandLine;
                    break;
                default:
                    retVal = PrintType.Off;
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Fills AdvancedData from a native PrBarTender_t, then takes either the ODBC strings or
        /// the btd file details, depending on dataLink.
        /// </summary>
        unsafe void PrBarTender_t2LabelData(PrBarTender_t* p, PrintJob.AdvancedData pr)
        {
            // The file name is read starting 4 bytes into the struct, up to its first zero byte.
            pr.File = new string((sbyte*)p + 4);
            pr.Offset = p->offset;
            pr.Length = p->length;
            pr.Computer = new string((sbyte*)&p->computer);
            pr.User = new string((sbyte*)&p->user);
            byte by;
            // Any nonzero dataLink counts as ODBC; the resulting 0 or 1 byte is then tested to set
            // IsOdbc.
            if (p->dataLink == 0)
                by = 0;
            else
                by = 1;

            byte e;
            e = by;
            pr.IsOdbc = (e & 255) != 0;
            if (pr.IsOdbc)
            {
                // The three ODBC strings are read at fixed byte offsets 8, 268 and 528 into odbc,
                // each up to its first zero byte.
                pr.Odbc.CmdQuery = new string((sbyte*)&p->odbc + 8);
                pr.Odbc.UserId = new string((sbyte*)&p->odbc + 268);
                pr.Odbc.UserPassword = new string((sbyte*)&p->odbc + 528);
            }
            else
            {
                // Without ODBC, the data-file details come from btd, and the Odbc fields are left
                // as they were.
                PrBtd_t2RawData(&p->btd, pr.Data);
            }
        }

        /// <summary>
        /// Copies file name, offset, length, computer and user, with the file name starting at the
        /// struct's first byte; used for both RawData and UserDefinedData.
        /// </summary>
        unsafe void PrRaw_t2RawData(PrRaw_t* p, PoINT.DORRODOR.Net.PrintJob.PrintFileInfo pr)
        {
            pr.File = new string((sbyte*)p);
            pr.Offset = p->offset;
            pr.Length = p->length;
            pr.Computer = new string((sbyte*)&p->computer);
            pr.User = new string((sbyte*)&p->user);
        }

        /// <summary>
        /// Same copy as PrRaw_t2RawData, applied to a PrBtd_t.
        /// </summary>
        unsafe void PrBtd_t2RawData(PrBtd_t* p, PrintJob.PrintFileInfo pr)
        {
            pr.File = new string((sbyte*)p);
            pr.Offset = p->offset;
            pr.Length = p->length;
            pr.Computer = new string((sbyte*)&p->computer);
            pr.User = new string((sbyte*)&p->user);
        }

        /// <summary>
        /// Copies a managed string into a native buffer of size bytes; a null argument, or a string
        /// of size characters or more, throws before any memory is touched.
        /// </summary>
        unsafe void ManagedToUnmanagedString(string managedString, sbyte *unmanagedString, int size)
        {
            if (managedString == null)
                throw new ArgumentNullException("managedString");
            if (unmanagedString == null)
                throw new ArgumentNullException("unmanagedString");
            // Length counts characters, so size 10 allows at most 9, which leaves room for the
            // terminating zero.
            if (managedString.Length >= size)
                throw new ArgumentOutOfRangeException("managedString");
            IntPtr ptr;
            IntPtr ptr1 = IntPtr.Zero;

            // Makes a zero-terminated ANSI copy in unmanaged memory, which has to be released with
            // FreeHGlobal.
            ptr = Marshal.StringToHGlobalAnsi(managedString);
            ptr1 = ptr;
            if (ptr != IntPtr.Zero)
            {
                sbyte* pchar = (sbyte *)ptr1.ToPointer();
                // strcpy_s is bounded by size, and the temporary ANSI copy is freed right after
                // it.
                NativeMethods.strcpy_s(unmanagedString, (uint)size, pchar);
                Marshal.FreeHGlobal(ptr1);
            }
        }
        #endregion

        #region Event raising
        /// <summary>
        /// The field is copied to a local before the null check, so a handler removed on another
        /// thread between the check and the call cannot cause a null invocation.
        /// </summary>
        protected virtual void raise_InformationRequired(object value0, SdkRequestEventArgs value1)
        {
            SdkRequestHandler e = m_informationRequired;
            if (e != null)
            {
                e(value0, value1);
            }
        }

        /// <summary>
        /// Same local-copy pattern as raise_InformationRequired, so a concurrent unsubscribe cannot
        /// cause a null invocation.
        /// </summary>
        protected virtual void raise_LogEntryGenerated(object value0, SdkLogEventArgs value1)
        {
            SdkLogHandler e = m_logEntryGenerated;
            if (e != null)
            {
                e(value0, value1);
            }
        }
        #endregion

        #region Fields

        // Delegate to the client for information requests
        private SdkRequestHandler  m_informationRequired;

        // Delegate to the client for log messages from the SDK
        private SdkLogHandler m_logEntryGenerated;

        //
        //  common data stored within the sdk manager - this makes Progress event handling easier.
        //  
        //  ProgressEventArgs in the publish call does not contain the job 
        //  Neither does the Progress event handler have any common data attribute in the event args
        //  ProgressEventHandler also does not provide any object.
        //  So, we'll store it in the sdk manager.
        //
        public static Dictionary<Thread, ProgressEventHandler> thread2HandlerMap;

        // The SDKs job description structure list which deploys to a DORRODOR Client.
        unsafe CJobList *m_pJobList;
        
        // A list for the print jobs
        List<PoINT.DORRODOR.Net.Job> m_jobList;

        /// <summary>
        /// Pairs of managed job and native definition that FindJobDef and FindJobLink search in
        /// order.
        /// </summary>
        List<JobLink> m_jobLink;

        // The SM pointer
        ntrPt m_pSM;

        // Server resources
        unsafe CServerResources *m_pSvrRes;

        // Cluster resources
        unsafe CServerResources* m_pClusRes;
        #endregion
    }
}
