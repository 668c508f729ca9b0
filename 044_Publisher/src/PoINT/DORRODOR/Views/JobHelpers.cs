using System.Net;
using Publisher.Tools;
using PoINT.DORRODOR.Net;
using System;

namespace PoINT.DORRODOR.Views
{
    /// <summary>
    /// Status helpers; they are separate switches, so a new status has to be added to each of them.
    /// </summary>
    static class JobHelpers
    {
        /// <summary>
        /// Returns true if the job is from current user
        /// </summary>
        public static bool IsJobOwnedByCurrentUser(this Job job)
        {
            // A null job is never owned by the current user.
            Boolean res = false;

            if (job != null) {
                //Check user
                res = string.Compare(StaticTools.GetNormalizedUserName(job.User), StaticTools.GetNormalizedUserName(System.Environment.UserName), true) == 0;
                if (res) {
                    //Check computer
                    string computer = StaticTools.GetNormalizedComputerName(job.Computer); //May be IP address of workstation
                    // The local machine name is normalized with the user-name helper, not the
                    // computer-name helper.
                    res = string.Compare(computer, StaticTools.GetNormalizedUserName(System.Environment.MachineName), true) == 0;
                    if (!res) {
                        try {
                            //1 - may be IPv4 or IPv6 when other computer 
                            //2 - may be IPv6 when same computer.

                            System.Net.IPAddress[] addresses = System.Net.Dns.GetHostAddresses(System.Environment.MachineName);
                            foreach (IPAddress a in addresses) {
                                if (string.Compare(computer, a.ToString(), true) == 0) {
                                    res = true;
                                    break;
                                }
                            }
                        }
                        catch {
                            //exception can occur for example if we have connection problems...
                            //if this occur better assume that the job is from this computer!
                            res = true;
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Checks if the status is stopped
        /// </summary>
        public static bool IsJobStopped(this JobStatus jobStatus)
        {
            // Stopped includes finished states plus preparation, split parts and a failed reject.
            Boolean res = false;
            switch (jobStatus) {
                case JobStatus.Virginal:
                case JobStatus.Finished:
                case JobStatus.Failed:
                case JobStatus.Stopped:
                case JobStatus.CleanUpFailed:
                    res = true;
                    break;
                default:
                    res = false;
                    break;
            }
            return res;
        }

        /// <summary>
        /// Checks if the status is finished
        /// </summary>
        public static bool IsJobFinished(this JobStatus jobStatus)
        {
            // Finished covers the normal end and both failure end states.
            Boolean res = false;
            switch (jobStatus) {
                case JobStatus.Finished:
                case JobStatus.Failed:
                case JobStatus.CleanUpFailed:
                    res = true;
                    break;
                default:
                    res = false;
                    break;
            }
            return res;
        }

        /// <summary>
        /// Returns true if the job is running
        /// </summary>
        public static bool IsJobRunning(this JobStatus jobStatus)
        {
            // Listed statuses that are not running return false, and so does any status left out
            // of the switch.
            Boolean res = false;
            switch (jobStatus) {
                case JobStatus.Virginal:
                case JobStatus.Finished:
                case JobStatus.Failed:
                case JobStatus.Stopped:
                case JobStatus.CleanUpFailed:
                    res = false;
                    break;
                case JobStatus.Standby:
                case JobStatus.FormatInPreparation:
                case JobStatus.FormatInProgress:
                case JobStatus.FormatStopping:
                case JobStatus.FormatAborting:
                case JobStatus.FormatComplete:
                case JobStatus.RecordingInProgress:
                case JobStatus.RecordingStopping:
                case JobStatus.RecordingAborting:
                case JobStatus.CleanUp:
                case JobStatus.CleanUpStopping:
                case JobStatus.CleanUpAborting:
                    res = true;
                    break;
            }
            return res;
        }
    };
}
