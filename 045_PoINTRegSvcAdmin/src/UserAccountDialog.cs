/*
 * A fixed-size form that asks for an account name and password; OK and Cancel set the form's
 * DialogResult, and the caller then reads UserName and Password.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PoINT.RegSvc.Admin
{
    /// <summary>
    /// Asks for the account the cluster service is to run as, instead of the local system.
    /// </summary>
    internal class UserAccountDialog : Form
    {
        private Label labelInfo;
        private Label labelUserName;
        private TextBox textBoxUserName;
        private Label labelPassword;
        private TextBox textBoxPassword;
        private Button buttonOK;
        private Button buttonCancel;

        public UserAccountDialog()
        {
            InitializeComponent();
        }

        public string UserName
        {
            // Returned as typed: nothing here trims or checks the name.
            get { return textBoxUserName.Text; }
        }

        public string Password
        {
            get { return textBoxPassword.Text; }
        }

        private void InitializeComponent()
        {
            this.labelInfo = new Label();
            this.labelUserName = new Label();
            this.textBoxUserName = new TextBox();
            this.labelPassword = new Label();
            this.textBoxPassword = new TextBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // labelInfo
            // 
            this.labelInfo.Location = new Point(12, 12);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new Size(300, 44);
            this.labelInfo.Text = "The cluster service runs as the local system. Enter the account it is to run as (e.g. DOMAIN\\user):";
            // 
            // labelUserName
            // 
            this.labelUserName.Location = new Point(12, 64);
            this.labelUserName.Name = "labelUserName";
            this.labelUserName.Size = new Size(80, 20);
            this.labelUserName.Text = "User name:";
            // 
            // textBoxUserName
            // 
            this.textBoxUserName.Location = new Point(96, 62);
            this.textBoxUserName.Name = "textBoxUserName";
            this.textBoxUserName.Size = new Size(216, 20);
            // 
            // labelPassword
            // 
            this.labelPassword.Location = new Point(12, 92);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new Size(80, 20);
            this.labelPassword.Text = "Password:";
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Location = new Point(96, 90);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.Size = new Size(216, 20);
            this.textBoxPassword.UseSystemPasswordChar = true;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(156, 124);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 25);
            this.buttonOK.Text = "OK";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(237, 124);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 25);
            this.buttonCancel.Text = "Cancel";
            // 
            // UserAccountDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(324, 161);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.labelUserName);
            this.Controls.Add(this.textBoxUserName);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserAccountDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Cluster service account";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
