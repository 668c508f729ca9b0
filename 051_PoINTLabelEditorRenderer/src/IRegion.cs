using System.Drawing;

namespace PoINT.LabelEditor.Renderer
{
	/// <summary>
	/// A region measured on a graphic context.
	/// </summary>
	public interface IRegion
	{
		/// <summary>
		/// Gets the bounds of the region on the graphic context.
		/// </summary>
		RectangleF GetBounds(IGraphicContext graphicContext);
	}
}
