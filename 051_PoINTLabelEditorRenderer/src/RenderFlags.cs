namespace PoINT.LabelEditor.Renderer
{
	/// <summary>
	/// How an element is drawn.
	/// </summary>
	public enum RenderFlags
	{
		/// <summary>
		/// Drawn for printing.
		/// </summary>
		Default = 0,
		/// <summary>
		/// Drawn for printing.
		/// </summary>
		None = 0,
		/// <summary>
		/// Drawn on the screen: pictures show their preview.
		/// </summary>
		Screen = 1
	}
}
