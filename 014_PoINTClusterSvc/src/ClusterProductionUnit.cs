using System;
using System.Collections.Generic;
using System.Linq;
using PoINT.Net;
using PoINT.Net.Enums;
using PoINT.ClusterSvc.Core;
using System.IO;
using System.Security.Principal;
using PoINT.Utils;
using ClusterInterfaces;

namespace PoINT.ClusterSvc
{
    /// <summary>
    /// Defines a cluster production unit (that acts like all the others 
    /// </summary>
    public class ClusterProductionUnit : IProductionUnit, IProductionUnitConnector, IDisposable
    {
        #region Events

        /// <summary>
        /// If the cluster system unit receives a notification message from server units, this event is raised
        /// </summary>
        public event ServerNotificationEventHandler NotificationReceived;

        #endregion

        #region Constants

        /// <summary>
        /// Name for the virtual device
        /// </summary>
        private const string DEVNAME = "Load Balancing";

        /// <summary>
        /// Company for the virtual device
        /// </summary>
        private const string DEVCOMPANY = "PoINT";

        /// <summary>
        /// Description for the virtual device
        /// </summary>
        private const string DEVDESCRIPTION = "PoINT Load Balancing Device";

        #endregion

        #region Private Fields

        /// <summary>
        /// List with all production units
        /// </summary>
        private List<IProductionUnit> units = new List<IProductionUnit>();
        /// <summary>
        /// Lock for the production unit list
        /// </summary>
        private object unitLock = new object();
        /// <summary>
        /// Interface to the ClusterCore
        /// </summary>
        private IClusterCore clusterCore = null;
        /// <summary>
        /// Server Info
        /// </summary>
        private ServerInfo clusterId = null;
        /// <summary>
        /// Device of the cluster unit
        /// </summary>
        private Device device = null;
        /// <summary>
        /// License of the cluster unit
        /// </summary>
        private LicenseInfo license = null;
        /// <summary>
        /// Job manager which manages the jobs at the cluster unit
        /// </summary>
        private IClusterJobManager jobManager = null;

        #endregion

        #region Constructor/Destructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="clusterCore">Connection to the cluster core</param>
        public ClusterProductionUnit(IClusterCore clusterCore, ServerInfo clusterId)
        {
            if (clusterCore == null) throw new ArgumentNullException("clusterCore");
            if (clusterId == null) throw new ArgumentNullException("clusterId");

            this.clusterCore = clusterCore;
            this.clusterId = clusterId;
            // The device is built before the job manager exists, so the job manager can see a
            // valid device as soon as it is constructed.
            device = CreateVirtualDevice();

            this.jobManager = new JobManager(this);

            // If no stored job list can be read, an empty one is written at once so that later
            // loads find a file.
            if (!jobManager.DeSerializeJobList())
            {
                jobManager.SerializeJobList();
            };

            ((IProductionUnitConnector)this).UpdateProductionUnitList();
        }

        /// <summary>
        /// creates virtual Device description
        /// </summary>
        private Device CreateVirtualDevice()
        {
            Device virtualDevice = new Device();

            virtualDevice = new Device();
            virtualDevice.Name = DEVNAME;
            virtualDevice.Company = DEVCOMPANY;
            virtualDevice.Description = DEVDESCRIPTION;

            return virtualDevice;
        }

        #endregion
      
        #region IClusterProductionUnit

        /// <summary>
        /// Returns a list with all connected production units
        /// </summary>
        public IProductionUnit[] Units
        {
            get
            {
                IProductionUnit[] unts = null;

                lock (unitLock)
                {
                    // A copy is returned so that callers can enumerate it while the list is
                    // rebuilt.
                    unts = units.ToArray();
                }

                return unts;
            }
        }

        public ClusterParameters Parameters
        {
            // Read from the cluster core on every access, so two reads may return different
            // parameters.
            get { return clusterCore.GetClusterParameters(); }
        }

        #endregion

        #region IPoINTProduction

        /// <summary>
        /// Server info for the cluster production unit
        /// </summary>
        ServerInfo IProductionUnit.ServerInfo
        {
            get { return clusterId; }
        }

        /// <summary>
        /// Device info for the cluster production unit
        /// </summary>
        Device IProductionUnit.Device
        {
            get { return device; }
        }

