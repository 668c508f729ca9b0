// Stand-in for PublisherClient, the native class of the C++/CLI PoINT.CommSvc.Net that talked to
// the robot's control engine ("CDserver") through its pipe. It connects to the one engine
// instance (Engine), hands the calls to it and raises the engine's notifications as
// NotificationReceived.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using PoINT.CommSvc.Net.Tools;

namespace PoINT.CommSvc.Net
{
    public sealed class PublisherClient : IPublisherClient
    {
        #region Private member variables

        private readonly int m_pipeNumber;
        private readonly PipeLogEntryHandler m_logEntryHandler;
        /// <summary>
        /// The wait-state records CheckJob handed out; they live as long as this client.
        /// </summary>
        private readonly List<IntPtr> m_waitStates = new List<IntPtr>();
        private bool m_connected;
        private bool m_loggedIn;

        #endregion

        #region Constructors

        public PublisherClient(int pipeNumber, PipeLogEntryHandler logEntryHandler)
        {
            m_pipeNumber = pipeNumber;
            m_logEntryHandler = logEntryHandler;
        }

        /// <summary>
        /// Without a pipe number the client takes the pipe of the engine instance.
        /// </summary>
        public PublisherClient(PipeLogEntryHandler logEntryHandler)
            : this(Engine.InstanceNumber, logEntryHandler)
        {
        }

        #endregion

        #region IPublisherClient

        public event PipeEventHandler NotificationReceived;

        public long JobListVersion
        {
            get { return Engine.Instance.JobListVersion; }
        }

        public int NumberOfJobs
        {
            get { return Engine.Instance.NumberOfJobs; }
        }

