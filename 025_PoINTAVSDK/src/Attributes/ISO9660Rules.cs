/*
 * Collects the ISO 9660 settings in one avIso9660Rules value: level, character set, directory
 * depth, path length and the name, extension and id lengths. Each setter writes one field and
 * marks the object modified, and Submit sends the whole value as avAT_Iso9660Rules.
 */
using System;
using System.Runtime.InteropServices;

using PoINT.AVSDK.Base;

namespace PoINT.AVSDK.Attributes
{
    public class ISO9660Rules : AttributeBase
    {
        /// <summary>
        /// This single value backs every property and is sent whole, so fields never set are sent
        /// as construction left them.
        /// </summary>
        avIso9660Rules m_avIso9660Rules;
        public ISO9660Rules()
        {
            m_avIso9660Rules = new avIso9660Rules();
            // StructLength is filled with the marshalled size before any property is set, and
            // setting it does not mark the object modified.
            m_avIso9660Rules.StructLength = (uint) Marshal.SizeOf(m_avIso9660Rules.GetType());
        }

        public avIso9660Level Level
        {
            // Like every setter here, assigning a value that is already stored still marks the
            // object modified.
            set { m_avIso9660Rules.Level = value; IsModified(); }
            get { return m_avIso9660Rules.Level; }
        }
        public avIso9660CharSet CharSet
        {
            set { m_avIso9660Rules.CharSet = value; IsModified(); }
            get { return m_avIso9660Rules.CharSet; }
        }
        public uint MaxDirLevel
        {
            set { m_avIso9660Rules.MaxDirLevel = value; IsModified(); }
            get { return m_avIso9660Rules.MaxDirLevel; }
        }
        public uint MaxPathLength
        {
            set { m_avIso9660Rules.MaxPathLen = value; IsModified(); }
            get { return m_avIso9660Rules.MaxPathLen; }
        }
        public avISOSpecialOptions Special
        {
            set { m_avIso9660Rules.Special = value; IsModified(); }
            get { return m_avIso9660Rules.Special; }
        }
        public uint MaxFileNameLength
        {
            set { m_avIso9660Rules.MaxFileNameLen = value; IsModified(); }
            get { return m_avIso9660Rules.MaxFileNameLen; }
        }
        public uint MaxFileExtLength
        {
            set { m_avIso9660Rules.MaxFileExtLen = value; IsModified(); }
            get { return m_avIso9660Rules.MaxFileExtLen; }
        }
        public uint MaxFileIdLength
        {
            set { m_avIso9660Rules.MaxFileIdLen = value; IsModified(); }
            get { return m_avIso9660Rules.MaxFileIdLen; }
        }
        public uint MaxDirNameLength
        {
            set { m_avIso9660Rules.MaxDirNameLen = value; IsModified(); }
            get { return m_avIso9660Rules.MaxDirNameLen; }
        }
        public uint MaxDirExtLength
        {
            set { m_avIso9660Rules.MaxDirExtLen = value; IsModified(); }
            get { return m_avIso9660Rules.MaxDirExtLen; }
        }
        public uint MaxDirIdLength
        {
            set { m_avIso9660Rules.MaxDirIdLen = value; IsModified(); }
            get { return m_avIso9660Rules.MaxDirIdLen; }
        }

        /// <summary>
        /// With no property set, no native code is called and the method returns. Otherwise a false
        /// result goes to Resources.ThrowAvException with SetIsoRulesFailed and err. With a zero
        /// handle no native call is made, so err is still AVE_NO_ERROR.
        /// </summary>
        internal override void Submit(IntPtr hWnd, IntPtr avVolumeHandle)
        {
            avErr err = avErr.AVE_NO_ERROR;
            if (!SubmitToSDK(hWnd, avVolumeHandle, m_avIso9660Rules, avAttrType.avAT_Iso9660Rules, ref err))
            {
                Resources.ThrowAvException(MessageId.SetIsoRulesFailed, err);
            }
        }
    }
}
