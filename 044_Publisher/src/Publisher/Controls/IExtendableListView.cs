using System.Windows.Forms;
using System.Drawing;

namespace Publisher.Controls
{
	/// <summary>
	/// Provides possibilities to dynamically add and remove controls from a list view
	/// and to display it depending on its content.
	/// </summary>
	internal interface IExtendableListView
	{
		/// <summary>
		/// Adds a control to the specified position in the list view. The other contols
		/// are moved below.
		/// </summary>
		void AddControl(Control control, Point index);
		/// <summary>
		/// Gets the control which is stored at the specified position in the list view.
		/// </summary>
		Control GetControl(Point index);
		/// <summary>
		/// Removes the control from the list view. The other controls are moved
		/// accordingly.
		/// </summary>
		void RemoveControl(Control control);
	}
}
