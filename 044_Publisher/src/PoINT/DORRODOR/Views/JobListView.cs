/*
 * Provides the job-typed list view and row classes that JobListTools fills. All their behaviour
 * comes from the generic template base classes.
 */
using PoINT.DORRODOR.Net;

namespace PoINT.DORRODOR.Views
{
    /// <summary>
    /// View
    /// </summary>
    public class ListView : Publisher.Controls.TemplateListView<Job>
    {
        #region Constructor

        public ListView()
            : base()
        {
        }
        #endregion
      }

    /// <summary>
    /// Item
    /// </summary>
    public class ListItem : Publisher.Controls.TemplateListItem<Job>
    {
        #region Constructor

        public ListItem(string value)
            : base(value)
        {
        }
        #endregion
    }
}
