/*
 * Holds the cluster-wide settings: switches for failover, job splitting and device selection, the
 * failover reasons, a minimal execution time and a temporary path. Every property is a plain
 * get/set with no checks. Until they are set, the values are false, 0, the default FailoverReasons
 * and null. IClusterCore.GetClusterParameters hands out an object of this type.
 */
using System;

namespace PoINT.ClusterSvc.Core
{
    public class ClusterParameters
    {
        private bool _isFailoverActivated;
        private bool _isJobSplittingActivated;
        private bool _isDeviceSelectionAllowed;
        private bool _isJobSplittingDeactivatable;
        private FailoverReasons _failoverReasons;
        private int _minimalExecutionTimeInMinutes;
        private string _tempPath;

        public Boolean IsJobSplittingActivated
        {
            get { return _isJobSplittingActivated; }
            set { _isJobSplittingActivated = value; }
        }

        public Boolean IsJobSplittingDeactivatable
        {
            get { return _isJobSplittingDeactivatable; }
            set { _isJobSplittingDeactivatable = value; }
        }

        public Boolean IsDeviceSelectionAllowed
        {
            get { return _isDeviceSelectionAllowed; }
            set { _isDeviceSelectionAllowed = value; }
        }

        public Boolean IsFailoverActivated
        {
            get { return _isFailoverActivated; }
            set { _isFailoverActivated = value; }
        }

        /// <summary>
        /// Exposes the field _tempPath under the name TmpPath; no check is made that the path
        /// exists.
        /// </summary>
        public String TmpPath
        {
            get { return _tempPath; }
            set { _tempPath = value; }
        }

        public FailoverReasons FailoverReasons
        {
            get { return _failoverReasons; }
            set { _failoverReasons = value; }
        }

        /// <summary>
        /// Any Int32 is accepted, including zero and negative values.
        /// </summary>
        public Int32 MinimalExecutionTimeInMinutes
        {
            get { return _minimalExecutionTimeInMinutes; }
            set { _minimalExecutionTimeInMinutes = value; }
        }
    }
}
