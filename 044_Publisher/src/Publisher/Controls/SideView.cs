using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PoINT.DORRODOR.Net;
using Publisher.Common;
using Publisher.Controls.TreeClasses;

using TreeNode = Publisher.Controls.TreeClasses.TreeNode;

namespace Publisher.Controls
{
    /// <summary>
    /// Navigation bar of the main window. It holds the fixed groups Tasks, Job List, Devices and
    /// Tools, and below Job List and Devices one node per production unit. The nodes are stacked
    /// top to bottom as direct child controls; the hierarchy lives only in the nodes' lists.
    /// </summary>
    public class SideView : UserControl
    {
        public delegate void TreeEventHandler(object sender, TreeEventArgs e);

        #region members

        /// <summary>
        /// A group node is its top band, the 24 px skin and its bottom band (8 + 24 + 8).
        /// </summary>
        private const int ParentNodeHeight = 40;

        private const int TopMargin = 5;

        private System.ComponentModel.IContainer components = null;

        private List<TreeNode> m_parentNodes;
        private TreeNode m_selectedNode;

        #endregion

        #region events

        public event TreeEventHandler NodeSelected;

        #endregion

        #region constructors

        public SideView()
        {
            InitializeComponent();

            m_parentNodes = new List<TreeNode>();

            CreateNodes();
        }

        #endregion

        #region dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SideView
            // 
            this.AutoScroll = true;
            this.Name = "SideView";
            this.Size = new System.Drawing.Size(150, 133);
            this.ResumeLayout(false);
        }

        #endregion

        #region properties

