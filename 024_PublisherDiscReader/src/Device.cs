/*
 * Wraps one native device-info record. The constructor turns its input bins into Bin wrappers
 * once, and the properties translate the record's native loader type, operating mode and error
 * code into this library's enums on every read. DiscReader builds one Device per entry of the
 * native device list and takes the first one as the default copy source.
 */
namespace Publisher.DiscReader
{
    using System.Collections.Generic;

    internal class Device : IDevice
    {
        NativeMethods.alcDevInfo deviceInfo;
        /// <summary>
        /// Filled once in the constructor. InputBins hands out a new array from this list, so
        /// callers changing that array leave the list untouched.
        /// </summary>
        List<IBin> binList;

        public Device(NativeMethods.alcDevInfo deviceInfo)
        {
            this.deviceInfo = deviceInfo;
            binList = new List<IBin>();
            // Only the first NoOfInputBins entries of the native bin array are read. A device that
            // reports zero bins gets an empty list, and DiscReader then picks no default bin for
            // it.
            for (int i = 0; i < this.deviceInfo.NoOfInputBins; ++i)
            {
                binList.Add(new Bin(this.deviceInfo.InputBins[i]));
            }
        }

        public string Name
        {
            get { return deviceInfo.Name; }
        }

        public BinMode BinMode
        {
            get { return MapOperatingModeToBinMode(deviceInfo.OpMode); }
        }

        public DeviceType DeviceType
        {
            get { return MapDeviceType(deviceInfo.DeviceType); }
        }

        public IBin[] InputBins
        {
            get { return binList.ToArray(); }
        }

        public ErrorCode Error
        {
            // The native error is translated on each read through the shared mapping in
            // NativeMethods.
            get { return NativeMethods.MapAceErrorToErrorCode(deviceInfo.Error); }
        }

        /// <summary>
        /// Each listed native loader type maps to its own DeviceType value. alcLT_Unknown and any
        /// native value not listed fall through to DeviceType.Unknown, so a new native type yields
        /// Unknown instead of throwing.
        /// </summary>
        private static DeviceType MapDeviceType(NativeMethods.alcLoaderType alcLoaderType)
        {
            DeviceType deviceType = DeviceType.Unknown;
            switch (alcLoaderType)
            {
                case NativeMethods.alcLoaderType.alcLT_PTDP_II:
                    deviceType = DeviceType.Primera_DPII;
                    break;
                case NativeMethods.alcLoaderType.alcLT_PTDP_PRO:
                    deviceType = DeviceType.Primera_DPPro;
                    break;
                case NativeMethods.alcLoaderType.alcLT_PTDP_XR:
                    deviceType = DeviceType.Primera_DPXR;
                    break;
                case NativeMethods.alcLoaderType.alcLT_PTDP_XRP:
                    deviceType = DeviceType.Primera_DPXRP;
                    break;
                case NativeMethods.alcLoaderType.alcLT_WP3100:
                    deviceType = DeviceType.Pelbevan_DiscSprinter;
                    break;
                case NativeMethods.alcLoaderType.alcLT_WP55B:
                    deviceType = DeviceType.Pelbevan_WP55B;
                    break;
                case NativeMethods.alcLoaderType.alcLT_WP55T:
                    deviceType = DeviceType.Pelbevan_WP55T;
                    break;
                case NativeMethods.alcLoaderType.alcLT_Unknown:
                    deviceType = DeviceType.Unknown;
                    break;
                default:
                    break;
            }

            return deviceType;
        }

        /// <summary>
        /// Maps the native operating mode to a BinMode, and the no-reject variants keep their own
        /// values. alcOM_Unknown and any unlisted mode yield BinMode.Unknown.
        /// </summary>
        private static BinMode MapOperatingModeToBinMode(NativeMethods.alcOpMode opMode)
        {
            BinMode binMode = BinMode.Unknown;
            switch (opMode)
            {
                case NativeMethods.alcOpMode.alcOM_Unknown:
                    binMode = BinMode.Unknown;
                    break;
                case NativeMethods.alcOpMode.alcOM_Individual:
                    binMode = BinMode.Individual;
                    break;
                case NativeMethods.alcOpMode.alcOM_IndivNoReject:
                    binMode = BinMode.IndividualNoReject;
                    break;
                case NativeMethods.alcOpMode.alcOM_Sequential:
                    binMode = BinMode.Sequential;
                    break;
                case NativeMethods.alcOpMode.alcOM_SeqNoReject:
                    binMode = BinMode.SequentialNoReject;
                    break;
                default:
                    break;
            }

            return binMode;
        }

    }
}
