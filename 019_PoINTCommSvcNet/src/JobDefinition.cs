/*
 * Wraps one natively allocated job record as a disposable .NET object whose properties read and
 * write its fields in place. The constructor allocates the record and hands PrintJob a pointer to
 * the print-job part embedded in it, so edits through PrintInfo land in the same memory. Enum
 * properties translate managed values to native integers or bit flags, aided by static Map helpers
 * for job type, verification, spare type and media type, while string properties copy into
 * fixed-size buffers after a length check. Fields such as State, Action and JobNumber have no
 * public setter; here they change through the constructor, the internal test methods, Copy, or the
 * pointer from GetStruct.
 */
using System;
using System.Runtime.InteropServices;
using PoINT.Tools;
using PoINT.CommSvc.Net.Tools;

namespace PoINT.CommSvc.Net
{
    public partial class JobDefinition : IDisposable
    {
        #region Private member variables

        /// <summary>
        /// Owned by this instance: allocated in the constructor, released by FreeJobInfo, which
        /// then sets it to null.
        /// </summary>
        unsafe JobInfo_t* m_pJobInfo = null;
        /// <summary>
        /// Points into m_pJobInfo rather than owning separate memory, so it is only usable while
        /// that record is allocated.
        /// </summary>
        PrintJob m_printJob = null;

        #endregion

        #region Constructors

        public unsafe JobDefinition()
        {
            // The record is sizeof(JobInfo_t) bytes from Module1.@new, paired with Module1.delete
            // in FreeJobInfo.
            m_pJobInfo = (JobInfo_t*)Module1.@new(sizeof(JobInfo_t));
            // The address of the embedded prJob is passed, not a copy, so print settings are part
            // of this record and travel with Copy and GetStruct.
            m_printJob = new PrintJob(&m_pJobInfo->prJob);
        }

        /// <summary>
        /// A definition that already carries its job number, as the server's job list knows it.
        /// </summary>
        public unsafe JobDefinition(int jobNumber)
            : this()
        {
            // Runs after the parameterless constructor has allocated the record, so the pointer is
            // valid here.
            m_pJobInfo->jobNumber = jobNumber;
        }

        #endregion

        #region Destructors

        /// <summary>
        /// Forwards to FreeJobInfo with no work of its own.
        /// </summary>
        void DestroyJobInfo()
        {
            FreeJobInfo();
        }

