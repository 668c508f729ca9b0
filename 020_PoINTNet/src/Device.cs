using System.Collections.Generic;

using PoINT.Net.Enums;
using PoINT.Net.Flags;

namespace PoINT.Net
{
    /// <summary>
    /// Provides information about details of a device.
    /// </summary>
    [System.Serializable]
    public class Device
    {
        private bool _isPrintBeforeSupported;
        private bool _isPrintAlignSupported;
        private bool _isPrintingSupported;
        private bool _isDefectManagementEnabled;
        private bool _isAdvancedVerificationSupported;

        private ushort m_numDrives;
        private ushort m_numPrinters;
        private ushort m_numBins;
        private ushort m_numCD;
        private ushort m_numDVDMinusR;
        private ushort m_numDVDPlusR;
        private ushort m_numDVDMinusPlusR;
        private ushort m_numDVDMinusRDL;
        private ushort m_numDVDPlusRDL;
        private ushort m_numDVDMinusPlusRDL;
        private ushort m_numBDR;
        private ushort m_numBDRam;
        private ushort m_numHDDVDR;

        /// <summary>
        /// Five slots, created in the constructor and exposed by no member shown.
        /// </summary>
        private ushort[] m_loaderCapacities;
        private AutoloaderMode m_autoloaderMode;
        private AutoloaderType m_autoloaderType;
        /// <summary>
        /// Six slots, created null. NumBins is stored separately and is not checked against this
        /// length.
        /// </summary>
        private Bin[] m_binList;
        /// <summary>
        /// Held as a list internally but exposed only as a copied array through Capacities.
        /// </summary>
        private List<MediaType> m_mediaTypeList;

        private string m_name;
        private string m_company;
        private string m_description;
        private string m_comment;

        private string[] m_supportedPrintExtensions;

        /// <summary>
        /// Creates a new Device instance.
        /// </summary>
        public Device()
        {
            // Fixed at 6 bin slots regardless of NumBins. A device with more bins cannot be
            // represented without changing this size.
            m_binList = new Bin[6];
            m_mediaTypeList = new List<MediaType>();
            m_loaderCapacities = new ushort[5];
        }

        /// <summary>
        /// Gets the name of the device.
        /// </summary>
        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
        }

        /// <summary>
        /// Gets the company of the device.
        /// </summary>
        public string Company
        {
            get
            {
                return m_company;
            }
            set
            {
                m_company = value;
            }
        }

        /// <summary>
        /// Gets the number of drives.
        /// </summary>
        public ushort NumDrives
        {
            get
            {
                return m_numDrives;
            }
            set
            {
                m_numDrives = value;
            }
        }

        /// <summary>
        /// Gets the number of printers.
        /// </summary>
        public ushort NumPrinters
        {
            get
            {
                return m_numPrinters;
            }
            set
            {
                m_numPrinters = value;
            }
        }

        /// <summary>
        /// Gets the number of bins.
        /// </summary>
        public ushort NumBins
        {
            get
            {
                return m_numBins;
            }
            set
            {
                m_numBins = value;
            }
        }

        /// <summary>
        /// Gets the autoloader mode flags.
        /// </summary>
        public AutoloaderMode AutoloaderMode
        {
            get
            {
                return m_autoloaderMode;
            }
            set
            {
                m_autoloaderMode = value;
            }
        }

        /// <summary>
        /// Gets the autoloader type.
        /// </summary>
        public AutoloaderType AutoloaderType
        {
            get
            {
                return m_autoloaderType;
            }
            set
            {
                m_autoloaderType = value;
            }
        }

        /// <summary>
        /// Gets the bins.
        /// </summary>
        public Bin[] Bins
        {
            // Returns the live array, so callers fill bin slots in place. Unfilled slots are null.
            get
            {
                return m_binList;
            }
        }

        /// <summary>
        /// The getter returns a new array each call, so changing that array does not affect the
        /// device. Assign the property to change the list.
        /// </summary>
        public MediaType[] Capacities
        {
            get
            {
                return m_mediaTypeList.ToArray();
            }
            // Replaces the whole list. A null value makes AddRange throw ArgumentNullException
            // after the list has already been cleared, leaving it empty.
            set
            {
                m_mediaTypeList.Clear();
                // Stores the same MediaType references the caller passed, not copies.
                m_mediaTypeList.AddRange(value);
            }
        }

        /// <summary>
        /// Gets the description of the device.
        /// </summary>
        public string Description
        {
            get
            {
                return m_description;
            }
            set
            {
                m_description = value;
            }
        }

        /// <summary>
        /// Gets the custom comment for the device.
        /// </summary>
        public string Comment
        {
            get
            {
                return m_comment;
            }
            set
            {
                m_comment = value;
            }
        }

