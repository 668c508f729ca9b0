using System;

namespace PoINT.Net
{
    /// <summary>
    /// Holds job check forecast
    /// </summary>
    [Serializable()]
    public class JobCheckResult
    {
        /// <summary>
        /// All values are fixed at construction, since only getters are exposed.
        /// </summary>
        private Enums.JobForecast _forecast;
        private DateTime _startTime;
        private int _estimatedTimeInSeconds;
        private WaitState[] _waitStateList;

        public JobCheckResult(Enums.JobForecast forecast, int estimatedTimeInSeconds, DateTime startTime, WaitState[] waitStateList)
        {
            _forecast = forecast;
            _estimatedTimeInSeconds = estimatedTimeInSeconds;
            _startTime = startTime;

            
            // A null list becomes an empty array, so WaitState is never null and callers can loop
            // over it without a check.
            if (waitStateList == null)
            {
                _waitStateList = new WaitState[0];
            }
            else
            {
                // A given array is stored as is, not copied, so changes the caller makes to it
                // later show through WaitState.
                _waitStateList = waitStateList;
            }
        }

        /// <summary>
        /// Returns the job forecast
        /// </summary>
        public Enums.JobForecast Forecast
        {
            get
            {
                return _forecast;
            }
        }

        /// <summary>
        /// Returns the estimated time until the job is executed
        /// </summary>
        public int EstimatedTimeInSeconds
        {
            get { return _estimatedTimeInSeconds;  }
        }

        /// <summary>
        /// Returns the starting time of the job 
        /// </summary>
        public DateTime StartTime
        {
            get { return _startTime; }
        }

        /// <summary>
        /// Returns a array of wait states of the printers the job can run
        /// </summary>
        public WaitState[] WaitState
        {
            // This returns the stored array itself, so a caller can change its elements.
            get { return _waitStateList; }
        }
    }
}