        /// <summary>
        /// Setting a node selects it alone, opens its group and raises NodeSelected, also when it
        /// was already selected. A disabled or blocked node is refused; null clears the selection
        /// without an event.
        /// </summary>
        public TreeNode SelectedNode
        {
            get
            {
                return m_selectedNode;
            }
            set
            {
                if (value != null && !value.Enabled)
                {
                    return;
                }

                m_selectedNode = value;

                foreach (TreeNode parent in m_parentNodes)
                {
                    parent.Selected = parent == value;

                    foreach (TreeNode child in parent.Nodes)
                    {
                        child.Selected = child == value;
                    }

                    // A group shows itself selected while one of its children is.
                    parent.Invalidate();
                }

                if (value != null && value.ParentNode != null && !value.ParentNode.Expanded)
                {
                    value.ParentNode.Expanded = true;
                }

                UpdateNodePositions();

                if (value != null && NodeSelected != null)
                {
                    NodeSelected(this, new TreeEventArgs(value));
                }
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Returns the first node of the given kind, or null.
        /// </summary>
        public TreeNode FindNode(NodeId nodeId)
        {
            foreach (TreeNode parent in m_parentNodes)
            {
                if (parent.Tag.NodeId == nodeId)
                {
                    return parent;
                }

                foreach (TreeNode child in parent.Nodes)
                {
                    if (child.Tag.NodeId == nodeId)
                    {
                        return child;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the node of the tag's kind whose device is the tag's device (by server), or
        /// the fixed node of that kind when the tag carries no device.
        /// </summary>
        public TreeNode FindNode(TreeTag<Device> tag)
        {
            if (tag == null)
            {
                return null;
            }

            if (tag.Object == null)
            {
                return FindNode(tag.NodeId);
            }

            foreach (TreeNode parent in m_parentNodes)
            {
                foreach (TreeNode child in parent.Nodes)
                {
                    if (child.Tag.NodeId == tag.NodeId && tag.Object.IsEqual(child.Tag.Object))
                    {
                        return child;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Greys the node out for good; it can no longer be selected.
        /// </summary>
        public void BlockNode(NodeId nodeId)
        {
            TreeNode node = FindNode(nodeId);

            if (node != null)
            {
                node.Selected = false;
                node.Blocked = true;
                node.Invalidate();
            }
        }

        public void AddDeviceNodes(IProductionUnit productionUnit)
        {
            AddUnitNode(productionUnit, NodeId.DeviceOverview, NodeId.Device);
        }

        public void RemoveDeviceNodes(IProductionUnit productionUnit)
        {
            RemoveUnitNodes(productionUnit, NodeId.DeviceOverview);
        }

        public void AddJoblistNodes(IProductionUnit productionUnit)
        {
            AddUnitNode(productionUnit, NodeId.JoblistOverview, NodeId.Joblist);
        }

        public void RemoveJoblistNodes(IProductionUnit productionUnit)
        {
            RemoveUnitNodes(productionUnit, NodeId.JoblistOverview);
        }

        #endregion

        #region overloaded methods

        /// <summary>
        /// Once the view is shown, Tasks is selected, so the host shows the matching panel from
        /// the start.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (m_selectedNode == null)
            {
                SelectedNode = FindNode(NodeId.Tasks);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            if (m_parentNodes != null)
            {
                UpdateNodePositions();
            }
        }

        #endregion

        #region tree building

        private void CreateNodes()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SideView));

            TreeNode tasks = AddParentNode(NodeId.Tasks, resources.GetString("nodeTasks.Text"));
            AddChildNode(tasks, NodeId.Data, resources.GetString("nodeData.Text"));
            AddChildNode(tasks, NodeId.Audio, resources.GetString("nodeAudio.Text"));
            AddChildNode(tasks, NodeId.Video, resources.GetString("nodeVideo.Text"));
            AddChildNode(tasks, NodeId.Copy, resources.GetString("nodeCopy.Text"));
            AddChildNode(tasks, NodeId.Image, resources.GetString("nodeImage.Text"));
            AddChildNode(tasks, NodeId.Print, resources.GetString("nodePrint.Text"));
            AddChildNode(tasks, NodeId.QualityCheck, resources.GetString("nodeQualityCheck.Text"));
            AddChildNode(tasks, NodeId.Setup, resources.GetString("nodeSetup.Text"));

            AddParentNode(NodeId.JoblistOverview, resources.GetString("nodeJoblistOverview.Text"));
            AddParentNode(NodeId.DeviceOverview, resources.GetString("nodeDeviceOverview.Text"));

            TreeNode tools = AddParentNode(NodeId.Tools, resources.GetString("nodeTools.Text"));
            AddChildNode(tools, NodeId.LabelEditor, resources.GetString("nodeLabelEditor.Text"));
            AddChildNode(tools, NodeId.LabelPool, resources.GetString("nodeLabelPool.Text"));
            AddChildNode(tools, NodeId.LogViewer, resources.GetString("nodeLogViewer.Text"));

            tasks.Expanded = true;

            UpdateNodePositions();
        }

        private TreeNode AddParentNode(NodeId nodeId, string text)
        {
            TreeNode node = new TreeNode(text, true);
            node.Tag = new TreeTag<Device>(nodeId, null);
            node.Height = ParentNodeHeight;

            AttachNode(node);
            m_parentNodes.Add(node);

            return node;
        }

        private TreeNode AddChildNode(TreeNode parent, NodeId nodeId, string text)
        {
            return AddChildNode(parent, new TreeTag<Device>(nodeId, null), text);
        }

        private TreeNode AddChildNode(TreeNode parent, TreeTag<Device> tag, string text)
        {
            TreeNode node = new TreeNode(text, false);
            node.Tag = tag;

            parent.AddChild(node);
            AttachNode(node);

            return node;
        }

        private void AttachNode(TreeNode node)
        {
            node.TreeNodeClicked += new EventHandler(TreeNode_Clicked);
            node.TreeNodeExpanded += new EventHandler(TreeNode_Expanded);

            this.Controls.Add(node);
        }

        /// <summary>
        /// Adds one node for the unit's device below the given group, unless it is there already.
        /// </summary>
        private void AddUnitNode(IProductionUnit productionUnit, NodeId parentId, NodeId nodeId)
        {
            if (productionUnit == null)
            {
                return;
            }

            Device device = productionUnit.Device;
            TreeNode parent = FindNode(parentId);

            if (device != null && parent != null)
            {
                TreeTag<Device> tag = new TreeTag<Device>(nodeId, device);

                if (FindNode(tag) == null)
                {
                    AddChildNode(parent, tag, device.FullName);

                    UpdateNodePositions();
                }
            }
        }

        /// <summary>
        /// Removes the group's nodes of the given unit and those whose unit is gone. A removed
        /// selected node passes the selection to its group.
        /// </summary>
        private void RemoveUnitNodes(IProductionUnit productionUnit, NodeId parentId)
        {
            TreeNode parent = FindNode(parentId);

            if (productionUnit == null || parent == null)
            {
                return;
            }

            List<TreeNode> removed = new List<TreeNode>();

            foreach (TreeNode child in parent.Nodes)
            {
                IProductionUnit pu = CommunicationClient.GetInstance().GetProductionUnitById(child.Tag.Object);

                if (pu == null || pu.IsEqual(productionUnit))
                {
                    removed.Add(child);
                }
            }

            bool selectionRemoved = false;

            foreach (TreeNode child in removed)
            {
                selectionRemoved |= child == m_selectedNode;

                parent.RemoveChild(child);
                this.Controls.Remove(child);
                child.Dispose();
            }

            if (parent.Nodes.Count == 0)
            {
                parent.Expanded = false;
            }

            UpdateNodePositions();

            if (selectionRemoved)
            {
                SelectedNode = parent;
            }
        }

        /// <summary>
        /// Stacks the groups and the children of open groups from the top, all at full width.
        /// </summary>
        private void UpdateNodePositions()
        {
            this.SuspendLayout();

            int top = this.AutoScrollPosition.Y + TopMargin;
            int width = this.ClientSize.Width;

            foreach (TreeNode parent in m_parentNodes)
            {
                parent.SetBounds(this.AutoScrollPosition.X, top, width, parent.Height);
                top += parent.Height;

                // Visible would read false for all nodes while the view itself is hidden, so the
                // group's state decides.
                if (parent.Expanded)
                {
                    foreach (TreeNode child in parent.Nodes)
                    {
                        child.SetBounds(this.AutoScrollPosition.X, top, width, child.Height);
                        top += child.Height;
                    }
                }
            }

            this.ResumeLayout(true);
            this.Invalidate(true);
        }

        #endregion

        #region event handlers

        /// <summary>
        /// The node has already opened or closed itself. Clicks on disabled nodes are still
        /// reported by the node and are ignored here.
        /// </summary>
        private void TreeNode_Clicked(object sender, EventArgs e)
        {
            TreeNode node = sender as TreeNode;

            if (node != null && node.Enabled)
            {
                SelectedNode = node;
            }
            else
            {
                UpdateNodePositions();
            }
        }

        private void TreeNode_Expanded(object sender, EventArgs e)
        {
            UpdateNodePositions();
        }

        #endregion
    }
}
