/*
 * Two comparers order server jobs by their job's total progress percentage, one ascending and one
 * descending, for use when sorting job lists.
 */
using System;
using System.Collections.Generic;

namespace PoINT.ClusterSvc
{

    public class SortByMaxProgress : IComparer<ServerJob>
    {
        #region IComparer<ServerJob> Members

        int IComparer<ServerJob>.Compare(ServerJob x, ServerJob y)
        {
            return x.Job.TotalProgressInPercent.CompareTo(y.Job.TotalProgressInPercent);
        }

        #endregion
    }

    public class SortByMinProgress : IComparer<ServerJob>
    {
        #region IComparer<ServerJob> Members

        int IComparer<ServerJob>.Compare(ServerJob x, ServerJob y)
        {
            // Swapping the operands reverses the order, so jobs with more progress sort first.
            return y.Job.TotalProgressInPercent.CompareTo(x.Job.TotalProgressInPercent);
        }

        #endregion
    }
}
