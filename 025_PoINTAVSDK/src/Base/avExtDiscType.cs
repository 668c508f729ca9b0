/*
 * Extended disc type codes 0 to 2: standard, CDROMXA and CDI.
 */
namespace PoINT.AVSDK.Base {
	public enum avExtDiscType
	{
		avEDT_Standard,
		avEDT_CDROMXA,
		avEDT_CDI
	};
}
