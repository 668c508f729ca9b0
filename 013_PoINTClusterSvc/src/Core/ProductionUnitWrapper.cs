using System.Collections.Generic;
using System.IO;
using PoINT.Net;
using PoINT.Net.Enums;
using PoINT.Threading;
using ClusterInterfaces;

namespace PoINT.ClusterSvc.Core
{
    /// <summary>
    /// Wraps a plain <see cref="IProductionUnit"/>. This enables us to ask for
    /// client credentials and perform access control "per client".
    /// </summary>
    internal class ProductionUnitWrapper : System.MarshalByRefObject, IProductionUnit, System.IDisposable
    {
        #region Members

        private IProductionUnit _productionUnit;
        private IProductionUnit _loadBalancingUnit;
        private ClusterConnection.ClusterConnectionID _clusterConnectionID;
        private SynchronizedList<FileTransferInfo> _pendingFileTransfers;

        #endregion



        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="productionUnit"></param>
        /// <param name="loadBalancingUnit"></param>
        /// <param name="clusterConnectionID"></param>
        public ProductionUnitWrapper(IProductionUnit productionUnit, IProductionUnit loadBalancingUnit, ClusterConnection.ClusterConnectionID clusterConnectionID)
            : base()
        {
            if (productionUnit == null)
            {
                throw new System.ArgumentNullException("productionUnit");
            }
            if (clusterConnectionID == null)
            {
                throw new System.ArgumentNullException("clusterConnectionID");
            }

            _productionUnit = productionUnit;
            _loadBalancingUnit = loadBalancingUnit;
            _clusterConnectionID = clusterConnectionID;

            if (IsLoadBalancingUnitSelected())
            {
                _pendingFileTransfers = new SynchronizedList<FileTransferInfo>();
            }
        }

        #endregion


        #region IProductionUnit Members

        /// <summary>
        /// Delegates the call to <see cref="IProductionUnit"/>.
        /// </summary>
        ServerInfo IProductionUnit.ServerInfo
        {
            get { return _productionUnit.ServerInfo; }
        }


        /// <summary>
        /// Delegates the call to <see cref="IProductionUnit"/>.
        /// </summary>
        Device IProductionUnit.Device
        {
            get { return _productionUnit.Device; }
        }


        /// <summary>
        /// Delegates the call to <see cref="IProductionUnit"/>. 
        /// On load balancing we have to set the correct master job IDs.
        /// </summary>
        Job[] IProductionUnit.Jobs
        {
            get
            {
                // Clients are allowed to access all jobs.
                Job[] jobs = _productionUnit.Jobs;

                // It seems to be important to check "_loadBalancingUnit" in addition.
                if ((_loadBalancingUnit != null) && (!this.IsLoadBalancingUnitSelected()))
                {
                    // Set master job IDs on load balancing mode only.
                    foreach (Job job in jobs)
                    {
                        job.MasterJobId = (_loadBalancingUnit as IProductionUnitConnector).GetMasterJobID(job.Id);
                    }
                }

                return jobs;
            }
        }


        /// <summary>
        /// Delegates the call to the load balancing unit, if there is one,
        /// else to the wrapped <see cref="IProductionUnit"/>.
        /// 
        /// This method is for the RIP-Agents to axces the master job.
        /// </summary>
        Job IProductionUnit.GetJobByJobNumber(int jobNumber)
        {
            if (_loadBalancingUnit != null)
            {
                // Let the load balancing unit handle this.
                return _loadBalancingUnit.GetJobByJobNumber(jobNumber);
            }

            return _productionUnit.GetJobByJobNumber(jobNumber);
        }

        
        /// <summary>
        /// Delegates the call to <see cref="IProductionUnit"/>.
        /// </summary>
        int IProductionUnit.AddJob(Job job)
        {
            return (this as IProductionUnit).AddJob(job, true);
        }


