using System;
using System.IO;
using System.Runtime.InteropServices;

namespace PoINT.AVSDK {

	/// <summary>
	/// The native side of an AVSDKCB: a block in unmanaged memory that the library is given by
	/// FileName and that leads back to the managed streams.
	/// </summary>
	unsafe struct NativeIFA
	{
		/// <summary>
		/// The GCHandle of the AVSDKCB, as an IntPtr.
		/// </summary>
		public void* fil_m_Str;
	}

	/// <summary>
	/// File information as the library reads it, laid out as WIN32_FILE_ATTRIBUTE_DATA.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	struct NativeFileInfo
	{
		public UInt32 dwFileAttributes;
		public Base.avFileTime ftCreationTime;
		public Base.avFileTime ftLastAccessTime;
		public Base.avFileTime ftLastWriteTime;
		public UInt32 nFileSizeHigh;
		public UInt32 nFileSizeLow;
	}

	/// <summary>
	/// The memory helpers the bridge uses in place of the C++ new and delete.
	/// </summary>
	static unsafe class Module1
	{
		public static void* @new(uint size)
		{
			return (void*)Marshal.AllocHGlobal((int)size);
		}

		public static void delete(void* p)
		{
			Marshal.FreeHGlobal((IntPtr)p);
		}

		/// <summary>
		/// Ties the block to the callback object; the handle keeps the object alive until Cleanup
		/// frees it.
		/// </summary>
		public static NativeIFA* ConstructNativeIFA(NativeIFA* nif, AVSDKCB callback)
		{
			nif->fil_m_Str = (void*)GCHandle.ToIntPtr(GCHandle.Alloc(callback));
			return nif;
		}
	}

	public partial class AVSDKCB
	{
		/// <summary>
		/// The name to give the library instead of an image file; it names this object's native
		/// block, so the library writes through the streams.
		/// </summary>
		public unsafe string FileName {
			get { return string.Format("\\\\.\\AVSDKCB\\{0:X}", (long)m_pNativeIFA); }
		}

		/// <summary>
		/// Describes the first stream; a stream that is no file reports normal attributes and the
		/// current time.
		/// </summary>
		public virtual unsafe int GetFileInformation(void *pFI)
		{
			int iError = 0;
			try
			{
				NativeFileInfo *info = (NativeFileInfo*)pFI;
				long length = _streamList[0].Length;
				FileAttributes attributes = FileAttributes.Normal;
				DateTime created = DateTime.Now;
				DateTime accessed = created;
				DateTime written = created;

				FileStream file = _streamList[0] as FileStream;
				if(file != null)
				{
					attributes = File.GetAttributes(file.Name);
					created = File.GetCreationTime(file.Name);
					accessed = File.GetLastAccessTime(file.Name);
					written = File.GetLastWriteTime(file.Name);
				}

				info->dwFileAttributes = GetAttributes(attributes);
				info->ftCreationTime = ToFileTime(created);
				info->ftLastAccessTime = ToFileTime(accessed);
				info->ftLastWriteTime = ToFileTime(written);
				info->nFileSizeHigh = (UInt32)(length >> 32);
				info->nFileSizeLow = (UInt32)length;
			}
			catch (NotSupportedException)
			{
				iError = 50;
			}
			catch (IOException)
			{
				iError = 30;
			}
			catch (ObjectDisposedException)
			{
				iError = 6;
			}
			catch (Exception)
			{
				iError = 1359;
			}
			return iError;
		}

		private static Base.avFileTime ToFileTime(DateTime time)
		{
			long fileTime = time.ToFileTime();
			Base.avFileTime result = new Base.avFileTime();
			result.dwLowDateTime = (UInt32)fileTime;
			result.dwHighDateTime = (UInt32)(fileTime >> 32);
			return result;
		}
	}
}
