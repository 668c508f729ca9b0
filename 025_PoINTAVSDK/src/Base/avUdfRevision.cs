/*
 * UDF revisions coded as the number without the dot, so 2.01 is 201.
 */
namespace PoINT.AVSDK.Base {
	public enum avUdfRevision
	{
		avUDF_R_Default = 0,
		avUDF_R_1_02 = 102,
		avUDF_R_1_50 = 150,
		avUDF_R_2_00 = 200,
		avUDF_R_2_01 = 201,
		avUDF_R_2_50 = 250,
		avUDF_R_2_60 = 260,
	};
}
