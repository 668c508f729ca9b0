using System;
using System.Collections.Generic;

namespace PoINT.Net
{
    /// <summary>
    /// The object defining a job sent to or received from the server.
    /// </summary>
    [Serializable()]
    public sealed class Job
    {
        /// <summary>
        /// The uniquely defined identifier for a job. The client should not care about this id.
        /// It is reported to the client when a job is getting printed and used internally in the
        /// server to get status information about a job corresponding to a specific printer
        /// instance.
        /// </summary>
        [Serializable()]
        public sealed class JobId : ServerInfo
        {
            /// <summary>
            /// The job number is zero based per server
            /// </summary>
            private int _jobNumber;

            /// <summary>
            /// Creates a new job Id
            /// </summary>
            /// <param name="jobNumber">The job number</param>
            /// <param name="serverInfo">The server that job belongs to</param>
            public JobId(ServerInfo serverInfo, int jobNumber)
                : base(serverInfo)
            {
                // The job number is stored as given and is not checked; with the server part it
                // makes up the whole identity used by IsEqual.
                _jobNumber = jobNumber;
            }

            /// <summary>
            /// Copy ctor
            /// </summary>
            /// <param name="other">The object to be copied</param>
            public JobId(JobId other)
                : base(other)
            {
                // The base copy constructor throws ArgumentNullException when other is null, so
                // this line is reached only with a valid source.
                _jobNumber = other._jobNumber;
            }
            /// <summary>
            /// Ctor used by .NET remoting
            /// </summary>
            /// <param name="serverComputerName">Name of the server computer name</param>
            /// <param name="serverComputerID">The server computer ID</param>
            /// <param name="serverInstanceNumber">The server instance number</param>
            /// <param name="jobNumber">The job number</param>
            public JobId(string serverComputerName, long serverComputerID, int serverInstanceNumber, int jobNumber)
                : base(serverComputerName, serverComputerID, serverInstanceNumber)
            {
                _jobNumber = jobNumber;
            }

            /// <summary>
            /// The job number.
            /// </summary>
            public int JobNumber
            {
                get { return _jobNumber; }
            }

            /// <summary>
            /// Checks whether the current object is equal to another one.
            /// </summary>
            /// <param name="other">The other object.</param>
            /// <returns>true if both objects are equal, otherwise false. false, if other is null.</returns>
            public bool IsEqual(JobId other)
            {
                bool isEqual = false;

                if (other != null)
                {
                    // Two ids are equal only when the server name (ignoring case), server ID,
                    // instance number and job number all match.
                    if (base.IsEqual(other) && _jobNumber == other._jobNumber)
                    {
                        isEqual = true;
                    }
                }
                return isEqual;
            }

            internal void Copy(JobId jobId)
            {
                // A null source leaves this id unchanged instead of clearing it.
                if (jobId != null)
                {
                    base.Copy(jobId);
                    this._jobNumber = jobId._jobNumber;
                }
            }

            /// <summary>
            /// Converts the object to a string.
            /// </summary>
            /// <returns>The object as a string.</returns>
            public override string ToString()
            {
                // Example: "Computer: HOST (5), Instance: 0, Job Number: 3".
                return String.Format("{0}, Job Number: {1}", base.ToString(), _jobNumber);
            }
        }

        private MediaType m_mediaType = null;
        private string m_user = null;
        private string m_computer = null;
        private string m_file = null;
        private string m_projectFile = null;
        private int m_speed;
        private Enums.JobType m_jobType;
        private PrintJob m_printJob = null;
        private Flags.JobFlags m_jobFlags;
        private uint m_inputBin = 0;
        private uint m_outputBin = 0;
        private int m_labelType = 0;
        private bool m_bIsImageFileTemporary = false;
        private bool m_bIsPrintFileTemporary = false;
        private bool m_bIsDatFileTemporary = false;
        private Enums.JobState m_state;
        private Enums.ExecutionError m_executionError;
        private Enums.DefectManagement m_defectManagement;
        private int m_processID = 0;
        private int m_numCopies = 0;
        private int m_numBusy = 0;
        private int m_numDone = 0;
        private int m_numBad = 0;
        private int m_numSpareDiscs = 0;
        private Enums.SpareType m_spareType;
        private DateTime m_creationTime = DateTime.MinValue;
        private DateTime m_terminationTime = DateTime.MinValue;
        private JobId m_jobId = null;
        private JobId m_masterJobId = null;
        private Enums.SdkVersion m_sdkVersion;
        private string m_PjlFilePath;
        private Enums.Progress m_progress;
        private uint m_totalProgressInProgress = 0;
        /// <summary>
        /// Default ctor
        /// </summary>
        public Job() : this((JobId)null) { }
        /// <summary>
        /// Creates a new job with the given id
        /// </summary>
        public Job(JobId jobId)
        {
            // A new job has no id yet, but MediaType and PrintJob are always created so that Copy
            // and PrintFields can use them on a fresh job without a null check.
            m_jobId = jobId;
            m_mediaType = new MediaType();
            m_printJob = new PrintJob();
        }
        /// <summary>
        /// Gets the user (account) for this job. This property must be set before calling <code>AddPrintJob</code>
        /// </summary>
        public string User
        {
            get { return m_user; }
            set { m_user = value; }
        }

