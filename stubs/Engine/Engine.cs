// Stand-in for the robot's control engine ("CDserver") that PublisherClient reached through its
// pipe. One engine instance with one recorder and an autoloader with an input and an output bin.
// It keeps the job list, records the started jobs disc by disc on a timer, asks the operator for
// discs when the input bin runs empty and sends its notifications to the connected clients in
// order, from a thread of its own, as the pipe did. It holds no licence: its licence record is
// all zeros.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using PoINT.Tools;

namespace PoINT.CommSvc.Net
{
    internal sealed unsafe class Engine
    {
        #region Constants

        internal const int InstanceNumber = 1;
        /// <summary>
        /// Discs the operator loads into the input bin; a job longer than that asks for more.
        /// </summary>
        private const int InputBinDiscs = 20;
        private const int TickMilliseconds = 50;
        private const int ProgressPerTick = 25;

        #endregion

        #region Private member variables

        private static readonly Engine s_instance = new Engine();

        private readonly object m_sync = new object();
        private readonly List<PublisherClient> m_clients = new List<PublisherClient>();
        private readonly List<EngineJob> m_jobs = new List<EngineJob>();
        private readonly HashSet<ulong> m_handles = new HashSet<ulong>();
        private readonly BlockingCollection<Notification> m_notifications = new BlockingCollection<Notification>();
        private readonly Timer m_timer;
        private readonly ConfigInfo_t* m_pConfig;
        private readonly ConfigInfoEx_t* m_pConfigEx;
        private readonly LdrDataEx_t* m_pLoader;
        private readonly LicInfo_t* m_pLicense;
        private readonly DefaultsInfo_t* m_pDefaults;
        private readonly SStatusArea* m_pStatus;
        private readonly SCapac_t* m_pCapacities;
        private readonly int m_capacityCount;
        /// <summary>
        /// The request the recording job waits on; eInterventionCodeNone while it runs.
        /// </summary>
        private readonly JobWaitState_t* m_pWaitState;
        private EngineJob m_recording;
        private long m_jobListVersion = 1;
        private int m_lastJobNumber;
        private ulong m_lastHandle = 0x1000;
        private string m_clusterServer;

        #endregion

        #region Constructor

