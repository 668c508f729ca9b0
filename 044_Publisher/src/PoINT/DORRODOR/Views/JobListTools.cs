/*
 * Builds and refreshes the list rows that display jobs. GetListViewItemFromJob creates a row with
 * the job number, five empty subitems and a 0 to 100 progress bar, then passes it to
 * UpdateListItemFromJob to fill it. That method sets the type, user, time and progress texts,
 * picks an icon from the status, stores the job in Tag, and lets UpdateProgress choose how the bar
 * looks. The rules depend on termination time, ID kind, job type and status.
 */
using PoINT.DORRODOR.Net;
using Publisher.Tools;
using System;
using System.Windows.Forms;

namespace PoINT.DORRODOR.Views
{
    class JobListTools
    {
        /// <summary>
        /// Positions in the list view's image list, chosen by MapJobStatusToImageIndex; each value
        /// must match the position of its image there.
        /// </summary>
        internal const Int32 ICON_STOP = 0;
        internal const Int32 ICON_OK = 1;
        internal const Int32 ICON_FAILED = 2;
        internal const Int32 ICON_PENDING = 3;
        internal const Int32 ICON_DISC_WRITE = 4;
        internal const Int32 ICON_DISC_STOP = 5;
        internal const Int32 ICON_DISC_CROSS = 6;
        internal const Int32 ICON_DISC_OK = 7;
        internal const Int32 ICON_RUN = 8;
        internal const Int32 ICON_RUN_STOP = 9;
        internal const Int32 ICON_RUN_CROSS = 10;

        internal const Int32 ICON_RECYCLE = 11;
        internal const Int32 ICON_RECYCLE_STOP = 12;
        internal const Int32 ICON_RECYCLE_CROSS = 13;
        internal const Int32 ICON_RECYCLE_FAILED = 14;
        /// <summary>
        /// The private constructor means the class is only used through its static members.
        /// </summary>
        private JobListTools()
        {
        }

        #region Create ListViewItems

        /// <summary>
        /// Create a ListItem
        /// </summary>
        static public ListItem GetListViewItemFromJob(Job job, ListViewGroup group)
        {
            // A null job yields null and no row is built.
            ListItem res = null;
            if (job != null) {
                res = new ListItem(job.Id.JobNumber.ToString());
                // Five subitems: type, user, creation time, termination time and progress text.
                // UpdateListItemFromJob writes to them by index 1 to 5.
                res.SubItems.Add("");
                res.SubItems.Add("");
                res.SubItems.Add("");
                res.SubItems.Add("");
                res.SubItems.Add("");

                // The bar sits in column 4, which also shows termination time. UpdateProgress
                // hides the bar once a termination time exists, so that cell shows either the time
                // or the bar.
                res.SetProgressBar(4);
                res.ProgressBar.Minimum = 0;
                res.ProgressBar.Maximum = 100;

                UpdateListItemFromJob(res, job, group);
            }
            return res;
        }

        /// <summary>
        ///  Update a ListItem
        /// </summary>
        static public void UpdateListItemFromJob(ListItem listItem, Job job, ListViewGroup group)
        {
            if (listItem != null && job != null) {
                listItem.SubItems[1].Text = GetTypeMessage(job);
                listItem.SubItems[2].Text = GetUserMessage(job);
                listItem.SubItems[3].Text = string.Format(Publisher.Program.NumberFormat, "{0:g}", job.CreationTime);
                // UpdateProgress rewrites this cell right away and clears it when there is no
                // termination time yet.
                listItem.SubItems[4].Text = string.Format(Publisher.Program.NumberFormat, "{0:g}", job.TerminationTime);
                listItem.SubItems[5].Text = GetProgressMessage(job);
                listItem.ImageIndex = MapJobStatusToImageIndex(job.Status);
                listItem.Group = group;
                // Tag keeps the job so code that handles the row can get back to it.
                listItem.Tag = job;

                UpdateProgress(listItem, job);
            }
        }

        static private string GetUserMessage(Job job)
        {
            string res = string.Empty;
            // Jobs with a local ID show no user text. Only other jobs show their user and
            // computer.
            if (job != null && !JobIDGenerator.IsLocalID(job.Id)) {
                res = string.Format(Publisher.Properties.Resources.JobListUserInfo, job.User, job.Computer);

            }
            return res;
        }

