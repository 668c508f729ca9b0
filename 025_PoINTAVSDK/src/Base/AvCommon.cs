using System;
using System.Runtime.InteropServices;

namespace PoINT.AVSDK.Base
{
	/// <summary>
	/// Called by the engine for every message it reports; lpItem of msg points to nItems message
	/// items.
	/// </summary>
	public delegate void avMsgCallback( ref avMsgStruct msg );

	/// <summary>
	/// Called by the engine while an operation runs; returning false asks it to cancel.
	/// </summary>
	public delegate bool avStatCallback( ref avStatStruct stat );

	/// <summary>
	/// Summary description for PoINT.AVSDK.Base.AvCommon.
	/// </summary>
	public sealed class AvCommon
	{
		/// <summary>
		/// Private constructor: this type only groups static native entry points and is never
		/// instantiated.
		/// </summary>
		private AvCommon()
		{
		}

		/// <summary>
		/// Unlocks the library for the calling application. Returns false if the authorization
		/// data holds no valid licence; the reason is reported through the message callback.
		/// </summary>
		[DllImportAttribute("DLLAV32")]
		public static extern
		bool
		AvAuthorize(
			byte[] pData					// <-- authorization data (8 bytes)
		);

		/// <summary>
		/// Tells the library where to find the user identification (serial number) files.
		/// </summary>
		[DllImportAttribute("DLLAV32", EntryPoint = "AvSetUidPathW", CharSet = CharSet.Unicode)]
		public static extern
		bool
		AvSetUidPath(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			string pPath			// <-- pointer to the directory path
		);

		/// <summary>
		/// The delegate must stay referenced for as long as the library may call it.
		/// </summary>
		[DllImportAttribute("DLLAV32")]
		public static extern
		bool
		AvRegisterMsgCallback(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			avMsgCallback pCallback		// <-- message callback function
		);

		[DllImportAttribute("DLLAV32")]
		public static extern
		bool
		AvRegisterStatCallback(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			avStatCallback pCallback	// <-- status callback function
		);

	} // class PoINT.AVSDK.Base.AvCommon
} // namespace PoINT.AVSDK.Base
