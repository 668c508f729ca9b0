/*
 * Action on a duplicate name: error, override or skip, stored as uint values 0 to 2.
 */
namespace PoINT.AVSDK.Base {
	public enum avDupNameAction : uint
	{
		avDNA_Error,
		avDNA_Override,
		avDNA_Skip
	};
}
