/*
 * Holds one print-and-burn job as a service-side job definition, together with the server it
 * belongs to, and translates it to and from the client's Job type. The constructors and UpdateJob
 * store their own copy of the incoming data. SetJobData instead writes a client Job into the
 * stored definition in place. The implicit conversions either build a new client Job or hand out
 * the stored definition. Two nested static converter classes do the field-by-field mapping in each
 * direction, and static checks decide whether the print or DAT file is embedded in the image file.
 * A nesting lock counter, guarded by a monitor on the instance, lets callers mark the job as in
 * use.
 */
using System;

namespace PoINT.CommSvc
{
    using System.Threading;

    /// <summary>
    /// Class is responsible to store all fields of Job instance. Client application can get this job object. 
    /// </summary>
    internal class CoreJob
    {
        #region Fields
        /// <summary>
        /// The destination server of this job. Each constructor sets it once and nothing here
        /// replaces it. It is read only when a client Job is built, where it becomes part of the
        /// JobId together with the job number.
        /// </summary>
        private PoINT.Net.ServerInfo _serverInfo;
        /// <summary>
        /// The service-side definition this object owns and the source of every conversion.
        /// CopyJobDefinition replaces the whole object, while SetJobData changes the existing
        /// object in place. A maintainer must keep that difference in mind when holding references
        /// to it.
        /// </summary>
        private Net.JobDefinition _jobDefinition;
        /// <summary>
        /// Number of Lock calls not yet matched by Unlock. It is read and written only inside
        /// lock(this), so the count stays consistent across threads that use these three members.
        /// </summary>
        private int _lockCount;
        #endregion

