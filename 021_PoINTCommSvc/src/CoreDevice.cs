using System;
using PoINT.CommSvc.Net;
using PoINT.Net;
using PoINT.Net.Enums;
using PoINT.Net.Flags;
using AutoloaderType = PoINT.Net.Enums.AutoloaderType;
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
        private Configuration m_configuration;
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
            m_mediaTypeList = new System.Collections.Generic.List<MediaType>();
        }
        #endregion // construction

        #region IDisposable Members

        /// <summary>
        /// Disposes the configuration and loader data objects. Objects handed out through the
        /// implicit conversions are the same instances, so they are disposed too.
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
        /// Hands out the live configuration object held by this instance, not a copy. Changes made
        /// through the result are seen by this CoreDevice, and the object becomes unusable after
        /// Dispose.
        /// </summary>
        public static implicit operator Configuration(CoreDevice coreDevice)
        {
            return coreDevice.m_configuration;
        }

        /// <summary>
        /// Hands out the live loader data object, with the same sharing and Dispose rules as the
        /// configuration conversion.
        /// </summary>
        public static implicit operator LoaderData(CoreDevice coreDevice)
        {
            return coreDevice.m_loaderData;
        }

        /// <summary>
        /// Builds a new Device snapshot from the current configuration, loader data and capacity
        /// list. Later updates to this CoreDevice do not change a Device already returned. Throws
        /// NullReferenceException when coreDevice is null.
        /// </summary>
        public static explicit operator Device(CoreDevice coreDevice)
        {
            Device device = null;

            // create device object
            device = new Device();

            // set device configuration
            device.Name = coreDevice.m_configuration.Name;
            device.Company = coreDevice.m_configuration.Company;
            device.NumDrives = coreDevice.m_configuration.NumberOfDrives;
            device.NumPrinters = coreDevice.m_configuration.NumberOfPrinters;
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

            // ToArray gives the Device its own array, so a later UpdateMediaCapacities does not
            // change this Device's Capacities.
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
                case CommSvc.Net.OperationMode.TRAY:
                    device.AutoloaderMode = AutoloaderMode.Stoppoint;
                    break;
                case CommSvc.Net.OperationMode.CYCLER:
                    device.AutoloaderMode = AutoloaderMode.Cyclic;
                    break;
                case CommSvc.Net.OperationMode.ANTICLOCKWISE:
                    device.AutoloaderMode = AutoloaderMode.AntiClockwise;
                    break;
                case CommSvc.Net.OperationMode.LINEAR:
                    device.AutoloaderMode = AutoloaderMode.Linear;
                    break;
                default:
                    device.AutoloaderMode = AutoloaderMode.Undefined;
                    break;
            }

            // map autoloader type
            device.AutoloaderType = MapAutoloaderType(coreDevice.m_configuration.AutoloaderType);

            // add bin data
            for (uint i = 0;
                i < Math.Min(coreDevice.m_loaderData.NumberOfBins, device.Bins.Length);
                ++i)
            {
                BinData bin = coreDevice.m_loaderData.GetBin(i);
                // Bin mode and media flags go through the same mappers used elsewhere, so a bin
                // and the device report media and bin kinds the same way.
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
        /// Builds the client flag set bit by bit from the server flags. Several server bits may be
        /// set at once, and each one adds its own client flag. Server bits without a test here are
        /// dropped. An input of 0 yields 0.
        /// </summary>
        internal static MediaTypes MapMediaType(
            CommSvc.Net.MediaTypes mediaTypes)
        {
            MediaTypes retVal = 0;

            if ((mediaTypes & CommSvc.Net.MediaTypes.CD_R) > 0)
            {
                retVal |= MediaTypes.CdR;
            }
            if ((mediaTypes & CommSvc.Net.MediaTypes.CD_RW) > 0)
            {
                retVal |= MediaTypes.CdRw;
            }
            if ((mediaTypes & CommSvc.Net.MediaTypes.DVD_RW) > 0)
            {
                retVal |= MediaTypes.DvdRw;
            }
            if ((mediaTypes & CommSvc.Net.MediaTypes.DVD_PLUS_RW) != 0)
            {
                retVal |= MediaTypes.DvdPlusRw;
            }
            if ((mediaTypes & CommSvc.Net.MediaTypes.DVDM_R_R_DL) > 0)
            {
                retVal |= MediaTypes.DvdMinus_R_Rdl;
            }
            if ((mediaTypes & CommSvc.Net.MediaTypes.DVD_R) > 0)
            {
                retVal |= MediaTypes.DvdR;
            }
            if ((mediaTypes & CommSvc.Net.MediaTypes.DVDM_R_R) > 0)
            {
                retVal |= MediaTypes.DvdMinus_R_R;
            }
            if ((mediaTypes & CommSvc.Net.MediaTypes.DVD_P_R_DL) > 0)
            {
                retVal |= MediaTypes.DvdPlus_R_Rdl;
            }
            if ((mediaTypes & CommSvc.Net.MediaTypes.CD_ROM) > 0)
            {
                retVal |= MediaTypes.CdRom;
            }

            return retVal;
        }

        /// <summary>
        /// Translates the server's autoloader type into the client enum one case at a time. A
        /// server value with no case, or one whose case assigns nothing, leaves the result at 0
        /// rather than Undefined. Check for that before treating the result as a known type.
        /// </summary>
        internal static AutoloaderType MapAutoloaderType(
            CommSvc.Net.AutoloaderType autoloaderType)
        {
            AutoloaderType retVal = 0;

            switch (autoloaderType)
            {
                case CommSvc.Net.AutoloaderType.BASIC:
                    {
                        retVal = AutoloaderType.Basic;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.CW10P:
                    {
                        retVal = AutoloaderType.Cw10p_4CD;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.CW54P:
                    {
                        retVal = AutoloaderType.Cw54pECO_2DVD_RW;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.CWLTR:
                    {
                        retVal = AutoloaderType.CwLimited;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.DLT_ALC:
                    {
                        retVal = AutoloaderType.DltAutoloader;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.DUAL100:
                    {
                        retVal = AutoloaderType.Basic200;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.DVD100:
                    {
                        retVal = AutoloaderType.Dvd8plus8;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.DVD800:
                    {
                        retVal = AutoloaderType.Dvd8;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.DVD801:
                    {
                        retVal = AutoloaderType.Dvdi80;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.DVD80XP4:
                    {
                        retVal = AutoloaderType.DvdXp44;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.DVD80XP5:
                    {
                        retVal = AutoloaderType.DvdXp55;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.DVD80XP6:
                    {
                        retVal = AutoloaderType.DvdXp66;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.DVD80XP7:
                    {
                        retVal = AutoloaderType.DvdXp77;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.DVD80XP8:
                    {
                        retVal = AutoloaderType.DvdXp88;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.IMATION100:
                    {
                        retVal = AutoloaderType.Basic100;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.LTR10:
                    {
                        retVal = AutoloaderType.Ltr10200;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.LTR100I4:
                    {
                        retVal = AutoloaderType.Lto4i100;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.SUPERCYCLER:
                    {
                        retVal = AutoloaderType.Supercycler;
                        break;
                    }
                    case CommSvc.Net.AutoloaderType.SUPERCYCLER_X:
                    {
                        retVal = AutoloaderType.SupercyclerX;
                        break;
                    }
                    case CommSvc.Net.AutoloaderType.AT404:
                    {
                        break;
                    }
                    case CommSvc.Net.AutoloaderType.AT403:
                    {
                        retVal = AutoloaderType.Delftec5;
                        break;
                    }
                    case CommSvc.Net.AutoloaderType.ENTERPRISE1:
                {
                    retVal = AutoloaderType.EntTwo;
                    break;
                }
                case CommSvc.Net.AutoloaderType.ENTERPRISE2:
                    {
                        retVal = AutoloaderType.Ent8;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.ENTERPRISE3:
                    {
                        retVal = AutoloaderType.Ent14;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.MM100I4:
                    {
                        retVal = AutoloaderType.TwinStack;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.NEWBASIC:
                    {
                        retVal = AutoloaderType.NewProtaBasic;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.NEWEXPAND:
                    {
                        retVal = AutoloaderType.NewProtaBasic312;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.NEWTWIN:
                    {
                        retVal = AutoloaderType.NewProtaTwin;
                        break;
                    }
                // NONE is the only server value that maps explicitly to Undefined.
                // UpdateConfiguration logs it as an unsupported autoloader.
                case CommSvc.Net.AutoloaderType.NONE:
                    {
                        retVal = AutoloaderType.Undefined;
                        break;
                    }
                    case CommSvc.Net.AutoloaderType.PRINTFIRST:
                    {
                        retVal = AutoloaderType.PrintFirst;
                        break;
                    }
                    case CommSvc.Net.AutoloaderType.PRINTFIRST_X:
                    {
                        retVal = AutoloaderType.PrintFirstX;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.CWMAX:
                    {
                        retVal = AutoloaderType.CarouselLarge;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.MCYC:
                    {
                        retVal = AutoloaderType.SupercyclerPlus;
                        break;
                    }
                    case CommSvc.Net.AutoloaderType.ORCA:
                    {
                        retVal = AutoloaderType.Orca;
                        break;
                    }
                    case CommSvc.Net.AutoloaderType.PERFECTA_500:
                {
                    retVal = AutoloaderType.Perfecta500;
                    break;
                }
                case CommSvc.Net.AutoloaderType.PERFECTA_1000:
                    {
                        retVal = AutoloaderType.Perfecta1000;
                        break;
                    }
                case CommSvc.Net.AutoloaderType.PERFECTA_2000:
                    {
                        retVal = AutoloaderType.Perfecta2000;
                        break;
                    }
                    case CommSvc.Net.AutoloaderType.UPGRADE:
                    {
                        retVal = AutoloaderType.Upgrade;
                        break;
                    }

                    case CommSvc.Net.AutoloaderType.SUPERCYCLER_X7:
                        {
                            retVal = AutoloaderType.SuperCyclerLtr;
                            break;
                        }
            }
            return retVal;
        }

        /// <summary>
        /// Maps the server bin mode to the client bin type. A mode without a case yields 0.
        /// </summary>
        internal static BinTypes MapBinType(
            PoINT.CommSvc.Net.BinType binType)
        {
            BinTypes retVal = 0;

            switch (binType)
            {
                case CommSvc.Net.BinType.DRIVE:
                    {
                        retVal = BinTypes.DriveBin;
                        break;
                    }
                case CommSvc.Net.BinType.FIFO:
                    {
                        retVal = BinTypes.Fifo;
                        break;
                    }
                case CommSvc.Net.BinType.ROBOTARM:
                    {
                        retVal = BinTypes.RobotArm;
                        break;
                    }
                case CommSvc.Net.BinType.SPINDLE:
                    {
                        retVal = BinTypes.Spindle;
                        break;
                    }
                case CommSvc.Net.BinType.STORAGE:
                    {
                        retVal = BinTypes.Storage;
                        break;
                    }
            }

            return retVal;
        }

        #endregion // runtime type conversion

        #region internal methods

        /// <summary>
        /// A null configuration is ignored and the previous values stay. Values are copied into the
        /// object held since construction, so references handed out by the implicit conversion keep
        /// pointing at current data.
        /// </summary>
        internal void UpdateConfiguration(Configuration configuration)
        {
            if (configuration != null)
            {
                m_configuration.Copy(configuration);
                // The check runs after the copy so the logged name is the new configuration's
                // name.
                if (m_configuration.AutoloaderType == CommSvc.Net.AutoloaderType.NONE)
                {
                    Reporting.PrintMessage(
                        this,
                        LogicLogType.APPLICATION,
                        LogicLogLevel.ERROR,
                        "Unsupported autoloader found on server! Device Name: '{0}'",
                        m_configuration.Name);
                }
            }
        }

        /// <summary>
        /// A null argument is ignored. Otherwise values are copied into the existing object, so
        /// earlier references stay current.
        /// </summary>
        internal void UpdateLoaderData(LoaderData loaderData)
        {
            if (loaderData != null)
            {
                m_loaderData.Copy(loaderData);
            }
        }

        /// <summary>
        /// A null array keeps the previous list. An empty array clears it. Otherwise the list is
        /// replaced, in order, with the given entries.
        /// </summary>
        internal void UpdateMediaCapacities(MediaType[] mediaTypes)
        {
            if (mediaTypes != null)
            {
                // The list is cleared first so that repeated updates replace the capacities rather
                // than piling up duplicates.
                m_mediaTypeList.Clear();
                m_mediaTypeList.AddRange(mediaTypes);
            }
        }

        #endregion // internal methods

        #region internal properties

        /// <summary>
        /// Read from the current configuration on each access, so it follows the latest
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
        /// Any media kind without a case, such as DvdPlusRw, always returns false. The result
        /// follows the current configuration and changes after UpdateConfiguration.
        /// </summary>
        public bool IsMediaTypeSupported(MediaTypes mediaType)
        {
            bool retVal = false;
            switch (mediaType)
            {
                case MediaTypes.CdR:
                    {
                        retVal = m_configuration.NumberOfCD_Recorders > 0;
                        break;
                    }
                case MediaTypes.CdRw:
                    {
                        retVal = m_configuration.NumberOfDVD_Minus_R_Recorders > 0;
                        break;
                    }
                case MediaTypes.DvdR:
                    {
                        retVal = m_configuration.NumberOfDVD_Minus_R_DL_Recorders > 0;
                        break;
                    }
                case MediaTypes.DvdRw:
                    {
                        retVal = m_configuration.NumberOfDVD_Minus_R_Recorders > 0;
                        break;
                    }
                case MediaTypes.CdRom:
                    {
                        retVal = m_configuration.NumberOfDVD_Minus_Plus_R_DL_Recorders > 0;
                        break;
                    }
                case MediaTypes.DvdMinus_R_R:
                    {
                        retVal = m_configuration.NumberOfBDRam_Recorders > 0;
                        break;
                    }
                case MediaTypes.DvdPlus_R_Rdl:
                    {
                        retVal = m_configuration.NumberOfBD_Recorders > 0;
                        break;
                    }
                case MediaTypes.DvdMinus_R_Rdl:
                    {
                        retVal = m_configuration.NumberOfHDDVD_Recorders > 0;
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }

        #endregion // public methods
    }
}
