using System;
using System.Drawing;
using System.Security.Principal;
using System.Windows.Forms;
using PoINT.RegSvc.Core;
using UserRights = PoINT.ClusterSvc.UserRights;

namespace PoINT.RegSvc.Admin
{
    /// <summary>
    /// Shows the users the cluster service knows and the rights of the selected one: on its own
    /// jobs and on the jobs of other users. The cluster service adds a user when they first
    /// connect; its first entry holds the rights of every user without an entry of their own.
    /// The rights are changed in the UserInfo objects themselves, which GetUserList hands back.
    /// </summary>
    public class UserAccountControl : UserControl
    {
        public event EventHandler UserPermissionsModified;

        private UserInfo[] _userInfoList;
        private bool _isModified;

        private ListBox listBoxUsers;
        private GroupBox groupBoxOwnRights;
        private GroupBox groupBoxAlienRights;

        public UserAccountControl()
        {
            InitializeComponent();
            _userInfoList = new UserInfo[0];
            _isModified = false;
        }

        /// <summary>
        /// A null array leaves the list as it is. Loading clears the modified flag and raises
        /// UserPermissionsModified, so the Apply button follows.
        /// </summary>
        public void SetUserList(UserInfo[] userInfoList)
        {
            if (userInfoList != null)
            {
                _userInfoList = userInfoList;
                listBoxUsers.Items.Clear();
                foreach (UserInfo userInfo in userInfoList)
                {
                    listBoxUsers.Items.Add(GetAccountName(userInfo.SecurityIdentifier));
                }
                if (listBoxUsers.Items.Count > 0)
                {
                    listBoxUsers.SelectedIndex = 0;
                }
                ShowRights();
                SetModified(false);
            }
        }

        public UserInfo[] GetUserList()
        {
            return _userInfoList;
        }

        public bool IsModified
        {
            get { return _isModified; }
            // Setting this directly raises no UserPermissionsModified event.
            set { _isModified = value; }
        }

        /// <summary>
        /// The account's name where the system knows the SID, otherwise the SID itself.
        /// </summary>
        private static string GetAccountName(SecurityIdentifier securityIdentifier)
        {
            try
            {
                return securityIdentifier.Translate(typeof(NTAccount)).Value;
            }
            catch (IdentityNotMappedException)
            {
                return securityIdentifier.Value;
            }
        }

        private UserInfo SelectedUser
        {
            get
            {
                int index = listBoxUsers.SelectedIndex;
                return (index >= 0 && index < _userInfoList.Length) ? _userInfoList[index] : null;
            }
        }

        /// <summary>
        /// Each box carries its right in Tag. Without a selected user the boxes are cleared and
        /// disabled.
        /// </summary>
        private void ShowRights()
        {
            UserInfo userInfo = SelectedUser;
            foreach (CheckBox checkBox in groupBoxOwnRights.Controls)
            {
                checkBox.Enabled = (userInfo != null);
                checkBox.Checked = (userInfo != null) && (userInfo.OwnRights & (UserRights)checkBox.Tag) != 0;
            }
            foreach (CheckBox checkBox in groupBoxAlienRights.Controls)
            {
                checkBox.Enabled = (userInfo != null);
                checkBox.Checked = (userInfo != null) && (userInfo.AlienRights & (UserRights)checkBox.Tag) != 0;
            }
        }

        private void listBoxUsers_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowRights();
        }

        /// <summary>
        /// Wired to Click, not CheckedChanged, so showing another user's rights is no change.
        /// Only the box's own right is set or cleared, in the group the box sits in; the user's
        /// other rights stay.
        /// </summary>
        private void checkBoxRight_Click(object sender, EventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            UserRights right = (UserRights)checkBox.Tag;
            UserInfo userInfo = SelectedUser;
            if (userInfo != null)
            {
                if (checkBox.Parent == groupBoxOwnRights)
                {
                    userInfo.OwnRights = checkBox.Checked ? userInfo.OwnRights | right : userInfo.OwnRights & ~right;
                }
                else
                {
                    userInfo.AlienRights = checkBox.Checked ? userInfo.AlienRights | right : userInfo.AlienRights & ~right;
                }
                SetModified(true);
            }
        }

        private void SetModified(bool isModified)
        {
            _isModified = isModified;
            if (UserPermissionsModified != null)
            {
                UserPermissionsModified(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Adds one box per right to a group, one under the other.
        /// </summary>
        private void AddRightCheckBoxes(GroupBox groupBox, params object[] rightsAndTexts)
        {
            for (int i = 0; i < rightsAndTexts.Length; i += 2)
            {
                CheckBox checkBox = new CheckBox();
                checkBox.Tag = rightsAndTexts[i];
                checkBox.Text = (string)rightsAndTexts[i + 1];
                checkBox.Location = new Point(10, 20 + 11 * i);
                checkBox.Size = new Size(groupBox.Width - 20, 20);
                checkBox.UseVisualStyleBackColor = true;
                checkBox.Click += new EventHandler(this.checkBoxRight_Click);
                groupBox.Controls.Add(checkBox);
            }
        }

        private void InitializeComponent()
        {
            this.listBoxUsers = new ListBox();
            this.groupBoxOwnRights = new GroupBox();
            this.groupBoxAlienRights = new GroupBox();
            this.SuspendLayout();
            // 
            // listBoxUsers
            // 
            this.listBoxUsers.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.listBoxUsers.IntegralHeight = false;
            this.listBoxUsers.Location = new Point(0, 0);
            this.listBoxUsers.Name = "listBoxUsers";
            this.listBoxUsers.Size = new Size(230, 300);
            this.listBoxUsers.SelectedIndexChanged += new EventHandler(this.listBoxUsers_SelectedIndexChanged);
            // 
            // groupBoxOwnRights
            // 
            this.groupBoxOwnRights.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            this.groupBoxOwnRights.Location = new Point(240, 0);
            this.groupBoxOwnRights.Name = "groupBoxOwnRights";
            this.groupBoxOwnRights.Size = new Size(210, 160);
            this.groupBoxOwnRights.Text = "Own jobs";
            AddRightCheckBoxes(this.groupBoxOwnRights,
                UserRights.Connect, "Connect", UserRights.Add, "Add jobs", UserRights.Delete, "Delete",
                UserRights.Modify, "Modify", UserRights.Start, "Start", UserRights.Stop, "Stop");
            // 
            // groupBoxAlienRights
            // 
            this.groupBoxAlienRights.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            this.groupBoxAlienRights.Location = new Point(240, 168);
            this.groupBoxAlienRights.Name = "groupBoxAlienRights";
            this.groupBoxAlienRights.Size = new Size(210, 116);
            this.groupBoxAlienRights.Text = "Jobs of other users";
            AddRightCheckBoxes(this.groupBoxAlienRights,
                UserRights.Delete, "Delete", UserRights.Modify, "Modify", UserRights.Start, "Start",
                UserRights.Stop, "Stop");
            // 
            // UserAccountControl
            // 
            this.Controls.Add(this.listBoxUsers);
            this.Controls.Add(this.groupBoxOwnRights);
            this.Controls.Add(this.groupBoxAlienRights);
            this.Name = "UserAccountControl";
            this.Size = new Size(450, 300);
            this.ResumeLayout(false);
        }
    }
}
