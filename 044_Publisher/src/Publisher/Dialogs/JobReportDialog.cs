/*
 * Fills a report list once, when the dialog is built: the given job first, then each part job
 * whose MasterJobId equals its Id. Part jobs are found by scanning the jobs of every production
 * unit that the CommunicationClient instance lists, so one held by a unit not listed there is left
 * out. CreateItem turns each job into a row with its status icon, unit name, counts and end time,
 * and keeps the job in the row's Tag. The list is not refreshed while the dialog is open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PoINT.DORRODOR.Net;
using PoINT.DORRODOR.Views;

namespace Publisher.Dialogs
{
	/// <summary>
	/// Reports what a job has produced: one row for the job and one for each of its part jobs
	/// that a production unit of the connected servers holds, with the status icon of the job
	/// list.
	/// </summary>
	public class JobReportDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panelTitle;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Label labelSubtitle;
		private System.Windows.Forms.ListView listViewJobs;
		private System.Windows.Forms.ColumnHeader columnHeaderJob;
		private System.Windows.Forms.ColumnHeader columnHeaderServer;
		private System.Windows.Forms.ColumnHeader columnHeaderProduced;
		private System.Windows.Forms.ColumnHeader columnHeaderFailed;
		private System.Windows.Forms.ColumnHeader columnHeaderFinished;
		private System.Windows.Forms.ImageList imageListJobStatus;
		private System.Windows.Forms.Panel panelBottom;
		private System.Windows.Forms.Button buttonClose;
		private System.ComponentModel.IContainer components;

		public JobReportDialog(Job job)
		{
			if (job == null)
			{
				throw new ArgumentNullException("job");
			}

			//
			// Required designer support
			//
			InitializeComponent();

			// AddStrip cuts the strip into images of the list's ImageSize, as in the job lists.
			imageListJobStatus.Images.AddStrip(Properties.Resources.JobStatusList);

			// The subtitle from resources is a format string; {0} becomes the job number.
			labelSubtitle.Text = string.Format(Program.NumberFormat, labelSubtitle.Text, job.Id.JobNumber);

			// The given job is listed even when no unit holds it, and comes before any part job.
			listViewJobs.Items.Add(CreateItem(job));
			foreach (IProductionUnit productionUnit in CommunicationClient.GetInstance().ProductionUnits)
			{
				foreach (Job partJob in productionUnit.Jobs)
				{
					// Jobs with no master are skipped before IsEqual is called on their
					// MasterJobId.
					if (partJob.MasterJobId != null && partJob.MasterJobId.IsEqual(job.Id))
					{
						listViewJobs.Items.Add(CreateItem(partJob));
					}
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components owns the image list, so disposing the form frees the status images too.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobReportDialog));
			this.panelTitle = new System.Windows.Forms.Panel();
			this.labelSubtitle = new System.Windows.Forms.Label();
			this.labelTitle = new System.Windows.Forms.Label();
			this.listViewJobs = new System.Windows.Forms.ListView();
			this.columnHeaderJob = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.columnHeaderServer = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.columnHeaderProduced = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.columnHeaderFailed = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.columnHeaderFinished = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.imageListJobStatus = new System.Windows.Forms.ImageList(this.components);
			this.panelBottom = new System.Windows.Forms.Panel();
			this.buttonClose = new System.Windows.Forms.Button();
			this.panelTitle.SuspendLayout();
			this.panelBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelTitle
			// 
			resources.ApplyResources(this.panelTitle, "panelTitle");
			this.panelTitle.BackColor = System.Drawing.Color.WhiteSmoke;
			this.panelTitle.Controls.Add(this.labelSubtitle);
			this.panelTitle.Controls.Add(this.labelTitle);
			this.panelTitle.Name = "panelTitle";
			// 
			// labelSubtitle
			// 
			resources.ApplyResources(this.labelSubtitle, "labelSubtitle");
			this.labelSubtitle.Name = "labelSubtitle";
			// 
			// labelTitle
			// 
			resources.ApplyResources(this.labelTitle, "labelTitle");
			this.labelTitle.Name = "labelTitle";
			// 
			// listViewJobs
			// 
			resources.ApplyResources(this.listViewJobs, "listViewJobs");
			this.listViewJobs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeaderJob,
			this.columnHeaderServer,
			this.columnHeaderProduced,
			this.columnHeaderFailed,
			this.columnHeaderFinished});
			this.listViewJobs.FullRowSelect = true;
			this.listViewJobs.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listViewJobs.HideSelection = false;
			this.listViewJobs.MultiSelect = false;
			this.listViewJobs.Name = "listViewJobs";
			this.listViewJobs.SmallImageList = this.imageListJobStatus;
			this.listViewJobs.UseCompatibleStateImageBehavior = false;
			this.listViewJobs.View = System.Windows.Forms.View.Details;
			// 
			// columnHeaderJob
			// 
			resources.ApplyResources(this.columnHeaderJob, "columnHeaderJob");
			// 
			// columnHeaderServer
			// 
			resources.ApplyResources(this.columnHeaderServer, "columnHeaderServer");
			// 
			// columnHeaderProduced
			// 
			resources.ApplyResources(this.columnHeaderProduced, "columnHeaderProduced");
			// 
			// columnHeaderFailed
			// 
			resources.ApplyResources(this.columnHeaderFailed, "columnHeaderFailed");
			// 
			// columnHeaderFinished
			// 
			resources.ApplyResources(this.columnHeaderFinished, "columnHeaderFinished");
			// 
			// imageListJobStatus
			// 
			this.imageListJobStatus.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			resources.ApplyResources(this.imageListJobStatus, "imageListJobStatus");
			this.imageListJobStatus.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// panelBottom
			// 
			resources.ApplyResources(this.panelBottom, "panelBottom");
			this.panelBottom.BackColor = System.Drawing.Color.WhiteSmoke;
			this.panelBottom.Controls.Add(this.buttonClose);
			this.panelBottom.Name = "panelBottom";
			// 
			// buttonClose
			// 
			resources.ApplyResources(this.buttonClose, "buttonClose");
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonClose.Name = "buttonClose";
			// 
			// JobReportDialog
			// 
			this.AcceptButton = this.buttonClose;
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = this.buttonClose;
			this.Controls.Add(this.listViewJobs);
			this.Controls.Add(this.panelBottom);
			this.Controls.Add(this.panelTitle);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "JobReportDialog";
			this.ShowInTaskbar = false;
			this.panelTitle.ResumeLayout(false);
			this.panelBottom.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// A job without an end time leaves the last column empty; a unit that is gone leaves the
		/// server column empty.
		/// </summary>
		private static ListViewItem CreateItem(Job job)
		{
			ListViewItem item = new ListViewItem(job.Id.JobNumber.ToString(Program.NumberFormat));
			item.ImageIndex = JobListTools.MapJobStatusToImageIndex(job.Status);

			// A null unit, or a unit without a Device, gives an empty server cell instead of
			// failing.
			IProductionUnit productionUnit = CommunicationClient.GetInstance().GetProductionUnitById(job);
			item.SubItems.Add((productionUnit != null && productionUnit.Device != null) ? productionUnit.Device.FullName : string.Empty);
			// DiscsProduced takes {0} as completed media and {1} as copies; with 3 completed of 5
			// copies, 3 goes into {0} and 5 into {1}.
			item.SubItems.Add(string.Format(Program.NumberFormat, Properties.Resources.DiscsProduced, job.NumberOfCompletedMedia, job.NumberOfCopies));
			item.SubItems.Add(job.NumberOfFailedMedia.ToString(Program.NumberFormat));
			// DateTime.MinValue stands for no end time; otherwise "g" writes the short date and
			// short time.
			item.SubItems.Add((job.TerminationTime != DateTime.MinValue) ? string.Format(Program.NumberFormat, "{0:g}", job.TerminationTime) : string.Empty);
			item.Tag = job;
			return item;
		}
	}
}
