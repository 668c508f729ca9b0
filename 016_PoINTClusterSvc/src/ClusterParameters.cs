using System;

namespace PoINT.ClusterSvc
{
    /// <summary>
    /// Serializable so a settings snapshot can be passed whole between processes; every field,
    /// including TmpPath, travels with it.
    /// </summary>
    [Serializable]
    public class ClusterParameters
    {
        private bool _isFailoverActivated;
        private bool _isJobSplittingActivated;
        private bool _isDeviceSelectionAllowed;
        private bool _isJobSplittingDeactivatable;
        private FailoverReasons _failoverReasons;
        /// <summary>
        /// Stays 0 after construction until set; no range is enforced here, so zero or negative
        /// values reach whoever reads it.
        /// </summary>
        private int _minimalExecutionTimeInMinutes;
        
        /// <summary>
        /// Left null by the constructor, so readers must allow for a missing temp path.
        /// </summary>
        private string _tempPath;

        /// <summary>
        /// Gets / Sets the operational mode for SpoolerSvc instances in this cluster
        /// </summary>
        public bool IsJobSplittingActivated
        {
            get { return _isJobSplittingActivated; }
            set { _isJobSplittingActivated = value; }
        }

        /// <summary>
        /// Gets / Sets whether or not spooler instances can deactivate job splitting
        /// </summary>
        public bool IsJobSplittingDeactivatable
        {
            get { return _isJobSplittingDeactivatable; }
            set { _isJobSplittingDeactivatable = value; }
        }

        /// <summary>
        /// Gets / Sets whether or not the client application can select device 'hard' for its jobs
        /// </summary>
        public bool IsDeviceSelectionAllowed
        {
            get { return _isDeviceSelectionAllowed; }
            set { _isDeviceSelectionAllowed = value; }
        }

        /// <summary>
        /// Gets / Sets wether failover is activated or not
        /// </summary>
        public bool IsFailoverActivated
        {
            get { return _isFailoverActivated; }
            set { _isFailoverActivated = value; }
        }


        /// <summary>
        /// Gets / Sets the temp path for all cluster members
        /// </summary>
        public string TmpPath
        {
            get { return _tempPath; }
            set { _tempPath = value; }
        }


        /// <summary>
        /// Gets / Sets failover reasons
        /// </summary>
        public FailoverReasons FailoverReasons
        {
            get { return _failoverReasons; }
            set { _failoverReasons = value; }
        }


        /// <summary>
        /// Gets / Sets the minimal execution time in minutes per job part
        /// </summary>
        public int MinimalExecutionTimeInMinutes
        {
            get { return _minimalExecutionTimeInMinutes; }
            set { _minimalExecutionTimeInMinutes = value; }
        }

        /// <summary>
        /// All flags start false and FailoverReasons starts at NotSet, so a default instance means
        /// failover and job splitting are off.
        /// </summary>
        public ClusterParameters()
        {
        }

    }
}
