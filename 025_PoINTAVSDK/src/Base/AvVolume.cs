using System;
using System.Runtime.InteropServices;
using PoINT.AVSDK.Base;

namespace PoINT.AVSDK.Base
{
	/// <summary>
	/// Summary description for PoINT.AVSDK.Base.AvVolume.
	/// </summary>
	public sealed class AvVolume
	{
		/// <summary>
		/// Private constructor: this type only groups static native entry points and is never
		/// instantiated.
		/// </summary>
		private AvVolume()
		{
		}
		
		/// <summary>
		/// Every import here reports failure by returning false (marshalled from a 4-byte native
		/// BOOL) and writing a code into err. Callers should check the return value before reading
		/// err.
		/// </summary>
		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolAddDirContentsSubW")]
		public static extern
		bool
		AvVolAddDirContentsSub(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr VH,						// <-> volume handle
			ref avAddObject pAO			// <-- pointer to add object structure
		);

		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolAddDirSubW")]
		public static extern
		bool
		AvVolAddDirSub(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr VH,						// <-> volume handle
			ref avAddObject pAO			// <-- pointer to add object structure
		);

		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolAddFileSubW")]
		public static extern
		bool
		AvVolAddFileSub(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr VH,						// <-> volume handle
			ref avAddObject pAO			// <-- pointer to add object structure
		);

		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolAddSessionSubW")]
		public static extern
		bool
		AvVolAddSessionSub(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr VH,						// <-> volume handle
			uint Reserved,						// <-> reserved, must be 0
			ref avAddObject pAO			// <-- pointer to add object structure
		);

		/// <summary>
		/// This overload and the next bind to the same native entry point. The C# type of pTP
		/// decides which structure layout is marshalled, so each overload must match the native
		/// structure it describes.
		/// </summary>
		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolAddTrackW", CharSet = CharSet.Unicode)]
		public static extern
		bool
		AvVolAddTrack(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr VH,						// <-> volume handle
			uint TrackNo,				// <-- track number
			string pPath,			// <-- pointer to path/file name, 0 == no file
			ref avAudioTrackParam pTP		// <-- pointer to track parameter object
		);

		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolAddTrackW", CharSet = CharSet.Unicode)]
		public static extern
		bool
		AvVolAddTrack(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr VH,						// <-> volume handle
			uint TrackNo,				// <-- track number
			string pPath,			// <-- pointer to path/file name, 0 == no file
			ref avDataTrackParam pTP		// <-- pointer to track parameter object
		);

		/// <summary>
		/// Returns the direct access handle used by the Read, Write, Flush, GetDirectAccessInfo and
		/// End calls below. IntPtr.Zero means failure, reported through err.
		/// </summary>
		[DllImportAttribute("DLLAV32")]
		public static extern
		IntPtr
		AvVolBeginDirectAccess(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr VH						// <-- volume handle
		);

		/// <summary>
		/// All AvVolCreate overloads call one native function. Only the by-ref options structure
		/// differs, so the overload picked by the argument type decides the layout the library
		/// reads.
		/// </summary>
		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolCreateW")]
		public static extern
		IntPtr
		AvVolCreate(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			ref avVolOptions_Image	pVO		// <-- pointer to the volume options
		);

		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolCreateW")]
		public static extern
		IntPtr
		AvVolCreate(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			ref avVolOptions_Data	pVO		// <-- pointer to the volume options
		);

		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolCreateW")]
		public static extern
		IntPtr
		AvVolCreate(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			ref avVolOptions_Session	pVO		// <-- pointer to the volume options
		);

		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolCreateW")]
		public static extern
		IntPtr
		AvVolCreate(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			ref avVolOptions_AudioCD	pVO		// <-- pointer to the volume options
		);

		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolCreateW")]
		public static extern
		IntPtr
		AvVolCreate(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			ref avVolOptions_VideoCD	pVO		// <-- pointer to the volume options
		);

		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolCreateW")]
		public static extern
		IntPtr
		AvVolCreate(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			ref avVolOptions_DVD	pVO		// <-- pointer to the volume options
		);

		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolCreateW")]
		public static extern
		IntPtr
		AvVolCreate(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			ref avVolOptions_HDDVD	pVO		// <-- pointer to the volume options
		);

		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolCreateDirSubW")]
		public static extern
		bool
		AvVolCreateDirSub(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr VH,						// <-> volume handle
			ref avAddObject pAO			// <-- pointer to add object structure
		);

