namespace PoINT.LabelEditor.Renderer
{
	/// <summary>
	/// An element that can be selected by its region.
	/// </summary>
	public interface ISelectable
	{
		/// <summary>
		/// Gets whether the element's region is a rectangle, else it is circular.
		/// </summary>
		bool HasRectangularRegion { get; }
	}
}
