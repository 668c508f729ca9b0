/*
 * Shows the jobs of one production unit in a list grouped by status, optionally limited to the
 * current user's jobs, and drives start, stop, delete, setup and log actions on the selected jobs.
 * UpdateDevice picks the production unit and rebuilds the whole list through UpdateList.
 * InsertJob, ModifyJob and RemoveJob apply single changes to the existing items. Every change of
 * the selection or of a job's state ends in UpdateButtons, which decides which job buttons are
 * usable. Open option dialogs are kept in a shared list: the job is locked on its production unit
 * when a dialog opens and unlocked when the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PoINT.DORRODOR.Net;
using PoINT.DORRODOR.Views;
using PoINT.Tools.Logging;
using Publisher.Dialogs;
using Publisher.Tools;
using PoINT.Core;

namespace Publisher.Views
{
    /// <summary>
    /// a list view port for displaying jobs
    /// </summary>
    internal partial class JobListPanel : UserControl
    {
        #region Private Variables

        /// <summary>
        /// Open, non-modal option dialogs; DisplayJobPropertiesDialog adds entries,
        /// RemoveDialogFromList takes them out, and ModifyJob passes every changed job to each of
        /// them.
        /// </summary>
        private List<JobOptionsDialog> _jobSetupList = new List<JobOptionsDialog>();
        /// <summary>
        /// Stays null until UpdateDevice looks up a unit; while it is null, UpdateList yields an
        /// empty list.
        /// </summary>
        IProductionUnit _productionUnit = null;        
        /// <summary>
        /// Carries out start, stop and delete requests for the selected jobs.
        /// </summary>
        IJobList _jobListCore;        

        #endregion
        
        #region Constructor

        public JobListPanel()
        {
            // Must run first because it creates listView and the image list used by the next two
            // calls.
            InitializeComponent();
            // Adds the groups in the fixed order finished, in progress, pending, which
            // GetGroupByJobStatus relies on when it picks them by index 0, 1 and 2.
            InitializeGroups();
            InitializeStatusIcons();

            _jobListCore = new JobListCore();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// A null job is ignored. The first item whose tag IsSame the job is rewritten, and its
        /// group is chosen again from the current status, so a job that starts running moves from
        /// the pending group to the in-progress group. A job with no item in the list is not added
        /// here.
        /// </summary>
        public void ModifyJob(Job job)
        {
           
            if (job != null)
            {
                lock (listView)
                {
                    foreach (ListItem item in listView.Items)
                    {
                        if (item.Tag.IsSame(job))
                        {                            
                            JobListTools.UpdateListItemFromJob(item, job, GetGroupByJobStatus(job.Status));

                            break;
                        }
                    }
                }

                // Every open option dialog receives the change, not only the dialog that edits
                // this job.
                foreach (JobOptionsDialog jobSetupDialog in _jobSetupList)
                {
                    jobSetupDialog.DisplayWarningPanel(job);
                }

                // The selected job's status may have changed, so the button states are computed
                // again.
                UpdateButtons();
            }
        }

        /// <summary>
        /// An index of -1 makes the overload below append the item at the end.
        /// </summary>
        public void InsertJob(Job job)
        {
            InsertJob(job, -1);
        }

        /// <summary>
        /// Index -1 appends and any other value inserts at that position. A job already in the list
        /// is routed to ModifyJob; a new job is added only if it passes the own-jobs filter.
        /// </summary>
        public void InsertJob(Job job, int index)
        {
            //Test if this panel is for this Job
            IProductionUnit productionUnit = CommunicationClient.GetInstance().GetProductionUnitById(job);

            // Only jobs whose production unit IsEqual the one this panel shows are handled; all
            // others are dropped without a message.
            if (productionUnit.IsEqual(_productionUnit))
            {
                lock (listView)
                {

                    // ModifyJob takes the lock on listView again; a C# lock can be entered again
                    // by the thread that already holds it, so this does not block.
                    if (IsJobInList(job))
                    {
                        ModifyJob(job);
                    }
                    else
                    {
                        // With the check box cleared every job passes; with it set only jobs owned
                        // by the current user are listed.
                        if (!checkBoxFilterOwnJobs.Checked || JobHelpers.IsJobOwnedByCurrentUser(job))
                        {
                            try
                            {
                                if (index == -1)
                                {
                                    listView.Items.Add(JobListTools.GetListViewItemFromJob(job, GetGroupByJobStatus(job.Status)));
                                }
                                else
                                {
                                    listView.Items.Insert(index, JobListTools.GetListViewItemFromJob(job, GetGroupByJobStatus(job.Status)));
                                }
                            }
                            catch
                            {
                                // If adding or inserting throws, the whole list is rebuilt from
                                // the production unit's jobs, so it still matches the unit's full
                                // state.
                                UpdateList();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the item of every job whose Id IsEqual the given id; items without a tag are
        /// skipped.
        /// </summary>
        public void RemoveJob(JobId jobID)
        {
            lock (listView)
            {
                foreach (ListItem listItem in listView.Items)
                {
                    if (listItem.Tag != null)
                    {
                        Job job = listItem.Tag;

                        if (job.Id.IsEqual(jobID))
                        {
                            listView.Items.Remove(listItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// UpdateDevice
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public bool UpdateDevice(Device device)
        {
            // Returns true only when the device is non-null and its production unit, with a
            // device, is found. _productionUnit is replaced by the lookup result even when false
            // is returned, so later InsertJob and UpdateList calls use that value.
            bool lbRC = false;

            if (device != null)
            {
                _productionUnit = CommunicationClient.GetInstance().GetProductionUnitById(device);

                if (_productionUnit != null && _productionUnit.Device != null)
                {
                    // The subtitle shows the device's full name, formatted with the IDS_FOR_DEVICE
                    // resource.
                    labelSubtitle.Text = string.Format(Program.NumberFormat, Properties.Resources.IDS_FOR_DEVICE, _productionUnit.Device.FullName);
                    lbRC = true;
                }

                if (lbRC)
                {
                    UpdateList();
                }
            }

            return lbRC;
        }

        /// <summary>
        /// UpdateList
        /// </summary>
        public void UpdateList()
        {
            // Builds all new items before taking the lock, then clears and refills the list in one
            // locked step, so the list never holds old and new items together.
            List<ListItem> itemList;

            using (new HourGlass(this))
            {
                itemList = new List<ListItem>();

                if (_productionUnit != null)
                {
                    foreach (Job job in _productionUnit.Jobs)
                    {
                        if (!checkBoxFilterOwnJobs.Checked || JobHelpers.IsJobOwnedByCurrentUser(job))
                        {
                            itemList.Add(JobListTools.GetListViewItemFromJob(job, GetGroupByJobStatus(job.Status)));
                        }
                    }
                }

                lock (listView)
                {
                    listView.Items.Clear();
                    listView.Items.AddRange(itemList.ToArray());
                }
                // Clearing the items also drops the selection, so the buttons are set again.
                UpdateButtons();
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Restores the list layout saved under the "JobList" key, the same key
        /// StoreListDimensionsToRegistry writes.
        /// </summary>
        private void JobListControl_Load(object sender, EventArgs e)
        {
            ListViewExtensions.ReadStatus(listView, "JobList");

            // Setting Checked raises CheckedChanged only if the stored value differs from the
            // current state; that handler then writes the value back and rebuilds the list.
            checkBoxFilterOwnJobs.Checked = ApplicationSettings.GetProfileBool("Config.Views", "JobList.ShowOwnJobs", false);
        }


        #region ListView

        /// <summary>
        /// Does the same as the setup button.
        /// </summary>
        private void listView_DoubleClick(object sender, EventArgs e)
        {
            using (new HourGlass(this))
            {
                DisplayJobPropertiesDialog();
            }
        }

        private void listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        private void listView_KeyUp(object sender, KeyEventArgs e)
        {
            // Goes through DeleteSelectedJobs, which checks the delete button first, so the key
            // obeys the same rules as the button.
            if (e.KeyCode == Keys.Delete)
            {
                DeleteSelectedJobs();
            }

            if (e.KeyCode == Keys.F5)
            {
                // F5 rebuilds the list from the production unit.
                UpdateList();
            }
        }
        #endregion
        

        #region JobControlPanel

        /// <summary>
        /// A PublisherException is shown with a message mapped from its error code; other
        /// exceptions are not caught here.
        /// </summary>
        private void jobControlPanel1_StartClicked(object sender, EventArgs e)
        {
            try
            {
                using (new HourGlass(this))
                {
                    _jobListCore.ChangeJobAction(GetSelectedJobs(), JobAction.Start);
                }
            }
            catch (PublisherException ex)
            {
                Reporting.ReportError(string.Format("{0} {1}", Properties.Resources.ErrorStartJobFailed, Reporting.MapPublisherErrorToMessage(ex.ErrorCode)));
            }
        }

        private void jobControlPanel1_StopClicked(object sender, EventArgs e)
        {
            try
            {
                using (new HourGlass(this))
                {
                    _jobListCore.ChangeJobAction(GetSelectedJobs(), JobAction.Stop);
                }
            }
            catch (PublisherException ex)
            {
                Reporting.ReportError(string.Format("{0} {1}", Properties.Resources.ErrorStopJobFailed, Reporting.MapPublisherErrorToMessage(ex.ErrorCode)));
            }
        }

        private void jobControlPanel1_ShowLogClicked(object sender, EventArgs e)
        {
            ShowLogFile();
        }

        private void jobControlPanel1_DeleteClicked(object sender, EventArgs e)
        {
            DeleteSelectedJobs();
        }

        private void jobControlPanel1_SetupClicked(object sender, EventArgs e)
        {
            using (new HourGlass(this))
            {
                DisplayJobPropertiesDialog();
            }
        }

        #endregion

        /// <summary>
        /// Stores the filter under the profile key read in JobListControl_Load, then rebuilds,
        /// because the filter is applied only while items are built.
        /// </summary>
        private void checkBoxFilterOwnJobs_CheckedChanged(object sender, EventArgs e)
        {
            ApplicationSettings.WriteProfileValue("Config.Views", "JobList.ShowOwnJobs", checkBoxFilterOwnJobs.Checked);

            UpdateList();
        }

        /// <summary>
        /// Only an OK result sends the edited job to its production unit. With any result, and also
        /// after a failed modify, RemoveDialogFromList still unlocks the job and stops tracking the
        /// dialog.
        /// </summary>
        private void SetupDialog_Closed(object sender, EventArgs e)
        {
            JobOptionsDialog jobSetupDialog = sender as JobOptionsDialog;

            if (jobSetupDialog.DialogResult == DialogResult.OK)
            {
                try
                {
                    using (new HourGlass(this))
                    {
                        IProductionUnit pu = CommunicationClient.GetInstance().GetProductionUnitById(jobSetupDialog.Job);
                        if (pu != null)
                        {
                            pu.ModifyJob(jobSetupDialog.Job);
                        }
                    }
                }
                catch (PublisherException ex)
                {
                    Reporting.ReportError(string.Format("{0} {1}", Properties.Resources.ErrorModifyJobFailed, Reporting.MapPublisherErrorToMessage(ex.ErrorCode)));
                }
            }

            RemoveDialogFromList(jobSetupDialog);
        }

        #endregion

        #region Private Methods

        private void DeleteSelectedJobs()
        {
            // Uses the delete button's state as the rule, so deleting needs a non-empty selection
            // with no running job, as set in UpdateButtons.
            if (jobControlPanel1.buttonDelete.Enabled)
            {
                DialogResult result = MessageBox.Show(Properties.Resources.IDS_QUESTION_DELETE_JOB, Properties.Resources.TitleDeleteJob, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (result == DialogResult.Yes)
                {
                    using (new HourGlass(this))
                    {
                        try
                        {
                            _jobListCore.DeleteJobs(GetSelectedJobs());
                        }
                        catch (ArgumentException)
                        {
                            // An ArgumentException is reported with the server-not-found text.
                            // Both failure paths rebuild the list so it matches the server again.
                            Reporting.ReportError(Properties.Resources.ErrorDeleteJobFailed, Properties.Resources.IDS_ERROR_REMOVE_JOB_FAILED, Properties.Resources.ErrorServerNotFound);
                            UpdateList();
                        }
                        catch (PublisherException ex)
                        {
                            Reporting.ReportError(Properties.Resources.ErrorDeleteJobFailed, Properties.Resources.IDS_ERROR_REMOVE_JOB_FAILED, Reporting.MapPublisherErrorToMessage(ex.ErrorCode));
                            UpdateList();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Expects at least one selected job and uses only the first. A running master job opens
        /// the modal report dialog; another running job opens the options read-only; any other job
        /// opens them editable.
        /// </summary>
        private void DisplayJobPropertiesDialog()
        {
            Job[] jobs = GetSelectedJobs();

            // Will the job become a master job? -> Display master job contained labels
            if (jobs[0].Status == JobStatus.MasterJobRunning)
            {
                JobReportDialog jobReportDialog = new JobReportDialog(jobs[0]);
                jobReportDialog.ShowDialog();
            }
            else if (JobHelpers.IsJobRunning(jobs[0].Status))
            {
                DisplayJobPropertiesDialog(jobs[0], true);
            }
            else
            {
                DisplayJobPropertiesDialog(jobs[0], false);
            }
        }

        /// <summary>
        /// A job that already has a dialog only brings that dialog to the front. Otherwise the job
        /// must first be locked on its production unit; if the lock is refused, a warning is shown
        /// and no dialog opens. If no unit is found, nothing happens.
        /// </summary>
        private void DisplayJobPropertiesDialog(Job job, bool writeProtected)
        {
            if (job != null)
            {
                JobOptionsDialog jobOptionsDialog = null;

                // Job dialogs can't be opened multiple so if the selected job
                // is open in another dialog then show it and return
                foreach (JobOptionsDialog jobSetupDialog in _jobSetupList.ToArray())
                {
                    // Jobs are compared with ==, not with IsSame as in the list lookups.
                    if (job == jobSetupDialog.Job)
                    {
                        jobOptionsDialog = jobSetupDialog;
                        
                        jobSetupDialog.BringToFront();
                    }
                }

                // Job isn't open in another dialog so create new one
                if (jobOptionsDialog == null)
                {
                    IProductionUnit pu = CommunicationClient.GetInstance().GetProductionUnitById(job);
                    if (pu != null)
                    {
                        if (!pu.LockJob(job))
                        {
                            Reporting.ReportWarning(Properties.Resources.IDS_WARNING_JOB_IS_EDITING);
                            return;
                        }

                        jobOptionsDialog = new JobOptionsDialog(job, writeProtected);

                        // The Closed handler unlocks the job and removes this dialog from
                        // _jobSetupList.
                        jobOptionsDialog.Closed += new EventHandler(SetupDialog_Closed);

                        _jobSetupList.Add(jobOptionsDialog);

                        jobOptionsDialog.Show();
                    }
                }
            }
        }

        /// <summary>
        /// Checks run in order, so a finished status wins over a running one. Example: a status
        /// that is not finished but running returns Groups[1], in progress; a status that is
        /// neither goes to Groups[2], pending.
        /// </summary>
        private ListViewGroup GetGroupByJobStatus(JobStatus jobStatus)
        {
            ListViewGroup group = null;

            if (JobHelpers.IsJobFinished(jobStatus))
            {
                group = listView.Groups[0];
            }
            else if (JobHelpers.IsJobRunning(jobStatus))
            {
                group = listView.Groups[1];
            }
            else
            {
                group = listView.Groups[2];
            }
            return group;
        }

        /// <summary>
        /// Returns the tags of the selected items in selection order; an empty selection gives an
        /// empty array. A tag that is not a Job becomes a null entry because of the as cast.
        /// </summary>
        private Job[] GetSelectedJobs()
        {
            List<Job> jobList = new List<Job>();

            lock (listView)
            {
                foreach (ListViewItem item in listView.SelectedItems)
                {
                    jobList.Add(item.Tag as Job);
                }
            }
            return jobList.ToArray();
        }

        private void InitializeGroups()
        {
            listView.Groups.Add(new ListViewGroup(Properties.Resources.IDS_GROUP_FINISHEDJOBS));
            listView.Groups.Add(new ListViewGroup(Properties.Resources.IDS_GROUP_INPROGRESS));
            listView.Groups.Add(new ListViewGroup(Properties.Resources.IDS_GROUP_PENDINGJOBS));
        }

        private void InitializeStatusIcons()
        {
            imageListJobStatus.Images.AddStrip(Properties.Resources.JobStatusList);
        }

        /// <summary>
        /// Uses the same IsSame match as ModifyJob and skips items without a tag.
        /// </summary>
        private bool IsJobInList(Job job)
        {
            bool result = false;

            lock (listView)
            {
                foreach (ListItem item in listView.Items)
                {
                    if (item.Tag != null && item.Tag.IsSame(job))
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Unlock errors, including a missing production unit, are only logged; the dialog is
        /// removed from the list afterwards in every case.
        /// </summary>
        private void RemoveDialogFromList(JobOptionsDialog jobSetupDialog)
        {
            if (jobSetupDialog != null)
            {
                try
                {
                    IProductionUnit pu = CommunicationClient.GetInstance().GetProductionUnitById(jobSetupDialog.Job);
                    pu.UnlockJob(jobSetupDialog.Job);
                }
                catch (Exception)
                {
                    Reporting.WriteLogMessage(LogType.Error, LogLevel.Error, MessageID.ErrorUnlockJobFailed);
                }

                _jobSetupList.Remove(jobSetupDialog);


            }
        }

        private void ShowLogFile()
        {
            using (new HourGlass(this))
            {
                Job[] collectionJobs = GetSelectedJobs();

                // With no selection or more than one selected job, nothing is opened.
                if (collectionJobs.Length == 1)
                {
                    try
                    {
                        LogFileManager.ShowJobLog(collectionJobs[0]);
                    }
                    catch (PublisherException ex)
                    {
                        Reporting.ReportError(string.Format("{0} {1}", Properties.Resources.ErrorOpenLogFileFailed, Reporting.MapPublisherErrorToMessage(ex.ErrorCode)));
                    }
                }
            }
        }

        /// <summary>
        /// Saves the list layout under the same "JobList" key that JobListControl_Load reads.
        /// </summary>
        public void StoreListDimensionsToRegistry()
        {
            ListViewExtensions.WriteStatus(listView, "JobList");
        }

        /// <summary>
        /// isStopped and isFinished stay true only if every selected job matches, while isRunning
        /// is set by any one job. Example: two server jobs, one running and one not, give isRunning
        /// true and isStopped false, so Stop is on and Start, Delete, Setup and Show log are off.
        /// </summary>
        private void UpdateButtons()
        {
            Job[] collectionJobs = GetSelectedJobs();
            bool isRunning = false;
            bool isStopped = true;
            bool isFinished = true;
            bool isMasterJob = false;
            bool isTempJob = false;

            // With nothing selected the master-job branch is reused to switch every button off.
            if (collectionJobs.Length == 0)
            {
                isMasterJob = true;
            }
            else
            {
                foreach (Job job in collectionJobs)
                {
                    // Any job that belongs to a master job switches every button off; the loop
                    // stops there because the other flags no longer matter.
                    if (job.MasterJobId != null)
                    {
                        isMasterJob = true;
                        break;
                    }

                    // A job with a local id leaves only Stop (when a job is running) and Delete
                    // usable, unless a master-job member was also found.
                    if (JobIDGenerator.IsLocalID(job.Id))
                    {
                        isTempJob = true;
                    }

                    if (!JobHelpers.IsJobStopped(job.Status))
                    {
                        isStopped = false;
                    }

                    if (JobHelpers.IsJobRunning(job.Status))
                    {
                        isRunning = true;
                    }

                    if (!JobHelpers.IsJobFinished(job.Status))
                    {
                        isFinished = false;
                    }
                }
            }

            if (isMasterJob)
            {
                jobControlPanel1.buttonStart.Enabled = false;
                jobControlPanel1.buttonStop.Enabled = false;
                jobControlPanel1.buttonDelete.Enabled = false;
                jobControlPanel1.buttonSetup.Enabled = false;
                jobControlPanel1.buttonShowLog.Enabled = false;
            }
            else if (isTempJob)
            {
                jobControlPanel1.buttonStart.Enabled = false;
                jobControlPanel1.buttonStop.Enabled = isRunning;
                jobControlPanel1.buttonDelete.Enabled = true;
                jobControlPanel1.buttonSetup.Enabled = false;
                jobControlPanel1.buttonShowLog.Enabled = false;
            }
            else
            {
                // Start needs all selected jobs stopped and at least one not finished; Setup and
                // Show log need exactly one selected job.
                jobControlPanel1.buttonStart.Enabled = isStopped && !isFinished;
                jobControlPanel1.buttonStop.Enabled = isRunning;
                jobControlPanel1.buttonDelete.Enabled = (collectionJobs.Length > 0) && !isRunning;
                jobControlPanel1.buttonSetup.Enabled = collectionJobs.Length == 1;
                jobControlPanel1.buttonShowLog.Enabled = collectionJobs.Length == 1;
            }
        }
        
        #endregion
    }
}
