using System.Drawing;

namespace PoINT.LabelEditor.Renderer
{
	/// <summary>
	/// Draws one kind of label element.
	/// </summary>
	public interface IElementRenderer
	{
		/// <summary>
		/// Raised when the content of a variable field is needed.
		/// </summary>
		event VariableFieldEventHandler VariableTextRequired;

		/// <summary>
		/// Draws the element.
		/// </summary>
		void DrawElement(ILabelElement labelElement, IGraphicContext graphicContext, bool isPrinting);

		/// <summary>
		/// Gets the bounds of the element in tenth of millimeters.
		/// </summary>
		Rectangle GetBounds(ILabelElement labelElement, IGraphicContext graphicContext);
	}
}
