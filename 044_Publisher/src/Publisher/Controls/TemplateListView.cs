using System;
using System.Collections.Generic;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;

namespace Publisher.Controls
{
  public class ListItemCollection<T> : ListView.ListViewItemCollection
  {
    /// <summary>
    /// The TemplateListView that owns this collection.
    /// </summary>
    private IExtendableListView _owner;

    public ListItemCollection(TemplateListView<T> owner)
      : base(owner)
    {
      if (owner == null)
      {
        throw new ArgumentNullException("owner");
      }

      _owner = owner;
    }

    /// <summary>
    /// Add a TemplateListItem to this collection.
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    new public TemplateListItem<T> Add(TemplateListItem<T> value)
    {
      // The base add runs first so the item has its final Index before the bar is registered
      // against that row.
      TemplateListItem<T> item = base.Add(value) as TemplateListItem<T>;
      if (item != null && item.ProgressBar != null)
      {
        _owner.AddControl(item.ProgressBar, new Point(item.Position, item.Index));
      }
      return item;
    }

    /// <summary>
    /// Add an arrary of listItems to the Listview at the same time.
    /// Useful for quickly getting listviews up and running.
    /// </summary>
    /// <param name="values"></param>
    new public void AddRange(TemplateListItem<T>[] values)
    {
      if (values != null)
      {
        // All items are added before any bar is registered, since each registration looks up its
        // row by index.
        base.AddRange(values);
        foreach (TemplateListItem<T> item in values)
        {
          if (item.ProgressBar != null)
          {
            _owner.AddControl(item.ProgressBar, new Point(item.Position, item.Index));
          }
        }
      }
    }

    /// <summary>
    /// Remove a TemplateListItem from this collection.
    /// The TemplateListItem that is removed will also be disposed.
    /// </summary>
    /// <param name="item"></param>
    new public void Remove(TemplateListItem<T> item)
    {
      if (item != null)
      {
        if (item.ProgressBar != null)
        {
          // The bar is unregistered before the item leaves the list, while its row can still be
          // found.
          _owner.RemoveControl(item.ProgressBar);
        }
        base.Remove(item);
        // Disposing here means a removed item must not be added again by the caller.
        item.Dispose();
      }
    }

    /// <summary>
    /// Removes the embedded Progressbar on a TemplateListItem.
    /// </summary>
    /// <param name="item"></param>
    public void RemoveProgressBar(TemplateListItem<T> item)
    {
      if (item != null)
      {
        if (item.ProgressBar != null)
        {
          _owner.RemoveControl(item.ProgressBar);
        }
      }
    }

    /// <summary>
    /// Clear must walk the items before the base clear, or the bars could no longer be found.
    /// </summary>
    public override void Clear()
    {
      // make sure all the embedded controls are getting cleaned up.
      foreach (TemplateListItem<T> item in this)
      {
        // Only unregisters and hides bars; they remain in the list's Controls until the list
        // itself is disposed.
        RemoveProgressBar(item);
      }
      base.Clear();
    }

    new public TemplateListItem<T> Insert(int index, TemplateListItem<T> value)
    {
      // The base insert can shift later rows, but bars already registered keep their stored row.
      TemplateListItem<T> item = base.Insert(index, value) as TemplateListItem<T>;
      if (item != null && item.ProgressBar != null)
      {
        _owner.AddControl(item.ProgressBar, new Point(item.Position, item.Index));
      }
      return item;
    }

    /// <summary>
    /// Shadow the default indexer to make sure we give out the TemplateListItem type.
    /// </summary>
    new public TemplateListItem<T> this[int displayIndex]
    {
      get
      {
        // Throws InvalidCastException if an item of a plain ListViewItem type was placed in the
        // list.
        return (TemplateListItem<T>)base[displayIndex];
      }
      set
      {
        base[displayIndex] = value;
      }
    }

