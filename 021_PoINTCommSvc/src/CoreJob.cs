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
        /// The single source of job data. Every property, embed check and conversion reads it, and
        /// it is swapped for a new instance on each CopyJobDefinition call.
        /// </summary>
        private PoINT.Net.ServerInfo _serverInfo;
        private Net.JobDefinition _jobDefinition;
        /// <summary>
        /// Number of outstanding Lock calls. It is read and changed only under lock(this) and never
        /// goes below zero.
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
            if (jobDefinition == null)
            {
                throw new ArgumentNullException("jobDefinition");
            }

            if (serverInfo == null)
            {
                throw new ArgumentNullException("serverInfo");
            }

            // The definition is copied into a new instance instead of keeping the caller's
            // reference. The caller's object therefore never becomes this job's internal state.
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

            // A job without an Id gets a definition built with the parameterless constructor, so
            // its job number is whatever that constructor sets. Otherwise the number is taken from
            // the Id so that Id on this instance matches the client job.
            if (job.Id == null)
            {
                this._jobDefinition = new Net.JobDefinition();
            }
            else
            {
                this._jobDefinition = new Net.JobDefinition(job.Id.JobNumber);
            }
            
            this._serverInfo = serverInfo;

            // The job number is set before the copy because the copy never writes JobNumber.
            JobToJobDefinitionConverion.Copy(job, this._jobDefinition);
        }
        #endregion

        #region Properties

        /// <summary>
        /// The job number of the held definition. It can change after UpdateJob, because that call
        /// replaces the definition.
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
        public static explicit operator PoINT.Net.Job(CoreJob coreJob)
        {
            // A new client job is built on every cast, so changes made to it do not reach this
            // instance until they are passed back through SetJobData. The JobId pairs the stored
            // server info with the current job number.
            PoINT.Net.Job job = new PoINT.Net.Job(new PoINT.Net.Job.JobId(coreJob._serverInfo, coreJob._jobDefinition.JobNumber));
            // The target is a fresh Job. Flags are ORed into it, so they start from the Job's
            // initial value.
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
            // Returns the held instance itself, not a copy, so changes made through the result
            // alter this job's state. After UpdateJob, a reference obtained earlier still points
            // to the replaced definition.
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
            bool datFilePresent = false;
            
            // A DAT file counts as embedded only for advanced-data printing from a file, not from
            // ODBC, when both the TOC path and the data file path are set. A null definition gives
            // false.
            if (jobDefinition != null && jobDefinition.PrintInfo.Type == Net.PrintJobType.AdvancedData && 
                !string.IsNullOrEmpty(jobDefinition.TocFilePath) &&
                !jobDefinition.PrintInfo.AdvancedData.IsODBC
                && !string.IsNullOrEmpty(jobDefinition.PrintInfo.AdvancedData.FileData.File))
            {
                // Embedded means the label data file is the TOC file itself, compared ignoring
                // case, and has a nonzero length. For example, "Job.toc" and "JOB.TOC" with length
                // 512 give true, and the same names with length 0 give false.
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
            bool datFilePresent = false;

            // This mirrors the JobDefinition overload on the client model, where ImageFile plays
            // the role of TocFilePath and LabelData.Data plays the role of FileData. Both
            // overloads must keep the same rule so a job and its definition agree.
            if (job != null && job.PrintJob.Type == PoINT.Net.Enums.PrintType.AdvancedData &&
                !string.IsNullOrEmpty(job.ImageFile) && 
                !job.PrintJob.LabelData.IsOdbc
                && !string.IsNullOrEmpty(job.PrintJob.LabelData.Data.File))
            {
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
            bool printFilePresent = false;

            // Without a TOC path there is nothing the print file could be embedded in, so the
            // result stays false.
            if (jobDefinition != null && !string.IsNullOrEmpty(jobDefinition.TocFilePath))
            {
                // Only advanced-data, raw and command-line print types can embed a file. None and
                // CommandLineString always give false.
                if (jobDefinition.PrintInfo.Type == Net.PrintJobType.AdvancedData)
                {
                    // The print file is embedded when it is set, has a positive length and names
                    // the TOC file, compared ignoring case.
                    printFilePresent = (!string.IsNullOrEmpty(jobDefinition.PrintInfo.AdvancedData.File)
                        && jobDefinition.PrintInfo.AdvancedData.Length > 0) && (string.Compare(
                        jobDefinition.TocFilePath, jobDefinition.PrintInfo.AdvancedData.File, true) == 0);
                }
                else if (jobDefinition.PrintInfo.Type == Net.PrintJobType.Raw)
                {
                    printFilePresent = (!string.IsNullOrEmpty(jobDefinition.PrintInfo.RawData.File)
                        && jobDefinition.PrintInfo.RawData.Length > 0) && (string.Compare(
                        jobDefinition.TocFilePath, jobDefinition.PrintInfo.RawData.File, true) == 0);
                }
                else if (jobDefinition.PrintInfo.Type == Net.PrintJobType.CommandLine)
                {
                    // For the command-line type the file lives in CommandLineData. That is the
                    // same structure that holds the command string for the CommandLineString type.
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
            bool printFilePresent = false;

            // The client-model counterpart of the JobDefinition overload. It uses LabelData,
            // RawData and UserDefinedData in place of AdvancedData, RawData and CommandLineData.
            if (job != null && !string.IsNullOrEmpty(job.ImageFile))
            {
                if (job.PrintJob.Type == PoINT.Net.Enums.PrintType.AdvancedData)
                {
                    printFilePresent = (!string.IsNullOrEmpty(job.PrintJob.LabelData.File) && job.PrintJob.LabelData.Length > 0) 
                        && (string.Compare(job.ImageFile, job.PrintJob.LabelData.File, true) == 0);
                }
                else if (job.PrintJob.Type == PoINT.Net.Enums.PrintType.Raw)
                {
                    printFilePresent = (!string.IsNullOrEmpty(job.PrintJob.RawData.File) && job.PrintJob.RawData.Length > 0) 
                        && (string.Compare(job.ImageFile, job.PrintJob.RawData.File, true) == 0);
                }
                else if (job.PrintJob.Type == PoINT.Net.Enums.PrintType.CommandLine)
                {
                    printFilePresent = (!string.IsNullOrEmpty(job.PrintJob.UserDefinedData.File) && job.PrintJob.UserDefinedData.Length > 0) 
                        && (string.Compare(job.ImageFile, job.PrintJob.UserDefinedData.File, true) == 0);
                }
            }

            return printFilePresent;
        }
        #endregion

        /// <summary>
        /// Copies the client job over the held definition in place, so references obtained through
        /// the implicit conversion see the change. A null job leaves the state unchanged.
        /// </summary>
        public void SetJobData(PoINT.Net.Job job)
        {
            if (job != null)
            {
                // The job number is not part of the copy, so this job keeps its Id.
                JobToJobDefinitionConverion.Copy(job, this._jobDefinition);
            }
        }

        /// <summary>
        /// Replaces the held definition with a copy of the given one. A null argument is ignored.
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
        private void CopyJobDefinition(Net.JobDefinition jobDefinition)
        {
            if (jobDefinition != null)
            {
                // A new instance is created rather than copying into the existing one. References
                // handed out earlier keep the old values.
                this._jobDefinition = new Net.JobDefinition();
                this._jobDefinition.Copy(jobDefinition);
            }
        }
        #endregion

        #region Lock Management        
        /// <summary>
        /// The job is locked while at least one Lock call has not been matched by Unlock.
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
        /// Locks nest. Each call needs one Unlock before IsLocked becomes false.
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
                // Extra Unlock calls at zero are ignored, so the count never becomes negative.
                if (this._lockCount > 0)
                {
                    this._lockCount--;
                }
            }
        }        
        #endregion

        #region Conversion classes
        /// <summary>
        /// Converts the service's JobDefinition into the client's Job. The constructor is private
        /// because the class only holds static members.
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
            /// Neither argument is checked for null. A null for either one throws on the first
            /// assignment.
            /// </summary>
            public static void Copy(Net.JobDefinition jobDefinition, PoINT.Net.Job job)
            {
                job.Computer = jobDefinition.Computer;
                // A StartTime of 0, or one out of range, becomes DateTime.MinValue. See
                // GetDateTime.
                job.CreationTime = GetDateTime(jobDefinition.StartTime);
                job.DefectManagement = MapDefectManagement(jobDefinition.DefectManagement);
                job.ExecutionError = MapExecutionError(jobDefinition.ExecutionError);
                job.ProcessID = jobDefinition.PID;

                // Each enabled option ORs its flag into job.Flags. The copy only adds flags and
                // never clears ones already set on the target.
                job.Flags |= jobDefinition.IsBurnProofEnabled ?
                    PoINT.Net.Flags.JobFlags.BurnProof : PoINT.Net.Flags.JobFlags.None;

                job.Flags |= jobDefinition.IsSimulationEnabled ?
                    PoINT.Net.Flags.JobFlags.Simulation : PoINT.Net.Flags.JobFlags.None;

                job.Flags |= jobDefinition.IsSorterEnabled ?
                    PoINT.Net.Flags.JobFlags.Sorter : PoINT.Net.Flags.JobFlags.None;

                // VerificationType is a bit set, so several verification flags can be set
                // together. Quick maps to AutomaticVerification, DataIntegrity to FullVerification
                // and DataCompare to CompareImage. The reverse mapping is in MapVerificationType.
                if ((jobDefinition.VerificationType & Net.VerificationType.Quick) != 0)
                {
                    job.Flags |= PoINT.Net.Flags.JobFlags.AutomaticVerification;
                }

                if ((jobDefinition.VerificationType & Net.VerificationType.DataIntegrity) != 0)
                {
                    job.Flags |= PoINT.Net.Flags.JobFlags.FullVerification;
                }

                if ((jobDefinition.VerificationType & Net.VerificationType.DataCompare) != 0)
                {
                    job.Flags |= PoINT.Net.Flags.JobFlags.CompareImage;
                }
                                
                // The client state depends on both the state and the pending action. See MapState.
                job.State = MapState(jobDefinition.State, jobDefinition.Action);
                job.ImageFile = jobDefinition.TocFilePath;
                job.IsImageFileTemporary = jobDefinition.IsTocFileTemporary;
                job.IsPrintFileTemporary = jobDefinition.IsPrintFileTemporary;
                job.IsDatFileTemporary = jobDefinition.IsDatFileTemporary;
                job.LabelType = jobDefinition.LabelType;
                job.MediaType.Type = MapMediaType(jobDefinition.MediaType);
                // The capacity is reinterpreted as unsigned, so a negative value becomes a large
                // positive number.
                job.MediaType.Capacity = (uint)jobDefinition.MediaCapacity;
                job.NumBad = jobDefinition.NumDiscErrors;
                job.NumBusy = jobDefinition.NumJobsBusy;
                job.NumCopies = jobDefinition.NumDiscs;
                job.NumDone = jobDefinition.NumJobsDone;
                // Spare discs are the discs allowed beyond the requested copies, floored at zero.
                // For example, MaxDiscs 12 and NumDiscs 10 give 2, and MaxDiscs 8 and NumDiscs 10
                // give 0. The reverse copy rebuilds MaxDiscs as spare plus copies.
                job.NumSpareDiscs = Math.Max(jobDefinition.MaxDiscs - jobDefinition.NumDiscs, 0);

                job.PrintJob.Delimiter = MapDelimiter(jobDefinition.PrintInfo.Delimiter);
                job.PrintJob.FieldNumber = jobDefinition.PrintInfo.FieldNumber;
                job.PrintJob.IncrementSerialNumber = jobDefinition.PrintInfo.IncrementSerialNumber;
                job.PrintJob.IsRotator = jobDefinition.PrintInfo.IsRotator;
                job.PrintJob.LEStartSerialNumber = jobDefinition.PrintInfo.AdvancedSerialNumber;
                job.PrintJob.PrintBefore = jobDefinition.PrintInfo.PrintBefore;
                job.PrintJob.RotationAngle = jobDefinition.PrintInfo.RotationAngle;
                job.PrintJob.StartSerialNumber = jobDefinition.PrintInfo.SerialNumber;
                job.PrintJob.Type = MapPrintType(jobDefinition.PrintInfo.Type);
                job.PrintJob.Value = jobDefinition.PrintInfo.Value;

                // Only the sub-structure for the active print type is copied, so the other data
                // blocks on the job keep their previous values. The switch is on the mapped client
                // type, and None copies nothing.
                switch (job.PrintJob.Type)
                {
                    case PoINT.Net.Enums.PrintType.AdvancedData:
                        job.PrintJob.LabelData.Computer = jobDefinition.PrintInfo.AdvancedData.Computer;
                        job.PrintJob.LabelData.File = jobDefinition.PrintInfo.AdvancedData.File;
                        job.PrintJob.LabelData.Length = jobDefinition.PrintInfo.AdvancedData.Length;
                        job.PrintJob.LabelData.Offset = jobDefinition.PrintInfo.AdvancedData.Offset;
                        job.PrintJob.LabelData.User = jobDefinition.PrintInfo.AdvancedData.User;
                        job.PrintJob.LabelData.IsOdbc = jobDefinition.PrintInfo.AdvancedData.IsODBC;
                        // Either the ODBC settings or the data file settings are copied, never
                        // both. Which one depends on IsOdbc.
                        if (job.PrintJob.LabelData.IsOdbc)
                        {                            
                            job.PrintJob.LabelData.Odbc.CmdQuery = jobDefinition.PrintInfo.AdvancedData.ODBCData.WhereClause;
                            job.PrintJob.LabelData.Odbc.UserId = jobDefinition.PrintInfo.AdvancedData.ODBCData.UserId;
                            job.PrintJob.LabelData.Odbc.UserPassword = jobDefinition.PrintInfo.AdvancedData.ODBCData.UserPwd;
                        }
                        else
                        {
                            job.PrintJob.LabelData.Data.Computer = jobDefinition.PrintInfo.AdvancedData.FileData.Computer;
                            job.PrintJob.LabelData.Data.File = jobDefinition.PrintInfo.AdvancedData.FileData.File;
                            job.PrintJob.LabelData.Data.Length = jobDefinition.PrintInfo.AdvancedData.FileData.Length;
                            job.PrintJob.LabelData.Data.Offset = jobDefinition.PrintInfo.AdvancedData.FileData.Offset;
                            job.PrintJob.LabelData.Data.User = jobDefinition.PrintInfo.AdvancedData.FileData.User;
                        }

                        break;

                    case PoINT.Net.Enums.PrintType.CommandLine:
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

                    case PoINT.Net.Enums.PrintType.CommandLineString:
                        // A CommandLineString job keeps its command text in CommandLineData.File.
                        // The reverse copy writes it back to the same field.
                        job.PrintJob.CommandLine = jobDefinition.PrintInfo.CommandLineData.File;
                        break;
                }

                // The definition's DataUser field carries the client's project file path. The
                // reverse copy maps it the same way.
                job.ProjectFile = jobDefinition.DataUser;
                job.SpareType = MapSpareType(jobDefinition.SpareType);
                // The reverse copy stores Speed as a byte, so only values from 0 to 255 survive a
                // round trip unchanged.
                job.Speed = (int)jobDefinition.Speed;
                job.TerminationTime = GetDateTime(jobDefinition.TerminationTime);
                job.Type = MapJobType(jobDefinition.Type);
                job.User = jobDefinition.User;
                job.SdkVersion = MapSdkVersion(jobDefinition.SdkVersion);

                job.Progress = MapJobProgress(jobDefinition.Progress);
                job.TotalProgressInPercent = jobDefinition.TotalProgress;
            }
            #endregion

            #region Mapping functions
            /// <summary>
            /// A bit-by-bit translation, so combined media flags keep every recognised bit. Bits
            /// that are not listed are dropped.
            /// </summary>
            public static PoINT.Net.Flags.MediaTypes MapMediaType(Net.MediaTypes mediaTypes)
            {
                PoINT.Net.Flags.MediaTypes result = PoINT.Net.Flags.MediaTypes.None;

                if ((mediaTypes & Net.MediaTypes.Recordable) != 0)
                {
                    result |= PoINT.Net.Flags.MediaTypes.Recordable;
                }

                if ((mediaTypes & Net.MediaTypes.Rewritable) != 0)
                {
                    result |= PoINT.Net.Flags.MediaTypes.Rewritable;
                }

                if ((mediaTypes & Net.MediaTypes.OverBurn) != 0)
                {
                    result |= PoINT.Net.Flags.MediaTypes.OverBurn;
                }

                if ((mediaTypes & Net.MediaTypes.Straight) != 0)
                {
                    result |= PoINT.Net.Flags.MediaTypes.Straight;
                }

                if ((mediaTypes & Net.MediaTypes.Invertible) != 0)
                {
                    result |= PoINT.Net.Flags.MediaTypes.Invertible;
                }

                if ((mediaTypes & Net.MediaTypes.Dual) != 0)
                {
                    result |= PoINT.Net.Flags.MediaTypes.Dual;
                }

                if ((mediaTypes & Net.MediaTypes.DoubleSided) != 0)
                {
                    result |= PoINT.Net.Flags.MediaTypes.DoubleSided;
                }

                if ((mediaTypes & Net.MediaTypes.HalfHeight) != 0)
                {
                    result |= PoINT.Net.Flags.MediaTypes.HalfHeight;
                }

                return result;
            }

            /// <summary>
            /// Unlisted types fall back to None.
            /// </summary>
            public static PoINT.Net.Enums.PrintType MapPrintType(Net.PrintJobType printJobType)
            {
                PoINT.Net.Enums.PrintType printType = PoINT.Net.Enums.PrintType.None;

                switch (printJobType)
                {
                    case Net.PrintJobType.AdvancedData:
                        printType = PoINT.Net.Enums.PrintType.AdvancedData;
                        break;
                    case Net.PrintJobType.CommandLine:
                        printType = PoINT.Net.Enums.PrintType.CommandLine;
                        break;
                    case Net.PrintJobType.None:
                        printType = PoINT.Net.Enums.PrintType.None;
                        break;
                    case Net.PrintJobType.Raw:
                        printType = PoINT.Net.Enums.PrintType.Raw;
                        break;
                    
                    case Net.PrintJobType.CommandLineString:
                        printType = PoINT.Net.Enums.PrintType.CommandLineString;
                        break;
                }

                return printType;
            }

            /// <summary>
            /// Unlisted delimiters fall back to Unknown.
            /// </summary>
            public static PoINT.Net.Enums.Delimiter MapDelimiter(Net.PrintDataDelimiter printDataDelimiter)
            {
                PoINT.Net.Enums.Delimiter delimiter = PoINT.Net.Enums.Delimiter.Unknown;

                switch (printDataDelimiter)
                {
                    case Net.PrintDataDelimiter.CTIBasic:
                        delimiter = PoINT.Net.Enums.Delimiter.CTIBasic;
                        break;
                    case Net.PrintDataDelimiter.SerialNumber:
                        delimiter = PoINT.Net.Enums.Delimiter.SerialNumber;
                        break;
                    case Net.PrintDataDelimiter.TabDelimiter:
                        delimiter = PoINT.Net.Enums.Delimiter.TabDelimiter;
                        break;
                    case Net.PrintDataDelimiter.Unknown:
                        delimiter = PoINT.Net.Enums.Delimiter.Unknown;
                        break;
                }

                return delimiter;
            }

            /// <summary>
            /// Unlisted job types, including None, become Undefined. The reverse mapping turns
            /// Undefined back into None.
            /// </summary>
            public static PoINT.Net.Enums.JobType MapJobType(Net.JobType jobType)
            {
                PoINT.Net.Enums.JobType result = PoINT.Net.Enums.JobType.Undefined;

                switch (jobType)
                {
                    case Net.JobType.CommandFileCopy:
                        result = PoINT.Net.Enums.JobType.CommandFileCopy;
                        break;
                    case Net.JobType.CommandFileRemove:
                        result = PoINT.Net.Enums.JobType.CommandFileRemove;
                        break;
                    case Net.JobType.CommandFileRename:
                        result = PoINT.Net.Enums.JobType.CommandFileRename;
                        break;
                    case Net.JobType.CommandPrinterConfiguration:
                        result = PoINT.Net.Enums.JobType.CommandPrinterConfiguration;
                        break;
                    case Net.JobType.CommandProcessing:
                        result = PoINT.Net.Enums.JobType.CommandProcessing;
                        break;
                    case Net.JobType.CommandSorter:
                        result = PoINT.Net.Enums.JobType.CommandSorter;
                        break;
                    case Net.JobType.Copy:
                        result = PoINT.Net.Enums.JobType.Copy;
                        break;
                    case Net.JobType.Normal:
                        result = PoINT.Net.Enums.JobType.Normal;
                        break;
                    case Net.JobType.Sdk:
                        result = PoINT.Net.Enums.JobType.Sdk;
                        break;
                    case Net.JobType.SelfTest:
                        result = PoINT.Net.Enums.JobType.SelfTest;
                        break;
                }

                return result;
            }

            /// <summary>
            /// Unlisted values default to Trash here, but the reverse mapping defaults to None.
            /// </summary>
            public static PoINT.Net.Enums.SpareType MapSpareType(Net.SpareType spareType)
            {
                PoINT.Net.Enums.SpareType result = PoINT.Net.Enums.SpareType.Trash;

                switch (spareType)
                {
                    case Net.SpareType.CopyTrash:
                        result = PoINT.Net.Enums.SpareType.CopyTrash;
                        break;
                    case Net.SpareType.None:
                        result = PoINT.Net.Enums.SpareType.None;
                        break;
                    case Net.SpareType.Trash:
                        result = PoINT.Net.Enums.SpareType.Trash;
                        break;
                }

                return result;
            }

            /// <summary>
            /// Maps the service state together with the pending action onto the client's state.
            /// Unlisted states become Undefined.
            /// </summary>
            public static PoINT.Net.Enums.JobState MapState(Net.JobState jobState, Net.Action action)
            {
                PoINT.Net.Enums.JobState result = PoINT.Net.Enums.JobState.Undefined;

                switch (jobState)
                {
                    case Net.JobState.Ready:
                        result = PoINT.Net.Enums.JobState.Ready;
                        break;
                    // The service's Error state is reported to the client as a stopped process,
                    // not as a distinct error state.
                    case Net.JobState.Error:
                        result = PoINT.Net.Enums.JobState.ProcessStopped;
                        break;
                    case Net.JobState.WaitForEject:
                        result = PoINT.Net.Enums.JobState.HotFolderReady;
                        break;
                    // Removed, Finished and StopNext are all reported as finished, so the client
                    // cannot tell them apart.
                    case Net.JobState.Removed:
                    case Net.JobState.Finished:
                    case Net.JobState.StopNext:
                        result = PoINT.Net.Enums.JobState.ProcessFinished;
                        break;
                    case Net.JobState.HotFolder:
                        result = PoINT.Net.Enums.JobState.ProcessRunning;
                        break;
                    // For a paused job, an Eject or EjectTest action means the job is waiting on a
                    // disc. That wait is reported as a temporary pause, with a separate value for
                    // a test disc.
                    case Net.JobState.Paused:
                        if (action == Net.Action.Eject)
                        {
                            result = PoINT.Net.Enums.JobState.ProcessPausedTemporarily;
                        }
                        else if (action == Net.Action.EjectTest)
                        {
                            result = PoINT.Net.Enums.JobState.ProcessPausedTemporarilyOnTestDisc;
                        }
                        else
                        {
                            result = PoINT.Net.Enums.JobState.ProcessPaused;
                        }

                        break;
                    // An active job with a pending Eject or EjectTest is also reported as
                    // temporarily paused, not as started.
                    case Net.JobState.Active:
                        if (action == Net.Action.Eject)
                        {
                            result = PoINT.Net.Enums.JobState.ProcessPausedTemporarily;
                        }
                        else if (action == Net.Action.EjectTest)
                        {
                            result = PoINT.Net.Enums.JobState.ProcessPausedTemporarilyOnTestDisc;
                        }
                        else
                        {
                            result = PoINT.Net.Enums.JobState.ProcessStarted;
                        }
                        break;
                    case Net.JobState.HotfolderPause:
                        if (action == Net.Action.Eject)
                        {
                            result = PoINT.Net.Enums.JobState.HotFolderPausedTemporarily;
                        }
                        else if (action == Net.Action.EjectTest)
                        {
                            result = PoINT.Net.Enums.JobState.HotFolderPausedTemporarilyOnTestDisc;
                        }
                        else
                        {
                            result = PoINT.Net.Enums.JobState.HotFolderPaused;
                        }
                        break;
                    case Net.JobState.PrintHandoff:
                        if (action == Net.Action.Eject)
                        {
                            result = PoINT.Net.Enums.JobState.PrintHandoffPausedTemporarily;
                        }
                        else if (action == Net.Action.EjectTest)
                        {
                            result = PoINT.Net.Enums.JobState.PrintHandoffPausedTemporarilyOnTestDisc;
                        }
                        else
                        {
                            result = PoINT.Net.Enums.JobState.PrintHandoffPaused;
                        }
                        break;
                    // Both a stop and an operator cancel show up as canceled.
                    case Net.JobState.Stopped:
                    case Net.JobState.CanceledByOperator:
                        result = PoINT.Net.Enums.JobState.ProcessCanceled;
                        break;
                    // Deleted jobs have no client state and are reported as Undefined.
                    case Net.JobState.Deleted:
                        result = PoINT.Net.Enums.JobState.Undefined;
                        break;
                }

                return result;
            }

            /// <summary>
            /// Unlisted errors become None. The reverse mapping sends DiscLid to None as well.
            /// </summary>
            public static PoINT.Net.Enums.ExecutionError MapExecutionError(Net.ExecutionError executionError)
            {
                PoINT.Net.Enums.ExecutionError result = PoINT.Net.Enums.ExecutionError.None;

                switch (executionError)
                {
                    case Net.ExecutionError.BadInputDat:
                        result = PoINT.Net.Enums.ExecutionError.BadInputDat;
                        break;
                    case Net.ExecutionError.BadInputFiles:
                        result = PoINT.Net.Enums.ExecutionError.BadInputFiles;
                        break;
                    case Net.ExecutionError.BadInputOdbc:
                        result = PoINT.Net.Enums.ExecutionError.BadInputOdbc;
                        break;
                    case Net.ExecutionError.BackupMedia:
                        result = PoINT.Net.Enums.ExecutionError.BackupMedia;
                        break;
                    case Net.ExecutionError.BadMedia:
                        result = PoINT.Net.Enums.ExecutionError.BadMedia;
                        break;
                    case Net.ExecutionError.CanceledByOperator:
                        result = PoINT.Net.Enums.ExecutionError.CanceledByOperator;
                        break;
                    case Net.ExecutionError.CommSrvInitFailure:
                        result = PoINT.Net.Enums.ExecutionError.CommSrvInitFailure;
                        break;
                    case Net.ExecutionError.CreateImage:
                        result = PoINT.Net.Enums.ExecutionError.CreateImage;
                        break;
                    case Net.ExecutionError.DelayingMedia:
                        result = PoINT.Net.Enums.ExecutionError.DelayingMedia;
                        break;
                    case Net.ExecutionError.DVDMediaError:
                        result = PoINT.Net.Enums.ExecutionError.DVDMediaError;
                        break;
                    case Net.ExecutionError.InkRibbonError:
                        result = PoINT.Net.Enums.ExecutionError.InkRibbonError;
                        break;
                    case Net.ExecutionError.LightScribe:
                        result = PoINT.Net.Enums.ExecutionError.LightScribe;
                        break;
                    case Net.ExecutionError.LoadImage:
                        result = PoINT.Net.Enums.ExecutionError.LoadImage;
                        break;
                    case Net.ExecutionError.MaxBuffer:
                        result = PoINT.Net.Enums.ExecutionError.MaxBuffer;
                        break;
                    case Net.ExecutionError.NoHotFolderFound:
                        result = PoINT.Net.Enums.ExecutionError.NoHotFolderFound;
                        break;
                    case Net.ExecutionError.PrintEmbFailure:
                        result = PoINT.Net.Enums.ExecutionError.PrintEmbFailure;
                        break;
                    case Net.ExecutionError.PrintProcess:
                        result = PoINT.Net.Enums.ExecutionError.PrintProcess;
                        break;
                    case Net.ExecutionError.PrintSrvInitFailure:
                        result = PoINT.Net.Enums.ExecutionError.PrintSrvInitFailure;
                        break;
                    case Net.ExecutionError.ProcessingCommand:
                        result = PoINT.Net.Enums.ExecutionError.ProcessingCommand;
                        break;
                    case Net.ExecutionError.RasterizeFile:
                        result = PoINT.Net.Enums.ExecutionError.RasterizeFile;
                        break;
                    case Net.ExecutionError.RecorderProcess:
                        result = PoINT.Net.Enums.ExecutionError.RecorderProcess;
                        break;
                    case Net.ExecutionError.ResetDrive:
                        result = PoINT.Net.Enums.ExecutionError.ResetDrive;
                        break;
                    case Net.ExecutionError.ResourceNotFound:
                        result = PoINT.Net.Enums.ExecutionError.ResourceNotFound;
                        break;
                    case Net.ExecutionError.ResourceRunOut:
                        result = PoINT.Net.Enums.ExecutionError.ResourceRunOut;
                        break;
                    case Net.ExecutionError.SpareMedia:
                        result = PoINT.Net.Enums.ExecutionError.SpareMedia;
                        break;
                    case Net.ExecutionError.TocLimit:
                        result = PoINT.Net.Enums.ExecutionError.TocLimit;
                        break;
                    case Net.ExecutionError.TooFastMedia:
                        result = PoINT.Net.Enums.ExecutionError.TooFastMedia;
                        break;
                    case Net.ExecutionError.Transportation:
                        result = PoINT.Net.Enums.ExecutionError.Transportation;
                        break;
                }

                return result;
            }

            public static PoINT.Net.Enums.DefectManagement MapDefectManagement(Net.DefectManagement defectManagement)
            {
                PoINT.Net.Enums.DefectManagement result = PoINT.Net.Enums.DefectManagement.None;

                switch (defectManagement)
                {
                    case Net.DefectManagement.Running:
                        result = PoINT.Net.Enums.DefectManagement.Running;
                        break;
                    case Net.DefectManagement.Arm:
                        result = PoINT.Net.Enums.DefectManagement.Arm;
                        break;
                    case Net.DefectManagement.None:
                        result = PoINT.Net.Enums.DefectManagement.None;
                        break;
                }

                return result;
            }

            /// <summary>
            /// Converts a UTC FILETIME value to a DateTime. The value 0 means unset and becomes
            /// DateTime.MinValue, matching GetFileTime in the other direction.
            /// </summary>
            public static DateTime GetDateTime(ulong fileTime)
            {
                DateTime result = DateTime.MinValue;

                if (fileTime > 0)
                {
                    try
                    {
                        // Values above long.MaxValue turn negative when cast, and those, like
                        // values past DateTime.MaxValue, throw ArgumentOutOfRangeException. The
                        // caught exception leaves the result at MinValue.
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
            /// Unknown values fall through to None.
            /// </summary>
            internal static PoINT.Net.Enums.Progress MapJobProgress(Net.JobProgress jobProgress)
            {
                PoINT.Net.Enums.Progress progress = PoINT.Net.Enums.Progress.None; //0

                switch (jobProgress)
                {
                    case Net.JobProgress.TocReadProgress: //3
                        progress = PoINT.Net.Enums.Progress.TocReadProgress; //3
                        break;
                    case Net.JobProgress.TocParsingStart: //1
                        progress = PoINT.Net.Enums.Progress.TocParsingStart; //1
                        break;
                    case Net.JobProgress.TocParsingDone: //2
                        progress = PoINT.Net.Enums.Progress.TocParsingDone; //2
                        break;
                    case Net.JobProgress.Converting: //8
                        progress = PoINT.Net.Enums.Progress.Converting; //8
                        break;
                    case Net.JobProgress.ResourceLoadingStart://4
                        progress = PoINT.Net.Enums.Progress.ResourceLoadingStart; //4
                        break;
                    case Net.JobProgress.ResourceLoadingDone://7
                        progress = PoINT.Net.Enums.Progress.ResourceLoadingDone; //7
                        break;
                    case Net.JobProgress.ResourceLoadingProgress://5
                        progress = PoINT.Net.Enums.Progress.ResourceLoadingProgress; //5
                        break;
                    case Net.JobProgress.WaitingForMediaToBeEjected://6
                        progress = PoINT.Net.Enums.Progress.WaitingForMediaToBeEjected; //6
                        break;
                    case Net.JobProgress.None:
                    default:
                        progress = PoINT.Net.Enums.Progress.None; //0
                        break;
                }

                return progress;
            }

            /// <summary>
            /// Only SDK_2010 is carried across. Every other value becomes None.
            /// </summary>
            internal static PoINT.Net.Enums.SdkVersion MapSdkVersion(Net.SdkVersion sdkVersion)
            {
                PoINT.Net.Enums.SdkVersion sdkSw = PoINT.Net.Enums.SdkVersion.None;

                switch (sdkVersion)
                {
                    case Net.SdkVersion.SDK_2010:
                        sdkSw = PoINT.Net.Enums.SdkVersion.SDK_2010;
                        break;
                    case Net.SdkVersion.None:
                    default:
                        sdkSw = PoINT.Net.Enums.SdkVersion.None;
                        break;
                }

                return sdkSw;
            }
            #endregion
        }

        /// <summary>
        /// Converts the client's Job into the service's JobDefinition. The constructor is private
        /// because the class only holds static members.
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
            /// A null argument on either side leaves the target untouched. The job number is never
            /// written.
            /// </summary>
            internal static void Copy(PoINT.Net.Job job, Net.JobDefinition jobDefinition)
            {
                if (jobDefinition != null && job != null)
                {
                    jobDefinition.Computer = job.Computer;
                    jobDefinition.StartTime = GetFileTime(job.CreationTime);
                    jobDefinition.DefectManagement = MapDefectManagement(job.DefectManagement);
                    // Every definition produced from a client job is marked Explicit.
                    jobDefinition.Explicit = true;
                    // Unlike the forward copy, these booleans are assigned outright, so a flag
                    // missing on the job clears the option in the definition.
                    jobDefinition.IsBurnProofEnabled = ((job.Flags & PoINT.Net.Flags.JobFlags.BurnProof) != 0);
                    jobDefinition.IsSimulationEnabled = ((job.Flags & PoINT.Net.Flags.JobFlags.Simulation) != 0);
                    jobDefinition.IsSorterEnabled = ((job.Flags & PoINT.Net.Flags.JobFlags.Sorter) != 0);
                    jobDefinition.VerificationType = MapVerificationType(job.Flags);
                    jobDefinition.TocFilePath = job.ImageFile;
                    // The client has one temporary flag per file, and it sets both the local and
                    // the temporary property for that file.
                    jobDefinition.IsTocFileLocal = job.IsImageFileTemporary;
                    jobDefinition.IsTocFileTemporary = job.IsImageFileTemporary;
                    jobDefinition.IsPrintFileLocal = job.IsPrintFileTemporary;
                    jobDefinition.IsPrintFileTemporary = job.IsPrintFileTemporary;
                    jobDefinition.IsDatFileLocal = job.IsDatFileTemporary;
                    jobDefinition.IsDatFileTemporary = job.IsDatFileTemporary;
                    jobDefinition.LabelType = job.LabelType;
                    jobDefinition.MediaType = MapMediaType(job.MediaType.Type);
                    // Capacity is cast from unsigned to int, so values above int.MaxValue become
                    // negative.
                    jobDefinition.MediaCapacity = (int)job.MediaType.Capacity;
                    jobDefinition.NumDiscs = job.NumCopies;
                    // The inverse of the spare-disc calculation. For example, 10 copies and 2
                    // spares give MaxDiscs 12.
                    jobDefinition.MaxDiscs = job.NumSpareDiscs + job.NumCopies;

                    jobDefinition.PrintInfo.Delimiter = MapDelimiter(job.PrintJob.Delimiter);
                    jobDefinition.PrintInfo.FieldNumber = job.PrintJob.FieldNumber;
                    jobDefinition.PrintInfo.IncrementSerialNumber = job.PrintJob.IncrementSerialNumber;
                    jobDefinition.PrintInfo.IsRotator = job.PrintJob.IsRotator;
                    jobDefinition.PrintInfo.AdvancedSerialNumber = job.PrintJob.LEStartSerialNumber;
                    jobDefinition.PrintInfo.PrintBefore = job.PrintJob.PrintBefore;
                    jobDefinition.PrintInfo.RotationAngle = job.PrintJob.RotationAngle;
                    jobDefinition.PrintInfo.SerialNumber = job.PrintJob.StartSerialNumber;
                    jobDefinition.PrintInfo.Type = MapPrintType(job.PrintJob.Type);
                    jobDefinition.PrintInfo.Value = job.PrintJob.Value;
                    jobDefinition.PID = job.ProcessID;

                    // As in the forward copy, only the block for the active print type is written,
                    // and None writes nothing.
                    switch (job.PrintJob.Type)
                    {
                        case PoINT.Net.Enums.PrintType.AdvancedData:
                            jobDefinition.PrintInfo.AdvancedData.Computer = job.PrintJob.LabelData.Computer;
                            jobDefinition.PrintInfo.AdvancedData.File = job.PrintJob.LabelData.File;
                            jobDefinition.PrintInfo.AdvancedData.Length = job.PrintJob.LabelData.Length;
                            jobDefinition.PrintInfo.AdvancedData.Offset = job.PrintJob.LabelData.Offset;
                            jobDefinition.PrintInfo.AdvancedData.User = job.PrintJob.LabelData.User;
                            jobDefinition.PrintInfo.AdvancedData.IsODBC = job.PrintJob.LabelData.IsOdbc;
                            // The IsODBC value already copied decides whether the ODBC settings or
                            // the file settings are written.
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

                        case PoINT.Net.Enums.PrintType.CommandLine:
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

                        case PoINT.Net.Enums.PrintType.CommandLineString:
                            // A command string shares CommandLineData.File with the command-line
                            // print file.
                            jobDefinition.PrintInfo.CommandLineData.File = job.PrintJob.CommandLine;
                            break;
                    }
                    jobDefinition.DataUser = job.ProjectFile;
                    jobDefinition.SpareType = MapSpareType(job.SpareType);
                    // Speed is stored as a byte. Values outside 0 to 255 do not survive the
                    // conversion unchanged.
                    jobDefinition.Speed = (byte)job.Speed;
                    jobDefinition.TerminationTime = GetFileTime(job.TerminationTime);
                    jobDefinition.Type = MapJobType(job.Type);
                    jobDefinition.User = job.User;
                    jobDefinition.SdkVersion = MapSdkVersion(job.SdkVersion);
                    // PjlFilePath is only written in this direction. The forward copy does not set
                    // it on the client job.
                    jobDefinition.PjlFilePath = job.PjlFilePath;

                    jobDefinition.Progress = MapToJobProgress(job.Progress);
                    jobDefinition.TotalProgress = job.TotalProgressInPercent;

                    // Temporary workaround: map empty projects as sdk projects for now
                    if (job.Type == PoINT.Net.Enums.JobType.CommandProcessing && string.IsNullOrEmpty(job.ImageFile) 
                        && string.IsNullOrEmpty(job.ProjectFile))
                    {
                        // A processing-command job with neither an image file nor a project file
                        // is marked as a Dummy SDK project. Jobs that have either file keep the
                        // definition's existing SdkProjectKind.
                        jobDefinition.SdkProjectKind = Net.ProjectKind.Dummy;
                    }
                }
            }

            /// <summary>
            /// Builds the verification bit set from the job flags. AutomaticVerification sets
            /// Quick, FullVerification adds DataIntegrity and CompareImage adds DataCompare, so all
            /// three can combine.
            /// </summary>
            internal static Net.VerificationType MapVerificationType(PoINT.Net.Flags.JobFlags jobFlags)
            {
                Net.VerificationType verificationType = Net.VerificationType.None;

                if ((jobFlags & PoINT.Net.Flags.JobFlags.AutomaticVerification) != 0)
                {
                    verificationType = Net.VerificationType.Quick;
                }

                if ((jobFlags & PoINT.Net.Flags.JobFlags.FullVerification) != 0)
                {
                    verificationType |= Net.VerificationType.DataIntegrity;
                }

                if ((jobFlags & PoINT.Net.Flags.JobFlags.CompareImage) != 0)
                {
                    verificationType |= Net.VerificationType.DataCompare;
                }

                return verificationType;
            }

            /// <summary>
            /// DateTime.MinValue means unset and becomes 0. Dates earlier than the FILETIME epoch
            /// throw ArgumentOutOfRangeException and also give 0.
            /// </summary>
            internal static ulong GetFileTime(DateTime dateTime)
            {
                ulong fileTime = 0;

                if (dateTime != DateTime.MinValue)
                {
                    try
                    {
                        // ToFileTimeUtc converts the date to UTC when its Kind is not Utc. The
                        // stored value is therefore always a UTC FILETIME.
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
                Net.DefectManagement result = Net.DefectManagement.None;

                switch (defectManagement)
                {
                    case PoINT.Net.Enums.DefectManagement.None:
                        result = Net.DefectManagement.None;
                        break;
                    case PoINT.Net.Enums.DefectManagement.Running:
                        result = Net.DefectManagement.Running;
                        break;
                    case PoINT.Net.Enums.DefectManagement.Arm:
                        result = Net.DefectManagement.Arm;
                        break;
                }

                return result;
            }

            internal static Net.ExecutionError MapExecutionError(PoINT.Net.Enums.ExecutionError executionError)
            {
                Net.ExecutionError result = Net.ExecutionError.None;

                switch (executionError)
                {
                    case PoINT.Net.Enums.ExecutionError.None:
                        result = Net.ExecutionError.None;
                        break;
                    case PoINT.Net.Enums.ExecutionError.BadInputDat:
                        result = Net.ExecutionError.BadInputDat;
                        break;
                    case PoINT.Net.Enums.ExecutionError.BadInputFiles:
                        result = Net.ExecutionError.BadInputFiles;
                        break;
                    case PoINT.Net.Enums.ExecutionError.BadInputOdbc:
                        result = Net.ExecutionError.BadInputOdbc;
                        break;
                    case PoINT.Net.Enums.ExecutionError.BackupMedia:
                        result = Net.ExecutionError.BackupMedia;
                        break;
                    case PoINT.Net.Enums.ExecutionError.BadMedia:
                        result = Net.ExecutionError.BadMedia;
                        break;
                    case PoINT.Net.Enums.ExecutionError.CanceledByOperator:
                        result = Net.ExecutionError.CanceledByOperator;
                        break;
                    case PoINT.Net.Enums.ExecutionError.CommSrvInitFailure:
                        result = Net.ExecutionError.CommSrvInitFailure;
                        break;
                    case PoINT.Net.Enums.ExecutionError.CreateImage:
                        result = Net.ExecutionError.CreateImage;
                        break;
                    case PoINT.Net.Enums.ExecutionError.DelayingMedia:
                        result = Net.ExecutionError.DelayingMedia;
                        break;
                    case PoINT.Net.Enums.ExecutionError.DVDMediaError:
                        result = Net.ExecutionError.DVDMediaError;
                        break;
                    case PoINT.Net.Enums.ExecutionError.InkRibbonError:
                        result = Net.ExecutionError.InkRibbonError;
                        break;
                    case PoINT.Net.Enums.ExecutionError.LightScribe:
                        result = Net.ExecutionError.LightScribe;
                        break;
                    case PoINT.Net.Enums.ExecutionError.LoadImage:
                        result = Net.ExecutionError.LoadImage;
                        break;
                    case PoINT.Net.Enums.ExecutionError.MaxBuffer:
                        result = Net.ExecutionError.MaxBuffer;
                        break;
                    case PoINT.Net.Enums.ExecutionError.NoHotFolderFound:
                        result = Net.ExecutionError.NoHotFolderFound;
                        break;
                    case PoINT.Net.Enums.ExecutionError.PrintEmbFailure:
                        result = Net.ExecutionError.PrintEmbFailure;
                        break;
                    case PoINT.Net.Enums.ExecutionError.PrintProcess:
                        result = Net.ExecutionError.PrintProcess;
                        break;
                    case PoINT.Net.Enums.ExecutionError.PrintSrvInitFailure:
                        result = Net.ExecutionError.PrintSrvInitFailure;
                        break;
                    case PoINT.Net.Enums.ExecutionError.ProcessingCommand:
                        result = Net.ExecutionError.ProcessingCommand;
                        break;
                    case PoINT.Net.Enums.ExecutionError.RasterizeFile:
                        result = Net.ExecutionError.RasterizeFile;
                        break;
                    case PoINT.Net.Enums.ExecutionError.RecorderProcess:
                        result = Net.ExecutionError.RecorderProcess;
                        break;
                    case PoINT.Net.Enums.ExecutionError.ResetDrive:
                        result = Net.ExecutionError.ResetDrive;
                        break;
                    case PoINT.Net.Enums.ExecutionError.ResourceNotFound:
                        result = Net.ExecutionError.ResourceNotFound;
                        break;
                    case PoINT.Net.Enums.ExecutionError.ResourceRunOut:
                        result = Net.ExecutionError.ResourceRunOut;
                        break;
                    case PoINT.Net.Enums.ExecutionError.SpareMedia:
                        result = Net.ExecutionError.SpareMedia;
                        break;
                    case PoINT.Net.Enums.ExecutionError.TocLimit:
                        result = Net.ExecutionError.TocLimit;
                        break;
                    case PoINT.Net.Enums.ExecutionError.TooFastMedia:
                        result = Net.ExecutionError.TooFastMedia;
                        break;
                    case PoINT.Net.Enums.ExecutionError.Transportation:
                        result = Net.ExecutionError.Transportation;
                        break;
                    // DiscLid has no service counterpart and stays None.
                    case PoINT.Net.Enums.ExecutionError.DiscLid:
                        break;
                }

                return result;
            }

            internal static Net.MediaTypes MapMediaType(PoINT.Net.Flags.MediaTypes mediaTypes)
            {
                Net.MediaTypes petraMediaTypes = Net.MediaTypes.None;

                // This is a switch on exact values, not a bit-by-bit mapping. A combination such
                // as Recordable with Dual matches no case and becomes None, unlike the forward
                // MapMediaType, which keeps every bit.
                switch (mediaTypes)
                {
                    case PoINT.Net.Flags.MediaTypes.None:
                        petraMediaTypes = Net.MediaTypes.None;
                        break;
                    case PoINT.Net.Flags.MediaTypes.Recordable:
                        petraMediaTypes = Net.MediaTypes.Recordable;
                        break;
                    case PoINT.Net.Flags.MediaTypes.Rewritable:
                        petraMediaTypes = Net.MediaTypes.Rewritable;
                        break;
                    case PoINT.Net.Flags.MediaTypes.OverBurn:
                        petraMediaTypes = Net.MediaTypes.OverBurn;
                        break;
                    case PoINT.Net.Flags.MediaTypes.Straight:
                        petraMediaTypes = Net.MediaTypes.Straight;
                        break;
                    case PoINT.Net.Flags.MediaTypes.Invertible:
                        petraMediaTypes = Net.MediaTypes.Invertible;
                        break;
                    case PoINT.Net.Flags.MediaTypes.Dual:
                        petraMediaTypes = Net.MediaTypes.Dual;
                        break;
                    case PoINT.Net.Flags.MediaTypes.DoubleSided:
                        petraMediaTypes = Net.MediaTypes.DoubleSided;
                        break;
                    case PoINT.Net.Flags.MediaTypes.HalfHeight:
                        petraMediaTypes = Net.MediaTypes.HalfHeight;
                        break;
                }

                return petraMediaTypes;
            }

            internal static Net.PrintDataDelimiter MapDelimiter(PoINT.Net.Enums.Delimiter delimiter)
            {
                Net.PrintDataDelimiter printDataDelimiter = Net.PrintDataDelimiter.Unknown;

                switch (delimiter)
                {
                    case PoINT.Net.Enums.Delimiter.CTIBasic:
                        printDataDelimiter = Net.PrintDataDelimiter.CTIBasic;
                        break;
                    case PoINT.Net.Enums.Delimiter.SerialNumber:
                        printDataDelimiter = Net.PrintDataDelimiter.SerialNumber;
                        break;
                    case PoINT.Net.Enums.Delimiter.TabDelimiter:
                        printDataDelimiter = Net.PrintDataDelimiter.TabDelimiter;
                        break;
                    case PoINT.Net.Enums.Delimiter.Unknown:
                        printDataDelimiter = Net.PrintDataDelimiter.Unknown;
                        break;
                }

                return printDataDelimiter;
            }

            internal static Net.PrintJobType MapPrintType(PoINT.Net.Enums.PrintType printType)
            {
                Net.PrintJobType result = Net.PrintJobType.None;

                switch (printType)
                {

                    case PoINT.Net.Enums.PrintType.None:
                        result = Net.PrintJobType.None;
                        break;
                    case PoINT.Net.Enums.PrintType.Raw:
                        result = Net.PrintJobType.Raw;
                        break;
                    case PoINT.Net.Enums.PrintType.AdvancedData:
                        result = Net.PrintJobType.AdvancedData;
                        break;
                    case PoINT.Net.Enums.PrintType.CommandLine:
                        result = Net.PrintJobType.CommandLine;
                        break;
                    case PoINT.Net.Enums.PrintType.CommandLineString:
                        result = Net.PrintJobType.CommandLineString;
                        break;
                }

                return result;
            }

            internal static Net.SpareType MapSpareType(PoINT.Net.Enums.SpareType spareType)
            {
                // Unlisted values become None here, while the forward mapping defaults to Trash.
                Net.SpareType result = Net.SpareType.None;

                switch (spareType)
                {
                    case PoINT.Net.Enums.SpareType.None:
                        result = Net.SpareType.None;
                        break;
                    case PoINT.Net.Enums.SpareType.CopyTrash:
                        result = Net.SpareType.CopyTrash;
                        break;
                    case PoINT.Net.Enums.SpareType.Trash:
                        result = Net.SpareType.Trash;
                        break;
                }

                return result;
            }

            internal static Net.JobType MapJobType(PoINT.Net.Enums.JobType jobType)
            {
                Net.JobType result = Net.JobType.None;

                switch (jobType)
                {

                    case PoINT.Net.Enums.JobType.Undefined:
                        result = Net.JobType.None;
                        break;
                    case PoINT.Net.Enums.JobType.Normal:
                        result = Net.JobType.Normal;
                        break;
                    case PoINT.Net.Enums.JobType.SelfTest:
                        result = Net.JobType.SelfTest;
                        break;
                    case PoINT.Net.Enums.JobType.CommandFileRename:
                        result = Net.JobType.CommandFileRename;
                        break;
                    case PoINT.Net.Enums.JobType.CommandFileRemove:
                        result = Net.JobType.CommandFileRemove;
                        break;
                    case PoINT.Net.Enums.JobType.CommandFileCopy:
                        result = Net.JobType.CommandFileCopy;
                        break;
                    case PoINT.Net.Enums.JobType.CommandPrinterConfiguration:
                        result = Net.JobType.CommandPrinterConfiguration;
                        break;
                    case PoINT.Net.Enums.JobType.Copy:
                        result = Net.JobType.Copy;
                        break;
                    case PoINT.Net.Enums.JobType.Sdk:
                        result = Net.JobType.Sdk;
                        break;
                    case PoINT.Net.Enums.JobType.CommandSorter:
                        result = Net.JobType.CommandSorter;
                        break;
                    case PoINT.Net.Enums.JobType.CommandProcessing:
                        result = Net.JobType.CommandProcessing;
                        break;
                }

                return result;
            }

            /// <summary>
            /// Each value maps to its namesake, and unknown values become None.
            /// </summary>
            internal static Net.JobProgress MapToJobProgress(PoINT.Net.Enums.Progress progress)
            {
                Net.JobProgress jobProgress = Net.JobProgress.None;

                switch (progress)
                {
                    case PoINT.Net.Enums.Progress.None: // 0
                        jobProgress = Net.JobProgress.None;
                        break;
                    case PoINT.Net.Enums.Progress.TocReadProgress: //3 
                        jobProgress = Net.JobProgress.TocReadProgress;
                        break;
                    case PoINT.Net.Enums.Progress.TocParsingStart:  // 1
                        jobProgress = Net.JobProgress.TocParsingStart;
                        break;
                    case PoINT.Net.Enums.Progress.TocParsingDone: // 2
                        jobProgress = Net.JobProgress.TocParsingDone;
                        break;
                    case PoINT.Net.Enums.Progress.Converting: // 8
                        jobProgress = Net.JobProgress.Converting;
                        break;
                    case PoINT.Net.Enums.Progress.ResourceLoadingStart:// 4
                        jobProgress = Net.JobProgress.ResourceLoadingStart;
                        break;
                    case PoINT.Net.Enums.Progress.ResourceLoadingDone:// 7
                        jobProgress = Net.JobProgress.ResourceLoadingDone;
                        break;
                    case PoINT.Net.Enums.Progress.ResourceLoadingProgress://5
                        jobProgress = Net.JobProgress.ResourceLoadingProgress;
                        break;
                    case PoINT.Net.Enums.Progress.WaitingForMediaToBeEjected://6
                        jobProgress = Net.JobProgress.WaitingForMediaToBeEjected;
                        break;
                    default:
                        jobProgress = Net.JobProgress.None;
                        break;
                }

                return jobProgress;
            }

            /// <summary>
            /// Only SDK_2010 is carried across. Every other value becomes None.
            /// </summary>
            internal static Net.SdkVersion MapSdkVersion(PoINT.Net.Enums.SdkVersion sdkVersion)
            {
                Net.SdkVersion sdkSw = Net.SdkVersion.None;

                switch (sdkVersion)
                {
                    case PoINT.Net.Enums.SdkVersion.SDK_2010:
                        sdkSw = Net.SdkVersion.SDK_2010;
                        break;
                    case PoINT.Net.Enums.SdkVersion.None:
                    default:
                        sdkSw = Net.SdkVersion.None;
                        break;
                }

                return sdkSw;

            }
            #endregion
        }
        #endregion
    }
}
