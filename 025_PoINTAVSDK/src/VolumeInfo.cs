#define ENABLE_ERROR_MESSAGE_TEXT

using System;
using System.Runtime.InteropServices;

using PoINT.AVSDK.Attributes;
using PoINT.AVSDK.Base;

namespace PoINT.AVSDK
{
    /// <summary>
    /// Wrapper class to expose the volume info of an object.
    /// This class cannot be instantiated.
    /// </summary>
    public class VolumeInfo
    {
        /// <summary>
        /// Filled once by the constructor; every property reads from this copy, so values do not
        /// follow later changes to the volume.
        /// </summary>
        private avVolumeInfo m_avVolumeInfo;

        internal VolumeInfo(IntPtr hWnd, IntPtr avVolHandle)
        {
            if (avVolHandle == IntPtr.Zero)
                throw new ArgumentNullException("avVolHandle");

            m_avVolumeInfo = new avVolumeInfo();
            // The native call checks StructLength against its own structure size, so it must be
            // set before the call.
            m_avVolumeInfo.StructLength = (uint) Marshal.SizeOf(m_avVolumeInfo.GetType());
            avErr err = avErr.AVE_NO_ERROR;
            // On failure the native side reports the cause through err, which is passed on in the
            // thrown exception.
            if (!AvVolume.AvVolGetVolumeInfo(hWnd, ref err, avVolHandle, ref m_avVolumeInfo))
            {
                Resources.ThrowAvException(MessageId.GetVolInfoFailed, err);
            }
        }

        /// <summary>
        /// Gets the size of the volume set.
        /// </summary>
        public uint VolumeSetSize
        {
            get
            {
                return m_avVolumeInfo.VolumeSetSize;
            }
        }

        /// <summary>
        /// Gets the sequence number of the volume set.
        /// </summary>
        public uint VolumeSetSequenceNumber
        {
            get
            {
                return m_avVolumeInfo.VolumeSetSequenceNo;
            }
        }

        /// <summary>
        /// Gets the id of the volume set.
        /// </summary>
        public string VolumeSetId
        {
            get
            {
                return m_avVolumeInfo.VolumeSetId;
            }
        }

        /// <summary>
        /// Gets the id of the volume.
        /// </summary>
        public string VolumeId
        {
            get
            {
                return m_avVolumeInfo.VolumeId;
            }
        }

        /// <summary>
        /// Gets the file systems of the volume.
        /// </summary>
        public avFileSystems FileSystems
        {
            get
            {
                // The raw value is cast without validation, so bits with no named avFileSystems
                // member pass through unchanged.
                return (avFileSystems) m_avVolumeInfo.FileSystems;
            }
        }
    }
}