        /// <summary>
        /// Update the progresse value
        /// </summary>
        static private void UpdateProgress(ListItem listItem, Job job)
        {
            // DateTime.MinValue marks a job with no termination time. Any other value means the
            // job has ended and the bar is hidden.
            if (job.TerminationTime != DateTime.MinValue) {
                listItem.SubItems[4].Text = string.Format(Publisher.Program.NumberFormat, "{0:g}", job.TerminationTime);
                if (listItem.ProgressBar != null) {
                    listItem.ProgressBar.Visible = false;
                }
            }
            else {
                listItem.SubItems[4].Text = string.Empty;
                // Local jobs and jobs that are formatting show their real TotalProgress and a
                // percent tooltip.
                if (JobIDGenerator.IsLocalID(job.Id) || job.Status == JobStatus.FormatInProgress) {
                    //print
                    StaticTools.SetProgressBarValue(listItem.ProgressBar, (int)job.TotalProgress);
                    listItem.SetTooltip(string.Format(Publisher.Properties.Resources.JobListPercentCompleted, job.TotalProgress));
                }
                else {
                    // Finished must be tested before stopped, because Finished, Failed and
                    // CleanUpFailed also count as stopped. For example, Failed gives 100 and
                    // Stopped or Virginal gives 50. Running states show a marquee, since there is
                    // no percentage.
                    if (job.Type == JobType.QualityCheck) {
                        if (JobHelpers.IsJobFinished(job.Status)) {
                            listItem.ProgressBar.Style = ProgressBarStyle.Continuous;
                            StaticTools.SetProgressBarValue(listItem.ProgressBar, 100);
                        }
                        else if (JobHelpers.IsJobStopped(job.Status)) {
                            listItem.ProgressBar.Style = ProgressBarStyle.Continuous;
                            StaticTools.SetProgressBarValue(listItem.ProgressBar, 50);
                        }
                        else {
                            listItem.ProgressBar.Style = ProgressBarStyle.Marquee;
                        }

                        listItem.SetTooltip(null);
                    }
                    else {
                        listItem.ProgressBar.Style = ProgressBarStyle.Continuous;

                        Int32 total = 0;
                        // FormatComplete shows 0 instead of the job's TotalProgress.
                        if (job.Status != JobStatus.FormatComplete) {
                            total = (Int32)job.TotalProgress;
                        }
                        StaticTools.SetProgressBarValue(listItem.ProgressBar, total);
                        // The tooltip reads the bar's value after it is set, so it shows what the
                        // bar displays.
                        listItem.SetTooltip(string.Format(Publisher.Properties.Resources.JobListPercentCompleted, listItem.ProgressBar.Value));
                    }
                }
                // This runs after every branch above. A failed job using the custom bar type gets
                // a full red bar, even if a branch set another value.
                if (job.Status == JobStatus.Failed && listItem.ProgressBar is Common.ProgressBar) {
                    Common.ProgressBar dlg = listItem.ProgressBar as Common.ProgressBar;
                    StaticTools.SetProgressBarValue(dlg, 100);
                    dlg.ProgressBarColor = Common.ProgressBarColor.Red;
                }
            }
        }

        static private string GetTypeMessage(Job job)
        {
            string res = string.Empty;

            // Part jobs, which carry a MasterJobId, are described by their master job instead of
            // by their own type.
            if (job.MasterJobId != null) {
                res = GetPartJobDescription(job.MasterJobId);
            }
            else {
                res = MapJobTypeToString(job.Type);
            }
            return res;
        }

        static string MapJobTypeToString(JobType jobType)
        {
            string res = string.Empty;
            switch (jobType) {
                // Unknown, Video and any unlisted type produce an empty string.
                case JobType.Unknown: res = string.Empty; break;
                case JobType.Print: res = Publisher.Properties.Resources.IDS_PRINT; break;
                case JobType.Sdk: res = Publisher.Properties.Resources.IDS_SDK; break;
                case JobType.DDP: res = Publisher.Properties.Resources.IDS_DDP; break;
                case JobType.Video:
                    res = string.Empty; break;
                case JobType.Copy: res = Publisher.Properties.Resources.IDS_COPY; break;
                case JobType.Audio: res = Publisher.Properties.Resources.IDS_AUDIO; break;
                case JobType.QualityCheck: res = Publisher.Properties.Resources.IDS_QUALITY_CHECK; break;
            }
            return res;
        }

