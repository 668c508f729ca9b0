using System;
using System.ComponentModel;
using System.IO;


namespace PoINT.IO
{
    /// <summary>
    /// File copy with progress reports, in the manner of the Win32 CopyFileEx.
    /// </summary>
    public static class File
    {
        private const int BUFFER_SIZE = 65536;

        /// <summary>
        /// Called before the first block and after each block copied. Returning true cancels
        /// the copy.
        /// </summary>
        public delegate bool ProgressEventHandler(long bytesTransferred, long totalBytes);

        /// <summary>
        /// The Win32 error codes a failed copy reports as NativeErrorCode of its Win32Exception.
        /// </summary>
        public enum NativeErrorCodes
        {
            ERROR_SUCCESS = 0,
            ERROR_FILE_NOT_FOUND = 2,
            ERROR_PATH_NOT_FOUND = 3,
            ERROR_ACCESS_DENIED = 5,
            ERROR_HANDLE_DISK_FULL = 39,
            ERROR_FILE_EXISTS = 80,
            ERROR_CANNOT_MAKE = 82,
            ERROR_DISK_FULL = 112,
            ERROR_INVALID_NAME = 123,
            ERROR_CANCELLED = 1223,
            ERROR_REQUEST_ABORTED = 1235
        }

        /// <summary>
        /// Copies sourceFileName to destFileName, overwriting it. Every failure throws a
        /// Win32Exception carrying the Win32 error code; a cancel from the progress handler
        /// throws ERROR_CANCELLED. A copy that fails or is cancelled after the target was
        /// opened deletes the target.
        /// </summary>
        public static void CopyFileEx(string sourceFileName, string destFileName, ProgressEventHandler progressHandler)
        {
            bool targetCreated = false;
            bool completed = false;
            try
            {
                using (FileStream source = new FileStream(sourceFileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    using (FileStream target = new FileStream(destFileName, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        targetCreated = true;
                        long totalBytes = source.Length;
                        long bytesTransferred = 0;
                        byte[] buffer = new byte[BUFFER_SIZE];
                        bool cancel = (progressHandler != null) && progressHandler(bytesTransferred, totalBytes);
                        int bytesRead;
                        while (!cancel && (bytesRead = source.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            target.Write(buffer, 0, bytesRead);
                            bytesTransferred += bytesRead;
                            cancel = (progressHandler != null) && progressHandler(bytesTransferred, totalBytes);
                        }
                        if (cancel)
                        {
                            throw new Win32Exception((int)NativeErrorCodes.ERROR_CANCELLED);
                        }
                    }
                }
                completed = true;
            }
            catch (ArgumentException ex)
            {
                // Empty names and names with invalid characters.
                throw new Win32Exception((int)NativeErrorCodes.ERROR_INVALID_NAME, ex.Message);
            }
            catch (NotSupportedException ex)
            {
                throw new Win32Exception((int)NativeErrorCodes.ERROR_INVALID_NAME, ex.Message);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                throw new Win32Exception(GetNativeErrorCode(ex), ex.Message);
            }
            finally
            {
                if (targetCreated && !completed)
                {
                    try
                    {
                        System.IO.File.Delete(destFileName);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// The framework's IO exceptions carry the Win32 code in the low word of an HRESULT of
        /// facility Win32 (0x8007xxxx); any other HRESULT is passed on as it is.
        /// </summary>
        private static int GetNativeErrorCode(Exception ex)
        {
            if ((ex.HResult & 0xFFFF0000) == 0x80070000)
            {
                return ex.HResult & 0xFFFF;
            }
            return ex.HResult;
        }
    }
}
