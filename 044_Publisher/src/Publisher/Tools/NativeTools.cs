using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace Publisher.Tools
{
	/// <summary>
	/// Platform invoke wrappers for native win32 functions required
	/// by Publisher. It encapsulates the NativeMethods class which hold
	/// the declarations for the native functions that may be passed only
	/// by reference, value or instance pointer.
	/// </summary>
	public sealed class NativeTools
	{
		#region Ctor

		private NativeTools(){}

		#endregion

		#region Public methods

		/// <summary>
		/// Gets the server relative path for the specified local path.
		/// </summary>
		/// <param name="path">The fully qualified path on the local machine</param>
		/// <returns>The UNC path to the specified file</returns>
		/// <remarks>
		/// If a server relative path is not resolvable then <see cref="path"/> is returned unchanged.
		/// </remarks>
		public static string GetUNCName(string path)
		{	
			/* Parameter check */
			if(path == null || path.Length == 0)
				return path;
		
			// Off Windows the path is returned unchanged, since there are no mapped network drives
			// to resolve.
			if (StaticTools.IsUnix()) 
			{
				return NativeTools.GetUnixUNCName(path);
			} 
			else
			{
				return NativeTools.GetWinUNCName(path);
			}

		}

        private static string GetUnixUNCName(string path)
        {
            return path;
        }

        /// <summary>
        /// Resolves only paths on a remote drive; local drives, UNC paths and any failure return
        /// the input unchanged.
        /// </summary>
        private static string GetWinUNCName(string path)
		{
			/* Only interested if this is actually a networked drive */
			string drive = System.IO.Path.GetPathRoot(path);
			// GetPathRoot gives "H:\" for "H:\User\Data.doc", the form GetDriveType expects.
			if (NativeTools.NativeMethods.GetDriveType(drive) != NativeTools.NativeMethods.DRIVE_REMOTE)
				return path;

			uint bufferSize = 0;
			NativeTools.NativeMethods.UNIVERSAL_NAME_INFO ni = new NativeTools.NativeMethods.UNIVERSAL_NAME_INFO();

			/* Allocate memory on the heap for the struct based on its size */
			uint err = 0 ;
			// The first buffer only holds the struct itself, so the call reports the size needed
			// in bufferSize.
			IntPtr pBuffer = Marshal.AllocHGlobal(Marshal.SizeOf(ni.GetType()));
			try
			{	
				// StructureToPtr with false leaves the old contents of the block alone; here the
				// block is freshly allocated.
				Marshal.StructureToPtr(ni,pBuffer,false);

				/* Now call it know we want
				 *  Universal Naming Convention (UNC) format
				 *  
				 *  First time round we expect to receive
				 *  ERROR_MORE_DATA since we dont specify
				 *  the required buffer length.
				 * */
				err = NativeTools.NativeMethods.WNetGetUniversalName(path,NativeTools.NativeMethods.UNIVERSAL_NAME_INFO_LEVEL,
					pBuffer,ref bufferSize);
			}
			finally
			{
				/* Make sure the memory is returned */
				Marshal.FreeHGlobal(pBuffer);
				pBuffer = System.IntPtr.Zero;
			}		
	
			/* We should get error more data */
			switch(err)
			{
				case NativeTools.NativeMethods.NO_ERROR:
				// NO_ERROR is handled the same way, so a first call that already succeeds is still
				// repeated with a buffer of the reported size.
				case NativeTools.NativeMethods.ERROR_MORE_DATA:		
					/* Now do it for real */
					pBuffer = Marshal.AllocHGlobal((int)bufferSize);
				
					try
					{
						Marshal.StructureToPtr(ni,pBuffer,false);
						// The string the result points to lies inside this same buffer, so it must
						// be read before the buffer is freed.
						err = NativeTools.NativeMethods.WNetGetUniversalName(path,NativeTools.NativeMethods.UNIVERSAL_NAME_INFO_LEVEL,
							pBuffer,ref bufferSize);

						if(err == NativeTools.NativeMethods.NO_ERROR)
						{
							// Cleared first so that a failing second call returns an empty string,
							// not the input path.
							ni.lpUniversalName = string.Empty;
							ni = (NativeTools.NativeMethods.UNIVERSAL_NAME_INFO)Marshal.PtrToStructure(pBuffer,
								typeof(NativeTools.NativeMethods.UNIVERSAL_NAME_INFO));
						}
					}
					finally
					{
						Marshal.FreeHGlobal(pBuffer);
					}

					// Returned after the block is freed; PtrToStructure has already copied the
					// string into a managed string.
					return ni.lpUniversalName;
				default:
					return path;
			}
		}

		/// <summary>
		/// Gets a a collection of network computers reachable locally.
		/// </summary>
		/// <returns>String collection of network computers</returns>
		public static string[] GetNetworkComputers()
		{
		    if (StaticTools.IsUnix()) 
			{
                return NativeTools.GetUnixNetworkComputers();
            } 
			else 
			{
                // A null start resource begins enumeration at the network root.
                return NativeTools.GetWinNetworkComputers(null);
            }

		}

        private static string[] GetUnixNetworkComputers()
        {
            return new string[0];
        }

        /// <summary>
        /// Recurses into every container, so the time taken grows with the size of the browsed
        /// network.
        /// </summary>
        private static string[] GetWinNetworkComputers(NativeTools.NativeMethods.NetResource lpnr)
        {
			uint err;
			// A count of -1 asks for as many entries as fit in the buffer; on return it holds the
			// number actually written.
			int count = -1; /* Enumerate all resources */
			uint size = 16384;
			System.IntPtr hEnum = IntPtr.Zero;
			NativeTools.NativeMethods.NetResource mResource = null;
			ArrayList networkComputers = new ArrayList();

			try
			{
				err = NativeTools.NativeMethods.WNetOpenEnum(
					NativeTools.NativeMethods.RESOURCE_GLOBALNET,
					NativeTools.NativeMethods.RESOURCETYPE_ANY,0,
					lpnr,ref hEnum);

				// When enumeration cannot open, an empty array is returned; a failing nested
				// container adds nothing.
				if(err != NativeTools.NativeMethods.NO_ERROR)
					return new string[]{};

				IntPtr buffer = IntPtr.Zero;
				int structSize;
				long pointer;

				try
				{
					/* Allocate enough memory to hold all the netcomputer strings */
					buffer = Marshal.AllocHGlobal((int)size);

					/* Keep enumerating until WNetEnumResource returns ERROR_NO_MORE_ITEMS */
					do
					{
						// Any result other than NO_ERROR ends the loop.
						err = NativeTools.NativeMethods.WNetEnumResource(hEnum,ref count,buffer,ref size);
						if (err == NativeTools.NativeMethods.NO_ERROR) 
						{
							// ToInt64 keeps the full address, so this stepping works in 32 and
							// 64 bit processes.
							pointer = buffer.ToInt64();

							for(int resourceCounter = 0; resourceCounter < count; resourceCounter++) 
							{
								 mResource = (NativeTools.NativeMethods.NetResource)Marshal.PtrToStructure(
									     new IntPtr(pointer),typeof(NativeTools.NativeMethods.NetResource));

								// Only entries that are both servers and containers count as
								// computers; domains and groups are just walked.
								if ((mResource.dwDisplayType & NativeTools.NativeMethods.RESOURCEDISPLAYTYPE_SERVER) == NativeTools.NativeMethods.RESOURCEDISPLAYTYPE_SERVER &&
									(mResource.dwUsage & NativeTools.NativeMethods.RESOURCEUSAGE_CONTAINER) == NativeTools.NativeMethods.RESOURCEUSAGE_CONTAINER) 
								{	
									/* Network Machines available from lpnr resource */
									networkComputers.Add(mResource.lpRemoteName);
								}

								if ((mResource.dwUsage & NativeTools.NativeMethods.RESOURCEUSAGE_CONTAINER) == NativeTools.NativeMethods.RESOURCEUSAGE_CONTAINER) 
								{		
									/* Walk recursively into the network */
									networkComputers.AddRange(NativeTools.GetWinNetworkComputers(mResource));
								}
								/* Move pointer to next struct */
								structSize = Marshal.SizeOf(mResource);
								// Entries lie back to back in the buffer; their strings are stored
								// after the entry array and are reached through the pointers.
								pointer = pointer + structSize;
							}
						}
					}
					while(err == NativeTools.NativeMethods.NO_ERROR);
				}
				finally
				{
					if(buffer != System.IntPtr.Zero)
						Marshal.FreeHGlobal(buffer);
				}
			}
			finally
			{
				if(hEnum != IntPtr.Zero)
					NativeTools.NativeMethods.WNetCloseEnum(hEnum);
			}

			return (string[])networkComputers.ToArray(typeof(string));
        }

		#endregion

		#region Native structs and method declarations

		private class NativeMethods
		{
			#region Constants

			/* WNetGetUniversalName */

			/* Query for UNIVERSAL_NAME_INFO */
			public const int UNIVERSAL_NAME_INFO_LEVEL = 0x00000001;

			/* Query for REMOTE_NAME_INFO */	
			public const int REMOTE_NAME_INFO_LEVEL = 0x00000002;

			/* The function was successful */	
			public const int NO_ERROR = 0;

			/* The buffer given was too small */							
			public const int ERROR_MORE_DATA = 234;


			/* Drive Types returned by GetDriveType */
			public const int DRIVE_UNKNOWN = 0;
			public const int DRIVE_NO_ROOT_DIR = 1;
			public const int DRIVE_REMOVABLE = 2;
			public const int DRIVE_FIXED = 3;
			public const int DRIVE_REMOTE = 4; /* Network Drive */
			public const int DRIVE_CDROM = 5;
			public const int DRIVE_RAMDISK = 6;


            public const int ERROR_NO_MORE_ITEMS = 259;



            /* Network Provider Information */

            /* All connected resources */
            public const uint RESOURCE_CONNECTED = 0x00000001;

            /* Everything on the network */
            public const uint RESOURCE_GLOBALNET = 0x00000002;

            /* Remembered (persistent) connections */
            public const uint RESOURCE_REMEMBERED = 0x00000003;

            /* Defined for NetResource.dwType */

            /* Enumerate all resources */
            public const uint RESOURCETYPE_ANY = 0x00000000;

            /* Only disc resources */
            public const uint RESOURCETYPE_DISK = 0x00000001;

            /* Print resources */
            public const uint RESOURCETYPE_PRINT = 0x00000002;

            /* Is probably connectable */
            public const uint RESOURCEUSAGE_CONNECTABLE = 0x00000001;

            /* Is container */
            public const uint RESOURCEUSAGE_CONTAINER = 0x00000002;

            /* Reserved */
            public const uint RESOURCEUSAGE_RESERVED = 0x80000000;

            /* NetResource.dwDisplayType flags, used by WNetEnumResource */

            /* Generic, no special meaning */
            public const uint RESOURCEDISPLAYTYPE_GENERIC = 0x00000000;

            /* The resource is a domain */
            public const uint RESOURCEDISPLAYTYPE_DOMAIN = 0x00000001;

            /* The resource is a server */
            public const uint RESOURCEDISPLAYTYPE_SERVER = 0x00000002;

            /* A share point */
            public const uint RESOURCEDISPLAYTYPE_SHARE = 0x00000003;

            /* A file */
            public const uint RESOURCEDISPLAYTYPE_FILE = 0x00000004;

            /* A group of some type */
            public const uint RESOURCEDISPLAYTYPE_GROUP = 0x00000005;

            /* The whole network */
            public const uint RESOURCEDISPLAYTYPE_TREE = 0x0000000A;


			#endregion

			#region Ctor

			private NativeMethods(){}

			#endregion

			#region  Function declarations

            /* WNetGetUniversalName */

            /* 
             * Converts a path relative to a network drive letter to the
             * server relative UNC path e.g.
             * H:\User\Data.doc => \\home\user\data.doc
             * */
			[DllImport("Mpr.dll",EntryPoint="WNetGetUniversalNameW",CharSet=CharSet.Unicode)] 
			public static extern uint WNetGetUniversalName(string lpLocalPath,uint dwInfoLevel,IntPtr lpBuffer,ref uint lpBufferSize);

			/* Used to test whether the drive is a remote network drive */
			[DllImport("kernel32.dll",EntryPoint="GetDriveTypeW",CharSet=CharSet.Unicode)]
			public static extern uint GetDriveType(string driveLetter);

           
            [DllImport("Mpr.dll")]
            public static extern uint WNetOpenEnum(
                        uint dwScope,
                        uint dwType,
                        uint dwUsage,
                        NetResource lpNetResource,
                        ref IntPtr lphEnum);

            [DllImport("Mpr.dll")]
            public static extern uint WNetEnumResource(
                        IntPtr hEnum,
                        ref int lpcCount,
                        IntPtr lpBuffer,
                        ref uint lpBufferSize);

            [DllImport("Mpr.dll")]
            public static extern uint WNetCloseEnum(IntPtr hEnum);

			#endregion

			#region Struct declarations

			/* UNIVERSAL_NAME_INFO structure, filled in  WNetGetUniversalName */
			[StructLayout(LayoutKind.Sequential,CharSet=CharSet.Unicode)]
			public struct UNIVERSAL_NAME_INFO
			{
				/// <summary>
				/// With the Unicode CharSet on the struct, LPTStr marshals as a wide string
				/// pointer.
				/// </summary>
				[MarshalAs(UnmanagedType.LPTStr)]
				public string lpUniversalName; /* Filled in by win32 */
			}
     
            /* NetResource Structure */
            [StructLayout(LayoutKind.Sequential)]
            public class NetResource 
            {
                public uint dwScope;
                public uint dwType;
                public uint dwDisplayType;
                public uint dwUsage;
                /// <summary>
                /// Field order and the four strings follow the native NETRESOURCE layout that is
                /// read from the enumeration buffer.
                /// </summary>
                public string lpLocalName = string.Empty;
                public string lpRemoteName = string.Empty;
                public string lpComment = string.Empty;
                public string lpProvider = string.Empty;
            }
            
        #endregion

		}

		#endregion


    }
}
