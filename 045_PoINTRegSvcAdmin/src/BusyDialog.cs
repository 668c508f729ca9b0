using System.Drawing;
using System.Windows.Forms;

namespace PoINT.RegSvc.Admin
{
    /// <summary>
    /// Shown without a modal loop while the background worker talks to the services; the form
    /// closes it when the worker is done.
    /// </summary>
    internal class BusyDialog : Form
    {
        private Label labelBusy;

        public BusyDialog()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.labelBusy = new Label();
            this.SuspendLayout();
            // 
            // labelBusy
            // 
            this.labelBusy.Dock = DockStyle.Fill;
            this.labelBusy.Name = "labelBusy";
            this.labelBusy.Text = "Please wait...";
            this.labelBusy.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // BusyDialog
            // 
            this.ClientSize = new Size(240, 60);
            this.ControlBox = false;
            this.Controls.Add(this.labelBusy);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "BusyDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "";
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }
}
