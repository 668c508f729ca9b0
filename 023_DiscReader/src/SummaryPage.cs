/*
 * Shows a bold completion message above a top-down, non-wrapping panel, so lines added to it stack
 * vertically in 540 by 250.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DiscReader
{
	/// <summary>
	/// The wizard's last page: how the copy ended and one line per statistic, which MainForm
	/// adds to flowLayoutPanelStatistics.
	/// </summary>
	public class SummaryPage : UserControl
	{
		internal Label labelCompletionMessage;
		internal FlowLayoutPanel flowLayoutPanelStatistics;

		public SummaryPage()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.labelCompletionMessage = new Label();
			this.flowLayoutPanelStatistics = new FlowLayoutPanel();
			this.SuspendLayout();
			// 
			// labelCompletionMessage
			// 
			this.labelCompletionMessage.Font = new Font(this.Font, FontStyle.Bold);
			this.labelCompletionMessage.ForeColor = Color.White;
			this.labelCompletionMessage.Location = new Point(15, 18);
			this.labelCompletionMessage.Name = "labelCompletionMessage";
			this.labelCompletionMessage.Size = new Size(540, 20);
			// 
			// flowLayoutPanelStatistics
			// 
			this.flowLayoutPanelStatistics.FlowDirection = FlowDirection.TopDown;
			this.flowLayoutPanelStatistics.Location = new Point(15, 55);
			this.flowLayoutPanelStatistics.Name = "flowLayoutPanelStatistics";
			this.flowLayoutPanelStatistics.Size = new Size(540, 250);
			this.flowLayoutPanelStatistics.WrapContents = false;
			// 
			// SummaryPage
			// 
			this.Controls.Add(this.labelCompletionMessage);
			this.Controls.Add(this.flowLayoutPanelStatistics);
			this.Name = "SummaryPage";
			this.Size = new Size(570, 330);
			this.ResumeLayout(false);
		}
	}
}
