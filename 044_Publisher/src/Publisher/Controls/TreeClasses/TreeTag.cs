using Publisher.Common;

namespace Publisher.Controls.TreeClasses
{
    /// <summary>
    /// Tag of a navigation node and of the menu items that lead to it: the node's kind and the
    /// object it stands for. The fixed nodes carry no object.
    /// </summary>
    public class TreeTag<T>
    {
        private NodeId m_nodeId;
        private T m_object;

        public TreeTag(NodeId nodeId, T obj)
        {
            m_nodeId = nodeId;
            m_object = obj;
        }

        public NodeId NodeId
        {
            get
            {
                return m_nodeId;
            }
        }

        public T Object
        {
            get
            {
                return m_object;
            }
        }
    }
}
