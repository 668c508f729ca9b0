#define ENABLE_ERROR_MESSAGE_TEXT

using System;

using PoINT.AVSDK.Base;

namespace PoINT.AVSDK.Attributes
{
    /// <summary>
    /// Wrapper class to set volume attributes.
    /// This class cannot be instantiated.
    /// </summary>
    public sealed class VolumeAttributes
    {
        private VolumeAttribute m_volumeAttribute;
        private VolumeSetAttribute m_volumeSetAttribute;
        private ISO9660Rules m_iso9660Rules;
        private JolietRules m_jolietRules;
        private UdfRules m_udfRules;
        private Iso9660Options m_iso9660Options;
        private JolietOptions m_jolietOptions;
        private IntPtr m_hWnd;
        private IntPtr m_avVolumeHandle;

        /// <summary>
        /// The handle is not checked here; a zero handle makes every submit fail.
        /// </summary>
        internal VolumeAttributes(IntPtr hWnd, IntPtr avVolumeHandle)
        {
            m_hWnd = hWnd;
            m_avVolumeHandle = avVolumeHandle;
        }

        /// <summary>
        /// Null is rejected before any native call. A rethrown AvException keeps its original stack
        /// trace.
        /// </summary>
        private void SubmitValues(AttributeBase attribute)
        {
            if (attribute == null)
                throw new ArgumentNullException("attribute");
            try
            {
                attribute.Submit(m_hWnd, m_avVolumeHandle);
            }
            catch (AvException)
            {
                throw;
            }
        }

        /// <value>Gets or sets the volume attribute for recording.</value>
        public VolumeAttribute VolumeAttribute
        {
            // The value is stored only after it has been submitted, so a failed submit leaves the
            // old value in place. An attribute with no changed properties is stored without any
            // native call.
            set { SubmitValues(value); m_volumeAttribute = value; }
            // Returns null until a value has been set.
            get { return m_volumeAttribute; }
        }

        /// <value>Gets or sets the volume set attribute for recording.</value>
        public VolumeSetAttribute VolumeSetAttribute
        {
            set { SubmitValues(value); m_volumeSetAttribute = value; }
            get { return m_volumeSetAttribute; }
        }

        /// <value>Gets or sets the volume attribute for ISO9660 rules.</value>
        public ISO9660Rules Iso9660Rules
        {
            set { SubmitValues(value); m_iso9660Rules = value; }
            get { return m_iso9660Rules; }
        }

        /// <value>Gets or sets the attributes for JOLIET rules.</value>
        public JolietRules JolietRules
        {
            set { SubmitValues(value); m_jolietRules = value; }
            get { return m_jolietRules; }
        }

        /// <value>Gets or sets the attributes for UDF rules.</value>
        public UdfRules UdfRules
        {
            set { SubmitValues(value); m_udfRules = value; }
            get { return m_udfRules; }
        }

        /// <value>Gets or sets the options for ISO9660.</value>
        public Iso9660Options Iso9660Options
        {
            set { SubmitValues(value); m_iso9660Options = value; }
            get { return m_iso9660Options; }
        }

        /// <value>Gets or sets the options for JOLIET.</value>
        public JolietOptions JolietOptions
        {
            // Later changes to the stored object are not sent on their own; the object has to be
            // assigned again.
            set { SubmitValues(value); m_jolietOptions = value; }
            get { return m_jolietOptions; }
        }
    }
}
