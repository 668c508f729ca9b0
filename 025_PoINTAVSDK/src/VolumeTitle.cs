#define ENABLE_ERROR_MESSAGE_TEXT

using System;
using System.Runtime.InteropServices;

using PoINT.AVSDK.Base;

namespace PoINT.AVSDK
{
    /// <summary>
    /// Wrapper class to add file sets to a title of a volume.
    /// </summary>
    public sealed class VolumeTitle
    {
        IntPtr m_avVolHandle; 
        IntPtr m_hWnd;

        ///<summary>Creates an instance of the class VolumeTitle.
        ///</summary>
        internal VolumeTitle(IntPtr @hWnd, IntPtr avVolHandle)
        {
            if (avVolHandle == IntPtr.Zero)
                throw new ArgumentNullException("avVolHandle");

            m_hWnd = hWnd;
            m_avVolHandle = avVolHandle;
        }
        ///<summary>Adds a file set to a title.
        ///</summary>
        ///<param name="fileSet">The file set to add.</param>
        public void AddFileSet(FileSet fileSet)
        {
            if (fileSet == null)
                throw new ArgumentNullException("fileSet");

            avErr err = avErr.AVE_NO_ERROR;
            // Unmanaged memory of the marshalled size of avFile is needed because the native call
            // takes a pointer to it.
            IntPtr p = Marshal.AllocCoTaskMem(Marshal.SizeOf(fileSet.File.GetType()));
            try
            {
                // The third argument frees any old contents of the block first; the block comes
                // fresh from AllocCoTaskMem here.
                Marshal.StructureToPtr(fileSet.File, p, true);
				// The count of 1 tells the native side that p points to exactly one avFile
				// structure.
				if (!AvVolume.AvVolTitleAddFileSet(m_hWnd, ref err, m_avVolHandle, (uint) fileSet.TitleNo, 1, p))
				{
					throw new AvException(MessageId.AddFileSetFailed, err);
				}
            }
            finally
            {
                // Runs on success and on failure, so the block is released even when the add
                // throws.
                Marshal.FreeCoTaskMem(p);
            }
        }

		/// <summary>Checks if the volume handle is valid</summary>
		[System.Diagnostics.Conditional("DEBUG")]
        private void IsVolumeHandleValid()
        {
        }
    }
}
