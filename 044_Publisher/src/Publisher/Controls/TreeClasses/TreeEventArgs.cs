using System;

namespace Publisher.Controls.TreeClasses
{
    /// <summary>
    /// Carries the node that was selected in the side view.
    /// </summary>
    public class TreeEventArgs : EventArgs
    {
        private TreeNode m_node;

        public TreeEventArgs(TreeNode node)
        {
            m_node = node;
        }

        public TreeNode Node
        {
            get
            {
                return m_node;
            }
        }
    }
}
