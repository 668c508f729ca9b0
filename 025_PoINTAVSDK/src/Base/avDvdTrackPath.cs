namespace PoINT.AVSDK.Base {
	//values from avDvdTrackPath
	public enum avDvdTrackPath
	{
		/// <summary>
		/// Unknown is 0, so a zeroed struct reports Unknown.
		/// </summary>
		avDTP_Unknown = 0,
		avDTP_Parallel,
		avDTP_Opposite
	};
}