        static private string GetPartJobDescription(JobId jobId)
        {
            string res = string.Empty;

            if (jobId != null) {
                string serverName = GetServerName(jobId);
                // When no server name can be found, the shorter label with only the job number is
                // used.
                if (!string.IsNullOrEmpty(serverName)) {
                    res = string.Format(Publisher.Properties.Resources.LabelPartJobOf, jobId.JobNumber, serverName);
                }
                else {
                    res = string.Format(Publisher.Properties.Resources.LabelPartJob, jobId.JobNumber);
                }
            }
            return res;
        }

        static private string GetServerName(JobId jobId)
        {
            string res = null;

            if (jobId != null) {
                // Looks up the production unit through the shared communication client. A null
                // unit or device leaves the name null.
                IProductionUnit productionUnit = CommunicationClient.GetInstance().GetProductionUnitById(jobId);
                if (productionUnit != null && productionUnit.Device != null) {
                    res = productionUnit.Device.FullName;
                }
            }

            return res;
        }

        static private string GetProgressMessage(Job job)
        {
            string res = string.Empty;

            // Priority order: a quality check shows checked discs, then any custom message, then
            // the preparing percentage while formatting. Otherwise it shows produced media out of
            // copies, for example 3 and 10.
            if (job.Type == JobType.QualityCheck) {
                res = string.Format(Publisher.Program.NumberFormat, Publisher.Properties.Resources.DiscsChecked, job.NumberOfCompletedMedia);
            }
            else if (!string.IsNullOrEmpty(job.CustomMessage)) {
                res = job.CustomMessage;
            }
            else if (job.Status == JobStatus.FormatInProgress || job.Status == JobStatus.FormatInPreparation) {
                res = string.Format(Publisher.Program.NumberFormat, Publisher.Properties.Resources.JobListPreparingData, job.TotalProgress);
            }
            else {
                res = string.Format(Publisher.Program.NumberFormat, Publisher.Properties.Resources.DiscsProduced, new object[] { job.NumberOfCompletedMedia, job.NumberOfCopies });
            }

            return res;
        }

        #endregion

        internal static Int32 MapJobStatusToImageIndex(JobStatus jobStatus)
        {
            // Statuses not listed keep 0, which equals ICON_STOP.
            Int32 res = 0;
            switch (jobStatus) {
                case JobStatus.Virginal:
                case JobStatus.Stopped:
                    res = ICON_STOP;
                    break;
                case JobStatus.Finished:
                    res = ICON_OK;
                    break;
                case JobStatus.Failed:
                    res = ICON_FAILED;
                    break;
                case JobStatus.Standby:
                    res = ICON_PENDING;
                    break;
                case JobStatus.FormatInProgress:
                case JobStatus.FormatInPreparation:
                    res = ICON_DISC_WRITE;
                    break;
                case JobStatus.FormatStopping:
                    res = ICON_DISC_STOP;
                    break;
                case JobStatus.FormatAborting:
                    res = ICON_DISC_CROSS;
                    break;
                case JobStatus.FormatComplete:
                    res = ICON_DISC_OK;
                    break;
                case JobStatus.RecordingInProgress:
                    res = ICON_RUN;
                    break;
                case JobStatus.RecordingStopping:
                    res = ICON_RUN_STOP;
                    break;
                case JobStatus.RecordingAborting:
                    res = ICON_RUN_CROSS;
                    break;
                case JobStatus.CleanUp:
                    res = ICON_RECYCLE;
                    break;
                case JobStatus.CleanUpStopping:
                    res = ICON_RECYCLE_STOP;
                    break;
                case JobStatus.CleanUpAborting:
                    res = ICON_RECYCLE_CROSS;
                    break;
                case JobStatus.CleanUpFailed:
                    res = ICON_RECYCLE_FAILED;
                    break;
            }
            return res;
        }
    };
}
