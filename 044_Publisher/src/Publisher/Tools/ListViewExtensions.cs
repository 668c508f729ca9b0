/*
 * Saves and restores ListView column widths in the application settings, under section
 * Config.Views with one key per column index. WriteStatus stores each width and ReadStatus reads
 * them back, passing the current width as the default. Both do nothing for a null view or an empty
 * list name.
 */
using System.Linq;
using System.Windows.Forms;

namespace Publisher.Tools
{
  static class ListViewExtensions
  {
    public static void WriteStatus(this ListView listView, string listName)
    {
      if (null != listView && null != listView.Columns && false == string.IsNullOrEmpty(listName))
      {
        // save sizes of columns to app settings file

        for (int i = 0; i < listView.Columns.Count; ++i)
        {
          ColumnHeader column = listView.Columns[i];

          // For list name Jobs and column 2 the key is ListViews.Jobs.Column_2. Keys follow the
          // column index, so reordering columns shifts which width each column gets.
          string valueName = string.Format("ListViews.{0}.Column_{1}", listName, i);
          ApplicationSettings.WriteProfileValue("Config.Views", valueName, column.Width);
        }
      }
    }

    public static void ReadStatus(this ListView listView, string listName)
    {
      if (null != listView && null != listView.Columns && false == string.IsNullOrEmpty(listName))
      {
        // read sizes of columns from app settings file

        for (int i = 0; i < listView.Columns.Count; ++i)
        {
          ColumnHeader column = listView.Columns[i];

          string valueName = string.Format("ListViews.{0}.Column_{1}", listName, i);
          column.Width = ApplicationSettings.GetProfileInt("Config.Views", valueName, column.Width);
        }
      }
    }
  }
}
