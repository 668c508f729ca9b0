/*
 * Provides a byte stream over a file opened through the native DLLIO32 API. Each instance owns one
 * native handle in _hFile, where zero means closed. Write, Read, Seek, SetLength and Flush throw
 * ObjectDisposedException while the handle is zero. Each native call returns an Errno that
 * MapSysErrToException turns into a .NET exception, thrown after WriteLogEntry is called. Only new
 * files can be created, optionally marked sparse through the file's system handle and
 * DeviceIoControl, and deriving from MarshalByRefObject lets remoting clients use an instance by
 * reference.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace PoINT.ClusterSvc.Native
{
    class IOFileStream : MarshalByRefObject, IDisposable
    {
        #region DllImports

        /// <summary>
        /// Holds the native entry points and their enums; the private constructor keeps the class
        /// from being instantiated.
        /// </summary>
        private class NativeDLLIO
        {
            // Module file name
            private const string MODULEFILENAME = "DLLIO32.DLL";
            /// <summary>
            /// Decimal form of the FSCTL_SET_SPARSE control code, the same value SetSparse declares
            /// locally as 0x900C4.
            /// </summary>
            public const int FSCTL_SET_SPARSE = 590020;

            // "DosCreateFile" API
            [DllImport(MODULEFILENAME)]
            public static extern Errno DosCreateFile(ref IntPtr hFile,string fileName,eOpenFlags openFlags);

            // "DosCloseFile" API
            [DllImport(MODULEFILENAME)]
            public static extern Errno DosCloseFile(IntPtr hFile);

            // "DosWriteFile" API
            [DllImport(MODULEFILENAME)]
            public static extern Errno DosWriteFile(IntPtr hFile,IntPtr pBuf,int bytes,ref int bytesWritten);

            // "DosReadFile" API
            [DllImport(MODULEFILENAME)]
            public static extern Errno DosReadFile(IntPtr hFile,IntPtr pBuf,int bytes,ref int bytesRead);

            // "DosSeekSetEx" API
            [DllImport(MODULEFILENAME)]
            public static extern Errno DosSeekSetEx(IntPtr hFile, long offset, ref long position);

            // "DosSeekCurEx" API
            [DllImport(MODULEFILENAME)]
            public static extern Errno DosSeekCurEx(IntPtr hFile, long offset, ref long position);

            // "DosSeekEndEx" API
            [DllImport(MODULEFILENAME)]
            public static extern Errno DosSeekEndEx(IntPtr hFile, long offset, ref long position);

            // "DosSetFileSizeEx" API
            [DllImport(MODULEFILENAME)]
            public static extern Errno DosSetFileSizeEx(IntPtr hFile,long length,bool bVerify);

            // "DosCommitFile" API
            [DllImport(MODULEFILENAME)]
            public static extern Errno DosCommitFile(IntPtr hFile);

            /// <summary>
            /// Returns the operating-system handle behind a DLLIO handle, which DeviceIoControl
            /// needs.
            /// </summary>
            [DllImport(MODULEFILENAME)]
			public static extern Errno DosGetFileSysHandle(IntPtr hFile, ref IntPtr hSystem);

			/// <summary>
			/// Win32 DeviceIoControl, called only from SetSparse with no input or output buffers.
			/// </summary>
			[DllImport("kernel32.dll", SetLastError = true)]
			public static extern bool DeviceIoControl
			(
				IntPtr hDevice, 
				uint dwIoControlCode,
				IntPtr lpInBuffer, 
				uint nInBufferSize, 
				IntPtr lpOutBuffer,
				uint nOutBufferSize, 
				out uint lpBytesReturned, 
				IntPtr lpOverlapped
			);

			private NativeDLLIO()
			{
			}

			#region Internal declarations

			/// <summary>
			/// Error codes returned by the DLLIO calls; ENOERR (0) is success, and
			/// MapSysErrToException groups the rest into exception types.
			/// </summary>
			public enum Errno
			{
				ENOERR			= 0,
				EPERM			= 1,
				ENOENT			= 2,
				ESRCH			= 3,
				EINTR			= 4,
				EIO				= 5,
				ENXIO			= 6,
				E2BIG			= 7,
				ENOEXEC			= 8,
				EBADF			= 9,
				ECHILD			= 10,
				EAGAIN			= 11,
				ENOMEM			= 12,
				EACCES			= 13,
				EFAULT			= 14,
				EBUSY			= 16,
				EEXIST			= 17,
				EXDEV			= 18,
				ENODEV			= 19,
				ENOTDIR			= 20,
				EISDIR			= 21,
				EINVAL			= 22,
				ENFILE			= 23,
				EMFILE			= 24,
				ENOTTY			= 25,
				EFBIG			= 27,
				ENOSPC			= 28,
				ESPIPE			= 29,
				EROFS			= 30,
				EMLINK			= 31,
				EPIPE			= 32,
				EDOM			= 33,
				ERANGE			= 34,
				EDEADLK			= 36,
				ENAMETOOLONG	= 38,
				ENOLCK			= 39,
				ENOSYS			= 40,
				NOTEMPTY		= 41,
				EILSEQ			= 42
			}

			/// <summary>
			/// Low bits select access, with read-only as 0. The range 0x10 to 0x70 holds the share
			/// mode as numbered values rather than independent bits; for example, 0x30 equals
			/// 0x10|0x20.
			/// </summary>
			[FlagsAttribute]
			public enum eOpenFlags
			{
				OF_MODEREADONLY			= 0x00000000,
				OF_MODEWRITEONLY		= 0x00000001,
				OF_MODEREADWRITE		= 0x00000002,
				OF_MODENOLASTACCESS		= 0x00000004,
				OF_SHAREDENYALL			= 0x00000010,
				OF_SHAREDENYWRITE		= 0x00000020,
				OF_SHAREDENYREAD		= 0x00000030,
				OF_SHAREDENYNONE		= 0x00000040,
				OF_FLAGSNOINHERIT		= 0x00000080,
				OF_FLAGSNOBUFFERING		= 0x00000100,
				OF_FLAGSNOCOMPRESS		= 0x00000200,
				OF_FLAGSSEQUENTIAL		= 0x00000400,
				OF_FLAGSOVERLAPPED		= 0x00000800,
				OF_FLAGSEXTENDEDSIZE	= 0x00001000,
				OF_FLAGSNOCRITERR		= 0x00002000,
				OF_FLAGSCOMMIT			= 0x00004000,
				OF_FLAGSDELETEONCLOSE	= 0x00008000
			}
			#endregion Internal declarations
		}

		#endregion DllImports

		#region Private Data

		// Handle to our file (from NLS "DosCreateFile" call)
		private IntPtr _hFile;

		#endregion Private Data

        #region Constructors / Destructor

        /// <summary>
        /// Creates a new file. Any FileMode other than CreateNew throws NotImplementedException,
        /// and a null or empty name throws ArgumentNullException. The handle is cleared before the
        /// native call, so a failed create leaves the object closed.
        /// </summary>
        public IOFileStream(string fileName,FileMode fileMode,FileAccess fileAccess,FileShare fileShare)
        {
            if (String.IsNullOrEmpty(fileName))
                throw new ArgumentNullException("fileName");

            if (fileMode != FileMode.CreateNew)
                throw new NotImplementedException();

            CommonInit();
            NativeDLLIO.Errno err;

            err = NativeDLLIO.DosCreateFile(ref _hFile,fileName,MapOpenFlags(fileAccess,fileShare));
            Exception ex;

            ex = MapSysErrToException(err);

            if (ex != null)
			{
				WriteLogEntry("Unable to create file.",err);
				throw ex;
			}
        }

		/// <summary>
		/// Same as the four-argument constructor, then marks the file sparse when bIsSparse is set;
		/// SetSparse raises no exception of its own.
		/// </summary>
		public IOFileStream(string fileName,FileMode fileMode,FileAccess fileAccess,FileShare fileShare, bool bIsSparse)
		{
			if (String.IsNullOrEmpty(fileName))
				throw new ArgumentNullException("fileName");

			if (fileMode != FileMode.CreateNew)
				throw new NotImplementedException();

			CommonInit();
			NativeDLLIO.Errno err;

			err = NativeDLLIO.DosCreateFile(ref _hFile,fileName,MapOpenFlags(fileAccess,fileShare));
			Exception ex;

			ex = MapSysErrToException(err);

			if (ex != null)
			{
				WriteLogEntry("Unable to create file.",err);
				throw ex;
			}
			if( bIsSparse ) {
				this.SetSparse();
			}
		}

        #endregion Constructors / Destructor

        #region Interface IDispoable

        /// <summary>
        /// Only closes the handle; a second call does nothing because Close checks for zero.
        /// </summary>
        public void Dispose()
        {
            Close();
        }

        #endregion Interface IDispoable

        #region Methods


        /// <summary>
        /// The result of DosCloseFile is not checked. The handle is reset to zero so later calls
        /// see a closed stream.
        /// </summary>
        public void Close()
        {
            if (_hFile != IntPtr.Zero)
            {
                NativeDLLIO.DosCloseFile(_hFile);
                CommonInit();
            }
        }

        /// <summary>
        /// Copies count bytes from buffer, starting at offset, into unmanaged memory and writes
        /// them in one native call. offset must be below buffer.Length, so an empty buffer always
        /// throws, and count may not run past the end of the buffer.
        /// </summary>
        public void Write(byte[] buffer,int offset,int count)
        {
            if (buffer == null)
                throw new ArgumentException("buffer");
            if (offset >= buffer.Length)
                throw new ArgumentOutOfRangeException("offset");
            if (count > (buffer.Length - offset))
                throw new ArgumentOutOfRangeException("count");

            if (_hFile == IntPtr.Zero)
                  throw new ObjectDisposedException("FileHandle");

            // The unmanaged buffer is freed in finally, whether the write succeeds or throws.
            IntPtr pBuf = Marshal.AllocHGlobal(count);
            int bytesWritten = 0;
            NativeDLLIO.Errno err = NativeDLLIO.Errno.ENOERR;

            try
            {
                Marshal.Copy(buffer, offset,pBuf,count);

                // Write bytes to file
                err = NativeDLLIO.DosWriteFile(_hFile,pBuf,count,ref bytesWritten);
                Exception ex = MapSysErrToException(err);

                if (ex != null)
				{
					WriteLogEntry("Unable to write data to file.",err);
					throw ex;
				}
            }
            finally
            {
                Marshal.FreeHGlobal(pBuf);
            }
        }
        /// <summary>
        /// Reads up to count bytes through an unmanaged buffer and returns the byte count the
        /// native call reports; when that count is 0, nothing is copied into buffer.
        /// </summary>
        public int Read(byte[] buffer,int offset,int count)
        {
            int bytesRead = 0;

            if (buffer == null)
                throw new ArgumentException("buffer");
            if (offset >= buffer.Length)
                throw new ArgumentOutOfRangeException("offset");

            if (_hFile == IntPtr.Zero)
                  throw new ObjectDisposedException("FileHandle");

            IntPtr pBuf = Marshal.AllocHGlobal(count);

            try
            {
                // Read bytes from file
                NativeDLLIO.Errno err = NativeDLLIO.Errno.ENOERR;

                err = NativeDLLIO.DosReadFile(_hFile,pBuf,count,ref bytesRead);
                Exception ex = MapSysErrToException(err);

                if (ex != null)
				{
					WriteLogEntry("Unable to read data from file.",err);
					throw ex;
				}
                if (bytesRead > 0)
                    Marshal.Copy(pBuf,buffer,offset,count);
            }
            finally
            {
                Marshal.FreeHGlobal(pBuf);
            }

            return bytesRead;
        }

        /// <summary>
        /// Returns the new absolute position reported by the native seek. An origin outside the
        /// three SeekOrigin values makes no native call and returns 0.
        /// </summary>
        public long Seek(long offset,SeekOrigin origin)
        {
            if (_hFile == IntPtr.Zero)
                  throw new ObjectDisposedException("FileHandle");

            long position = 0L;

            NativeDLLIO.Errno err = NativeDLLIO.Errno.ENOERR;

            // Seek to absolute position
            switch (origin)
            {
                case SeekOrigin.Begin:
                    err = NativeDLLIO.DosSeekSetEx(_hFile,offset,ref position);
                    break;
                case SeekOrigin.Current:
                    err = NativeDLLIO.DosSeekCurEx(_hFile,offset,ref position);
                    break;
                case SeekOrigin.End:
                    err = NativeDLLIO.DosSeekEndEx(_hFile,offset,ref position);
                    break;
            }
            Exception ex = MapSysErrToException(err);

            if (ex != null)
			{
				WriteLogEntry("Unable to set file pointer position.",err);
				throw ex;
			}
            return position;
        }

        /// <summary>
        /// Seeking zero bytes from the current position reports the position without moving it.
        /// </summary>
        public long Position
        {
            get
            {
                return Seek(0L,SeekOrigin.Current);
            }
        }

        /// <summary>
        /// Negative lengths are rejected before the native call, which receives false for its
        /// verify flag.
        /// </summary>
        public void SetLength(long length)
        {
            if (_hFile == IntPtr.Zero)
                  throw new ObjectDisposedException("FileHandle");

            if (length < 0L)
                throw new ArgumentOutOfRangeException("length");

            NativeDLLIO.Errno err = NativeDLLIO.Errno.ENOERR;
            err = NativeDLLIO.DosSetFileSizeEx(_hFile,length,false);
            Exception ex = MapSysErrToException(err);

            if (ex != null)
			{
				WriteLogEntry("Unable to set file size.",err);
				throw ex;
			}
        }
        /// <summary>
        /// Commits buffered file data through DosCommitFile.
        /// </summary>
        public void Flush()
        {
            if (_hFile == IntPtr.Zero)
                  throw new ObjectDisposedException("FileHandle");

            NativeDLLIO.Errno err = NativeDLLIO.Errno.ENOERR;
            err = NativeDLLIO.DosCommitFile(_hFile);
            Exception ex = MapSysErrToException(err);

            if (ex != null)
			{
				WriteLogEntry("Unable to flush file content.",err);
				throw ex;
			}
        }

        #endregion Methods

        #region Private Implementation

        /// <summary>
        /// Marks the stream closed by zeroing the handle; the constructors also call it before
        /// creating the file.
        /// </summary>
        private void CommonInit()
        {
            _hFile = IntPtr.Zero;
        }

        /// <summary>
        /// Example: FileAccess.Write with FileShare.Read gives OF_MODEWRITEONLY |
        /// OF_SHAREDENYWRITE, which is 0x21. Read access adds nothing since read-only is 0.
        /// FileShare values other than None or ReadWrite are tested bit by bit, so Read adds
        /// deny-write and Write adds deny-read.
        /// </summary>
        private static NativeDLLIO.eOpenFlags MapOpenFlags(FileAccess fileAccess,FileShare fileShare)
        {
            NativeDLLIO.eOpenFlags tmpFlags = NativeDLLIO.eOpenFlags.OF_MODEREADONLY;

            if (fileAccess == FileAccess.ReadWrite)
            {
                tmpFlags = tmpFlags | NativeDLLIO.eOpenFlags.OF_MODEREADWRITE;
            }
            else
            {
                if ((fileAccess & FileAccess.Read) > 0)
                    tmpFlags = tmpFlags;
                if ((fileAccess & FileAccess.Write) > 0)
                    tmpFlags = tmpFlags | NativeDLLIO.eOpenFlags.OF_MODEWRITEONLY;
            }

            if (fileShare == FileShare.None)
                tmpFlags = tmpFlags | NativeDLLIO.eOpenFlags.OF_SHAREDENYALL;
            else if (fileShare == FileShare.ReadWrite)
                tmpFlags = tmpFlags | NativeDLLIO.eOpenFlags.OF_SHAREDENYNONE;
            else
            {
                if ((fileShare & FileShare.Read) > 0)
                    tmpFlags = tmpFlags | NativeDLLIO.eOpenFlags.OF_SHAREDENYWRITE;
                if ((fileShare & FileShare.Write) > 0)
                    tmpFlags = tmpFlags | NativeDLLIO.eOpenFlags.OF_SHAREDENYREAD;
            }

            return tmpFlags;
        }

        /// <summary>
        /// Returns null only for ENOERR. The exceptions carry no message or error code, and ENOSPC
        /// and any unlisted code become a plain IOException.
        /// </summary>
        private static Exception MapSysErrToException(NativeDLLIO.Errno sysErr)
        {
            Exception ex = null;

            switch (sysErr)
            {
                case NativeDLLIO.Errno.ENOERR:
                    break;
                case NativeDLLIO.Errno.EPERM:
                case NativeDLLIO.Errno.ENXIO:
                case NativeDLLIO.Errno.ENODEV:
                case NativeDLLIO.Errno.EROFS:
                case NativeDLLIO.Errno.EACCES:
                    ex = new UnauthorizedAccessException();
                    break;
                case NativeDLLIO.Errno.ENOENT:
                case NativeDLLIO.Errno.ENOTDIR:
                case NativeDLLIO.Errno.ERANGE:
                    ex = new FileNotFoundException();
                    break;
                case NativeDLLIO.Errno.EINVAL:
                    ex = new ArgumentException();
                    break;
                case NativeDLLIO.Errno.ENOMEM:
                    ex = new OutOfMemoryException();
                    break;
                case NativeDLLIO.Errno.ENOSPC:
                    ex = new IOException();
                    break;
                default:
                    ex = new IOException();
                    break;
            }
            return ex;
        }


		/// <summary>
		/// FSCTL_SET_SPARSE needs the operating-system handle, so that handle is fetched first. If
		/// the fetch fails nothing is sent, and the DeviceIoControl result is not checked.
		/// </summary>
		private void SetSparse() {
			// we need the handle from the system
			IntPtr hSystem = new IntPtr();
			NativeDLLIO.Errno err = NativeDLLIO.DosGetFileSysHandle(_hFile, ref hSystem);
			if (err == NativeDLLIO.Errno.ENOERR) {
				uint returnedBytes = 0;

				const uint FSCTL_SET_SPARSE = 0x900C4;
				NativeDLLIO.DeviceIoControl(hSystem, FSCTL_SET_SPARSE, IntPtr.Zero, 0, IntPtr.Zero, 0, out returnedBytes, IntPtr.Zero);
			}
		}

        /// <summary>
        /// Called with a message and the native error just before each mapped exception is thrown.
        /// </summary>
        private void WriteLogEntry(string message, NativeDLLIO.Errno err)
        {
        }

        #endregion Private Implementation
    }
}
