namespace PoINT.LabelEditor
{
	/// <summary>
	/// The label picture types.
	/// </summary>
	public enum LabelPictureType
	{
		/// <summary>
		/// Static, embedded picture.
		/// </summary>
		Embedded,
		/// <summary>
		/// Dynamic, variable data.
		/// </summary>
		Variable
	}
}
