namespace PoINT.AVSDK.Base {
	/// <summary>
	/// Constants of the SDK.
	/// </summary>
	public class avDefs
	{
		/// <summary>Bytes in one image block; capacities and used space are counted in blocks.</summary>
		public const uint avImageBlockSize = 2048;
	};
}
