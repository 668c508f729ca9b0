using System;
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base
{
	/// <summary>
	/// Summary description for PoINT.AVSDK.Base.AvDevice.
	/// </summary>
	public sealed class AvDevice
	{
		/// <summary>
		/// Private constructor: this type only groups static native entry points and is never
		/// instantiated.
		/// </summary>
		private AvDevice()
		{
		}

		/// <summary>
		/// Returns the number of devices directly. Check err to detect failure.
		/// </summary>
		[DllImportAttribute("DLLAV32")]
		public static extern
		uint
		AvDevGetNumDevs(
			IntPtr hWnd,					// <-- window handle
			ref avErr err			// <-> pointer to error variable
		);

		/// <summary>
		/// pList must point to nDevs consecutive avDevInfo structures, each with StructLength set.
		/// </summary>
		[DllImportAttribute("DLLAV32")]
		public static extern
		bool
		AvDevGetDevList(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr pList,					// <-> pointer to device info array
			uint nDevs					// <-- number of entries in the array
		);

		/// <summary>
		/// Returns the device handle used by the calls below. IntPtr.Zero means failure.
		/// </summary>
		[DllImportAttribute("DLLAV32")]
		public static extern
		IntPtr
		AvDevOpen(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			uint DevNo					// <-- device number
		);

		[DllImportAttribute("DLLAV32", EntryPoint = "AvDevOpenImageW", CharSet = CharSet.Unicode)]
		public static extern
		IntPtr
		AvDevOpenImage(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			string pPath			// <-- pointer to the image file name
		);

		[DllImportAttribute("DLLAV32", EntryPoint = "AvDevCreateImageW", CharSet = CharSet.Unicode)]
		public static extern
		IntPtr
		AvDevCreateImage(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			string pPath,			// <-- pointer to the image file name
			ref avImageOptions pIO		// <-- pointer to the image options
		);

		[DllImportAttribute("DLLAV32")]
		public static extern
		bool
		AvDevClose(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr DH						// <-> device handle
		);

		/// <summary>
		/// pInfo is unmanaged memory holding an avDevInfo with StructLength set.
		/// </summary>
		[DllImportAttribute("DLLAV32")]
		public static extern
		bool
		AvDevGetDevInfo(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr DH,						// <-- device handle
			IntPtr pInfo					// <-> pointer to device info object
		);

		[DllImportAttribute("DLLAV32")]
		public static extern
		bool
		AvDevGetDiscInfo(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr DH,						// <-- device handle
			ref avDiscInfo pDI			// <-> pointer to disc info object
		);

		[DllImportAttribute("DLLAV32")]
		public static extern
		bool
		AvDevGetTrackInfo(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr DH,						// <-- device handle
			uint TrackNo,				// <-- track number
			ref avTrackInfo pTI			// <-> pointer to track info object
		);

		/// <summary>
		/// Addresses the drive by device number, so it works without an open handle.
		/// </summary>
		[DllImportAttribute("DLLAV32")]
		public static extern
		bool
		AvDevControl(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			uint DevNo,					// <-- device number
			avCtrlCmd Cmd,				// <-- control command
			ref avCtrlData pCD			// <-> pointer to control data object
		);

		[DllImportAttribute("DLLAV32")]
		public static extern
		bool
		AvDevFinalise(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr DH,						// <-> device handle
			avLiaLoaType LLT			// <-- logical lead-in/out type (avLiaLoaType)
		);

		[DllImportAttribute("DLLAV32")]
		public static extern
		bool
		AvDevErase(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr DH,						// <-> device handle
			avEraseMode Mode,			// <-- erase mode
			uint Reserved				// <-- reserved, must be 0
		);

		[DllImportAttribute("DLLAV32")]
		public static extern
		bool
		AvDevSetCacheOptions(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr DH,						// <-> device handle
			ref avCacheOptions pCO		// <-- pointer to the cache options
		);

		[DllImportAttribute("DLLAV32")]
		public static extern
		bool
		AvDevSetSpeedAndMode(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr DH,						// <-> device handle
			ref avSpeedAndMode pSM		// <-- pointer to speed and mode object
		);

		/// <summary>
		/// Each successful call must be paired with AvDevEndReadTracks.
		/// </summary>
		[DllImportAttribute("DLLAV32")]
		public static extern
		bool
		AvDevBeginReadTracks(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr DH,						// <-> device handle
			avReadOptions pRO			// <-- pointer to the read options
		);

		[DllImportAttribute("DLLAV32")]
		public static extern
		bool
		AvDevEndReadTracks(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr DH						// <-> device handle
		);

	} // class PoINT.AVSDK.Base.AvDevice
} // namespace PoINT.AVSDK.Base
