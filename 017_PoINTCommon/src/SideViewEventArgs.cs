/*
 * Passes a SideView node in tree-view event arguments; the base gets null, so only this type's
 * Node property carries it.
 */
using System.Windows.Forms;

namespace PoINT.Common
{
	public class SideViewEventArgs : TreeViewEventArgs
	{
		private SideView.SideViewNode m_node;

		public SideViewEventArgs(SideView.SideViewNode node) : base(null)
		{
			m_node = node;
		}

		public SideViewEventArgs(SideView.SideViewNode node, TreeViewAction action) : base(null, action)
		{
			m_node = node;
		}

		/// <summary>
		/// This hides the base Node, so code holding these arguments as a TreeViewEventArgs reads
		/// null.
		/// </summary>
		public SideView.SideViewNode Node
		{
			get
			{
				return m_node;
			}
		}
	}
}