        #region Public Methods

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CoreJob"/> class.
        /// </summary>
        /// <param name="jobDefinition">JobDefinition instance to fetch fields</param>
        /// <param name="serverInfo">Destination server info</param>
        public CoreJob(Net.JobDefinition jobDefinition, PoINT.Net.ServerInfo serverInfo)
        {
            // Both arguments are checked before anything is stored, so a failing call throws
            // before any field is set.
            if (jobDefinition == null)
            {
                throw new ArgumentNullException("jobDefinition");
            }

            if (serverInfo == null)
            {
                throw new ArgumentNullException("serverInfo");
            }

            // The definition is not kept as passed in. CopyJobDefinition stores a new
            // JobDefinition filled from it, so later edits to the caller's object and to this one
            // stay separate.
            this.CopyJobDefinition(jobDefinition);
            this._serverInfo = serverInfo;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CoreJob"/> class.
        /// </summary>
        /// <param name="job">Job instance to fetch fields</param>
        /// <param name="serverInfo">Destination server info</param>
        public CoreJob(PoINT.Net.Job job, PoINT.Net.ServerInfo serverInfo)
        {
            if (job == null)
            {
                throw new ArgumentNullException("job");
            }

            if (serverInfo == null)
            {
                throw new ArgumentNullException("serverInfo");
            }

            // Without an Id the definition is built by the parameterless constructor. With an Id
            // the job number is carried over. The Copy call below never writes JobNumber, so on
            // this path the number comes only from this choice.
            if (job.Id == null)
            {
                this._jobDefinition = new Net.JobDefinition();
            }
            else
            {
                this._jobDefinition = new Net.JobDefinition(job.Id.JobNumber);
            }
            
            this._serverInfo = serverInfo;

            // Fills the rest of the definition from the job. Fields the converter does not write,
            // such as State or the disc error counters, keep the values the new JobDefinition
            // started with. This copy also sets Explicit to true.
            JobToJobDefinitionConverion.Copy(job, this._jobDefinition);
        }
        #endregion

        #region Properties

        /// <summary>
        /// The job number of the stored definition. The same number is placed in the JobId whenever
        /// this object is converted to a client Job, so the two identities match.
        /// </summary>
        public int Id
        {
            get
            {
                return this._jobDefinition.JobNumber;
            }
        }

        /// <summary>
        /// Gets the job object
        /// </summary>
        /// <param name="coreJob">CoreJob instance from which job instance is to be returned</param>
        /// <returns>Returns job instance</returns>
        public static implicit operator PoINT.Net.Job(CoreJob coreJob)
        {
            // Every conversion builds a new Job, with an id made of the stored server info and the
            // job number, and then copies the mapped fields into it. Changes made to the returned
            // Job reach this object only if it is later passed to SetJobData.
            PoINT.Net.Job job = new PoINT.Net.Job(new PoINT.Net.Job.JobId(coreJob._serverInfo, coreJob._jobDefinition.JobNumber));
            JobDefinitionToJobConversion.Copy(coreJob._jobDefinition, job);

            return job;
        }

        /// <summary>
        /// Gets the instance of <see cref="CoreJob"/>'s job definition instance
        /// </summary>
        /// <param name="job">CoreJob instance from which to get the jobDefinition</param>
        /// <returns>Returns JobDefinition instance</returns>
        public static implicit operator Net.JobDefinition(CoreJob job)
        {
            // Returns the stored field itself rather than a new object, so a caller that changes
            // it changes this CoreJob. After UpdateJob swaps the field, a reference obtained
            // earlier no longer follows this job.
            return job._jobDefinition;
        }

        /// <summary>
        /// Gets a value indicating whether the printfile is embedded.
        /// </summary>
        /// <value>true, if print file is embedded otherwise; false.</value>
        public bool IsPrintFileEmbedded
        {
            get
            {
                // Delegates to the static check on the stored definition, so this property and the
                // static overload cannot disagree.
                return IsPrintEmbedded(this._jobDefinition);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the DAT file is embedded.
        /// </summary>
        /// <value>true, if DAT is embedded otherwise; false.</value>
        public bool IsDATFileEmbedded
        {
            get
            {
                // Uses the same static DAT check that callers can run on a bare definition, so
                // both give the same answer for the same data.
                return IsDATEmbedded(this._jobDefinition);
            }
        }     

        /// <summary>
        /// Checks whether the DAT file is embedded in the provided job definition. 
        /// </summary>
        /// <param name="jobDefinition">The job definition whose print information needs to be checked.</param>
        /// <returns>true, if DAT file is present otherwise; false.</returns>
        public static bool IsDATEmbedded(Net.JobDefinition jobDefinition)
        {
            // The DAT file counts as embedded only when every one of these holds: the print type
            // is Advanced, an image path is set, the label data comes from a file and not from
            // ODBC, that data file is named, its path equals the image path ignoring case, and its
            // recorded length is not zero. A null definition, or any failing condition, leaves
            // false.
            bool datFilePresent = false;
            
            // The null test comes first, and && stops evaluation at the first false operand, so a
            // null definition never reaches PrintInfo.
            if (jobDefinition != null && jobDefinition.PrintInfo.Type == Net.PrintJobType.Advanced && 
                !string.IsNullOrEmpty(jobDefinition.TocFilePath) &&
                !jobDefinition.PrintInfo.AdvancedData.IsODBC
                && !string.IsNullOrEmpty(jobDefinition.PrintInfo.AdvancedData.FileData.File))
            {
                // Example: TocFilePath "Job.img" and FileData.File "JOB.IMG" compare equal,
                // because string.Compare with true ignores case under the current culture. With
                // Length 4096 the result is true; with Length 0 it is false.
                datFilePresent = (string.Compare(jobDefinition.TocFilePath, 
                    jobDefinition.PrintInfo.AdvancedData.FileData.File, true) == 0 && 
                    jobDefinition.PrintInfo.AdvancedData.FileData.Length != 0);
            }

            return datFilePresent;
        }

        /// <summary>
        /// Checks whether the DAT file is embedded in the provided job. 
        /// </summary>
        /// <param name="job">The job whose print information needs to be checked.</param>
        /// <returns>true, if DAT file is present otherwise; false.</returns>
        public static bool IsDATEmbedded(PoINT.Net.Job job)
        {
            // This is the same rule applied to the client Job's layout. BarTender takes the place
            // of Advanced, ImageFile that of TocFilePath, and LabelData.Data that of FileData.
            // This matches the pairs the converters copy between, so a job and its converted
            // definition give the same answer.
            bool datFilePresent = false;

            if (job != null && job.PrintJob.Type == PoINT.Net.Enums.PrintType.BarTender &&
                !string.IsNullOrEmpty(job.ImageFile) && 
                !job.PrintJob.LabelData.IsOdbc
                && !string.IsNullOrEmpty(job.PrintJob.LabelData.Data.File))
            {
                // As in the definition overload, a data file of length zero is not treated as
                // embedded even when its path matches the image path.
                datFilePresent = (string.Compare(
                    job.ImageFile, job.PrintJob.LabelData.Data.File, true) == 0
                        && job.PrintJob.LabelData.Data.Length != 0);
            }

            return datFilePresent;
        }

        /// <summary>
        /// Checks whether the print file is embedded in the provided job definition. 
        /// </summary>
        /// <param name="jobDefinition">The job definition whose print information needs to be checked.</param>
        /// <returns>true, if print file is present otherwise; false.</returns>
        public static bool IsPrintEmbedded(Net.JobDefinition jobDefinition)
        {
            // The print file is embedded when the data block of the active print type names a
            // file, records a length above zero, and that file path equals TocFilePath ignoring
            // case. Without an image path every type returns false. Which block is read depends on
            // the type.
            bool printFilePresent = false;

            if (jobDefinition != null && !string.IsNullOrEmpty(jobDefinition.TocFilePath))
            {
                // Only advanced, raw and user-defined print types can embed a file. Off and
                // CommandLineExecute always give false.
                if (jobDefinition.PrintInfo.Type == Net.PrintJobType.Advanced)
                {
                    // Example: AdvancedData.File "Label.btw" with Length 2048 and TocFilePath
                    // "label.btw" gives true. Here the label file itself is compared, not the DAT
                    // FileData that IsDATEmbedded uses.
                    printFilePresent = (!string.IsNullOrEmpty(jobDefinition.PrintInfo.AdvancedData.File)
                        && jobDefinition.PrintInfo.AdvancedData.Length > 0) && (string.Compare(
                        jobDefinition.TocFilePath, jobDefinition.PrintInfo.AdvancedData.File, true) == 0);
                }
                else if (jobDefinition.PrintInfo.Type == Net.PrintJobType.RAW)
                {
                    // The RAW type is tested the same way against its own RawData block. Settings
                    // left in the Advanced or CommandLine blocks play no part.
                    printFilePresent = (!string.IsNullOrEmpty(jobDefinition.PrintInfo.RawData.File)
                        && jobDefinition.PrintInfo.RawData.Length > 0) && (string.Compare(
                        jobDefinition.TocFilePath, jobDefinition.PrintInfo.RawData.File, true) == 0);
                }
                else if (jobDefinition.PrintInfo.Type == Net.PrintJobType.UserDefined)
                {
                    // For the user-defined type the file lives in CommandLineData. That is the
                    // same structure that holds the command string for the CommandLineExecute type.
                    printFilePresent = (!string.IsNullOrEmpty(jobDefinition.PrintInfo.CommandLineData.File)
                        && jobDefinition.PrintInfo.CommandLineData.Length > 0) && (string.Compare(
                        jobDefinition.TocFilePath, jobDefinition.PrintInfo.CommandLineData.File, true) == 0);
                }
            }

            return printFilePresent;
        }

        /// <summary>
        /// Checks whether the print file is embedded in the provided job. 
        /// </summary>
        /// <param name="job">The job definition whose print information needs to be checked.</param>
        /// <returns>true, if print file is present otherwise; false.</returns>
        public static bool IsPrintEmbedded(PoINT.Net.Job job)
        {
            // Mirrors the definition overload on the client Job. BarTender reads LabelData, Raw
            // reads RawData and UserDefined reads UserDefinedData. CommandLine, Off and any other
            // type leave false.
            bool printFilePresent = false;

            if (job != null && !string.IsNullOrEmpty(job.ImageFile))
            {
                if (job.PrintJob.Type == PoINT.Net.Enums.PrintType.BarTender)
                {
                    // LabelData here is the label file, not LabelData.Data, which holds the DAT
                    // file checked by IsDATEmbedded.
                    printFilePresent = (!string.IsNullOrEmpty(job.PrintJob.LabelData.File) && job.PrintJob.LabelData.Length > 0) 
                        && (string.Compare(job.ImageFile, job.PrintJob.LabelData.File, true) == 0);
                }
                else if (job.PrintJob.Type == PoINT.Net.Enums.PrintType.Raw)
                {
                    printFilePresent = (!string.IsNullOrEmpty(job.PrintJob.RawData.File) && job.PrintJob.RawData.Length > 0) 
                        && (string.Compare(job.ImageFile, job.PrintJob.RawData.File, true) == 0);
                }
                else if (job.PrintJob.Type == PoINT.Net.Enums.PrintType.UserDefined)
                {
                    // UserDefinedData is what the converters copy to and from CommandLineData in
                    // the definition, so this branch matches the UserDefined branch of the other
                    // overload.
                    printFilePresent = (!string.IsNullOrEmpty(job.PrintJob.UserDefinedData.File) && job.PrintJob.UserDefinedData.Length > 0) 
                        && (string.Compare(job.ImageFile, job.PrintJob.UserDefinedData.File, true) == 0);
                }
            }

            return printFilePresent;
        }
        #endregion

        /// <summary>
        /// Writes the job's mapped fields into the existing definition object in place. JobNumber,
        /// State, Action, ExecutionError and the job counters are not written by the converter, so
        /// they keep their current values. A null job is ignored.
        /// </summary>
        public void SetJobData(PoINT.Net.Job job)
        {
            if (job != null)
            {
                JobToJobDefinitionConverion.Copy(job, this._jobDefinition);
            }
        }

        /// <summary>
        /// Unlike SetJobData, this replaces the stored definition with a new object copied from the
        /// argument, so fields the client converter never touches follow the argument too. A null
        /// argument is ignored and the old definition stays.
        /// </summary>
        internal void UpdateJob(Net.JobDefinition jobDefinition)
        {
            if (jobDefinition != null)
            {
                this.CopyJobDefinition(jobDefinition);
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Shared by the first constructor and UpdateJob, so both store a separate object instead
        /// of the caller's instance.
        /// </summary>
        private void CopyJobDefinition(Net.JobDefinition jobDefinition)
        {
            if (jobDefinition != null)
            {
                // The new object is created before Copy, so the caller's instance is never stored
                // or altered here. Swapping the field also detaches any definition reference
                // handed out earlier through the implicit conversion.
                this._jobDefinition = new Net.JobDefinition();
                this._jobDefinition.Copy(jobDefinition);
            }
        }
        #endregion

        #region Lock Management        
        /// <summary>
        /// True while at least one Lock call is unmatched. The count is read under the same monitor
        /// that Lock and Unlock take, so the answer reflects the latest completed call.
        /// </summary>
        public bool IsLocked
        {
            get
            {
                bool isLocked = false;
                lock (this)
                {
                    isLocked = (this._lockCount > 0);
                }

                return isLocked;
            }
        }

        /// <summary>
        /// Locks nest: each call adds one, and the job stays locked until as many Unlock calls
        /// follow. Example: Lock, Lock, Unlock leaves the count at 1 and IsLocked true; a second
        /// Unlock brings it to 0.
        /// </summary>
        public void Lock()
        {
            lock (this)
            {
                this._lockCount++;
            }
        }

        public void Unlock()
        {
            lock (this)
            {
                // The guard keeps the count from going below zero. An Unlock without a matching
                // Lock does nothing, and a single later Lock locks the job again.
                if (this._lockCount > 0)
                {
                    this._lockCount--;
                }
            }
        }        
        #endregion

        #region Conversion classes
        /// <summary>
        /// Maps a service-side definition onto the client Job. The private constructor leaves only
        /// the static members for use. Several of its mapping methods pair with a method of the
        /// same name in the reverse class.
        /// </summary>
        internal class JobDefinitionToJobConversion
        {
            #region Construction
            private JobDefinitionToJobConversion()
            {
            }
            #endregion

            #region Methods

            /// <summary>
            /// Writes the definition's mapped fields one by one into the given job. The nested
            /// PrintJob and MediaType objects of the job are filled in place, not replaced. Only
            /// the print data block of the active type is touched.
            /// </summary>
            public static void Copy(Net.JobDefinition jobDefinition, PoINT.Net.Job job)
            {
                job.Computer = jobDefinition.Computer;
                // The definition keeps times as unsigned file times. GetDateTime turns 0 into
                // DateTime.MinValue, and the reverse GetFileTime turns MinValue back into 0.
                job.CreationTime = GetDateTime(jobDefinition.StartTime);
                job.DefectManagement = MapDefectManagement(jobDefinition.DefectManagement);
                job.ExecutionError = MapExecutionError(jobDefinition.ExecutionError);
                job.ProcessID = jobDefinition.PID;

                // Disabled options OR in NotSet, and OR never clears a bit, so this method can add
                // flags to job.Flags but never removes any. A job reused across copies keeps the
                // flags it already had.
                job.Flags |= jobDefinition.IsBurnProofEnabled ?
                    PoINT.Net.Flags.JobFlags.BurnProof : PoINT.Net.Flags.JobFlags.NotSet;

                job.Flags |= jobDefinition.IsSimulationEnabled ?
                    PoINT.Net.Flags.JobFlags.Simulation : PoINT.Net.Flags.JobFlags.NotSet;

                job.Flags |= jobDefinition.IsSorterEnabled ?
                    PoINT.Net.Flags.JobFlags.UseSorter : PoINT.Net.Flags.JobFlags.NotSet;

                // VerificationType is a bit set, so several verification flags can be set
                // together. Comparison maps to Verification, FastMediaCheck to FastMediaCheck
                // and FullMediaCheck to FullMediaCheck. The reverse mapping is in MapVerificationType.
                if ((jobDefinition.VerificationType & Net.VerificationType.Comparison) != 0)
                {
                    job.Flags |= PoINT.Net.Flags.JobFlags.Verification;
                }

                if ((jobDefinition.VerificationType & Net.VerificationType.FastMediaCheck) != 0)
                {
                    job.Flags |= PoINT.Net.Flags.JobFlags.FastMediaCheck;
                }

                if ((jobDefinition.VerificationType & Net.VerificationType.FullMediaCheck) != 0)
                {
                    job.Flags |= PoINT.Net.Flags.JobFlags.FullMediaCheck;
                }
                                
                // The client state is derived from the state and the pending action together. The
                // reverse copy never writes State or Action, so a state set on a client Job does
                // not reach the definition.
                job.State = MapState(jobDefinition.State, jobDefinition.Action);
                // The image path is TocFilePath on the service side and ImageFile on the client;
                // the reverse copy writes it back to the same field. Both embedded-file checks
                // compare against this path.
                job.ImageFile = jobDefinition.TocFilePath;
                // Only the Temporary flags go to the client. The reverse copy fills both the Local
                // and the Temporary flags from them.
                job.IsImageFileTemporary = jobDefinition.IsTocFileTemporary;
                job.IsPrintFileTemporary = jobDefinition.IsPrintFileTemporary;
                job.IsDatFileTemporary = jobDefinition.IsDatFileTemporary;
                job.LabelType = jobDefinition.LabelType;
                job.MediaType.Type = MapMediaType(jobDefinition.MediaType);
                // Capacity becomes unsigned on the client; the reverse copy casts it back to int.
                job.MediaType.Capacity = (uint)jobDefinition.MediaCapacity;
                job.NumBad = jobDefinition.NumDiscErrors;
                job.NumBusy = jobDefinition.NumJobsBusy;
                job.NumCopies = jobDefinition.NumDiscs;
                job.NumDone = jobDefinition.NumJobsDone;
                // The service stores a maximum disc count, the client a spare count. Example:
                // MaxDiscs 12 and NumDiscs 10 give 2 spares, and the reverse copy gives back 2 +
                // 10 = 12. With MaxDiscs 8 and NumDiscs 10, Math.Max yields 0 spares, and a
                // reverse copy then writes MaxDiscs 10.
                job.NumSpareDiscs = Math.Max(jobDefinition.MaxDiscs - jobDefinition.NumDiscs, 0);

                // These common print settings are copied for every print type, including Off. Only
                // the data blocks in the switch below depend on the type.
                job.PrintJob.Delimiter = MapDelimiter(jobDefinition.PrintInfo.Delimiter);
                job.PrintJob.FieldNumber = jobDefinition.PrintInfo.FieldNumber;
                job.PrintJob.IncrementSerialNumber = jobDefinition.PrintInfo.IncrementSerialNumber;
                job.PrintJob.IsRotator = jobDefinition.PrintInfo.IsRotator;
                // There are two serial counters: LEStartSerialNumber pairs with
                // AdvancedSerialNumber, and StartSerialNumber with SerialNumber. The reverse copy
                // keeps the same pairs.
                job.PrintJob.LEStartSerialNumber = jobDefinition.PrintInfo.AdvancedSerialNumber;
                job.PrintJob.PrintBefore = jobDefinition.PrintInfo.PrintBefore;
                job.PrintJob.RotationAngle = jobDefinition.PrintInfo.RotationAngle;
                job.PrintJob.StartSerialNumber = jobDefinition.PrintInfo.SerialNumber;
                job.PrintJob.Type = MapPrintType(jobDefinition.PrintInfo.Type);
                job.PrintJob.Value = jobDefinition.PrintInfo.Value;

                // Only the sub-structure for the active print type is copied, so the other data
                // blocks on the job keep their previous values. The switch is on the mapped client
                // type, and Off copies nothing.
                switch (job.PrintJob.Type)
                {
                    case PoINT.Net.Enums.PrintType.BarTender:
                        job.PrintJob.LabelData.Computer = jobDefinition.PrintInfo.AdvancedData.Computer;
                        job.PrintJob.LabelData.File = jobDefinition.PrintInfo.AdvancedData.File;
                        job.PrintJob.LabelData.Length = jobDefinition.PrintInfo.AdvancedData.Length;
                        job.PrintJob.LabelData.Offset = jobDefinition.PrintInfo.AdvancedData.Offset;
                        job.PrintJob.LabelData.User = jobDefinition.PrintInfo.AdvancedData.User;
                        job.PrintJob.LabelData.IsOdbc = jobDefinition.PrintInfo.AdvancedData.IsODBC;
                        // Exactly one of the ODBC block and the file data block is written, chosen
                        // by IsOdbc. The other keeps what the job already held. The definition's
                        // WhereClause is carried in CmdQuery.
                        if (job.PrintJob.LabelData.IsOdbc)
                        {                            
                            job.PrintJob.LabelData.Odbc.CmdQuery = jobDefinition.PrintInfo.AdvancedData.ODBCData.WhereClause;
                            job.PrintJob.LabelData.Odbc.UserId = jobDefinition.PrintInfo.AdvancedData.ODBCData.UserId;
                            job.PrintJob.LabelData.Odbc.UserPassword = jobDefinition.PrintInfo.AdvancedData.ODBCData.UserPwd;
                        }
                        else
                        {
                            // This file data block holds the DAT file that IsDATEmbedded compares
                            // with the image path.
                            job.PrintJob.LabelData.Data.Computer = jobDefinition.PrintInfo.AdvancedData.FileData.Computer;
                            job.PrintJob.LabelData.Data.File = jobDefinition.PrintInfo.AdvancedData.FileData.File;
                            job.PrintJob.LabelData.Data.Length = jobDefinition.PrintInfo.AdvancedData.FileData.Length;
                            job.PrintJob.LabelData.Data.Offset = jobDefinition.PrintInfo.AdvancedData.FileData.Offset;
                            job.PrintJob.LabelData.Data.User = jobDefinition.PrintInfo.AdvancedData.FileData.User;
                        }

                        break;

                    case PoINT.Net.Enums.PrintType.UserDefined:
                        // The client's UserDefinedData is filled from the definition's
                        // CommandLineData. That is the same block a CommandLine job uses for its
                        // command text, so the definition holds only one of the two at a time.
                        job.PrintJob.UserDefinedData.Computer = jobDefinition.PrintInfo.CommandLineData.Computer;
                        job.PrintJob.UserDefinedData.File = jobDefinition.PrintInfo.CommandLineData.File;
                        job.PrintJob.UserDefinedData.Length = jobDefinition.PrintInfo.CommandLineData.Length;
                        job.PrintJob.UserDefinedData.Offset = jobDefinition.PrintInfo.CommandLineData.Offset;
                        job.PrintJob.UserDefinedData.User = jobDefinition.PrintInfo.CommandLineData.User;
                        break;

                    case PoINT.Net.Enums.PrintType.Raw:
                        job.PrintJob.RawData.Computer = jobDefinition.PrintInfo.RawData.Computer;
                        job.PrintJob.RawData.File = jobDefinition.PrintInfo.RawData.File;
                        job.PrintJob.RawData.Length = jobDefinition.PrintInfo.RawData.Length;
                        job.PrintJob.RawData.Offset = jobDefinition.PrintInfo.RawData.Offset;
                        job.PrintJob.RawData.User = jobDefinition.PrintInfo.RawData.User;
                        break;

                    case PoINT.Net.Enums.PrintType.CommandLine:
                        // A CommandLine job keeps its command text in CommandLineData.File.
                        // The reverse copy writes it back to the same field.
                        job.PrintJob.CommandLine = jobDefinition.PrintInfo.CommandLineData.File;
                        break;
                }

                // The project file of the client Job is kept in DataUser on the service side, and
                // the reverse copy writes it back there.
                job.ProjectFile = jobDefinition.DataUser;
                job.SpareType = MapSpareType(jobDefinition.SpareType);
                // Speed is widened to int here; the reverse copy casts it back to byte.
                job.Speed = (int)jobDefinition.Speed;
                // A termination time of 0 means none and becomes DateTime.MinValue.
                job.TerminationTime = GetDateTime(jobDefinition.TerminationTime);
                job.Type = MapJobType(jobDefinition.Type);
                job.User = jobDefinition.User;
                job.SdkVersion = MapSdkVersion(jobDefinition.SdkVersion);

                // Progress goes through MapJobProgress, while the total percentage is copied
                // unchanged in both directions.
                job.Progress = MapJobProgress(jobDefinition.Progress);
                job.TotalProgressInPercent = jobDefinition.TotalProgress;
            }
            #endregion

            #region Mapping functions
            /// <summary>
            /// Tests each of the nine listed bits separately and sets the matching client bit, so
            /// combinations survive. Example: CD_R with DVD_R in gives CD_R with DVD_R out. Bits
            /// outside the nine are dropped, and input with none of them leaves Unknown.
            /// </summary>
            public static PoINT.Net.Flags.MediaTypes MapMediaType(Net.MediaTypes mediaTypes)
            {
                PoINT.Net.Flags.MediaTypes result = PoINT.Net.Flags.MediaTypes.Unknown;

                if ((mediaTypes & Net.MediaTypes.CD_R) != 0)
                {
                    result |= PoINT.Net.Flags.MediaTypes.CD_R;
                }

                if ((mediaTypes & Net.MediaTypes.DVD_R) != 0)
                {
                    result |= PoINT.Net.Flags.MediaTypes.DVD_R;
                }

                if ((mediaTypes & Net.MediaTypes.DVD_PLUS_R) != 0)
                {
                    result |= PoINT.Net.Flags.MediaTypes.DVD_PLUS_R;
                }

                if ((mediaTypes & Net.MediaTypes.DVD_R_DL) != 0)
                {
                    result |= PoINT.Net.Flags.MediaTypes.DVD_R_DL;
                }

                if ((mediaTypes & Net.MediaTypes.DVD_PLUS_R_DL) != 0)
                {
                    result |= PoINT.Net.Flags.MediaTypes.DVD_PLUS_R_DL;
                }

                if ((mediaTypes & Net.MediaTypes.BD_RSR) != 0)
                {
                    result |= PoINT.Net.Flags.MediaTypes.BD_RSR;
                }

                if ((mediaTypes & Net.MediaTypes.BD_RAM) != 0)
                {
                    result |= PoINT.Net.Flags.MediaTypes.BD_RAM;
                }

                if ((mediaTypes & Net.MediaTypes.HDDVD_R) != 0)
                {
                    result |= PoINT.Net.Flags.MediaTypes.HDDVD_R;
                }

                if ((mediaTypes & Net.MediaTypes.RecordedDisc) != 0)
                {
                    result |= PoINT.Net.Flags.MediaTypes.RecordedDisc;
                }

                return result;
            }

            /// <summary>
            /// Unlisted types fall back to Off.
            /// </summary>
            public static PoINT.Net.Enums.PrintType MapPrintType(Net.PrintJobType printJobType)
            {
                // The reverse MapPrintType pairs the same five values, so each listed type
                // survives a round trip. Advanced on the service side is BarTender on the client.
                PoINT.Net.Enums.PrintType printType = PoINT.Net.Enums.PrintType.Off;

                switch (printJobType)
                {
                    case Net.PrintJobType.Advanced:
                        printType = PoINT.Net.Enums.PrintType.BarTender;
                        break;
                    case Net.PrintJobType.UserDefined:
                        printType = PoINT.Net.Enums.PrintType.UserDefined;
                        break;
                    case Net.PrintJobType.Off:
                        printType = PoINT.Net.Enums.PrintType.Off;
                        break;
                    case Net.PrintJobType.RAW:
                        printType = PoINT.Net.Enums.PrintType.Raw;
                        break;
                    
                    case Net.PrintJobType.CommandLineExecute:
                        printType = PoINT.Net.Enums.PrintType.CommandLine;
                        break;
                }

                return printType;
            }

            /// <summary>
            /// Unlisted delimiters fall back to MxQuoteAndComma.
            /// </summary>
            public static PoINT.Net.Enums.Delimiter MapDelimiter(Net.PrintDataDelimiter printDataDelimiter)
            {
                // The four listed delimiters pair one to one with the reverse mapping, and both
                // directions fall back to the MxQuoteAndComma form, so a round trip never changes
                // a listed value.
                PoINT.Net.Enums.Delimiter delimiter = PoINT.Net.Enums.Delimiter.MxQuoteAndComma;

                switch (printDataDelimiter)
                {
                    case Net.PrintDataDelimiter.MxQuoteComma:
                        delimiter = PoINT.Net.Enums.Delimiter.MxQuoteAndComma;
                        break;
                    case Net.PrintDataDelimiter.QuoteComma:
                        delimiter = PoINT.Net.Enums.Delimiter.QuoteAndComma;
                        break;
                    case Net.PrintDataDelimiter.Tab:
                        delimiter = PoINT.Net.Enums.Delimiter.Tab;
                        break;
                    case Net.PrintDataDelimiter.Comma:
                        delimiter = PoINT.Net.Enums.Delimiter.Comma;
                        break;
                }

                return delimiter;
            }

            /// <summary>
            /// Unlisted job types, including Invalid, become Invalid. The reverse mapping turns
            /// Invalid back into Invalid.
            /// </summary>
            public static PoINT.Net.Enums.JobType MapJobType(Net.JobType jobType)
            {
                // The ten listed types map to their namesakes, and the reverse mapping lists the
                // same ten plus Invalid, so each survives a round trip.
                PoINT.Net.Enums.JobType result = PoINT.Net.Enums.JobType.Invalid;

                switch (jobType)
                {
                    case Net.JobType.CopyDisc:
                        result = PoINT.Net.Enums.JobType.CopyDisc;
                        break;
                    case Net.JobType.DDP:
                        result = PoINT.Net.Enums.JobType.DDP;
                        break;
                    case Net.JobType.Toc:
                        result = PoINT.Net.Enums.JobType.Toc;
                        break;
                    case Net.JobType.Print:
                        result = PoINT.Net.Enums.JobType.Print;
                        break;
                    case Net.JobType.Project:
                        result = PoINT.Net.Enums.JobType.Project;
                        break;
                    case Net.JobType.QualityCheck:
                        result = PoINT.Net.Enums.JobType.QualityCheck;
                        break;
                    case Net.JobType.Copy:
                        result = PoINT.Net.Enums.JobType.Copy;
                        break;
                    case Net.JobType.Publisher:
                        result = PoINT.Net.Enums.JobType.Publisher;
                        break;
                    case Net.JobType.Sdk:
                        result = PoINT.Net.Enums.JobType.Sdk;
                        break;
                    case Net.JobType.Audio:
                        result = PoINT.Net.Enums.JobType.Audio;
                        break;
                }

                return result;
            }

            /// <summary>
            /// Unlisted values default to Limited here, but the reverse mapping defaults to Unlimited.
            /// </summary>
            public static PoINT.Net.Enums.SpareType MapSpareType(Net.SpareType spareType)
            {
                PoINT.Net.Enums.SpareType result = PoINT.Net.Enums.SpareType.Limited;

                // Fixed, Unlimited and Limited map to their namesakes in both directions; only an
                // unlisted value is affected by the differing defaults.
                switch (spareType)
                {
                    case Net.SpareType.Fixed:
                        result = PoINT.Net.Enums.SpareType.Fixed;
                        break;
                    case Net.SpareType.Unlimited:
                        result = PoINT.Net.Enums.SpareType.Unlimited;
                        break;
                    case Net.SpareType.Limited:
                        result = PoINT.Net.Enums.SpareType.Limited;
                        break;
                }

                return result;
            }

            /// <summary>
            /// Maps the service state together with the pending action onto the client's state.
            /// Unlisted states become Virginal.
            /// </summary>
            public static PoINT.Net.Enums.JobState MapState(Net.JobState jobState, Net.Action action)
            {
                // Action is read only for Formatting, Recording and TidyUp; every other state maps
                // the same whatever the pending action.
                PoINT.Net.Enums.JobState result = PoINT.Net.Enums.JobState.Virginal;

                switch (jobState)
                {
                    case Net.JobState.Virginal:
                        result = PoINT.Net.Enums.JobState.Virginal;
                        break;
                    // The service's Error state is reported to the client as failed.
                    case Net.JobState.Error:
                        result = PoINT.Net.Enums.JobState.Failed;
                        break;
                    case Net.JobState.GoingToFmt:
                        result = PoINT.Net.Enums.JobState.FormatInPreparation;
                        break;
                    // FmtStopped, RecStopped and TidyUpStopped are all reported as stopped, so the
                    // client cannot tell them apart.
                    case Net.JobState.FmtStopped:
                    case Net.JobState.RecStopped:
                    case Net.JobState.TidyUpStopped:
                        result = PoINT.Net.Enums.JobState.Stopped;
                        break;
                    case Net.JobState.Formatted:
                        result = PoINT.Net.Enums.JobState.FormatComplete;
                        break;
                    // For a formatting job, a Stop or Abort action means the job is on its way
                    // out. That is reported as stopping, with a separate value for an abort.
                    case Net.JobState.Formatting:
                        if (action == Net.Action.Stop)
                        {
                            result = PoINT.Net.Enums.JobState.FormatStopping;
                        }
                        else if (action == Net.Action.Abort)
                        {
                            result = PoINT.Net.Enums.JobState.FormatAborting;
                        }
                        else
                        {
                            result = PoINT.Net.Enums.JobState.FormatInProgress;
                        }

                        break;
                    // A recording job with a pending Stop or Abort is also reported as stopping or
                    // aborting, not as in progress.
                    case Net.JobState.Recording:
                        if (action == Net.Action.Stop)
                        {
                            result = PoINT.Net.Enums.JobState.RecordingStopping;
                        }
                        else if (action == Net.Action.Abort)
                        {
                            result = PoINT.Net.Enums.JobState.RecordingAborting;
                        }
                        else
                        {
                            result = PoINT.Net.Enums.JobState.RecordingInProgress;
                        }
                        break;
                    // Clean-up follows the pattern of formatting and recording: a pending Stop
                    // gives CleanUpStopping, Abort gives CleanUpAborting, and any other action
                    // gives CleanUp.
                    case Net.JobState.TidyUp:
                        if (action == Net.Action.Stop)
                        {
                            result = PoINT.Net.Enums.JobState.CleanUpStopping;
                        }
                        else if (action == Net.Action.Abort)
                        {
                            result = PoINT.Net.Enums.JobState.CleanUpAborting;
                        }
                        else
                        {
                            result = PoINT.Net.Enums.JobState.CleanUp;
                        }
                        break;
                    // A clean-up after an error gets its own client value, separate from Failed,
                    // which is used for Error.
                    case Net.JobState.ErrorTidyUp:
                        result = PoINT.Net.Enums.JobState.CleanUpFailed;
                        break;
                    // Both standby states show up as standby.
                    case Net.JobState.Standby:
                    case Net.JobState.RecStandby:
                        result = PoINT.Net.Enums.JobState.Standby;
                        break;
                    // Done becomes Finished. The reverse class has no state mapping, because the
                    // reverse copy does not write State.
                    case Net.JobState.Done:
                        result = PoINT.Net.Enums.JobState.Finished;
                        break;
                }

                return result;
            }

            /// <summary>
            /// Unlisted errors become NoError. The reverse mapping sends NoSuitableServer to NoError as well.
            /// </summary>
            public static PoINT.Net.Enums.ExecutionError MapExecutionError(Net.ExecutionError executionError)
            {
                // NoError is not listed and reaches NoError through the starting value. Several
                // names differ between the enums, for example PrjNotfound and ProjectNotFound, or
                // NotLicensed and NotLiecensed, so a new pair must be matched by meaning and added
                // in both directions.
                PoINT.Net.Enums.ExecutionError result = PoINT.Net.Enums.ExecutionError.NoError;

                switch (executionError)
                {
                    case Net.ExecutionError.NoMemory:
                        result = PoINT.Net.Enums.ExecutionError.NoMemory;
                        break;
                    case Net.ExecutionError.Syntax:
                        result = PoINT.Net.Enums.ExecutionError.Syntax;
                        break;
                    case Net.ExecutionError.CannotCreatePrjFile:
                        result = PoINT.Net.Enums.ExecutionError.CannotCreateProjectFile;
                        break;
                    case Net.ExecutionError.PrjNotfound:
                        result = PoINT.Net.Enums.ExecutionError.ProjectNotFound;
                        break;
                    case Net.ExecutionError.IncompatibleProj:
                        result = PoINT.Net.Enums.ExecutionError.IncompatibleProject;
                        break;
                    case Net.ExecutionError.InputError:
                        result = PoINT.Net.Enums.ExecutionError.InputError;
                        break;
                    case Net.ExecutionError.InvalidNamesDLevel:
                        result = PoINT.Net.Enums.ExecutionError.InvalidNamesDLevel;
                        break;
                    case Net.ExecutionError.ExceedingDiscSpace:
                        result = PoINT.Net.Enums.ExecutionError.ExceedingCDSpace;
                        break;
                    case Net.ExecutionError.WriteError:
                        result = PoINT.Net.Enums.ExecutionError.WriteError;
                        break;
                    case Net.ExecutionError.CompareDiff:
                        result = PoINT.Net.Enums.ExecutionError.CompareDiff;
                        break;
                    case Net.ExecutionError.PjlFileCorrupt:
                        result = PoINT.Net.Enums.ExecutionError.PjlFileCorrupt;
                        break;
                    case Net.ExecutionError.NoHDSpace:
                        result = PoINT.Net.Enums.ExecutionError.NoHDSpace;
                        break;
                    case Net.ExecutionError.UnrecoverableWriteError:
                        result = PoINT.Net.Enums.ExecutionError.IrrecoverableWriteError;
                        break;
                    case Net.ExecutionError.IOError:
                        result = PoINT.Net.Enums.ExecutionError.IOError;
                        break;
                    case Net.ExecutionError.JbxFailure:
                        result = PoINT.Net.Enums.ExecutionError.JBXFailure;
                        break;
                    case Net.ExecutionError.Cancelled:
                        result = PoINT.Net.Enums.ExecutionError.Cancelled;
                        break;
                    case Net.ExecutionError.Internal:
                        result = PoINT.Net.Enums.ExecutionError.Internal;
                        break;
                    case Net.ExecutionError.SlotEmpty:
                        result = PoINT.Net.Enums.ExecutionError.SlotEmpty;
                        break;
                    case Net.ExecutionError.SlotFull:
                        result = PoINT.Net.Enums.ExecutionError.SlotFull;
                        break;
                    case Net.ExecutionError.Done:
                        result = PoINT.Net.Enums.ExecutionError.Done;
                        break;
                    case Net.ExecutionError.NotFound:
                        result = PoINT.Net.Enums.ExecutionError.NotFound;
                        break;
                    case Net.ExecutionError.AccessDenied:
                        result = PoINT.Net.Enums.ExecutionError.AccessDenied;
                        break;
                    case Net.ExecutionError.BadJob:
                        result = PoINT.Net.Enums.ExecutionError.BadJob;
                        break;
                    case Net.ExecutionError.Returned:
                        result = PoINT.Net.Enums.ExecutionError.Returned;
                        break;
                    case Net.ExecutionError.NotLicensed:
                        result = PoINT.Net.Enums.ExecutionError.NotLiecensed;
                        break;
                    case Net.ExecutionError.FormatError:
                        result = PoINT.Net.Enums.ExecutionError.FormatError;
                        break;
                    case Net.ExecutionError.UnsupportedMediaType:
                        result = PoINT.Net.Enums.ExecutionError.UnsupportedMediaType;
                        break;
                    case Net.ExecutionError.ConnectionError:
                        result = PoINT.Net.Enums.ExecutionError.ConnectionError;
                        break;
                }

                return result;
            }

            public static PoINT.Net.Enums.DefectManagement MapDefectManagement(Net.DefectManagement defectManagement)
            {
                // On, Off and Undefined map to their namesakes, and anything unlisted also becomes
                // Undefined, the same fallback as the reverse mapping.
                PoINT.Net.Enums.DefectManagement result = PoINT.Net.Enums.DefectManagement.Undefined;

                switch (defectManagement)
                {
                    case Net.DefectManagement.On:
                        result = PoINT.Net.Enums.DefectManagement.On;
                        break;
                    case Net.DefectManagement.Off:
                        result = PoINT.Net.Enums.DefectManagement.Off;
                        break;
                    case Net.DefectManagement.Undefined:
                        result = PoINT.Net.Enums.DefectManagement.Undefined;
                        break;
                }

                return result;
            }

            public static DateTime GetDateTime(ulong fileTime)
            {
                // Zero means no time and returns DateTime.MinValue. Other values go through
                // FromFileTimeUtc, which gives a UTC time. Values it rejects with
                // ArgumentOutOfRangeException also return MinValue, including any above
                // long.MaxValue, which the unchecked cast turns negative.
                DateTime result = DateTime.MinValue;

                if (fileTime > 0)
                {
                    try
                    {
                        result = DateTime.FromFileTimeUtc((long)fileTime);
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        // Ignore errors
                    }
                }

                return result;
            }



            /// <summary>
            /// Unknown values fall through to New.
            /// </summary>
            internal static PoINT.Net.Enums.Progress MapJobProgress(Net.JobProgress jobProgress)
            {
                // Each listed value maps to its namesake: Created becomes JobCreated and
                // InProgress becomes JobInProgress, while the others keep their names. New, and
                // anything unlisted through default, becomes New.
                PoINT.Net.Enums.Progress progress = PoINT.Net.Enums.Progress.New; //0

                switch (jobProgress)
                {
                    case Net.JobProgress.CdImgCreated: //3
                        progress = PoINT.Net.Enums.Progress.CdImgCreated; //3
                        break;
                    case Net.JobProgress.Created: //1
                        progress = PoINT.Net.Enums.Progress.JobCreated; //1
                        break;
                    case Net.JobProgress.CreatingImage: //2
                        progress = PoINT.Net.Enums.Progress.CreatingImage; //2
                        break;
                    case Net.JobProgress.Done: //8
                        progress = PoINT.Net.Enums.Progress.Done; //8
                        break;
                    case Net.JobProgress.InProgress://4
                        progress = PoINT.Net.Enums.Progress.JobInProgress; //4
                        break;
                    case Net.JobProgress.JobPrinting://7
                        progress = PoINT.Net.Enums.Progress.JobPrinting; //7
                        break;
                    case Net.JobProgress.JobRecording://5
                        progress = PoINT.Net.Enums.Progress.JobRecording; //5
                        break;
                    case Net.JobProgress.JobVerifying://6
                        progress = PoINT.Net.Enums.Progress.JobVerifying; //6
                        break;
                    case Net.JobProgress.New:
                    default:
                        progress = PoINT.Net.Enums.Progress.New; //0
                        break;
                }

                return progress;
            }

            /// <summary>
            /// Only SdkVersion2 is carried across. Every other value becomes SdkVersion1.
            /// </summary>
            internal static PoINT.Net.Enums.SdkVersion MapSdkVersion(Net.SdkVersion sdkVersion)
            {
                PoINT.Net.Enums.SdkVersion sdkSw = PoINT.Net.Enums.SdkVersion.SdkVersion1;

                // The reverse MapSdkVersion has the same shape, so SdkVersion2 survives a round
                // trip and every other value settles on SdkVersion1.
                switch (sdkVersion)
                {
                    case Net.SdkVersion.SdkVersion2:
                        sdkSw = PoINT.Net.Enums.SdkVersion.SdkVersion2;
                        break;
                    case Net.SdkVersion.SdkVersion1:
                    default:
                        sdkSw = PoINT.Net.Enums.SdkVersion.SdkVersion1;
                        break;
                }

                return sdkSw;
            }
            #endregion
        }

        /// <summary>
        /// Maps a client Job onto a service-side definition; used by the second constructor and
        /// SetJobData. The private constructor leaves only static members.
        /// </summary>
        internal class JobToJobDefinitionConverion
        {
            #region Constructors
            private JobToJobDefinitionConverion()
            {
            }
            #endregion

            #region Methods
            /// <summary>
            /// Does nothing if either argument is null. JobNumber, State, Action, ExecutionError,
            /// NumDiscErrors, NumJobsBusy and NumJobsDone are not written, so they keep whatever
            /// the definition already held.
            /// </summary>
            internal static void Copy(PoINT.Net.Job job, Net.JobDefinition jobDefinition)
            {
                if (jobDefinition != null && job != null)
                {
                    jobDefinition.Computer = job.Computer;
                    jobDefinition.StartTime = GetFileTime(job.CreationTime);
                    jobDefinition.DefectManagement = MapDefectManagement(job.DefectManagement);
                    // Explicit is set to true on every copy from a client Job. It is not taken
                    // from any job field.
                    jobDefinition.Explicit = true;
                    // Each boolean tests only its own bit, so other bits in job.Flags do not
                    // affect these three settings.
                    jobDefinition.IsBurnProofEnabled = ((job.Flags & PoINT.Net.Flags.JobFlags.BurnProof) != 0);
                    jobDefinition.IsSimulationEnabled = ((job.Flags & PoINT.Net.Flags.JobFlags.Simulation) != 0);
                    jobDefinition.IsSorterEnabled = ((job.Flags & PoINT.Net.Flags.JobFlags.UseSorter) != 0);
                    jobDefinition.VerificationType = MapVerificationType(job.Flags);
                    jobDefinition.TocFilePath = job.ImageFile;
                    // The client Job carries only the Temporary flags, so each Local flag receives
                    // the same value as the matching Temporary flag.
                    jobDefinition.IsTocFileLocal = job.IsImageFileTemporary;
                    jobDefinition.IsTocFileTemporary = job.IsImageFileTemporary;
                    jobDefinition.IsPrintFileLocal = job.IsPrintFileTemporary;
                    jobDefinition.IsPrintFileTemporary = job.IsPrintFileTemporary;
                    jobDefinition.IsDatFileLocal = job.IsDatFileTemporary;
                    jobDefinition.IsDatFileTemporary = job.IsDatFileTemporary;
                    jobDefinition.LabelType = job.LabelType;
                    jobDefinition.MediaType = MapMediaType(job.MediaType.Type);
                    jobDefinition.MediaCapacity = (int)job.MediaType.Capacity;
                    jobDefinition.NumDiscs = job.NumCopies;
                    // Rebuilds the maximum as spares plus copies, undoing the subtraction in the
                    // forward copy; NumSpareDiscs 3 with NumCopies 5 gives MaxDiscs 8.
                    jobDefinition.MaxDiscs = job.NumSpareDiscs + job.NumCopies;

                    jobDefinition.PrintInfo.Delimiter = MapDelimiter(job.PrintJob.Delimiter);
                    jobDefinition.PrintInfo.FieldNumber = job.PrintJob.FieldNumber;
                    jobDefinition.PrintInfo.IncrementSerialNumber = job.PrintJob.IncrementSerialNumber;
                    jobDefinition.PrintInfo.IsRotator = job.PrintJob.IsRotator;
                    jobDefinition.PrintInfo.AdvancedSerialNumber = job.PrintJob.LEStartSerialNumber;
                    jobDefinition.PrintInfo.PrintBefore = job.PrintJob.PrintBefore;
                    jobDefinition.PrintInfo.RotationAngle = job.PrintJob.RotationAngle;
                    jobDefinition.PrintInfo.SerialNumber = job.PrintJob.StartSerialNumber;
                    // The mapped type is stored here, but the switch below branches on the client
                    // type, which for the listed values selects the matching data block.
                    jobDefinition.PrintInfo.Type = MapPrintType(job.PrintJob.Type);
                    jobDefinition.PrintInfo.Value = job.PrintJob.Value;
                    // The process id goes to PID, the same pair the forward copy uses in the other
                    // direction.
                    jobDefinition.PID = job.ProcessID;

                    // As in the forward copy, only the block for the active print type is written,
                    // and Off writes nothing.
                    switch (job.PrintJob.Type)
                    {
                        case PoINT.Net.Enums.PrintType.BarTender:
                            jobDefinition.PrintInfo.AdvancedData.Computer = job.PrintJob.LabelData.Computer;
                            jobDefinition.PrintInfo.AdvancedData.File = job.PrintJob.LabelData.File;
                            jobDefinition.PrintInfo.AdvancedData.Length = job.PrintJob.LabelData.Length;
                            jobDefinition.PrintInfo.AdvancedData.Offset = job.PrintJob.LabelData.Offset;
                            jobDefinition.PrintInfo.AdvancedData.User = job.PrintJob.LabelData.User;
                            jobDefinition.PrintInfo.AdvancedData.IsODBC = job.PrintJob.LabelData.IsOdbc;
                            // Branches on the value just written, which equals the job's IsOdbc.
                            // Only the ODBC or the file data block is written, and the other keeps
                            // its earlier contents.
                            if (jobDefinition.PrintInfo.AdvancedData.IsODBC)
                            {
                                jobDefinition.PrintInfo.AdvancedData.ODBCData.WhereClause = job.PrintJob.LabelData.Odbc.CmdQuery;
                                jobDefinition.PrintInfo.AdvancedData.ODBCData.UserId = job.PrintJob.LabelData.Odbc.UserId;
                                jobDefinition.PrintInfo.AdvancedData.ODBCData.UserPwd = job.PrintJob.LabelData.Odbc.UserPassword;
                            }
                            else
                            {
                                jobDefinition.PrintInfo.AdvancedData.FileData.Computer = job.PrintJob.LabelData.Data.Computer;
                                jobDefinition.PrintInfo.AdvancedData.FileData.File = job.PrintJob.LabelData.Data.File;
                                jobDefinition.PrintInfo.AdvancedData.FileData.Length = job.PrintJob.LabelData.Data.Length;
                                jobDefinition.PrintInfo.AdvancedData.FileData.Offset = job.PrintJob.LabelData.Data.Offset;
                                jobDefinition.PrintInfo.AdvancedData.FileData.User = job.PrintJob.LabelData.Data.User;
                            }

                            break;

                        case PoINT.Net.Enums.PrintType.UserDefined:
                            // UserDefined writes CommandLineData, the block that a CommandLine job
                            // uses for its command text. For one call only one case runs, so only
                            // one of the two meanings is written.
                            jobDefinition.PrintInfo.CommandLineData.Computer = job.PrintJob.UserDefinedData.Computer;
                            jobDefinition.PrintInfo.CommandLineData.File = job.PrintJob.UserDefinedData.File;
                            jobDefinition.PrintInfo.CommandLineData.Length = job.PrintJob.UserDefinedData.Length;
                            jobDefinition.PrintInfo.CommandLineData.Offset = job.PrintJob.UserDefinedData.Offset;
                            jobDefinition.PrintInfo.CommandLineData.User = job.PrintJob.UserDefinedData.User;
                            break;

                        case PoINT.Net.Enums.PrintType.Raw:
                            jobDefinition.PrintInfo.RawData.Computer = job.PrintJob.RawData.Computer;
                            jobDefinition.PrintInfo.RawData.File = job.PrintJob.RawData.File;
                            jobDefinition.PrintInfo.RawData.Length = job.PrintJob.RawData.Length;
                            jobDefinition.PrintInfo.RawData.Offset = job.PrintJob.RawData.Offset;
                            jobDefinition.PrintInfo.RawData.User = job.PrintJob.RawData.User;
                            break;

                        case PoINT.Net.Enums.PrintType.CommandLine:
                            // Only File is written for CommandLine. Computer, Length, Offset and
                            // User in CommandLineData keep their earlier values, possibly from a
                            // UserDefined setting.
                            jobDefinition.PrintInfo.CommandLineData.File = job.PrintJob.CommandLine;
                            break;
                    }
                    // DataUser receives the project file, which the forward copy sends back to
                    // ProjectFile.
                    jobDefinition.DataUser = job.ProjectFile;
                    jobDefinition.SpareType = MapSpareType(job.SpareType);
                    // Speed is narrowed back to byte here; the forward copy widens it to int.
                    jobDefinition.Speed = (byte)job.Speed;
                    jobDefinition.TerminationTime = GetFileTime(job.TerminationTime);
                    jobDefinition.Type = MapJobType(job.Type);
                    jobDefinition.User = job.User;
                    jobDefinition.SdkVersion = MapSdkVersion(job.SdkVersion);
                    // PjlFilePath goes only in this direction; the forward copy does not fill
                    // job.PjlFilePath from the definition.
                    jobDefinition.PjlFilePath = job.PjlFilePath;

                    // MapToJobProgress pairs each client progress value with its namesake; the
                    // total percentage is copied unchanged.
                    jobDefinition.Progress = MapToJobProgress(job.Progress);
                    jobDefinition.TotalProgress = job.TotalProgressInPercent;

                    // Temporary workaround: map empty projects as sdk projects for now
                    if (job.Type == PoINT.Net.Enums.JobType.Project && string.IsNullOrEmpty(job.ImageFile) 
                        && string.IsNullOrEmpty(job.ProjectFile))
                    {
                        // A project job with neither an image file nor a project file
                        // is marked as a Print SDK project. Jobs that have either file keep the
                        // definition's existing SdkProjectKind.
                        jobDefinition.SdkProjectKind = Net.ProjectKind.Print;
                    }
                }
            }

            /// <summary>
            /// Builds the verification bit set from the job flags. Verification sets
            /// Comparison, FastMediaCheck adds FastMediaCheck and FullMediaCheck adds FullMediaCheck, so all
            /// three can combine.
            /// </summary>
            internal static Net.VerificationType MapVerificationType(PoINT.Net.Flags.JobFlags jobFlags)
            {
                // Example: Verification with FullMediaCheck gives Comparison with FullMediaCheck.
                // A job with none of the three flags gives None.
                Net.VerificationType verificationType = Net.VerificationType.None;

                if ((jobFlags & PoINT.Net.Flags.JobFlags.Verification) != 0)
                {
                    verificationType = Net.VerificationType.Comparison;
                }

                if ((jobFlags & PoINT.Net.Flags.JobFlags.FastMediaCheck) != 0)
                {
                    verificationType |= Net.VerificationType.FastMediaCheck;
                }

                if ((jobFlags & PoINT.Net.Flags.JobFlags.FullMediaCheck) != 0)
                {
                    verificationType |= Net.VerificationType.FullMediaCheck;
                }

                return verificationType;
            }

            internal static ulong GetFileTime(DateTime dateTime)
            {
                // MinValue means no time and becomes 0, which undoes GetDateTime. Dates that
                // ToFileTimeUtc rejects with ArgumentOutOfRangeException, such as those before the
                // file-time epoch, also give 0.
                ulong fileTime = 0;

                if (dateTime != DateTime.MinValue)
                {
                    try
                    {
                        fileTime = (ulong)dateTime.ToFileTimeUtc();
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        // Ignore errors
                    }
                }

                return fileTime;
            }

            internal static Net.DefectManagement MapDefectManagement(PoINT.Net.Enums.DefectManagement defectManagement)
            {
                // On, Off and Undefined map to their namesakes; unlisted values become Undefined,
                // the same fallback as the forward mapping.
                Net.DefectManagement result = Net.DefectManagement.Undefined;

                switch (defectManagement)
                {
                    case PoINT.Net.Enums.DefectManagement.Undefined:
                        result = Net.DefectManagement.Undefined;
                        break;
                    case PoINT.Net.Enums.DefectManagement.On:
                        result = Net.DefectManagement.On;
                        break;
                    case PoINT.Net.Enums.DefectManagement.Off:
                        result = Net.DefectManagement.Off;
                        break;
                }

                return result;
            }

            internal static Net.ExecutionError MapExecutionError(PoINT.Net.Enums.ExecutionError executionError)
            {
                // The listed pairs are the forward mapping reversed, with the same name
                // differences, for example IrrecoverableWriteError and UnrecoverableWriteError.
                // Unlisted values fall back to NoError.
                Net.ExecutionError result = Net.ExecutionError.NoError;

                switch (executionError)
                {
                    case PoINT.Net.Enums.ExecutionError.NoError:
                        result = Net.ExecutionError.NoError;
                        break;
                    case PoINT.Net.Enums.ExecutionError.NoMemory:
                        result = Net.ExecutionError.NoMemory;
                        break;
                    case PoINT.Net.Enums.ExecutionError.Syntax:
                        result = Net.ExecutionError.Syntax;
                        break;
                    case PoINT.Net.Enums.ExecutionError.CannotCreateProjectFile:
                        result = Net.ExecutionError.CannotCreatePrjFile;
                        break;
                    case PoINT.Net.Enums.ExecutionError.ProjectNotFound:
                        result = Net.ExecutionError.PrjNotfound;
                        break;
                    case PoINT.Net.Enums.ExecutionError.IncompatibleProject:
                        result = Net.ExecutionError.IncompatibleProj;
                        break;
                    case PoINT.Net.Enums.ExecutionError.InputError:
                        result = Net.ExecutionError.InputError;
                        break;
                    case PoINT.Net.Enums.ExecutionError.InvalidNamesDLevel:
                        result = Net.ExecutionError.InvalidNamesDLevel;
                        break;
                    case PoINT.Net.Enums.ExecutionError.ExceedingCDSpace:
                        result = Net.ExecutionError.ExceedingDiscSpace;
                        break;
                    case PoINT.Net.Enums.ExecutionError.WriteError:
                        result = Net.ExecutionError.WriteError;
                        break;
                    case PoINT.Net.Enums.ExecutionError.CompareDiff:
                        result = Net.ExecutionError.CompareDiff;
                        break;
                    case PoINT.Net.Enums.ExecutionError.PjlFileCorrupt:
                        result = Net.ExecutionError.PjlFileCorrupt;
                        break;
                    case PoINT.Net.Enums.ExecutionError.NoHDSpace:
                        result = Net.ExecutionError.NoHDSpace;
                        break;
                    case PoINT.Net.Enums.ExecutionError.IrrecoverableWriteError:
                        result = Net.ExecutionError.UnrecoverableWriteError;
                        break;
                    case PoINT.Net.Enums.ExecutionError.IOError:
                        result = Net.ExecutionError.IOError;
                        break;
                    case PoINT.Net.Enums.ExecutionError.JBXFailure:
                        result = Net.ExecutionError.JbxFailure;
                        break;
                    case PoINT.Net.Enums.ExecutionError.Cancelled:
                        result = Net.ExecutionError.Cancelled;
                        break;
                    case PoINT.Net.Enums.ExecutionError.Internal:
                        result = Net.ExecutionError.Internal;
                        break;
                    case PoINT.Net.Enums.ExecutionError.SlotEmpty:
                        result = Net.ExecutionError.SlotEmpty;
                        break;
                    case PoINT.Net.Enums.ExecutionError.SlotFull:
                        result = Net.ExecutionError.SlotFull;
                        break;
                    case PoINT.Net.Enums.ExecutionError.Done:
                        result = Net.ExecutionError.Done;
                        break;
                    case PoINT.Net.Enums.ExecutionError.NotFound:
                        result = Net.ExecutionError.NotFound;
                        break;
                    case PoINT.Net.Enums.ExecutionError.AccessDenied:
                        result = Net.ExecutionError.AccessDenied;
                        break;
                    case PoINT.Net.Enums.ExecutionError.BadJob:
                        result = Net.ExecutionError.BadJob;
                        break;
                    case PoINT.Net.Enums.ExecutionError.Returned:
                        result = Net.ExecutionError.Returned;
                        break;
                    case PoINT.Net.Enums.ExecutionError.NotLiecensed:
                        result = Net.ExecutionError.NotLicensed;
                        break;
                    case PoINT.Net.Enums.ExecutionError.FormatError:
                        result = Net.ExecutionError.FormatError;
                        break;
                    case PoINT.Net.Enums.ExecutionError.UnsupportedMediaType:
                        result = Net.ExecutionError.UnsupportedMediaType;
                        break;
                    case PoINT.Net.Enums.ExecutionError.ConnectionError:
                        result = Net.ExecutionError.ConnectionError;
                        break;
                    // NoSuitableServer has no service counterpart and stays NoError.
                    case PoINT.Net.Enums.ExecutionError.NoSuitableServer:
                        break;
                }

                return result;
            }

            internal static Net.MediaTypes MapMediaType(PoINT.Net.Flags.MediaTypes mediaTypes)
            {
                Net.MediaTypes petraMediaTypes = Net.MediaTypes.Unknown;

                // A switch on exact values; a combination such as DVD_R with DVD_PLUS_R keeps its
                // bits through the default, as both enums give each media type the same bit.
                switch (mediaTypes)
                {
                    case PoINT.Net.Flags.MediaTypes.Unknown:
                        petraMediaTypes = Net.MediaTypes.Unknown;
                        break;
                    case PoINT.Net.Flags.MediaTypes.CD_R:
                        petraMediaTypes = Net.MediaTypes.CD_R;
                        break;
                    case PoINT.Net.Flags.MediaTypes.DVD_R:
                        petraMediaTypes = Net.MediaTypes.DVD_R;
                        break;
                    case PoINT.Net.Flags.MediaTypes.DVD_PLUS_R:
                        petraMediaTypes = Net.MediaTypes.DVD_PLUS_R;
                        break;
                    case PoINT.Net.Flags.MediaTypes.DVD_R_DL:
                        petraMediaTypes = Net.MediaTypes.DVD_R_DL;
                        break;
                    case PoINT.Net.Flags.MediaTypes.DVD_PLUS_R_DL:
                        petraMediaTypes = Net.MediaTypes.DVD_PLUS_R_DL;
                        break;
                    case PoINT.Net.Flags.MediaTypes.BD_RSR:
                        petraMediaTypes = Net.MediaTypes.BD_RSR;
                        break;
                    case PoINT.Net.Flags.MediaTypes.BD_RAM:
                        petraMediaTypes = Net.MediaTypes.BD_RAM;
                        break;
                    case PoINT.Net.Flags.MediaTypes.HDDVD_R:
                        petraMediaTypes = Net.MediaTypes.HDDVD_R;
                        break;
                    case PoINT.Net.Flags.MediaTypes.RecordedDisc:
                        petraMediaTypes = Net.MediaTypes.RecordedDisc;
                        break;
                    default:
                        petraMediaTypes = (Net.MediaTypes)mediaTypes;
                        break;
                }

                return petraMediaTypes;
            }

            internal static Net.PrintDataDelimiter MapDelimiter(PoINT.Net.Enums.Delimiter delimiter)
            {
                // The four listed delimiters map back to their service names, and unlisted values
                // fall back to MxQuoteComma, the same fallback as the forward mapping.
                Net.PrintDataDelimiter printDataDelimiter = Net.PrintDataDelimiter.MxQuoteComma;

                switch (delimiter)
                {
                    case PoINT.Net.Enums.Delimiter.MxQuoteAndComma:
                        printDataDelimiter = Net.PrintDataDelimiter.MxQuoteComma;
                        break;
                    case PoINT.Net.Enums.Delimiter.QuoteAndComma:
                        printDataDelimiter = Net.PrintDataDelimiter.QuoteComma;
                        break;
                    case PoINT.Net.Enums.Delimiter.Tab:
                        printDataDelimiter = Net.PrintDataDelimiter.Tab;
                        break;
                    case PoINT.Net.Enums.Delimiter.Comma:
                        printDataDelimiter = Net.PrintDataDelimiter.Comma;
                        break;
                }

                return printDataDelimiter;
            }

            internal static Net.PrintJobType MapPrintType(PoINT.Net.Enums.PrintType printType)
            {
                // Unlisted client types become Off. The Copy switch has no case for them either,
                // so no print data block is written for such a job.
                Net.PrintJobType result = Net.PrintJobType.Off;

                switch (printType)
                {

                    case PoINT.Net.Enums.PrintType.Off:
                        result = Net.PrintJobType.Off;
                        break;
                    case PoINT.Net.Enums.PrintType.Raw:
                        result = Net.PrintJobType.RAW;
                        break;
                    case PoINT.Net.Enums.PrintType.BarTender:
                        result = Net.PrintJobType.Advanced;
                        break;
                    case PoINT.Net.Enums.PrintType.UserDefined:
                        result = Net.PrintJobType.UserDefined;
                        break;
                    case PoINT.Net.Enums.PrintType.CommandLine:
                        result = Net.PrintJobType.CommandLineExecute;
                        break;
                }

                return result;
            }

            internal static Net.SpareType MapSpareType(PoINT.Net.Enums.SpareType spareType)
            {
                // Unlisted values become Unlimited here, while the forward mapping defaults to Limited.
                Net.SpareType result = Net.SpareType.Unlimited;

                switch (spareType)
                {
                    case PoINT.Net.Enums.SpareType.Unlimited:
                        result = Net.SpareType.Unlimited;
                        break;
                    case PoINT.Net.Enums.SpareType.Fixed:
                        result = Net.SpareType.Fixed;
                        break;
                    case PoINT.Net.Enums.SpareType.Limited:
                        result = Net.SpareType.Limited;
                        break;
                }

                return result;
            }

            internal static Net.JobType MapJobType(PoINT.Net.Enums.JobType jobType)
            {
                // Invalid and any unlisted value give Invalid. The other ten listed types map to
                // their namesakes, which matches the ten handled by the forward mapping.
                Net.JobType result = Net.JobType.Invalid;

                switch (jobType)
                {

                    case PoINT.Net.Enums.JobType.Invalid:
                        result = Net.JobType.Invalid;
                        break;
                    case PoINT.Net.Enums.JobType.Publisher:
                        result = Net.JobType.Publisher;
                        break;
                    case PoINT.Net.Enums.JobType.Audio:
                        result = Net.JobType.Audio;
                        break;
                    case PoINT.Net.Enums.JobType.Toc:
                        result = Net.JobType.Toc;
                        break;
                    case PoINT.Net.Enums.JobType.DDP:
                        result = Net.JobType.DDP;
                        break;
                    case PoINT.Net.Enums.JobType.CopyDisc:
                        result = Net.JobType.CopyDisc;
                        break;
                    case PoINT.Net.Enums.JobType.Print:
                        result = Net.JobType.Print;
                        break;
                    case PoINT.Net.Enums.JobType.Copy:
                        result = Net.JobType.Copy;
                        break;
                    case PoINT.Net.Enums.JobType.Sdk:
                        result = Net.JobType.Sdk;
                        break;
                    case PoINT.Net.Enums.JobType.QualityCheck:
                        result = Net.JobType.QualityCheck;
                        break;
                    case PoINT.Net.Enums.JobType.Project:
                        result = Net.JobType.Project;
                        break;
                }

                return result;
            }

            /// <summary>
            /// Each value maps to its namesake, and unknown values become New.
            /// </summary>
            internal static Net.JobProgress MapToJobProgress(PoINT.Net.Enums.Progress progress)
            {
                // An unknown client value becomes New, so the definition never receives a progress
                // outside the listed set.
                Net.JobProgress jobProgress = Net.JobProgress.New;

                switch (progress)
                {
                    case PoINT.Net.Enums.Progress.New: // 0
                        jobProgress = Net.JobProgress.New;
                        break;
                    case PoINT.Net.Enums.Progress.CdImgCreated: //3 
                        jobProgress = Net.JobProgress.CdImgCreated;
                        break;
                    case PoINT.Net.Enums.Progress.JobCreated:  // 1
                        jobProgress = Net.JobProgress.Created;
                        break;
                    case PoINT.Net.Enums.Progress.CreatingImage: // 2
                        jobProgress = Net.JobProgress.CreatingImage;
                        break;
                    case PoINT.Net.Enums.Progress.Done: // 8
                        jobProgress = Net.JobProgress.Done;
                        break;
                    case PoINT.Net.Enums.Progress.JobInProgress:// 4
                        jobProgress = Net.JobProgress.InProgress;
                        break;
                    case PoINT.Net.Enums.Progress.JobPrinting:// 7
                        jobProgress = Net.JobProgress.JobPrinting;
                        break;
                    case PoINT.Net.Enums.Progress.JobRecording://5
                        jobProgress = Net.JobProgress.JobRecording;
                        break;
                    case PoINT.Net.Enums.Progress.JobVerifying://6
                        jobProgress = Net.JobProgress.JobVerifying;
                        break;
                    default:
                        jobProgress = Net.JobProgress.New;
                        break;
                }

                return jobProgress;
            }

            /// <summary>
            /// Only SdkVersion2 is carried across. Every other value becomes SdkVersion1.
            /// </summary>
            internal static Net.SdkVersion MapSdkVersion(PoINT.Net.Enums.SdkVersion sdkVersion)
            {
                // Mirrors the forward MapSdkVersion, so the two directions agree for every value.
                Net.SdkVersion sdkSw = Net.SdkVersion.SdkVersion1;

                switch (sdkVersion)
                {
                    case PoINT.Net.Enums.SdkVersion.SdkVersion2:
                        sdkSw = Net.SdkVersion.SdkVersion2;
                        break;
                    case PoINT.Net.Enums.SdkVersion.SdkVersion1:
                    default:
                        sdkSw = Net.SdkVersion.SdkVersion1;
                        break;
                }

                return sdkSw;

            }
            #endregion
        }
        #endregion
    }
}
