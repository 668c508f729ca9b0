/*
 * Adapts one or more .NET streams to a native callback interface. The constructor allocates a
 * native block bound to this object. Each IStream method forwards to the streams and turns any
 * exception into an integer status, with 0 meaning success. Writes, seeks, flushes and length
 * changes go to every stream in array order, while reads come only from the first stream. The
 * native block is released once, by Dispose or otherwise by the finalizer, both through Cleanup.
 */
using System;  
using System.IO;
using System.Runtime.InteropServices;

namespace PoINT.AVSDK {

	public partial class AVSDKCB : IStream, IDisposable
	{
		unsafe 
		private	NativeIFA* m_pNativeIFA;
		/// <summary>
		/// The caller's array is kept by reference, so later changes the caller makes to its
		/// entries are seen here.
		/// </summary>
		private	Stream[] _streamList;
		private byte [] byteBuf;			// a buffer for Read and Write methods
		private bool m_bDelete;

		public unsafe AVSDKCB(Stream[] streamList)
		{
			// Rejects a null array, an empty one and any null entry, so every method can index the
			// streams without checking.
			if(streamList == null)
			{
				throw new ArgumentNullException("streamList");
			}

			int count = streamList.Length;
			if(count == 0)
				throw new ArgumentException("streamList is empty");
			for(int i=0; i<count; ++i)
			{
				if(streamList[i] == null)
				{
					throw new ArgumentNullException("stream");
				}
			}
			_streamList = streamList;
			// Allocates 40 bytes natively and constructs the native side with a reference to this
			// object; if construction throws, the block is freed before the exception propagates,
			// so it does not leak.
			NativeIFA *nif = (NativeIFA*)Module1.@new(40u);
			try 
			{
				if (nif != null) {
					m_pNativeIFA = Module1.ConstructNativeIFA(nif, this);
				} else 
					m_pNativeIFA = null;
			} catch {
				Module1.delete((void*)nif);
				throw;
			}
		}

		~AVSDKCB()
		{
			// Runs only when Dispose was not called, because Dispose suppresses finalization.
			Cleanup();
		}

		public bool Delete {
			get { return m_bDelete; }
		}

		public virtual int SetOffset(long offset, Origin origin)
		{
			int iError = 0;
			SeekOrigin end = SeekOrigin.Begin;
			// Any Origin value outside the three cases falls back to SeekOrigin.Begin.
			switch(origin)
			{
				case Origin.Begin:
					end = SeekOrigin.Begin;
					break;
				case Origin.Current:
					end = SeekOrigin.Current;
					break;
				case Origin.End:
					end = SeekOrigin.End;
					break;
				default:
					end = SeekOrigin.Begin;
					break;
			}
			try
			{
				// Every stream gets the same offset and origin; an exception stops the loop,
				// leaving earlier streams moved and later ones not.
				for(int i=0; i<_streamList.Length; ++i)
					_streamList[i].Seek(offset, end);
			}
			catch (IOException)
			{
				iError = 30;
			}
			catch (NotSupportedException)
			{
				iError = 50;
			}
			catch (ArgumentException)
			{
				iError = 131;
			}
			catch (ObjectDisposedException)
			{
				iError = 6;
			}
			catch (System.Runtime.Remoting.RemotingException)
			{
				iError = 5035;
			}
			catch (System.Net.Sockets.SocketException)
			{
				iError = 5035;
			}
			catch (Exception)
			{
				// Any exception not matched above maps to 1359, the same fallback every method
				// here uses.
				iError = 1359;
			}
			return iError;
		}
		

		
		unsafe
		public virtual int Write(void *wrBuf, int length)
		{
			int iError = 0;
			// The buffer is reused while successive writes have the same length and replaced
			// otherwise; for example, writes of 4096, 4096 and 512 bytes allocate twice.
			if(byteBuf == null || byteBuf.Length != length)
				byteBuf = new byte[length];
			try
			{
				// The native bytes are copied once into managed memory, and that single copy is
				// written to all streams.
				Marshal.Copy((IntPtr)wrBuf, byteBuf, 0, length);

				for(int i=0; i<_streamList.Length; ++i)
					_streamList[i].Write(byteBuf, 0, length);
			}
			catch (ArgumentNullException)
			{
				iError = 87;
			}
			catch (ArgumentOutOfRangeException)
			{
				iError = 87;
			}
			catch (ArgumentException)
			{
				iError = 87;
			}
			catch (NotSupportedException)
			{
				iError = 50;
			}
			catch (IOException)
			{
				iError = 29;
			}
			catch (ObjectDisposedException)
			{
				iError = 6;
			}
			catch (System.Runtime.Remoting.RemotingException)
			{
				iError = 5035;
			}
			catch (System.Net.Sockets.SocketException)
			{
				iError = 5035;
			}
			catch (Exception)
			{
				iError = 1359;
			}
			return iError;
		}

