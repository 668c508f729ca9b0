/*
 * Adapts one connection to the communication service into the IServerAdapter, IAuthentication and
 * IJobController calls, keeping a local copy of the device data, the job list and the licence
 * figures. Construction gets a client, connects, logs on with the process's user and machine,
 * loads device, jobs, recorded-job count and licences, and only then subscribes to server
 * notifications. After that, Server_NotificationReceived keeps the local state in step with the
 * server and hands each relevant change to subscribers through ForwardNotificationToClient.
 * Outgoing calls convert PoINT.Net values into CommSvc.Net values with the static Map helpers,
 * pass the reply through MapErrorCode and then TestPipeResult, and let a failure surface as a
 * PublisherException. Reads and rebuilds of m_jobList lock its SyncObject.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using PoINT.CommSvc.Net;
using PoINT.Net;
using PoINT.Threading;
using ErrorCodes = PoINT.Net.Enums.ErrorCodes;
using Flags = PoINT.Net.Flags;

namespace PoINT.CommSvc
{
    /// <summary>
    /// Handles communication with the CommunicationService
    /// </summary>
    internal sealed class ServerAdapter : AdapterBase, IServerAdapter, IDisposable, IAuthentication, IJobController
    {
        #region Fields

        /// <summary>
        /// Set once in the constructor and never null afterwards. It supplies the instance number
        /// for the client and the server part of every JobId and event argument built here.
        /// </summary>
        private readonly PoINT.Net.ServerInfo m_serverInfo;
        /// <summary>
        /// One instance for the adapter's lifetime, updated in place by the three
        /// Update...FromServer helpers. The same object is handed to subscribers on ConfigChanged
        /// and LoaderDataChanged and returned by IServerAdapter.Device.
        /// </summary>
        private CoreDevice m_device;
        /// <summary>
        /// Local mirror of the server's job list. UpdateJobList rebuilds it, and the notification
        /// handler inserts, updates and removes entries. Searches, removal and the rebuild lock
        /// SyncObject.
        /// </summary>
        private SynchronizedList<CoreJob> m_jobList;
        /// <summary>
        /// Filled only by UpdateLicenseInfoFromServer, which runs only in the constructor, so the
        /// counts are a snapshot from that moment. IsSdkLicensed and IServerAdapter.LicenseInfo
        /// read this snapshot.
        /// </summary>
        private PoINT.Net.LicenseInfo m_licenseInfo;
        /// <summary>
        /// Starts at 0 and is overwritten by each OperatorRequest notification.
        /// IServerAdapter.IsOperable reports true only while it equals 0.
        /// </summary>
        private PoINT.Net.Enums.OIRequestCode m_deviceStatusCode;

        #endregion

        #region Event handling

        /// <summary>
        /// Raised only by ForwardNotificationToClient. Outside code subscribes through the explicit
        /// IServerAdapter.NotificationReceived accessors.
        /// </summary>
        private event ServerAdapterEventHandler NotificationReceived;

        #endregion

        #region Constructor / Destructor

        /// <summary>
        /// Passes a null factory, so GetClientFromFactory falls back to
        /// PublisherClientFactory.GetNewInstance.
        /// </summary>
        public ServerAdapter(ServerInfo serverInfo)
            : this(serverInfo, null)
        {
        }

        /// <summary>
        /// Accepts any IPublisherClientFactory so that another client implementation can be
        /// supplied. Steps run in a fixed order: validate, get client, connect, log on, load state,
        /// subscribe.
        /// </summary>
        internal ServerAdapter(ServerInfo serverInfo, Net.IPublisherClientFactory clientFactory)
            : base("ServerAdapter")
        {
            // Checked first because GetClientFromFactory dereferences m_serverInfo.
            if (serverInfo == null)
                throw new ArgumentNullException("serverInfo");

            // Must be assigned before GetClientFromFactory, which reads ServerInstanceNumber from
            // it.
            m_serverInfo = serverInfo;

            // Create the client using the given factory
            m_client = GetClientFromFactory(clientFactory);
            // With 0, IsOperable reports true until the first operator request arrives.
            m_deviceStatusCode = 0;

            // Connect and LogOn run before the try block, so a failure in either propagates
            // without the Disconnect call below.
            Connect();

            // The adapter itself logs on as the current process user on this machine. Client users
            // are authenticated separately through IAuthentication.Authenticate.
            LogOn(Environment.UserName, Environment.MachineName);

            // The three device updates log and swallow their own PublisherException. Failures that
            // reach the catch below come from the job list or licence loading, and they end
            // construction after a log off.
            try
            {
                // Capacities can be also in configuration, onlyl loader data changes need event handling
                m_device = new CoreDevice();
                // Must exist before UpdateJobList fills it and before notifications can touch it.
                m_jobList = new SynchronizedList<CoreJob>();
                // Loads configuration, loader data and capacities into m_device before jobs are
                // read.
                UpdateDeviceFromServer();

                // UpdateNumberOfRecordedJobs sums over the list, so it has to follow the freshly
                // loaded job list.
                UpdateJobList();
                UpdateNumberOfRecordedJobs();

                // Not guarded inside the method, so a failed licence query reaches the catch
                // below.
                UpdateLicenseInfoFromServer();

                // Subscribed last, so no handler runs against a half-built device or job list.
                m_client.NotificationReceived += Server_NotificationReceived;
            }
            catch (PublisherException)
            {
                // Logs off before rethrowing, so a constructor that fails does not leave the
                // adapter logged on at the server.
                Disconnect();
                throw;
            }
        }

        /// <summary>
        /// Logs off from the server and releases the client
        /// </summary>
        public void Dispose()
        {
            // Logs off first because Disconnect still needs the client. Afterwards the client is
            // disposed.
            Disconnect();
            if (m_client != null)
            {
                ((IDisposable)m_client).Dispose();
                // With m_client null, IsServerAlive returns false instead of querying a disposed
                // client.
                m_client = null;
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// Returns the client using the given client factory
        /// </summary>
        private Net.IPublisherClient GetClientFromFactory(Net.IPublisherClientFactory clientFactory)
        {
            // Both branches pass the server instance number and PipeLogMessage_Received as the log
            // callback, so only the creator of the client differs.
            Net.IPublisherClient client = null;

            // A supplied factory takes priority. Without one, the static PublisherClientFactory
            // creates a new client.
            if (clientFactory != null)
            {
                client = clientFactory.GetInstance(m_serverInfo.ServerInstanceNumber, PipeLogMessage_Received);
            }
            else
            {
                client = Net.PublisherClientFactory.GetNewInstance(m_serverInfo.ServerInstanceNumber, PipeLogMessage_Received);
            }

            // Returned as is. A null result is not checked here.
            return client;
        }

        /// <summary>
        /// Hook method called after connection has been established.
        /// </summary>
        private void UpdateDeviceFromServer()
        {
            // The three steps run in this order and each one catches and logs its own
            // PublisherException, so a failed configuration query does not stop loader data or
            // capacities from loading.
            UpdateConfigurationFromServer();

            // Loader data is refreshed between configuration and capacities.
            UpdateLoaderDataFromServer();

            // Runs last. Capacities are queried only for the media types m_device reports as
            // supported at this point.
            UpdateCapacitiesFromServer();
        }

        /// <summary>
        /// Update local capacities
        /// </summary>
        private void UpdateCapacitiesFromServer()
        {
            // The catch sits outside the loop. One failing media type abandons the whole update,
            // and m_device keeps its previous capacities because UpdateMediaCapacities is never
            // reached.
            try
            {
                // Collects the results of every supported media type into one list, so m_device
                // receives all capacities in a single UpdateMediaCapacities call.
                List<PoINT.Net.MediaType> mediaTypeList = new List<PoINT.Net.MediaType>();

                // Check if this loader support media of this type
                foreach (Flags.MediaTypes type in Enum.GetValues(typeof(Flags.MediaTypes)))
                {
                    // One server query per supported value. For example, with two supported types
                    // the two result arrays are appended in enum order.
                    if(m_device.IsMediaTypeSupported(type))
                        mediaTypeList.AddRange(GetMediaCapacitiesFromServer(type));
                }
                // Replaces the device's capacities with the combined array, which may be empty if
                // no type is supported.
                m_device.UpdateMediaCapacities(mediaTypeList.ToArray());
            }
            catch (PublisherException f)
            {
                // Logged only. The adapter keeps running with the old capacities.
                Reporting.PrintMessage(this, LogicLogType.Warning, LogicLogLevel.Error, "Failed to update media capcities. {0}", f.Message);
            }
        }

        /// <summary>
        /// Also called for LoaderDataChanged notifications. A failure here is logged, and the
        /// notification is still forwarded with the unchanged device.
        /// </summary>
        private void UpdateLoaderDataFromServer()
        {
            try
            {
                // The LoaderData container is disposed when this block ends, after
                // m_device.UpdateLoaderData has run.
                using (CommSvc.Net.LoaderData data = new CommSvc.Net.LoaderData())
                {
                    // The server fills the container in place. A server error raises a
                    // PublisherException before the device is touched.
                    GetLoaderDataFromServer(data);
                    m_device.UpdateLoaderData(data);
                }
            }
            catch (PublisherException f)
            {
                Reporting.PrintMessage(this, LogicLogType.Warning, LogicLogLevel.Error, "Failed to update loader data. {0}", f.Message);
            }
        }

        /// <summary>
        /// Also called for ConfigChanged notifications. On failure the device keeps its old
        /// configuration and the event is still sent.
        /// </summary>
        private void UpdateConfigurationFromServer()
        {
            try
            {
                // Disposed after m_device.UpdateConfiguration has run. A failing query skips the
                // device update.
                using (Configuration configuration = new Configuration())
                {
                    GetConfigurationFromServer(configuration);
                    m_device.UpdateConfiguration(configuration);
                }
            }
            catch (PublisherException f)
            {
                Reporting.PrintMessage(this, LogicLogType.Warning, LogicLogLevel.Error, "Failed to update device configuration. {0}", f.Message);
            }
        }

        #region License

        /// <summary>
        /// Reuses the existing m_licenseInfo object rather than replacing it, so a reference
        /// already handed out by IServerAdapter.LicenseInfo would see new values.
        /// </summary>
        private void UpdateLicenseInfoFromServer()
        {
            // Null only on the first call, which happens during construction.
            if(m_licenseInfo == null)
            {
                m_licenseInfo = new PoINT.Net.LicenseInfo();
            }

            // A separate CommSvc.Net container receives the raw reply. Its fields are then copied
            // one by one into the PoINT.Net type below.
            PoINT.CommSvc.Net.LicenseInfo licenseInfo = new CommSvc.Net.LicenseInfo();

            // No local catch. A failed query leaves m_licenseInfo with its default values and
            // propagates to the constructor, which logs off and rethrows.
            ErrorCodes error = MapErrorCode(m_client.QueryLicenses(licenseInfo));
            TestPipeResult(error);

            // Each licence count is paired with its used count further down. IsSdkLicensed
            // compares SDKLicences against UsedSDKLicences.
            m_licenseInfo.AdvancedPrintingLicences = licenseInfo.APLicenses;
            m_licenseInfo.AudioBuilderLicences = licenseInfo.ABLicenses;
            m_licenseInfo.CopyBuilderLicences = licenseInfo.CBLicenses;
            m_licenseInfo.DDPLicences = licenseInfo.DDLicenses;
            m_licenseInfo.ECRLicences = licenseInfo.ECLicenses;
            // The boolean licence flags are copied as they are, with no conversion.
            m_licenseInfo.IsLabelEditorLicensed = licenseInfo.IsLabelEditorLicensed;
            m_licenseInfo.IsMp3Licensed = licenseInfo.IsMp3Licensed;
            m_licenseInfo.IsPrintBeforeLicensed = licenseInfo.IsPrintBeforeLicensed;
            m_licenseInfo.IsPrintingLicensed = licenseInfo.IsPrintingLicensed;
            m_licenseInfo.PublisherBuilderLicences = licenseInfo.PBLicenses;
            m_licenseInfo.SDKLicences = licenseInfo.SDLicenses;
            m_licenseInfo.UsedAdvancedPrintingLicences = licenseInfo.APLicensesUsed;
            m_licenseInfo.UsedAudioBuilderLicences = licenseInfo.ABLicensesUsed;
            m_licenseInfo.UsedCopyBuilderLicences = licenseInfo.CBLicensesUsed;
            m_licenseInfo.UsedDDPLicences = licenseInfo.DDLicensesUsed;
            m_licenseInfo.UsedECRLicences = licenseInfo.ECLicensesUsed;
            m_licenseInfo.UsedPublisherBuilderLicences = licenseInfo.PBLicensesUsed;
            // All counts come from this one query, so they describe a single moment.
            m_licenseInfo.UsedSDKLicences = licenseInfo.SDLicensesUsed;
        }
        #endregion
        #region Jobs

        /// <summary>
        /// Rebuilds the whole list from scratch. If the server's job list version changes while
        /// jobs are being read, the list is cleared and reading starts again with the new version.
        /// </summary>
        private void UpdateJobList()
        {
            // The version is read before locking and reading. Each GetJob reports the version it
            // saw, and a mismatch triggers a restart.
            long versionNumber = m_client.JobListVersion;

            // The lock is held across all server queries, so GetJobByNumber, GetJobById and
            // RemoveJobFromJobList on other threads wait until the rebuild ends.
            lock (m_jobList.SyncObject)
            {
                // The loop repeats until one full pass sees the same version on every successfully
                // read job.
                bool finishedReading = false;
                while (!finishedReading)
                {
                    // Assumed finished unless a version mismatch below clears the flag.
                    finishedReading = true;
                    // Cleared on every pass, so a restarted pass never keeps jobs from the
                    // interrupted one.
                    m_jobList.Clear();
                    // NumberOfJobs is re-read on every iteration, so the bound follows the
                    // server's current count.
                    for (int i = 0; i < m_client.NumberOfJobs; i++)
                    {
                        CoreJob coreJob = null;
                        // Reset to -1 for each job. QueryJob writes the version it used back
                        // through the ref parameter.
                        long dummyJobListVersion = -1;
                        try
                        {
                            // Jobs are queried by position i in the server's list, not by job
                            // number.
                            CommSvc.Net.JobDefinition jobDefinition = GetJob(i, ref dummyJobListVersion);
                            // The CoreJob is built from the server's definition and tagged with
                            // this adapter's ServerInfo.
                            coreJob = new CoreJob(jobDefinition, ((IServerAdapter)this).ServerInfo);
                        }
                        catch (PublisherException ex)
                        {
                            // A job that cannot be read is logged with its position and skipped.
                            Reporting.PrintMessage(this, LogicLogType.Warning, LogicLogLevel.Error, LogicLogId.ErrorGetJobInfoFailed, i, ex.Message);
                            // Skipping also bypasses the version check below, so a failed read
                            // never causes a restart.
                            continue;
                        }
                        // Check if jobs changed while reading the configuration
                        if (dummyJobListVersion != versionNumber)
                        {
                            // The new version becomes the expectation for the next pass.
                            versionNumber = dummyJobListVersion;
                            finishedReading = false;
                            // Leaves the for loop at once. The while loop then clears the list and
                            // starts over.
                            break;
                        }
                        // Only jobs read under the expected version are added, in server order.
                        if (coreJob != null)
                        {
                            m_jobList.Add(coreJob);
                        }
                    }
                }
            } // lock
        }

        #endregion

        /// <summary>
        /// Retrieves configuration from media server
        /// </summary>
        private void GetConfigurationFromServer(Configuration configuration)
        {
            // A null container is silently ignored, and no query is sent.
            if (configuration != null)
            {
                // The server fills the given container. TestPipeResult raises any failure, which
                // UpdateConfigurationFromServer logs.
                ErrorCodes error = MapErrorCode(m_client.QueryConfiguration(configuration));
                TestPipeResult(error);
            }
        }

        /// <summary>
        /// Retrieves loader data from media server
        /// </summary>
        private void GetLoaderDataFromServer(LoaderData loaderData)
        {
            // Same pattern as GetConfigurationFromServer: null is ignored, and failures surface
            // from TestPipeResult.
            if (loaderData != null)
            {
                ErrorCodes error = MapErrorCode(m_client.QueryLoaderData(loaderData));
                TestPipeResult(error);
            }
        }

        /// <summary>
        /// Queries a job from the server
        /// </summary>
        /// <param name="jobNumber">The number of the job</param>
        private CommSvc.Net.JobDefinition GetJob(int jobNumber, ref long jobListVersion)
        {
            // A fresh definition per call, filled by the server.
            CommSvc.Net.JobDefinition jobDefinition = new CommSvc.Net.JobDefinition();
            // jobListVersion is passed by ref. The version the server used is written back, which
            // UpdateJobList compares against its expectation.
            ErrorCodes error = MapErrorCode(m_client.QueryJob(ref jobListVersion, jobDefinition, 0, jobNumber));
            // Raised before returning, so callers never receive a definition from a failed query.
            TestPipeResult(error);
            return jobDefinition;
        }

        /// <summary>
        /// Gets media capacities from the media server
        /// </summary>
        /// <param name="mediaType">The type of the media to return.</param>
        private PoINT.Net.MediaType[] GetMediaCapacitiesFromServer(Flags.MediaTypes mediaType)
        {
            // Entries come back as CommSvc.Net.MediaType and are converted to PoINT.Net.MediaType
            // below.
            List<PoINT.Net.MediaType> mediaTypes = new List<PoINT.Net.MediaType>();
            List<CommSvc.Net.MediaType> commSvcMediaTypeList = new List<CommSvc.Net.MediaType>();
            // The PoINT.Net flag is first converted to the service's own MediaTypes.
            ErrorCodes errorCode = MapErrorCode(m_client.QueryMediaCapacities(MapToCommSvcMediaType(mediaType), commSvcMediaTypeList));
            TestPipeResult(errorCode);

            // Example: three entries with capacities 0, 5 and 9 yield a two-element array. The
            // zero-capacity entry is dropped.
            foreach (CommSvc.Net.MediaType t in commSvcMediaTypeList)
            {
                if (t.Capacity > 0)
                {
                    // The service's type value is converted back with MapToNetMediaType, and the
                    // name and capacity are kept.
                    mediaTypes.Add(new PoINT.Net.MediaType(t.Name, MapToNetMediaType(t.Type), t.Capacity, false));
                }
            }
            return mediaTypes.ToArray();
        }

        /// <summary>
        /// Retrieves runtime status information from media server
        /// </summary>
        private void GetServerStatus(PoINT.Net.StatusInfo statusInfo)
        {
            // Fills a new CommSvc.Net status and copies it into the caller's object. The caller's
            // object is left untouched if TestPipeResult raises.
            CommSvc.Net.StatusInfo status = new CommSvc.Net.StatusInfo();
            ErrorCodes errorCode = MapErrorCode(m_client.QueryServerStatus(status));
            TestPipeResult(errorCode);
            MapStatusInfo(statusInfo, status);
        }

        /// <summary>
        /// Sets the cluster server
        /// </summary>
        private CommSvc.Net.Response SetClusterServer(string clusterServerName, string clusterUserName)
        {
            // Returns the raw Response. IServerAdapter.SetClusterServer maps it and throws on
            // anything but Sent.
            return m_client.SetClusterServer(clusterServerName, clusterUserName);
        }

        /// <summary>
        /// Returns the job with the given id or a null reference
        /// </summary>
        private CoreJob GetJobById(PoINT.Net.Job.JobId jobId)
        {
            // A null id returns null without locking. Only JobNumber is compared, so the server
            // part of the id is not checked.
            CoreJob foundJob = null;
            if (jobId != null)
            {
                // The lock keeps UpdateJobList from clearing the list mid-search.
                lock (m_jobList.SyncObject)
                {
                    foreach (CoreJob j in m_jobList)
                    {
                        // Returns the first match.
                        if (j.Id == jobId.JobNumber)
                        {
                            foundJob = j;
                            break;
                        }
                    }
                }
            }
            return foundJob;
        }

        /// <summary>
        /// Returns the job with the given number or a null reference
        /// </summary>
        private CoreJob GetJobByNumber(int jobNumber)
        {
            // Linear search under the list lock. Returns null for an unknown number, which
            // LockJob, UnlockJob and the JobChanged handler each deal with.
            CoreJob foundJob = null;
            lock (m_jobList.SyncObject)
            {
                foreach (CoreJob j in m_jobList)
                {
                    if (j.Id == jobNumber)
                    {
                        foundJob = j;
                        break;
                    }
                }
            }
            return foundJob;
        }

        /// <summary>
        /// Logs on to the server
        /// </summary>
        private void LogOn(String user, String computer)
        {
            // Called once from the constructor, with the process's user and machine.
            Reporting.PrintFunctionName(this, m_derivedName, "LogOn");

            // The server fills this permissions object, but it is not kept after the call.
            CommSvc.Net.Permissions tPermissions = new CommSvc.Net.Permissions();
            ErrorCodes error = MapErrorCode(m_client.Logon(user, computer, tPermissions));
            // A rejected logon raises here. The constructor has not entered its try block yet.
            TestPipeResult(error);
        }

        /// <summary>
        /// Cleans up resources
        /// </summary>
        private void Disconnect()
        {
            // Never throws for a failed logoff. It only logs, so Dispose and the constructor's
            // cleanup can still continue.
            Reporting.PrintFunctionName(this, m_derivedName, "Disconnect");

            // Logoff is sent only while the client reports a logged-in session, so a second call
            // skips it.
            if (m_client.IsLoggedIn)
            {
                ErrorCodes error = MapErrorCode(m_client.Logoff());
                // Sent is treated as success, and every other mapped code is logged.
                if (error != ErrorCodes.Sent)
                {
                    Reporting.PrintMessage(this, LogicLogType.Warning, LogicLogLevel.Error, LogicLogId.ErrorLogoffFailed, error);
                }
            }
        }

        #region IAuthentication & IJobControler

        /// <summary>
        /// Adds a new job on the server side
        /// </summary>
        /// <param name="job">new Job of type CoreJob</param>
        /// <param name="authenticationToken">Authentication token</param>
        /// <returns>new JobID</returns>
        private int AddJob(CoreJob job, ulong authenticationToken)
        {
            // 0 is returned for a null job. StartJob treats 0 as no job and does nothing.
            int returnJob = 0;
            if (job != null)
            {
                Reporting.PrintMessage(this, LogicLogType.Info, LogicLogLevel.Full, "Sending job to server.");

                // The local job list is not changed here. Jobs enter it through the JobAdded
                // notification or UpdateJobList.
                ErrorCodes error = MapErrorCode(m_client.AddJob(job, -1, authenticationToken));
                TestPipeResult(error);

                // job.Id is read after the server call, and that value is returned as the job
                // number.
                returnJob = job.Id;
            }
            return returnJob;
        }

        /// <summary>
        /// Starts a job on the server side
        /// </summary>
        private void StartJob(int jobNumber, ulong authenticationToken)
        {
            // 0, as returned for a null job, skips the start.
            if (jobNumber != 0)
            {
                // SetJobStatus takes a list, so the single job is wrapped in a one-element array.
                int[] jobs = new int[] { jobNumber };
                try
                {
                    Reporting.PrintMessage(this, LogicLogType.Info, LogicLogLevel.Full, "Starting job '{0}' ...", jobNumber);
                    ((IJobController)this).SetJobStatus(jobs, PoINT.Net.Enums.JobAction.Start, authenticationToken);
                }
                catch (PublisherException ex)
                {
                    // A failed start is logged only. The surrounding AddJob still returns the job
                    // number, creates the log file and sets the Id.
                    Reporting.PrintMessage(this, LogicLogType.Warning, LogicLogLevel.Error, "Failed to start job '{0}'! {1}", jobNumber, ex.Message);
                }
            }
        }

        /// <summary>
        /// Recomputes the total from scratch rather than adjusting it. It runs after construction
        /// and after JobChanged and JobRemoved notifications.
        /// </summary>
        private void UpdateNumberOfRecordedJobs()
        {
            // Example: jobs with 3 done and 1 bad, and with 2 done and 0 bad, give 6.
            _numberOfRecordedJobs = 0;
            // Iterates a ToArray copy rather than the live list, so the sum is taken over a fixed
            // set of jobs.
            foreach (CoreJob cJob in m_jobList.ToArray())
            {
                Job job = cJob;
                _numberOfRecordedJobs += job.NumDone + job.NumBad;
            }
        }

        /// <summary>
        /// Forwards the notification to an authenticated client
        /// </summary>
        private void ForwardNotificationToClient(ServerNotificationEventArgs serverEventArgs, ulong authenticationToken)
        {
            // A null serverEventArgs is how notification branches mark that nothing should go out.
            // Nothing is raised without a subscriber either.
            if (NotificationReceived != null && serverEventArgs != null)
            {
                // The server event is wrapped together with the token, so subscribers can see
                // which authenticated client the notification concerns.
                NotificationReceived(this, new ServerAdapterEventArgs(serverEventArgs, authenticationToken));
            }
        }

        /// <summary>
        /// Removes a job from the list of jobs.
        /// </summary>
        private void RemoveJobFromJobList(int jobNumber)
        {
            // Called for JobRemoved notifications. A missing job is logged but does not stop the
            // event from being forwarded.
            bool jobFound = false;
            lock (m_jobList.SyncObject)
            {
                foreach (CoreJob j in m_jobList)
                {
                    if (j.Id == jobNumber)
                    {
                        // Removing during foreach is only possible because the loop breaks right
                        // after the removal. Continuing the enumeration would hit the modified
                        // list.
                        m_jobList.Remove(j);
                        jobFound = true;
                        break;
                    }
                }
            }
            // Logged as an error after the lock is released.
            if (!jobFound)
            {
                Reporting.PrintMessage(this, LogicLogType.Error, LogicLogLevel.Normal, "Unable to remove job '{0}' from the job list!", jobNumber);
            }
        }

        #endregion

        #region CommService notification handling

        /// <summary>
        /// Handles notification callback
        /// </summary>
        private void AbortFileRequest(CommSvc.Net.DataAbortRequest dataAbortRequest)
        {
            // Reached from Server_NotificationReceived, which then forwards its own
            // serverEventArgs as null, so only this method's event goes out.
            if (dataAbortRequest == null)
            {
                Reporting.PrintMessage(this, LogicLogType.Error, LogicLogLevel.Normal, "Unable to process data abort request! The request parameters are invalid.");
                return;
            }

            // The JobId combines this adapter's server with the job number named in the request.
            PoINT.Net.Job.JobId jobId = new PoINT.Net.Job.JobId(this.m_serverInfo,dataAbortRequest.JobNumber);

            PoINT.Net.ServerNotificationEventArgs serverEventArgs = new PoINT.Net.ServerNotificationEventArgs(this.m_serverInfo, PoINT.Net.Enums.MessageType.AbortFile, jobId);
            // Do not forward events to clients not having access - as the info is about the CommServer it should not affect security
            ForwardNotificationToClient(serverEventArgs, dataAbortRequest.AuthenticationHandle);
        }

        /// <summary>
        /// Handles notification callback
        /// </summary>
        private void Server_NotificationReceived(object sender, CommSvc.Net.PipeEventArgs args)
        {
            // A null argument is logged and dropped. No event is forwarded for it.
            if (args == null)
            {
                Reporting.PrintMessage(this, LogicLogType.Warning, LogicLogLevel.Normal, LogicLogId.ErrorInvalidNotification);
                return;
            }

            // Stays 0 for every branch except OperatorRequest, which takes the token carried in
            // the request.
            ulong authenticationToken = 0;
            // Each branch either builds the arguments or leaves this null. The single call at the
            // end forwards only non-null arguments.
            PoINT.Net.ServerNotificationEventArgs serverEventArgs = null;

            switch (args.MessageType)
            {
                case CommSvc.Net.MessageType.JobAdded:
                    // Handle new job
                    {
                        // The break leaves the switch with serverEventArgs still null, so the
                        // invalid notification is not forwarded.
                        if (args.Object == null)
                        {
                            Reporting.PrintMessage(this, LogicLogType.Warning, LogicLogLevel.Normal, LogicLogId.ErrorInvalidNotification);
                            break;
                        }

                        CommSvc.Net.JobDefinition jobDefinition = (CommSvc.Net.JobDefinition)args.Object;
                        try
                        {
                            // args.Value is both the insert position in the local list and the
                            // value passed on with the event. Any failure, including a position
                            // outside the list, is logged and leaves serverEventArgs null, so no
                            // JobAdded event reaches clients.
                            m_jobList.Insert(args.Value, new CoreJob(jobDefinition, ((IServerAdapter)this).ServerInfo));
                            // Reads back the entry just inserted at args.Value, so subscribers
                            // receive the adapter's own CoreJob as a Job.
                            serverEventArgs = new ServerNotificationEventArgs(m_serverInfo, MapMessageType(args.MessageType), (Job)(m_jobList[args.Value]), args.Value);
                        }
                        catch (Exception)
                        {
                            // Logged with the position from the notification.
                            Reporting.PrintMessage(this, LogicLogType.Error, LogicLogLevel.Normal, LogicLogId.ErrorCreateJobFailed, args.Value);
                        }
                    }
                    break;
                case CommSvc.Net.MessageType.JobChanged:
                    // Handle job modify
                    {
                        if (args.Object == null)
                        {
                            // Same handling as JobAdded: logged, and nothing is forwarded.
                            Reporting.PrintMessage(this, LogicLogType.Error, LogicLogLevel.Normal, LogicLogId.ErrorInvalidNotification);
                            break;
                        }

                        CommSvc.Net.JobDefinition jobDefinition = (CommSvc.Net.JobDefinition)args.Object;

                        try
                        {
                            // GetJobByNumber returns null for an unknown number. The resulting
                            // exception lands in the catch below, so no JobChanged event is
                            // forwarded.
                            CoreJob modifiedJob = GetJobByNumber(jobDefinition.JobNumber);
                            // The existing CoreJob is updated in place from the server's
                            // definition, not replaced.
                            modifiedJob.UpdateJob(jobDefinition);
                            // Built only after a successful update, so a failed update forwards
                            // nothing.
                            serverEventArgs = new ServerNotificationEventArgs(m_serverInfo, MapMessageType(args.MessageType), (Job)modifiedJob);
                        }
                        catch (Exception ex)
                        {
                            // Logs the job number from the definition together with the exception
                            // message.
                            Reporting.PrintMessage(this, LogicLogType.Warning, LogicLogLevel.Normal, LogicLogId.ErrorUpdateJobInListFailed, jobDefinition.JobNumber, ex.Message);
                        }

                        // Recounted even when the update failed, so the total always reflects the
                        // list as it now stands.
                        UpdateNumberOfRecordedJobs();
                    }
                    break;
                case CommSvc.Net.MessageType.JobRemoved:
                    {
                        // args.Value carries the job number here, not a list position as in
                        // JobAdded.
                        RemoveJobFromJobList(args.Value);

                        // The count drops by that job's done and bad totals.
                        UpdateNumberOfRecordedJobs();

                        // Forwarded with the job number even when the job was not found in the
                        // local list.
                        serverEventArgs = new ServerNotificationEventArgs(m_serverInfo, MapMessageType(args.MessageType), args.Value);
                    }
                    break;
                case CommSvc.Net.MessageType.ConfigChanged:
                    {
                        // Errors are swallowed inside, so the event below is sent whether or not
                        // the refresh succeeded.
                        UpdateConfigurationFromServer();

                        // Carries the same m_device instance, not a copy.
                        serverEventArgs = new ServerNotificationEventArgs(m_serverInfo, MapMessageType(args.MessageType), (Device)m_device);
                    }
                    break;
                case CommSvc.Net.MessageType.LoaderDataChanged:
                    {
                        // Like ConfigChanged: refresh, then always forward the device.
                        UpdateLoaderDataFromServer();

                        serverEventArgs = new ServerNotificationEventArgs(m_serverInfo, MapMessageType(args.MessageType), (Device)m_device);
                    }
                    break;
                case CommSvc.Net.MessageType.StatusChanged:
                    {
                        try
                        {
                            // A new PoINT.Net object for each notification, so subscribers never
                            // share one status instance.
                            PoINT.Net.StatusInfo statusInfo = new PoINT.Net.StatusInfo();
                            // A null object casts to null, MapStatusInfo then copies nothing, and
                            // a default StatusInfo is forwarded. An object of another type throws,
                            // and the catch below logs it.
                            MapStatusInfo(statusInfo, (CommSvc.Net.StatusInfo)args.Object);
                            serverEventArgs = new ServerNotificationEventArgs(m_serverInfo, MapMessageType(args.MessageType), statusInfo);
                        }
                        catch (Exception ex)
                        {
                            // On failure serverEventArgs stays null, so no status event is sent.
                            Reporting.PrintMessage(this, LogicLogType.Warning, LogicLogLevel.Normal, LogicLogId.ErrorGetServerStatusFailed, ex.Message);
                        }
                    }
                    break;
                case CommSvc.Net.MessageType.WriteLog:
                    {
                        // The as cast turns a missing or wrongly typed object into null, and then
                        // nothing is forwarded.
                        PipeLogEventArgs info = (args.Object as PipeLogEventArgs);
                        if(info != null)
                        {                            
                            LogMessage logMessage = null;
                            // Formats only when arguments exist. Example: Message "Copy {0}" with
                            // Arguments ["A"] gives "Copy A", while a null Arguments keeps the
                            // text unchanged.
                            if(info.Arguments != null)
                            {
                                logMessage = new LogMessage(
                                (UInt32)info.LogType,
                                info.Title,
                                String.Format(info.Message, info.Arguments),
                                info.JobNumber);
                            }
                            else
                            {
                                logMessage = new LogMessage(
                                (UInt32)info.LogType,
                                info.Title,
                                info.Message,
                                info.JobNumber);
                            }

                            // Every log message is forwarded, whether or not it belongs to a job.
                            serverEventArgs = new ServerNotificationEventArgs(m_serverInfo, MapMessageType(args.MessageType), logMessage);

                            // Messages with JobNumber -1 go only to subscribers. Any other job
                            // number is also written to that job's log file.
                            if(logMessage.JobNumber != -1)
                            {
                                JobLogManager.WriteLogMessage(logMessage);
                            }
                        }
                    }
                    break;

                case CommSvc.Net.MessageType.OperatorRequest:
                    {
                        // Cast directly, so a wrong object type raises an exception here.
                        CommSvc.Net.OIRequest oiRequest = (CommSvc.Net.OIRequest)args.Object;

                        // update device status
                        m_deviceStatusCode = MapRequestCode(oiRequest.RequestCode);

                        // The request carries the server's message, a JobId for the named job, the
                        // mapped code, the attribute and the server name.
                        PoINT.Net.OperatorInterventionRequest request = new PoINT.Net.OperatorInterventionRequest(oiRequest.Message, new PoINT.Net.Job.JobId(m_serverInfo, oiRequest.JobNo), MapRequestCode(oiRequest.RequestCode), oiRequest.Attribute, ((IServerAdapter)this).ServerInfo.ServerName);
                        // The message type is set directly rather than through MapMessageType.
                        serverEventArgs = new ServerNotificationEventArgs(m_serverInfo, PoINT.Net.Enums.MessageType.OperatorRequest, request);

                        // Send this event to all authenticated clients
                        authenticationToken = oiRequest.AuthenticationHandle;
                    }
                    break;
                case CommSvc.Net.MessageType.GetData:
                    {
                        // Forwards its own event. serverEventArgs stays null, so the call at the
                        // end sends nothing more.
                        ProcessFileRequest(args.Object as CommSvc.Net.DataFileRequest);
                    }
                    break;
                case CommSvc.Net.MessageType.AbortFile:
                    {
                        // Like GetData: the event goes out inside the call, and nothing further is
                        // forwarded here.
                        AbortFileRequest(args.Object as CommSvc.Net.DataAbortRequest);
                    }
                    break;
                // PermissionsChanged and ServerShutdown have mappings in MapMessageType but end
                // here and are not forwarded.
                default:
                    // ignore all other messages
                    break;
            }


            // The one forwarding point for every branch that built arguments above.
            ForwardNotificationToClient(serverEventArgs, authenticationToken);
        }

        /// <summary>
        /// Turns a service data request into a GetFile event addressed with the request's
        /// authentication handle.
        /// </summary>
        private void ProcessFileRequest(CommSvc.Net.DataFileRequest dataFileRequest)
        {
            // A null request, as produced by the as cast in the handler for a wrong type, is
            // logged and dropped.
            if (dataFileRequest == null)
            {
                Reporting.PrintMessage(this, LogicLogType.Error, LogicLogLevel.Normal, "Unable to process data file request! The request parameters are invalid.");
                return;
            }

            // FileTransferInfo serves as the IFileRequest, holding the job and the requested file
            // name.
            PoINT.Net.IFileRequest request = new PoINT.Net.FileTransferInfo(new PoINT.Net.Job.JobId(m_serverInfo, dataFileRequest.JobId), dataFileRequest.FileName);
            // GetData from the service arrives at subscribers as GetFile, set directly rather than
            // through MapMessageType.
            PoINT.Net.ServerNotificationEventArgs serverEventArgs = new PoINT.Net.ServerNotificationEventArgs(this.m_serverInfo, PoINT.Net.Enums.MessageType.GetFile, request);
            // Do not forward events to clients not having access - as the info is about the CommServer it should not affect security
            ForwardNotificationToClient(serverEventArgs, dataFileRequest.AuthenticationHandle);
        }

        #endregion

        #region Mapping

        /// <summary>
        /// Translates flag by flag, so combined bits stay combined and bits outside the eight
        /// listed are dropped. Example: CD_R | DVD_R maps to CD_R | DVD_R; 0 maps to 0.
        /// </summary>
        private static MediaTypes MapToCommSvcMediaType(Flags.MediaTypes mediaType)
        {
            MediaTypes retVal = 0;
            if ((mediaType & Flags.MediaTypes.BD_RSR) != 0)
            {
                retVal |= MediaTypes.BD_RSR;
            }
            if ((mediaType & Flags.MediaTypes.BD_RAM) != 0)
            {
                retVal |= MediaTypes.BD_RAM;
            }
            if ((mediaType & Flags.MediaTypes.CD_R) != 0)
            {
                retVal |= MediaTypes.CD_R;
            }
            if ((mediaType & Flags.MediaTypes.DVD_R_DL) != 0)
            {
                retVal |= MediaTypes.DVD_R_DL;
            }
            if ((mediaType & Flags.MediaTypes.DVD_R) != 0)
            {
                retVal |= MediaTypes.DVD_R;
            }
            if ((mediaType & Flags.MediaTypes.HDDVD_R) != 0)
            {
                retVal |= MediaTypes.HDDVD_R;
            }
            if ((mediaType & Flags.MediaTypes.DVD_PLUS_R) != 0)
            {
                retVal |= MediaTypes.DVD_PLUS_R;
            }
            if ((mediaType & Flags.MediaTypes.DVD_PLUS_R_DL) != 0)
            {
                retVal |= MediaTypes.DVD_PLUS_R_DL;
            }
            return retVal;
        }

        /// <summary>
        /// The reverse of MapToCommSvcMediaType over the same eight flags. Example: a server entry
        /// typed DVD_R comes back as Flags.MediaTypes.DVD_R, and an unlisted bit gives 0.
        /// </summary>
        private static Flags.MediaTypes MapToNetMediaType(MediaTypes mediaType)
        {
            Flags.MediaTypes retVal = 0;
            if ((mediaType & MediaTypes.BD_RSR) != 0)
            {
                retVal |= Flags.MediaTypes.BD_RSR;
            }
            if ((mediaType & MediaTypes.BD_RAM) != 0)
            {
                retVal |= Flags.MediaTypes.BD_RAM;
            }
            if ((mediaType & MediaTypes.CD_R) != 0)
            {
                retVal |= Flags.MediaTypes.CD_R;
            }
            if ((mediaType & MediaTypes.DVD_R_DL) != 0)
            {
                retVal |= Flags.MediaTypes.DVD_R_DL;
            }
            if ((mediaType & MediaTypes.DVD_R) != 0)
            {
                retVal |= Flags.MediaTypes.DVD_R;
            }
            if ((mediaType & MediaTypes.HDDVD_R) != 0)
            {
                retVal |= Flags.MediaTypes.HDDVD_R;
            }
            if ((mediaType & MediaTypes.DVD_PLUS_R) != 0)
            {
                retVal |= Flags.MediaTypes.DVD_PLUS_R;
            }
            if ((mediaType & MediaTypes.DVD_PLUS_R_DL) != 0)
            {
                retVal |= Flags.MediaTypes.DVD_PLUS_R_DL;
            }
            return retVal;
        }

        /// <summary>
        /// Copies nothing unless both objects are non-null. The two loops write by index into the
        /// existing DeviceInfos and PrinterInfos arrays, so those arrays must already have at least
        /// as many slots as DriveStatus and PrinterStatus.
        /// </summary>
        private static void MapStatusInfo(PoINT.Net.StatusInfo statusInfo, CommSvc.Net.StatusInfo commSvcStatusInfo)
        {
            if (statusInfo != null && commSvcStatusInfo != null)
            {
                // StatusId is cast to int, and the server state is translated through
                // MapServerState.
                statusInfo.Id = (int)commSvcStatusInfo.StatusId;
                statusInfo.ServerStatus = MapServerState(commSvcStatusInfo.ServerState);
                statusInfo.Status = commSvcStatusInfo.StatusText;
                statusInfo.StatusHeader = commSvcStatusInfo.HeaderText;
                // Each drive entry becomes a new ProgressInfo with device, job and message text,
                // percentage and mapped progress type.
                for (int i = 0; i < commSvcStatusInfo.DriveStatus.Length; i++)
                {
                    statusInfo.DeviceInfos[i] = new ProgressInfo();
                    statusInfo.DeviceInfos[i].Device = commSvcStatusInfo.DriveStatus[i].DeviceText;
                    statusInfo.DeviceInfos[i].Job = commSvcStatusInfo.DriveStatus[i].JobText;
                    statusInfo.DeviceInfos[i].Message = commSvcStatusInfo.DriveStatus[i].ProgressText;
                    statusInfo.DeviceInfos[i].Percentage = commSvcStatusInfo.DriveStatus[i].Percentage;
                    statusInfo.DeviceInfos[i].Type = MapProgressType(commSvcStatusInfo.DriveStatus[i].ProgressType);
                }
                // Printer entries are filled the same way as drive entries, into their own array.
                for (int i = 0; i < commSvcStatusInfo.PrinterStatus.Length; i++)
                {
                    statusInfo.PrinterInfos[i] = new ProgressInfo();
                    statusInfo.PrinterInfos[i].Device = commSvcStatusInfo.PrinterStatus[i].DeviceText;
                    statusInfo.PrinterInfos[i].Job = commSvcStatusInfo.PrinterStatus[i].JobText;
                    statusInfo.PrinterInfos[i].Message = commSvcStatusInfo.PrinterStatus[i].ProgressText;
                    statusInfo.PrinterInfos[i].Percentage = commSvcStatusInfo.PrinterStatus[i].Percentage;
                    statusInfo.PrinterInfos[i].Type = MapProgressType(commSvcStatusInfo.PrinterStatus[i].ProgressType);
                }
            }
        }

        /// <summary>
        /// Name-for-name mapping. A value not listed stays 0.
        /// </summary>
        private static PoINT.Net.Enums.ProgressType MapProgressType(CommSvc.Net.ProgressType progressType)
        {
            PoINT.Net.Enums.ProgressType retVal = 0;

            switch (progressType)
            {
                case CommSvc.Net.ProgressType.Verify: retVal = PoINT.Net.Enums.ProgressType.Verify; break;
                case CommSvc.Net.ProgressType.Record: retVal = PoINT.Net.Enums.ProgressType.Record; break;
                case CommSvc.Net.ProgressType.None: retVal = PoINT.Net.Enums.ProgressType.None; break;
                case CommSvc.Net.ProgressType.QuickCheck: retVal = PoINT.Net.Enums.ProgressType.QuickCheck; break;
                case CommSvc.Net.ProgressType.Print: retVal = PoINT.Net.Enums.ProgressType.Print; break;
                case CommSvc.Net.ProgressType.Simulate: retVal = PoINT.Net.Enums.ProgressType.Simulate; break;
                case CommSvc.Net.ProgressType.QualityCheck: retVal = PoINT.Net.Enums.ProgressType.QualityCheck; break;
            }

            return retVal;
        }

        /// <summary>
        /// Mostly name-for-name, but BinMedia becomes BinFullOrEmpty. A value not listed stays 0.
        /// </summary>
        private static PoINT.Net.Enums.ServerState MapServerState(CommSvc.Net.ServerState serverState)
        {
            PoINT.Net.Enums.ServerState retVal = 0;

            switch (serverState)
            {
                case CommSvc.Net.ServerState.Normal: retVal = PoINT.Net.Enums.ServerState.Normal; break;
                case CommSvc.Net.ServerState.Error: retVal = PoINT.Net.Enums.ServerState.Error; break;
                case CommSvc.Net.ServerState.MediaNotAvailable: retVal = PoINT.Net.Enums.ServerState.MediaNotAvailable; break;
                case CommSvc.Net.ServerState.BinMedia: retVal = PoINT.Net.Enums.ServerState.BinFullOrEmpty; break;
                case CommSvc.Net.ServerState.AutoloaderNotAvailable: retVal = PoINT.Net.Enums.ServerState.AutoloaderNotAvailable; break;
                case CommSvc.Net.ServerState.Stopped: retVal = PoINT.Net.Enums.ServerState.Stopped; break;
                case CommSvc.Net.ServerState.Unknown: retVal = PoINT.Net.Enums.ServerState.Unknown; break;
            }

            return retVal;
        }

        internal static CommSvc.Net.TransferStatus MapTransferStatus(PoINT.Net.Enums.TransferStatus transferStatus)
        {
            // Unlisted values fall back to Continue.
            CommSvc.Net.TransferStatus commSvcTransferStatus = CommSvc.Net.TransferStatus.Continue;
            switch (transferStatus)
            {
                case PoINT.Net.Enums.TransferStatus.Continue: commSvcTransferStatus = CommSvc.Net.TransferStatus.Continue; break;
                case PoINT.Net.Enums.TransferStatus.Failed: commSvcTransferStatus = CommSvc.Net.TransferStatus.Failed; break;
                case PoINT.Net.Enums.TransferStatus.Complete: commSvcTransferStatus = CommSvc.Net.TransferStatus.Complete; break;
            }
            return commSvcTransferStatus;
        }

        internal static CommSvc.Net.TransferError MapTransferError(PoINT.Net.Enums.TransferError transferError)
        {
            // Unlisted values fall back to Internal.
            CommSvc.Net.TransferError commSvcTransferError = CommSvc.Net.TransferError.Internal;
            switch (transferError)
            {
                case PoINT.Net.Enums.TransferError.Aborted: commSvcTransferError = CommSvc.Net.TransferError.Aborted; break;
                case PoINT.Net.Enums.TransferError.NoSpace: commSvcTransferError = CommSvc.Net.TransferError.NoSpace; break;
                case PoINT.Net.Enums.TransferError.AccessDenied: commSvcTransferError = CommSvc.Net.TransferError.AccessDenied; break;
                case PoINT.Net.Enums.TransferError.IO: commSvcTransferError = CommSvc.Net.TransferError.IO; break;
                case PoINT.Net.Enums.TransferError.SourceNotFound: commSvcTransferError = CommSvc.Net.TransferError.SourceNotFound; break;
                case PoINT.Net.Enums.TransferError.Internal: commSvcTransferError = CommSvc.Net.TransferError.Internal; break;
            }
            return commSvcTransferError;
        }

        /// <summary>
        /// Translates a client's reply for the service. An unlisted reply code maps to 0.
        /// </summary>
        private static CommSvc.Net.OIReplyCode MapOIReplyCode(PoINT.Net.Enums.OIReplyCode replyCode)
        {
            CommSvc.Net.OIReplyCode retVal = 0;

            switch (replyCode)
            {
                case PoINT.Net.Enums.OIReplyCode.Stop: retVal = CommSvc.Net.OIReplyCode.Stop; break;	// Stop the job
                case PoINT.Net.Enums.OIReplyCode.Go: retVal = CommSvc.Net.OIReplyCode.Go; break;
                case PoINT.Net.Enums.OIReplyCode.Abort: retVal = CommSvc.Net.OIReplyCode.Abort; break;	// User wants to abort the operation
                case PoINT.Net.Enums.OIReplyCode.Retry: retVal = CommSvc.Net.OIReplyCode.Retry; break;	// User wants immediate retry of the operation
                case PoINT.Net.Enums.OIReplyCode.Ok: retVal = CommSvc.Net.OIReplyCode.Ok; break;	// User confirms and the operation goes on
                case PoINT.Net.Enums.OIReplyCode.PrintRetry: retVal = CommSvc.Net.OIReplyCode.PrintRetry; break;	// User wants the print retried
                case PoINT.Net.Enums.OIReplyCode.PrintYes: retVal = CommSvc.Net.OIReplyCode.PrintYes; break;	// User answers yes to the print question
                case PoINT.Net.Enums.OIReplyCode.PrintAbort: retVal = CommSvc.Net.OIReplyCode.PrintAbort; break;	// User wants the print aborted
                case PoINT.Net.Enums.OIReplyCode.PrintNo: retVal = CommSvc.Net.OIReplyCode.PrintNo; break;	// User answers no to the print question
                case PoINT.Net.Enums.OIReplyCode.Done: retVal = CommSvc.Net.OIReplyCode.Done; break;	// User has done what was asked
            }
            return retVal;
        }

        private static CommSvc.Net.JobAction MapJobAction(PoINT.Net.Enums.JobAction jobAction)
        {
            // Stop, Break and Start are mapped; any other action maps to 0.
            CommSvc.Net.JobAction retVal = 0;

            switch (jobAction)
            {
                case PoINT.Net.Enums.JobAction.Stop: retVal = CommSvc.Net.JobAction.Stop; break;
                case PoINT.Net.Enums.JobAction.Break: retVal = CommSvc.Net.JobAction.Break; break;
                case PoINT.Net.Enums.JobAction.Start: retVal = CommSvc.Net.JobAction.Start; break;
            }

            return retVal;
        }

        /// <summary>
        /// An unlisted forecast maps to 0.
        /// </summary>
        private static PoINT.Net.Enums.JobForecast MapForecast(CommSvc.Net.JobForecast forecast)
        {
            PoINT.Net.Enums.JobForecast retVal = 0;

            switch (forecast)
            {
                case CommSvc.Net.JobForecast.NoError: retVal = PoINT.Net.Enums.JobForecast.NoError; break;
                case CommSvc.Net.JobForecast.ServerNotOperable: retVal = PoINT.Net.Enums.JobForecast.ServerNotOperable; break;
                case CommSvc.Net.JobForecast.NoOperableRecorder: retVal = PoINT.Net.Enums.JobForecast.NoOperableRecorder; break;
                case CommSvc.Net.JobForecast.NoOperablePrinter: retVal = PoINT.Net.Enums.JobForecast.NoOperablePrinter; break;
                case CommSvc.Net.JobForecast.NoAppropriateRecorder: retVal = PoINT.Net.Enums.JobForecast.NoAppropriateRecorder; break;
                case CommSvc.Net.JobForecast.NoAppropriatePrinter: retVal = PoINT.Net.Enums.JobForecast.NoAppropriatePrinter; break;
                case CommSvc.Net.JobForecast.NoAppropriateBin: retVal = PoINT.Net.Enums.JobForecast.NoAppropriateBin; break;
                case CommSvc.Net.JobForecast.NoAppropriateMedia: retVal = PoINT.Net.Enums.JobForecast.NoAppropriateMedia; break;
                case CommSvc.Net.JobForecast.OutOfMedia: retVal = PoINT.Net.Enums.JobForecast.OutOfMedia; break;
                case CommSvc.Net.JobForecast.OutOfPrinterInk: retVal = PoINT.Net.Enums.JobForecast.OutOfPrinterInk; break;
                case CommSvc.Net.JobForecast.OutputBinFull: retVal = PoINT.Net.Enums.JobForecast.OutputBinFull; break;
                // Every forecast maps to its namesake.
                case CommSvc.Net.JobForecast.RejectBinFull: retVal = PoINT.Net.Enums.JobForecast.RejectBinFull; break;
            }
            return retVal;
        }

        /// <summary>
        /// An unlisted code maps to 0. Because the OperatorRequest handler stores this value, an
        /// unknown request code leaves IsOperable reporting true.
        /// </summary>
        private static PoINT.Net.Enums.OIRequestCode MapRequestCode(CommSvc.Net.OIRequestCode requestCode)
        {
            PoINT.Net.Enums.OIRequestCode retVal = 0;

            switch (requestCode)
            {
                case CommSvc.Net.OIRequestCode.NoInterventionRequired: retVal = PoINT.Net.Enums.OIRequestCode.NoInterventionRequired; break;
                case CommSvc.Net.OIRequestCode.InputBinEmpty: retVal = PoINT.Net.Enums.OIRequestCode.InputBinEmpty; break;	// The input bin is empty
                case CommSvc.Net.OIRequestCode.IrrecoverableError: retVal = PoINT.Net.Enums.OIRequestCode.IrrecoverableError; break;	// The device cannot go on
                case CommSvc.Net.OIRequestCode.RecoverableError: retVal = PoINT.Net.Enums.OIRequestCode.RecoverableError; break;
                case CommSvc.Net.OIRequestCode.PrinterError: retVal = PoINT.Net.Enums.OIRequestCode.PrinterError; break;
                case CommSvc.Net.OIRequestCode.ProcessingStopped: retVal = PoINT.Net.Enums.OIRequestCode.ProcessingStopped; break;
                case CommSvc.Net.OIRequestCode.OutputBinFull: retVal = PoINT.Net.Enums.OIRequestCode.OutputBinFull; break;
                case CommSvc.Net.OIRequestCode.SorterBinFull: retVal = PoINT.Net.Enums.OIRequestCode.SorterBinFull; break;
                case CommSvc.Net.OIRequestCode.RejectBinFull: retVal = PoINT.Net.Enums.OIRequestCode.RejectBinFull; break;	// The reject bin is full
                case CommSvc.Net.OIRequestCode.PrinterOutOfInk: retVal = PoINT.Net.Enums.OIRequestCode.PrinterOutOfInk; break;	// The printer is out of ink
                case CommSvc.Net.OIRequestCode.DoorIsOpen: retVal = PoINT.Net.Enums.OIRequestCode.DoorIsOpen; break;
            }
            return retVal;
        }

        /// <summary>
        /// GetData has no entry and would map to 0. The handler builds GetFile events directly for
        /// it instead.
        /// </summary>
        private static PoINT.Net.Enums.MessageType MapMessageType(CommSvc.Net.MessageType messageType)
        {
            PoINT.Net.Enums.MessageType retVal = 0;

            switch (messageType)
            {
                case CommSvc.Net.MessageType.AbortFile: retVal = PoINT.Net.Enums.MessageType.AbortFile; break;
                case CommSvc.Net.MessageType.ConfigChanged: retVal = PoINT.Net.Enums.MessageType.ConfigChanged; break;
                case CommSvc.Net.MessageType.PermissionsChanged: retVal = PoINT.Net.Enums.MessageType.PermissionsChanged; break;
                case CommSvc.Net.MessageType.ServerShutdown: retVal = PoINT.Net.Enums.MessageType.ServerShutdown; break;
                case CommSvc.Net.MessageType.StatusChanged: retVal = PoINT.Net.Enums.MessageType.StatusChanged; break;
                case CommSvc.Net.MessageType.JobAdded: retVal = PoINT.Net.Enums.MessageType.JobAdded; break;
                case CommSvc.Net.MessageType.JobRemoved: retVal = PoINT.Net.Enums.MessageType.JobRemoved; break;
                case CommSvc.Net.MessageType.JobChanged: retVal = PoINT.Net.Enums.MessageType.JobChanged; break;
                case CommSvc.Net.MessageType.LoaderDataChanged: retVal = PoINT.Net.Enums.MessageType.LoaderDataChanged; break;
                case CommSvc.Net.MessageType.WriteLog: retVal = PoINT.Net.Enums.MessageType.WriteLog; break;
                case CommSvc.Net.MessageType.OperatorRequest: retVal = PoINT.Net.Enums.MessageType.OperatorRequest; break;
            }

            return retVal;
        }
        #endregion

        #endregion

        #region IServerAdapter

        /// <summary>
        /// Called when a notification is received
        /// </summary>
        event ServerAdapterEventHandler IServerAdapter.NotificationReceived
        {
            // Forwards subscription to the private event raised by ForwardNotificationToClient.
            add
            {
                NotificationReceived += value;
            }
            remove
            {
                NotificationReceived -= value;
            }

        }
        /// <summary>
        /// Gets the capabilities of the device
        /// </summary>
        PoINT.Net.Device IServerAdapter.Device
        {
            get
            {
                // Returns the live instance that the notification handler keeps updating.
                return m_device;
            }
        }
        /// <summary>
        /// Returns true if the server is ready to process CMP3 files
        /// </summary>
        bool IServerAdapter.IsOperable
        {
            get
            {
                // Example: an OperatorRequest with InputBinEmpty makes this false, and a later
                // request mapping to 0 makes it true again.
                return (m_deviceStatusCode == 0);
            }
        }
        /// <summary>
        /// Returns true if the server is alive
        /// </summary>
        bool IServerAdapter.IsServerAlive
        {
            get
            {
                Reporting.PrintFunctionName(this, m_derivedName, "IsServerAlive");
                bool isAlive = false;

                // After Dispose the client is null, so this returns false without a server call.
                if (m_client != null)
                {
                    isAlive = m_client.IsServerAlive;
                }

                return isAlive;
            }
        }
        /// <summary>
        /// Gets the current licence info
        /// </summary>
        PoINT.Net.LicenseInfo IServerAdapter.LicenseInfo
        {
            get
            {
                // The snapshot from construction. It is not re-queried here.
                return m_licenseInfo;
            }
        }
        /// <summary>
        /// Gets the current server status.
        /// </summary>
        /// <remarks>Returns a null reference if the status info could not be retrieved.</remarks>
        PoINT.Net.StatusInfo IServerAdapter.LastStatus
        {
            get
            {
                PoINT.Net.StatusInfo returnStatus = null;

                // create new object and query object to get available data ASAP
                PoINT.CommSvc.Net.StatusInfo networkStatusInfo = new CommSvc.Net.StatusInfo();
                // The raw Response is compared with Sent, not passed through MapErrorCode, so
                // failures return null instead of throwing.
                var resp = m_client.QueryServerStatus(networkStatusInfo);
                // map received data to status to send to caller
                if (resp == CommSvc.Net.Response.Sent)
                {
                    // Mapped into a new object on each call. Callers never share an instance.
                    returnStatus = new PoINT.Net.StatusInfo();
                    MapStatusInfo(returnStatus, networkStatusInfo);
                }

                return returnStatus;
            }

        }

        /// <summary>
        /// Backing field for NumberOfRecordedJobs, written only by UpdateNumberOfRecordedJobs.
        /// </summary>
        int _numberOfRecordedJobs;
        int IServerAdapter.NumberOfRecordedJobs
        {
            get { return _numberOfRecordedJobs; }
        }
        
        /// <summary>
        /// Gets the ServerInfo object of the connected server.
        /// </summary>
        PoINT.Net.ServerInfo IServerAdapter.ServerInfo
        {
            get
            {
                return m_serverInfo;
            }
        }
        /// <summary>
        /// Returns the path for transferring temporary files
        /// </summary>
        /// <returns>Transfer path</returns>
        string IServerAdapter.TemporaryFilePath
        {
            get
            {
                // Comes from the device configuration loaded from the server.
                return m_device.ImageDirectory;
            }
        }


        /// <summary>
        /// Queries the engine's defaults and converts them. CopyDefaultInfo returns null if the
        /// service gave no object.
        /// </summary>
        PoINT.Net.DefaultInfo IServerAdapter.GetDefaultInfo()
        {
            Reporting.PrintFunctionName(this, m_derivedName, "GetDefaultInfo");
            CommSvc.Net.DefaultInfo info;
            // The service hands back its own DefaultInfo through an out parameter.
            ErrorCodes error = MapErrorCode(m_client.QueryDefaults(out info));
            // Raised before the conversion, so callers never receive defaults from a failed query.
            TestPipeResult(error);
            return CopyDefaultInfo(info);
        }

        /// <summary>
        /// Each JobFlags bit is set independently from a bool; the engine's defaults carry no
        /// verification type. Example: BURNProof and Simulate true give BurnProof | Simulation.
        /// CDSpeed is taken from Speed.
        /// </summary>
        private static PoINT.Net.DefaultInfo CopyDefaultInfo(PoINT.CommSvc.Net.DefaultInfo defaultInfo)
        {
            // Null input gives a null result. Flags only gain bits through the two tests below.
            PoINT.Net.DefaultInfo defInfo = null;
            if (defaultInfo != null)
            {
                defInfo = new PoINT.Net.DefaultInfo();
                defInfo.BDSpeed = defaultInfo.BDSpeed;
                defInfo.CDSpeed = defaultInfo.Speed;
                defInfo.DVDSpeed = defaultInfo.DVDSpeed;
                if (defaultInfo.BURNProof)
                {
                    defInfo.Flags |= Flags.JobFlags.BurnProof;
                }
                if (defaultInfo.Simulate)
                {
                    defInfo.Flags |= Flags.JobFlags.Simulation;
                }
                defInfo.HDDVDSpeed = defaultInfo.HDDVDSpeed;
                defInfo.PrintBefore = defaultInfo.PrintBefore;
            }

            return defInfo;
        }

        string IServerAdapter.GetLogMessages(int jobNumber)
        {
            // Passed by ref and filled by the service. It stays null if the service writes
            // nothing.
            string returnStr = null;
            Reporting.PrintMessage(this, LogicLogType.Info, LogicLogLevel.Full, "QueryJobLogMessages() beginning: JobNumber={0}", jobNumber);
            ErrorCodes error = MapErrorCode(m_client.QueryJobLogMessages(ref returnStr, jobNumber));

            // Rejected (the engine knows no such job) is reported as JobNotFound, since callers pass
            // job numbers. SendOIReply and RemoveJob translate it the same way.
            if (error == ErrorCodes.Rejected)
            {
                error = ErrorCodes.JobNotFound;
            }

            // Raised after the Rejected translation, so callers see JobNotFound for an unknown
            // job.
            TestPipeResult(error);
            // Logs the numeric error code after the call completes.
            Reporting.PrintMessage(this, LogicLogType.Info, LogicLogLevel.Full, "QueryJobLogMessages() end: JobNumber={0}, response={1}", jobNumber, (int)error);

            return returnStr;
        }

        void IServerAdapter.SendOIReply(string projectListPath, int jobNumber, PoINT.Net.Enums.OIReplyCode replyCode, ulong authenticationToken)
        {
            Reporting.PrintFunctionName(this, m_derivedName, "SendOIReply");

            // Rejected locally with BadParam before anything is sent.
            if (String.IsNullOrEmpty(projectListPath))
            {
                throw new PublisherException(ErrorCodes.BadParam);
            }

            // The reply code is translated, and the project list path, token and job number go to
            // the service as given.
            ErrorCodes error = MapErrorCode(m_client.SendOperatorReply(MapOIReplyCode(replyCode), projectListPath, authenticationToken, jobNumber));
            if (error == ErrorCodes.Rejected)
            {
                error = ErrorCodes.JobNotFound;
            }

            TestPipeResult(error);
        }

        void IServerAdapter.SetClusterServer(string clusterServerName)
        {
            // Passes null for the cluster user name.
            ErrorCodes error = MapErrorCode(SetClusterServer(clusterServerName, null));

            // Checks the mapped code directly rather than through TestPipeResult. Anything but
            // Sent throws with that code.
            if(error != ErrorCodes.Sent)
            {
                throw new PublisherException(error);
            }
        }

        /// <summary>
        /// Sends the progress of a file transfer to the server.
        /// </summary>
        bool IServerAdapter.UpdateTransferProgress(PoINT.Net.FileTransferInfo fileTransferInfo, ulong authenticationToken)
        {
            // Both checks raise BadParam before the server is contacted, since the job number is
            // read from JobID.
            if (fileTransferInfo == null)
            {
                throw new PublisherException(ErrorCodes.BadParam);
            }

            if (fileTransferInfo.JobID == null)
            {
                throw new PublisherException(ErrorCodes.BadParam);
            }

            // Status and error are translated. Unlisted values fall back to Continue and Internal.
            CommSvc.Net.TransferStatus transferStatus = MapTransferStatus(fileTransferInfo.Status);
            CommSvc.Net.TransferError transferError = MapTransferError(fileTransferInfo.Error);
            // transferStatus goes by ref, so the server can replace the status the client sent.
            ErrorCodes response = MapErrorCode(m_client.SetTransferProgress(fileTransferInfo.JobID.JobNumber, fileTransferInfo.BytesTransferred, fileTransferInfo.TotalBytes, fileTransferInfo.SourceFile, fileTransferInfo.TargetFile, ref transferStatus, transferError, authenticationToken));
            // Raised before the status is evaluated, so a failed call never returns true or false.
            TestPipeResult(response);

            // True only while the status is still Continue after the call. Example: the client
            // sends Continue, the server answers Failed, and false is returned.
            return (transferStatus == CommSvc.Net.TransferStatus.Continue);
        }

        #endregion

        #region IAuthentication
        // IAuthentication

        /// <summary>
        /// Authenticate a user with its username and domain
        /// </summary>
        /// <param name="clientComputerName">The name of the client's computer</param>
        /// <param name="clientUserName">The name of the user at the client</param>
        /// <param name="permissions">Used to return the client's permissions</param>
        ulong IAuthentication.Authenticate(string clientComputerName, string clientUserName, ref UserPermissions permissions)
        {
            // Logged before validation, so even rejected arguments show up in the log.
            Reporting.PrintMessage(this, LogicLogType.Info, LogicLogLevel.Full, "Authenticating {0}@{1}", clientUserName, clientComputerName);

            // IsNullOrEmpty means an empty string also raises ArgumentNullException.
            if (String.IsNullOrEmpty(clientComputerName))
                throw new ArgumentNullException("clientComputerName");

            if (String.IsNullOrEmpty(clientUserName))
                throw new ArgumentNullException("clientUserName");

            if (permissions == null)
                throw new ArgumentNullException("permissions");

            // Filled by the service through the ref parameter, and returned as the client's token.
            ulong authenticationHandle = 0;

            CommSvc.Net.Permissions access = new CommSvc.Net.Permissions();

            // The service fills the handle and the access rights in one call.
            ErrorCodes error = MapErrorCode( m_client.Authenticate(clientComputerName, clientUserName, ref authenticationHandle, access));
            // The failure is logged with the user name before it is passed on, so the caller still
            // gets the PublisherException.
            try
            {
                TestPipeResult(error);
            }
            catch (PublisherException f)
            {
                Reporting.PrintMessage(this, LogicLogType.Warning, LogicLogLevel.Error, "Failed to authenticate user '{0}'. (ErrorCode: {1})", clientUserName, f.ErrorCode);
                throw;
            }

            // Reached only after success, so a failed authentication leaves the caller's
            // permissions unchanged.
            permissions.OwnerPermissions = access.Owner;
            permissions.AlienPermissions = access.Alien;
            permissions.Limit = access.Limit;

            return authenticationHandle;
        }

        /// <summary>
        /// Destroys the current authentication of the client
        /// </summary>
        void IAuthentication.Unauthenticate(ulong authenticationToken)
        {
            Reporting.PrintMessage(this, LogicLogType.Info, LogicLogLevel.Full, "Unauthenticating user");

            // The token is sent as given. Errors are only logged, never thrown.
            ErrorCodes error = MapErrorCode(m_client.Unauthenticate(authenticationToken));

            // Ignore errors if the user wasn't authenticated or destroyed by the service
            if (error != ErrorCodes.Sent && error != ErrorCodes.Rejected)
            {
                Reporting.PrintMessage(this, LogicLogType.Warning, LogicLogLevel.Error, "Failed to unauthenticate user '{0}'. (ErrorCode: {1})", authenticationToken, error);
            }
        }

        #endregion

        #region IJobController

        /// <summary>
        /// Gets the current job list
        /// </summary>
        /// <returns>Array of Job objects</returns>
        PoINT.Net.Job[] IJobController.Jobs
        {
            get
            {
                // Builds a new array on each call, so callers cannot change the adapter's list
                // through it.
                List<PoINT.Net.Job> jobList = new List<PoINT.Net.Job>();

                // This enumeration runs without taking SyncObject.
                foreach (CoreJob cJob in m_jobList)
                {
                    jobList.Add(cJob);
                }

                return jobList.ToArray();
            }
        }

        /// <summary>
        /// Add a new job to the job list of the server
        /// </summary>
        int IJobController.AddJob(PoINT.Net.Job job, ulong authenticationToken, bool startImmediatly)
        {
            // Order: validate, licence check, copy into a CoreJob, send, optionally start, create
            // the job log, then set the caller's Id. Only the send can abort this sequence,
            // because StartJob swallows its own failures.
            Reporting.PrintFunctionName(this, m_derivedName, "AddJob");

            if (job == null)
                throw new ArgumentNullException("job");

            // Uses the licence counts cached at construction; no server query happens here. An SDK
            // job is allowed only while used < available. Example: 2 licences with 2 used rejects
            // the job with NoLicense.
            if (!IsSdkLicensed(job))
            {
                throw new PublisherException(ErrorCodes.NoLicense);
            }

            int jobId = 0;

            // Logs the job details before anything is sent.
            Reporting.PrintJobInfo(this, job);

            // The caller's job is copied into a new CoreJob for sending. The caller's object only
            // receives its Id at the end.
            CoreJob newJob = new CoreJob(job, ((IServerAdapter)this).ServerInfo);
            try
            {
                // The returned number is what StartJob, the log file and the new JobId all use.
                jobId = AddJob(newJob, authenticationToken);
                if (startImmediatly)
                {
                    StartJob(jobId, authenticationToken);
                }

                // create a new job log file
                JobLogManager.CreateJobLogFile(jobId);

                // Set Id
                job.Id = new Job.JobId(((IServerAdapter)this).ServerInfo, jobId);
            }
            catch (PublisherException ex)
            {
                // Logged with the exception message before resynchronising and rethrowing.
                Reporting.PrintMessage(this, LogicLogType.Warning, LogicLogLevel.Error, "Failed to send job to server. {0}", ex.Message);
                // The list is reloaded from the server, so local state matches whatever the server
                // actually holds after the failure.
                UpdateJobList();
                throw;
            }

            return jobId;
        }

        /// <summary>
        /// Null gives false, which AddJob turns into NoLicense, though AddJob has already rejected
        /// null earlier. A non-Sdk job always passes.
        /// </summary>
        private bool IsSdkLicensed(Job job)
        {
            bool retVal = false;

            if (job != null)
            {
                if (job.Type != PoINT.Net.Enums.JobType.Sdk)
                {
                    retVal = true;
                }
                else if (((IServerAdapter)this).LicenseInfo.UsedSDKLicences < ((IServerAdapter)this).LicenseInfo.SDKLicences)
                {
                    retVal = true;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Checks if a job would run successfully if it would be sent to the server
        /// </summary>
        PoINT.Net.JobCheckResult IJobController.CheckJob(PoINT.Net.Job job, long dataLength)
        {
            // Asks the server to assess the job without adding it and converts the forecast,
            // device count, completion time and wait states.
            Reporting.PrintFunctionName(this, m_derivedName, "CheckJob");

            if (job == null)
                throw new ArgumentNullException("job");

            // Starting values the server overwrites through ref. timeComplete stays
            // DateTime.MinValue if the server leaves it unset.
            CommSvc.Net.JobForecast forecast = 0;
            int devicesNeeded = 0;
            DateTime timeComplete = DateTime.MinValue;
            List<CommSvc.Net.WaitState> waitStateList = new List<CommSvc.Net.WaitState>();
            // A temporary CoreJob copy is sent, so the caller's job is not modified.
            ErrorCodes error = MapErrorCode(m_client.CheckJob(new CoreJob(job, ((IServerAdapter)this).ServerInfo), dataLength, ref forecast, ref devicesNeeded, ref timeComplete, waitStateList));

            TestPipeResult(error);

            List<PoINT.Net.WaitState> resultWaitsList = new List<PoINT.Net.WaitState>();
            // Each wait state keeps its attribute, and its request code goes through
            // MapRequestCode.
            foreach (CommSvc.Net.WaitState waitState in waitStateList)
            {
                resultWaitsList.Add(new PoINT.Net.WaitState(MapRequestCode(waitState.RequestCode), waitState.Attribute));
            }

            // The forecast is mapped. An unlisted value becomes 0.
            return new PoINT.Net.JobCheckResult(MapForecast(forecast), devicesNeeded, timeComplete, resultWaitsList.ToArray());
        }

        /// <summary>
        /// Locks a job to prevent modifications
        /// </summary>
        bool IJobController.LockJob(int jobNumber)
        {
            // Works only on the local CoreJob. No server call is made.
            Reporting.PrintFunctionName(this, m_derivedName, "LockJob");

            bool success = false;
            CoreJob job = GetJobByNumber(jobNumber);
            if (job == null)
            {
                throw new PublisherException(ErrorCodes.JobNotFound);
            }
            // An already locked job returns false. Otherwise the result is whatever IsLocked
            // reports after Lock.
            if (!job.IsLocked)
            {
                job.Lock();
                success = job.IsLocked;
            }
            return success;
        }

        /// <summary>
        /// Modifies a job
        /// </summary>
        void IJobController.ModifyJob(PoINT.Net.Job job, ulong clientAuthHandle)
        {
            // Changes the local copy first, then sends it. If the server does not accept, the
            // whole list is reloaded, so the local change does not survive.
            Reporting.PrintFunctionName(this, m_derivedName, "ModifyJob");

            if (job == null)
                throw new ArgumentNullException("job");

            // A null Id cannot be looked up, so it is rejected before the search.
            if (job.Id == null)
                throw new ArgumentException("job id is invalid", "job");

            // The lookup compares only the job number inside the Id.
            CoreJob modifedJob = GetJobById(job.Id);
            if (modifedJob == null)
            {
                throw new PublisherException(ErrorCodes.JobNotFound);
            }

            // The caller's data is written into the adapter's own CoreJob, and that object is
            // sent.
            modifedJob.SetJobData(job);

            ErrorCodes error = MapErrorCode(m_client.ModifyJob(job.Id.JobNumber, modifedJob, clientAuthHandle));

            // UpdateJobList runs before TestPipeResult, which may throw, so the local list is
            // reset before the caller sees the error.
            if (error != ErrorCodes.Sent)
            {
                // Update list of jobs as the job could not be modified
                UpdateJobList();
            }

            // Sent passes through, and any other code becomes the caller's exception.
            TestPipeResult(error);
        }

        /// <summary>
        /// Removes a job from the jobs received from the media
        /// </summary>
        void IJobController.RemoveJob(int jobNumber, ulong clientAuthenticationHandle)
        {
            Reporting.PrintFunctionName(this, m_derivedName, "RemoveJob");
            // Only the server is asked. The local entry is removed when the JobRemoved
            // notification arrives.
            ErrorCodes error = MapErrorCode(m_client.RemoveJob(jobNumber, clientAuthenticationHandle));

            // The same Rejected to JobNotFound translation as in SendOIReply and GetLogMessages.
            if (error == ErrorCodes.Rejected)
            {
                error = ErrorCodes.JobNotFound;
            }

            TestPipeResult(error);
        }

        /// <summary>
        /// Pauses or cancels a job
        /// </summary>
        void IJobController.SetJobStatus(int[] jobList, PoINT.Net.Enums.JobAction action, ulong clientAuthHandle)
        {
            Reporting.PrintFunctionName(this, m_derivedName, "SetJobStatus");

            // Null is rejected with BadParam. An empty array is sent as is.
            if (jobList == null)
                throw new PublisherException(ErrorCodes.BadParam);

            // The request names the process's user and machine, while the client's own token
            // authorises it. Actions other than Stop, Break and Start map to 0.
            ExecuteControl executeControl = new ExecuteControl(Environment.UserName, Environment.MachineName, jobList, MapJobAction(action));

            // Sent with the client's handle, and any failure is raised by TestPipeResult.
            ErrorCodes error = MapErrorCode(m_client.Execute(executeControl, clientAuthHandle));
            TestPipeResult(error);
        }

        /// <summary>
        /// Unlocks a job to allow modifications
        /// </summary>
        void IJobController.UnlockJob(int jobNumber)
        {
            // Like LockJob, this only changes the local CoreJob.
            Reporting.PrintFunctionName(this, m_derivedName, "UnlockJob");

            CoreJob job = GetJobByNumber(jobNumber);
            if (job == null)
            {
                // An unknown job number raises JobNotFound rather than being ignored.
                throw new PublisherException(ErrorCodes.JobNotFound);
            }

            job.Unlock();
        }

        #endregion

    }
}
