using System;
using System.Drawing;

namespace PoINT.LabelEditor
{
	/// <summary>
	/// The interface a label implements.
	/// </summary>
	public interface ILabel : IDisposable
	{
		#region I. Properties

		/// <summary>
		/// Label's description.
		/// </summary>
		string Description { get; set; }

		/// <summary>
		/// The label's outer diameter.
		/// </summary>
		/// <value>10th of millimeter</value>
		uint OuterDiameterInTenthOfMillimeter { get; set; }

		/// <summary>
		/// Label's inner diameter.
		/// </summary>
		/// <value>10th of millimeter</value>
		uint InnerDiameterInTenthOfMillimeter { get; set; }

		/// <summary>
		/// The label's background color.
		/// </summary>
		Color BackgroundColor { get; set; }

		/// <summary>
		/// List of all elements the label contains.
		/// </summary>
		ILabelElement[] LabelElements { get; }

		/// <summary>
		/// Label's print preview.
		/// </summary>
		LabelPrintPreview PrintPreview { get; set; }
		#endregion I. Properties
		#region II. Methods

		/// <summary>
		/// Adds the given label element at the top position.
		/// </summary>
		/// <param name="newElement">New element.</param>
		void AddElement(ILabelElement newElement);

		/// <summary>
		/// Inserts the element at the given layer position.
		/// </summary>
		/// <param name="newElement">The element to insert.</param>
		/// <param name="layerNo">The layer number.</param>
		void InsertElement(ILabelElement newElement, uint layerNo);

		/// <summary>
		/// Removes the given element.
		/// </summary>
		/// <param name="element">The element to remove.</param>
		/// <returns></returns>
		bool RemoveElement(ILabelElement element);

		/// <summary>
		/// Moves an element to a given layer.
		/// </summary>
		/// <param name="element">The element.</param>
		/// <param name="layerNo">The layer.</param>
		void MoveElementToLayer(ILabelElement element, uint layerNo);

		/// <summary>
		/// Used to set and fetch the attractor values
		/// </summary>
		int[] AttractorsX { get; set; }

		/// <summary>
		/// Used to set and fetch the attractor values
		/// </summary>
		int[] AttractorsY { get; set; }

		/// <summary>
		/// Returns if the label contains fields
		/// </summary>
		/// <value><c>true</c> if [contains variable fields]; otherwise, <c>false</c>.</value>
		bool ContainsVariableFields { get; }
		#endregion II. Methods
		#region III. Events

		/// <summary>
		/// Uses the PropertyChangedEventHandler delegate declared in this namespace, not the
		/// System.ComponentModel one, so a handler must match that signature. PropertyTypeChanged
		/// lists label-level changes, such as ElementAdded, ElementRemoved, ElementLayerChanged and
		/// the two diameters, next to element-level ones.
		/// </summary>
		event PropertyChangedEventHandler LabelChanged;
		#endregion
	}
}
