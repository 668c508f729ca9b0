/*
 * Verify modes: none is 0, by reading 1, by comparing 2.
 */
namespace PoINT.AVSDK.Base {
	public enum avVerify
	{
		avVM_DontVerify = 0,
		avVM_VerifyByReadingData,
		avVM_VerifyByComparingData
	};
}