		/// <summary>
		/// Reserved is passed as a marshalled bool and must be false.
		/// </summary>
		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolCreateFromOptionsW", CharSet = CharSet.Unicode)]
		public static extern
		IntPtr
		AvVolCreateFromOptions(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			ref avVolOptions_Image	pVO,		// <-> pointer to the volume options
			string pTmpDir,			// <-- pointer to temp directory path
			bool Reserved				// <-- reserved, must be 0
		);

		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolCreateFromOptionsW", CharSet = CharSet.Unicode)]
		public static extern
		IntPtr
		AvVolCreateFromOptions(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			ref avVolOptions_Data	pVO,		// <-> pointer to the volume options
			string pTmpDir,			// <-- pointer to temp directory path
			bool Reserved				// <-- reserved, must be 0
		);

		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolCreateFromOptionsW", CharSet = CharSet.Unicode)]
		public static extern
		IntPtr
		AvVolCreateFromOptions(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			ref avVolOptions_Session	pVO,		// <-> pointer to the volume options
			string pTmpDir,			// <-- pointer to temp directory path
			bool Reserved				// <-- reserved, must be 0
		);

		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolCreateFromOptionsW", CharSet = CharSet.Unicode)]
		public static extern
		IntPtr
		AvVolCreateFromOptions(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			ref avVolOptions_AudioCD	pVO,		// <-> pointer to the volume options
			string pTmpDir,			// <-- pointer to temp directory path
			bool Reserved				// <-- reserved, must be 0
		);

		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolCreateFromOptionsW", CharSet = CharSet.Unicode)]
		public static extern
		IntPtr
		AvVolCreateFromOptions(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			ref avVolOptions_VideoCD pVO,		// <-> pointer to the volume options
			string pTmpDir,			// <-- pointer to temp directory path
			bool Reserved				// <-- reserved, must be 0
		);

		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolCreateFromOptionsW", CharSet = CharSet.Unicode)]
		public static extern
		IntPtr
		AvVolCreateFromOptions(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			ref avVolOptions_DVD	pVO,		// <-> pointer to the volume options
			string pTmpDir,			// <-- pointer to temp directory path
			bool Reserved				// <-- reserved, must be 0
		);

		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolCreateFromOptionsW", CharSet = CharSet.Unicode)]
		public static extern
		IntPtr
		AvVolCreateFromOptions(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			ref avVolOptions_HDDVD	pVO,		// <-> pointer to the volume options
			string pTmpDir,			// <-- pointer to temp directory path
			bool Reserved				// <-- reserved, must be 0
		);

		/// <summary>
		/// logFileName must not be null. devHandle must come from an earlier device open or create
		/// call.
		/// </summary>
		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolCreateFromFileW", CharSet = CharSet.Unicode)]
		public static extern
		IntPtr
		AvVolCreateFromFile(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			string logFileName,			// <-- pointer to log file name, must not be 0
			string tmpPath,				// <-- pointer to temp directory path
			bool enableLog,				// <-- enable or disable logging
			IntPtr devHandle			// <-- device handle (AvDevOpenXXX or AvDevCreateXXX) to be used
		);

		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolDeleteDirW", CharSet = CharSet.Unicode)]
		public static extern
		bool
		AvVolDeleteDir(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr VH,						// <-> volume handle
			string pPathName		// <-- pointer to the path name
		);

		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolDeleteFileW", CharSet = CharSet.Unicode)]
		public static extern
		bool
		AvVolDeleteFile(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr VH,						// <-> volume handle
			string pPathName		// <-- pointer to the path name
		);

		/// <summary>
		/// Releases the volume handle. VH must not be used after a successful call.
		/// </summary>
		[DllImportAttribute("DLLAV32")]
		public static extern
		bool
		AvVolDestroy(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr VH						// <-> volume handle
		);

		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolDetermineTrackParamW", CharSet = CharSet.Unicode)]
		public static extern
		bool
		AvVolDetermineTrackParam(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			string pPath,			// <-- pointer to path/file name
			ref avAudioTrackParam pTP		// <-- pointer to track parameter object
		);

		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolDetermineTrackParamW", CharSet = CharSet.Unicode)]
		public static extern
		bool
		AvVolDetermineTrackParam(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			string pPath,			// <-- pointer to path/file name
			ref avDataTrackParam pTP		// <-- pointer to track parameter object
		);


		[DllImportAttribute("DLLAV32")]
		public static extern
		bool
		AvVolDirectAccessFlush(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr AH						// <-> direct access handle
		);

		/// <summary>
		/// pBlocks is unmanaged memory owned by the caller and must be large enough for nBlocks
		/// blocks. The interop layer does not check its size.
		/// </summary>
		[DllImportAttribute("DLLAV32")]
		public static extern
		bool
		AvVolDirectAccessRead(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr AH,						// <-> direct access handle
			uint Addr,					// <-- block address
			IntPtr pBlocks,					// <-> pointer to buffer
			uint nBlocks				// <-- number of blocks to read
		);

