/*
 * Wraps an IProductionUnit and passes every call through to it, adding a latched timeout state.
 * Each member first checks the latch and, once a timeout has been seen, throws a SocketException
 * with SocketError.TimedOut without calling the inner unit. When the inner unit throws a
 * SocketException whose code is TimedOut, the latch is set and RequestTimedOut is raised before
 * the original exception is rethrown. No member clears the latch, so after the first timeout the
 * wrapper fails every call for the rest of its life.
 */
using System;
using System.IO;
using PoINT.Net;
using System.Net.Sockets;

namespace PoINT.ClusterSvc.Core
{
    internal class CommSvcProductionUnit : IProductionUnit
    {
        #region Members
        private object _padLock = new object();
        /// <summary>
        /// Latched timeout flag, read and set only under _padLock; it starts false and no member
        /// resets it.
        /// </summary>
        private bool _timeoutOccurred = false;
        private IProductionUnit _productionUnit = null;

        #endregion // Members

        #region Constructor
        public CommSvcProductionUnit(IProductionUnit productionUnit)
        {
            if (productionUnit == null)
            {
                throw new ArgumentNullException("productionUnit");
            }
            _productionUnit = productionUnit;
        }
        #endregion // Constructor

        #region Events
        public event EventHandler RequestTimedOut;
        #endregion // Events

        #region Trigger Events
        private void TriggerTimeoutOccurredEvent()
        {
            if (RequestTimedOut != null)
            {
                RequestTimedOut(this, EventArgs.Empty);
            }
        }
        #endregion // Trigger Events

        #region IProductionUnit implementation
        /// <summary>
        /// Every member follows the pattern of this getter: check the latch, forward the call, and
        /// on SocketException record it and rethrow with throw; so the caller still gets the
        /// original exception and stack trace. Exceptions of other types pass through without
        /// touching the latch.
        /// </summary>
        public PoINT.Net.ServerInfo ServerInfo
        {
            get 
            {
                EvaluateTimeout();
                try
                {
                    return _productionUnit.ServerInfo; 
                }
                catch (SocketException se)
                {
                    EvaluateException(se);
                    throw;
                }
            }
        }

        public Device Device
        {
            get 
            {
                EvaluateTimeout();
                try
                {
                    return _productionUnit.Device; 
                }
                catch (SocketException se)
                {
                    EvaluateException(se);
                    throw;
                }
            }
        }

        public Job[] Jobs
        {
            get 
            {
                EvaluateTimeout();
                try
                {
                    return _productionUnit.Jobs; 
                }
                catch (SocketException se)
                {
                    EvaluateException(se);
                    throw;
                }
            }
        }

        public Job GetJobByJobNumber(int jobNumber)
        {
            EvaluateTimeout();
            try
            {
                return _productionUnit.GetJobByJobNumber(jobNumber);
            }
            catch (SocketException se)
            {
                EvaluateException(se);
                throw;
            }
        }

        /// <summary>
        /// Defaults startImmediatly to true and goes through the two-argument overload, so the
        /// timeout check is done there only once.
        /// </summary>
        public int AddJob(Job job)
        {
            return AddJob(job, true);
        }

        public int AddJob(Job job, bool startImmediatly)
        {
            EvaluateTimeout();
            try
            {
                return _productionUnit.AddJob(job, startImmediatly); 
            }
            catch (SocketException se)
            {
                EvaluateException(se);
                throw;
            }
        }

        public JobCheckResult CheckJob(Job job, long dataLength)
        {
            EvaluateTimeout();
            try
            {
                return _productionUnit.CheckJob(job, dataLength); 
            }
            catch (SocketException se)
            {
                EvaluateException(se);
                throw;
            }
        }

        public void ModifyJob(Job job)
        {
            EvaluateTimeout();
            try
            {
                _productionUnit.ModifyJob(job);
            }
            catch (SocketException se)
            {
                EvaluateException(se);
                throw;
            }
        }

        public void RemoveJob(int jobNo)
        {
            EvaluateTimeout();
            try
            {
                _productionUnit.RemoveJob(jobNo);
            }
            catch (SocketException se)
            {
                EvaluateException(se);
                throw;
            }
        }

        public void SetJobStatus(int[] jobList, Net.Enums.JobAction action)
        {
            EvaluateTimeout();
            try
            {
                _productionUnit.SetJobStatus(jobList, action);
            }
            catch (SocketException se)
            {
                EvaluateException(se);
                throw;
            }
        }