        /// <summary>
        /// Jobs stored at the cluster system unit
        /// </summary>
        Job[] IProductionUnit.Jobs
        {
            get { return jobManager.Jobs; }
        }

        /// <summary>
        /// Returns a Job with a certain number
        /// </summary>
        /// <param name="jobNumber"></param>
        /// <returns></returns>
        Job IProductionUnit.GetJobByJobNumber(int jobNumber)
        {
            return jobManager.GetJobByJobNo(jobNumber);
        }

        /// <summary>
        ///没有实现
        /// </summary>
        int IProductionUnit.AddJob(Job job)
        {
            return 0;
        }

        /// <summary>
        /// Не реализовано
        /// </summary>
        int IProductionUnit.AddJob(Job job, bool startImmediatly)
        {
            return 0;
        }

        /// <summary>
        /// The cluster system unit does not check jobs, because it cannot check what will happen with modifed jobs, that will be send to the different units. Therefore the cluster system unit
        /// will return an empty job check result all the time.
        /// </summary>
        JobCheckResult IProductionUnit.CheckJob(Job job, long dataLength)
        {
            // Always an empty result with forecast Null and no wait states, whatever job is
            // passed.
            return new JobCheckResult(JobForecast.NoError, 0, DateTime.Now, new WaitState[] { });
        }

        /// <summary>
        /// Modifies a certain job at the cluster system unit
        /// </summary>
        void IProductionUnit.ModifyJob(Job job)
        {
            jobManager.ModifyJob(job);
        }

        /// <summary>
        /// Removes a certain job from the cluster system unit
        /// </summary>
        /// <param name="jobNo">Number of the job, which should be removed</param>
        void IProductionUnit.RemoveJob(int jobNo)
        {
            this.LogMessage(
                    LogType.Info,
                    LogLevel.Debug,
                    "Remove Job received {0}",
                    (int)jobNo);

            jobManager.RemoveJob(jobNo);
           
        }

        /// <summary>
        /// Cluster System Unit: Sets the job status of one or more jobs, not necessary all at the cluster system unit
        /// </summary>
        /// <param name="jobList">A list with all the jobs, for which the job status should be changed (not necessary only jobs from the cluster system unit)</param>
        /// <param name="action">Action, which should be performed on the job</param>
        void IProductionUnit.SetJobStatus(int[] jobList, JobAction action)
        {
            jobManager.SetJobStatus(jobList, action);
        }

        /// <summary>
        /// Cluster system unit: Locks a certain job
        /// </summary>
        /// <param name="jobNo">Job number of the job, which sould be locked</param>
        /// <returns>TRUE if the job could be locked (meanning it was not locked before), FALSE if the job could not be locked.</returns>
        bool IProductionUnit.LockJob(int jobNo)
        {
            return jobManager.LockJob(jobNo);
        }

        /// <summary>
        /// Cluster system unit: Unlocks a certain job
        /// </summary>
        /// <param name="jobNo">Job number of the job, which should be unlocked</param>
        void IProductionUnit.UnlockJob(int jobNo)
        {
            jobManager.UnlockJob(jobNo);
        }
         
        /// <summary>
        /// Cluster system unit: send a reply to a production unit
        /// </summary>
        /// <param name="replyCode">Part of an jobNo OI</param>
        /// <param name="projectListPath">Part of an jobNo OI</param>
        /// <param name="server">Server for the reply</param>
        /// <param name="targetComputer">Target computer for the reply</param>
        void IProductionUnit.SendOIReply(OIReplyCode replyCode, string projectListPath, string server, string targetComputer, int jobNo)
        {
            jobManager.SendOIReply(replyCode, projectListPath, server, targetComputer, jobNo);
        }

        /// <summary>
        /// Last status is only provided by the units itself to publishers
        /// </summary>
        StatusInfo IProductionUnit.LastStatus
        {
            get { return null; }
        }

        /// <summary>
        /// License info from the cluster system unit
        /// </summary>
        LicenseInfo IProductionUnit.LicenseInfo
        {
            get { return license; }
        }

        /// <summary>
        /// Default info are only provided for units itself—not for the cluster system unit
        /// </summary>
        DefaultInfo IProductionUnit.DefaultInfo
        {
            get
            {
                return null;
            }
        }

