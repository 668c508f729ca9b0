namespace PoINT.LabelEditor
{
	/// <summary>
	/// Enumeration describing errors that may occur during library handling.
	/// </summary>
	public enum ErrorCodes
	{
		/// <summary>
		/// Unknown.
		/// </summary>
		Unknown = 0,
		/// <summary>
		/// Illegal parameter.
		/// </summary>
		IllegalParameter,
		/// <summary>
		/// Illegal file format.
		/// </summary>
		IllegalFileFormat,
		/// <summary>
		/// Element was not found.
		/// </summary>
		ElemNotFound,
		/// <summary>
		/// Element could not be rendered.
		/// </summary>
		ElemRenderError,
	}
}