    /// <summary>
    /// Shadow CopyTo to make sure it doesn't get exposed.
    /// </summary>
    /// <param name="dest"></param>
    /// <param name="index"></param>
    new private void CopyTo(TemplateListItem<T>[] dest, int index)
    {
      base.CopyTo(dest, index);
    }
  }

  public class TemplateListView<T> : ListView, IExtendableListView
  {
    const int WM_PAINT = 15;

    const int WM_HSCROLL = 276; // Horizontal scroll

    const int WM_VSCROLL = 277; // Vertical scroll

    private class EmbeddedControl
    {
      /// <summary>
      /// The control to be positioned over a listItem.
      /// </summary>
      private Control m_control;

      /// <summary>
      /// The column in the listView that the item resides in.
      /// </summary>
      private int m_column;

      /// <summary>
      /// The row in the listView that the item resides in.
      /// </summary>
      private int m_row;

      /// <summary>
      /// The item that the control is positioned over.
      /// </summary>
      private TemplateListItem<T> m_item;

      public EmbeddedControl(Control control, Point index, TemplateListItem<T> item)
      {
        if (control == null)
        {
          throw new ArgumentNullException("control");
        }

        if (item == null)
        {
          throw new ArgumentNullException("item");
        }

        m_control = control;
        m_column = index.X;
        m_row = index.Y;
        m_item = item;
      }

      public Control Control
      {
        get
        {
          return m_control;
        }
      }

      public int Column
      {
        get
        {
          return m_column;
        }
      }

      public int Row
      {
        get
        {
          return m_row;
        }
      }

      public TemplateListItem<T> Item
      {
        get
        {
          return m_item;
        }
      }
    }

    /// <summary>
    /// The list of items that this listview contains.
    /// </summary>
    private ListItemCollection<T> m_listItemCollection;

    /// <summary>
    /// The list controls that are embeded on the Listview.
    /// These controls do not get added to the default controls collection 
    /// because we want to control its' position on the screen when the
    /// list scrolls.
    /// </summary>
    private List<EmbeddedControl> m_embeddedControlList;

