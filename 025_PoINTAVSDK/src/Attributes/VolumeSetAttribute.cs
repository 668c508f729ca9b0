/*
 * Holds the volume set size, sequence number and id in one avVolumeSetAttr value, and each setter
 * marks it modified. Submit sends all three as avAT_VolumeSet and passes a failure to
 * Resources.ThrowAvException with SetVSetAttributeFailed.
 */
using System;
using System.Runtime.InteropServices;

using PoINT.AVSDK.Base;

namespace PoINT.AVSDK.Attributes
{
    public class VolumeSetAttribute : AttributeBase
    {
        avVolumeSetAttr m_avVolumeSetAttr;
        public VolumeSetAttribute()
        {
            m_avVolumeSetAttr = new avVolumeSetAttr();
            m_avVolumeSetAttr.StructLength = (uint) Marshal.SizeOf(m_avVolumeSetAttr.GetType());
            // Only the id gets an explicit start value. If only the id is assigned, the size and
            // sequence number are sent as construction left them.
            m_avVolumeSetAttr.VolumeSetId = String.Empty;
        }

        public uint VolumeSetSize
        {
            set { m_avVolumeSetAttr.VolumeSetSize = value; IsModified(); }
            get { return m_avVolumeSetAttr.VolumeSetSize; }
        }
        public uint VolumeSetSequenceNumber
        {
            set { m_avVolumeSetAttr.VolumeSetSequenceNo = value; IsModified(); }
            get { return m_avVolumeSetAttr.VolumeSetSequenceNo; }
        }
        public string VolumeSetId
        {
            set { m_avVolumeSetAttr.VolumeSetId = value; IsModified(); }
            get { return m_avVolumeSetAttr.VolumeSetId; }
        }

        internal override void Submit(IntPtr hWnd, IntPtr avVolumeHandle)
        {
            avErr err = avErr.AVE_NO_ERROR;
            if (!SubmitToSDK(hWnd, avVolumeHandle, m_avVolumeSetAttr, avAttrType.avAT_VolumeSet, ref err))
            {
                Resources.ThrowAvException(MessageId.SetVSetAttributeFailed, err);
            }
        }
    }
}