        private Engine()
        {
            m_pConfig = (ConfigInfo_t*)Module1.@new(sizeof(ConfigInfo_t));
            m_pConfig->number_of_drives = 1;
            m_pConfig->advanced_verify = 1;
            // A disc printer is fitted; printing stays behind the licence, which this engine lacks.
            m_pConfig->printer_present = 1;
            // A two-bin model, as the clients' device view draws it with this engine's two bins.
            m_pConfig->alType = (int)eAlType.AlGamma2;
            // The one recorder writes CD-R and every DVD-R/+R kind.
            m_pConfig->no_of_cd_r_drives = 1;
            m_pConfig->no_of_dvd_minus_r_drives = 1;
            m_pConfig->no_of_dvd_plus_r_drives = 1;
            m_pConfig->no_of_dvd_minus_plus_r_drives = 1;
            m_pConfig->no_of_dvd_minus_r_dl_drives = 1;
            m_pConfig->no_of_dvd_plus_r_dl_drives = 1;
            m_pConfig->no_of_dvd_minus_plus_r_dl_drives = 1;

            string imagePath = Path.Combine(Path.GetTempPath(), "CDserver");
            Directory.CreateDirectory(imagePath);
            m_pConfigEx = (ConfigInfoEx_t*)Module1.@new(sizeof(ConfigInfoEx_t));
            SetText(m_pConfigEx->serverName, 64, "CDserver");
            SetText(m_pConfigEx->company, 64, "PoINT");
            SetText(m_pConfigEx->desc, 256, "Robot engine stand-in: one recorder, an input and an output bin");
            SetText(m_pConfigEx->imagepath, 260, imagePath);

            m_pLoader = (LdrDataEx_t*)Module1.@new(sizeof(LdrDataEx_t));
            m_pLoader->lCapacity = 2 * InputBinDiscs;
            m_pLoader->alOpMode = (int)AlOpMode.AlOpIndividual;
            m_pLoader->lBins = 2;
            BinDataEx_t* input = Bin(0);
            input->lId = 1;
            SetText(input->szName, 16, "Input");
            input->lCapability = input->lMode = (int)BinType.BT_Input;
            input->lMediaType = (int)JobDefinition.MapFromMediaType(MediaTypes.CD_R);
            input->lMediaCapacity = 359999;
            SetText(input->szMediaTypeName, 64, "CD-R");
            input->ulFillLevel = InputBinDiscs;
            input->lFillLevelSupported = 1;
            BinDataEx_t* output = Bin(1);
            output->lId = 2;
            SetText(output->szName, 16, "Output");
            output->lCapability = output->lMode = (int)BinType.BT_Output;
            output->lFillLevelSupported = 1;

            m_pLicense = (LicInfo_t*)Module1.@new(sizeof(LicInfo_t));

            m_pDefaults = (DefaultsInfo_t*)Module1.@new(sizeof(DefaultsInfo_t));
            m_pDefaults->speed = 48;
            m_pDefaults->dvd_speed = 16;
            m_pDefaults->burnproof = 1;

            string[] names = { "CD-R", "DVD-R", "DVD+R", "DVD-R DL", "DVD+R DL" };
            MediaTypes[] types = { MediaTypes.CD_R, MediaTypes.DVD_R, MediaTypes.DVD_PLUS_R, MediaTypes.DVD_R_DL, MediaTypes.DVD_PLUS_R_DL };
            uint[] sectors = { 359999, 2298496, 2295104, 4171712, 4173824 };
            m_capacityCount = names.Length;
            m_pCapacities = (SCapac_t*)Module1.@new(m_capacityCount * sizeof(SCapac_t));
            for (int i = 0; i < m_capacityCount; i++)
            {
                m_pCapacities[i].mediaType = JobDefinition.MapFromMediaType(types[i]);
                m_pCapacities[i].cbCpy = sectors[i];
                SetText(m_pCapacities[i].name, 64, names[i]);
            }

            m_pStatus = (SStatusArea*)Module1.@new(sizeof(SStatusArea));
            SetText(((SArDev*)m_pStatus->devices)->devText, 20, "Recorder 1");
            SetText(m_pStatus->header, 80, "CDserver");
            m_pWaitState = (JobWaitState_t*)Module1.@new(sizeof(JobWaitState_t));
            UpdateStatus();

            Thread pipe = new Thread(Dispatch);
            pipe.IsBackground = true;
            pipe.Name = "CDserver notifications";
            pipe.Start();
            m_timer = new Timer(Tick, null, TickMilliseconds, TickMilliseconds);
        }

        #endregion

        #region Connection and queries

        internal static Engine Instance
        {
            get { return s_instance; }
        }

        internal long JobListVersion
        {
            get { lock (m_sync) { return m_jobListVersion; } }
        }

        internal int NumberOfJobs
        {
            get { lock (m_sync) { return m_jobs.Count; } }
        }

        internal void Register(PublisherClient client)
        {
            lock (m_sync)
            {
                if (!m_clients.Contains(client))
                    m_clients.Add(client);
            }
        }

        internal void Unregister(PublisherClient client)
        {
            lock (m_sync)
            {
                m_clients.Remove(client);
            }
        }

        /// <summary>
        /// Every user gets every permission.
        /// </summary>
        internal void GrantPermissions(Permissions permissions)
        {
            SUserPerm userPerm;
            userPerm.lOwner = userPerm.lAlien = userPerm.lLimit = -1;
            permissions.SetPermissions(&userPerm);
        }

        internal ulong Authenticate()
        {
            lock (m_sync)
            {
                m_handles.Add(++m_lastHandle);
                return m_lastHandle;
            }
        }

        internal bool Unauthenticate(ulong clientAuthHandle)
        {
            lock (m_sync)
            {
                return m_handles.Remove(clientAuthHandle);
            }
        }

        internal void QueryConfiguration(Configuration configuration)
        {
            lock (m_sync)
            {
                *configuration.GetConfigInfo() = *m_pConfig;
                *configuration.GetConfigInfoEx() = *m_pConfigEx;
            }
        }

        internal void QueryLoaderData(LoaderData loaderData)
        {
            lock (m_sync)
            {
                *loaderData.GetData() = *m_pLoader;
            }
        }

