/*
 * Drives a disc-copy job through a native library. Construction reads the license and sets
 * defaults, InitializeEventHandling registers a general message callback, and InitializeDevices
 * loads the devices and picks the first device and bin as the source. Callers then set the target
 * and job options and call StartCopyOperation, which builds a native copy-job record and hands it
 * to CopyThread. During the job, native callbacks update Statistics and are turned into the public
 * events under one lock. Abort raises a flag that the status callback passes back to the native
 * side, backed by a timer that stops the thread outright. When CopyThread finishes, the outcome is
 * classified from the error code and the statistics.
 */
namespace Publisher.DiscReader
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    internal class DiscReader : IDiscReader
    {
        string targetPath;
        string targetSubDirNameSpec;
        uint startSequenceNumber;
        string jobName;
        CopyMode copyMode;
        CopyThread copyThread;
        Device sourceDevice;
        Bin sourceBin;
        bool dubiousDiscsToRejectBin;
        uint maxCopyTimePerDisc;
        bool ignoreTimeoutIfDiscOk;
        /// <summary>
        /// Set by Abort and cleared only by StartCopyOperation. JobStatusChanged reads it on every
        /// native status callback to ask the job to stop.
        /// </summary>
        bool bAbort;
        /// <summary>
        /// One-shot watchdog. Abort arms it, and both StartCopyOperation and the copy-finished
        /// handler stop it.
        /// </summary>
        System.Timers.Timer timer;

        /// <summary>
        /// Serializes ProcessMessage and JobStatusChanged, so the two native callback paths never
        /// update statistics or raise events at the same time.
        /// </summary>
        private object _padLock = new object();

        /// <summary>
        /// Kept in a field so the delegate registered with the native library stays reachable and
        /// is not garbage-collected while native code can still call it.
        /// </summary>
        NativeMethods.alcMsgCbFunc messageFuncCB;
        NativeMethods.alcLicCode licenseCode;
        Statistics statistics;
        List<IDevice> deviceList;

        CopyStatusEventHandler copyStatusChanged;
        CopyFinishEventHandler copyOperationFinished;
        StatusEventHandler statusChanged;
        DiscStatusEventHandler discStatusChanged;

        public DiscReader()
        {
            deviceList = new List<IDevice>();

            copyThread = new CopyThread();
            copyThread.CopyFinished += copyThread_CopyFinished;

            statistics = new Statistics();

            timer = new System.Timers.Timer();
            timer.Elapsed += timer_Elapsed;
            // The timer fires at most once per Start. The interval is 600000 ms, which is ten
            // minutes: the time Abort gives the native job before the copy thread is stopped.
            timer.AutoReset = false;
            timer.Interval = 600000;

            copyMode = CopyMode.Data;
            // The field is set directly rather than through the setter, so MaxCopyTimePerDisc
            // reads back as UInt32.MaxValue / 60 = 71582788.
            maxCopyTimePerDisc = UInt32.MaxValue;
            ignoreTimeoutIfDiscOk = true;

            // Read once here. IsDiscReaderLicensed keeps reporting this value until UpdateLicense
            // reads it again.
            licenseCode = NativeMethods.AlcGetLicenseInfo();
        }

        /// <summary>
        /// Must run before general (non-disc) native messages can reach StatusChanged. If the
        /// native registration fails, its error is thrown as ReaderException.
        /// </summary>
        public void InitializeEventHandling()
        {
            NativeMethods.alcErr err = NativeMethods.alcErr.ACE_NO_ERROR;
            messageFuncCB = new NativeMethods.alcMsgCbFunc(MessageReceived);

            err = NativeMethods.AlcRegisterMsgCbFunc(messageFuncCB);
            if (err != NativeMethods.alcErr.ACE_NO_ERROR)
            {
                throw new ReaderException(err);
            }
        }

        /// <summary>
        /// Appends one Device per native entry to the device list. If there is at least one device,
        /// the first becomes the current source. If that device also has a bin, its first bin
        /// becomes the current bin and dubious-disc forwarding is reset to off. With no devices, or
        /// a first device without bins, the source fields keep their previous values, and
        /// StartCopyOperation needs both of them set.
        /// </summary>
        public void InitializeDevices()
        {
            List<NativeMethods.alcDevInfo> devices = new List<NativeMethods.alcDevInfo>();
            NativeMethods.alcErr err = NativeMethods.AlcGetDevList(devices);

            if (err != NativeMethods.alcErr.ACE_NO_ERROR)
            {
                throw new ReaderException(err);
            }

            foreach (NativeMethods.alcDevInfo devInfo in devices)
            {
                deviceList.Add(new Device(devInfo));
            }

            if (deviceList.Count > 0)
            {
                sourceDevice = (Device)deviceList[0];

                if (sourceDevice.InputBins.Length > 0)
                {
                    sourceBin = (Bin)sourceDevice.InputBins[0];
                    dubiousDiscsToRejectBin = false;
                }
            }
        }

        public bool IsBusy
        {
            get { return copyThread.IsBusy; }
        }

        /// <summary>
        /// Runs when CopyThread reports the end of the job. The watchdog is stopped first, so it
        /// cannot abort a thread that has already finished.
        /// </summary>
        void copyThread_CopyFinished(object sender, ThreadFinishedEventArgs args)
        {
            timer.Stop();

            if (copyOperationFinished != null)
            {
                CopyFinishMode finishMode = CopyFinishMode.Succeeded;
                switch (args.ErrorCode)
                {
                    case NativeMethods.alcErr.ACE_NO_ERROR:
                        // Native success is refined by the statistics, and any bad disc wins over
                        // the media count. For example, 3 media with 1 bad gives
                        // FinishedWithErrors, 0 media with 0 bad gives FinishedWithoutDiscs, and 3
                        // media with 0 bad gives Succeeded.
                        if (statistics.NumberOfBadDiscs > 0)
                        {
                            finishMode = CopyFinishMode.FinishedWithErrors;
                        }
                        else if (statistics.NumberOfMedia == 0)
                        {
                            finishMode = CopyFinishMode.FinishedWithoutDiscs;
                        }
                        else
                        {
                            finishMode = CopyFinishMode.Succeeded;
                        }
                        break;
                    case NativeMethods.alcErr.ACE_CANCELLED:
                        finishMode = CopyFinishMode.Cancelled;
                        break;
                    // Every native error other than success and cancellation is reported as
                    // Failed.
                    default:
                        finishMode = CopyFinishMode.Failed;
                        break;
                }

                copyOperationFinished(this, new CopyFinishedEventArgs(finishMode, args.ErrorCode));
            }
        }

        /// <summary>
        /// The Synchronized accessors lock on this instance, so concurrent subscribe and
        /// unsubscribe calls cannot lose a handler.
        /// </summary>
        public event CopyStatusEventHandler CopyStatusChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { copyStatusChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { copyStatusChanged -= value; }
        }

        public event CopyFinishEventHandler CopyOperationCompleted
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { copyOperationFinished += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { copyOperationFinished -= value; }
        }

        public event StatusEventHandler StatusChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { statusChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { statusChanged -= value; }
        }

        public event DiscStatusEventHandler DiscStatusChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { discStatusChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { discStatusChanged -= value; }
        }

        public bool IsDiscReaderLicensed
        {
            get
            {
                // Only alcLC_DRLicense counts as licensed. Every other code, including unknown
                // ones, reports false.
                if (licenseCode != NativeMethods.alcLicCode.alcLC_DRLicense)
                {
                    return false;
                }

                return true;
            }
        }

        public string TargetPath
        {
            get { return targetPath; }
            set { targetPath = value; }
        }

        public string TargetSubDirNameSpec
        {
            get { return targetSubDirNameSpec; }
            set { targetSubDirNameSpec = value; }
        }

        public uint StartSequenceNumber
        {
            get { return startSequenceNumber; }
            set { startSequenceNumber = value; }
        }

        public string JobName
        {
            get { return jobName; }
            set { jobName = value; }
        }

        public CopyMode CopyMode
        {
            get { return copyMode; }
            set { copyMode = value; }
        }

        public uint MaxCopyTimePerDisc
        {
            // The stored value is 60 times the public one. Setting 5 stores 300, and that stored
            // number goes into the copy job unchanged. Reading divides back, and integer division
            // drops any remainder.
            get { return maxCopyTimePerDisc / 60; }
            set { maxCopyTimePerDisc = value * 60; }
        }

        public bool IgnoreTimeoutIfDiscOk
        {
            get { return ignoreTimeoutIfDiscOk; }
            set { ignoreTimeoutIfDiscOk = value; }
        }

        public IDevice[] Devices
        {
            get { return deviceList.ToArray(); }
        }

        /// <summary>
        /// The setters of CurrentDevice and CurrentBin cast to the concrete types. Passing any
        /// other IDevice or IBin implementation throws InvalidCastException.
        /// </summary>
        public IDevice CurrentDevice
        {
            get { return sourceDevice; }
            set { sourceDevice = (Device)value; }
        }

        public IBin CurrentBin
        {
            get { return sourceBin; }
            set { sourceBin = (Bin)value; }
        }

        /// <summary>
        /// Write-only. The value reaches the native job as 1 or 0, and InitializeDevices resets it
        /// to false whenever it picks a default bin.
        /// </summary>
        public bool MoveDubiousDiscsToRejectBin
        {
            set { dubiousDiscsToRejectBin = value; }
        }

        public IStatistics Statistics
        {
            get { return statistics; }
        }

        /// <summary>
        /// Re-reads the native license so that IsDiscReaderLicensed reflects changes made after
        /// construction.
        /// </summary>
        public void UpdateLicense()
        {
            licenseCode = NativeMethods.AlcGetLicenseInfo();
        }

        /// <summary>
        /// TargetPath, CurrentDevice and CurrentBin must be set first; if any of them is null, a
        /// NullReferenceException is thrown before the job starts. Statistics are reset and
        /// Initializing is raised before the job record is built, so subscribers see zeroed counts.
        /// </summary>
        public void StartCopyOperation()
        {
            statistics.Reset();

            if (copyStatusChanged != null)
            {
                copyStatusChanged(this, new CopyStatusEventArgs(CopyStatus.Initializing, copyMode));
            }

            NativeMethods.alcCopyJob copyJob = new NativeMethods.alcCopyJob();
            copyJob.StructLength = (uint)Marshal.SizeOf(copyJob.GetType());

            // Turns the target into an extended-length path. A UNC path such as \\server\share
            // becomes \\?\UNC\server\share, and a local path such as C:\out becomes \\?\C:\out. A
            // path that already starts with \\?\ is passed through unchanged.
            if (!targetPath.StartsWith(@"\\?\"))
            {
                if (targetPath.StartsWith(@"\\"))
                {
                    copyJob.DestPath = string.Format(@"\\?\UNC\{0}", targetPath.Substring(2));
                }
                else
                {
                    copyJob.DestPath = string.Format(@"\\?\{0}", targetPath);
                }
            }
            else
            {
                copyJob.DestPath = targetPath;
            }

            copyJob.SubDirInfo.StartSequenceNumber = StartSequenceNumber;
            copyJob.SubDirInfo.DestSubDirNameSpec = TargetSubDirNameSpec;
            copyJob.SubDirInfo.JobName = JobName;
            // A CopyMode not handled by MapCopyModeToJobType falls back to a tree job.
            copyJob.Type = MapCopyModeToJobType(copyMode);

            copyJob.LdrName = sourceDevice.Name;
            copyJob.BinAddr = sourceBin.Address;

            // Both callbacks are bound to this instance. JobStatusChanged drives the statistics
            // and the abort, and DiscSpecificMessage forwards per-disc messages carrying their
            // media number.
            copyJob.pCB = new NativeMethods.alcJobStatCbFunc(JobStatusChanged);

            copyJob.pMsgCb = new NativeMethods.alcDiscMsgCbFunc(DiscSpecificMessage);

            copyJob.BadDiscToRejectBin = (dubiousDiscsToRejectBin == true) ? (uint)1 : 0;

            copyJob.TimeLimits.MaxCopyTimePerDisc = maxCopyTimePerDisc;
            copyJob.TimeLimits.IgnoreTimeoutIfDiscOk = (ignoreTimeoutIfDiscOk == true) ? 1 : 0;

            // The abort flag and any pending watchdog left by an earlier Abort are cleared before
            // the thread starts, so a stale request cannot stop the new job.
            bAbort = false;
            timer.Stop();
            copyThread.StartCopyJob(copyJob);
        }

        /// <summary>
        /// Stops the job in two stages. The flag makes the next JobStatusChanged callback return
        /// alcCA_AbortJob, and the watchdog forces CopyThread.Abort after ten minutes if the job
        /// has not finished by then. Repeated calls do not restart a running timer, so the deadline
        /// counts from the first call.
        /// </summary>
        public void Abort()
        {
            bAbort = true;

            if (copyStatusChanged != null)
            {
                copyStatusChanged(this, new CopyStatusEventArgs(CopyStatus.Aborting, copyMode));
            }

            if (!timer.Enabled)
            {
                timer.Start();
            }
        }

        /// <summary>
        /// Watchdog expiry means the job has not finished within ten minutes of Abort, so the copy
        /// thread itself is stopped.
        /// </summary>
        private void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            timer.Stop();
            copyThread.Abort();
        }

        /// <summary>
        /// Any CopyMode not listed yields a tree job, the same as Data. MapJobTypeToCopyMode below
        /// is the inverse: the three listed values round-trip, and any unlisted job type reads back
        /// as Data.
        /// </summary>
        internal static NativeMethods.alcJobType MapCopyModeToJobType(CopyMode copyMode)
        {
            NativeMethods.alcJobType jobType = NativeMethods.alcJobType.alcJT_Tree;
            switch (copyMode)
            {
                case CopyMode.TOC:
                    jobType = NativeMethods.alcJobType.alcJT_ImageToc;
                    break;
                case CopyMode.Raw:
                    jobType = NativeMethods.alcJobType.alcJT_ImageRaw;
                    break;
                case CopyMode.Data:
                    jobType = NativeMethods.alcJobType.alcJT_Tree;
                    break;
            }

            return jobType;
        }

        internal static CopyMode MapJobTypeToCopyMode(NativeMethods.alcJobType jobType)
        {
            CopyMode copyMode = CopyMode.Data;
            switch (jobType)
            {
                case NativeMethods.alcJobType.alcJT_ImageRaw:
                    copyMode = CopyMode.Raw;
                    break;
                case NativeMethods.alcJobType.alcJT_ImageToc:
                    copyMode = CopyMode.TOC;
                    break;
                case NativeMethods.alcJobType.alcJT_Tree:
                    copyMode = CopyMode.Data;
                    break;
            }

            return copyMode;
        }

        /// <summary>
        /// General messages are tagged with media number 0, which ProcessMessage treats as not tied
        /// to any disc.
        /// </summary>
        private Boolean MessageReceived(ref NativeMethods.alcMsgStruct pMS)
        {
            return ProcessMessage(0, pMS);
        }

        private Boolean DiscSpecificMessage(uint mediaNumber, ref NativeMethods.alcMsgStruct pMS)
        {
            return ProcessMessage(mediaNumber, pMS);
        }

        /// <summary>
        /// Unpacks the native message items and raises one event per item: media number 0 goes to
        /// StatusChanged, any other number to DiscStatusChanged. Nothing is raised unless
        /// StatusChanged has a subscriber, even for disc messages. The native caller always gets
        /// true back.
        /// </summary>
        private Boolean ProcessMessage(uint mediaNumber, NativeMethods.alcMsgStruct pMS)
        {
            lock (_padLock)
            {
                if (statusChanged != null)
                {
                    // The whole item array is copied out in one block. For example, if each item
                    // marshals to 16 bytes, 3 items give a 48-byte buffer and item 2 starts at
                    // offset 32.
                    NativeMethods.alcMsgItem[] msgItems = new NativeMethods.alcMsgItem[pMS.nItems];

                    int structSize = Marshal.SizeOf(typeof(NativeMethods.alcMsgItem));
                    int containerSize = pMS.nItems * structSize;
                    byte[] byteContainer = new byte[containerSize];
                    Marshal.Copy(pMS.lpItem, byteContainer, 0, containerSize);
                    // One unmanaged scratch buffer is reused for every item. The finally block
                    // frees it even if a conversion throws.
                    IntPtr ptrToStruct = Marshal.AllocHGlobal(structSize);
                    try
                    {
                        for (int i = 0; i < pMS.nItems; i++)
                        {
                            Marshal.Copy(byteContainer, i * structSize, ptrToStruct, structSize);
                            msgItems[i] = (NativeMethods.alcMsgItem)Marshal.PtrToStructure(ptrToStruct, typeof(NativeMethods.alcMsgItem));
                        }
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(ptrToStruct);
                    }

                    foreach (NativeMethods.alcMsgItem msg in msgItems)
                    {
                        if (mediaNumber == 0)
                        {
                            // StatusEventArgs throws if an item's text is null or empty, and that
                            // exception leaves this callback.
                            statusChanged(this, new StatusEventArgs(pMS.eType, msg.lpStr));
                        }
                        else if (discStatusChanged != null)
                        {
                            discStatusChanged(this, mediaNumber, new StatusEventArgs(pMS.eType, msg.lpStr));
                        }
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Statistics are updated on every callback, even after Abort. Once aborting,
        /// CopyStatusChanged is no longer raised, so no copy status event follows the Aborting one.
        /// Returning alcCA_AbortJob is how the abort request reaches the native job.
        /// </summary>
        private NativeMethods.alcCbAction JobStatusChanged(ref NativeMethods.alcCopyStat copyStatus)
        {
            lock (_padLock)
            {
                NativeMethods.alcCbAction actionToTake = NativeMethods.alcCbAction.alcCA_Continue;
                statistics.UpdateStatus(copyStatus);

                if (copyStatusChanged != null && (!bAbort))
                {
                    copyStatusChanged(this, new CopyStatusEventArgs(copyStatus));
                }

                if (bAbort)
                {
                    actionToTake = NativeMethods.alcCbAction.alcCA_AbortJob;
                }

                return actionToTake;
            }
        }

    }
}
