/*
 * Erase choices: the whole disc is 0 and a minimal erase is 1.
 */
namespace PoINT.AVSDK.Base {
	public enum avEraseMode
	{
		avEM_Disc,
		avEM_DiscMinimally
	};
}