        internal void QueryLicenses(LicenseInfo licenseInfo)
        {
            *licenseInfo.GetStruct() = *m_pLicense;
        }

        internal DefaultInfo QueryDefaults()
        {
            DefaultInfo defaultInfo = new DefaultInfo();
            *defaultInfo.GetStruct() = *m_pDefaults;
            return defaultInfo;
        }

        internal void QueryServerStatus(StatusInfo statusInfo)
        {
            lock (m_sync)
            {
                *statusInfo.GetStruct() = *m_pStatus;
            }
        }

        /// <summary>
        /// Adds the capacity of every medium that shares a bit with mediaType.
        /// </summary>
        internal void QueryMediaCapacities(MediaTypes mediaType, List<MediaType> mediaTypeList)
        {
            for (int i = 0; i < m_capacityCount; i++)
            {
                MediaTypes type = JobDefinition.MapToMediaType(m_pCapacities[i].mediaType);
                if ((type & mediaType) != 0)
                    mediaTypeList.Add(new MediaType(type, &m_pCapacities[i]));
            }
        }

        /// <summary>
        /// A job number of 0 picks the job at position pos.
        /// </summary>
        internal Response QueryJob(ref long jlVersion, JobDefinition job, int jobNo, int pos)
        {
            lock (m_sync)
            {
                EngineJob found = (jobNo != 0) ? Find(jobNo) : ((pos >= 0 && pos < m_jobs.Count) ? m_jobs[pos] : null);
                if (found == null)
                    return Response.Rejected;

                job.Copy(found.Job);
                jlVersion = m_jobListVersion;
                return Response.Sent;
            }
        }

        internal Response QueryJobLogMessages(ref string logMessages, int jobNumber)
        {
            lock (m_sync)
            {
                EngineJob found = Find(jobNumber);
                if (found == null)
                    return Response.Rejected;

                logMessages = found.Log.ToString();
                return Response.Sent;
            }
        }

        internal void SetClusterServer(string clusterComputerName)
        {
            lock (m_sync)
            {
                m_clusterServer = clusterComputerName;
            }
        }

        #endregion

        #region Jobs

        internal Response AddJob(JobDefinition job, int pos, ulong clientAuthHandle)
        {
            lock (m_sync)
            {
                if (!m_handles.Contains(clientAuthHandle))
                    return Response.NoPermission;

                // Printing, and printing before recording, each need their licence.
                if ((job.PrintInfo.Type != PrintJobType.Off && m_pLicense->Print == 0) || (job.PrintInfo.PrintBefore && m_pLicense->PrintBefore == 0))
                    return Response.NoLicense;

                EngineJob added = new EngineJob(clientAuthHandle);
                added.Job.Copy(job);
                JobInfo_t* pJob = added.Job.GetStruct();
                pJob->jobNumber = ++m_lastJobNumber;
                pJob->state = (int)JobState.Virginal;
                pJob->action = (int)Action.Stop;
                pJob->progress = (int)JobProgress.Created;
                pJob->totalProgress = pJob->noJobBusy = pJob->noJobDone = pJob->noDiscError = pJob->execError = 0;
                pJob->startTime = DateTime.UtcNow.ToFileTimeUtc();
                // The caller reads its job number back from its own definition.
                job.GetStruct()->jobNumber = pJob->jobNumber;

                int index = (pos < 0 || pos > m_jobs.Count) ? m_jobs.Count : pos;
                m_jobs.Insert(index, added);
                m_jobListVersion++;
                Log(added, "Job added");
                Send(MessageType.JobAdded, Snapshot(added), index);
                return Response.Sent;
            }
        }

        /// <summary>
        /// Takes over the new settings of a job that is not being recorded; it keeps its number.
        /// </summary>
        internal Response ModifyJob(int jobNo, JobDefinition job, ulong clientAuthHandle)
        {
            lock (m_sync)
            {
                EngineJob found = Find(jobNo);
                Response response = Check(found, clientAuthHandle);
                if (response != Response.Sent)
                    return response;

                found.Job.Copy(job);
                found.Job.GetStruct()->jobNumber = jobNo;
                Log(found, "Job modified");
                JobChanged(found);
                return Response.Sent;
            }
        }

