/*
 * UDF partition bits; read-only is 0, so HasFlag on it is always true and it means no other bit is
 * set.
 */
using System;

namespace PoINT.AVSDK.Base {
	[Flags()]
	public enum avUdfPartitionFlags : uint
	{
		AV_UDF_PF_READ_ONLY			= 0x00000000,
		AV_UDF_PF_WRITE_ONCE		= 0x00000001,
		AV_UDF_PF_REWRITABLE		= 0x00000002,
		AV_UDF_PF_META_MIRROR		= 0x00000010,
	};
}
