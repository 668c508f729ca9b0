using System.Drawing;

namespace PoINT.LabelEditor
{
	/// <summary>
	/// Interface describing a general label element.
	/// </summary>
	public interface ILabelElement
	{
		#region I. Properties

		/// <summary>
		/// Gets or sets the upper left corner position of the element.
		/// </summary>
		Point Position { get; set; }

		/// <summary>
		/// Gets or sets the element's size.
		/// </summary>
		Size Size { get; set; }

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <value>The description.</value>
		string Description { get; set; }

		#endregion I. Properties

		#region III. Events

		/// <summary>
		/// We have been changed.
		/// </summary>
		event PropertyChangedEventHandler Changed;
		#endregion III. Events
	}
}