        internal Response RemoveJob(int jobNo, ulong clientAuthHandle)
        {
            lock (m_sync)
            {
                EngineJob found = Find(jobNo);
                Response response = Check(found, clientAuthHandle);
                if (response != Response.Sent)
                    return response;

                m_jobs.Remove(found);
                found.Job.Dispose();
                m_jobListVersion++;
                Send(MessageType.JobRemoved, null, jobNo);
                return Response.Sent;
            }
        }

        /// <summary>
        /// Start queues the jobs for the recorder, Stop halts them where they are (Start resumes
        /// them), Break cancels them. Finished jobs are left as they are.
        /// </summary>
        internal Response Execute(int[] jobList, JobAction jobAction, ulong clientAuthHandle)
        {
            lock (m_sync)
            {
                if (!m_handles.Contains(clientAuthHandle))
                    return Response.NoPermission;

                Response response = Response.Sent;
                foreach (int jobNo in jobList)
                {
                    EngineJob found = Find(jobNo);
                    if (found == null)
                    {
                        response = Response.Rejected;
                        continue;
                    }

                    JobInfo_t* pJob = found.Job.GetStruct();
                    if (pJob->state == (int)JobState.Done || pJob->state == (int)JobState.Error)
                        continue;

                    if (jobAction == JobAction.Start)
                    {
                        pJob->action = (int)Action.Go;
                        if (found != m_recording)
                            pJob->state = (int)JobState.Standby;
                        Log(found, "Job started");
                        JobChanged(found);
                    }
                    else if (jobAction == JobAction.Stop)
                    {
                        EndJob(found, JobState.RecStopped, Action.Stop, ExecutionError.NoError, "Job stopped");
                    }
                    else
                    {
                        EndJob(found, JobState.Error, Action.Abort, ExecutionError.Cancelled, "Job cancelled");
                    }
                }

                return response;
            }
        }

        /// <summary>
        /// Answers the request the recording job waits on: Ok, Retry and Go say the input bin has
        /// been refilled, Stop and Abort stop or cancel the job.
        /// </summary>
        internal Response SendOperatorReply(OIReplyCode replyCode, ulong clientAuthHandle, int jobNo)
        {
            lock (m_sync)
            {
                EngineJob found = Find(jobNo);
                if (!m_handles.Contains(clientAuthHandle))
                    return Response.NoPermission;
                if (found == null || found != m_recording || m_pWaitState->eRequestCode == JobWaitState_t.eOIRequestCode.eInterventionCodeNone)
                    return Response.Rejected;

                switch (replyCode)
                {
                    case OIReplyCode.Ok:
                    case OIReplyCode.Retry:
                    case OIReplyCode.Go:
                        Bin(0)->ulFillLevel = InputBinDiscs;
                        m_pWaitState->eRequestCode = JobWaitState_t.eOIRequestCode.eInterventionCodeNone;
                        Log(found, "Input bin refilled");
                        Send(MessageType.LoaderDataChanged, null, 0);
                        StatusChanged();
                        break;
                    case OIReplyCode.Stop:
                        EndJob(found, JobState.RecStopped, Action.Stop, ExecutionError.NoError, "Job stopped");
                        break;
                    case OIReplyCode.Abort:
                        EndJob(found, JobState.Error, Action.Abort, ExecutionError.Cancelled, "Job cancelled");
                        break;
                    default:
                        return Response.Rejected;
                }

                return Response.Sent;
            }
        }

