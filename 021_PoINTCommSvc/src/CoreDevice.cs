/*
 * Holds the latest configuration, loader data and media capacity list received for one device and
 * turns them into the client-side Device object. The constructor creates all three holders, and
 * the Update methods copy incoming server data into them and ignore null input, so the same
 * instances live as long as the CoreDevice. The implicit Device conversion reads all three, maps
 * server enums through the static Map methods and builds a new Device on every call. The
 * Configuration and LoaderData conversions hand out the held instances themselves, and Dispose
 * releases those two.
 */
using System;
using PoINT.CommSvc.Net;
using PoINT.Net;
using PoINT.Net.Enums;
using PoINT.Net.Flags;
using AutoloaderType = PoINT.Net.Enums.AutoloaderType;
using MediaType = PoINT.Net.MediaType;
using MediaTypes = PoINT.Net.Flags.MediaTypes;

namespace PoINT.CommSvc
{
    /// <summary>
    /// This class provides additional device data not available or not supported
    /// on the different available remote control interfaces and abstracts from
    /// communication layer.
    /// </summary>
    internal sealed class CoreDevice : IDisposable
    {
        #region data
        /// <summary>
        /// Assigned only in the constructor; UpdateConfiguration copies into this instance instead
        /// of replacing it, so the reference stays the same for the object's lifetime.
        /// </summary>
        private Configuration m_configuration;
        /// <summary>
        /// Assigned only in the constructor and refreshed in place by UpdateLoaderData, so
        /// references handed out by the LoaderData conversion keep pointing at the current data.
        /// </summary>
        private LoaderData m_loaderData;
        /// <summary>
        /// Collection of media types of all media types returned, regardless
        /// which type. e.g. On an autoloader with (2 x CD, 10 x DVD) the
        /// capacities property will return a collection with (2 x 700 MB CD,
        /// 10 x 4.7 GB DVD).
        /// </summary>
        private System.Collections.Generic.List<MediaType> m_mediaTypeList;
        #endregion // data

        #region construction
        /// <summary>
        /// Default constructor.
        /// </summary>
        internal CoreDevice()
        {
            // create new objects
            m_configuration = new Configuration();
            m_loaderData = new LoaderData();
            // The list starts empty, so a Device converted before any UpdateMediaCapacities call
            // gets an empty Capacities array rather than null.
            m_mediaTypeList = new System.Collections.Generic.List<MediaType>();
        }
        #endregion // construction

        #region IDisposable Members

        /// <summary>
        /// Releases the configuration and loader data holders; the media type list only holds
        /// references and is left untouched, and the fields are not cleared afterwards.
        /// </summary>
        public void Dispose()
        {
            // dispose configuration object
            if (m_configuration != null)
            {
                m_configuration.Dispose();
            }
            // dispose loader data object
            if (m_loaderData != null)
            {
                m_loaderData.Dispose();
            }
        }

        #endregion // IDisposable Members

        #region type conversion

        /// <summary>
        /// Returns the held instance, not a copy, so changes made through the result change this
        /// device, and it is the same object that Dispose releases; a null coreDevice throws
        /// NullReferenceException on the field access.
        /// </summary>
        public static implicit operator Configuration(CoreDevice coreDevice)
        {
            return coreDevice.m_configuration;
        }

        /// <summary>
        /// Like the Configuration conversion, this exposes the live loader data instance that
        /// UpdateLoaderData overwrites in place.
        /// </summary>
        public static implicit operator LoaderData(CoreDevice coreDevice)
        {
            return coreDevice.m_loaderData;
        }