        /// <summary>
        /// Gets the number of CD recorders.
        /// </summary>
        public ushort NumCDRecorders
        {
            get
            {
                return m_numCD;
            }
            set
            {
                m_numCD = value;
            }
        }

        /// <summary>
        /// Gets the number of DVD-R recorders.
        /// </summary>
        public ushort NumDVDMinusRRecorders
        {
            get
            {
                return m_numDVDMinusR;
            }
            set
            {
                m_numDVDMinusR = value;
            }
        }

        /// <summary>
        /// Gets the number of DVD+R recorders.
        /// </summary>
        public ushort NumDVDPlusRRecorders
        {
            get
            {
                return m_numDVDPlusR;
            }
            set
            {
                m_numDVDPlusR = value;
            }
        }

        /// <summary>
        /// Gets the number of DVD-R/+R recorders.
        /// </summary>
        public ushort NumDVDMinusPlusRRecorders
        {
            get
            {
                return m_numDVDMinusPlusR;
            }
            set
            {
                m_numDVDMinusPlusR = value;
            }
        }

        /// <summary>
        /// Gets the number of DVD-R DL recorders.
        /// </summary>
        public ushort NumDVDMinusRDLRecorders
        {
            get
            {
                return m_numDVDMinusRDL;
            }
            set
            {
                m_numDVDMinusRDL = value;
            }
        }

        /// <summary>
        /// Gets the number of DVD+R DL recorders.
        /// </summary>
        public ushort NumDVDPlusRDLRecorders
        {
            get
            {
                return m_numDVDPlusRDL;
            }
            set
            {
                m_numDVDPlusRDL = value;
            }
        }

        /// <summary>
        /// Gets the number of DVD-R/+R DL recorders.
        /// </summary>
        public ushort NumDVDMinusPlusRDLDrives
        {
            get
            {
                return m_numDVDMinusPlusRDL;
            }
            set
            {
                m_numDVDMinusPlusRDL = value;
            }
        }

        /// <summary>
        /// Gets the number of BD-R recorders.
        /// </summary>
        public ushort NumBDRRecorders
        {
            get
            {
                return m_numBDR;
            }
            set
            {
                m_numBDR = value;
            }
        }

        /// <summary>
        /// Gets the number of BD-RAM recorders.
        /// </summary>
        public ushort NumBDRamRecorders
        {
            get
            {
                return m_numBDRam;
            }
            set
            {
                m_numBDRam = value;
            }
        }

        /// <summary>
        /// Gets the number of HD DVD-R recorders.
        /// </summary>
        public ushort NumHDDVDRRecorders
        {
            get
            {
                return m_numHDDVDR;
            }
            set
            {
                m_numHDDVDR = value;
            }
        }

        /// <summary>
        /// Indicates wether the device supports PrintBefore printing.
        /// </summary>
        public bool IsPrintBeforeSupported
        {
            get
            {
                return _isPrintBeforeSupported;
            }
            set
            {
                _isPrintBeforeSupported = value;
            }
        }

        /// <summary>
        /// Indicates wether the device supports print alignment.
        /// </summary>
        public bool IsPrintAlignSupported
        {
            get
            {
                return _isPrintAlignSupported;
            }
            set
            {
                _isPrintAlignSupported = value;
            }
        }

        /// <summary>
        /// Indicates if the device supports printing.
        /// </summary>
        public bool IsPrintingSupported
        {
            get
            {
                return _isPrintingSupported;
            }
            set
            {
                _isPrintingSupported = value;
            }
        }

        /// <summary>
        /// Indicates wether the deivce supports advanced verification.
        /// </summary>
        public bool IsAdvancedVerificationSupported
        {
            get
            {
                return _isAdvancedVerificationSupported;
            }
            set
            {
                _isAdvancedVerificationSupported = value;
            }
        }

        /// <summary>
        /// Unlike the neighbouring flags this reports a current setting, not a capability.
        /// </summary>
        public bool IsDefectManagementEnabled
        {
            get
            {
                return _isDefectManagementEnabled;
            }
            set
            {
                _isDefectManagementEnabled = value;
            }
        }

        /// <summary>
        /// Gets the supported print extensions.
        /// </summary>
        public string[] SupportedPrintExtensions
        {
            get
            {
                // Null until the setter first runs. After any set it is never null, because a null
                // value is stored as an empty array.
                return m_supportedPrintExtensions;
            }
            set
            {
                if (value != null)
                {
                    // Copies the incoming array so later changes to the caller's array do not show
                    // through. The strings themselves are shared, which is harmless because
                    // strings are immutable.
                    m_supportedPrintExtensions = new string[value.Length];
                    value.CopyTo(m_supportedPrintExtensions, 0);
                }
                else
                {
                    // Normalises null to an empty array, so consumers can iterate without a null
                    // check once the value has been set.
                    m_supportedPrintExtensions = new string[0];
                }
            }
        }
    }
}