        /// <summary>
        /// Forecasts a job: whether the recorder takes its medium and data, and whether the input
        /// bin holds its discs (else the request it would wait on goes into pWaitState). The time
        /// counts the discs of the jobs queued before it.
        /// </summary>
        internal void CheckJob(JobDefinition job, long dataLength, ref JobForecast forecast, ref int estimatedTimeInSeconds, ref DateTime startTime, JobWaitState_t* pWaitState)
        {
            lock (m_sync)
            {
                int discs = Math.Max(job.NumDiscs, 1);
                int queued = 0;
                foreach (EngineJob queuedJob in m_jobs)
                {
                    JobInfo_t* pJob = queuedJob.Job.GetStruct();
                    if (pJob->action == (int)Action.Go && (pJob->state == (int)JobState.Standby || pJob->state == (int)JobState.Recording))
                        queued += Math.Max(pJob->noDiscs, 1) - pJob->noJobDone;
                }

                SCapac_t* pCapacity = null;
                for (int i = 0; i < m_capacityCount; i++)
                {
                    if (JobDefinition.MapToMediaType(m_pCapacities[i].mediaType) == job.MediaType)
                        pCapacity = &m_pCapacities[i];
                }

                forecast = JobForecast.NoError;
                if (job.MediaType != MediaTypes.Unknown && pCapacity == null)
                {
                    forecast = JobForecast.NoAppropriateRecorder;
                }
                else if (pCapacity != null && dataLength > (long)pCapacity->cbCpy * 2048)
                {
                    forecast = JobForecast.NoAppropriateMedia;
                }
                else if (Bin(0)->ulFillLevel < discs)
                {
                    forecast = JobForecast.OutOfMedia;
                    pWaitState->eRequestCode = JobWaitState_t.eOIRequestCode.eInterventionCodeInputEmpty;
                    pWaitState->uAttribute = (uint)Bin(0)->lId;
                }

                int millisecondsPerDisc = 100 / ProgressPerTick * TickMilliseconds;
                estimatedTimeInSeconds = (discs * millisecondsPerDisc + 999) / 1000;
                startTime = DateTime.Now.AddMilliseconds(queued * millisecondsPerDisc);
            }
        }

        /// <summary>
        /// The client's transfer of the image the job waits on: once complete the recorder goes on
        /// with the transferred file, a failed transfer fails the job. A job that waits on no
        /// transfer (stopped, cancelled) ends the client's transfer through status.
        /// </summary>
        internal Response SetTransferProgress(int jobNumber, string targetFileName, ref TransferStatus status, TransferError error, ulong authenticationToken)
        {
            lock (m_sync)
            {
                if (!m_handles.Contains(authenticationToken))
                    return Response.NoPermission;
                EngineJob found = Find(jobNumber);
                if (found == null)
                    return Response.Rejected;

                if (found.Transfer == null)
                {
                    status = TransferStatus.Failed;
                }
                else if (status == TransferStatus.Complete && File.Exists(targetFileName))
                {
                    Log(found, "Image " + found.Transfer + " transferred to " + targetFileName + " (" + new FileInfo(targetFileName).Length + " bytes)");
                    found.Transfer = null;
                }
                else if (status != TransferStatus.Continue)
                {
                    EndJob(found, JobState.Error, Action.Abort, ExecutionError.InputError, "Transfer of image " + found.Transfer + " failed: " + error);
                }

                return Response.Sent;
            }
        }

        #endregion

        #region Recorder

        /// <summary>
        /// One step of the recorder: picks the next started job, loads a disc from the input bin
        /// (or asks the operator for discs) and records a quarter of it.
        /// </summary>
        private void Tick(object state)
        {
            lock (m_sync)
            {
                if (m_recording == null)
                {
                    m_recording = m_jobs.Find(delegate(EngineJob job) { return job.Job.GetStruct()->action == (int)Action.Go && job.Job.GetStruct()->state == (int)JobState.Standby; });
                    if (m_recording == null)
                        return;

                    JobInfo_t* pStarted = m_recording.Job.GetStruct();
                    pStarted->state = (int)JobState.Recording;
                    pStarted->progress = (int)JobProgress.JobRecording;
                    pStarted->noJobBusy = 1;
                    Log(m_recording, "Recording");
                    string image = m_recording.Job.TocFilePath;
                    if (image.Length > 0 && !File.Exists(image))
                        RequestFile(m_recording, image);
                }

                EngineJob recording = m_recording;
                JobInfo_t* pJob = recording.Job.GetStruct();
                if (m_pWaitState->eRequestCode != JobWaitState_t.eOIRequestCode.eInterventionCodeNone || recording.Transfer != null)
                    return;

                if (!recording.DiscLoaded)
                {
                    if (Bin(0)->ulFillLevel == 0)
                    {
                        RequestDiscs(recording);
                        return;
                    }

                    Bin(0)->ulFillLevel--;
                    recording.DiscLoaded = true;
                    Send(MessageType.LoaderDataChanged, null, 0);
                }

                recording.DiscProgress += ProgressPerTick;
                if (recording.DiscProgress >= 100)
                {
                    pJob->noJobDone++;
                    Bin(1)->ulFillLevel++;
                    recording.DiscLoaded = false;
                    recording.DiscProgress = 0;
                    Log(recording, "Disc " + pJob->noJobDone + " recorded");
                    Send(MessageType.LoaderDataChanged, null, 0);
                }

                int discs = Math.Max(pJob->noDiscs, 1);
                pJob->totalProgress = (pJob->noJobDone * 100 + recording.DiscProgress) / discs;
                if (pJob->noJobDone >= discs)
                {
                    pJob->state = (int)JobState.Done;
                    pJob->action = (int)Action.Done;
                    pJob->progress = (int)JobProgress.Done;
                    pJob->noJobBusy = 0;
                    pJob->termTime = DateTime.UtcNow.ToFileTimeUtc();
                    m_recording = null;
                    Log(recording, "Job done");
                }

                JobChanged(recording);
                StatusChanged();
            }
        }

