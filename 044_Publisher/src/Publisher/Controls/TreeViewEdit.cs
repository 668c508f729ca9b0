using System;
using System.Drawing;
using System.Windows.Forms;

namespace Publisher.Controls
{
  /// <summary>
  /// In-place editor for the label of a tree node. It lays itself over the node among the tree's
  /// Controls; Enter or leaving the box ends the edit, Escape cancels it. The handler is told as
  /// by the tree's AfterLabelEdit: Label is null when nothing changed or the edit was cancelled,
  /// and CancelEdit keeps the node's text.
  /// </summary>
  public class TreeViewEdit : TextBox
  {
    private TreeView m_treeView;
    private TreeNode m_node;
    private NodeLabelEditEventHandler m_afterLabelEdit;
    private bool m_bDone;

    public TreeViewEdit(TreeView treeView, TreeNode node, NodeLabelEditEventHandler afterLabelEdit)
    {
      if (treeView == null)
        throw new ArgumentNullException("treeView");
      if (node == null)
        throw new ArgumentNullException("node");

      m_treeView = treeView;
      m_node = node;
      m_afterLabelEdit = afterLabelEdit;

      // The box starts at the node's label and leaves room for a longer name, up to the tree's
      // right edge.
      Rectangle bounds = node.Bounds;
      this.BorderStyle = BorderStyle.FixedSingle;
      this.Font = treeView.Font;
      this.Text = node.Text;
      this.Location = new Point(bounds.X, bounds.Y);
      this.Width = Math.Max(Math.Min(bounds.Width + 100, treeView.ClientSize.Width - bounds.X), bounds.Width);

      treeView.Controls.Add(this);
      this.SelectAll();
      this.Focus();
    }

    /// <summary>
    /// The Delete key as the tree receives it: removes the selected text, or else the character
    /// after the caret.
    /// </summary>
    public void DeletePressed()
    {
      if (this.SelectionLength == 0 && this.SelectionStart < this.Text.Length)
      {
        this.SelectionLength = 1;
      }
      this.SelectedText = string.Empty;
    }

    protected override bool IsInputKey(Keys keyData)
    {
      // Enter and Escape end the edit here instead of pressing the form's buttons.
      if (keyData == Keys.Enter || keyData == Keys.Escape)
        return true;
      return base.IsInputKey(keyData);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
      {
        e.Handled = true;
        e.SuppressKeyPress = true;
        EndEdit(e.KeyCode == Keys.Escape);
        return;
      }
      base.OnKeyDown(e);
    }

    protected override void OnLostFocus(EventArgs e)
    {
      base.OnLostFocus(e);
      EndEdit(false);
    }

    private void EndEdit(bool bCancel)
    {
      // Removing the box takes its focus away, which would end the edit a second time.
      if (m_bDone)
        return;
      m_bDone = true;

      string label = (bCancel || this.Text == m_node.Text) ? null : this.Text;
      NodeLabelEditEventArgs args = new NodeLabelEditEventArgs(m_node, label);
      if (m_afterLabelEdit != null)
      {
        try
        {
          m_afterLabelEdit(m_treeView, args);
        }
        catch (NullReferenceException e) when (e.TargetSite != null && e.TargetSite.DeclaringType == typeof(TreeView))
        {
          // Under Mono, setting CancelEdit also cancels the tree's own label edit, which fails
          // when the tree has never begun one. CancelEdit is set by then, and is the handler's
          // last word.
        }
      }
      if (!args.CancelEdit && label != null)
      {
        m_node.Text = label;
      }

      m_treeView.Controls.Remove(this);
      m_treeView.Focus();
      this.Dispose();
    }
  }
}
