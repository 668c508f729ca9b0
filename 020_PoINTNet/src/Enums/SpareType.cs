namespace PoINT.Net.Enums
{
	/// <summary>
	/// How many spare discs shall be left in the input
	/// </summary>
	public enum SpareType
	{
		/// <summary>
		/// Unlimited spare discs can be used. 
		/// </summary>
		Unlimited,
        /// <summary>
        /// Spare quantity will be used.
        /// </summary>
        Limited,
        /// <summary>
        /// Spare discs held on same bin as originals.
        /// </summary>
        Fixed
	}
}
