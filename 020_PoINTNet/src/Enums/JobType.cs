namespace PoINT.Net.Enums
{
	/// <summary>
	/// Data object type.
	/// </summary>
	public enum JobType
	{
		/// <summary>
		/// Kind of data object a job carries. Invalid is 0, so an unset value reads as Invalid.
		/// </summary>
		Invalid,
		Print,
		Toc,
		Sdk,
		DDP,
		Publisher,
		Copy,
		Audio,
		Project,
		CopyDisc,
		QualityCheck
	}
}