    /// <summary>
    /// Constructor
    /// </summary>
    public TemplateListView()
    {
      m_embeddedControlList = new List<EmbeddedControl>();
      // The embedded list is created first because the collection constructor receives this view
      // as its owner.
      m_listItemCollection = new ListItemCollection<T>(this);
      // Mono's collection keeps its own list: the view is given this one, with the handlers of its own.
      System.Reflection.FieldInfo items = typeof(ListView).GetField("items", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
      if (items != null)
      {
        System.Reflection.FieldInfo changed = typeof(ListView.ListViewItemCollection).GetField("Changed", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        changed.SetValue(m_listItemCollection, changed.GetValue(items.GetValue(this)));
        items.SetValue(this, m_listItemCollection);
      }
      // ResizeRedraw forces a repaint on resize, which in turn repositions the bars.
      SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
    }

    /// <summary>
    /// Lists that derive from templatelistview's should override items property
    /// to make sure the right type of ListItemCollection is returned.
    /// </summary>
    public new ListItemCollection<T> Items
    {
      get
      {
        return m_listItemCollection;
      }
    }

    void IExtendableListView.AddControl(Control control, Point index)
    {
      if (control != null)
      {
        // Column comes from X and the owning row from Y, so Y must be a valid index into the items
        // already added; this is why the collection adds the item before registering its bar.
        m_embeddedControlList.Add(new EmbeddedControl(control, index, m_listItemCollection[index.Y]));
        /// So when this control collection disposes this control, it gets
        /// cleaned up.
        Controls.Add(control);
      }
    }

    void IExtendableListView.RemoveControl(Control control)
    {
      if (control == null)
      {
        throw new ArgumentNullException("control");
      }

      foreach (EmbeddedControl ec in m_embeddedControlList)
      {
        if (control == ec.Control)
        {
          // The control stays in Controls, so it is hidden here rather than left drawn at its last
          // position.
          ec.Control.Visible = false;
          // Removing during the foreach is only allowed because the loop breaks at once;
          // continuing would throw on the changed list.
          m_embeddedControlList.Remove(ec);
          break;
        }
      }
    }

    Control IExtendableListView.GetControl(Point index)
    {
      Control control = null;
      // No break, so if several controls share a cell the last one registered wins; null when none
      // match.
      foreach (EmbeddedControl ec in m_embeddedControlList)
      {
        if (ec.Row == index.Y && ec.Column == index.X)
        {
          control = ec.Control;
        }
      }
      return control;
    }

    /// <summary>
    /// Overriden to take care of events relavant to resizing the 
    /// embedded controls, such as paint, and scrolling.
    /// </summary>
    /// <param name="m"></param>
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    protected override void WndProc(ref Message m)
    {
      // Repositioning on every paint keeps bars aligned after resizes, column drags and vertical
      // scrolls, which are not handled separately.
      if (m.Msg == WM_PAINT)
      {
        RepositionEmbeddedControls();
      }
      else if (m.Msg == WM_HSCROLL)
      {
        RepositionEmbeddedControls();
      }
      // Repositioning runs before the base handler so the list paints with the bars already moved.
      base.WndProc(ref m);
    }

    /// <summary>
    /// This function takes care of repositioning all the embedded controls
    /// that we set up for each listItem in Listview.Items collection.
    /// </summary>
    private void RepositionEmbeddedControls()
    {
      // Only Details view has columns, so bars are left where they are in any other view.
      if (View == View.Details)
      {
        bool visible;
        Rectangle bounds;
        Rectangle scrollOffset;

        foreach (EmbeddedControl ec in m_embeddedControlList)
        {
          visible = true;
          bounds = Rectangle.Empty;
          try
          {
            // Throws when the row or column no longer exists, for example after an item was
            // removed but before its control left the list; the control is then hidden and given
            // empty bounds.
            bounds = GetSubItemBounds(ec);
          }
          catch (Exception)
          {
            visible = false;
          }

          /// Since it is possible that the top item in the list is physically
          /// not at the edge of the client area, we need to take that distance
          /// into account when we offset the embedded control.
          if (Items.Count > 0)
          {
            // The first row's left edge moves negative as the list scrolls sideways, so adding its
            // X shifts the bar by the horizontal scroll amount.
            scrollOffset = GetItemRect(0);
            bounds.Offset(scrollOffset.X, 0);
          }

          // A control hidden earlier stays hidden, and one whose bounds lookup threw is hidden for
          // this pass; a later successful pass does not show it again by itself.
          ec.Control.Visible = visible && ec.Control.Visible;
          ec.Control.Bounds = bounds;
        }

      }
    }

    /// <summary>
    /// Returns the bounding box of a subitem.
    /// </summary>
    /// <param name="embeddedControl">The embedded control info to be used for determining the subitem bounding box</param>
    /// <returns></returns>
    private Rectangle GetSubItemBounds(EmbeddedControl embeddedControl)
    {
      Rectangle subItemRect = Rectangle.Empty;
      if (embeddedControl != null)
      {
        int leftPos = 0;
        /// Find out how many pixels the target subitem is offset from 
        /// the listItem rect's left boundary.
        subItemRect = embeddedControl.Item.Bounds;
        for (int index = 0; index < embeddedControl.Column; index++)
        {
          leftPos += Columns[index].Width;
        }
        // Sums the widths of all columns left of the target in display-independent column order,
        // e.g. widths 100 and 60 with Column 2 give X = 160 before the scroll offset is added.
        subItemRect.X = leftPos;
        /// Make sure we match the widths of the subItem to the listView column's 
        /// width.
        subItemRect.Width = Columns[embeddedControl.Column].Width;
        /// Inflating by -1 so the control doesn't hide the border of a
        /// normal subitem.
        subItemRect.Inflate(new Size(-1, -1));
      }

      return subItemRect;
    }

  }
}