        /// <summary>
        /// The input bin is empty: the job waits on an operator request until SendOperatorReply.
        /// </summary>
        private void RequestDiscs(EngineJob recording)
        {
            m_pWaitState->eRequestCode = JobWaitState_t.eOIRequestCode.eInterventionCodeInputEmpty;
            m_pWaitState->uAttribute = (uint)Bin(0)->lId;
            WaitState waitState = new WaitState(m_pWaitState);
            int jobNo = recording.Job.JobNumber;
            Log(recording, "Input bin empty");
            Send(MessageType.OperatorRequest, new OIRequest("Input bin empty: please load discs (job " + jobNo + ")", jobNo, (int)waitState.RequestCode, waitState.Attribute, recording.Owner), jobNo);
            StatusChanged();
        }

        /// <summary>
        /// The job's image is not on this computer: the job's client is asked for it and the job
        /// waits until SetTransferProgress.
        /// </summary>
        private void RequestFile(EngineJob recording, string fileName)
        {
            recording.Transfer = fileName;
            int jobNo = recording.Job.JobNumber;
            Log(recording, "Image " + fileName + " cannot be opened: requested from the client");
            Send(MessageType.GetData, new DataFileRequest(fileName, String.Empty, 0, 0, recording.Owner, jobNo), jobNo);
            JobChanged(recording);
        }

        /// <summary>
        /// Stops or cancels a job; the recorder, if it was on this job, turns to the next one, and
        /// the client is told to abort the transfer the job waited on.
        /// </summary>
        private void EndJob(EngineJob job, JobState state, Action action, ExecutionError error, string message)
        {
            JobInfo_t* pJob = job.Job.GetStruct();
            if (job == m_recording)
            {
                m_recording = null;
                m_pWaitState->eRequestCode = JobWaitState_t.eOIRequestCode.eInterventionCodeNone;
                job.DiscProgress = 0;
            }

            if (job.Transfer != null)
            {
                PmsgAbortFile* pAbort = (PmsgAbortFile*)Module1.@new(sizeof(PmsgAbortFile));
                pAbort->authHandle = (long)job.Owner;
                pAbort->jobNumber = job.Job.JobNumber;
                job.Transfer = null;
                Send(MessageType.AbortFile, (IntPtr)pAbort, job.Job.JobNumber);
            }

            pJob->state = (int)state;
            pJob->action = (int)action;
            pJob->execError = (int)error;
            pJob->noJobBusy = 0;
            Log(job, message);
            JobChanged(job);
            StatusChanged();
        }

        #endregion

        #region Helpers

        private EngineJob Find(int jobNo)
        {
            return m_jobs.Find(delegate(EngineJob job) { return job.Job.JobNumber == jobNo; });
        }

        /// <summary>
        /// Sent, or why the job cannot be changed: unknown handle, unknown job, job on the recorder.
        /// </summary>
        private Response Check(EngineJob job, ulong clientAuthHandle)
        {
            if (!m_handles.Contains(clientAuthHandle))
                return Response.NoPermission;
            if (job == null)
                return Response.Rejected;
            return (job == m_recording) ? Response.JobBusy : Response.Sent;
        }

        private BinDataEx_t* Bin(int index)
        {
            return (BinDataEx_t*)(m_pLoader->bins + index * sizeof(BinDataEx_t));
        }