        /// <summary>
        /// Get the execution error for this job.
        /// </summary>
        public Enums.ExecutionError ExecutionError
        {
            get { return m_executionError; }
            set { m_executionError = value; }
        }

        /// <summary>
        /// Gets the computer name for this job. This property must be set before calling <code>AddPrintJob</code>
        /// </summary>
        public string Computer
        {
            get { return m_computer; }
            set { m_computer = value; }
        }

        /// <summary>
        /// Gets or sets the main file for this job. This property must be set before calling <code>AddPrintJob</code>
        /// </summary>
        public string ImageFile
        {
            get { return m_file; }
            set { m_file = value; }
        }

        /// <summary>
        /// Gets or sets the project file for this job.
        /// This property must be set before calling <code>AddPrintJob</code>
        /// </summary>
        public string ProjectFile
        {
            get { return m_projectFile; }
            set { m_projectFile = value; }
        }

        /// <summary>
        /// Gets or sets the process ID for this job.
        /// This property must be set before calling <code>AddPrintJob</code>
        /// </summary>
        public int ProcessID
        {
            get { return m_processID; }
            set { m_processID = value; }
        }

        /// <summary>
        /// Gets or sets the speed in the optical drive for this job.
        /// This property must be set before calling <code>AddPrintJob</code>
        /// </summary>
        public int Speed
        {
            get { return m_speed; }
            set { m_speed = value; }
        }

        /// <summary>
        /// Gets or sets the job type.
        /// This property must be set before calling <code>AddPrintJob</code>
        /// </summary>
        public Enums.JobType Type
        {
            get { return m_jobType; }
            set { m_jobType = value; }
        }

        /// <summary>
        /// Gets or sets other media attributes.
        /// This property must be set before calling <code>AddPrintJob</code>
        /// </summary>
        public MediaType MediaType
        {
            get { return m_mediaType; }
            set { m_mediaType = value; }
        }

        /// <summary>
        /// Gets or sets print job related special settings.
        /// This property must be set before calling <code>AddPrintJob</code>
        /// </summary>
        public PrintJob PrintJob
        {
            get { return m_printJob; }
            set { m_printJob = value; }
        }
        /// <summary>
        /// Gets or sets job flags values.
        /// This property must be set before calling <code>AddPrintJob</code>
        /// </summary>
        public Flags.JobFlags Flags
        {
            get { return m_jobFlags; }
            set { m_jobFlags = value; }
        }

        /// <summary>
        /// Gets or sets the input bin.
        /// Declared as UInt32 because type "PpBinDescriptor_t" is converted by .NET to UInt32
        /// This property must be set before calling <code>AddPrintJob</code>
        /// </summary>
        public UInt32 InputBin
        {
            get { return m_inputBin; }
            set { m_inputBin = value; }
        }

        /// <summary>
        /// Gets or sets the output bin.
        /// Declared as UInt32 because type "PpBinDescriptor_t" is converted by .NET to UInt32
        /// This property must be set before calling <code>AddPrintJob</code>
        /// </summary>
        public UInt32 OutputBin
        {
            get { return m_outputBin; }
            set { m_outputBin = value; }
        }

        /// <summary>
        /// Gets the complete id of this job.
        /// </summary>
        public JobId Id
        {
            get { return m_jobId; }
            set { m_jobId = value; }
        }

        /// <summary>
        /// Gets the id of the master job.
        /// </summary>
        public JobId MasterJobId
        {
            get { return m_masterJobId; }
            set { m_masterJobId = value; }
        }

        /// <summary>
        /// Gets or sets the SDK version for this job.
        /// This property must be set before calling <code>AddPrintJob</code>
        /// </summary>
        public Enums.SdkVersion SdkVersion
        {
            get { return m_sdkVersion; }
            set { m_sdkVersion = value; }
        }

        /// <summary>
        /// Gets or sets the PJL file path for this job.
        /// This property must be set before calling <code>AddPrintJob</code>
        /// </summary>
        public string PjlFilePath
        {
            get { return m_PjlFilePath; }
            set { m_PjlFilePath = value; }
        }