		/// <summary>
		/// [In] marshals the pointer value only. The buffer it points to is caller-owned and must
		/// stay valid for nBlocks blocks until the call returns.
		/// </summary>
		[DllImportAttribute("DLLAV32")]
		public static extern
		bool
		AvVolDirectAccessWrite(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr AH,						// <-> direct access handle
			uint Addr,					// <-- block address
			[In] IntPtr pBlocks,			// <-> pointer to buffer
			uint nBlocks				// <-- number of blocks to write
		);

		/// <summary>
		/// Ends a direct access session opened by AvVolBeginDirectAccess. AH must not be reused
		/// afterwards.
		/// </summary>
		[DllImportAttribute("DLLAV32")]
		public static extern
		bool
		AvVolEndDirectAccess(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr AH						// <-> direct access handle
		);

		/// <summary>
		/// Closes the directory handle returned by AvVolFindFirst. Call it once per successful
		/// FindFirst, even after FindNext returns false.
		/// </summary>
		[DllImportAttribute("DLLAV32")]
		public static extern
		bool
		AvVolFindClose(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr DH						// <-> directory handle
		);

		/// <summary>
		/// Returns a directory handle for AvVolFindNext and AvVolFindClose. pSourcePath is filled
		/// by native code, so its capacity must be set large enough before the call.
		/// </summary>
		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolFindFirstW", CharSet = CharSet.Unicode)]
		public static extern
		IntPtr
		AvVolFindFirst(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr VH,						// <-> volume handle
			string pPath,			// <-- pointer to path name
			avDirDetail Detail,		// <-- detail (avDirDetail)
			ref avFindInfo pFI,			// <-- pointer to information object
			System.Text.StringBuilder	pSourcePath		// <-> pointer to source path
		);

		/// <summary>
		/// Reuses pFI and pSourcePath as output buffers on every call. Copy results out before the
		/// next call.
		/// </summary>
		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolFindNextW", CharSet = CharSet.Unicode)]
		public static extern
		bool
		AvVolFindNext(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr DH,						// <-> directory handle
			ref avFindInfo pFI,			// <-- pointer to information object
			System.Text.StringBuilder	pSourcePath		// <-> pointer to source path
		);

		/// <summary>
		/// Unlike most imports here, this one marshals with the ANSI character set.
		/// </summary>
		[DllImportAttribute("DLLAV32", CharSet = CharSet.Ansi)]
		public static extern 
		bool 
		AvVolGetDirectAccessInfo(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr AH,						// <-- direct access handle
			ref avDirectAccessInfo pDAI	// <-- pointer to object that receives info
		);

		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolGetObjectInfoW", CharSet = CharSet.Unicode)]
		public static extern
		bool
		AvVolGetObjectInfo(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr VH,						// <-> volume handle
			string pPath,			// <-- pointer to the path
			ref avObjectInfo pOI		// <-- pointer to the result object
		);

		[DllImportAttribute("DLLAV32")]
		public static extern
		bool
		AvVolGetSpaceAndTimeInfo(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr VH,						// <-> volume handle
			ref avSpaceAndTimeInfo pST	// <-> pointer to space and time info object
		);

		/// <summary>
		/// Returns the space count directly. Check err rather than a bool return value to detect
		/// failure.
		/// </summary>
		[DllImportAttribute("DLLAV32")]
		public static extern
		uint  
		AvVolGetUsedImageSpace(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr VH,						// <-> volume handle
			ref avImageOptions pIO		// <-- pointer to the image options
		);

		[DllImportAttribute("DLLAV32")]
		public static extern
		uint  
		AvVolGetUsedSpace(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr VH						// <-> volume handle
		);

		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolGetVolumeInfoW")]
		public static extern
		bool
		AvVolGetVolumeInfo(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr VH,						// <-> volume handle
			ref avVolumeInfo pVI		// <-- pointer to the volume info object
		);

		/// <summary>
		/// Returns a handle, not a bool. IntPtr.Zero signals failure.
		/// </summary>
		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolMenuAddFileW")]
		public static extern
		IntPtr
		AvVolMenuAddFile(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr VH,						// <-> volume handle
			uint TitelNo,				// <-- title number
			ref avFile pF				// <-- input file object
		);

