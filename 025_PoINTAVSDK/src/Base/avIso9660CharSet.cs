/*
 * Character set choices for ISO 9660 names, numbered 0 to 2.
 */
namespace PoINT.AVSDK.Base {
	public enum avIso9660CharSet
	{
		avISO_CS_STRICT,
		avISO_CS_MSDOS,
		avISO_CS_ASCII
	};
}
