namespace PoINT.Net
{
    /// <summary>
    /// Provides information about licenses.
    /// </summary>
    [System.Serializable]
    public sealed class LicenseInfo
    {
        private bool m_bIsPrintingLicensed;
        /// <summary>
        /// Each total is paired with a used count below it. Nothing here keeps used at or below
        /// total, so code computing free licences as total minus used must guard against uint
        /// underflow (for example 2 - 3 wraps to 4294967295).
        /// </summary>
        private uint m_numPBLicenses;
        private uint m_numPBLicensesUsed;
        private uint m_numCBLicenses;
        private uint m_numCBLicensesUsed;
        private uint m_numABLicenses;
        private uint m_numABLicensesUsed;
        private uint m_numDDLicenses;
        private uint m_numDDLicensesUsed;
        private uint m_numSDLicenses;
        private uint m_numSDLicensesUsed;
        private uint m_numAPLicenses;
        private uint m_numAPLicensesUsed;
        private uint m_numECLicenses;
        private uint m_numECLicensesUsed;
        /// <summary>
        /// The feature flags default to false, meaning unlicensed, until set.
        /// </summary>
        private bool m_bIsPrintBeforeLicensed;
        private bool m_bIsMp3Licensed;
        private bool m_bIsLabelEditorLicensed;

        /// <summary>
        /// Indicates if the user has a printing license.
        /// </summary>
        public bool IsPrintingLicensed
        {
            get
            {
                return m_bIsPrintingLicensed;
            }
            set
            {
                m_bIsPrintingLicensed = value;
            }
        }

        /// <summary>
        /// Indicates if the user has a PrintBefore license.
        /// </summary>
        public bool IsPrintBeforeLicensed
        {
            get
            {
                return m_bIsPrintBeforeLicensed;
            }
            set
            {
                m_bIsPrintBeforeLicensed = value;
            }
        }

        /// <summary>
        /// Indicates if the user has a mp3 playback license.
        /// </summary>
        public bool IsMp3Licensed
        {
            get
            {
                return m_bIsMp3Licensed;
            }
            set
            {
                m_bIsMp3Licensed = value;
            }
        }

        /// <summary>
        /// Indicates if the user has a label editor license.
        /// </summary>
        public bool IsLabelEditorLicensed
        {
            get
            {
                return m_bIsLabelEditorLicensed;
            }
            set
            {
                m_bIsLabelEditorLicensed = value;
            }
        }

        /// <summary>
        /// Gets the number of PublisherBuilder licenses.
        /// </summary>
        public uint PublisherBuilderLicences
        {
            get
            {
                return m_numPBLicenses;
            }
            set
            {
                m_numPBLicenses = value;
            }
        }

        /// <summary>
        /// Gets the number of used PublisherBuilder licenses.
        /// </summary>
        public uint UsedPublisherBuilderLicences
        {
            get
            {
                return m_numPBLicensesUsed;
            }
            set
            {
                m_numPBLicensesUsed = value;
            }
        }

        /// <summary>
        /// Gets the number of CopyBuilder licenses.
        /// </summary>
        public uint CopyBuilderLicences
        {
            get
            {
                return m_numCBLicenses;
            }
            set
            {
                m_numCBLicenses = value;
            }
        }

        /// <summary>
        /// Gets the number of used CopyBuilder licenses.
        /// </summary>
        public uint UsedCopyBuilderLicences
        {
            get
            {
                return m_numCBLicensesUsed;
            }
            set
            {
                m_numCBLicensesUsed = value;
            }
        }

        /// <summary>
        /// Gets the number of AudioBuilder licences.
        /// </summary>
        public uint AudioBuilderLicences
        {
            get
            {
                return m_numABLicenses;
            }
            set
            {
                m_numABLicenses = value;
            }
        }

        /// <summary>
        /// Gets the number of used AudioBuilder licences.
        /// </summary>
        public uint UsedAudioBuilderLicences
        {
            get
            {
                return m_numABLicensesUsed;
            }
            set
            {
                m_numABLicensesUsed = value;
            }
        }

        /// <summary>
        /// Gets the number of DDP licences.
        /// </summary>
        public uint DDPLicences
        {
            get
            {
                return m_numDDLicenses;
            }
            set
            {
                m_numDDLicenses = value;
            }
        }

        /// <summary>
        /// Gets the number of used DDP licences.
        /// </summary>
        public uint UsedDDPLicences
        {
            get
            {
                return m_numDDLicensesUsed;
            }
            set
            {
                m_numDDLicensesUsed = value;
            }
        }

        /// <summary>
        /// Gets the number of SDK licences.
        /// </summary>
        public uint SDKLicences
        {
            get
            {
                return m_numSDLicenses;
            }
            set
            {
                m_numSDLicenses = value;
            }
        }

        /// <summary>
        /// Gets the number of used SDK licences.
        /// </summary>
        public uint UsedSDKLicences
        {
            get
            {
                return m_numSDLicensesUsed;
            }
            set
            {
                m_numSDLicensesUsed = value;
            }
        }

        /// <summary>
        /// Gets the number of AdvancedPrinting licences.
        /// </summary>
        public uint AdvancedPrintingLicences
        {
            get
            {
                return m_numAPLicenses;
            }
            set
            {
                m_numAPLicenses = value;
            }
        }

        /// <summary>
        /// Gets the number of used AdvancedPrinting licences.
        /// </summary>
        public uint UsedAdvancedPrintingLicences
        {
            get
            {
                return m_numAPLicensesUsed;
            }
            set
            {
                m_numAPLicensesUsed = value;
            }
        }

        /// <summary>
        /// Gets the number of ECR licences.
        /// </summary>
        public uint ECRLicences
        {
            get
            {
                return m_numECLicenses;
            }
            set
            {
                m_numECLicenses = value;
            }
        }

        /// <summary>
        /// Gets the number of used ECR licences.
        /// </summary>
        public uint UsedECRLicences
        {
            get
            {
                return m_numECLicensesUsed;
            }
            set
            {
                m_numECLicensesUsed = value;
            }
        }
    }
}
