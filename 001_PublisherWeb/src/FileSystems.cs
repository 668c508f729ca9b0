using System;

namespace Publisher.Web
{
	/// <summary>
	/// The file systems written to an image; several can be combined.
	/// </summary>
	[Flags]
	public enum FileSystems
	{
		Default = 0,
		ISO9660_1 = 0x1,
		ISO9660_2 = 0x2,
		UDF = 0x4
	}
}