        /// <summary>
        /// Delegates the call to <see cref="IProductionUnit"/>.
        /// </summary>
        int IProductionUnit.AddJob(Job job, bool startImmediatly)
        {
            if (job == null)
            {
                throw new System.ArgumentNullException("job");
            }

            int id = 0;

            if (CanAddJob() == false)
            {
                Reporting.LogMessage(this, LogType.Error, LogLevel.Normal, 
                    LogMessageID.ErrorAddJobNoPermission);
                throw new PublisherException(ErrorCodes.NoPermission);
            }

            // For ClusterPrintLite and for client version side,
            // "Computer" may be set 2 times in "AddJob, CheckJob", so over-write it here.
            job.ProcessID = this._clusterConnectionID.ClientProcessId;
            job.User = this._clusterConnectionID.ClientUserName;
            job.Computer = this._clusterConnectionID.ClientComputerName;

            // It seems to be important to check "_loadBalancingUnit" in addition.
            if (_loadBalancingUnit != null)
            {
                if (IsLoadBalancingUnitSelected())
                {
                    Reporting.LogMessage(this, LogType.Info, LogLevel.Full, 
                        LogMessageID.AddJobToLBUnit);
                    id = (_loadBalancingUnit as IProductionUnitConnector).AddJob(job, _clusterConnectionID.ClientSID, startImmediatly);
                }
                else
                {
                    Reporting.LogMessage(this, LogType.Info, LogLevel.Full, 
                        LogMessageID.AddJobToProductionUnit);
                    id = (_loadBalancingUnit as IProductionUnitConnector).AddJob(job, _productionUnit, _clusterConnectionID.ClientSID, startImmediatly);
                }
            }
            else
            {
                Reporting.LogMessage(this, LogType.Info, LogLevel.Full, 
                    LogMessageID.AddJobToProductionUnit);
                id = _productionUnit.AddJob(job, startImmediatly);
            }

            return id;
        }


        /// <summary>
        /// Delegates the call to <see cref="IProductionUnit"/>.
        /// </summary>
        JobCheckResult IProductionUnit.CheckJob(Job job, long dataLength)
        {
            // CheckJob is the only one that must not be checked because of 
            // server call x.CheckJob(x.job, dataLength) when x has not been initialized with a client client.
            return _productionUnit.CheckJob(job, dataLength);
        }


        /// <summary>
        /// Delegates the call to <see cref="IProductionUnit"/>.
        /// </summary>
        void IProductionUnit.ModifyJob(Job job)
        {
            Job storedJob = _productionUnit.GetJobByJobNumber(job.Id.JobNumber);
            if (CanModifyJob(storedJob != null ? storedJob.User : null) == false)
            {
                Reporting.LogMessage(this, LogType.Error, LogLevel.Normal, 
                    LogMessageID.ErrorModifyJobNoPermission);
                throw new PublisherException(ErrorCodes.NoPermission);
            }

            if (_loadBalancingUnit != null)
            {
                Reporting.LogMessage(this, LogType.Info, LogLevel.Full, 
                    LogMessageID.ModifyJobToLBUnit);
                _loadBalancingUnit.ModifyJob(job);
            }
            else
            {
                Reporting.LogMessage(this, LogType.Info, LogLevel.Full, 
                    LogMessageID.ModifyJobToProductionUnit);
                _productionUnit.ModifyJob(job);
            }
        }


        /// <summary>
        /// Delegates the call to <see cref="IProductionUnit"/>.
        /// </summary>
        void IProductionUnit.RemoveJob(int jobNumber)
        {
            if (CanRemoveJob(jobNumber) == false)
            {
                Reporting.LogMessage(this, LogType.Error, LogLevel.Normal, 
                    LogMessageID.ErrorDeleteJobNoPermission);
                throw new PublisherException(ErrorCodes.NoPermission);
            }

            if (_loadBalancingUnit != null)
            {
                Reporting.LogMessage(this, LogType.Info, LogLevel.Full, 
                    LogMessageID.DeleteJobToLBUnit);
                _loadBalancingUnit.RemoveJob(jobNumber);
            }
            else
            {
                Reporting.LogMessage(this, LogType.Info, LogLevel.Full, 
                    LogMessageID.DeleteJobToProductionUnit);
                _productionUnit.RemoveJob(jobNumber);
            }
        }