        /// <summary>
        /// Builds a fresh Device from the current state on every call, so later Update calls do not
        /// change a Device already returned. It works before any Update call and then carries
        /// whatever defaults the three holders were created with.
        /// </summary>
        public static implicit operator Device(CoreDevice coreDevice)
        {
            Device device = null;

            // create device object
            device = new Device();

            // set device configuration
            device.Name = coreDevice.m_configuration.Name;
            device.Company = coreDevice.m_configuration.Company;
            device.NumDrives = coreDevice.m_configuration.NumberOfDrives;
            device.NumPrinters = coreDevice.m_configuration.NumberOfPrinters;
            // The bin count is narrowed to ushort, so a count above 65535 would wrap, e.g. 65536
            // becomes 0.
            device.NumBins = (ushort)coreDevice.m_loaderData.NumberOfBins;

            device.NumCDRecorders = coreDevice.m_configuration.NumberOfCD_Recorders;

            device.NumDVDMinusRRecorders = coreDevice.m_configuration.NumberOfDVD_Minus_R_Recorders;
            device.NumDVDPlusRRecorders = coreDevice.m_configuration.NumberOfDVD_Plus_R_Recorders;
            device.NumDVDMinusPlusRRecorders = coreDevice.m_configuration.NumberOfDVD_Minus_Plus_R_Recorders;
            device.NumDVDMinusRDLRecorders = coreDevice.m_configuration.NumberOfDVD_Minus_R_DL_Recorders;
            device.NumDVDPlusRDLRecorders = coreDevice.m_configuration.NumberOfDVD_Plus_R_DL_Recorders;
            device.NumDVDMinusPlusRDLDrives = coreDevice.m_configuration.NumberOfDVD_Minus_Plus_R_DL_Recorders;

            device.NumBDRRecorders = coreDevice.m_configuration.NumberOfBD_Recorders;
            device.NumBDRamRecorders = coreDevice.m_configuration.NumberOfBDRam_Recorders;

            device.NumHDDVDRRecorders = coreDevice.m_configuration.NumberOfHDDVD_Recorders;

            // ToArray copies the list into a new array, so a later UpdateMediaCapacities does not
            // alter the Capacities of this Device.
            device.Capacities = coreDevice.m_mediaTypeList.ToArray();

            device.Description = coreDevice.m_configuration.Description;
            device.Comment = coreDevice.m_configuration.Comment;

            device.IsPrintAlignSupported = coreDevice.m_configuration.IsPrintAlignSupported;
            device.IsPrintBeforeSupported = coreDevice.m_configuration.IsPrintBeforeSupported;
            device.IsPrintingSupported = coreDevice.m_configuration.IsPrintingSupported;

            device.IsDefectManagementEnabled = coreDevice.m_configuration.DefectManagement;
            device.IsAdvancedVerificationSupported = coreDevice.m_configuration.IsAdvancedVerificationSupported;

            // set loader data
            switch (coreDevice.m_loaderData.OperationMode)
            {
                // Translates the server operation mode one case at a time; Individual becomes
                // IndividualReject, Sequential becomes the no-reject mode, and any value without a
                // case falls to NotSet below.
                case CommSvc.Net.OperationMode.Individual:
                    device.AutoloaderMode = AutoloaderMode.IndividualReject;
                    break;
                case CommSvc.Net.OperationMode.SequentialReject:
                    device.AutoloaderMode = AutoloaderMode.SequentiellReject;
                    break;
                case CommSvc.Net.OperationMode.Sequential:
                    device.AutoloaderMode = AutoloaderMode.SequentiellNoReject;
                    break;
                case CommSvc.Net.OperationMode.Individual3To1:
                    device.AutoloaderMode = AutoloaderMode.Individual3To1;
                    break;
                default:
                    device.AutoloaderMode = AutoloaderMode.NotSet;
                    break;
            }

            // map autoloader type
            device.AutoloaderType = MapAutoloaderType(coreDevice.m_configuration.AutoloaderType);

            // add bin data
            for (uint i = 0;
                i < Math.Min(coreDevice.m_loaderData.NumberOfBins, device.Bins.Length);
                ++i)
            {
                // The loop runs to the smaller of the loader's bin count and the Device's slot
                // array, e.g. 12 bins with 10 slots copies bins 0 to 9 and drops the other two;
                // slots past the bin count keep whatever Device put there.
                BinData bin = coreDevice.m_loaderData.GetBin(i);
                // Id, name, capacity, block size, type name, label type and fill level are passed
                // through unchanged; only the bin mode and media type go through MapBinType and
                // MapMediaType.
                device.Bins[i] = new Bin(
                    bin.Id,
                    bin.Name,
                    MapBinType(bin.Mode),
                MapMediaType(bin.MediaType),
                bin.MediaCapacity,
                    bin.BlockSize,
                    bin.MediaTypeName,
                    bin.LabelType,
                    bin.FillLevelInPercent
                );
            }

            // add escape sequences
            device.SupportedPrintExtensions = coreDevice.m_configuration.Extensions;

            return device;
        }

        #endregion // type conversion

        #region runtime type conversion

