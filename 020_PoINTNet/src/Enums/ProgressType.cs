namespace PoINT.Net.Enums
{
	/// <summary>
	/// Progress type.
	/// </summary>
	public enum ProgressType
	{
		/// <summary>
		/// Operation a progress report refers to. None is 0 and means no operation is running.
		/// </summary>
		None,
		Record, 
		Simulate, 
		Verify, 
		Print,
		QualityCheck,
		QuickCheck
	}
  
}
