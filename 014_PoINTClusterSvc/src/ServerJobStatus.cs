/*
 * States of a job's part on a member unit, set from the unit's job state or by assignment and
 * failover.
 */
using System;
using PoINT.Net;
using PoINT.Net.Enums;

namespace PoINT.ClusterSvc
{
    #region Enum
    public enum ServerJobStatus
    {
        Queued,
        Running,
        Done,
        Stopped,
        Error,
        Unassigned,
        Assigned,
        /// <summary>
        /// A part whose remaining copies went to a new part; merges still count its done and bad
        /// discs.
        /// </summary>
        Reassigned,
        TransferInProgress
    };
    #endregion
}