		public virtual unsafe int Read(void *rdBuf, int length, int *bytesRead)
		{
			int iError = 0;
			int bytes = 0;
			// Reads come only from the first stream, even when several are held.
			byte[] tmpBuf = new byte[length];
			try
			{
				bytes = _streamList[0].Read(tmpBuf, 0, length);
				// The count can be below length, or 0 at end of stream; it is always reported
				// through bytesRead, and on 0 the native buffer is left untouched.
				if(bytes > 0)
				{
					IntPtr Buf = (IntPtr)rdBuf;
					Marshal.Copy(tmpBuf, 0, Buf, length);
				}
				*bytesRead = bytes;
			}
			catch (ArgumentNullException)
			{
				iError = 87;
			}
			catch (ArgumentOutOfRangeException)
			{
				iError = 87;
			}
			catch (ArgumentException)
			{
				iError = 87;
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
			catch (System.Runtime.Remoting.RemotingException)
			{
				iError = 5035;
			}
			catch (System.Net.Sockets.SocketException)
			{
				iError = 5035;
			}
			catch (Exception)
			{
				iError = 1359;
			}
			return iError;
		}

		public virtual int Flush()
		{
			int iError = 0;
			try
			{
				// Flushes in array order; the first failure skips the remaining streams.
				for(int i=0; i<_streamList.Length; ++i)
					_streamList[i].Flush();
			}
			catch (IOException)
			{
				iError = 29;
			}
			catch (ObjectDisposedException)
			{
				iError = 6;
			}
			catch (System.Runtime.Remoting.RemotingException)
			{
				iError = 5035;
			}
			catch (System.Net.Sockets.SocketException)
			{
				iError = 5035;
			}
			catch (Exception)
			{
				iError = 1359;
			}
			return iError;
		}

		public virtual void SetDelete()
		{
			// Only records the request, which the Delete property then exposes.
			m_bDelete = true;
		}

		public virtual int SetLength()
		{
			int iError = 0;
			long length = -1;
			try
			{
				// The first stream's position becomes the new length: at position 1000, every
				// stream is truncated or extended to 1000 bytes.
				length = _streamList[0].Position;
			}
			catch (NotSupportedException)
			{
				iError = 50;
			}
			catch (EndOfStreamException)
			{
				// EndOfStreamException derives from IOException, so it has to be caught first to
				// get its own code.
				iError = 4317;
			}
			catch (IOException)
			{
				iError = 30;
			}
			catch (ArgumentOutOfRangeException)
			{
				iError = 131;
			}
			catch (System.Runtime.Remoting.RemotingException)
			{
				iError = 5035;
			}
			catch (System.Net.Sockets.SocketException)
			{
				iError = 5035;
			}
			catch (Exception)
			{
				iError = 1359;
			}
			// The resize is skipped if reading the position failed, so no stream is set to the -1
			// placeholder.
			if(iError == 0)
			{
				try
				{
					for(int i=0; i<_streamList.Length; ++i)
						_streamList[i].SetLength(length);
				}
				catch (IOException)
				{
					iError = 29;
				}
				catch (NotSupportedException)
				{
					iError = 50;
				}
				catch (ArgumentOutOfRangeException)
				{
					iError = 131;
				}
				catch (System.Runtime.Remoting.RemotingException)
				{
					iError = 5035;
				}
				catch (System.Net.Sockets.SocketException)
				{
					iError = 5035;
				}
				catch (Exception)
				{
					iError = 1359;
				}
			}
			return iError;
		}

		private static UInt32 GetAttributes(FileAttributes attributes)
		{
			// ORs a fixed bit for each managed flag that is set. Archive assigns instead of ORing,
			// which is equivalent because it is tested first against 0. For example,
			// ReadOnly|Hidden gives 0x3.
			UInt32 unmanagedFileAttributes = 0;
			if((attributes & FileAttributes.Archive) == FileAttributes.Archive)
				unmanagedFileAttributes = 0x20;
			if((attributes & FileAttributes.Compressed) == FileAttributes.Compressed)
				unmanagedFileAttributes |= 0x800;
			if((attributes & FileAttributes.Device) == FileAttributes.Device)
				unmanagedFileAttributes |= 0x40;
			if((attributes & FileAttributes.Directory) == FileAttributes.Directory)
				unmanagedFileAttributes |= 0x10;
			if((attributes & FileAttributes.Encrypted) == FileAttributes.Encrypted)
				unmanagedFileAttributes |= 0x4000;
			if((attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
				unmanagedFileAttributes |= 0x2;
			if((attributes & FileAttributes.Normal) == FileAttributes.Normal)
				unmanagedFileAttributes |= 0x80;
			if((attributes & FileAttributes.NotContentIndexed) == FileAttributes.NotContentIndexed)
				unmanagedFileAttributes |= 0x2000;
			if((attributes & FileAttributes.Offline) == FileAttributes.Offline)
				unmanagedFileAttributes |= 0x1000;
			if((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
				unmanagedFileAttributes |= 0x1;
			if((attributes & FileAttributes.SparseFile) == FileAttributes.SparseFile)
				unmanagedFileAttributes |= 0x200;
			if((attributes & FileAttributes.System) == FileAttributes.System)
				unmanagedFileAttributes |= 0x4;
			if((attributes & FileAttributes.Temporary) == FileAttributes.Temporary)
				unmanagedFileAttributes |= 0x100;
			
			return unmanagedFileAttributes;
		}

		unsafe
		private void Cleanup() {
			// Frees the handle stored in fil_m_Str, then the native block. Nulling the pointer
			// makes a second call do nothing, so the native block is never freed twice.
			if (m_pNativeIFA != null) {
				// Release the GCHandle stored in fil_m_Str
				GCHandle gch = (GCHandle)(IntPtr)m_pNativeIFA->fil_m_Str;
				gch.Free();
				m_pNativeIFA->fil_m_Str = null;
				Module1.delete((void*)m_pNativeIFA);
				m_pNativeIFA = null;
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			// Runs the same cleanup whatever disposing is; the streams themselves are not closed
			// here.
			Cleanup();
		}

		public void Dispose()
		{
			Dispose(true);
			// take the instance off the finalization queue
			// to prevent finalization code for this object
			// from executing a second time.
			GC.SuppressFinalize(this);	
		}
	}
}
