namespace Publisher.Web
{
	/// <summary>
	/// The source of a label's merge data.
	/// </summary>
	public enum PrintDataType
	{
		NotSet,
		DatFile,
		Odbc
	}
}
