namespace Publisher.Web
{
	/// <summary>
	/// The output bin of a job.
	/// </summary>
	public enum ProductionJobBinType
	{
		Default,
		Sorter
	}
}