        /// <summary>
        /// Delegates the call to <see cref="IProductionUnit"/>.
        /// </summary>
        void IProductionUnit.SetJobStatus(int[] jobList, JobAction action)
        {
            switch (action)
            {
                case JobAction.Start:
                {
                    if (CanStartJob(jobList) == false)
                    {
                        Reporting.LogMessage(this, LogType.Error, LogLevel.Normal, 
                            LogMessageID.ErrorStartJobNoPermission);
                        throw new PublisherException(ErrorCodes.NoPermission);
                    }
                    break;
                }
                case JobAction.Break:
                case JobAction.Stop:
                {
                    if (CanStopJob(jobList) == false)
                    {
                        Reporting.LogMessage(this, LogType.Error, LogLevel.Normal, 
                            LogMessageID.ErrorStopJobNoPermission);
                        throw new PublisherException(ErrorCodes.NoPermission);
                    }
                    break;
                }
            }

            if (_loadBalancingUnit != null)
            {
                Reporting.LogMessage(this, LogType.Info, LogLevel.Full, 
                    LogMessageID.SetStatusToLBUnit);
                _loadBalancingUnit.SetJobStatus(jobList, action);
            }
            else
            {
                Reporting.LogMessage(this, LogType.Info, LogLevel.Full, 
                    LogMessageID.SetStatusToProductionUnit);
                _productionUnit.SetJobStatus(jobList, action);
            }
        }


        /// <summary>
        /// Delegates the call to <see cref="IProductionUnit"/>.
        /// </summary>
        bool IProductionUnit.LockJob(int jobNumber)
        {
            bool result = false;

            if (_loadBalancingUnit != null)
            {
                Reporting.LogMessage(this, LogType.Info, LogLevel.Full, 
                    LogMessageID.LockJobToLBUnit);
                result = _loadBalancingUnit.LockJob(jobNumber);
            }
            else
            {
                Reporting.LogMessage(this, LogType.Info, LogLevel.Full, 
                   LogMessageID.LockJobToProductionUnit);
                result = _productionUnit.LockJob(jobNumber);
            }

            return result;
        }


        /// <summary>
        /// Delegates the call to <see cref="IProductionUnit"/>.
        /// </summary>
        void IProductionUnit.UnlockJob(int jobNumber)
        {
            if (_loadBalancingUnit != null)
            {
                Reporting.LogMessage(this, LogType.Info, LogLevel.Full,
                    LogMessageID.UnlockJobToLBUnit);
                _loadBalancingUnit.UnlockJob(jobNumber);
            }
            else
            {
                Reporting.LogMessage(this, LogType.Info, LogLevel.Full,
                    LogMessageID.UnlockJobToProductionUnit);
                _productionUnit.UnlockJob(jobNumber);
            }
        }


        /// <summary>
        /// Delegates the call to <see cref="IProductionUnit"/>.
        /// </summary>
        void IProductionUnit.SendOIReply(OIReplyCode replyCode, string projectListPath, string server, string targetComputer, int jobNo)
        {
            // It seems to be important to check "_loadBalancingUnit" in addition.
            if ((_loadBalancingUnit != null) && IsLoadBalancingUnitSelected())
            {
                Reporting.LogMessage(this, LogType.Info, LogLevel.Full, 
                    LogMessageID.SendOIReplyToLBUnit);
                (_loadBalancingUnit as IProductionUnitConnector).SendOIReply(replyCode, projectListPath, server, 
                    _clusterConnectionID.ClientComputerName, targetComputer, jobNo);
            }
            else
            {
                Reporting.LogMessage(this, LogType.Info, LogLevel.Full, 
                    LogMessageID.SendOIReplyToProductionUnit);
                _productionUnit.SendOIReply(replyCode, projectListPath, server, targetComputer, jobNo);
            }
        }


        private bool IsLoadBalancingUnitSelected()
        {
            return _productionUnit == _loadBalancingUnit;
        }


        /// <summary>
        /// Delegates the call to <see cref="IProductionUnit"/>.
        /// </summary>
        StatusInfo IProductionUnit.LastStatus
        {
            get { return _productionUnit.LastStatus; }
        }


