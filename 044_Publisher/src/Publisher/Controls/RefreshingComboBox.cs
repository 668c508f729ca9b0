using System.Windows.Forms;

namespace Publisher.Controls
{
  /// <summary>
  /// Combobox with the possibility to refresh an item without executing the ItemSelected event
  /// </summary>
  public class RefreshingComboBox : ComboBox
  {
    /// <summary>
    /// Exposes the protected base methods so callers can redraw entries after their text changes.
    /// </summary>
    public void RefreshItem (int index)
    {
      base.RefreshItem(index);
    }

    public void RefreshItems()
    {
      base.RefreshItems();
    }
  }
} // Namespace
