/*
 * UDF partition kinds: default 0, then standard, sparable and virtual.
 */
namespace PoINT.AVSDK.Base {
	public enum avUdfPartitionType
	{
		avUDF_PT_Default,
		avUDF_PT_Standard,
		avUDF_PT_Sparable,
		avUDF_PT_Virtual
	};
}