        /// <summary>
        /// The null check together with resetting the pointer makes a second call, such as a
        /// repeated Dispose, free nothing.
        /// </summary>
        unsafe void FreeJobInfo()
        {
            if (m_pJobInfo != null)
            {
                Module1.delete(m_pJobInfo);
                m_pJobInfo = null;
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Read-only; the value comes from whatever is in the record, and this class never writes
        /// it.
        /// </summary>
        public unsafe int Version
        {
            get
            {
                return m_pJobInfo->version;
            }
        }

        /// <summary>
        /// The native flags are rebuilt from zero on every set, so flags from an earlier value
        /// never survive. This uses the same translation as MapFromVerificationType,
        /// and the two must stay in step.
        /// </summary>
        public unsafe VerificationType VerificationType
        {
            get
            {
                // The reverse of the set below, flag by flag.
                CVerificationType.eVfy eType = (CVerificationType.eVfy)m_pJobInfo->verification;
                // For example a native eComparison plus eFullMediaCheck reads as Comparison plus
                // FullMediaCheck; native bits outside these four flags are dropped.
                VerificationType eValue = VerificationType.None;
                if ((eType & CVerificationType.eVfy.eComparison) != 0)
                    eValue = VerificationType.Comparison;
                if ((eType & CVerificationType.eVfy.eFastMediaCheck) != 0)
                    eValue |= VerificationType.FastMediaCheck;
                if ((eType & CVerificationType.eVfy.eFullMediaCheck) != 0)
                    eValue |= VerificationType.FullMediaCheck;
                if ((eType & CVerificationType.eVfy.eUndefined) != 0)
                    eValue |= VerificationType.Undefined;

                return eValue;
            }

            set
            {
                CVerificationType.eVfy eType = 0;
                if ((value & VerificationType.Comparison) != 0)
                    eType = CVerificationType.eVfy.eComparison;
                if ((value & VerificationType.FastMediaCheck) != 0)
                    eType |= CVerificationType.eVfy.eFastMediaCheck;
                if ((value & VerificationType.FullMediaCheck) != 0)
                    eType |= CVerificationType.eVfy.eFullMediaCheck;
                if ((value & VerificationType.Undefined) != 0)
                    eType |= CVerificationType.eVfy.eUndefined;

                // Managed flags outside the four tested ones are dropped before the value is
                // stored.
                m_pJobInfo->verification = (int)eType;
            }
        }

        /// <summary>
        /// Nonzero reads as true; the setter writes 1 or 0.
        /// </summary>
        public unsafe bool IsBurnProofEnabled
        {
            get
            {
                return (m_pJobInfo->burnProof != 0);
            }

            set
            {
                m_pJobInfo->burnProof = (value == true) ? 1 : 0;
            }
        }

        /// <summary>
        /// Tests greater than zero, so a negative native value reads as false, unlike the other
        /// boolean fields that test for nonzero.
        /// </summary>
        public unsafe bool IsSimulationEnabled
        {
            get
            {
                return (m_pJobInfo->simulate > 0);
            }

            set
            {
                m_pJobInfo->simulate = (value == true) ? 1 : 0;
            }
        }

        /// <summary>
        /// Only bit 31 of sorter is used: the getter shifts it down, and the setter sets or clears
        /// that bit alone, so, e.g., a stored 5 keeps its low bits when the flag is turned on or
        /// off.
        /// </summary>
        public unsafe bool IsSorterEnabled
        {
            get
            {
                return (m_pJobInfo->sorter >> 31) != 0;
            }

            set
            {
                if (value == true)
                    m_pJobInfo->sorter |= (1 << 31);
                else
                    m_pJobInfo->sorter &= ~(1 << 31);
            }
        }

        /// <summary>
        /// Stored as a single byte with no range check; any value from 0 to 255 is written as
        /// given.
        /// </summary>
        public unsafe byte Speed
        {
            get
            {
                return m_pJobInfo->speed;
            }

            set
            {
                m_pJobInfo->speed = value;
            }
        }

        /// <summary>
        /// Native values other than 0, 1 and 2 read as Unlimited, the same as a stored 0.
        /// </summary>
        public unsafe SpareType SpareType
        {
            get
            {
                SpareType eType = SpareType.Unlimited;
                switch (m_pJobInfo->spareType)
                {
                    case 0: { eType = SpareType.Unlimited; break; }
                    case 1: { eType = SpareType.Limited; break; }
                    case 2: { eType = SpareType.Fixed; break; }
                }

                return eType;
            }

            set
            {
                // A managed value matching no case leaves this at 0, so the stored result equals
                // Unlimited.
                SpareType eSpareType = (SpareType)0;
                switch (value)
                {
                    case SpareType.Unlimited: { eSpareType = (SpareType)0; break; }
                    case SpareType.Limited: { eSpareType = (SpareType)1; break; }
                    case SpareType.Fixed: { eSpareType = (SpareType)2; break; }
                }

                m_pJobInfo->spareType = (int)eSpareType;
            }
        }

        /// <summary>
        /// Both directions go through MapFromJobTypes and MapToJobTypes; values either helper does
        /// not know end up as Invalid or 0.
        /// </summary>
        public unsafe JobType Type
        {
            get
            {
                return MapFromJobTypes((JobTypes)(m_pJobInfo->type));
            }

            set
            {
                m_pJobInfo->type = (int)MapToJobTypes(value);
            }
        }

        /// <summary>
        /// No public setter; besides the constructor, Copy and _Test_SetJobNumber change it.
        /// </summary>
        public unsafe int JobNumber
        {
            get
            {
                return m_pJobInfo->jobNumber;
            }
        }

        public unsafe int NumDiscs
        {
            get
            {
                return m_pJobInfo->noDiscs;
            }

            set
            {
                m_pJobInfo->noDiscs = value;
            }
        }

        /// <summary>
        /// The counters NumJobsBusy, NumJobsDone and NumDiscErrors are read-only here and are never
        /// written by this class outside Copy.
        /// </summary>
        public unsafe int NumJobsBusy
        {
            get
            {
                return m_pJobInfo->noJobBusy;
            }
        }

        public unsafe int NumJobsDone
        {
            get
            {
                return m_pJobInfo->noJobDone;
            }
        }

        public unsafe int NumDiscErrors
        {
            get
            {
                return m_pJobInfo->noDiscError;
            }
        }

        public unsafe int MaxDiscs
        {
            get
            {
                return m_pJobInfo->maxDiscs;
            }

            set
            {
                m_pJobInfo->maxDiscs = value;
            }
        }

        public unsafe int PID
        {
            get
            {
                return m_pJobInfo->pid;
            }

            set
            {
                m_pJobInfo->pid = value;
            }
        }

        /// <summary>
        /// Translated as bit flags through MapToMediaType and MapFromMediaType; the RecordedDisc
        /// bit 0x80000000 makes the stored int negative, and the uint cast in the getter recovers
        /// it.
        /// </summary>
        public unsafe MediaTypes MediaType
        {
            get
            {
                return JobDefinition.MapToMediaType((uint)m_pJobInfo->mediaType);
            }

            set
            {
                m_pJobInfo->mediaType = (int)JobDefinition.MapFromMediaType(value);
            }
        }

        public unsafe int MediaCapacity
        {
            get
            {
                return m_pJobInfo->mediaCapacity;
            }

            set
            {
                m_pJobInfo->mediaCapacity = value;
            }
        }

        /// <summary>
        /// Raw int stored as given with no translation or range check.
        /// </summary>
        public unsafe int LabelType
        {
            get
            {
                return m_pJobInfo->Label;
            }

            set
            {
                m_pJobInfo->Label = value;
            }
        }

        /// <summary>
        /// Stored as a signed long; the casts round-trip values above long.MaxValue unchanged, and
        /// StartTime works the same way.
        /// </summary>
        public unsafe ulong TerminationTime
        {
            get
            {
                return (ulong)m_pJobInfo->termTime;
            }

            set
            {
                m_pJobInfo->termTime = (long)value;
            }
        }

        public unsafe ulong StartTime
        {
            get
            {
                return (ulong)m_pJobInfo->startTime;
            }

            set
            {
                m_pJobInfo->startTime = (long)value;
            }
        }

        /// <summary>
        /// Nonzero reads as true; the setter writes 1 or 0.
        /// </summary>
        public unsafe bool Explicit
        {
            get
            {
                return (m_pJobInfo->Explicit != 0);
            }

            set
            {
                m_pJobInfo->Explicit = (value == true) ? 1 : 0;
            }
        }

        public unsafe bool IsDDP
        {
            get
            {
                return (m_pJobInfo->ddp != 0);
            }

            set
            {
                m_pJobInfo->ddp = (value == true) ? 1 : 0;
            }
        }

        /// <summary>
        /// The user buffer is 260 bytes, so at most 259 characters are accepted; null or empty
        /// input leaves the old value in place.
        /// </summary>
        public unsafe String User
        {
            get
            {
                return new String(m_pJobInfo->user);
            }

            set
            {
                if (String.IsNullOrEmpty(value) == false)
                {
                    if (value.Length >= 260)
                        throw new ArgumentOutOfRangeException("user");
                    using (NStringA tmp = new NStringA(value))
                    {
                        Module1.strcpy_s(m_pJobInfo->user, 260, tmp);
                    }
                }
            }
        }

        public unsafe String Computer
        {
            get
            {
                return new String(m_pJobInfo->computer);
            }

            set
            {
                if (String.IsNullOrEmpty(value) == false)
                {
                    // The name is normalized before the length check, so the 16-byte limit applies
                    // to the normalized string.
                    String strValue = Helpers.NormalizeComputerName(value);
                    if (strValue.Length >= 16)
                        throw new ArgumentOutOfRangeException("computer");

                    using (NStringA tmp = new NStringA(strValue))
                    {
                        Module1.strcpy_s(m_pJobInfo->computer, 16, tmp);
                    }
                }
            }
        }

        /// <summary>
        /// Backed by the projectPrj buffer, with the same 259-character limit as the other 260-byte
        /// paths.
        /// </summary>
        public unsafe String TocFilePath
        {
            get
            {
                return new String(m_pJobInfo->projectPrj);
            }

            set
            {
                if (String.IsNullOrEmpty(value) == false)
                {
                    if (value.Length >= 260)
                        throw new ArgumentOutOfRangeException("tocFilePath");

                    using (NStringA tmp = new NStringA(value))
                    {
                        Module1.strcpy_s(m_pJobInfo->projectPrj, 260, tmp);
                    }
                }
            }
        }

        public unsafe String DataUser
        {
            get
            {
                return new String(m_pJobInfo->dataUser);
            }

            set
            {
                if (String.IsNullOrEmpty(value) == false)
                {
                    if (value.Length >= 260)
                        throw new ArgumentOutOfRangeException("dataUser");
                    using (NStringA tmp = new NStringA(value))
                    {
                        Module1.strcpy_s(m_pJobInfo->dataUser, 260, tmp);
                    }
                }
            }
        }

        public unsafe String DataComputer
        {
            get
            {
                return new String(m_pJobInfo->dataComputer);
            }

            set
            {
                if (String.IsNullOrEmpty(value) == false)
                {
                    // Follows the same rules as Computer: normalized first, then limited to 15
                    // characters.
                    String strValue = Helpers.NormalizeComputerName(value);
                    if (strValue.Length >= 16)
                        throw new ArgumentOutOfRangeException("computer");

                    using (NStringA tmp = new NStringA(strValue))
                    {
                        Module1.strcpy_s(m_pJobInfo->dataComputer, 16, tmp);
                    }
                }
            }
        }

        public unsafe String DDPFile
        {
            get
            {
                return new String(m_pJobInfo->ddpFile);
            }

            set
            {
                if (String.IsNullOrEmpty(value) == false)
                {
                    if (value.Length >= 260)
                        throw new ArgumentOutOfRangeException("ddpFile");

                    using (NStringA tmp = new NStringA(value))
                    {
                        Module1.strcpy_s(m_pJobInfo->ddpFile, 260, tmp);
                    }
                }
            }
        }

        /// <summary>
        /// An 80-byte buffer, so at most 79 characters fit with the terminator.
        /// </summary>
        public unsafe String MediaKind
        {
            get
            {
                return new String(m_pJobInfo->mediaKind);
            }

            set
            {
                if (String.IsNullOrEmpty(value) == false)
                {
                    if (value.Length >= 80)
                        throw new ArgumentOutOfRangeException("mediaKind");

                    using (NStringA tmp = new NStringA(value))
                    {
                        Module1.strcpy_s(m_pJobInfo->mediaKind, 80, tmp);
                    }
                }
            }
        }

        /// <summary>
        /// binMask holds paired flags: local at bits 12, 13 and 14 and temporary at bits 4, 5 and 6
        /// for the TOC, print and data files; e.g. binMask 0x1010 reads as both local and temporary
        /// for the TOC file.
        /// </summary>
        public unsafe bool IsTocFileLocal
        {
            get
            {
                return ((((uint)(m_pJobInfo->binMask)) >> 12) & 1) != 0;
            }

            set
            {
                // Setting or clearing touches only bit 12; the other flags sharing binMask keep
                // their values.
                if (value == true)
                    m_pJobInfo->binMask |= 1 * (1 << 12);
                else
                    m_pJobInfo->binMask &= ~(1 * (1 << 12));
            }
        }

        public unsafe bool IsTocFileTemporary
        {
            get
            {
                return ((((uint)(m_pJobInfo->binMask))>>4) & 1) != 0;
            }

            set
            {
                // 1 << 4 is 16, the temporary-TOC bit; each of these setters changes exactly one
                // bit of binMask.
                if (value == true)
                    m_pJobInfo->binMask |= 1 * (1 << 4);
                else
                    m_pJobInfo->binMask &= ~(1 * (1 << 4));
            }
        }

        public unsafe bool IsPrintFileLocal
        {
            get
            {
                return ((((uint)(m_pJobInfo->binMask))>>13) & 1) != 0;
            }

            set
            {
                if (value == true)
                    m_pJobInfo->binMask |= 1 * (1 << 13);
                else
                    m_pJobInfo->binMask &= ~(1 * (1 << 13));
            }
        }

        public unsafe bool IsPrintFileTemporary
        {
            get
            {
                return ((((uint)(m_pJobInfo->binMask))>>5) & 1) != 0;
            }

            set
            {
                if (value == true)
                    m_pJobInfo->binMask |= 1 * (1 << 5);
                else
                    m_pJobInfo->binMask &= ~(1 * (1 << 5));
            }
        }

        public unsafe bool IsDatFileLocal
        {
            get
            {
                return ((((uint)(m_pJobInfo->binMask))>>14) & 1) != 0;
            }

            set
            {
                if (value == true)
                    m_pJobInfo->binMask |= 1 * (1 << 14);
                else
                    m_pJobInfo->binMask &= ~(1 * (1 << 14));
            }
        }

        public unsafe bool IsDatFileTemporary
        {
            get
            {
                return ((((uint)(m_pJobInfo->binMask))>>6) & 1) != 0;
            }

            set
            {
                if (value == true)
                    m_pJobInfo->binMask |= 1 * (1 << 6);
                else
                    m_pJobInfo->binMask &= ~(1 * (1 << 6));
            }
        }

        /// <summary>
        /// Native values outside 0 to 8 read as New, the same as a stored 0.
        /// </summary>
        public unsafe JobProgress Progress
        {
            get
            {
                JobProgress eValue = JobProgress.New;
                switch (m_pJobInfo->progress)
                {
                    case 0: { eValue = JobProgress.New; break; }
                    case 1: { eValue = JobProgress.Created; break; }
                    case 2: { eValue = JobProgress.CreatingImage; break; }
                    case 3: { eValue = JobProgress.CdImgCreated; break; }
                    case 4: { eValue = JobProgress.InProgress; break; }
                    case 5: { eValue = JobProgress.JobRecording; break; }
                    case 6: { eValue = JobProgress.JobVerifying; break; }
                    case 7: { eValue = JobProgress.JobPrinting; break; }
                    case 8: { eValue = JobProgress.Done; break; }
                }

                return eValue;
            }

            set
            {
                switch (value)
                {
                    case JobProgress.New: { m_pJobInfo->progress = 0; break; }
                    case JobProgress.Created: { m_pJobInfo->progress = 1; break; }
                    case JobProgress.CreatingImage: { m_pJobInfo->progress = 2; break; }
                    case JobProgress.CdImgCreated: { m_pJobInfo->progress = 3; break; }
                    case JobProgress.InProgress: { m_pJobInfo->progress = 4; break; }
                    case JobProgress.JobRecording: { m_pJobInfo->progress = 5; break; }
                    case JobProgress.JobVerifying: { m_pJobInfo->progress = 6; break; }
                    case JobProgress.JobPrinting: { m_pJobInfo->progress = 7; break; }
                    case JobProgress.Done: { m_pJobInfo->progress = 8; break; }
                    // Unlike most setters here, which leave the field as it was for an unknown
                    // value, this one stores 0, so an unknown value reads back as New.
                    default: { m_pJobInfo->progress = 0; break; }
                }
            }
        }

        /// <summary>
        /// Stored as int; the casts round-trip values above int.MaxValue unchanged.
        /// </summary>
        public unsafe uint TotalProgress
        {
            get
            {
                return (uint)m_pJobInfo->totalProgress;
            }

            set
            {
                m_pJobInfo->totalProgress = (int)value;
            }
        }

        /// <summary>
        /// Native values outside 0 to 6 read as Undefined; a managed value matching no case in the
        /// setter leaves the field unchanged.
        /// </summary>
        public unsafe ProjectKind SdkProjectKind
        {
            get
            {
                ProjectKind eValue = ProjectKind.Undefined;
                switch (m_pJobInfo->sdkKind)
                {
                    case 0: { eValue = ProjectKind.Undefined; break; }
                    case 1: { eValue = ProjectKind.Project; break; }
                    case 2: { eValue = ProjectKind.CopySlot; break; }
                    case 3: { eValue = ProjectKind.CopyVol; break; }
                    case 4: { eValue = ProjectKind.Image; break; }
                    case 5: { eValue = ProjectKind.Print; break; }
                    case 6: { eValue = ProjectKind.ProjectImage; break; }
                }

                return eValue;
            }

            set
            {
                switch (value)
                {
                    case ProjectKind.Undefined: { m_pJobInfo->sdkKind = 0; break; }
                    case ProjectKind.Project: { m_pJobInfo->sdkKind = 1; break; }
                    case ProjectKind.CopySlot: { m_pJobInfo->sdkKind = 2; break; }
                    case ProjectKind.CopyVol: { m_pJobInfo->sdkKind = 3; break; }
                    case ProjectKind.Image: { m_pJobInfo->sdkKind = 4; break; }
                    case ProjectKind.Print: { m_pJobInfo->sdkKind = 5; break; }
                    case ProjectKind.ProjectImage: { m_pJobInfo->sdkKind = 6; break; }
                }
            }
        }

        /// <summary>
        /// An unknown native value, such as 5, reads as CommSvr (4), not as Server, which is what a
        /// stored 0 means.
        /// </summary>
        public unsafe Originator Originator
        {
            get
            {
                Originator eValue = Originator.CommSvr;
                switch (m_pJobInfo->sdk)
                {
                    case 0: { eValue = Originator.Server; break; }
                    case 1: { eValue = Originator.StdClnt; break; }
                    case 2: { eValue = Originator.SdkClnt; break; }
                    case 3: { eValue = Originator.EcrClnt; break; }
                    case 4: { eValue = Originator.CommSvr; break; }
                }

                return eValue;
            }

            set
            {
                switch (value)
                {
                    case Originator.Server: { m_pJobInfo->sdk = 0; break; }
                    case Originator.StdClnt: { m_pJobInfo->sdk = 1; break; }
                    case Originator.SdkClnt: { m_pJobInfo->sdk = 2; break; }
                    case Originator.EcrClnt: { m_pJobInfo->sdk = 3; break; }
                    case Originator.CommSvr: { m_pJobInfo->sdk = 4; break; }
                }
            }
        }

        /// <summary>
        /// Read-only here; _Test_SetJobState writes the same 0 to 13 numbering, and values outside
        /// it read as Virginal.
        /// </summary>
        public unsafe JobState State
        {
            get
            {
                JobState eValue = JobState.Virginal;
                switch (m_pJobInfo->state)
                {
                    case 0: { eValue = JobState.Virginal; break; }
                    case 1: { eValue = JobState.GoingToFmt; break; }
                    case 2: { eValue = JobState.Formatting; break; }
                    case 3: { eValue = JobState.Formatted; break; }
                    case 4: { eValue = JobState.FmtStopped; break; }
                    case 5: { eValue = JobState.Standby; break; }
                    case 6: { eValue = JobState.Recording; break; }
                    case 7: { eValue = JobState.RecStopped; break; }
                    case 8: { eValue = JobState.RecStandby; break; }
                    case 9: { eValue = JobState.Done; break; }
                    case 10: { eValue = JobState.Error; break; }
                    case 11: { eValue = JobState.TidyUp; break; }
                    case 12: { eValue = JobState.TidyUpStopped; break; }
                    case 13: { eValue = JobState.ErrorTidyUp; break; }
                }

                return eValue;
            }
        }

        /// <summary>
        /// Uses the same 0 to 3 numbering as _Test_SetAction; unknown native values read as Stop.
        /// </summary>
        public unsafe Action Action
        {
            get
            {
                Action eValue = Action.Stop;
                switch (m_pJobInfo->action)
                {
                    case 0: { eValue = Action.Stop; break; }
                    case 1: { eValue = Action.Abort; break; }
                    case 2: { eValue = Action.Go; break; }
                    case 3: { eValue = Action.Done; break; }
                }

                return eValue;
            }
        }

        /// <summary>
        /// Native codes 0 to 28 map one to one; any other value reads as NoError, the same as 0.
        /// </summary>
        public unsafe ExecutionError ExecutionError
        {
            get
            {
                ExecutionError eValue = ExecutionError.NoError;
                switch (m_pJobInfo->execError)
                {
                    case 0: { eValue = ExecutionError.NoError; break; }
                    case 1: { eValue = ExecutionError.NoMemory; break; }
                    case 2: { eValue = ExecutionError.Syntax; break; }
                    case 3: { eValue = ExecutionError.CannotCreatePrjFile; break; }
                    case 4: { eValue = ExecutionError.PrjNotfound; break; }
                    case 5: { eValue = ExecutionError.IncompatibleProj; break; }
                    case 6: { eValue = ExecutionError.InputError; break; }
                    case 7: { eValue = ExecutionError.InvalidNamesDLevel; break; }
                    case 8: { eValue = ExecutionError.ExceedingDiscSpace; break; }
                    case 9: { eValue = ExecutionError.WriteError; break; }
                    case 10: { eValue = ExecutionError.CompareDiff; break; }
                    case 11: { eValue = ExecutionError.PjlFileCorrupt; break; }
                    case 12: { eValue = ExecutionError.NoHDSpace; break; }
                    case 13: { eValue = ExecutionError.UnrecoverableWriteError; break; }
                    case 14: { eValue = ExecutionError.IOError; break; }
                    case 15: { eValue = ExecutionError.JbxFailure; break; }
                    case 16: { eValue = ExecutionError.Cancelled; break; }
                    case 17: { eValue = ExecutionError.Internal; break; }
                    case 18: { eValue = ExecutionError.SlotEmpty; break; }
                    case 19: { eValue = ExecutionError.SlotFull; break; }
                    case 20: { eValue = ExecutionError.Done; break; }
                    case 21: { eValue = ExecutionError.NotFound; break; }
                    case 22: { eValue = ExecutionError.AccessDenied; break; }
                    case 23: { eValue = ExecutionError.BadJob; break; }
                    case 24: { eValue = ExecutionError.Returned; break; }
                    case 25: { eValue = ExecutionError.NotLicensed; break; }
                    case 26: { eValue = ExecutionError.FormatError; break; }
                    case 27: { eValue = ExecutionError.UnsupportedMediaType; break; }
                    case 28: { eValue = ExecutionError.ConnectionError; break; }
                }

                return eValue;
            }
        }

        /// <summary>
        /// Native values outside 0 to 2 read as Undefined; a managed value matching no case leaves
        /// the field unchanged.
        /// </summary>
        public unsafe DefectManagement DefectManagement
        {
            get
            {
                DefectManagement eValue = DefectManagement.Undefined;
                switch (m_pJobInfo->defectManagement)
                {
                    case 0: { eValue = DefectManagement.Undefined; break; }
                    case 1: { eValue = DefectManagement.Off; break; }
                    case 2: { eValue = DefectManagement.On; break; }
                }

                return eValue;
            }

            set
            {
                switch (value)
                {
                    case DefectManagement.Undefined: { m_pJobInfo->defectManagement = 0; break; }
                    case DefectManagement.Off: { m_pJobInfo->defectManagement = 1; break; }
                    case DefectManagement.On: { m_pJobInfo->defectManagement = 2; break; }
                }
            }
        }

        /// <summary>
        /// Only 0 and 1 are mapped; any other native value reads as Normal.
        /// </summary>
        public unsafe SubType SubType
        {
            get
            {
                SubType eValue = SubType.Normal;
                switch (m_pJobInfo->subType)
                {
                    case 0: { eValue = SubType.Normal; break; }
                    case 1: { eValue = SubType.NGSdk; break; }
                }

                return eValue;
            }

            set
            {
                switch (value)
                {
                    case SubType.Normal: { m_pJobInfo->subType = 0; break; }
                    case SubType.NGSdk: { m_pJobInfo->subType = 1; break; }
                }
            }
        }

        /// <summary>
        /// Only a stored 2 reads as SdkVersion2; 0, 1 or any other value reads as SdkVersion1, and
        /// the setter only ever writes 1 or 2.
        /// </summary>
        public unsafe SdkVersion SdkVersion
        {
            get
            {
                return (m_pJobInfo->sdkVersion == 2) ? SdkVersion.SdkVersion2 : SdkVersion.SdkVersion1;
            }

            set
            {
                m_pJobInfo->sdkVersion = (int)((value == SdkVersion.SdkVersion2) ? 2 : 1);
            }
        }

        /// <summary>
        /// A 260-byte buffer allowing up to 259 characters; null or empty input is ignored.
        /// </summary>
        public unsafe String PjlFilePath
        {
            get
            {
                return new String(m_pJobInfo->pjlFile);
            }

            set
            {
                if (String.IsNullOrEmpty(value) == false)
                {
                    if (value.Length >= 260)
                        throw new ArgumentOutOfRangeException("pjlFilePath");

                    using (NStringA tmp = new NStringA(value))
                    {
                        Module1.strcpy_s(m_pJobInfo->pjlFile, 260, tmp);
                    }
                }
            }
        }

        /// <summary>
        /// Same instance for the whole life of the object, viewing the print-job part of this
        /// record.
        /// </summary>
        public PrintJob PrintInfo
        {
            get
            {
                return m_printJob;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Copies the whole record of the other job, its print job and job number included.
        /// </summary>
        public unsafe void Copy(JobDefinition jobDefinition)
        {
            // m_printJob keeps pointing into this instance's own record, so after the struct
            // assignment it reads the copied print settings without being rebuilt.
            if (jobDefinition == null)
                throw new ArgumentNullException("jobDefinition");

            *m_pJobInfo = *jobDefinition.m_pJobInfo;
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Unknown managed values return 0, the same as Invalid; the numbering must match
        /// MapFromJobTypes so the Type property round-trips.
        /// </summary>
        internal static JobTypes MapToJobTypes(JobType jobType)
        {
            JobTypes eType = (JobTypes) 0;
            switch (jobType)
            {
                case JobType.Invalid:       { eType = (JobTypes)0; break; }
                case JobType.Print:         { eType = (JobTypes)1; break; }
                case JobType.Toc:           { eType = (JobTypes)2; break; }
                case JobType.Sdk:           { eType = (JobTypes)3; break; }
                case JobType.DDP:           { eType = (JobTypes)4; break; }
                case JobType.Publisher:     { eType = (JobTypes)5; break; }
                case JobType.Copy:          { eType = (JobTypes)6; break; }
                case JobType.Audio:         { eType = (JobTypes)7; break; }
                case JobType.Project:       { eType = (JobTypes)8; break; }
                case JobType.CopyDisc:      { eType = (JobTypes)9; break; }
                case JobType.QualityCheck:  { eType = (JobTypes)10; break; }
            }

            return eType;
        }

        /// <summary>
        /// Native values outside 0 to 10 return Invalid.
        /// </summary>
        internal static JobType MapFromJobTypes(JobTypes jobTypes)
        {
            JobType eType = JobType.Invalid;
            switch (jobTypes)
            {
                case (JobTypes)0:   { eType = JobType.Invalid; break; }
                case (JobTypes)1:   { eType = JobType.Print; break; }
                case (JobTypes)2:   { eType = JobType.Toc; break; }
                case (JobTypes)3:   { eType = JobType.Sdk; break; }
                case (JobTypes)4:   { eType = JobType.DDP; break; }
                case (JobTypes)5:   { eType = JobType.Publisher; break; }
                case (JobTypes)6:   { eType = JobType.Copy; break; }
                case (JobTypes)7:   { eType = JobType.Audio; break; }
                case (JobTypes)8:   { eType = JobType.Project; break; }
                case (JobTypes)9:   { eType = JobType.CopyDisc; break; }
                case (JobTypes)10:  { eType = JobType.QualityCheck; break; }
            }

            return eType;
        }

        /// <summary>
        /// Returns the same flags that the VerificationType setter stores, e.g. Comparison plus
        /// FastMediaCheck becomes eComparison plus eFastMediaCheck.
        /// </summary>
        internal static CVerificationType.eVfy MapFromVerificationType(VerificationType type)
        {
            CVerificationType.eVfy eValue = 0;
            if ((type & VerificationType.Comparison) != 0)
                eValue = CVerificationType.eVfy.eComparison;
            if ((type & VerificationType.FastMediaCheck) != 0)
                eValue = eValue | CVerificationType.eVfy.eFastMediaCheck;
            if ((type & VerificationType.FullMediaCheck) != 0)
                eValue = eValue | CVerificationType.eVfy.eFullMediaCheck;
            if ((type & VerificationType.Undefined) != 0)
                eValue = eValue | CVerificationType.eVfy.eUndefined;

            return eValue;
        }

        /// <summary>
        /// Uses the 0, 1, 2 numbering of the SpareType property; unknown values return Unlimited.
        /// </summary>
        internal static SpareType MapToSpareType(global::SpareType type)
        {
            SpareType eValue = SpareType.Unlimited;
            switch (type)
            {
                case (global::SpareType)0: { eValue = SpareType.Unlimited; break; }
                case (global::SpareType)1: { eValue = SpareType.Limited; break; }
                case (global::SpareType)2: { eValue = SpareType.Fixed; break; }
            }

            return eValue;
        }

        /// <summary>
        /// The reverse of MapToSpareType; unknown managed values return 0.
        /// </summary>
        internal static global::SpareType MapFromSpareType(SpareType type)
        {
            global::SpareType eValue = (global::SpareType)0;
            switch (type)
            {
                case SpareType.Unlimited: { eValue = (global::SpareType)0; break; }
                case SpareType.Limited: { eValue = (global::SpareType)1; break; }
                case SpareType.Fixed: { eValue = (global::SpareType)2; break; }
            }

            return eValue;
        }

        /// <summary>
        /// Each native bit is tested on its own and added to the result, e.g. 0x0003 gives CD_R
        /// plus DVD_R; 0x0020 maps to BD_RSR and 0x0040 to BD_RAM, and 0 gives Unknown.
        /// </summary>
        internal static MediaTypes MapToMediaType(uint mediaType)
        {
            MediaTypes eValue = MediaTypes.Unknown;
            if ((mediaType & 0x0001) != 0)
                eValue = MediaTypes.CD_R;
            if ((mediaType & 0x0002) != 0)
                eValue = eValue | MediaTypes.DVD_R;
            if ((mediaType & 0x0004) != 0)
                eValue = eValue | MediaTypes.DVD_PLUS_R;
            if ((mediaType & 0x0008) != 0)
                eValue = eValue | MediaTypes.DVD_R_DL;
            if ((mediaType & 0x0010) != 0)
                eValue = eValue | MediaTypes.DVD_PLUS_R_DL;
            if ((mediaType & 0x0040) != 0)
                eValue = eValue | MediaTypes.BD_RAM;
            if ((mediaType & 0x0020) != 0)
                eValue = eValue | MediaTypes.BD_RSR;
            if ((mediaType & 0x0080) != 0)
                eValue = eValue | MediaTypes.HDDVD_R;
            if ((mediaType & 0x80000000) != 0)
                eValue = eValue | MediaTypes.RecordedDisc;

            return eValue;
        }

        /// <summary>
        /// Each managed member counts only if all of its bits are present, and then adds its native
        /// bit; CD_R plus DVD_R becomes 0x0003.
        /// </summary>
        internal static uint MapFromMediaType(MediaTypes mediaType)
        {
            uint eValue = 0;
            if ((mediaType & MediaTypes.CD_R) == MediaTypes.CD_R)
                eValue = 0x0001;
            if ((mediaType & MediaTypes.DVD_R) == MediaTypes.DVD_R)
                eValue = eValue | 0x0002;
            if ((mediaType & MediaTypes.DVD_PLUS_R) == MediaTypes.DVD_PLUS_R)
                eValue = eValue | 0x0004;
            if ((mediaType & MediaTypes.DVD_R_DL) == MediaTypes.DVD_R_DL)
                eValue = eValue | 0x0008;
            if ((mediaType & MediaTypes.DVD_PLUS_R_DL) == MediaTypes.DVD_PLUS_R_DL)
                eValue = eValue | 0x0010;
            if ((mediaType & MediaTypes.BD_RAM) == MediaTypes.BD_RAM)
                eValue = eValue | 0x0040;
            if ((mediaType & MediaTypes.BD_RSR) == MediaTypes.BD_RSR)
                eValue = eValue | 0x0020;
            if ((mediaType & MediaTypes.HDDVD_R) == MediaTypes.HDDVD_R)
                eValue = eValue | 0x0080;
            if ((mediaType & MediaTypes.RecordedDisc) == MediaTypes.RecordedDisc)
                eValue = eValue | 0x80000000;

            return eValue;
        }

        #endregion

        #region Internal testing functions

        /// <summary>
        /// Writes the job number directly, the only member besides the constructor and Copy that
        /// changes it.
        /// </summary>
        internal unsafe void _Test_SetJobNumber(int jobNumber)
        {
            m_pJobInfo->jobNumber = jobNumber;
        }

        /// <summary>
        /// Uses the 0 to 3 numbering that the Action getter reads; a value matching no case leaves
        /// the field unchanged.
        /// </summary>
        internal unsafe void _Test_SetAction(Action action)
        {
            switch (action)
            {
                case Action.Stop: { m_pJobInfo->action = 0; break; }
                case Action.Abort: { m_pJobInfo->action = 1; break; }
                case Action.Go: { m_pJobInfo->action = 2; break; }
                case Action.Done: { m_pJobInfo->action = 3; break; }
            }
        }

        /// <summary>
        /// Mirrors the State getter's 0 to 13 numbering; a value matching no case leaves the field
        /// unchanged.
        /// </summary>
        internal unsafe void _Test_SetJobState(JobState state)
        {
            switch (state)
            {
                case JobState.Virginal: { m_pJobInfo->state = 0; break; }
                case JobState.GoingToFmt: { m_pJobInfo->state = 1; break; }
                case JobState.Formatting: { m_pJobInfo->state = 2; break; }
                case JobState.Formatted: { m_pJobInfo->state = 3; break; }
                case JobState.FmtStopped: { m_pJobInfo->state = 4; break; }
                case JobState.Standby: { m_pJobInfo->state = 5; break; }
                case JobState.Recording: { m_pJobInfo->state = 6; break; }
                case JobState.RecStopped: { m_pJobInfo->state = 7; break; }
                case JobState.RecStandby: { m_pJobInfo->state = 8; break; }
                case JobState.Done: { m_pJobInfo->state = 9; break; }
                case JobState.Error: { m_pJobInfo->state = 10; break; }
                case JobState.TidyUp: { m_pJobInfo->state = 11; break; }
                case JobState.TidyUpStopped: { m_pJobInfo->state = 12; break; }
                case JobState.ErrorTidyUp: { m_pJobInfo->state = 13; break; }
            }
        }

        /// <summary>
        /// Returns the owned pointer itself; callers must not free it, it is null after Dispose,
        /// and a pointer obtained earlier then refers to released memory.
        /// </summary>
        internal unsafe JobInfo_t* GetStruct()
        {
            return m_pJobInfo;
        }

        #endregion

        #region Dispose pattern

        /// <summary>
        /// Both branches call FreeJobInfo, so the native record is released whether disposing is
        /// true or false.
        /// </summary>
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                FreeJobInfo();
            }
            else
            {
                FreeJobInfo();
            }
        }

        /// <summary>
        /// Releases the record, then tells the garbage collector not to run a finalizer for this
        /// object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
