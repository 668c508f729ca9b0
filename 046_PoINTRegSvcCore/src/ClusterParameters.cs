using System;
using FailoverReasons = PoINT.ClusterSvc.FailoverReasons;

namespace PoINT.RegSvc.Core
{
    /// <summary>
    /// Represents the Parameters object of the PoINT cluster service
    /// </summary>
    public class ClusterParameters
    {
        /// <summary>
        /// Wraps the remoting data object; every property reads and writes it directly, so changes
        /// show up in what GetData returns.
        /// </summary>
        ClusterSvc.ClusterParameters _parameters;

        /// <summary>
        /// Initialise a new instance of the class <see cref="ClusterParameters"/> 
        /// with the supplied parameter object 
        /// </summary>
        /// <param name="parameters">A parameter object</param>
        internal ClusterParameters(ClusterSvc.ClusterParameters parameters)
        {
            // A null value is rejected so that every property accessor can dereference _parameters
            // without checking.
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }
            this._parameters = parameters;
        }

        /// <summary>
        /// Initialise a new instance of the class <see cref="ClusterParameters"/>
        /// </summary>
        public ClusterParameters()
        {
            // Starts from the service type's defaults for building a new parameter set to send.
            _parameters = new ClusterSvc.ClusterParameters();
        }

        /// <summary>
        /// Gets the cluster service parameters object.
        /// </summary>
        /// <returns>The cluster service parameters object.</returns>
        internal ClusterSvc.ClusterParameters GetData()
        {
            return _parameters;
        }

        /// <summary>
        /// Determines whether job splitting is activated or not.
        /// </summary>
        /// <value>
        /// True if the job splitting is activated; otherwise, false.
        /// </value>
        public bool IsJobSplittingActivated
        {
            get { return _parameters.IsJobSplittingActivated; }
            set { _parameters.IsJobSplittingActivated = value; }
        }

        /// <summary>
        /// Determines whether job splitting is deactivatable or not.
        /// </summary>
        /// <value>
        /// True if the job splitting is deactivatable; otherwise, false.
        /// </value>
        public bool IsJobSplittingDeactivatable
        {
            get { return _parameters.IsJobSplittingDeactivatable; }
            set { _parameters.IsJobSplittingDeactivatable = value; }
        }

        /// <summary>
        /// Determines whether the device selection is allowed or not.
        /// </summary>
        /// <value>True if device selection is allowed; otherwise, false.</value>
        public bool IsDeviceSelectionAllowed
        {
            get { return _parameters.IsDeviceSelectionAllowed; }
            set { _parameters.IsDeviceSelectionAllowed = value; }
        }

        /// <summary>
        /// Determines whether the failover is activated or not.
        /// </summary>
        /// <value>True if the failover activated; otherwise, false.</value>
        public bool IsFailoverActivated
        {
            get { return _parameters.IsFailoverActivated; }
            set { _parameters.IsFailoverActivated = value; }
        }

        /// <summary>
        /// Gets or sets the tmp path.
        /// </summary>
        /// <value>The tmp path.</value>
        public string TmpPath
        {
            get { return _parameters.TmpPath; }
            set { _parameters.TmpPath = value; }
        }

        /// <summary>
        /// Gets or sets the failover reasons.
        /// </summary>
        /// <value>The failover reasons.</value>
        public FailoverReasons FailoverReasons
        {
            // Conversion happens on every access; the two enums are mapped bit by bit rather than
            // cast, so their numeric values do not need to match.
            get { return MapToFailoverReasons(_parameters.FailoverReasons); }
            set { _parameters.FailoverReasons = MapFromFailoverReasons(value); }
        }

        /// <summary>
        /// Gets or sets the minimal execution time in minutes.
        /// </summary>
        /// <value>The minimal execution time in minutes.</value>
        public int MinimalExecutionTimeInMinutes
        {
            get { return _parameters.MinimalExecutionTimeInMinutes; }
            set { _parameters.MinimalExecutionTimeInMinutes = value; }
        }

        /// <summary>
        /// Maps from <see cref="FailoverReasons"/> to the cluster service's
        /// failover reasons.
        /// </summary>
        /// <param name="value">A FailoverReasons object</param>
        /// <returns>The cluster service's failover reasons</returns>
        private static ClusterSvc.FailoverReasons MapFromFailoverReasons(FailoverReasons value)
        {
            ClusterSvc.FailoverReasons reasons = ClusterSvc.FailoverReasons.NotSet;
            if ((value & FailoverReasons.BinEmptyOrFull) != 0)
            {
                reasons |= ClusterSvc.FailoverReasons.BinEmptyOrFull;
            }
            if ((value & FailoverReasons.ConnectionLost) != 0)
            {
                reasons |= ClusterSvc.FailoverReasons.ConnectionLost;
            }
            if ((value & FailoverReasons.DeviceStopped) != 0)
            {
                reasons |= ClusterSvc.FailoverReasons.DeviceStopped;
            }
            if ((value & FailoverReasons.OutOfInk) != 0)
            {
                reasons |= ClusterSvc.FailoverReasons.OutOfInk;
            }
            return reasons;
        }

        /// <summary>
        /// Maps from the cluster service's failover reasons to
        /// <see cref="FailoverReasons"/>.
        /// </summary>
        /// <param name="failoverReasons">The cluster service's failover reasons</param>
        /// <returns>A FailoverReasons object</returns>
        private static FailoverReasons MapToFailoverReasons(
            ClusterSvc.FailoverReasons failoverReasons)
        {
            FailoverReasons reasons = FailoverReasons.NotSet;
            if ((failoverReasons & ClusterSvc.FailoverReasons.BinEmptyOrFull) != 0)
            {
                reasons |= FailoverReasons.BinEmptyOrFull;
            }
            if ((failoverReasons & ClusterSvc.FailoverReasons.ConnectionLost) != 0)
            {
                reasons |= FailoverReasons.ConnectionLost;
            }
            if ((failoverReasons & ClusterSvc.FailoverReasons.DeviceStopped) != 0)
            {
                reasons |= FailoverReasons.DeviceStopped;
            }
            if ((failoverReasons & ClusterSvc.FailoverReasons.OutOfInk) != 0)
            {
                reasons |= FailoverReasons.OutOfInk;
            }
            return reasons;
        }
    }
}