        /// <summary>
        /// Gets the progress of the writing process of the job.
        /// </summary>
        public Enums.Progress Progress
        {
            get { return m_progress; }
            set { m_progress = value; }
        }

        /// <summary>
        /// Gets the total progress of the writing process of the job.
        /// </summary>
        public uint TotalProgressInPercent
        {
            get { return m_totalProgressInProgress; }
            set { m_totalProgressInProgress = value; }
        }

        /// <summary>
        /// Gets or sets the spare mode for this job.
        /// </summary>
        public Enums.SpareType SpareType
        {
            get { return m_spareType; }
            set { m_spareType = value; }
        }

        /// <summary>
        /// the number of copies.
        /// </summary>
        public int NumCopies
        {
            get { return m_numCopies; }
            set { m_numCopies = value; }
        }
        /// <summary>
        /// the number of done copies.
        /// </summary>
        public int NumDone
        {
            get { return m_numDone; }
            set { m_numDone = value; }
        }
        /// <summary>
        /// the number of busy copies.
        /// </summary>
        public int NumBusy
        {
            get { return m_numBusy; }
            set { m_numBusy = value; }
        }
        /// <summary>
        /// the number of bad media copies.
        /// </summary>
        public int NumBad
        {
            get { return m_numBad; }
            set { m_numBad = value; }
        }
        /// <summary>
        /// the number of spare media.
        /// </summary>
        public int NumSpareDiscs
        {
            get { return m_numSpareDiscs; }
            set { m_numSpareDiscs = value; }
        }

        /// <summary>
        /// the type of the label file.
        /// </summary>
        public int LabelType
        {
            get { return m_labelType; }
            set { m_labelType = value; }
        }

        /// <summary>
        /// the current state of the job.
        /// </summary>
        public Enums.JobState State
        {
            get { return m_state; }
            set { m_state = value; }
        }

        /// <summary>
        /// Indicates whether or not the image file is stored temporary.
        /// </summary>
        public bool IsImageFileTemporary
        {
            get { return m_bIsImageFileTemporary; }
            set { m_bIsImageFileTemporary = value; }
        }

        /// <summary>
        /// Indicates whether or not the label file is stored temporary.
        /// </summary>
        public bool IsPrintFileTemporary
        {
            get { return m_bIsPrintFileTemporary; }
            set { m_bIsPrintFileTemporary = value; }
        }

        /// <summary>
        /// Indicates whether or not the dat file is stored temporary.
        /// </summary>
        public bool IsDatFileTemporary
        {
            get { return m_bIsDatFileTemporary; }
            set { m_bIsDatFileTemporary = value; }
        }

        /// <summary>
        /// The time, when the job was added to the list
        /// </summary>
        public DateTime CreationTime
        {
            get { return m_creationTime; }
            set { m_creationTime = value; }
        }

        /// <summary>
        /// The time, when the job was completed, failed, or ended by other reasons
        /// </summary>
        public DateTime TerminationTime
        {
            get { return m_terminationTime; }
            set { m_terminationTime = value; }
        }

        /// <summary>
        /// check changes in files on isolating defective
        /// </summary>
        public Enums.DefectManagement DefectManagement
        {
            get { return m_defectManagement; }
            set { m_defectManagement = value; }
        }

