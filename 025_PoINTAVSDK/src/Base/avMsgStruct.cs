/*
 * Message header of a type, an item count and an unmanaged item pointer that must be marshalled by
 * hand.
 */
using System;
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct avMsgStruct
	{
		public avMsgType eType;
		public int nItems;
		public IntPtr lpItem;
	};
}
