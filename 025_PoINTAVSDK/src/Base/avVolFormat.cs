/*
 * Volume format codes assigned out of declaration order; together they fill 0 to 20 without gaps,
 * so a new format needs an unused explicit value.
 */
namespace PoINT.AVSDK.Base {
	public enum avVolFormat
	{
		avVF_CDDA = 0,
		avVF_CDDATA = 12,
		avVF_CDIMAGE = 13,
		avVF_CDSESSION = 17,
		avVF_VCD11 = 1,
		avVF_VCD20 = 2,
		avVF_XVCD20 = 7,
		avVF_VCDRAW = 10,
		avVF_SVCD10 = 3,
		avVF_XSVCD10 = 8,
		avVF_SVCDRAW = 11,
		avVF_DVDV11 = 4,
		avVF_DVDVRAW = 6,
		avVF_DVDVRAWEDIT = 9,
		avVF_DVDA10 = 5,
		avVF_DVDARAW = 16,
		avVF_HDDVDVRAW = 19,
		avVF_HDDVDVRAWEDIT = 20,
		avVF_GENDATA = 14,
		avVF_GENIMAGE = 15,
		avVF_GENSESSION = 18
	};
}
