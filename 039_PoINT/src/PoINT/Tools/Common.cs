/*
 * Access-right flags for share permissions and the error codes that share failures report.
 */
using System;

namespace PoINT.Tools
{
	[Flags]
	public enum AccessType
	{
		/// <summary>
		/// The high bit needs unchecked, because 0x80000000 does not fit in an int.
		/// </summary>
		Read = unchecked((int)0x80000000),
		Write = 0x40000000,
		Execute = 0x20000000,
		All = 0x10000000
	}

	public enum ErrorCode
	{
		NoError = 0,
		AccessDenied,
		InvalidName,
		ShareNameExists,
		ShareNameNotFound,
		PathIsRedirected,
		UnknownDeviceOrDirectory,
		OutOfMemory,
		Internal
	}
}