        public bool LockJob(int jobNo)
        {
            EvaluateTimeout();
            try
            {
                return _productionUnit.LockJob(jobNo);
            }
            catch (SocketException se)
            {
                EvaluateException(se);
                throw;
            }
        }

        public void UnlockJob(int jobNo)
        {
            EvaluateTimeout();
            try
            {
                _productionUnit.UnlockJob(jobNo);
            }
            catch (SocketException se)
            {
                EvaluateException(se);
                throw;
            }
        }

        public void SendOIReply(Net.Enums.OIReplyCode replyCode, string projectListPath, string server, string targetComputer, int jobNo)
        {
            EvaluateTimeout();
            try
            {
                _productionUnit.SendOIReply(replyCode, projectListPath, server, targetComputer, jobNo);
            }
            catch (SocketException se)
            {
                EvaluateException(se);
                throw;
            }
        }

        public StatusInfo LastStatus
        {
            get 
            {
                EvaluateTimeout();
                try
                {
                    return _productionUnit.LastStatus; 
                }
                catch (SocketException se)
                {
                    EvaluateException(se);
                    throw;
                }
            }
        }

        public LicenseInfo LicenseInfo
        {
            get 
            {
                EvaluateTimeout();
                try
                {
                    return _productionUnit.LicenseInfo; 
                }
                catch (SocketException se)
                {
                    EvaluateException(se);
                    throw;
                }
            }
        }

        public DefaultInfo DefaultInfo
        {
            get 
            {
                EvaluateTimeout();
                try
                {
                    return _productionUnit.DefaultInfo; 
                }
                catch (SocketException se)
                {
                    EvaluateException(se);
                    throw;
                }
            }
        }

        public bool IsClusterUnit
        {
            get 
            {
                EvaluateTimeout();
                try
                {
                    return _productionUnit.IsClusterUnit; 
                }
                catch (SocketException se)
                {
                    EvaluateException(se);
                    throw;
                }
            }
        }

        public bool IsJobSplittingSelectable
        {
            get
            {
                EvaluateTimeout();
                try
                {
                    return _productionUnit.IsJobSplittingSelectable;
                }
                catch (SocketException se)
                {
                    EvaluateException(se);
                    throw;
                }
            }
        }

        /// <summary>
        /// The wrapper does not touch outputStream; anything the inner unit wrote before a
        /// SocketException stays in the stream when the exception is rethrown.
        /// </summary>
        public void GetJobLogFile(Job.JobId jobId, Stream outputStream)
        {
            EvaluateTimeout();
            try
            {
                _productionUnit.GetJobLogFile(jobId, outputStream);
            }
            catch (SocketException se)
            {
                EvaluateException(se);
                throw;
            }
        }

        public bool UpdateTransferProgress(FileTransferInfo fileTransferInfo)
        {
            EvaluateTimeout();
            try
            {
                return _productionUnit.UpdateTransferProgress(fileTransferInfo);
            }
            catch (SocketException se)
            {
                EvaluateException(se);
                throw;
            } 
        }

        #endregion // IProductionUnit implementation

        #region Timeout Checking
        /// <summary>
        /// Called at the start of every member; the exception is created here, so its stack trace
        /// points into the wrapper, not into the inner unit.
        /// </summary>
        private void EvaluateTimeout()
        {
            lock (_padLock)
            {
                if (_timeoutOccurred)
                {
                    throw new SocketException((int)SocketError.TimedOut);
                }
            }
        }

        /// <summary>
        /// Only SocketError.TimedOut sets the latch; other socket errors are rethrown by the caller
        /// but leave later calls free to try again. RequestTimedOut is raised while _padLock is
        /// held, so handlers run inside the lock and other threads entering EvaluateTimeout wait
        /// until they return. Calls already in flight when the first timeout occurs can each reach
        /// this path, so the event can fire more than once.
        /// </summary>
        private void EvaluateException(SocketException se)
        {
            lock (_padLock)
            {
                if (se != null && se.SocketErrorCode == SocketError.TimedOut)
                {
                    _timeoutOccurred = true;
                    TriggerTimeoutOccurredEvent();
                }
            }
        }
        #endregion // Timeout Checking
    }
}