        /// <summary>
        /// Copy data members from other object to this object
        /// </summary>
        /// <param name="job"></param>
        public void Copy(Job job)
        {
            // Check that other is not null
            if (job == null)
            {
                throw new ArgumentNullException("job");
            }

            // With no id yet, this job gets its own new JobId built from the other one, so the two
            // jobs do not share an id object. If the other job has no id either, this job stays
            // without one.
            if (this.m_jobId == null)
            {
                if (job.m_jobId != null)
                {
                    this.m_jobId = new JobId(job.m_jobId);
                }
            }
            else
            {
                // An existing id is overwritten in place, so every holder of that JobId object
                // sees the new values. If the other job's id is null, JobId.Copy ignores it and
                // this job keeps its current id.
                this.m_jobId.Copy(job.m_jobId);
            }

            // The master id is only updated when this job already has one; a null master id here
            // stays null whatever the other job holds.
            if (this.m_masterJobId != null)
            {
                this.m_masterJobId.Copy(job.m_masterJobId);
            }

            // MediaType is taken by reference, so after Copy both jobs share one MediaType object
            // and a change made through one job shows in the other.
            this.m_mediaType = job.MediaType;
            this.m_user = job.User;
            this.m_computer = job.Computer;
            this.m_file = job.ImageFile;
            this.m_speed = job.Speed;
            this.m_jobType = job.Type;
            // PrintJob is copied into this job's existing PrintJob object rather than taking over
            // the other job's object, so the two jobs keep separate print settings.
            this.m_printJob.Copy(job.PrintJob);
            this.m_jobFlags = job.Flags;
            this.m_inputBin = job.InputBin;
            this.m_outputBin = job.OutputBin;
            this.m_bIsImageFileTemporary = job.IsImageFileTemporary;
            this.m_bIsDatFileTemporary = job.IsDatFileTemporary;
            this.m_bIsPrintFileTemporary = job.IsPrintFileTemporary;
            // State and progress are read from the fields directly; the other values go through
            // their properties, which only return the fields.
            this.m_state = job.m_state;
            this.m_executionError = job.ExecutionError;
            this.m_labelType = job.LabelType;
            this.m_projectFile = job.ProjectFile;
            this.m_defectManagement = job.DefectManagement;
            this.m_sdkVersion = job.SdkVersion;
            this.m_PjlFilePath = job.PjlFilePath;
            this.m_progress = job.m_progress;
            this.m_totalProgressInProgress = job.m_totalProgressInProgress;
            this.m_numCopies = job.NumCopies;
            this.m_numBusy = job.NumBusy;
            this.m_numDone = job.NumDone;
            this.m_numBad = job.NumBad;
            this.m_numSpareDiscs = job.NumSpareDiscs;
            this.m_spareType = job.SpareType;
            this.m_creationTime = job.CreationTime;
            this.m_terminationTime = job.TerminationTime;
        }

