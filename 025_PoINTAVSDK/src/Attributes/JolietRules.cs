/*
 * Holds the Joliet path-length limit and special options in one avJolietRules value and marks
 * itself modified on each set. Submit sends the value as avAT_JolietRules and passes a failed send
 * to Resources.ThrowAvException with SetJolietRulesFailed.
 */
using System;
using System.Runtime.InteropServices;

using PoINT.AVSDK.Base;

namespace PoINT.AVSDK.Attributes
{
    public class JolietRules : AttributeBase
    {
        avJolietRules m_avJolietRules;
        public JolietRules()
        {
            m_avJolietRules = new avJolietRules();
            // StructLength is set to the marshalled size up front and does not count as a
            // modification.
            m_avJolietRules.StructLength = (uint) Marshal.SizeOf(m_avJolietRules.GetType());
        }

        public uint MaxPathLength
        {
            set { m_avJolietRules.MaxPathLen = value; IsModified(); }
            get { return m_avJolietRules.MaxPathLen; }
        }
        public avJolietSpecialOptions Special
        {
            set { m_avJolietRules.Special = value; IsModified(); }
            get { return m_avJolietRules.Special; }
        }

        internal override void Submit(IntPtr hWnd, IntPtr avVolumeHandle)
        {
            avErr err = avErr.AVE_NO_ERROR;
            if (!SubmitToSDK(hWnd, avVolumeHandle, m_avJolietRules, avAttrType.avAT_JolietRules, ref err))
            {
                Resources.ThrowAvException(MessageId.SetJolietRulesFailed, err);
            }
        }
    }
}
