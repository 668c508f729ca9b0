/*
 * Keeps the cluster's list of jobs, creates each job's working folder and settings, and saves the
 * whole list to a jobs.cfg file after each change. New jobs enter through the AddJob overloads. A
 * background thread woken by workerEvent splits jobs onto production units, starts the parts,
 * handles failover, rebalances split jobs and forwards operator intervention requests.
 * Notifications, operator replies and file requests coming back from the units are matched to
 * their cluster job through the server job ids of its parts. jobLock guards jobList and every
 * change to job state, and because C# locks are re-entrant, methods that already hold it can call
 * SerializeJobList and RemoveJob.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Principal;
using Microsoft.Win32;
using System.Threading;
using System.IO;
using PoINT.ClusterSvc.Core;
using PoINT.Net;
using PoINT.Net.Enums;
using ClusterInterfaces;
using System.Linq;

namespace PoINT.ClusterSvc
{
    /// <summary>
    /// Implements IClusterJobManager explicitly for most members, so callers reach those members
    /// through the interface; the constructor starts the worker thread, and Dispose aborts it.
    /// </summary>
    public class JobManager : IClusterJobManager, IDisposable
    {
        //##########################################################################################
        // private, protected
        //##########################################################################################

        // Database tables
        private List<ClusterJob> jobList = new List<ClusterJob>();
        /// <summary>
        /// Guards jobList, nextJobNo and the jobs' own state for both client calls and the worker
        /// thread; because the lock is re-entrant, nested helpers may take it again.
        /// </summary>
        private object   jobLock = new object();

        // refrences 
        private ClusterProductionUnit    clusterUnit;
        /// <summary>
        /// Picks suitable units and splits a cluster job into server job parts; built on the
        /// UnitManager singleton.
        /// </summary>
        private IClusterJobSplitter      jobSplitter;

        // job number pool
        private int      nextJobNo;
        /// <summary>
        /// Worker thread that runs RebalanceServerJobs for the life of this object.
        /// </summary>
        private Thread   rebalancer;
        /// <summary>
        /// Auto-reset event that wakes the worker early; without a signal the worker still runs
        /// every 30 seconds.
        /// </summary>
        private AutoResetEvent  workerEvent;
        /// <summary>
        /// Time of the worker's last pass, set under jobLock by the worker; SetNotification reads
        /// it to limit how often an operator request wakes the worker.
        /// </summary>
        private DateTime lastTimeRebalanced;


        //##########################################################################################
        // properties
        //##########################################################################################

        public JobManager(ClusterProductionUnit unit)
        {
            clusterUnit = unit;
            jobSplitter = new SimpleJobSplitter(UnitManager.GetInstance());
            // Starts unsignalled, so the worker's first pass comes after 30 seconds unless a job
            // is started or a status changes before then.
            workerEvent = new AutoResetEvent(false);

            rebalancer = new Thread(new ThreadStart(RebalanceServerJobs));
            if (rebalancer != null)
            {
                rebalancer.Start();
            }

        }

        public void Dispose()
        {
            lock (jobLock)
            {
                if (rebalancer != null)
                {
                    // Abort raises ThreadAbortException in the worker, which RebalanceServerJobs
                    // catches so the thread ends quietly; taking jobLock first means the abort is
                    // not requested while this thread is in the middle of a locked change.
                    rebalancer.Abort();
                }
            }
        }

        public Job[] Jobs
        {
            // Returns a snapshot array of the underlying Job objects, copied under the lock so the
            // caller can enumerate it while jobs are added or removed.
            get 
            {
                Job[] list;

                lock (jobLock)
                {   
                    list = new Job[jobList.Count];
                    for (int n = 0; n < jobList.Count; n++)
                    {
                        list[n] = jobList[n].Job;
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Looks through the Jobs snapshot and returns the first Job whose number matches, or null
        /// when none does.
        /// </summary>
        Job IClusterJobManager.GetJobByJobNo(int jobNo)
        {
            Job job = null;
            lock (jobLock)
            {
                foreach (Job j in Jobs)
                {
                    if (j.Id.JobNumber == jobNo)
                    {
                        job = j;
                        break;
                    }
                }
            }
            return job;
        }

        /// <summary>
        /// Same lookup as GetJobByJobNo, but returns the ClusterJob wrapper, which holds the parts
        /// and the transfer state.
        /// </summary>
        ClusterJob IClusterJobManager.GetClusterJobByJobNo(int jobNo)
        {
            ClusterJob clusterJob = null;
            lock (jobLock)
            {
                foreach (ClusterJob j in jobList)
                {
                    if (j.Job.Id.JobNumber == jobNo)
                    {
                        clusterJob = j;
                        break;
                    }
                }
            }
            return clusterJob;
        }

        /// <summary>
        /// Maps a job id reported by a production unit back to the cluster job that owns that part;
        /// parts that are unassigned or whose server id is not valid are skipped.
        /// </summary>
        public ClusterJob GetClusterJobBySrvJobId(global::PoINT.Net.Job.JobId jobId)
        {
            ClusterJob clusterJob = null;
            lock (jobLock)
            {
                foreach (ClusterJob j in jobList)
                {
                    foreach (ServerJob sj in j.JobParts)
                    {
                        // An exception while comparing one part is swallowed and counts as no
                        // match, so one broken part does not stop the search through the rest.
                        try
                        {
                            if (sj.Status != ServerJobStatus.Unassigned &&
                                sj.SrvIdValid &&
                                sj.Job.Id.IsEqual(jobId) 
                            )
                            {
                                clusterJob = j;
                                break;
                            }
                        }
                        catch 
                        {
                        }
                    }
                    // The inner break only leaves the parts loop, so this check ends the outer
                    // loop once a match is found; with no match the result stays null.
                    if (clusterJob != null)
                    {
                        break;
                    }
                }
            }
            return clusterJob;
        }

        /// <summary>
        /// Adds a job that the splitter may spread over any suitable unit; the parts are not
        /// created here, because the worker splits each job that has no parts once its file
        /// transfer is complete.
        /// </summary>
        int IClusterJobManager.AddJob(Job job, SecurityIdentifier clientSID, bool startImmediatly)
        {
            ClusterJob newJob;
            Int32 jobNo = 0;

            // CreateJob runs before jobLock is taken; it takes the lock itself for the settings
            // step and rethrows any failure, so nothing is added when it fails.
            jobNo = CreateJob(job, clientSID, out newJob);

            lock (jobLock)
            {
                IProductionUnit[] suitableUnits = jobSplitter.GetSuitableTargetUnits(newJob);
                // When no unit can take the job, the caller gets NoSuitableServer and the job is
                // not placed in jobList.
                if (suitableUnits.Length <= 0)
                {
                    ((IClusterJobManager)this).RemoveJob(jobNo);
                    Reporting.LogMessage(this, LogType.Info, LogLevel.Error, LogMessageID.ErrorAssignLBJobFailed);
                    throw new PublisherException(ErrorCodes.NoSuitableServer);
                }

                Reporting.LogMessage(this, LogType.Info, LogLevel.Error, LogMessageID.AssignLBJobSucceeded);

                jobList.Add(newJob);
                ((IClusterJobManager)this).SerializeJobList();
                clusterUnit.ForwardJobAddedMessage(newJob.Job);

                if (startImmediatly)
                {
                    newJob.SetJobStatus(JobAction.Start);
                }
            }

            // signal job to worker thread
            if (startImmediatly)
            {
                // Signalled after leaving jobLock, so the worker can take the lock as soon as it
                // wakes and start the job without waiting out its 30-second timeout.
                workerEvent.Set();
            }

            return jobNo;
        }

        /// <summary>
        /// Adds a job pinned to one given unit: the split target is that unit alone, and splitting
        /// and failover are turned off so the worker never moves the job elsewhere.
        /// </summary>
        int IClusterJobManager.AddJob(Job job, IProductionUnit unit, SecurityIdentifier clientSID, bool startImmediatly)
        {
            int jobNo = 0;
            ClusterJob newJob;

            jobNo = CreateJob(job, clientSID, out newJob);

            lock (jobLock)
            {
                IProductionUnit[] suitableUnits = { unit };
                // target unit has to be forced, splitting or failover are not possible
                newJob.Splittable = false;
                newJob.SplitForFailover = false;
                newJob.FailoverEnabled = false;

                ServerJob[] jobParts;

                // With a single unit and Splittable false the splitter receives only that unit,
                // and the resulting parts are attached right away instead of on a later worker
                // pass.
                jobSplitter.SplitJob(newJob, suitableUnits, clusterUnit.Parameters, out jobParts);

                Reporting.LogMessage(this, LogType.Info, LogLevel.Error, LogMessageID.AssignLBJobSucceeded);
                newJob.AddJobParts(jobParts, false);
                jobList.Add(newJob);

                ((IClusterJobManager)this).SerializeJobList();

                if (startImmediatly)
                {
                    newJob.SetJobStatus(JobAction.Start);
                }
            }
            // signal job to worker thread
            if (startImmediatly)
            {
                workerEvent.Set();
            }

            return jobNo;        
        }

        void IClusterJobManager.ModifyJob(Job job)
        {
            ClusterJob clusterJob;

            lock (jobLock)
            {
                // The job number in the supplied Job identifies which cluster job to change; an
                // unknown number throws JobNotFound and nothing is saved.
                clusterJob = GetClusterJobByNo(job.Id.JobNumber);
                if (clusterJob == null)
                {
                    throw new PublisherException(ErrorCodes.JobNotFound);
                }
                
                clusterJob.ModifyJob(job);
                ((IClusterJobManager)this).SerializeJobList();
            }
        }

        /// <summary>
        /// Removes a job and its parts and tells listeners with a JobRemoved message; an unknown
        /// number is ignored without an error.
        /// </summary>
        void IClusterJobManager.RemoveJob(int jobNo)
        {
            lock (jobLock)
            {
                ClusterJob clusterJob = GetClusterJobByNo(jobNo);

                if (clusterJob != null)
                {
                    // The parts are removed before the cluster job is dropped from the list, while
                    // it is still reachable through the lookups.
                    clusterJob.RemoveJobParts();
                    jobList.Remove(clusterJob);
                    
                    ((IClusterJobManager)this).SerializeJobList();

                    ServerNotificationEventArgs args =  
                        new ServerNotificationEventArgs(
                            ((IProductionUnit)clusterUnit).ServerInfo,
                            MessageType.JobRemoved,
                            jobNo);

                    ((IProductionUnitConnector)clusterUnit).SetNotification(args);
                }
            }
        }

        /// <summary>
        /// Applies one action to several jobs in array order and saves after each one; if a number
        /// is unknown, JobNotFound is thrown, jobs earlier in the array keep their new status, and
        /// the worker is not signalled.
        /// </summary>
        void IClusterJobManager.SetJobStatus(int[] jobList, JobAction action)
        {
            ClusterJob clusterJob;
            
            lock (jobLock)
            {
                foreach (int jobNo in jobList)
                {
                    clusterJob = GetClusterJobByNo(jobNo);

                    if (clusterJob == null)
                    {
                        throw new PublisherException(ErrorCodes.JobNotFound);
                    }

                    clusterJob.SetJobStatus(action);
                    ((IClusterJobManager)this).SerializeJobList();
                 }
            }
            // Wakes the worker so the new status takes effect without waiting for the 30-second
            // interval.
            workerEvent.Set();
        }

        /// <summary>
        /// Only checks that the job exists: it throws JobNotFound for an unknown number and
        /// otherwise returns true; no lock flag is stored.
        /// </summary>
        bool IClusterJobManager.LockJob(int jobNo)
        {
            bool found = false;
            ClusterJob clusterJob;
            
            lock (jobLock)
            {
                clusterJob = GetClusterJobByNo(jobNo);

                if (clusterJob == null)
                {
                    throw new PublisherException(ErrorCodes.JobNotFound);
                }
                found = true;
            }
            return found;
        }

        /// <summary>
        /// Like LockJob this only checks existence, throwing JobNotFound for an unknown number, and
        /// changes no state.
        /// </summary>
        void IClusterJobManager.UnlockJob(int jobNo)
        {
            ClusterJob clusterJob;

            lock (jobLock)
            {
                clusterJob = GetClusterJobByNo(jobNo);

                if (clusterJob == null)
                {
                    throw new PublisherException(ErrorCodes.JobNotFound);
                }
            }
        }

        /// <summary>
        /// Passes a transfer update to the job found by number; returns the job's answer on whether
        /// the progress should be sent on, and false when the job is unknown.
        /// </summary>
        bool IClusterJobManager.UpdateTransferProgress(FileTransferInfo fileTransfer)
        {
            bool sendTransferProgress = false;
            ClusterJob clusterJob;

            lock (jobLock)
            {
                clusterJob = GetClusterJobByNo(fileTransfer.JobID.JobNumber);

                if (clusterJob != null)
                {   
                    sendTransferProgress = clusterJob.UpdateTransferProgress(fileTransfer);
                }
            }
            return sendTransferProgress;
        }

        /// <summary>
        /// Routes an operator's reply to an intervention request: Retry, Ok and PrintRetry are
        /// passed on to production units, while Stop and Go become status changes of the matching
        /// cluster jobs.
        /// </summary>
        void IClusterJobManager.SendOIReply(
            OIReplyCode replyCode,
            string projectListPath,
            string client,
            string targetComputer,
            int jobNo)
        {
            int[] jobNumbers;
            List<IProductionUnit> units;
            ClusterJob clusterJob;

            lock (jobLock)
            {
                jobNumbers = null;

                switch (replyCode)
                {
                    case OIReplyCode.Retry: 
                    case OIReplyCode.Ok:
                    case OIReplyCode.PrintRetry:

                        units = new List<IProductionUnit>();
                        // Jobs match when both the client computer and the project list path are
                        // equal ignoring case; see GetClusterJobsByProjectListPath.
                        jobNumbers = GetClusterJobsByProjectListPath(projectListPath, client);

                        // The reply is forwarded with job number 0 whatever number the caller
                        // passed, so the units identify the job by project list path and client.
                        jobNo = 0;
                        if (!String.IsNullOrEmpty(targetComputer))
                        {
                            // The first unit whose server name equals targetComputer ignoring case
                            // is chosen; when no name matches, units stays empty and the reply
                            // goes nowhere.
                            foreach (IProductionUnit unit in clusterUnit.Units)
                            {
                                if (0 == String.Compare(targetComputer, unit.ServerInfo.ServerName, true))
                                {
                                    units.Add(unit);
                                    break;
                                }
                            }
                            // If we forward OI reply to a target computer,
                            // we want the next OIequest always forwarded to the client.
                            // Therefore we remove the last OI request server ID from
                            // the ClusterJob list
                            if (units.Count == 1)
                            {
                                // Every job in the list is checked, not only those matching the
                                // path, so any job whose last request came from the chosen unit is
                                // cleared.
                                foreach (ClusterJob cj in jobList)
                                {
                                    if (null != cj.LastOIRequestId 
                                        && cj.LastOIRequestId.IsEqual(units[0].ServerInfo))
                                    {
                                        cj.LastOIRequestId = null;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With no target computer, units are gathered from the parts of every
                            // matching job, so the reply reaches each unit that works on one of
                            // those jobs.
                            foreach (int number in jobNumbers)
                            {
                                clusterJob = GetClusterJobByNo(number);
                                foreach (ServerJob job in clusterJob.JobParts)
                                {
                                    bool found = true;
                                    foreach (IProductionUnit unit in units)
                                    {
                                        // A part's unit is added unless some unit already
                                        // collected has a ServerInfo equal to the part's job id by
                                        // IsEqual; with no collected unit matching, the same unit
                                        // can be added once for each of its parts.
                                        if (unit.ServerInfo.IsEqual(job.Job.Id))
                                        {
                                            found = false;
                                            break;
                                        }
                                    }
                                    if (found)
                                    {
                                        units.Add(job.Unit);
                                    }
                                }
                            }
                        }
 
                        foreach (IProductionUnit unit in units)
                        {
                            // Each collected unit gets the reply once with the original code,
                            // path, client and target computer.
                            unit.SendOIReply(replyCode, projectListPath, client, targetComputer, jobNo);
                        }
                    break;

                    case OIReplyCode.Stop:
                    case OIReplyCode.Go:
                    	// Go maps to JobAction.Start and Stop to JobAction.Stop.
                    	JobAction jobAction = 
                            (replyCode == OIReplyCode.Go) ? JobAction.Start : JobAction.Stop;
                        jobNumbers = new int[1];
                        targetComputer = String.Empty;
                        // A non-zero job number selects that single job; 0 means every job that
                        // matches the project list path and client, which may be none.
                        if (0 != jobNo)
                        {
                            jobNumbers[0] = jobNo;
                        }
                        else
                        {
                            jobNumbers = GetClusterJobsByProjectListPath(projectListPath, client);
                        }
                        ((IClusterJobManager) this).SetJobStatus(jobNumbers, jobAction);
                                        break;

                    case OIReplyCode.Undefined: // do nothing - server will be reinvoked after the wait interval
                     break;
                }
            }           
        }

        /// <summary>
        /// Scans jobList without taking jobLock, so callers must already hold it, as SendOIReply
        /// does; returns the numbers in list order, or an empty array when nothing matches.
        /// </summary>
        private int[] GetClusterJobsByProjectListPath(string projectListPath, string client)
        {
            List<int> jobNumbers = new List<int>();

            foreach(ClusterJob job in jobList)
            {
                if (0 == string.Compare(job.Job.Computer, client, true) &&
                    0 == string.Compare(job.Job.PjlFilePath, projectListPath, true))
                {
                    jobNumbers.Add(job.Job.Id.JobNumber);
                }
            }
            return jobNumbers.ToArray();
        }


        /// <summary>
        /// Writes the whole jobList to jobs.cfg in the TmpPath folder, or in the default folder
        /// when TmpPath is null or cannot be read; returns false and logs the file name when
        /// writing fails.
        /// </summary>
        bool IClusterJobManager.SerializeJobList()
        {
            bool ok = true;
            string fileName;

            try
            {
                fileName = clusterUnit.Parameters.TmpPath;
                if (null == fileName) throw new ArgumentNullException("fileName");
            }
            catch
            {
                fileName = GetDefaultTempPath();
            }

            // Example: a TmpPath of D:\Temp gives D:\Temp\jobs.cfg.
            fileName = Path.Combine(fileName, "jobs.cfg");

            lock (jobLock)
            {
                FileStream stream = null;
                BinaryFormatter formatter;
                try
                {
                    formatter = new BinaryFormatter();
                    // FileMode.Create replaces any earlier file, so the file only ever holds the
                    // latest list.
                    stream = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                    formatter.Serialize(stream, jobList);
                    stream.Flush();
                    stream.Close();
                }
                catch
                {
                    Reporting.LogMessage(this, LogType.Error, LogLevel.Error, LogMessageID.ErrorWriteListToConfigFileFailed, fileName);
                    ok = false;
                }
            }
            
            return ok;
        }

        /// <summary>
        /// Loads jobList from jobs.cfg, drops jobs whose file transfer was not complete, and
        /// attaches each loaded job to the current production units and message handlers.
        /// </summary>
        bool IClusterJobManager.DeSerializeJobList()
        {
            bool ok = true;
            string fileName;
            IProductionUnit[] units = clusterUnit.Units;
            try
            {
                fileName = clusterUnit.Parameters.TmpPath;
                if (null == fileName) throw new ArgumentNullException("fileName");
            }
            catch
            {
                fileName = GetDefaultTempPath();
            }

            fileName = Path.Combine(fileName, "jobs.cfg");

            lock (jobLock)
            {     
                BinaryFormatter formatter; 
                try
                {
                    formatter = new BinaryFormatter();
                    FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                    // The list is replaced only when reading succeeds; on failure the existing
                    // list stays and the method returns false.
                    jobList = (List<ClusterJob>)formatter.Deserialize(stream);
                    stream.Close();
                }
                catch
                {
                    Reporting.LogMessage(this, LogType.Info, LogLevel.Error, LogMessageID.ErrorLoadListFromConfigFileFailed, fileName);
                    ok = false;
                }

                // remove jobs which are not yet completely transferred 
                List<int> removeList = new List<int>();
                foreach (ClusterJob job in jobList)
                {
                    if (!job.FileTransferComplete)
                    {
                        removeList.Add(job.Job.Id.JobNumber);
                    }
                }
                foreach (int jobNo in removeList)
                {
                    ((IClusterJobManager)this).RemoveJob(jobNo);
                }

                // Units and handlers are attached only after a successful load, because a failed
                // load leaves jobs that already have them.
                if (ok)
                {
                    foreach (ClusterJob job in jobList)
                    {
                        job.UpdateJobProductionUnits(units);
                        // The progress and file request handlers are set to delegates bound to the
                        // current clusterUnit.
                        job.SendProgressMessage = new SendProgressMessageHandler(clusterUnit.ForwardProgressMessage);
                        job.SendGetFile = new SendGetFilesMessageHandler(clusterUnit.ForwardGetFilesMessage);
                    }
                }
            }
            return ok;
        }

        /// <summary>
        /// Pushes the cluster unit's current unit list to the UnitManager singleton used by the
        /// splitter and to every job, so the parts refer to the live unit objects.
        /// </summary>
        void IClusterJobManager.UpdateProductionUnitList()
        {

            IProductionUnit[] units = clusterUnit.Units;

            lock (jobLock)
            {
                UnitManager.GetInstance().UpdateUnitList(units);
                foreach (ClusterJob job in jobList)
                {
                    job.UpdateJobProductionUnits(units);
                }
            }
        }

        /// <summary>
        /// Turns a notification from a production unit into one for the cluster job it belongs to;
        /// returns null when the message should not be passed on, and saves the list in every case.
        /// </summary>
        ServerNotificationEventArgs IClusterJobManager.SetNotification(ServerNotificationEventArgs args)
        {
            ServerNotificationEventArgs notification = null;

            if (args.MessageId == MessageType.OperatorRequest)
            {
                OperatorInterventionRequest oiRequest = (OperatorInterventionRequest)(args.Element);
                // A real intervention request wakes the worker for a fresh pass, but only when the
                // last pass started more than 30 seconds ago; the 1 ms sleep gives up the current
                // time slice.
                if (oiRequest.RequestCode != OIRequestCode.NoInterventionRequired)
                {
                    DateTime now = DateTime.Now;
                    TimeSpan since = now.Subtract(lastTimeRebalanced);
                    if (since > TimeSpan.FromSeconds(30))
                    {
                        workerEvent.Set();
                        Thread.Sleep(1);
                    }
                }
            }

            lock (jobLock)
            {
                switch (args.MessageId)
                {
                    case MessageType.JobAdded:
                    case MessageType.JobChanged:
                    case MessageType.JobRemoved:
                    {
                        Job job = (Job)args.Element;
                        // Notifications about job parts are matched through the part's server job
                        // id; when no cluster job owns that id, nothing is forwarded.
                        ClusterJob clusterJob = GetClusterJobBySrvJobId(job.Id);
                        if (clusterJob != null)
                        {
                            clusterJob.UpdateServerJobStatus(job);
                            // The forwarded message carries the cluster job's Job rather than the
                            // part's, so listeners see one combined job.
                            notification = new ServerNotificationEventArgs(
                                ((IProductionUnit)clusterUnit).ServerInfo,
                                args.MessageId,
                                clusterJob.Job
                                );
                        }
                    } break;

                    case MessageType.OperatorRequest:
                    {
                        // OI messages are sent from DeviceIf
                        // We have to filter out the DONE messages
                        // and check whether all JobParts are either at the same WaitState
                        // or at the state of DONE

                        OperatorInterventionRequest oiRequest = (OperatorInterventionRequest)(args.Element);
                        ClusterJob clusterJob = GetClusterJobBySrvJobId(oiRequest.JobId);
                        if (clusterJob != null) 
                        {
                            // Only one request is passed on until ForwardNextOIRequest is set
                            // again; the flag is cleared below when a request is forwarded.
                            if (clusterJob.ForwardNextOIRequest)
                            {
                                bool filterOut = false;
                                bool bNoMatchingJobPart = true;    // at least one job part 
                                // Refreshes the combined status first, so the part statuses
                                // checked below are current.
                                clusterJob.UpdateJobStatus();   
                                foreach (ServerJob job in clusterJob.JobParts)
                                {
                                    if (job.Job.Id.IsEqual(oiRequest.JobId))
                                    {
                                        bNoMatchingJobPart = false;
                                        // A request is dropped when it comes from a part that was
                                        // reassigned, or when it reports ProcessingStopped for a
                                        // part that the cluster itself stopped.
                                        if (job.Status == ServerJobStatus.Reassigned 
                                            || (oiRequest.RequestCode == OIRequestCode.ProcessingStopped
                                                && job.Status == ServerJobStatus.Stopped
                                                && job.StoppedByCluster)
                                            )
                                        {
                                            filterOut = true;
                                        }
                                    }
                                }
                                if (bNoMatchingJobPart 
                                    || (oiRequest.RequestCode == OIRequestCode.NoInterventionRequired)
                                   )
                                {
                                    // If no job part has the same server id as the sender of the
                                    // OI request (oiRequest.JobId), the request has been sent by a unit
                                    // on which a job part was reassigned from. This can occur when
                                    // the reassigning is executed before the DONE message of job part is received.
                                    filterOut = true;
                                }
                                
                                if (!filterOut)
                                {   
                                    // Stores which part's server raised the request, so
                                    // SendOIReply can later clear it when the reply goes to that
                                    // server.
                                    clusterJob.LastOIRequestId = oiRequest.JobId;
                                    clusterJob.ForwardNextOIRequest = false;
                                    // The request is passed on under the cluster job's id, and the
                                    // sender's server name is kept in the last argument.
                                    notification = new ServerNotificationEventArgs(
                                        ((IProductionUnit)clusterUnit).ServerInfo,
                                        args.MessageId,
                                        new OperatorInterventionRequest(
                                            oiRequest.Message,
                                            clusterJob.Job.Id,
                                            oiRequest.RequestCode,
                                            oiRequest.Attribute,
                                            oiRequest.JobId.ServerName
                                            ));
                                }
                            }
                        }
                    } break;

                    default: break;
	             }
                ((IClusterJobManager)this).SerializeJobList();
            }
            return notification;
        }

        /// <summary>
        /// Starts the transfer of a file requested by a unit, for the cluster job that owns the
        /// requesting part; a request whose id matches no part is only logged at debug level.
        /// </summary>
        void IClusterJobManager.StartFileTransferToServerUnit(IFileRequest fileRequest)
        {
            ClusterJob clusterJob;

            lock (jobLock)
            {
                clusterJob = GetClusterJobBySrvJobId(fileRequest.JobID);

                if (clusterJob != null)
                {
                    clusterJob.StartFileTransferToServerUnit(fileRequest);
                }
                else
                {
                    Reporting.LogMessage(
                        (object)this,
                        ClusterInterfaces.LogType.Info,
                        ClusterInterfaces.LogLevel.Debug,
                        "Get File request received with invalid job ID {0} {1} ",
                        fileRequest.JobID.ServerName,
                        fileRequest.JobID.JobNumber);
                }
            }
        }

        /// <summary>
        /// Creates a ClusterJob with the next free number, a fresh working folder and the cluster's
        /// split and failover settings; on failure it logs, rethrows and leaves newJob null.
        /// </summary>
        private int CreateJob(Job job, SecurityIdentifier clientSID, out ClusterJob newJob)
        {
            int jobNo = GetNextJobNo();
            string fileName;

            Job.JobId jobId = new Job.JobId(((IProductionUnit)clusterUnit).ServerInfo, jobNo);

            try
            {
                fileName = clusterUnit.Parameters.TmpPath;
                if (null == fileName) throw new ArgumentNullException("tmpPath");
            }
            catch
            {
                fileName = GetDefaultTempPath();
            }

            // The folder name is "Job_", the job number and the current local time as
            // year_month_day_hour-minute-second, so job 7 gives a name beginning "Job_7_".
            fileName = Path.Combine(
                            fileName,
                            String.Format("Job_{0}_{1:yyyy}_{1:MM}_{1:dd}_{1:HH}-{1:mm}-{1:ss}",
                            jobId.JobNumber,
                            DateTime.Now));

             try
            {
                Directory.CreateDirectory(fileName);
             
                newJob = new ClusterJob(job, jobId, fileName, clientSID);
                WriteLogHeader(newJob);

                lock (jobLock)
                {
                    newJob.SendProgressMessage = new SendProgressMessageHandler(clusterUnit.ForwardProgressMessage);
                    newJob.SendGetFile = new SendGetFilesMessageHandler(clusterUnit.ForwardGetFilesMessage);

                    // Traced through the steps below, SplitForFailover always ends equal to
                    // Splittable, so only its final assignment matters; the earlier ones are
                    // overwritten.
                    if (clusterUnit.Parameters.IsFailoverActivated)
                    {
                        newJob.FailoverEnabled = true;
                        newJob.SplitForFailover = true;
                    }
                    else
                    {
                        newJob.FailoverEnabled = false;
                        newJob.SplitForFailover = false;
                    }

                    // Splitting turned off in the cluster forces Splittable to false.
                    if (!clusterUnit.Parameters.IsJobSplittingActivated)
                    {
                        newJob.Splittable = false;
                        newJob.SplitForFailover = false;
                    }

                    // Splitting that is on and cannot be turned off forces Splittable to true; in
                    // any other case Splittable keeps the value the new ClusterJob already had.
                    if (!clusterUnit.Parameters.IsJobSplittingDeactivatable && clusterUnit.Parameters.IsJobSplittingActivated)
                    {
                        newJob.Splittable = true;
                        newJob.SplitForFailover = true;
                    }

                    if (newJob.Splittable)
                    {
                        newJob.SplitForFailover = true;
                    }
                    else
                    {
                        newJob.SplitForFailover = false;
                    }

                    // The job uses a serial number if the serial flag is set or
                    // low enf figure is activated
                    // Low enf figure is detected if the low enf start number != 0xFFFFFFFF
                    if (job.PrintJob.Type != PrintType.Off)
                    {
                        string infoFilePath;
                        string serialFilePath;
                        string jobLogFilePath;

                        newJob.CreateLocalFileNames(out infoFilePath, out serialFilePath, out jobLogFilePath);
                        if (serialFilePath != null)
                        {
                            if (job.PrintJob.IncrementSerialNumber)
                            {
                                newJob.UsesSerialNumber = true;
                            }
                            else if (job.PrintJob.LEStartSerialNumber != 0xFFFFFFFF)
                            {
                                newJob.UsesSerialNumber = true;
                            }
                        }

                    }
                }

            }
             catch (Exception e)
             {
                 Reporting.LogException(this, LogType.Error, LogLevel.Error, LogMessageID.ErrorCreateLBJobFailed, e, jobNo);
                 newJob = null;
                 jobNo = 0;
                 // The exception is rethrown after logging, so the AddJob callers stop before they
                 // touch jobList.
                 throw;
             }

            return jobNo;
        }

        /// <summary>
        /// Returns CommonApplicationData\PoINT\PoINT Publisher; it is used whenever TmpPath is null
        /// or cannot be read.
        /// </summary>
        private static string GetDefaultTempPath()
        {
            string tmpPath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            tmpPath = Path.Combine(tmpPath, "PoINT");
            tmpPath = Path.Combine(tmpPath, "PoINT Publisher");
            return tmpPath;

        }

        /// <summary>
        /// Writes a banner with the cluster job number at the top of the job's own log file.
        /// </summary>
        private void WriteLogHeader(ClusterJob job)
        {
            Reporting.LogMessage(this, job.LogFile, LogType.Info, LogLevel.Error, "########################################");
            Reporting.LogMessage(this, job.LogFile, LogType.Info, LogLevel.Error, "# Control Server Job No. {0}", job.Job.Id.JobNumber);
            Reporting.LogMessage(this, job.LogFile, LogType.Info, LogLevel.Error, " ");
        }

        /// <summary>
        /// Logs how the job was placed: the split and failover settings, then each part with its
        /// copy count and server, or for an unsplit job the single server of its first part.
        /// </summary>
        private void WriteInitialLogMessage(ClusterJob job)
        {
            Reporting.LogMessage(this, job.LogFile, LogType.Info, LogLevel.Error, LogMessageID.TransmittingJobSucceeded);
            Reporting.LogMessage(this, job.LogFile, LogType.Info, LogLevel.Error, LogMessageID.JobParameters, job.Splittable ? "enabled" : "disabled", job.FailoverEnabled ? "enabled" : "disabled");
            if (job.Splitted)
            {
                Reporting.LogMessage(this, job.LogFile, LogType.Info, LogLevel.Error, LogMessageID.JobSplitted, job.JobParts.Length);
                foreach (ServerJob sj in job.JobParts)
                {
                    Reporting.LogMessage(this, job.LogFile, LogType.Info, LogLevel.Error, LogMessageID.AssignedPartJob, sj.Job.NumCopies, sj.Job.Id.ServerName);
                }
            }
            else
            {
                Reporting.LogMessage(this, job.LogFile, LogType.Info, LogLevel.Error, LogMessageID.AssignedJob, job.JobParts[0].Job.Id.ServerName);
            }
        }



        /// <summary>
        /// Returns the next number that no listed job uses, skipping used ones; for example, with
        /// nextJobNo at 4 and jobs 5 and 6 in the list, 5 and 6 are skipped and 7 is returned.
        /// </summary>
        private int GetNextJobNo()
        {
            // get a unique numer of job pool
            bool repeat;
            lock (jobLock)
            {
                repeat = true;
                nextJobNo++;
                while (repeat)
                {
                    repeat = false;
                    // The whole list is scanned again after every collision, because the new
                    // number may match a job that was already passed.
                    foreach (ClusterJob job in jobList)
                    {
                        if (job.Job.Id.JobNumber.Equals(nextJobNo))
                        {
                            // At int.MaxValue the counter wraps to 0 and the increment below makes
                            // it 1, so the numbers handed out stay positive.
                            if (nextJobNo == int.MaxValue)
                            {
                                nextJobNo = 0;
                            }
                            nextJobNo++;
                            repeat = true;
                            break;

                        }
                    }
                }
            }
            return nextJobNo;
        }

        /// <summary>
        /// Linear search by cluster job number that returns null when nothing matches; most public
        /// methods use it under jobLock.
        /// </summary>
        private ClusterJob GetClusterJobByNo(int jobNo)
        {
            ClusterJob result = null;
            lock (jobLock)
            {
                foreach (ClusterJob j in jobList)
                {
                    if (j.Job.Id.JobNumber == jobNo)
                    {
                        result = j;
                        break;
                    }
                }
            }
            return result;

        }

        /// <summary>
        /// Worker loop: each pass handles every unfinished, unstopped job under jobLock, and it
        /// runs until Dispose aborts the thread.
        /// </summary>
        private void RebalanceServerJobs()
        {
            try
            {
                while (true) 
                {
                    // Wakes when signalled or after 30 seconds, whichever comes first; the return
                    // value is ignored, so both cases run a full pass.
                    workerEvent.WaitOne(30 * 1000);

                    lock (jobLock)
                    {
                        lastTimeRebalanced = DateTime.Now;
                        foreach (ClusterJob clusterJob in jobList)
                        {
                            if (clusterJob.Job.State != JobState.Finished)
                            {
                                clusterJob.UpdateJobStatus();

                                if (!clusterJob.Stopped)
                                {
                                    if (clusterJob.FileTransferComplete)
                                    {
                                        bool log = false;
                                        // A job without parts is split here once its files are in;
                                        // this is where the automatic AddJob overload gets its
                                        // parts.
                                        if (clusterJob.JobParts.Length == 0)
                                        {
                                            IProductionUnit[] units = jobSplitter.GetSuitableTargetUnits(clusterJob);
                                            if (units.Length > 0)
                                            {
                                                ServerJob[] jobParts;
                                                jobSplitter.SplitJob(clusterJob, units, clusterUnit.Parameters, out jobParts);
                                                clusterJob.AddJobParts(jobParts, false);
                                                log = true;
                                            }
                                            else
                                            {
                                                // With no suitable unit the job is stopped and an
                                                // operator request is raised with bin number 33.
                                                clusterJob.SetJobStatus(JobAction.Stop);
                                                clusterUnit.ForwardOIRequest(clusterJob, 
                                                    "No suitable production units available", 
                                                    OIRequestCode.ProcessingStopped, 33);
                                                Reporting.LogMessage(this, LogType.Info, LogLevel.Error, LogMessageID.ErrorAssignLBJobFailed);
                                            }
                                            ((IClusterJobManager)this).SerializeJobList();
                                        }

                                        // Runs on every pass, not only for a new split, so the job
                                        // can start parts that are not yet running.
                                        clusterJob.StartJobParts();

                                        if (log == true)
                                        {
                                            WriteInitialLogMessage(clusterJob);
                                        }

                                        // An operator request is built only when ProcessFailover
                                        // reports that a part still needs failover it could not
                                        // get, and the job has not failed.
                                        if (!ProcessFailover(clusterJob) &&
                                            clusterJob.Job.State != JobState.Failed)
                                        {
                                            CreateAndSendOIRequest(clusterJob);
                                        }
                                    }
                                    else if (clusterJob.FileTransferStatus == ClusterJob.FileTransferStates.FileTransferPending)
                                    {
                                        // Files still pending from the client are fetched; the job
                                        // is placed only on a later pass, after the transfer
                                        // completes.
                                        clusterJob.TransferFilesFromClient();
                                    }

                                    if (clusterJob.Splitted && clusterJob.FileTransferComplete)
                                    {
                                        // Only split jobs whose files are all in get their parts
                                        // rebalanced between units.
                                        clusterJob.RebalanceJobParts();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
        }

        /// <summary>
        /// Checks each part that is neither reassigned nor done: it restarts stopped parts and
        /// moves failed or unassigned parts to another suitable unit; returns false when the last
        /// such part checked still needed failover that could not be done.
        /// </summary>
        private bool ProcessFailover(ClusterJob clusterJob)
        {
            ClusterParameters pars = clusterUnit.Parameters;
            bool allJobsDone = true;

            foreach (ServerJob job in clusterJob.JobParts)
            {
                bool needFailover = false;
                if (job.Status != ServerJobStatus.Reassigned && job.Status != ServerJobStatus.Done)
                {
                    // Counts the consecutive passes in which the part had a connection error; one
                    // pass without an error resets the count to 0.
                    if (!job.ConnectionError)
                        job.ConnectionErrIntervall = 0;
                    else
                        job.ConnectionErrIntervall++;

                    if (job.Status == ServerJobStatus.Unassigned)
                    {
                        needFailover = true;
                    }

                    if (!needFailover)
                    {
                        needFailover = job.IsFailoverNeeded(pars.FailoverReasons);
                    }

                    // The result is reassigned for each part checked, so it reflects the last part
                    // that was neither reassigned nor done; with no such part it stays true.
                    allJobsDone = !needFailover; 

                    // restart job if not done
                    if (!needFailover && job.Status == ServerJobStatus.Stopped)
                    {
                        try
                        {
                            int[] jobNos = { job.Job.Id.JobNumber };
                            Reporting.LogMessage(this, clusterJob.LogFile, LogType.Info, LogLevel.Error, LogMessageID.RestartingJob, job.Job.Id.ServerName);
                            job.Unit.SetJobStatus(jobNos, JobAction.Start);
                            Reporting.LogMessage(this, clusterJob.LogFile, LogType.Info, LogLevel.Error, LogMessageID.RestartJobSucceeded, job.Job.Id.ServerName);
                        }
                        catch
                        {
                            Reporting.LogMessage(this, clusterJob.LogFile, LogType.Info, LogLevel.Error, LogMessageID.RestartJobFailed, job.Job.Id.ServerName);
                        }
                    }

                    // Failover happens only when both the job and the cluster allow it; an
                    // unassigned part is still handled through the Restart path below.
                    if (!clusterJob.FailoverEnabled || !pars.IsFailoverActivated)
                    {
                        needFailover = false;
                    }

                    // if not splitted (failover enabled but splitting disabled)
                    // request data will destroy what have been done on other unit
                    if (needFailover && clusterJob.FailoverEnabled && !clusterJob.SplitForFailover)
                    {
                        // For example, a part with 3 copies done stays where it is when the job is
                        // not split for failover.
                        if ((job.Job.NumDone > 0) || (job.Job.NumBusy > 0))
                        {
                            needFailover = false;
                        }
                    }
                    if (needFailover)
                    {
                        Reporting.LogMessage(this, clusterJob.LogFile, LogType.Info, LogLevel.Error, LogMessageID.InitializingFailover, job.Job.Id.ServerName);
                    }
                    if (needFailover || job.Restart)
                    {
                        // The replacement part is a copy built from the old part's Job and reset
                        // to Virginal, so it starts over on its new unit.
                        ServerJob jobPart = new ServerJob(job.Job);
                        IProductionUnit unit = null;

                        jobPart.Job.State = JobState.Virginal;

                        if (needFailover)
                        {
                            IProductionUnit[] suitUnts =
                                jobSplitter.GetSuitableTargetUnits(jobPart, clusterJob.DataLength, false);

                            foreach (IProductionUnit u in suitUnts)
                            {
                                try
                                {
                                    // The first suitable unit that is not the part's current
                                    // server is taken; units whose comparison throws are skipped.
                                    if (u.ServerInfo.IsEqual(job.Job.Id) == false)
                                    {
                                        unit = u;
                                        break;
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }

                        // A part marked for restart that did not get a new unit goes back to its
                        // current unit.
                        if (job.Restart && unit == null)
                        {
                            unit = job.Unit;
                        }

                        if (unit != null)
                        {
                            jobPart.Unit = unit;
                            clusterJob.ReassignJobPart(job, jobPart);
                            ((IClusterJobManager)this).SerializeJobList();
                            allJobsDone = true;
                        }
                        else
                        {
                            allJobsDone = false;
                            Reporting.LogMessage(this, clusterJob.LogFile, LogType.Info, LogLevel.Error, LogMessageID.ErrorFailoverFailed, job.Job.Id.ServerName);
                        }
                    }
                }
            }
            return allJobsDone;
        }

        /// <summary>
        /// Asks each part's unit for a wait state and forwards the first one found as an operator
        /// request, if the job allows one; with none found it sends ProcessingStopped with bin
        /// number 32 under the cluster job's id.
        /// </summary>
        private void CreateAndSendOIRequest(ClusterJob clusterJob)
        {
            OIRequestCode requestCode = OIRequestCode.ProcessingStopped;

            Job.JobId id = clusterJob.Job.Id;
            uint binNumber = 32;
            JobCheckResult jobCheckResult;
  
            foreach (ServerJob job in clusterJob.JobParts)
            {
                jobCheckResult = null;
                try
                {
                    jobCheckResult = job.Unit.CheckJob(job.Job, 0);
                }
                catch
                {
                    // A unit that cannot be queried is skipped, so the remaining parts are still
                    // checked.
                    continue;
                }

                if (jobCheckResult.WaitState.Length > 0)
                {
                    requestCode = jobCheckResult.WaitState[0].RequestCode;
                    binNumber = jobCheckResult.WaitState[0].BinNumber;
                    id = job.Job.Id;
                    break;
                }
            }
            if (clusterJob.ForwardNextOIRequest)
            {
                // When the request came from a part, the part's server name is sent along so the
                // operator can see which unit is waiting.
                if (clusterJob.Job.Id.IsEqual(id))
                {
                    clusterUnit.ForwardOIRequest(clusterJob, "", requestCode, binNumber);
                }
                else
                {
                    clusterUnit.ForwardOIRequest(clusterJob, "", requestCode, binNumber, id.ServerName);
                }
                // Blocks further requests for this job until ForwardNextOIRequest is set again,
                // and records which part's server raised this one.
                clusterJob.ForwardNextOIRequest = false;
                clusterJob.LastOIRequestId = id;
            }
        }
    }
}
