using System.Windows.Forms;

namespace Publisher.Controls
{
  /// <summary>
  /// The folder tree of the data browser. Its root, the volume name, is not edited by the tree's
  /// own label edit but by a TreeViewEdit that the browser lays among the tree's Controls.
  /// </summary>
  public class TreeViewEx : TreeView
  {
  }
}
