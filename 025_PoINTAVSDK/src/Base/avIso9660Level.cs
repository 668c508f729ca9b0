/*
 * ISO 9660 levels 1 to 3 map to codes 0 to 2; app-defined is -1.
 */
namespace PoINT.AVSDK.Base {
	public enum avIso9660Level
	{
		avISO_L_1,
		avISO_L_2,
		avISO_L_3,
		avISO_L_AppDefined = -1
	};
}
