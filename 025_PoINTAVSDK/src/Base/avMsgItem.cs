/*
 * One message part: a tag and a wide string marshalled as a pointer.
 */
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct avMsgItem
	{
		public avMsgTag eTag;
		[MarshalAs(UnmanagedType.LPWStr)]
		public string lpStr;
	};
}
