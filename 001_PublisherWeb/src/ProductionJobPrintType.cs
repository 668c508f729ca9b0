namespace Publisher.Web
{
	/// <summary>
	/// How a job prints: a label with merge data (Advanced), a print file in a format the server
	/// processes (Custom), or a ready print file sent as is (Raw).
	/// </summary>
	public enum ProductionJobPrintType
	{
		NotSet,
		Advanced,
		Custom,
		Raw
	}
}
