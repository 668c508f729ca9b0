namespace PoINT.Common
{
	/// <summary>
	/// Specifies the color of the progress bar control.
	/// </summary>
	public enum ProgressBarColor
	{
		/// <summary>
		/// Default is 0, so an uninitialized ProgressBarColor is Default.
		/// </summary>
		Default,
		Yellow,
		Red
	}
}
