using System.Collections.Generic;

namespace Publisher.Controls.TreeClasses
{
    /// <summary>
    /// The child nodes of a tree node, in display order.
    /// </summary>
    public class NodeList : List<TreeNode>
    {
    }
}
