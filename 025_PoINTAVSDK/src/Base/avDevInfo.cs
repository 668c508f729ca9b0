using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base {
	/// <summary>
	/// A class rather than a struct, so the engine fills it in place through a pointer and the
	/// wrappers can keep one instance per device.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class avDevInfo
	{
		public uint StructLength;
		public char Letter;						// Drive letter, 0 == no letter
		public int AdapterNum;
		public int TargetID;
		public int TargetLUN;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
		public string VendorID;					// 8 character ASCII string terminated by zero byte
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
		public string ProductID;				// 16 character ASCII string terminated by zero byte
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
		public string RevisionNum;				// 4 character ASCII string terminated by zero byte
		public bool Supported;					// Is the device supported by the AVSDK lib?
		public avDeviceFeatures Features;
	};
}
