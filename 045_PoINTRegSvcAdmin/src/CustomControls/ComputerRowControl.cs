using System;
using System.Drawing;
using System.Windows.Forms;
using PoINT.RegSvc.Core;

namespace PoINT.RegSvc.Admin.CustomControls
{
    /// <summary>
    /// One row of the server computer list: the computer's name, its cluster membership and a
    /// button that asks the list to remove the row. The list places the rows and keeps the
    /// modified state; the row only reports the two user actions.
    /// </summary>
    public class ComputerRowControl : UserControl
    {
        public event EventHandler RemoveRowClicked;
        public event EventHandler ClusterMembershipChanged;

        private ServerType _serverType;
        private bool _disableClusterOptions;

        private Label labelComputerName;
        private CheckBox checkBoxClusterMember;
        private Button buttonRemove;

        public ComputerRowControl()
        {
            InitializeComponent();
            _serverType = ServerType.NotSet;
            _disableClusterOptions = false;
        }

        public string ComputerName
        {
            get { return labelComputerName.Text; }
            set { labelComputerName.Text = value; }
        }

        /// <summary>
        /// The cluster server is the computer the cluster service runs on, so its row is always
        /// a member and cannot leave. Any other row is a member (ClusterClient) while its box is
        /// checked.
        /// </summary>
        public ServerType ServerType
        {
            get { return _serverType; }
            set
            {
                _serverType = value;
                checkBoxClusterMember.Checked = (_serverType != ServerType.NotSet);
                UpdateClusterOptions();
            }
        }

        public bool DisableClusterOptions
        {
            get { return _disableClusterOptions; }
            set
            {
                _disableClusterOptions = value;
                UpdateClusterOptions();
            }
        }

        private void UpdateClusterOptions()
        {
            checkBoxClusterMember.Enabled = !_disableClusterOptions && _serverType != ServerType.ClusterServer;
        }

        /// <summary>
        /// Wired to Click, not CheckedChanged, so only user toggles count as a change.
        /// </summary>
        private void checkBoxClusterMember_Click(object sender, EventArgs e)
        {
            _serverType = checkBoxClusterMember.Checked ? ServerType.ClusterClient : ServerType.NotSet;
            if (ClusterMembershipChanged != null)
            {
                ClusterMembershipChanged(this, EventArgs.Empty);
            }
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            if (RemoveRowClicked != null)
            {
                RemoveRowClicked(this, EventArgs.Empty);
            }
        }

        private void InitializeComponent()
        {
            this.labelComputerName = new Label();
            this.checkBoxClusterMember = new CheckBox();
            this.buttonRemove = new Button();
            this.SuspendLayout();
            // 
            // labelComputerName
            // 
            this.labelComputerName.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.labelComputerName.Location = new Point(4, 0);
            this.labelComputerName.Name = "labelComputerName";
            this.labelComputerName.Size = new Size(236, 25);
            this.labelComputerName.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // checkBoxClusterMember
            // 
            this.checkBoxClusterMember.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            this.checkBoxClusterMember.Location = new Point(244, 2);
            this.checkBoxClusterMember.Name = "checkBoxClusterMember";
            this.checkBoxClusterMember.Size = new Size(120, 21);
            this.checkBoxClusterMember.Text = "Cluster member";
            this.checkBoxClusterMember.UseVisualStyleBackColor = true;
            this.checkBoxClusterMember.Click += new EventHandler(this.checkBoxClusterMember_Click);
            // 
            // buttonRemove
            // 
            this.buttonRemove.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            this.buttonRemove.Location = new Point(368, 1);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new Size(75, 23);
            this.buttonRemove.Text = "Remove";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new EventHandler(this.buttonRemove_Click);
            // 
            // ComputerRowControl
            // 
            this.BackColor = Color.White;
            this.Controls.Add(this.labelComputerName);
            this.Controls.Add(this.checkBoxClusterMember);
            this.Controls.Add(this.buttonRemove);
            this.Name = "ComputerRowControl";
            this.Size = new Size(448, 25);
            this.ResumeLayout(false);
        }
    }
}