        /// <summary>
        /// Translates a server media flag set into the client flag set, one flag at a time, so
        /// combined values survive. Server flags without a test below are dropped.
        /// </summary>
        internal static MediaTypes MapMediaType(
            CommSvc.Net.MediaTypes mediaTypes)
        {
            // Starts empty and ORs in each matching flag, e.g. CD_R plus DVD_R in gives CD_R plus
            // DVD_R out, and an input of 0 returns 0.
            MediaTypes retVal = 0;

            if ((mediaTypes & CommSvc.Net.MediaTypes.CD_R) > 0)
            {
                retVal |= MediaTypes.CD_R;
            }
            if ((mediaTypes & CommSvc.Net.MediaTypes.BD_RSR) > 0)
            {
                retVal |= MediaTypes.BD_RSR;
            }
            if ((mediaTypes & CommSvc.Net.MediaTypes.BD_RAM) > 0)
            {
                retVal |= MediaTypes.BD_RAM;
            }
            if ((mediaTypes & CommSvc.Net.MediaTypes.DVD_PLUS_R) != 0)
            {
                retVal |= MediaTypes.DVD_PLUS_R;
            }
            if ((mediaTypes & CommSvc.Net.MediaTypes.DVD_R_DL) > 0)
            {
                retVal |= MediaTypes.DVD_R_DL;
            }
            if ((mediaTypes & CommSvc.Net.MediaTypes.DVD_R) > 0)
            {
                retVal |= MediaTypes.DVD_R;
            }
            if ((mediaTypes & CommSvc.Net.MediaTypes.HDDVD_R) > 0)
            {
                retVal |= MediaTypes.HDDVD_R;
            }
            if ((mediaTypes & CommSvc.Net.MediaTypes.DVD_PLUS_R_DL) > 0)
            {
                retVal |= MediaTypes.DVD_PLUS_R_DL;
            }
            if ((mediaTypes & CommSvc.Net.MediaTypes.RecordedDisc) > 0)
            {
                retVal |= MediaTypes.RecordedDisc;
            }

            return retVal;
        }

