/*
 * One ISO 9660 options value, holding system, publisher and application ids, is shared by two
 * classes. They differ only in the attribute type and message id they supply. OptionsBase.Submit
 * reads both abstract properties, so the same fields are sent as avAT_Iso9660Opt or
 * avAT_JolietOpt. A failed send throws AvException with the subclass's message id.
 */
using System;
using System.Runtime.InteropServices;

using PoINT.AVSDK.Base;

namespace PoINT.AVSDK.Attributes
{
    public abstract class OptionsBase : AttributeBase
    {
        avIso9660Opt m_avIso9660Opt;

        protected OptionsBase()
        {
            m_avIso9660Opt = new avIso9660Opt();
            m_avIso9660Opt.StructLength = (uint) Marshal.SizeOf(m_avIso9660Opt.GetType());
            // The three ids start as empty strings, so any id never assigned is sent as an empty
            // string.
            m_avIso9660Opt.SystemId = String.Empty;
            m_avIso9660Opt.ApplicationId = String.Empty;
            m_avIso9660Opt.PublisherId = String.Empty;
        }

        public string SystemId
        {
            set { m_avIso9660Opt.SystemId = value; IsModified(); }
            get { return m_avIso9660Opt.SystemId; }
        }
        public string PublisherId
        {
            set { m_avIso9660Opt.PublisherId = value; IsModified(); }
            get { return m_avIso9660Opt.PublisherId; }
        }
        public string ApplicationId
        {
            set { m_avIso9660Opt.ApplicationId = value; IsModified(); }
            get { return m_avIso9660Opt.ApplicationId; }
        }

        protected abstract avAttrType AttributeType { get; }
        protected abstract MessageId ErrorMessage { get; }

        internal override void Submit(IntPtr hWnd, IntPtr avVolumeHandle)
        {
            avErr err = avErr.AVE_NO_ERROR;
            if (!SubmitToSDK(hWnd, avVolumeHandle, m_avIso9660Opt, AttributeType, ref err))
            {
                // With a zero volume handle no native call is made, so the exception carries
                // AVE_NO_ERROR.
                throw new AvException(ErrorMessage, err);
            }
        }
    }

    public class Iso9660Options : OptionsBase
    {
        protected override avAttrType AttributeType
        {
            get { return avAttrType.avAT_Iso9660Opt; }
        }

        protected override MessageId ErrorMessage
        {
            get { return MessageId.SetIsoOptionsFailed; }
        }
    }

    public class JolietOptions : OptionsBase
    {
        protected override avAttrType AttributeType
        {
            get { return avAttrType.avAT_JolietOpt; }
        }

        protected override MessageId ErrorMessage
        {
            get { return MessageId.SetJolietOptionsFailed; }
        }
    }
}