        bool IProductionUnit.IsClusterUnit
        {
            get
            {
                return true;
            }
        }

        bool IProductionUnit.IsJobSplittingSelectable
        {
            get
            {
                // if the cluster unit offers this functionality, it is selectable
                return Parameters.IsJobSplittingDeactivatable
                       && Parameters.IsJobSplittingActivated;
            }
        }

        /// <summary>
        /// Cluster system unit: Writes the log file of a cluster job into the given stream
        /// </summary>
        /// <param name="jobId">Job, for which the log file should be retrieved</param>
        /// <param name="outputStream">Stream that receives the log file</param>
        void IProductionUnit.GetJobLogFile(Job.JobId jobId, Stream outputStream)
        {
            ClusterJob job = this.jobManager.GetClusterJobByJobNo(jobId.JobNumber);
            if (job != null)
            {
                FileStream stream = null;
                try
                {
                    FileInfo info = new FileInfo(job.LogFile);
                    // Opened with FileShare.Read so a reader here does not block other readers of
                    // the same log file.
                    using (stream = new FileStream(job.LogFile, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        // The output stream is sized to the file first, so an output stream that
                        // does not support SetLength ends in LOG_FILE_ERROR.
                        outputStream.SetLength(info.Length);
                        stream.Seek(0, SeekOrigin.Begin);
                        outputStream.Seek(0, SeekOrigin.Begin);

                        byte[] buffer = new byte[1024 * 512];
                        int nRead = 0;
                        while ((nRead = stream.Read(buffer, 0, 1024 * 512)) > 0)
                            outputStream.Write(buffer, 0, nRead);
                    }
                    outputStream.Flush();
                }
                catch (FileNotFoundException)
                {
                    // A missing log file is reported as a missing job, like an unknown job number.
                    throw new PublisherException(ErrorCodes.JobNotFound);
                }
                catch
                {
                    // Any other failure, including one in the output stream, is turned into
                    // LOG_FILE_ERROR and the inner exception is dropped.
                    throw new PublisherException(ErrorCodes.Internal);
                }
            }
            else
            {
                throw new PublisherException(ErrorCodes.JobNotFound);
            }
        }

        bool IProductionUnit.UpdateTransferProgress(FileTransferInfo fileTransferInfo)
        { 
            return this.jobManager.UpdateTransferProgress(fileTransferInfo);
        }

        #endregion

        #region IPoINTProductionConnector

        /// <summary>
        /// Cluster system unit: Callback for server unit notifies
        /// </summary>
        /// <param name="args">
        /// Arguments from the notification. Must match the MessageId.
        ///   - MessageId.New: args.Element must be of type Job. This jobNo will be added to the job list
        ///   - MessageId.Progress: args.Element must be of type Jobs. This jobNo will be updated in the job list
        /// </param>
        void IProductionUnitConnector.SetNotification(ServerNotificationEventArgs args)
        {
            bool notifyUser = true;
            ServerNotificationEventArgs clusterArgs = null;
            switch (args.MessageId)
            {
                case MessageType.JobAdded:
                case MessageType.JobChanged:
                case MessageType.JobRemoved:
                case MessageType.JobListChanged:
                    // Progress messages are handed to the job manager even when the element is not
                    // a Job; the other three types are only handled when a Job is attached.
                    if (args.Element is Job || args.MessageId == MessageType.JobChanged)
                    {
                        if (args.Element is Job)
                        {
                            var partialJob = (Job) args.Element;
                            // The part job carries the master job id from the cluster so that
                            // receivers can map it back; this is null when no cluster job holds
                            // the part job.
                            partialJob.MasterJobId =
                                ((IProductionUnitConnector) this).GetMasterJobID(partialJob.Id);
                        }
                        // A non-null result is raised as a separate cluster-level notification
                        // before the original one.
                        clusterArgs = jobManager.SetNotification(args);
                    }
                    notifyUser = true;
                    break;
                case MessageType.StatusChanged:
                case MessageType.ConfigChanged:
                case MessageType.DeviceAdded:
                case MessageType.DeviceRemoved:
                    ((IProductionUnitConnector)this).UpdateProductionUnitList();
                    notifyUser = true;
                    break;
                case MessageType.OperatorRequest:
                    if (args.Element is OperatorInterventionRequest)
                    {
                        clusterArgs = jobManager.SetNotification(args);
                        // When an operator request is handled here, only the cluster version is
                        // passed on; for any other element the original message is passed on.
                        notifyUser = false;
                    }
                    break;
                case MessageType.WriteLog:
                    try
                    {
                        // A cast failure, or any exception while building the message, is
                        // swallowed, and then the original message is still passed on because
                        // notifyUser is still true.
                        var logMessage = (LogMessage)args.Element;
                        // The unit reports its own job number; sender name plus that number
                        // identify the part job, which is then renamed to the cluster job number.
                        Job.JobId orgId = new Net.Job.JobId(args.SenderId, logMessage.JobNumber);
                        ClusterJob partJob = this.jobManager.GetClusterJobBySrvJobId(orgId);
                        if (partJob != null)
                        {
                            LogMessage clusterLogMessage = new LogMessage(logMessage.Type,logMessage.Title, logMessage.Buffer,partJob.Job.Id.JobNumber);
                            clusterArgs = new ServerNotificationEventArgs(((IProductionUnit)this).ServerInfo,MessageType.WriteLog,clusterLogMessage);
                        }
                        else
                        {
                            this.LogMessage(LogType.Error, LogLevel.Debug, "Notification Write Log received with invalid job ID {0} {1} ",
                                orgId.ServerName, orgId.JobNumber);
                        }
                        // Log messages from units are never passed on as they are; only the
                        // version with the cluster job number goes out.
                        notifyUser = false;
                    }
                    catch
                    {
						// bad message format or unhandled exceptions in LogMessage()
                    }
                    break;
                case MessageType.GetFile:
                    IFileRequest request = (IFileRequest)args.Element;
                    // The file request is handled here and not passed on; a wrong element type
                    // throws out of this method.
                    this.jobManager.StartFileTransferToServerUnit(request);
                    notifyUser = false;
                    break;
                default:
                    notifyUser = true;
                    break;
            }
            // The cluster notification goes out before the original one, so listeners see the
            // merged state first.
            if (clusterArgs != null)
            {
                OnNotificationReceived(clusterArgs);
            }
            if (notifyUser)
            {
                OnNotificationReceived(args);
            }
        }

        /// <summary>
        /// Adds a new job to a production unit. The start can be chosen.
        /// </summary>
        /// <param name="job">The job that should be added</param>
        /// <param name="startImmediatly">
        ///		TRUE: Starts a new job
        ///		FASLLE: Adds the new job to the job list, but does not start it
        /// </param>
        /// <returns>Job number of the job (set at the unit)</returns>
        int IProductionUnitConnector.AddJob(Job job, SecurityIdentifier clientSID , bool startImmediatly)
        {
            return this.jobManager.AddJob(job, clientSID, startImmediatly);
        }

        int IProductionUnitConnector.AddJob(Job job, IProductionUnit unit, SecurityIdentifier clientSID, bool startImmediatly)
        {
            return this.jobManager.AddJob(job, unit, clientSID, startImmediatly);
        }

        Job.JobId IProductionUnitConnector.GetMasterJobID(Job.JobId partJobID)
        {
            ClusterJob clusterJob = this.jobManager.GetClusterJobBySrvJobId(partJobID);
            Job.JobId masterJobID = null;
            if (clusterJob != null)
            {
                masterJobID = clusterJob.Job.Id;
            }
            return (masterJobID);
        }

        #region Send Messages

        /// <summary>
        /// Read all units and updates the stored list
        /// </summary>
        void IProductionUnitConnector.UpdateProductionUnitList()
        {
            lock (unitLock)
            {			
                List<MediaType> capacities = new List<MediaType>();
                Dictionary<string, string> supportedPrintExtensions = new Dictionary<string, string>();
                LicenseInfo newLicense = new LicenseInfo();
                // The list is rebuilt from scratch on every call under the lock, so readers of
                // Units get either the old or the new set, never a mix.
                units.Clear();
                units.AddRange(clusterCore.GetProductionUnitList());
                // A fresh device is created each time so that feature flags cleared by a unit that
                // has since left do not stay cleared.
                device = CreateVirtualDevice();
                
                // With no units, all licence counts stay at the LicenseInfo defaults and all
                // feature flags stay as a new device has them, instead of the maximum values used
                // as a starting point for the minimum.
                if (units.Count > 0)
				{
                    // Each count starts at uint.MaxValue so the loop below leaves the smallest
                    // value over all units; for example units with 3 and 5 SDK licences give 3.
                    newLicense.AdvancedPrintingLicences = uint.MaxValue;
                    newLicense.AudioBuilderLicences = uint.MaxValue;
                    newLicense.CopyBuilderLicences = uint.MaxValue;
                    newLicense.DDPLicences = uint.MaxValue;
                    newLicense.ECRLicences = uint.MaxValue;
                    newLicense.PublisherBuilderLicences = uint.MaxValue;
                    newLicense.SDKLicences = uint.MaxValue;
                    // Boolean licences and device features start true and end true only when every
                    // unit has them; one unit without a feature clears it for the cluster.
                    newLicense.IsLabelEditorLicensed = true;
                    newLicense.IsMp3Licensed = true;
                    newLicense.IsPrintBeforeLicensed = true;
                    newLicense.IsPrintingLicensed = true;
                    device.IsAdvancedVerificationSupported = true;
                    device.IsDefectManagementEnabled = true;
                    device.IsPrintAlignSupported = true;
                    device.IsPrintBeforeSupported = true;
                    device.IsPrintingSupported = true;
				}
				
				// A unit whose device or licence cannot be read is skipped by the empty catch, but
				// anything it contributed before the exception is kept; its media types may
				// already be added while its licence values are not.
				foreach (IProductionUnit unit in units)
                {
					// device settings 
					try
					{	
						foreach (MediaType media in unit.Device.Capacities)
						{
							// Media types are appended without removing duplicates, so two units
							// with the same media give two entries.
							capacities.Add(media);
						}
						foreach (string ext in unit.Device.SupportedPrintExtensions)
						{
                            // The dictionary keeps each print extension once, whichever unit
                            // reports it first; the comparison uses the default string comparer,
                            // so it is case-sensitive.
                            if (!supportedPrintExtensions.ContainsKey(ext))
                                supportedPrintExtensions.Add(ext,ext);
						}
                        if (unit.LicenseInfo.AdvancedPrintingLicences < newLicense.AdvancedPrintingLicences)
                            newLicense.AdvancedPrintingLicences = unit.LicenseInfo.AdvancedPrintingLicences;
                        if (unit.LicenseInfo.AudioBuilderLicences < newLicense.AudioBuilderLicences)
                            newLicense.AudioBuilderLicences = unit.LicenseInfo.AudioBuilderLicences;
                        if (unit.LicenseInfo.CopyBuilderLicences < newLicense.CopyBuilderLicences)
                            newLicense.CopyBuilderLicences = unit.LicenseInfo.CopyBuilderLicences;
                        if (unit.LicenseInfo.DDPLicences < newLicense.DDPLicences)
                            newLicense.DDPLicences = unit.LicenseInfo.DDPLicences;
                        if (unit.LicenseInfo.ECRLicences < newLicense.ECRLicences)
                            newLicense.ECRLicences = unit.LicenseInfo.ECRLicences;
                        if (unit.LicenseInfo.PublisherBuilderLicences < newLicense.PublisherBuilderLicences)
                            newLicense.PublisherBuilderLicences = unit.LicenseInfo.PublisherBuilderLicences;
                        if (unit.LicenseInfo.SDKLicences < newLicense.SDKLicences)
                            newLicense.SDKLicences = unit.LicenseInfo.SDKLicences;
                        if (!unit.LicenseInfo.IsLabelEditorLicensed)
                            newLicense.IsLabelEditorLicensed = false;
                        if (!unit.LicenseInfo.IsMp3Licensed)
                            newLicense.IsMp3Licensed = false;
                        if (!unit.LicenseInfo.IsPrintBeforeLicensed)
                            newLicense.IsPrintBeforeLicensed = false;
                        if (!unit.LicenseInfo.IsPrintingLicensed)
                            newLicense.IsPrintingLicensed = false;
                        if (!unit.Device.IsAdvancedVerificationSupported)
                            device.IsAdvancedVerificationSupported = false;
                        if (!unit.Device.IsDefectManagementEnabled)
                            device.IsDefectManagementEnabled = false;
                        if (!unit.Device.IsPrintAlignSupported)
                            device.IsPrintAlignSupported = false;
                        if (!unit.Device.IsPrintBeforeSupported)
                            device.IsPrintBeforeSupported = false;
                        if (!unit.Device.IsPrintingSupported)
                            device.IsPrintingSupported = false;
					}
					catch {}
				}
				
				device.Capacities = capacities.ToArray();
				// The licence is replaced as a whole only after all units are merged, so the
				// LicenseInfo property never returns a partly merged object.
				license = newLicense;	
				List<string> tmp = new List<string>();
				foreach( KeyValuePair<string, string> ext in supportedPrintExtensions)
				    tmp.Add(ext.Value);
				device.SupportedPrintExtensions = tmp.ToArray();
            }
			
            // update the job manager, so that the jobs and other stuff may be handled correctly.
            jobManager.UpdateProductionUnitList();
        }

        /// <summary>
        /// Updates all parameters related to the cluster itself
        /// </summary>
        void IProductionUnitConnector.UpdateClusterParameters()
        {
            this.jobManager.SerializeJobList();
        }
        /// <summary>
        /// Cluster system unit: send a reply to a production unit
        /// </summary>
        /// <param name="replyCode">Part of an OI</param>
        /// <param name="projectListPath">Part of an OI</param>
        /// <param name="targetComputer">Target computer for the reply</param>
        void IProductionUnitConnector.SendOIReply(OIReplyCode replyCode, string projectListPath, string serverComputerName,
                string clientComputerName, string targetComputer, int jobNo)
        {
            // The server computer name is not passed to the job manager; the client computer name
            // fills its client argument.
            jobManager.SendOIReply(replyCode, projectListPath, clientComputerName, targetComputer, jobNo);
        }
        #endregion Send Messages

        #endregion

        #region Private Helper Functions
        /// <summary>
        /// Fires if a new notification has arrived at the cluster system unit
        /// </summary>
        /// <param name="args">Arguments from the notification</param>
        void OnNotificationReceived(ServerNotificationEventArgs args)
        {
            if (NotificationReceived != null)
            {
                NotificationReceived(this, args);
            }
        }
        #endregion

        #region getter and setter for jobManager
        internal void ForwardJobAddedMessage(Job job)
        {
            if (NotificationReceived != null)
            {
                ServerNotificationEventArgs args = new ServerNotificationEventArgs(clusterId, MessageType.JobAdded, job);
                NotificationReceived(this, args);
            }
        }

        internal void ForwardProgressMessage(Job job)
        {
            if (NotificationReceived != null)
            {
                ServerNotificationEventArgs args = new ServerNotificationEventArgs(clusterId, MessageType.JobChanged, job);
                NotificationReceived(this, args);
            }
        }

        internal void ForwardGetFilesMessage(Job job, IFileRequest fileRequeset)
        {
            if (NotificationReceived != null)
            {
                ServerNotificationEventArgs args = new ServerNotificationEventArgs(clusterId, MessageType.GetFile, fileRequeset);
                NotificationReceived(this, args);
            }
        }

        internal void ForwardOIRequest(ClusterJob clusterJob, string message, OIRequestCode oiCode, UInt32 attribute,
            string originalServerName)
        {
            ServerNotificationEventArgs nArgs = new ServerNotificationEventArgs(clusterId, MessageType.OperatorRequest,
                new OperatorInterventionRequest(message, clusterJob.Job.Id, oiCode, attribute, originalServerName));
            // Unlike the Forward methods above, this raises the event without a null check, so it
            // throws when no handler is attached.
            NotificationReceived(this, nArgs);
        }

        internal void ForwardOIRequest(ClusterJob clusterJob, string message, OIRequestCode oiCode, UInt32 attribute)
        {
            // The request names the server of the cluster job itself as the original server.
            ServerNotificationEventArgs nArgs = new ServerNotificationEventArgs(clusterId, MessageType.OperatorRequest,
                new OperatorInterventionRequest(message, clusterJob.Job.Id, oiCode, attribute, clusterJob.Job.Id.ServerName));
            NotificationReceived(this, nArgs);
        }
        #endregion

        /// <summary>
        /// Properly dispose the instance
        /// </summary>
        public void Dispose()
        {
            // Only the job manager is released; the unit list and the event handlers are left as
            // they are.
            jobManager.Dispose();
        }
    }
}