        /// <summary>
        /// Translates the server's autoloader type into the client enum one case at a time. A
        /// server value with no case leaves the result at 0 (Unknown). Check for that before
        /// treating the result as a known type.
        /// </summary>
        internal static AutoloaderType MapAutoloaderType(
            CommSvc.Net.AutoloaderType autoloaderType)
        {
            AutoloaderType retVal = 0;

            // Each server name is matched to the client value of the same name; the order of the
            // cases has no effect because every case ends in break.
            switch (autoloaderType)
            {
                case CommSvc.Net.AutoloaderType.LSK_Alpha:
                    {
                        retVal = AutoloaderType.LSK_Alpha;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.LSK_Delta3:
                    {
                        retVal = AutoloaderType.LSK_Delta3;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.LSK_Delta5:
                    {
                        retVal = AutoloaderType.LSK_Delta5;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.LSK_Delta7:
                    {
                        retVal = AutoloaderType.LSK_Delta7;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.LSK_Delta7PC:
                    {
                        retVal = AutoloaderType.LSK_Delta7PC;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.LSK_Gamma2:
                    {
                        retVal = AutoloaderType.LSK_Gamma2;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.LSK_Gamma4:
                    {
                        retVal = AutoloaderType.LSK_Gamma4;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.LSK_Gamma8:
                    {
                        retVal = AutoloaderType.LSK_Gamma8;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.LSK_OmegaPro:
                    {
                        retVal = AutoloaderType.LSK_OmegaPro;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.LSK_DiscJet3:
                    {
                        retVal = AutoloaderType.LSK_DiscJet3;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.LSK_DiscJet4:
                    {
                        retVal = AutoloaderType.LSK_DiscJet4;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.LSK_DiscJet7:
                    {
                        retVal = AutoloaderType.LSK_DiscJet7;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.LSK_EagleBus:
                    {
                        retVal = AutoloaderType.LSK_EagleBus;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.LSK_Shuttle:
                    {
                        retVal = AutoloaderType.LSK_Shuttle;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.Pelbevan_RobotChamp7:
                    {
                        retVal = AutoloaderType.Pelbevan_RobotChamp7;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.Pelbevan_Samurai2:
                    {
                        retVal = AutoloaderType.Pelbevan_Samurai2;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.Pelbevan_Samurai4:
                    {
                        retVal = AutoloaderType.Pelbevan_Samurai4;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.Pelbevan_Samurai8:
                    {
                        retVal = AutoloaderType.Pelbevan_Samurai8;
                        break;
                    }
                    case CommSvc.Net.AutoloaderType.Pelbevan_WP55T:
                    {
                        retVal = AutoloaderType.Pelbevan_WP55T;
                        break;
                    }
                    case CommSvc.Net.AutoloaderType.Pelbevan_WP55B:
                    {
                        retVal = AutoloaderType.Pelbevan_WP55B;
                        break;
                    }
                    case CommSvc.Net.AutoloaderType.Pelbevan_WP3100:
                {
                    retVal = AutoloaderType.Pelbevan_WP3100;
                    break;
                }
                case CommSvc.Net.AutoloaderType.Trace_APS:
                    {
                        retVal = AutoloaderType.Trace_APS;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.Trace_PW4:
                    {
                        retVal = AutoloaderType.Trace_PW4;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.Trace_PS4:
                    {
                        retVal = AutoloaderType.Trace_PS4;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.Trace_PW2:
                    {
                        retVal = AutoloaderType.Trace_PW2;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.Trace_PS2:
                    {
                        retVal = AutoloaderType.Trace_PS2;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.Rimage_Manual:
                    {
                        retVal = AutoloaderType.Rimage_Manual;
                        break;
                    }
                // Unknown maps explicitly to Unknown.
                // UpdateConfiguration logs it as an unsupported autoloader.
                case CommSvc.Net.AutoloaderType.Unknown:
                    {
                        retVal = AutoloaderType.Unknown;
                        break;
                    }
                    case CommSvc.Net.AutoloaderType.Rimage_2000i:
                    {
                        retVal = AutoloaderType.Rimage_2000i;
                        break;
                    }
                    case CommSvc.Net.AutoloaderType.AllProSol_Apollo:
                    {
                        retVal = AutoloaderType.AllProSol_Apollo;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.CopyPro_MiniMax:
                    {
                        retVal = AutoloaderType.CopyPro_MiniMax;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.ADR_Cyclone:
                    {
                        retVal = AutoloaderType.ADR_Cyclone;
                        break;
                    }
                    case CommSvc.Net.AutoloaderType.Primera_DP_II:
                    {
                        retVal = AutoloaderType.Primera_DP_II;
                        break;
                    }
                    case CommSvc.Net.AutoloaderType.Primera_DP_PRO:
                {
                    retVal = AutoloaderType.Primera_DP_PRO;
                    break;
                }
                case CommSvc.Net.AutoloaderType.Primera_DP_XR:
                    {
                        retVal = AutoloaderType.Primera_DP_XR;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.Primera_DP_XRP:
                    {
                        retVal = AutoloaderType.Primera_DP_XRP;
                        break;
                    }
                    case CommSvc.Net.AutoloaderType.Primera_DP_PRO_XI:
                    {
                        retVal = AutoloaderType.Primera_DP_PRO_XI;
                        break;
                    }

                    case CommSvc.Net.AutoloaderType.Primera_DP_4100:
                        {
                            retVal = AutoloaderType.Primera_DP_4100;
                            break;
                        }
            }
            return retVal;
        }

        /// <summary>
        /// Translates a single server bin mode into the client bin type. A mode without a case,
        /// including an unexpected value, returns 0, which may match none of the named BinTypes
        /// values.
        /// </summary>
        internal static BinTypes MapBinType(
            PoINT.CommSvc.Net.BinType binType)
        {
            BinTypes retVal = 0;

            switch (binType)
            {
                // Input bins become Import and output bins become Export; the reject, preferred
                // reject and sorter modes keep their meaning.
                case CommSvc.Net.BinType.BT_Input:
                    {
                        retVal = BinTypes.Import;
                        break;
                    }
                case CommSvc.Net.BinType.BT_Output:
                    {
                        retVal = BinTypes.Export;
                        break;
                    }
                case CommSvc.Net.BinType.BT_Reject:
                    {
                        retVal = BinTypes.Reject;
                        break;
                    }
                case CommSvc.Net.BinType.BT_RejPref:
                    {
                        retVal = BinTypes.PreferedReject;
                        break;
                    }
                case CommSvc.Net.BinType.BT_Sorter:
                    {
                        retVal = BinTypes.Sorter;
                        break;
                    }
            }

            return retVal;
        }

        #endregion // runtime type conversion

        #region internal methods

        /// <summary>
        /// A null argument is ignored and the previous configuration stays in effect.
        /// </summary>
        internal void UpdateConfiguration(Configuration configuration)
        {
            if (configuration != null)
            {
                // Copies into the held instance so references obtained through the Configuration
                // conversion see the new values.
                m_configuration.Copy(configuration);
                // The check runs after the copy, so the logged device name is the one just
                // received; the data is still kept even when the autoloader is unknown.
                if (m_configuration.AutoloaderType == CommSvc.Net.AutoloaderType.Unknown)
                {
                    Reporting.PrintMessage(
                        this,
                        LogicLogType.Error,
                        LogicLogLevel.Error,
                        "Unsupported autoloader found on server! Device Name: '{0}'",
                        m_configuration.Name);
                }
            }
        }

        /// <summary>
        /// A null argument is ignored; otherwise the new data is copied into the held instance,
        /// which the next Device conversion reads for mode, bin count and bins.
        /// </summary>
        internal void UpdateLoaderData(LoaderData loaderData)
        {
            if (loaderData != null)
            {
                m_loaderData.Copy(loaderData);
            }
        }

        /// <summary>
        /// A null array leaves the current list unchanged, while an empty array clears it;
        /// duplicates are kept as given.
        /// </summary>
        internal void UpdateMediaCapacities(MediaType[] mediaTypes)
        {
            if (mediaTypes != null)
            {
                // Clear before AddRange makes this a full replacement, e.g. three previous entries
                // and two new ones leave two entries, not five.
                m_mediaTypeList.Clear();
                m_mediaTypeList.AddRange(mediaTypes);
            }
        }

        #endregion // internal methods

        #region internal properties

        /// <summary>
        /// Read from the held configuration on every access, so it reflects the most recent
        /// UpdateConfiguration.
        /// </summary>
        internal string ImageDirectory
        {
            get { return m_configuration.ImageDirectory; }
        }

        #endregion // internal properties

        #region public methods

        /// <summary>
        /// Returns true only when the recorder count read for the given media kind is above zero.
        /// Any media kind without a case, such as RecordedDisc, always returns false. The result
        /// follows the current configuration and changes after UpdateConfiguration.
        /// </summary>
        public bool IsMediaTypeSupported(MediaTypes mediaType)
        {
            bool retVal = false;
            // The switch matches exact values, so a combined flag value such as CD_R together with
            // DVD_R matches no case and takes the default.
            switch (mediaType)
            {
                case MediaTypes.CD_R:
                    {
                        // Each case asks whether the configuration reports at least one recorder
                        // for that kind, e.g. a CD recorder count of 2 gives true and 0 gives
                        // false.
                        retVal = m_configuration.NumberOfCD_Recorders > 0;
                        break;
                    }
                case MediaTypes.DVD_R:
                    {
                        retVal = m_configuration.NumberOfDVD_Minus_R_Recorders > 0;
                        break;
                    }
                case MediaTypes.DVD_R_DL:
                    {
                        retVal = m_configuration.NumberOfDVD_Minus_R_DL_Recorders > 0;
                        break;
                    }
                case MediaTypes.DVD_PLUS_R:
                    {
                        retVal = m_configuration.NumberOfDVD_Plus_R_Recorders > 0;
                        break;
                    }
                case MediaTypes.DVD_PLUS_R_DL:
                    {
                        // This case reads the combined minus/plus dual-layer recorder count, not
                        // the plus-only dual-layer count.
                        retVal = m_configuration.NumberOfDVD_Minus_Plus_R_DL_Recorders > 0;
                        break;
                    }
                case MediaTypes.BD_RAM:
                    {
                        retVal = m_configuration.NumberOfBDRam_Recorders > 0;
                        break;
                    }
                case MediaTypes.BD_RSR:
                    {
                        retVal = m_configuration.NumberOfBD_Recorders > 0;
                        break;
                    }
                case MediaTypes.HDDVD_R:
                    {
                        retVal = m_configuration.NumberOfHDDVD_Recorders > 0;
                        break;
                    }
                default:
                    {
                        // Reached for 0, for combined flags and for media kinds with no recorder
                        // count, such as RecordedDisc.
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }

        #endregion // public methods
    }
}