        public bool IsLoggedIn
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_loggedIn; }
        }

        /// <summary>
        /// In this stub this reports only whether Connect succeeded and Dispose has not run since.
        /// No request is made to the engine.
        /// </summary>
        public bool IsServerAlive
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_connected; }
        }

        /// <summary>
        /// Only the engine's own pipe answers.
        /// </summary>
        public Response Connect()
        {
            if (m_pipeNumber != Engine.InstanceNumber)
                return Response.Failure;

            Engine.Instance.Register(this);
            m_connected = true;
            return Response.Sent;
        }

        /// <summary>
        /// The engine answers at once, so no retry is needed.
        /// </summary>
        public Response Connect(int retries)
        {
            return Connect();
        }

        /// <summary>
        /// In this stub the user and computer arguments are not used. The only checks are that
        /// Connect has succeeded, and the permissions are handed on to the engine.
        /// </summary>
        public Response Logon(string user, string computer, Permissions permissions)
        {
            if (!m_connected)
                return Response.NotReady;

            Engine.Instance.GrantPermissions(permissions);
            m_loggedIn = true;
            return Response.Sent;
        }

        public Response Logoff()
        {
            m_loggedIn = false;
            return Response.Sent;
        }

        public Response Authenticate(string machineId, string userId, ref ulong clientAuthHandle, Permissions permissions)
        {
            if (!m_connected)
                return Response.NotReady;

            clientAuthHandle = Engine.Instance.Authenticate();
            Engine.Instance.GrantPermissions(permissions);
            return Response.Sent;
        }

        public Response Unauthenticate(ulong clientAuthHandle)
        {
            if (!m_connected)
                return Response.NotReady;

            return Engine.Instance.Unauthenticate(clientAuthHandle) ? Response.Sent : Response.Rejected;
        }

        /// <summary>
        /// The engine runs on this computer: it answers to the computer's name and to localhost.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsServerAvailable(string server, Permissions permissions)
        {
            bool available = m_connected && !String.IsNullOrEmpty(server)
                && (String.Compare(Helpers.NormalizeComputerName(server), Environment.MachineName, true) == 0
                || String.Compare(server, "localhost", true) == 0);
            if (available)
                Engine.Instance.GrantPermissions(permissions);

            return available;
        }

        public Response QueryInstances(List<int> instanceList)
        {
            if (!m_connected)
                return Response.NotReady;

            instanceList.Add(Engine.InstanceNumber);
            return Response.Sent;
        }

        public Response QueryConfiguration(Configuration configuration)
        {
            if (!m_connected)
                return Response.NotReady;

            Engine.Instance.QueryConfiguration(configuration);
            return Response.Sent;
        }

        public Response QueryDefaults(out DefaultInfo defaultInfo)
        {
            defaultInfo = null;
            if (!m_connected)
                return Response.NotReady;

            defaultInfo = Engine.Instance.QueryDefaults();
            return Response.Sent;
        }

        public Response QueryLicenses(LicenseInfo licenseInfo)
        {
            if (!m_connected)
                return Response.NotReady;

            Engine.Instance.QueryLicenses(licenseInfo);
            return Response.Sent;
        }

        public Response QueryLoaderData(LoaderData loaderData)
        {
            if (!m_connected)
                return Response.NotReady;

            Engine.Instance.QueryLoaderData(loaderData);
            return Response.Sent;
        }

        public Response QueryMediaCapacities(MediaTypes mediaType, List<MediaType> mediaTypeList)
        {
            if (!m_connected)
                return Response.NotReady;

            Engine.Instance.QueryMediaCapacities(mediaType, mediaTypeList);
            return Response.Sent;
        }

        public Response QueryServerStatus(StatusInfo statusInfo)
        {
            if (!m_connected)
                return Response.NotReady;

            Engine.Instance.QueryServerStatus(statusInfo);
            return Response.Sent;
        }

        public Response QueryJob(ref long jlVersion, JobDefinition job, int jobNo, int pos)
        {
            if (!m_connected)
                return Response.NotReady;

            return Engine.Instance.QueryJob(ref jlVersion, job, jobNo, pos);
        }

        public Response QueryJob(ref long jlVersion, JobDefinition job, int jobNo)
        {
            return QueryJob(ref jlVersion, job, jobNo, 0);
        }

        public Response QueryJobLogMessages(ref string logMessages, int jobNumber)
        {
            if (!m_connected)
                return Response.NotReady;

            return Engine.Instance.QueryJobLogMessages(ref logMessages, jobNumber);
        }

        public Response AddJob(JobDefinition job, int pos, ulong clientAuthHandle)
        {
            if (!m_connected)
                return Response.NotReady;

            return Engine.Instance.AddJob(job, pos, clientAuthHandle);
        }

        public unsafe Response CheckJob(JobDefinition job, long dataLength, ref JobForecast forecast, ref int estimatedTimeInSeconds, ref DateTime startTime, List<WaitState> waitStateList)
        {
            if (!m_connected)
                return Response.NotReady;

            JobWaitState_t* pWaitState = (JobWaitState_t*)Win32.LocalAlloc(sizeof(JobWaitState_t));
            Engine.Instance.CheckJob(job, dataLength, ref forecast, ref estimatedTimeInSeconds, ref startTime, pWaitState);
            if (pWaitState->eRequestCode == JobWaitState_t.eOIRequestCode.eInterventionCodeNone)
            {
                Win32.LocalFree(pWaitState);
            }
            else
            {
                lock (m_waitStates)
                {
                    m_waitStates.Add((IntPtr)pWaitState);
                }
                waitStateList.Add(new WaitState(pWaitState));
            }

            return Response.Sent;
        }

        public Response ModifyJob(int jobNo, JobDefinition job, ulong clientAuthHandle)
        {
            if (!m_connected)
                return Response.NotReady;

            return Engine.Instance.ModifyJob(jobNo, job, clientAuthHandle);
        }

        public Response RemoveJob(int jobNo, ulong clientAuthHandle)
        {
            if (!m_connected)
                return Response.NotReady;

            return Engine.Instance.RemoveJob(jobNo, clientAuthHandle);
        }

        public Response Execute(ExecuteControl control, ulong clientAuthHandle)
        {
            if (!m_connected)
                return Response.NotReady;

            return Engine.Instance.Execute(control.JobList, control.JobAction, clientAuthHandle);
        }

        public Response SendOperatorReply(OIReplyCode replyCode, string pjlPath, ulong clientAuthHandle, int jobNo)
        {
            if (!m_connected)
                return Response.NotReady;

            // The pjlPath argument is dropped here. The engine receives only the reply code, the
            // handle and the job number.
            return Engine.Instance.SendOperatorReply(replyCode, clientAuthHandle, jobNo);
        }

        public Response SetClusterServer(string clusterComputerName, string clusterUserName)
        {
            if (!m_connected)
                return Response.NotReady;

            // The clusterUserName argument is dropped here. The engine receives only the computer
            // name.
            Engine.Instance.SetClusterServer(clusterComputerName);
            return Response.Sent;
        }

        /// <summary>
        /// The progress of a file the engine asked for; the engine may end the transfer through
        /// status.
        /// </summary>
        public Response SetTransferProgress(int jobNumber, long bytesTransferred, long totalBytes, string sourceFileName, string targetFileName, ref TransferStatus status,
            TransferError error, ulong authenticationToken)
        {
            if (!m_connected)
                return Response.NotReady;

            // The bytesTransferred, totalBytes and sourceFileName arguments are not passed on. The
            // engine sees only the job, the target file, the status, the error and the token.
            return Engine.Instance.SetTransferProgress(jobNumber, targetFileName, ref status, error, authenticationToken);
        }

        public unsafe void Dispose()
        {
            Engine.Instance.Unregister(this);
            m_connected = false;
            m_loggedIn = false;
            lock (m_waitStates)
            {
                foreach (IntPtr pWaitState in m_waitStates)
                    Win32.LocalFree((void*)pWaitState);
                m_waitStates.Clear();
            }
        }

        #endregion

        #region Engine side

        /// <summary>
        /// Raises one engine notification. A handler that fails is reported to the log handler as
        /// a notification that could not be sent.
        /// </summary>
        internal unsafe void Notify(MessageType messageType, object @object, int value)
        {
            PipeEventHandler handler = NotificationReceived;
            if (handler == null)
                return;

            // An abort request comes as the engine's record, which the engine frees once every
            // client has read it.
            if (messageType == MessageType.AbortFile)
                @object = new DataAbortRequest((PmsgAbortFile*)(IntPtr)@object);

            try
            {
                handler(this, new PipeEventArgs(messageType, @object, value));
            }
            catch (Exception e)
            {
                if (m_logEntryHandler != null)
                    m_logEntryHandler(this, new PipeLogEventArgs(PipeLogType.Error, PipeLogLevel.Error, MapSendFailure(messageType), e.Message));
            }
        }

        private static PipeLogMessageId MapSendFailure(MessageType messageType)
        {
            switch (messageType)
            {
                case MessageType.JobAdded: return PipeLogMessageId.SendingJobAddedNotificationFailed;
                case MessageType.JobChanged: return PipeLogMessageId.SendingJobChangedNotificationFailed;
                case MessageType.StatusChanged: return PipeLogMessageId.SendingStatusChangedNotificationFailed;
                case MessageType.ConfigChanged: return PipeLogMessageId.SendingConfigChangedNotificationFailed;
                case MessageType.LoaderDataChanged: return PipeLogMessageId.SendingLdrDataChangedNotificationFailed;
                case MessageType.PermissionsChanged: return PipeLogMessageId.SendingPermissionsChangedNotificationFailed;
                default: return PipeLogMessageId.MessageString;
            }
        }

        #endregion
    }
}
