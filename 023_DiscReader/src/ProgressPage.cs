/*
 * Its internal labels are filled in by other code in the assembly, and clicks on its abort button
 * are passed on through AbortClicked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DiscReader
{
	/// <summary>
	/// The wizard's page while a copy runs: the overall status, the current disc's status with the
	/// file and directory counts, and the abort button.
	/// </summary>
	public class ProgressPage : UserControl
	{
		public event EventHandler AbortClicked;

		internal Label labelStatus;
		internal Panel panelProgressInfo;
		internal Label labelSource;
		internal Label labelFilesCopied;
		internal Label labelDirsCopied;
		internal Button buttonAbort;

		public ProgressPage()
		{
			InitializeComponent();
		}

		private void buttonAbort_Click(object sender, EventArgs e)
		{
			// Without subscribers, raising the event would throw.
			if(AbortClicked != null)
			{
				AbortClicked(this, e);
			}
		}

		private void InitializeComponent()
		{
			this.labelStatus = new Label();
			this.panelProgressInfo = new Panel();
			this.labelSource = new Label();
			this.labelFilesCopied = new Label();
			this.labelDirsCopied = new Label();
			this.buttonAbort = new Button();
			this.panelProgressInfo.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelStatus
			// 
			this.labelStatus.Font = new Font(this.Font, FontStyle.Bold);
			this.labelStatus.ForeColor = Color.White;
			this.labelStatus.Location = new Point(15, 18);
			this.labelStatus.Name = "labelStatus";
			this.labelStatus.Size = new Size(540, 20);
			// 
			// panelProgressInfo
			// 
			this.panelProgressInfo.Controls.Add(this.labelSource);
			this.panelProgressInfo.Controls.Add(this.labelFilesCopied);
			this.panelProgressInfo.Controls.Add(this.labelDirsCopied);
			this.panelProgressInfo.Location = new Point(15, 55);
			this.panelProgressInfo.Name = "panelProgressInfo";
			this.panelProgressInfo.Size = new Size(540, 80);
			// 
			// labelSource
			// 
			this.labelSource.ForeColor = Color.White;
			this.labelSource.Location = new Point(0, 0);
			this.labelSource.Name = "labelSource";
			this.labelSource.Size = new Size(540, 20);
			// 
			// labelFilesCopied
			// 
			this.labelFilesCopied.ForeColor = Color.White;
			this.labelFilesCopied.Location = new Point(0, 25);
			this.labelFilesCopied.Name = "labelFilesCopied";
			this.labelFilesCopied.Size = new Size(540, 20);
			// 
			// labelDirsCopied
			// 
			this.labelDirsCopied.ForeColor = Color.White;
			this.labelDirsCopied.Location = new Point(0, 50);
			this.labelDirsCopied.Name = "labelDirsCopied";
			this.labelDirsCopied.Size = new Size(540, 20);
			// 
			// buttonAbort
			// 
			this.buttonAbort.BackColor = SystemColors.Control;
			this.buttonAbort.Location = new Point(445, 290);
			this.buttonAbort.Name = "buttonAbort";
			this.buttonAbort.Size = new Size(110, 25);
			this.buttonAbort.Text = "Abort";
			this.buttonAbort.UseVisualStyleBackColor = false;
			this.buttonAbort.Click += new EventHandler(this.buttonAbort_Click);
			// 
			// ProgressPage
			// 
			this.Controls.Add(this.labelStatus);
			this.Controls.Add(this.panelProgressInfo);
			this.Controls.Add(this.buttonAbort);
			this.Name = "ProgressPage";
			this.Size = new Size(570, 330);
			this.panelProgressInfo.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
