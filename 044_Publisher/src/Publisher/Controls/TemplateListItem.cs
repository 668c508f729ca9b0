using System;
using System.Windows.Forms;

namespace Publisher.Controls
{
  /// <summary>
  /// A row of a TemplateListView that carries a value of type T and may own a progress bar, which
  /// the list view lays over the column given by Position.
  /// </summary>
  public class TemplateListItem<T> : ListViewItem, IDisposable
  {
    /// <summary>
    /// The bar shown over the column Position; null until SetProgressBar is called.
    /// </summary>
    private ProgressBar m_progressBar;

    /// <summary>
    /// Shows the tooltip text over the bar, which covers the cell and so hides the item's own
    /// tooltip there.
    /// </summary>
    private ToolTip m_toolTip;

    /// <summary>
    /// The column the bar is shown in.
    /// </summary>
    private int m_position;

    public TemplateListItem(string text)
      : base(text)
    {
    }

    /// <summary>
    /// The value behind this row, kept in the ListViewItem's own Tag.
    /// </summary>
    new public T Tag
    {
      get
      {
        return (T)base.Tag;
      }
      set
      {
        base.Tag = value;
      }
    }

    public ProgressBar ProgressBar
    {
      get
      {
        return m_progressBar;
      }
    }

    public int Position
    {
      get
      {
        return m_position;
      }
    }

    /// <summary>
    /// Gives this row a progress bar in the given column. It must be called before the row is
    /// added to the list, since the list registers the bar when the row is added.
    /// </summary>
    public void SetProgressBar(int position)
    {
      if (m_progressBar != null)
      {
        m_progressBar.Dispose();
      }
      m_position = position;
      m_progressBar = new PoINT.Common.ProgressBar();
    }

    /// <summary>
    /// Sets the tooltip of the row and of its bar; null removes it.
    /// </summary>
    public void SetTooltip(string text)
    {
      ToolTipText = text;
      if (m_progressBar != null)
      {
        if (m_toolTip == null)
        {
          m_toolTip = new ToolTip();
        }
        m_toolTip.SetToolTip(m_progressBar, text);
      }
    }

    /// <summary>
    /// Disposing the bar also takes it out of the list view's controls.
    /// </summary>
    public void Dispose()
    {
      if (m_toolTip != null)
      {
        m_toolTip.Dispose();
        m_toolTip = null;
      }
      if (m_progressBar != null)
      {
        m_progressBar.Dispose();
        m_progressBar = null;
      }
    }
  }
}
