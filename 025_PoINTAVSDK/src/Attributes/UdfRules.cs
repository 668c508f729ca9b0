/*
 * Wraps the UDF settings in one avUdfRules value: revision, special options, and partition type,
 * flags and parameter. Each setter updates the value and marks it modified. Submit sends the value
 * as avAT_UdfRules and passes a failure to Resources.ThrowAvException with SetUdfRulesFailed.
 */
using System;
using System.Runtime.InteropServices;

using PoINT.AVSDK.Base;

namespace PoINT.AVSDK.Attributes
{
    public class UdfRules : AttributeBase
    {
        /// <summary>
        /// The value is sent whole, so setting only Revision still sends the partition fields as
        /// construction left them.
        /// </summary>
        avUdfRules m_avUdfRules;
        public UdfRules()
        {
            m_avUdfRules = new avUdfRules();
            m_avUdfRules.StructLength = (uint) Marshal.SizeOf(m_avUdfRules.GetType());
        }
        public avUdfSpecialOptions Special
        {
            set { m_avUdfRules.Special = value; IsModified(); }
            get { return m_avUdfRules.Special; }
        }
        public avUdfRevision Revision
        {
            set { m_avUdfRules.Revision = value; IsModified(); }
            get { return m_avUdfRules.Revision; }
        }
        public avUdfPartitionType PartitionType
        {
            set { m_avUdfRules.PartitionType = value; IsModified(); }
            get { return m_avUdfRules.PartitionType; }
        }
        public avUdfPartitionFlags PartitionFlags
        {
            set { m_avUdfRules.PartitionFlags = value; IsModified(); }
            get { return m_avUdfRules.PartitionFlags; }
        }
        public uint PartitionParameter
        {
            set { m_avUdfRules.PartitionParam = value; IsModified(); }
            get { return m_avUdfRules.PartitionParam; }
        }
        
        internal override void Submit(IntPtr hWnd, IntPtr avVolumeHandle)
        {
            avErr err = avErr.AVE_NO_ERROR;
            // When no property was set, SubmitToSDK returns true and nothing is sent, even if the
            // handle is zero.
            if (!SubmitToSDK(hWnd, avVolumeHandle, m_avUdfRules, avAttrType.avAT_UdfRules, ref err))
            {
                Resources.ThrowAvException(MessageId.SetUdfRulesFailed, err);
            }
        }
    }
}
