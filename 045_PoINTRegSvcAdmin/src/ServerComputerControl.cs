/*
 * Keeps a vertically stacked list of ComputerRowControl rows inside a panel, each holding a
 * computer name and a server type. Rows arrive either through SetServerList, which replaces the
 * whole list and puts cluster servers first, or through the Add button, which opens a computer
 * browser dialog. Each row's Remove and cluster-membership events are handled here. After an add
 * or remove, AlignRows restacks the rows, and every change goes through SetModified, which sets
 * the flag and raises ServerListModified. The two cluster flags must be set before rows are added,
 * because they decide each new row's server type and whether its cluster options are enabled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.Win32;

using PoINT.RegSvc.Admin.CustomControls;
using PoINT.RegSvc.Core;

namespace PoINT.RegSvc.Admin
{
    //The logic of this control is based on a set of assumptions around which computers can be added/removed, the server status of the machines added and the cluster operations
    //This class mainly deals with functionality relating to presentation, management of the individual rows are pushed to the ComputerRowControl
    //
    //The assumption used here to control the "Is Modified" logic of the control is different from the UI Logic of other independent form elements 
    //That is the "Modified" logic is set on only 4 user actions.
    //1) Add Computer button click
    //2) Remove button click
    //3) Cluster membership change
    //4) Set server list call
    public partial class ServerComputerControl : UserControl
    {
        /// <summary>
        /// Raised on every SetModified call, including the reset to unmodified after SetServerList.
        /// </summary>
        public event EventHandler ServerListModified;

        private bool _isModified;

        private bool _isClusterServerPresent;
        private bool _isClusterServerInstalled;

        public ServerComputerControl():base()
        {
            InitializeComponent();
            _isModified = false;
        }

        /// <summary>
        /// Draws a one-pixel black line along the bottom edge of the list panel.
        /// </summary>
        private void panelComputerList_Paint(object sender, PaintEventArgs e)
        {
            Rectangle clientRectangle = this.panelComputerList.ClientRectangle;
            Graphics g = e.Graphics;

            using (Pen p = new Pen(Color.Black, 1))
            {
                g.DrawLine(p, new Point(0, clientRectangle.Bottom - 1), new Point(clientRectangle.Right, clientRectangle.Bottom - 1));
            }
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            BrowseForFolderDialog searchDialog = new BrowseForFolderDialog();
            searchDialog.Title = Properties.Resources.TitleSelectComputer;
            searchDialog.SelectComputer = true;
           
            if (searchDialog.ShowDialog(this.Handle) == DialogResult.OK)
            {
                // A cancelled or empty selection adds nothing and leaves the modified state as it
                // is.
                if ((!string.IsNullOrEmpty(searchDialog.SelectedPath)))
                {
                    // The duplicate check ignores case, so an entered name that differs from an
                    // existing row only in case is reported as already listed instead of being
                    // added.
                    if (!IsComputerInList(searchDialog.SelectedPath))
                    {
                        AddComputerRow(searchDialog.SelectedPath.ToUpper());

                        AlignRows();

                        SetModified(true);
                    }
                    else
                    {
                        MessageBox.Show(Properties.Resources.WarningServerAlreadyInList, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk); 
                    }
                }
            }
        }

        /// <summary>
        /// The sender is the row itself, so removing it drops that computer. AlignRows then closes
        /// the gap it leaves.
        /// </summary>
        void ComputerRowControl_RemoveRowClicked(object sender, EventArgs e)
        {
            this.panelComputerList.Controls.Remove(sender as Control);

            AlignRows();

            SetModified(true);
        }

        void ComputerRowControl_ClusterMembershipChanged(object sender, EventArgs e)
        {
            SetModified(true);
        }

        /// <summary>
        /// A computer added by hand becomes a cluster client when a cluster server is present.
        /// Otherwise its type is left unset.
        /// </summary>
        private void AddComputerRow(String computerName)
        {
            this.AddComputerRow(computerName, _isClusterServerPresent ? ServerType.ClusterClient : ServerType.NotSet); 
        }

        private void AddComputerRow(String computerName, ServerType serverType)
        {
            if (!String.IsNullOrEmpty(computerName) && !IsComputerInList(computerName))
            {
                ComputerRowControl computerRow = new ComputerRowControl();
                computerRow.ComputerName = computerName;
                // Without an installed cluster server, every row is forced to NotSet and its
                // cluster options are disabled, whatever type was passed in.
                computerRow.ServerType = _isClusterServerInstalled ? serverType : ServerType.NotSet;
                computerRow.DisableClusterOptions = !_isClusterServerInstalled;

                computerRow.RemoveRowClicked += new EventHandler(ComputerRowControl_RemoveRowClicked);
                computerRow.ClusterMembershipChanged += new EventHandler(ComputerRowControl_ClusterMembershipChanged);

                // Anchoring to the left and right, with the starting width equal to the panel's,
                // makes the row stretch with the panel when it is resized.
                computerRow.Anchor = (AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top);
                computerRow.Width = this.panelComputerList.Width;

                this.panelComputerList.Controls.Add(computerRow);
            }
        }

        /// <summary>
        /// Stacks the rows top to bottom in collection order, starting at y = 1. For example, three
        /// rows 25 pixels high land at y = 1, 26 and 51.
        /// </summary>
        private void AlignRows()
        {
            int position = 1;

            foreach (Control child in this.panelComputerList.Controls)
            {
                child.Location = new Point(0, position);

                position += child.Height;
            }
        }

        /// <summary>
        /// Compares names without regard to case and returns false for a null or empty name.
        /// </summary>
        private bool IsComputerInList(String computerName)
        {
            bool retVal = false;

            if (!String.IsNullOrEmpty(computerName))
            {
                foreach (ComputerRowControl childControl in this.panelComputerList.Controls)
                {
                    if (childControl != null)
                    {
                        if (String.Compare(computerName, childControl.ComputerName, true) == 0)
                        {
                            retVal = true;
                            break;
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// A null list is ignored, leaving the current rows and the modified flag unchanged.
        /// </summary>
        public void SetServerList(ServerInfo[] serverInfoList)
        {
            if (serverInfoList != null)
            {
                this.panelComputerList.Controls.Clear();

                // Cluster servers are added in a first pass so they are listed above all other
                // computers. Duplicate or empty names are dropped by AddComputerRow.
                foreach (ServerInfo serverInfo in serverInfoList)
                {
                    if (serverInfo.ServerType == ServerType.ClusterServer)
                    {
                        this.AddComputerRow(serverInfo.ServerName, serverInfo.ServerType);
                    }
                }

                foreach (ServerInfo serverInfo in serverInfoList)
                {
                    if (serverInfo.ServerType != ServerType.ClusterServer)
                    {
                        this.AddComputerRow(serverInfo.ServerName, serverInfo.ServerType);
                    }
                }

                AlignRows();

                // Loading a list counts as the unmodified baseline, but listeners are still
                // notified.
                SetModified(false);
            }
        }

        public ServerInfo[] GetServerList()
        {
            List<ServerInfo> retVal = new List<ServerInfo>();

            foreach (ComputerRowControl childControl in this.panelComputerList.Controls)
            {
                if (childControl != null)
                {
                    // Entries come back in panel order, and every entry gets the same fixed port
                    // value.
                    retVal.Add(new ServerInfo(childControl.ComputerName, 8089, childControl.ServerType));
                }
            }

            return retVal.ToArray();
        }

        /// <summary>
        /// Setting this directly does not raise ServerListModified, unlike SetModified.
        /// </summary>
        public bool IsModified
        {
            get 
            {
                return _isModified;  
            }
            set
            {
               _isModified = value;
            } 
        }

        /// <summary>
        /// Read only when a row is added, so changing it later does not update existing rows.
        /// </summary>
        public bool IsClusterServerPresent
        {
            get
            {
                return _isClusterServerPresent;
            }
            set
            {
                _isClusterServerPresent = value;
            }
        }

        public bool IsClusterServerInstalled
        {
            get
            {
                return _isClusterServerInstalled;
            }
            set
            {
                _isClusterServerInstalled = value;
            }
        }

        /// <summary>
        /// Raises the event even when the value does not change.
        /// </summary>
        private void SetModified(bool isModified)
        {
            _isModified = isModified;

            TriggerListModifiedEvent();
        }

        private void TriggerListModifiedEvent()
        {
            if (ServerListModified != null)
                ServerListModified(this, EventArgs.Empty);
        }
    }
}
