/*
 * Holds the volume id in an avVolumeAttr value that starts as an empty string. Setting VolumeId
 * marks it modified, and Submit sends it as avAT_Volume, passing a failure to
 * Resources.ThrowAvException with SetVolAttributeFailed.
 */
using System;
using System.Runtime.InteropServices;

using PoINT.AVSDK.Base;

namespace PoINT.AVSDK.Attributes
{
    public class VolumeAttribute : AttributeBase
    {
        avVolumeAttr m_avVolumeAttr;
        public VolumeAttribute()
        {
            m_avVolumeAttr = new avVolumeAttr();
            m_avVolumeAttr.StructLength = (uint) Marshal.SizeOf(m_avVolumeAttr.GetType());
            m_avVolumeAttr.VolumeId = String.Empty;
        }
        public string VolumeId
        {
            // Any assignment, even of an empty string, marks the attribute for sending.
            set { m_avVolumeAttr.VolumeId = value; IsModified(); }
            get { return m_avVolumeAttr.VolumeId; }
        }

        internal override void Submit(IntPtr hWnd, IntPtr avVolumeHandle)
        {
            avErr err = avErr.AVE_NO_ERROR;
            if (!SubmitToSDK(hWnd, avVolumeHandle, m_avVolumeAttr, avAttrType.avAT_Volume, ref err))
            {
                Resources.ThrowAvException(MessageId.SetVolAttributeFailed, err);
            }
        }
    }
}