        /// <summary>
        /// Delegates the call to <see cref="IProductionUnit"/>.
        /// </summary>
        LicenseInfo IProductionUnit.LicenseInfo
        {
            get { return _productionUnit.LicenseInfo; }
        }


        /// <summary>
        /// Delegates the call to <see cref="IProductionUnit"/>.
        /// </summary>
        DefaultInfo IProductionUnit.DefaultInfo
        {
            get { return _productionUnit.DefaultInfo; }
        }


        /// <summary>
        /// Delegates the call to <see cref="IProductionUnit"/>.
        /// </summary>
        bool IProductionUnit.IsClusterUnit
        {
            get { return _productionUnit.IsClusterUnit; }
        }


        /// <summary>
        /// Delegates the call to <see cref="IProductionUnit"/>.
        /// </summary>
        bool IProductionUnit.IsJobSplittingSelectable
        {
            get { return _productionUnit.IsJobSplittingSelectable; }
        }


        /// <summary>
        /// Delegates the call to <see cref="IProductionUnit"/>.
        /// </summary>
        void IProductionUnit.GetJobLogFile(Job.JobId jobId, Stream outputStream)
        {
            _productionUnit.GetJobLogFile(jobId, outputStream);
        }


        /// <summary>
        /// Delegates the call to <see cref="IProductionUnit"/>.
        /// </summary>
        bool IProductionUnit.UpdateTransferProgress(FileTransferInfo fileTransferInfo)
        {
            bool result = false;
            
            if (_loadBalancingUnit != null)
            {
                result = _loadBalancingUnit.UpdateTransferProgress(fileTransferInfo);
            }
            else
            {
                result = _productionUnit.UpdateTransferProgress(fileTransferInfo);
            }


            if (_pendingFileTransfers != null)
            {
                // Unregister safely.
                if (result == false || fileTransferInfo.Status == TransferStatus.Complete)
                {
                    lock (_pendingFileTransfers.SyncObject)
                    {
                        UnregisterFileTransfer(fileTransferInfo);
                    }
                }
            }
            
            return result;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// To make sure everything what should be finished at this point must be finished here.
        /// </summary>
        void System.IDisposable.Dispose()
        {
            TerminatePendingTransfers();
        }

        #endregion


        #region Access control methods

        /// <summary>
        /// Inquires if the connected user has the right to add an index (<see cref="Job"/>).
        /// </summary>
        private bool CanAddJob()
        {
            bool result = false;

            UserInfo user = UserManagement.GetInstance().GetUserInfo(_clusterConnectionID.ClientSID);
            if (user != null)
            {
                result = user.CanAdd;
            }

            return result;
        }


        /// <summary>
        /// Inquires if the connected user has the right to modify the specifed <see cref="Job"/>.
        /// This check may refer to "CanModifyAlien" - see <see cref="IsAlienJob"/>.
        /// </summary>
        private bool CanModifyJob(string jobOwner)
        {
            bool result = false;

            UserInfo user = UserManagement.GetInstance().GetUserInfo(_clusterConnectionID.ClientSID);
            if (user != null)
            {
                if (IsAlienJob(jobOwner))
                {
                    result = user.CanModifyAlien;
                }
                else
                {
                    result = user.CanModify;
                }
            }

            return result;
        }


        /// <summary>
        /// Inquires if the specifed <see cref="Job"/> is an alien one.
        /// Alien means in this access control: the user is another/different user,
        /// even if the client of the user is the same one.
        /// </summary>
        private bool IsAlienJob(string jobOwner)
        {
            return ((jobOwner == null) || (string.Compare(jobOwner, this._clusterConnectionID.ClientUserName, true) != 0));
        }


        /// <summary>
        /// Inquires if the connected user has the right to remove the specifed <see cref="Job"/>.
        /// This check may refer to "CanDeleteAlien" - see <see cref="IsAlienJob"/>.
        /// </summary>
        private bool CanRemoveJob(int jobNumber)
        {
            bool result = false;

            UserInfo user = UserManagement.GetInstance().GetUserInfo(this._clusterConnectionID.ClientSID);
            if (user != null)
            {
                Job job = _productionUnit.GetJobByJobNumber(jobNumber);
                if (job != null)
                {
                    if (IsAlienJob(job.User))
                    {
                        result = user.CanDeleteAlien;
                    }
                    else
                    {
                        result = user.CanDelete;
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// Inquires if the connected user has the right to start the specifed <see cref="Job"/>es.
        /// This check may refer to "CanStartAlien" - see <see cref="IsAlienJob"/>.
        /// </summary>
        private bool CanStartJob(int[] jobList)
        {
            bool result = false;

            UserInfo user = UserManagement.GetInstance().GetUserInfo(this._clusterConnectionID.ClientSID);
            if (user != null)
            {
                foreach (int item in jobList)
                {
                    Job job = _productionUnit.GetJobByJobNumber(item);
                    if (job != null)
                    {
                        if (IsAlienJob(job.User))
                        {
                            result = user.CanStartAlien;
                        }
                        else
                        {
                            result = user.CanStart;
                        }

                        if (result == false)
                        {
                            break;
                        }
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// Inquires if the connected user has the right to stop the specifed <see cref="Job"/>es.
        /// This check may refer to "CanStopAlien" - see <see cref="IsAlienJob"/>.
        /// </summary>
        private bool CanStopJob(int[] jobList)
        {
            bool result = false;

            UserInfo user = UserManagement.GetInstance().GetUserInfo(this._clusterConnectionID.ClientSID);
            if (user != null)
            {
                foreach (int item in jobList)
                {
                    Job job = _productionUnit.GetJobByJobNumber(item);
                    if (job != null)
                    {
                        if (IsAlienJob(job.User))
                        {
                            result = user.CanStopAlien;
                        }
                        else
                        {
                            result = user.CanStop;
                        }

                        if (result == false)
                        {
                            break;
                        }
                    }
                }
            }

            return result;
        }

        #endregion


        public override object InitializeLifetimeService()
        {
            return null;
        }


        #region File transfer registering

        private void TerminatePendingTransfers()
        {
            if (_pendingFileTransfers != null)
            {
                lock (_pendingFileTransfers.SyncObject)
                {
                    foreach (FileTransferInfo item in _pendingFileTransfers)
                    {
                        // Update the file transfer info object to indicate 'pending' transfers.
                        item.Status = TransferStatus.Failed;
                        item.Error = TransferError.None;

                        SafeRemoveFile(item.TargetFile);

                        _loadBalancingUnit.SetJobStatus(new int[] { item.JobID.JobNumber }, JobAction.Stop);
                        _loadBalancingUnit.UpdateTransferProgress(item);
                    }
                }
            }
        }


        private static void SafeRemoveFile(string filePath)
        {
            try
            {
                if (string.IsNullOrEmpty(filePath) == false)
                {
                    if (System.IO.File.Exists(filePath))
                    {
                        System.IO.File.Delete(filePath);
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }


        /// <summary>
        /// Registers (if requested) an on-going file transfer to the list of <see cref="_pendingFileTransfers"/>. 
        /// </summary>
        internal void RegisterFileTransfer(FileTransferInfo fileTransferInfo)
        {
            if (_pendingFileTransfers != null)
            {
                _pendingFileTransfers.Add(fileTransferInfo);
            }
        }


        /// <summary>
        /// Unregisters a file transfer (by comparing its result with <see cref="IFileRequest.IsEqual"/>)
        /// from the list of <see cref="_pendingFileTransfers"/>. 
        /// </summary>
        /// <remarks>
        /// Thread synchronization is done by locking <see cref="SynchronizedList.SyncObject"/>.
        /// </remarks>
        internal void UnregisterFileTransfer(FileTransferInfo fileTransferInfo)
        {
            if (_pendingFileTransfers != null)
            {
                lock (_pendingFileTransfers.SyncObject)
                {
                    foreach (FileTransferInfo item in _pendingFileTransfers)
                    {
                        if (((IFileRequest)item).IsEqual(fileTransferInfo))
                        {
                            _pendingFileTransfers.Remove(item);
                            break;
                        }
                    }
                }
            }
        }

        #endregion
    }
}