        /// <summary>
        /// Fills values of this job object into the returned string array
        /// </summary>
        /// <returns>Array of strings, filled with values of this job object</returns>
        public string[] PrintFields()
        {
            // Each entry is one display line; the first entry also ends in a newline, so the
            // header is followed by an empty line when printed.
            List<String> strArray = new List<string>();

            strArray.Add(String.Format("**********************************************\n"));
            strArray.Add(String.Format("* Job infos:"));
            strArray.Add(String.Format("*"));
            strArray.Add(String.Format("* Id: {0}", m_jobId));
            strArray.Add(String.Format("* Master Job Id: {0}", m_masterJobId));
            strArray.Add(String.Format("* Process ID: {0}", m_processID));
            strArray.Add(String.Format("* User: '{0}'", m_user));
            strArray.Add(String.Format("* Computer: '{0}'", m_computer));
            strArray.Add(String.Format("* Image: '{0}'", m_file));
            strArray.Add(String.Format("* Project: '{0}'", m_projectFile));
            // MediaType must not be null here, because its Type and Capacity are read without a
            // check.
            strArray.Add(String.Format("* Media Type: {0}", m_mediaType.Type));
            strArray.Add(String.Format("* Capacity: {0}", m_mediaType.Capacity));
            strArray.Add(String.Format("* Label type: {0}", m_labelType));
            strArray.Add(String.Format("* Speed: {0}", m_speed));
            strArray.Add(String.Format("* Type: {0}", m_jobType));
            strArray.Add(String.Format("* Flags: {0}", m_jobFlags));
            strArray.Add(String.Format("* Input bin: {0}", m_inputBin));
            strArray.Add(String.Format("* Output bin: {0}", m_outputBin));
            strArray.Add(String.Format("* Defect Management: {0}", m_defectManagement));
            strArray.Add(String.Format("* Execution Error: {0}", m_executionError));
            strArray.Add(String.Format("* Is Image temporary : {0}", m_bIsImageFileTemporary));
            strArray.Add(String.Format("* Is Print temporary : {0}", m_bIsPrintFileTemporary));
            strArray.Add(String.Format("* Is 'DAT' temporary : {0}", m_bIsDatFileTemporary));
            strArray.Add(String.Format("* State: {0}", m_state));
            strArray.Add(String.Format("* Number of copies: {0}", m_numCopies));
            strArray.Add(String.Format("* Number of busy media: {0}", m_numBusy));
            strArray.Add(String.Format("* Number of bad media: {0}", m_numBad));
            strArray.Add(String.Format("* Number of completed media: {0}", m_numDone));
            strArray.Add(String.Format("* Spare Mode: {0}", m_spareType));
            strArray.Add(String.Format("* Number of spare media: {0}", m_numSpareDiscs));
            strArray.Add(String.Format("* Creation Time: {0}", m_creationTime));
            strArray.Add(String.Format("* Termination Time: {0}", m_terminationTime));
            strArray.Add(String.Format("* Progress: {0}", m_progress));
            strArray.Add(String.Format("* Total Progress (in Percent): {0}", m_totalProgressInProgress));
            strArray.Add(String.Format("* SDK Version: {0}", m_sdkVersion));
            strArray.Add(String.Format("* PjlFilePath: {0}", m_PjlFilePath));
            strArray.Add(String.Format("* Print Type: {0}", m_printJob.Type));

            // Only the data block that matches the print type is listed; any other print type adds
            // no file details, only the common lines after this block.
            if (m_printJob.Type == Enums.PrintType.BarTender)
            {
                strArray.Add(String.Format("*   Print file (label): '{0}'", m_printJob.LabelData.File));
                strArray.Add(String.Format("*   Computer (label): '{0}'", m_printJob.LabelData.Computer));
                strArray.Add(String.Format("*   User (label): '{0}'", m_printJob.LabelData.User));
                strArray.Add(String.Format("*   Offset (label): '{0}'", m_printJob.LabelData.Offset));
                strArray.Add(String.Format("*   Length (label): '{0}'", m_printJob.LabelData.Length));
                strArray.Add(String.Format("*   ODBC Data (label): '{0}'", m_printJob.LabelData.IsOdbc));
                // An ODBC label lists its query and user id; otherwise the lines describe the
                // label data file.
                if (m_printJob.LabelData.IsOdbc)
                {
                    strArray.Add(String.Format("*     Select statement (data): '{0}'", m_printJob.LabelData.Odbc.CmdQuery));
                    strArray.Add(String.Format("*     User Id (data): '{0}'", m_printJob.LabelData.Odbc.UserId));
                    // The password value is never read; a fixed mask is printed in its place.
                    strArray.Add(String.Format("*     Password (data): '{0}'", "********"));
                }
                else
                {
                    strArray.Add(String.Format("*     Print file (data): '{0}'", m_printJob.LabelData.Data.File));
                    strArray.Add(String.Format("*     Computer (data): '{0}'", m_printJob.LabelData.Data.Computer));
                    strArray.Add(String.Format("*     User (data): '{0}'", m_printJob.LabelData.Data.User));
                    strArray.Add(String.Format("*     Offset (data): '{0}'", m_printJob.LabelData.Data.Offset));
                    strArray.Add(String.Format("*     Length (data): '{0}'", m_printJob.LabelData.Data.Length));
                }
            }
            else if (m_printJob.Type == Enums.PrintType.Raw)
            {
                strArray.Add(String.Format("*   Print file (raw): '{0}'", m_printJob.RawData.File));
                strArray.Add(String.Format("*   Computer (raw): '{0}'", m_printJob.RawData.Computer));
                strArray.Add(String.Format("*   User (raw): '{0}'", m_printJob.RawData.User));
                strArray.Add(String.Format("*   Offset (raw): '{0}'", m_printJob.RawData.Offset));
                strArray.Add(String.Format("*   Length (raw): '{0}'", m_printJob.RawData.Length));
            }
            else if (m_printJob.Type == Enums.PrintType.UserDefined)
            {
                strArray.Add(String.Format("*   Print file (cmd) : '{0}'", m_printJob.UserDefinedData.File));
                strArray.Add(String.Format("*   Computer (cmd): '{0}'", m_printJob.UserDefinedData.Computer));
                strArray.Add(String.Format("*   User (cmd): '{0}'", m_printJob.UserDefinedData.User));
                strArray.Add(String.Format("*   Offset (cmd): '{0}'", m_printJob.UserDefinedData.Offset));
                strArray.Add(String.Format("*   Length (cmd): '{0}'", m_printJob.UserDefinedData.Length));
            }

            // These print settings are listed for every print type.
            strArray.Add(String.Format("*   Record Number: {0}", m_printJob.LEStartSerialNumber));
            strArray.Add(String.Format("*   Increment Record Numbers: {0}", m_printJob.IncrementSerialNumber));
            strArray.Add(String.Format("*   Field number: {0}", m_printJob.FieldNumber));
            strArray.Add(String.Format("*   Value: {0}", m_printJob.Value));
            strArray.Add(String.Format("*   Enable Print Before: {0}", m_printJob.PrintBefore));
            strArray.Add(String.Format("*   Enable Rotation: {0}", m_printJob.IsRotator));
            strArray.Add(String.Format("*   Rotation Angle: {0}", m_printJob.RotationAngle));
            strArray.Add(String.Format("*   Serial number: {0}", m_printJob.StartSerialNumber));
            strArray.Add(String.Format("*"));
            strArray.Add(String.Format("**********************************************"));

            // The lines come out in the order they were added above.
            return strArray.ToArray();
        }
    } // Job
}
