namespace PoINT.LabelEditor.Renderer
{
	/// <summary>
	/// An element that draws itself.
	/// </summary>
	public interface IRenderable
	{
		/// <summary>
		/// Draws the element.
		/// </summary>
		void DrawElement(IGraphicContext graphicContext, RenderFlags renderFlags);
	}
}