		/// <summary>
		/// The device handle is consumed by this call, per the parameter note. Do not close or
		/// reuse DH afterwards.
		/// </summary>
		[DllImportAttribute("DLLAV32")]
		public static extern
		bool
		AvVolMountDev(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr VH,						// <-> volume handle
			IntPtr DH						// <-> device handle (destroyed)
		);

		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolRenameFileW", CharSet = CharSet.Unicode)]
		public static extern
		bool
		AvVolRenameFile(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr VH,						// <-> volume handle
			string pSourcePath,		// <-- pointer to source path
			string pDestPath		// <-- pointer to destination path
		);

		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolRenameDirW", CharSet = CharSet.Unicode)]
		public static extern
		bool
		AvVolRenameDir(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr VH,						// <-> volume handle
			string pSourcePath,		// <-- pointer to source path
			string pDestPath		// <-- pointer to destination path
		);

		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolSaveToFileW", CharSet = CharSet.Unicode)]
		public static extern
		bool
		AvVolSaveToFile(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr VH,						// <-> volume handle
			string targetPath		// <-- full path name of target file
		);

		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolSetTitleAttributeW")]
		public static extern
		bool
		AvVolSetTitleAttribute(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr VH,						// <-> volume handle
			uint TitelNo,				// <-- title number
			ref avAttribute pA			// <-- pointer to the attribute object
		);

		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolSetVolAttributeW")]
		public static extern
		bool
		AvVolSetVolAttribute(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr VH,						// <-> volume handle
			ref avAttribute pA			// <-- pointer to the attribute object
		);

		/// <summary>
		/// pFiles must point to nFiles consecutive file structures in unmanaged memory. The caller
		/// keeps ownership and must keep the memory alive until the call returns.
		/// </summary>
		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolTitleAddFileSetW")]
		public static extern
		bool
		AvVolTitleAddFileSet(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr VH,						// <-> volume handle
			uint TitleNo,				// <-- title number
			uint nFiles,				// <-- number of files
			IntPtr pFiles				// <-- pointer to files array
		);

		[DllImportAttribute("DLLAV32")]
		public static extern
		bool
		AvVolUnmountDev(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr VH						// <-> volume handle
		);

		/// <summary>
		/// DH is consumed here as in AvVolMountDev. Do not close or reuse it after the call.
		/// </summary>
		[DllImportAttribute("DLLAV32")]
		public static extern
		bool
		AvVolWriteDiscToDisc(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr VH,						// <-> volume handle
			IntPtr DH,						// <-> device handle (destroyed)
			ref avCopyParam pCP			// <-- pointer to the copy parameter object
		);

		[DllImportAttribute("DLLAV32")]
		public static extern
		bool
		AvVolWriteToDisc(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr VH,						// <-> volume handle
			avLiaLoaType LLT			// <-- logical lead-in/out type (avLiaLoaType)
		);

		[DllImportAttribute("DLLAV32", EntryPoint = "AvVolWriteToImageW", CharSet = CharSet.Unicode)]
		public static extern
		bool
		AvVolWriteToImage(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr VH,						// <-> volume handle
			string pPath,			// <-- pointer to the path
			ref avImageOptions pIO		// <-- pointer to the options object
		);

		/// <summary>
		/// pCD is a raw pointer to an existing CD layout. Its lifetime is managed by the caller.
		/// </summary>
		[DllImportAttribute("DLLAV32")]
		public static extern
		bool
		AvVolWriteTracksToDisc(
			IntPtr hWnd,					// <-- window handle
			ref avErr err,			// <-> pointer to error variable
			IntPtr VH,						// <-> volume handle
			IntPtr pCD					// <-- pointer to existing CD layout
		);
		

		// ERR: AVE_OK, AVE_INV_VOLHND, AVE_INV_PTR, AVE_FAC_UDFLIB
		// This function set volume's recording options. Current options are set using avRecOptions structure,
		// passed as parameter. There are special resulting flag AVFLAG_SET_USEDEFAULTS - setting recording options
		// AO to its defaults, independent of its current values and AVFLAG_SET_SAVECUSTOM - saving current custom
		// recording options, what can be used after recording session has been restarted. So custom recording options
		// can be saved only once - at start, after restart new custom values are ignored. It doesn't matter if recording
		// options were already used to start a volume with custom settings or not - this method will not overwrite
		// already saved options.
		// -----------------------------------------
		// Since 5.06.05
		// -----------------------------------------
		[DllImportAttribute("DLLAV32")]
		public static extern
		bool
		AvVolSetRecOptions(
			IntPtr hWnd,								// <-- window handle
			ref avErr err,							// <-> pointer to error variable
			IntPtr VH,									// <-> volume handle
			ref avRecOptions recOptions			// <-- recording options
		);
		
	} // class PoINT.AVSDK.Base.AvVolume
} // namespace PoINT.AVSDK.Base
