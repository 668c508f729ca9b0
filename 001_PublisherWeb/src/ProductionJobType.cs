namespace Publisher.Web
{
	/// <summary>
	/// The kind of job a page creates: an image built from uploaded files, an uploaded image, or
	/// printing only.
	/// </summary>
	public enum ProductionJobType
	{
		Unknown,
		Data,
		Image,
		Print
	}
}
