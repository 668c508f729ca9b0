namespace PoINT.LabelEditor
{
	/// <summary>
	/// The possible label text types.
	/// </summary>
	public enum LabelTextType
	{
		/// <summary>
		/// Static text.
		/// </summary>
		StaticText,
		/// <summary>
		/// Variable field element.
		/// </summary>
		VariableText,
		/// <summary>
		/// Date time element.
		/// </summary>
		DateTime,
		/// <summary>
		/// Serial number.
		/// </summary>
		SerialNumber
	}
}
