using System.Windows.Forms;

namespace Publisher.Controls
{
  /// <summary>
  /// Busy indicator for work whose length is not known: a text and a running bar, shown while
  /// the panel is visible.
  /// </summary>
  public class FormatingProgressPanel : Panel
  {
    private Label labelProgress;
    private ProgressBar progressBar;

    public FormatingProgressPanel()
    {
      InitializeComponent();
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormatingProgressPanel));
      this.labelProgress = new System.Windows.Forms.Label();
      this.progressBar = new System.Windows.Forms.ProgressBar();
      this.SuspendLayout();
      // 
      // labelProgress
      // 
      resources.ApplyResources(this.labelProgress, "labelProgress");
      this.labelProgress.Name = "labelProgress";
      // 
      // progressBar
      // 
      resources.ApplyResources(this.progressBar, "progressBar");
      this.progressBar.MarqueeAnimationSpeed = 50;
      this.progressBar.Name = "progressBar";
      this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
      // 
      // FormatingProgressPanel
      // 
      this.Controls.Add(this.progressBar);
      this.Controls.Add(this.labelProgress);
      this.ResumeLayout(false);
    }
  }
}
