/*
 * Shows the jobs of every production unit known to the communication client in a grouped list
 * view, together with locally tracked file uploads, and offers start, stop, delete, setup and log
 * buttons for them. UpdateList removes all non-local rows and re-inserts each unit's jobs through
 * InsertJob. InsertJob either refreshes an existing row via ModifyJob or adds a new row under the
 * group that GetGroup finds or creates. Upload progress events may arrive on another thread; they
 * are marshalled onto the UI thread, turned into Job objects and fed into the same InsertJob path.
 * Button availability is recomputed from the selection by UpdateButtons, and each non-modal setup
 * dialog locks its job on the production unit until the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Publisher.Common;
using Publisher.Controls;
using Publisher.Dialogs;
using Publisher.Properties;
using Publisher.Tools;
using PoINT.Tools.Logging;
using PoINT.Core;
using PoINT.DORRODOR.Net;
using PoINT.DORRODOR.Views;


namespace Publisher.Views
{
    /// <summary>
    /// Row reads and changes lock on the listView instance itself, so that object serves as the
    /// monitor for all list mutations in this class.
    /// </summary>
    public class JobListOverviewPanel : UserControl
    {
        /// <summary>
        /// Open, non-modal setup dialogs. DisplayJobPropertiesDialog adds one per job after locking
        /// that job, RemoveDialogFromList drops it again on close, and ModifyJob walks this list to
        /// refresh the warnings.
        /// </summary>
        private List<JobOptionsDialog> _jobSetupList = new List<JobOptionsDialog>();

        /// <summary>
        /// Kept in a field so the same delegate instance is both subscribed to ProgressReported and
        /// reused for Invoke when a report arrives off the UI thread.
        /// </summary>
        private ProgressMessageEventHandler _progressMessageEventHandler;
        /// <summary>
        /// Sends start, stop and delete requests for jobs held by production units; local upload
        /// jobs are handled without it.
        /// </summary>
        private IJobList _jobListCore;

        #region Konstruktion

        /// <summary>
        /// Standardkonstruktor der Klasse JobListOverviewPanel.
        /// </summary>
        public JobListOverviewPanel()
        {
            // Must run first, because InitializeGroups and InitializeStatusIcons use the listView
            // and imageListJobStatus created here.
            InitializeComponent();
            // Adds the first group, which GetGroup falls back to when a job's production unit or
            // device can't be found.
            InitializeGroups();
            InitializeStatusIcons();

            _jobListCore = new JobListCore();

            _progressMessageEventHandler = FileTransferManager_ProgressReported;
            // From here on, each upload progress report becomes a row update via
            // FileTransferManager_ProgressReported.
            FileTransferManager.ProgressReported += _progressMessageEventHandler;
        }

        #endregion

        #region Eventbehandlung

        /// <summary>
        /// Zeigt alle Jobs oder nur die des aktuellen Benutzers an.
        /// </summary>
        /// <param name="sender">Auslösendes Objekt</param>
        /// <param name="e">Event-Argumente</param>
        private void checkBoxFilterOwnJobs_CheckedChanged(object sender, EventArgs e)
        {
            // Persists the filter choice under Config.Views so that JobOverviewListView_Load can
            // restore it on the next start.
            ApplicationSettings.WriteProfileValue("Config.Views",
                                                  "JobList.ShowOwnJobs",
                                                  checkBoxFilterOwnJobs.Checked);

            // A full rebuild is needed because InsertJob applies the filter only when adding rows;
            // rows that are already listed would otherwise stay visible.
            UpdateList();
        }

        /// <summary>
        /// Übernimmt den Fortschritt eines lokalen Uploads.
        /// </summary>
        /// <param name="sender">Auslösendes Objekt</param>
        /// <param name="e">Event-Argumente</param>
        private void FileTransferManager_ProgressReported(object sender, ProgressMessageArgs e)
        {
            // wenn Ereignis aus einem Thread gefeuert wird, der nicht
            // dem Thread gehört, in dem das Control erstellt wurde, muss
            // Invoke benutzt werden, um Kommunikation mit der UI zu erlauben.
            if (this.InvokeRequired)
            {
                // Re-enters this same handler on the UI thread through the stored delegate. The
                // return keeps the background thread from touching the list itself.
                Invoke(_progressMessageEventHandler, new object[] { sender, e });
                return;
            }

            // Each report becomes a fresh Job. If IsJobInList finds a matching row, InsertJob
            // turns the report into an update of that row instead of adding a second one.
            InsertJob(MapProgressMessageToJob(e));
        }

        /// <summary>
        /// Bereitet die ListView-Ansicht nach dem Laden auf.
        /// </summary>
        /// <param name="sender">Auslösendes Objekt</param>
        /// <param name="e">Event-Argumente</param>
        private void JobOverviewListView_Load(object sender, EventArgs e)
        {
            // Restores the column layout that StoreListDimensionsToRegistry saved under the same
            // key.
            listView.ReadStatus("JobOverviewList");

            // Setting Checked fires checkBoxFilterOwnJobs_CheckedChanged only when the value
            // actually changes, which writes the value back and fills the list. The default is to
            // show all jobs.
            checkBoxFilterOwnJobs.Checked = ApplicationSettings.GetProfileBool("Config.Views",
                                                                               "JobList.ShowOwnJobs",
                                                                               false);
        }

        /// <summary>
        /// Zeigt die Eigenschaften des gewählten Jobs an.
        /// </summary>
        /// <param name="sender">Auslösendes Objekt</param>
        /// <param name="e">Event-Argumente</param>
        private void listView_DoubleClick(object sender, EventArgs e)
        {
            // The HourGlass object is disposed once DisplayJobPropertiesDialog returns. For a
            // finished job that happens only after the modal report dialog closes.
            using (HourGlass hourGlass = new HourGlass(this))
                DisplayJobPropertiesDialog();
        }

        /// <summary>
        /// Aktualisiert die Buttons in Abhängigkeit zur Selektion.
        /// </summary>
        /// <param name="sender">Auslösendes Objekt</param>
        /// <param name="e">Event-Argumente</param>
        private void listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selection drives the button state; the rules are in UpdateButtons.
            UpdateButtons();
        }

        /// <summary>
        /// Verarbeitet die Tastendrücke auf der ListView.
        /// </summary>
        /// <param name="sender">Auslösendes Objekt</param>
        /// <param name="e">Event-Argumente</param>
        private void listView_KeyUp(object sender, KeyEventArgs e)
        {
            // Delete goes through DeleteSelectedJobs, which checks whether the Delete button is
            // enabled, so the key obeys the same rules as the button. F5 reloads the list from the
            // production units.
            if (e.KeyCode == Keys.Delete) DeleteSelectedJobs();
            else if (e.KeyCode == Keys.F5) UpdateList();
        }

        /// <summary>
        /// Löscht die gewählten Jobs.
        /// </summary>
        /// <param name="sender">Auslösendes Objekt</param>
        /// <param name="e">Event-Argumente</param>
        private void jobControlPanel1_DeleteClicked(object sender, EventArgs e)
        {
            DeleteSelectedJobs();
        }

        /// <summary>
        /// Same path as a double click on a row.
        /// </summary>
        private void jobControlPanel1_SetupClicked(object sender, EventArgs e)
        {
            using (HourGlass hourGlass = new HourGlass(this))
                DisplayJobPropertiesDialog();
        }

        /// <summary>
        /// Zeigt die Log-Datei eines Jobs an.
        /// </summary>
        /// <param name="sender">Auslösendes Objekt</param>
        /// <param name="e">Event-Argumente</param>
        private void jobControlPanel1_ShowLogClicked(object sender, EventArgs e)
        {
            ShowLogFile();
        }

        /// <summary>
        /// Startet den gewählten Job
        /// </summary>
        /// <param name="sender">Auslösendes Objekt</param>
        /// <param name="e">Event-Argumente</param>
        private void jobControlPanel1_StartClicked(object sender, EventArgs e)
        {
            try
            {
                // The whole selection is sent in one call, and local upload jobs are not split off
                // here as they are for Stop. UpdateButtons disables Start whenever a local job is
                // selected.
                using (HourGlass hourGlass = new HourGlass(this))
                    _jobListCore.ChangeJobAction(GetSelectedJobs(), JobAction.Start);
            }
            catch (PublisherException ex)
            {
                // The error text is the resource prefix, one space, and then the message mapped
                // from the exception's error code.
                Reporting.ReportError(string.Format("{0} {1}",
                                                    Resources.ErrorStartJobFailed,
                                                    Reporting.MapPublisherErrorToMessage(ex.ErrorCode)));
            }
        }

        /// <summary>
        /// Stopt den gewählten Job
        /// </summary>
        /// <param name="sender">Auslösendes Objekt</param>
        /// <param name="e">Event-Argumente</param>
        private void jobControlPanel1_StopClicked(object sender, EventArgs e)
        {
            try
            {
                using (HourGlass hourGlass = new HourGlass(this))
                {
                    List<Job> jobListLocal = new List<Job>();
                    List<Job> jobListRemote = new List<Job>();

                    // Jobs with a local ID are uploads, which are aborted through
                    // FileTransferManager; the rest are stopped through _jobListCore.
                    foreach (Job job in GetSelectedJobs())
                    {
                        if (JobIDGenerator.IsLocalID(job.Id))
                            jobListLocal.Add(job);
                        else
                            jobListRemote.Add(job);
                    }

                    foreach (Job job in jobListLocal)
                        FileTransferManager.AbortTransfer(job.Id);

                    // Called even when no remote job is selected, in which case an empty array is
                    // passed.
                    _jobListCore.ChangeJobAction(jobListRemote.ToArray(), JobAction.Stop);
                }
            }
            catch (PublisherException ex)
            {
                Reporting.ReportError(string.Format("{0} {1}",
                                                    Resources.ErrorStopJobFailed,
                                                    Reporting.MapPublisherErrorToMessage(ex.ErrorCode)));
            }
        }

        /// <summary>
        /// Wird ausgelöst nachdem der Einstellungsdialog geschlossen wurde.
        /// </summary>
        /// <param name="sender">Auslösendes Objekt</param>
        /// <param name="e">Event-Argumente</param>
        private void SetupDialog_Closed(object sender, EventArgs e)
        {
            // This handler is subscribed only for JobOptionsDialog instances, in
            // DisplayJobPropertiesDialog.
            JobOptionsDialog jobSetupDialog = sender as JobOptionsDialog;

            // Only an OK result sends the edited job back to its unit; any other result just
            // releases the lock below.
            if (jobSetupDialog.DialogResult == DialogResult.OK)
            {
                try
                {
                    IProductionUnit productionUnit = null;

                    using (HourGlass hourGlass = new HourGlass(this))
                    {
                        // The dialog's Job is used both to find its production unit and as the
                        // modified job. If no unit is found, the change is dropped without a
                        // message.
                        productionUnit = CommunicationClient.GetInstance().GetProductionUnitById(jobSetupDialog.Job);

                        if (productionUnit != null)
                            productionUnit.ModifyJob(jobSetupDialog.Job);
                    }
                }
                catch (PublisherException ex)
                {
                    Reporting.ReportError(string.Format("{0} {1}",
                                                        Resources.ErrorModifyJobFailed,
                                                        Reporting.MapPublisherErrorToMessage(ex.ErrorCode)));
                }
            }

            // Runs for every dialog result and also after a failed modify, so the job lock is
            // always attempted to be released and the dialog leaves _jobSetupList.
            RemoveDialogFromList(jobSetupDialog);
        }

        #endregion

        #region Öffentliche Methoden

        /// <summary>
        /// Aktualisiert den angegebenen Job in der ListView.
        /// </summary>
        /// <param name="job">Job, der aktualisiert werden soll</param>
        public void ModifyJob(Job job)
        {
            // A null job is ignored entirely, including the dialog warnings and the button
            // refresh.
            if (job != null)
            {
                lock (listView)
                {
                    foreach (ListItem listViewItem in listView.Items)
                    {
                        // Only the first matching row is updated. Its group is looked up again
                        // from the job, so the row lands in the group of the unit that currently
                        // holds the job.
                        if (listViewItem.Tag.IsSame(job))
                        {
                            JobListTools.UpdateListItemFromJob(listViewItem, job, GetGroup(job));
                            break;
                        }
                    }
                }

                // Warnings für alle geöffneten Einstellungsdialoge darstellen
                foreach (JobOptionsDialog jobSetupDialog in _jobSetupList)
                    jobSetupDialog.DisplayWarningPanel(job);

                // The updated job may have changed status, so button availability is recomputed
                // for the current selection.
                UpdateButtons();
            }
        }

        /// <summary>
        /// Fügt den angegebenen Job in die ListView ein.
        /// </summary>
        /// <param name="job">Job, der eingefügt werden soll</param>
        public void InsertJob(Job job)
        {
            // An index of -1 means the row is appended at the end.
            InsertJob(job, -1);
        }
        
        /// <summary>
        /// Fügt einen neuen Job in die List in eine ProductionUnit ein.
        /// </summary>
        /// <param name="job">Job, der eingefügt werden soll</param>
        /// <param name="index">Index an dem der Job einzufügen ist</param>
        public void InsertJob(Job job, int index)
        {
            // An index of -1 appends the row; any other value is handed to Items.Insert as the
            // position.
            if (job != null)
            {
                // Monitor locks are re-entrant for the same thread, so the nested locks taken in
                // IsJobInList and ModifyJob don't block here.
                lock (listView)
                {
                    if (IsJobInList(job))
                    {
                        // Job existiert bereits in der Liste
                        ModifyJob(job);
                    }
                    else
                    {
                        // Job in die Liste aufnehmen.
                        // In Abhängigkeit von der Einstellung gegebenenfalls nur eigene Jobs einfügen.
                        if (!checkBoxFilterOwnJobs.Checked || job.IsJobOwnedByCurrentUser())
                        {
                            // Jobs rejected by the own-jobs filter get no row. Any exception while
                            // building or placing the item makes the panel rebuild the whole list
                            // through UpdateList.
                            try
                            {
                                // die für diesen Job verantwortliche Production Unit suchen um entsprechende Gruppe zu finden
                                if (index == -1) listView.Items.Add(JobListTools.GetListViewItemFromJob(job, GetGroup(job)));
                                else listView.Items.Insert(index, JobListTools.GetListViewItemFromJob(job, GetGroup(job)));
                            }
                            catch
                            {
                                // Aktualisieren der Anzeige, da es wahrscheinlich Änderungen im Layzout gab
                                UpdateList();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Entfernt den Job mit der angegebenen Job-ID aus der Liste.
        /// </summary>
        /// <param name="jobID">Job-ID des Jobs, der entfernt werden soll</param>
        internal void RemoveJob(JobId jobID)
        {
            // Matches rows by job ID rather than by IsSame, and skips rows whose tag is null.
            lock (listView)
            {
                foreach (ListItem listViewItem in listView.Items)
                {
                    if (listViewItem.Tag != null)
                    {
                        Job job = listViewItem.Tag as Job;

                        if (job.Id.IsEqual(jobID))
                            listView.Items.Remove(listViewItem);
                    }
                }
            }
        }

        /// <summary>
        /// Speichert die Darstellung der Jobliste.
        /// </summary>
        public void StoreListDimensionsToRegistry()
        {
            // Saves the column layout under the key that JobOverviewListView_Load reads back.
            listView.WriteStatus("JobOverviewList");
        }

        /// <summary>
        /// Aktualisiert den Inhalt der ListView.
        /// </summary>
        public void UpdateList()
        {
            IProductionUnit[] productionUnits;

            using (HourGlass hourGlass = new HourGlass(this))
            {
                // Local upload rows are kept, since they don't come from the production units
                // queried below; all other rows are removed before re-fetching.
                RemoveAllProductionUnitJobs();

                productionUnits = CommunicationClient.GetInstance().ProductionUnits;

                // A null unit array leaves the list holding only the local rows.
                if (productionUnits != null)
                {
                    foreach (IProductionUnit productionUnit in productionUnits)
                    {
                        foreach (Job job in productionUnit.Jobs)
                        {
                            // InsertJob applies the own-jobs filter and the grouping to each job.
                            InsertJob(job);
                        }
                    }
                }
            }
        }

        #endregion

        #region Private Implementation

        /// <summary>
        /// Zeigt die Eigenschaften des gewählten Jobs an.
        /// </summary>
        private void DisplayJobPropertiesDialog()
        {
            // Only the first selected job is used.
            Job[] jobs = GetSelectedJobs();

            // Finished jobs get the modal report dialog instead of the setup dialog. Running jobs
            // open the setup dialog read-only, and all other jobs open it editable.
            if (jobs[0].Status == JobStatus.Finished)
            {
                JobReportDialog jobReportDialog = new JobReportDialog(jobs[0]);
                jobReportDialog.ShowDialog();
            }
            else if (jobs[0].Status.IsJobRunning())
                DisplayJobPropertiesDialog(jobs[0], true);
            else
                DisplayJobPropertiesDialog(jobs[0], false);
        }

        /// <summary>
        /// Opens at most one setup dialog per job. If a dialog whose Job compares equal with == is
        /// already open, it is brought to front. Otherwise the job is locked on its production unit
        /// before a new non-modal dialog is shown.
        /// </summary>
        private void DisplayJobPropertiesDialog(Job job, bool writeProtected)
        {
            if (job != null)
            {
                JobOptionsDialog jobSetupDialog = null;

                // wurde für den Job bereits ein Einstellungsfenster geöffnet?
                foreach (JobOptionsDialog setupDialog in _jobSetupList)
                {
                    if (job == setupDialog.Job)
                    {
                        jobSetupDialog = setupDialog;
                        setupDialog.BringToFront();
                    }
                }

                // Jobeinstellungen anzeigen
                if (jobSetupDialog == null)
                {
                    IProductionUnit productionUnit = CommunicationClient.GetInstance().GetProductionUnitById(job);

                    if (productionUnit != null)
                    {
                        // If the unit refuses the lock, the user is warned that the job is already
                        // being edited. If no unit is found, nothing happens.
                        if (productionUnit.LockJob(job))
                        {
                            jobSetupDialog = new JobOptionsDialog(job, writeProtected);
                            // Subscribed before Show, so closing the dialog reaches
                            // SetupDialog_Closed, which unlocks the job and removes the dialog
                            // from _jobSetupList.
                            jobSetupDialog.Closed += SetupDialog_Closed;
                            _jobSetupList.Add(jobSetupDialog);
                            jobSetupDialog.Show();
                        }
                        else
                            Reporting.ReportWarning(Resources.IDS_WARNING_JOB_IS_EDITING);
                    }
                }
            }
        }

        /// <summary>
        /// Legt die Standardgruppe in der ListView an.
        /// </summary>
        protected void InitializeGroups()
        {
            // This first group is the fallback that GetGroup returns for jobs without a known unit
            // or device.
            listView.Groups.Add(new ListViewGroup(Resources.IDS_GROUP_IMAGECREATION));
        }

        /// <summary>
        /// Erzeugt die Liste der Job-Status-Icons.
        /// </summary>
        private void InitializeStatusIcons()
        {
            // AddStrip cuts the bitmap into images of the ImageList's ImageSize width, one image
            // per index.
            imageListJobStatus.Images.AddStrip(Resources.JobStatusList);
        }

        /// <summary>
        /// Prüft ob sich ein Job bereits in der ListView der Jobs befindet.
        /// </summary>
        /// <param name="job">Zu prüfender Job</param>
        /// <returns>true: Job bereits in der Jobliste vorhanden, false: Job nicht vorhanden</returns>
        private bool IsJobInList(Job job)
        {
            bool blnJobExists = false;

            lock (listView)
            {
                foreach (ListItem item in listView.Items)
                {
                    // Rows with a null tag never count as a match.
                    if (item.Tag != null && item.Tag.IsSame(job))
                    {
                        blnJobExists = true;
                        break;
                    }
                }
            }

            return blnJobExists;
        }

        /// <summary>
        /// Entfernt alle Jobs, außer lokalen Jobs, aus der ListView.
        /// </summary>
        private void RemoveAllProductionUnitJobs()
        {
            lock (listView)
            {
                foreach (ListItem item in listView.Items)
                {
                    // Only rows whose job has a local ID stay in the list.
                    if (!JobIDGenerator.IsLocalID(item.Tag.Id))
                        listView.Items.Remove(item);
                }
            }
        }

        /// <summary>
        /// Liefert die zum Job gehörende Production Unit in Form einer ListViewGroup.
        /// </summary>
        /// <param name="job">Job, für den Production Unit gesucht werden soll</param>
        /// <returns>ListViewGroup zum Job oder null, wenn kein Job angegeben wurde</returns>
        protected ListViewGroup GetGroup(Job job)
        {
            // Groups are matched by the production unit stored in their Tag. A unit seen for the
            // first time gets a new group titled with its device's FullName, and this method never
            // removes groups.
            ListViewGroup listViewGroupResult = null;

            if (job != null)
            {
                IProductionUnit productionUnit = CommunicationClient.GetInstance().GetProductionUnitById(job);

                // A unit without a device gets no group of its own and falls back to the first
                // group.
                if (productionUnit != null && productionUnit.Device != null)
                {
                    // suchen nach einer passenden Group in der ListView
                    // (ProductionUnits können entfernt worden sein und wurden nicht aus der Anzeige gelöscht)
                    foreach (ListViewGroup listViewGroup in listView.Groups)
                    {
                        IProductionUnit pu = listViewGroup.Tag as IProductionUnit;

                        if (pu != null && pu.IsEqual(productionUnit))
                        {
                            listViewGroupResult = listViewGroup;
                            break;
                        }
                    }

                    // für die ProductionUnit gibt es noch keine Gruppe; neue Gruppe anlegen
                    if (listViewGroupResult == null)
                    {
                        listViewGroupResult = new ListViewGroup(productionUnit.Device.FullName);
                        listViewGroupResult.Tag = productionUnit;
                        listView.Groups.Add(listViewGroupResult);
                    }
                }
            }

            // im Fehlerfall die erste Gruppe nehmen
            if (listViewGroupResult == null && listView.Groups.Count > 0)
                listViewGroupResult = listView.Groups[0];

            // The result is null only when no group was found and the list view has no groups at
            // all. Otherwise the fallback is Groups[0], the group added by InitializeGroups.
            return listViewGroupResult;
        }

        /// <summary>
        /// Löscht die gewählten Jobs.
        /// </summary>
        private void DeleteSelectedJobs()
        {
            // Does nothing while the Delete button is disabled, for example with no selection,
            // with a merged job selected, or with a running job among remote jobs.
            if (jobControlPanel1.buttonDelete.Enabled)
            {
                DialogResult result = MessageBox.Show(Resources.IDS_QUESTION_DELETE_JOB,
                                                      Resources.TitleDeleteJob,
                                                      MessageBoxButtons.YesNo,
                                                      MessageBoxIcon.Question);
                
                if (result == DialogResult.Yes)
                {
                    using (HourGlass hourGlass = new HourGlass(this))
                    {
                        try
                        {
                            // An ArgumentException is reported as server not found. Both error
                            // paths reload the list afterwards, so the rows are rebuilt from what
                            // the units report.
                            _DeleteSelectedJobs();
                        }
                        catch (ArgumentException)
                        {
                            Reporting.ReportError(Resources.ErrorDeleteJobFailed,
                                                  Resources.IDS_ERROR_REMOVE_JOB_FAILED,
                                                  Resources.ErrorServerNotFound);

                            UpdateList();
                        }
                        catch (PublisherException ex)
                        {
                            Reporting.ReportError(Resources.ErrorDeleteJobFailed,
                                                  Resources.IDS_ERROR_REMOVE_JOB_FAILED,
                                                  Reporting.MapPublisherErrorToMessage(ex.ErrorCode));

                            UpdateList();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rows of local jobs are removed from the list directly. Remote jobs are deleted through
        /// _jobListCore, and their rows are not touched here.
        /// </summary>
        private void _DeleteSelectedJobs()
        {
            // Jobs löschen, die auf dem jeweiligen Server hinterlegt sind
            List<Job> lstLocalJobs = new List<Job>();
            List<Job> lstRemoteJobs = new List<Job>();

            foreach (Job job in GetSelectedJobs())
            {
                if (JobIDGenerator.IsLocalID(job.Id))
                    lstLocalJobs.Add(job);
                else
                    lstRemoteJobs.Add(job);
            }

            // Local Jobs nehmen wir sofort aus der List.
            foreach (Job job in lstLocalJobs)
            {
                // Die jobs, die das Tag proptery vom Typ Job auf gefüllt haben,
                // werden aus der List genommen
                lock (listView)
                {
                    // The break right after the removal keeps the loop from enumerating the
                    // collection after it has changed.
                    foreach (ListItem item in this.listView.Items)
                    {
                        if (item.Tag.IsSame(job))
                        {
                            listView.Items.Remove(item);
                            break;
                        }
                    }
                }
            }

            // Called even with an empty array when only local jobs were selected.
            this._jobListCore.DeleteJobs(lstRemoteJobs.ToArray());
        }

        /// <summary>
        /// Liefert alle aktuell in der ListView gewählten Jobs zurück.
        /// </summary>
        /// <returns>Array der gewählten Jobs</returns>
        private Job[] GetSelectedJobs()
        {
            List<Job> selectedJobs = new List<Job>();

            lock (listView)
            {
                // Order follows SelectedItems, which is ascending row index, so jobs[0] elsewhere
                // is the topmost selected row.
                foreach (ListItem item in listView.SelectedItems)
                    selectedJobs.Add(item.Tag);
            }
            return selectedJobs.ToArray();
        }

        /// <summary>
        /// Entfernt einen geschlossenen Einstellungsdialog aus der Liste.
        /// </summary>
        private void RemoveDialogFromList(JobOptionsDialog jobSetupDialog)
        {
            if (jobSetupDialog != null)
            {
                // Fenster wird gleich geschlossen, daher den Job entsperren
                try
                {
                    // Any failure here, including a missing unit, is only logged, so the dialog is
                    // still removed from _jobSetupList below.
                    IProductionUnit productionUnit = CommunicationClient.GetInstance().GetProductionUnitById(jobSetupDialog.Job);
                    productionUnit.UnlockJob(jobSetupDialog.Job);
                }
                catch (Exception)
                {
                    Reporting.WriteLogMessage(LogType.Error,
                                              LogLevel.Error,
                                              MessageID.ErrorUnlockJobFailed);
                }
                _jobSetupList.Remove(jobSetupDialog);
            }
        }

        /// <summary>
        /// Zeigt die Log-Datei des aktuellen Jobs an.
        /// </summary>
        private void ShowLogFile()
        {
            using (HourGlass hourGlass = new HourGlass(this))
            {
                Job[] jobs = GetSelectedJobs();

                // The log is shown only when exactly one job is selected; any other count does
                // nothing.
                if (jobs.Length == 1)
                {
                    try
                    {
                        LogFileManager.ShowJobLog(jobs[0]);
                    }
                    catch (PublisherException ex)
                    {
                        Reporting.ReportError(string.Format("{0} {1}",
                                                            Resources.ErrorOpenLogFileFailed,
                                                            Reporting.MapPublisherErrorToMessage(ex.ErrorCode)));
                    }
                }
            }
        }

        /// <summary>
        /// Ermittelt anhand der Selektion welche Buttons verfügbar sind.
        /// </summary>
        private void UpdateButtons()
        {
            // Example: two remote jobs are selected, one running and one stopped. Running is set
            // and Stopped is cleared, so Start is off, Stop is on, Delete is off because a job is
            // running, and Setup and Log are off because two rows are selected.
            Job[] jobs = GetSelectedJobs();

            // Checking of job types
            bool blnRunning = false;
            // Stopped and Completed start true and are cleared by any selected job that isn't
            // stopped or finished. Running and LocalJob start false and are set by any matching
            // job.
            bool blnStopped = true;
            bool blnCompleted = true;
            bool blnMergedJob = false;
            bool blnLocalJob = false;

            // Check for selected mergedJob
            if (jobs.Length == 0)
            {
                // With nothing selected, the merged-job branch is reused to disable every button.
                blnMergedJob = true;
            }
            else
            {
                foreach (Job job in jobs)
                {
                    // Mergedjobs für diese Jobs können nur gelöscht werden
                    if (job.MasterJobId != null)
                    {
                        // A job with a MasterJobId disables all buttons and ends the scan, so
                        // flags from later jobs are not gathered.
                        blnMergedJob = true;
                        break;
                    }

                    if (JobIDGenerator.IsLocalID(job.Id)) blnLocalJob = true;
                    if (!job.Status.IsJobStopped()) blnStopped = false;
                    if (job.Status.IsJobRunning()) blnRunning = true;
                    if (!job.Status.IsJobFinished()) blnCompleted = false;
                }
            }
            
            if (blnMergedJob)
            {
                jobControlPanel1.buttonStart.Enabled = false;
                jobControlPanel1.buttonStop.Enabled = false;
                jobControlPanel1.buttonDelete.Enabled = false;
                jobControlPanel1.buttonSetup.Enabled = false;
                jobControlPanel1.buttonShowLog.Enabled = false;

            }
            else if (blnLocalJob)
            {
                // Any local upload in the selection allows only Delete, plus Stop while a job is
                // running; upload rows get no setup or log here.
                jobControlPanel1.buttonStart.Enabled = false;
                jobControlPanel1.buttonStop.Enabled = blnRunning;
                jobControlPanel1.buttonDelete.Enabled = true;
                jobControlPanel1.buttonSetup.Enabled = false;
                jobControlPanel1.buttonShowLog.Enabled = false;
            }
            else
            {
                // Start needs every job stopped and at least one job not finished. Delete needs a
                // selection with no running job, and Setup and Log need exactly one job.
                jobControlPanel1.buttonStart.Enabled = blnStopped && !blnCompleted;
                jobControlPanel1.buttonStop.Enabled = blnRunning;
                jobControlPanel1.buttonDelete.Enabled = jobs.Length > 0 && !blnRunning;
                jobControlPanel1.buttonSetup.Enabled = jobs.Length == 1;
                jobControlPanel1.buttonShowLog.Enabled = jobs.Length == 1;
            }
        }

        /// <summary>
        /// Wandelt das ProgressMessageArgs-Objekt in ein Job-Objekt um.
        /// </summary>
        /// <param name="e">Umzuwandelndes Objekt</param>
        /// <returns>Umgewandeltes Job-Objekt</returns>
        private Job MapProgressMessageToJob(ProgressMessageArgs e)
        {
            // The report's Id is converted to int for the Job constructor. InsertJob then matches
            // this new Job against existing rows with IsSame.
            Job job = new Job((int)e.Id);

            job.ImageFile = e.FileName;
            job.CustomMessage = e.Message;
            job.Type = e.Type;
            job.CreationTime = e.CreationTime;
            // PercentDone is cast to uint and becomes the job's total progress.
            job.TotalProgress = (uint)e.PercentDone;
            job.ExecutionError = MapStatusToError(e.Status);
            job.Status = MapStatus(e.Status);

            return job;
        }

        /// <summary>
        /// Mapt den Übertragungsstatus auf den Jobstatus.
        /// </summary>
        /// <param name="transferStatus">Zu mappender Übertragungsstatus</param>
        /// <returns>Gemappter Jobstatus</returns>
        private JobStatus MapStatus(TransferStatus transferStatus)
        {
            // Continue maps to RecordingInProgress, Complete to Standby and Failed to Failed; any
            // other transfer status keeps the default Stopped.
            JobStatus status = JobStatus.Stopped;

            switch (transferStatus)
            {
                case TransferStatus.Continue:
                    status = JobStatus.RecordingInProgress;
                    break;
                case TransferStatus.Complete:
                    status = JobStatus.Standby;
                    break;
                case TransferStatus.Failed:
                    status = JobStatus.Failed;
                    break;
            }

            return status;
        }

        /// <summary>
        /// Mapt den Übertragungsstatus auf den Joberror.
        /// </summary>
        /// <param name="transferStatus">Zu mappender Übertragungsstatus</param>
        /// <returns>Gemappter Joberror</returns>
        private ExecutionError MapStatusToError(TransferStatus transferStatus)
        {
            // Continue maps to NoError, Complete to Cancelled and Failed to Syntax; any other
            // status also yields Syntax through the default.
            ExecutionError error = ExecutionError.Syntax;

            switch (transferStatus)
            {
                case TransferStatus.Continue:
                    error = ExecutionError.NoError;
                    break;
                case TransferStatus.Complete:
                    error = ExecutionError.Cancelled;
                    break;
                case TransferStatus.Failed:
                    error = ExecutionError.Syntax;
                    break;
            }

            return error;
        }
        #endregion

        #region Komponenten-Designer

        /// <summary>
        /// Created in InitializeComponent and released in Dispose. imageListJobStatus is created
        /// with this container, so it is disposed along with it.
        /// </summary>
        private IContainer components;
        private Label labelTitle;
        private ColumnHeader columnHeaderProgress;
        private ColumnHeader columnHeaderMessage;
        private ImageList imageListJobStatus;
        private CheckBox checkBoxFilterOwnJobs;
        private Panel panelTitel;
        private Label labelSubtitle;
        private ColumnHeader columnHeaderCreationTime;
        private ColumnHeader columnHeaderOwner;
        private Panel panelContent;
        private ColumnHeader columnHeaderJob;
        private ColumnHeader columnHeaderType;
        /// <summary>
        /// The project's own list view type, not the Windows Forms one; it provides ReadStatus and
        /// WriteStatus for saving and restoring the layout.
        /// </summary>
        private PoINT.DORRODOR.Views.ListView listView;
        /// <summary>
        /// Hosts the Start, Stop, Delete, Setup and ShowLog buttons. UpdateButtons sets their
        /// Enabled state, and InitializeComponent wires their click events.
        /// </summary>
        private JobControlPanel jobControlPanel1;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">true, wenn verwaltete Ressourcen gelöscht werden sollen</param>
        protected override void Dispose(bool disposing)
        {
            // components stays null if InitializeComponent never ran, so it is disposed only when
            // present.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Texts, sizes and positions come from the panel's resource file through ApplyResources.
        /// The handlers for the list view, the checkbox, the control panel and the Load event are
        /// all wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(JobListOverviewPanel));
            this.labelTitle = new Label();
            this.imageListJobStatus = new ImageList(this.components);
            this.checkBoxFilterOwnJobs = new CheckBox();
            this.panelTitel = new Panel();
            this.labelSubtitle = new Label();
            this.panelContent = new Panel();
            this.listView = new PoINT.DORRODOR.Views.ListView();
            this.columnHeaderJob = new ColumnHeader();
            this.columnHeaderType = new ColumnHeader();
            this.columnHeaderOwner = new ColumnHeader();
            this.columnHeaderCreationTime = new ColumnHeader();
            this.columnHeaderProgress = new ColumnHeader();
            this.columnHeaderMessage = new ColumnHeader();
            this.jobControlPanel1 = new JobControlPanel();
            this.panelTitel.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.AccessibleDescription = null;
            this.labelTitle.AccessibleName = null;
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.BackColor = Color.Transparent;
            this.labelTitle.Name = "labelTitle";
            // 
            // imageListJobStatus
            // 
            this.imageListJobStatus.ColorDepth = ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageListJobStatus, "imageListJobStatus");
            this.imageListJobStatus.TransparentColor = Color.Transparent;
            // 
            // checkBoxFilterOwnJobs
            // 
            this.checkBoxFilterOwnJobs.AccessibleDescription = null;
            this.checkBoxFilterOwnJobs.AccessibleName = null;
            resources.ApplyResources(this.checkBoxFilterOwnJobs, "checkBoxFilterOwnJobs");
            this.checkBoxFilterOwnJobs.BackgroundImage = null;
            this.checkBoxFilterOwnJobs.Font = null;
            this.checkBoxFilterOwnJobs.Name = "checkBoxFilterOwnJobs";
            this.checkBoxFilterOwnJobs.UseVisualStyleBackColor = true;
            this.checkBoxFilterOwnJobs.CheckedChanged += new EventHandler(this.checkBoxFilterOwnJobs_CheckedChanged);
            // 
            // panelTitel
            // 
            this.panelTitel.AccessibleDescription = null;
            this.panelTitel.AccessibleName = null;
            resources.ApplyResources(this.panelTitel, "panelTitel");
            this.panelTitel.BackColor = Color.WhiteSmoke;
            this.panelTitel.BackgroundImage = null;
            this.panelTitel.Controls.Add(this.labelTitle);
            this.panelTitel.Controls.Add(this.labelSubtitle);
            this.panelTitel.Font = null;
            this.panelTitel.Name = "panelTitel";
            // 
            // labelSubtitle
            // 
            this.labelSubtitle.AccessibleDescription = null;
            this.labelSubtitle.AccessibleName = null;
            resources.ApplyResources(this.labelSubtitle, "labelSubtitle");
            this.labelSubtitle.BackColor = Color.WhiteSmoke;
            this.labelSubtitle.FlatStyle = FlatStyle.System;
            this.labelSubtitle.Font = null;
            this.labelSubtitle.Name = "labelSubtitle";
            // 
            // panelContent
            // 
            this.panelContent.AccessibleDescription = null;
            this.panelContent.AccessibleName = null;
            resources.ApplyResources(this.panelContent, "panelContent");
            this.panelContent.BackgroundImage = null;
            this.panelContent.Controls.Add(this.listView);
            this.panelContent.Font = null;
            this.panelContent.Name = "panelContent";
            // 
            // listView
            // 
            this.listView.AccessibleDescription = null;
            this.listView.AccessibleName = null;
            resources.ApplyResources(this.listView, "listView");
            this.listView.BackgroundImage = null;
            this.listView.Columns.AddRange(new ColumnHeader[] {
                this.columnHeaderJob,
                this.columnHeaderType,
                this.columnHeaderOwner,
                this.columnHeaderCreationTime,
                this.columnHeaderProgress,
                this.columnHeaderMessage});
            this.listView.Font = null;
            this.listView.FullRowSelect = true;
            this.listView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.listView.HideSelection = false;
            this.listView.Name = "listView";
            this.listView.SmallImageList = this.imageListJobStatus;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = View.Details;
            this.listView.SelectedIndexChanged += new EventHandler(this.listView_SelectedIndexChanged);
            this.listView.DoubleClick += new EventHandler(this.listView_DoubleClick);
            this.listView.KeyUp += new KeyEventHandler(this.listView_KeyUp);
            // 
            // columnHeaderJob
            // 
            resources.ApplyResources(this.columnHeaderJob, "columnHeaderJob");
            // 
            // columnHeaderType
            // 
            resources.ApplyResources(this.columnHeaderType, "columnHeaderType");
            // 
            // columnHeaderOwner
            // 
            resources.ApplyResources(this.columnHeaderOwner, "columnHeaderOwner");
            // 
            // columnHeaderCreationTime
            // 
            resources.ApplyResources(this.columnHeaderCreationTime, "columnHeaderCreationTime");
            // 
            // columnHeaderProgress
            // 
            resources.ApplyResources(this.columnHeaderProgress, "columnHeaderProgress");
            // 
            // columnHeaderMessage
            // 
            resources.ApplyResources(this.columnHeaderMessage, "columnHeaderMessage");
            // 
            // jobControlPanel1
            // 
            this.jobControlPanel1.AccessibleDescription = null;
            this.jobControlPanel1.AccessibleName = null;
            resources.ApplyResources(this.jobControlPanel1, "jobControlPanel1");
            this.jobControlPanel1.BackColor = Color.White;
            this.jobControlPanel1.BackgroundImage = null;
            this.jobControlPanel1.Font = null;
            this.jobControlPanel1.Name = "jobControlPanel1";
            this.jobControlPanel1.StartClicked += new EventHandler(this.jobControlPanel1_StartClicked);
            this.jobControlPanel1.SetupClicked += new EventHandler(this.jobControlPanel1_SetupClicked);
            this.jobControlPanel1.StopClicked += new EventHandler(this.jobControlPanel1_StopClicked);
            this.jobControlPanel1.DeleteClicked += new EventHandler(this.jobControlPanel1_DeleteClicked);
            this.jobControlPanel1.ShowLogClicked += new EventHandler(this.jobControlPanel1_ShowLogClicked);
            // 
            // JobListOverviewPanel
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.checkBoxFilterOwnJobs);
            this.Controls.Add(this.panelTitel);
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.jobControlPanel1);
            this.Font = null;
            this.Name = "JobListOverviewPanel";
            this.Load += new EventHandler(this.JobOverviewListView_Load);
            this.panelTitel.ResumeLayout(false);
            this.panelTitel.PerformLayout();
            this.panelContent.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