        private static void SetText(sbyte* destination, int size, string text)
        {
            using (NStringA tmp = new NStringA(text))
            {
                Module1.strcpy_s(destination, size, tmp);
            }
        }

        private static void Log(EngineJob job, string message)
        {
            // A notice in the line format LogWriter writes and the log viewer reads.
            job.Log.AppendLine("Notice\t: " + DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + " - - Job " + job.Job.JobNumber + ": " + message);
        }

        private static JobDefinition Snapshot(EngineJob job)
        {
            JobDefinition copy = new JobDefinition();
            copy.Copy(job.Job);
            return copy;
        }

        private void JobChanged(EngineJob job)
        {
            Send(MessageType.JobChanged, Snapshot(job), job.Job.JobNumber);
        }

        /// <summary>
        /// Brings the recorder's line and the server state up to date and sends them.
        /// </summary>
        private void StatusChanged()
        {
            UpdateStatus();
            StatusInfo statusInfo = new StatusInfo();
            *statusInfo.GetStruct() = *m_pStatus;
            Send(MessageType.StatusChanged, statusInfo, 0);
        }

        private void UpdateStatus()
        {
            SArDev* pDrive = (SArDev*)m_pStatus->devices;
            bool waiting = m_pWaitState->eRequestCode != JobWaitState_t.eOIRequestCode.eInterventionCodeNone;
            string status = "Ready";
            pDrive->jobText[0] = pDrive->progText[0] = 0;
            pDrive->lArProgType = (int)ProgressType.None;
            pDrive->lArProgress = pDrive->lTotalProgress = 0;
            if (m_recording != null)
            {
                JobInfo_t* pJob = m_recording.Job.GetStruct();
                status = waiting ? "Input bin empty" : "Recording job " + pJob->jobNumber;
                SetText(pDrive->jobText, 20, "Job " + pJob->jobNumber);
                SetText(pDrive->progText, 116, waiting ? "Waiting for discs" : "Recording disc " + (pJob->noJobDone + 1) + " of " + Math.Max(pJob->noDiscs, 1));
                pDrive->lArProgType = (int)ProgressType.Record;
                pDrive->lArProgress = m_recording.DiscProgress;
                pDrive->lTotalProgress = pJob->totalProgress;
            }

            SetText(m_pStatus->status, 256, status);
            m_pStatus->ulStatusMsg = waiting ? 2 : (m_recording != null ? 1 : 0);
            m_pStatus->lState = (int)(waiting ? ServerState.MediaNotAvailable : ServerState.Normal);
        }

        private void Send(MessageType messageType, object @object, int value)
        {
            m_notifications.Add(new Notification(messageType, @object, value));
        }

        /// <summary>
        /// The pipe's side: hands each notification, in order, to every connected client, then
        /// frees the job or abort record it carried.
        /// </summary>
        private void Dispatch()
        {
            foreach (Notification notification in m_notifications.GetConsumingEnumerable())
            {
                PublisherClient[] clients;
                lock (m_sync)
                {
                    clients = m_clients.ToArray();
                }

                foreach (PublisherClient client in clients)
                    client.Notify(notification.MessageType, notification.Object, notification.Value);

                JobDefinition job = notification.Object as JobDefinition;
                if (job != null)
                    job.Dispose();
                if (notification.MessageType == MessageType.AbortFile)
                    Module1.delete((void*)(IntPtr)notification.Object);
            }
        }

        #endregion

        #region Nested classes

        private sealed class EngineJob
        {
            internal readonly JobDefinition Job = new JobDefinition();
            internal readonly ulong Owner;
            internal readonly StringBuilder Log = new StringBuilder();
            internal int DiscProgress;
            internal bool DiscLoaded;
            /// <summary>
            /// The file the job waits on from its client; null while it waits on none.
            /// </summary>
            internal string Transfer;

            internal EngineJob(ulong owner)
            {
                Owner = owner;
            }
        }

        private sealed class Notification
        {
            internal readonly MessageType MessageType;
            internal readonly object Object;
            internal readonly int Value;

            internal Notification(MessageType messageType, object @object, int value)
            {
                MessageType = messageType;
                Object = @object;
                Value = value;
            }
        }

        #endregion
    }
}
