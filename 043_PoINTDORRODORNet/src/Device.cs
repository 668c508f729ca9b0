using System;
using System.Collections.Generic;
using System.Globalization;
using PoINT.Net.Enums;
using PoINT.Net.Flags;

namespace PoINT.DORRODOR.Net
{
	/// <summary>
	/// Read-only view over a PoINT.Net.Device that pairs it with the ServerInfo of the server
	/// holding it. Identity comes from the server info, not from the wrapped device.
	/// </summary>
	public sealed class Device
	{
		private PoINT.Net.Device _device;
		private ServerInfo _serverInfo;
		/// <summary>
		/// Generates a new instance of this class
		/// </summary>
		internal Device(PoINT.Net.Device device, ServerInfo serverInfo)
		{
			// Both arguments are required, so Id and _device are never null after construction.
			if (device == null)
			{
				throw new ArgumentNullException("device");
			}

			if (serverInfo == null)
			{
				throw new ArgumentNullException("serverInfo");
			}
			
			_device = device;
			_serverInfo = serverInfo;
		}

		internal ServerInfo Id
		{
			get
			{
				return _serverInfo;
			}
		}

		/// <summary>
		/// Read the currently selected operating mode.
		/// </summary>
		public OperatingMode OperatingMode
		{
			get
			{
				// The raw flag value is translated into this library's OperatingMode, while Mode
				// exposes the raw flags unchanged.
				return MapAutoloaderMode(_device.AutoloaderMode);
			}
		}
		
		/// <summary>
		/// String properties never return null; a missing value becomes an empty string so callers
		/// can format or compare without checks.
		/// </summary>
		private static string EnsureNotNull(string value)
		{
			return value ?? string.Empty;
		}

		/// <summary>
		/// Bins in this device
		/// </summary>
		public Bin[] Bins
		{
			get
			{
				List<Bin> bins = new List<Bin>();
				// Null entries in the wrapped bin list are skipped, so the returned array may be
				// shorter than NumberOfBins.
				foreach (PoINT.Net.Bin connector in _device.Bins)
				{
					if (connector != null)
					{
						bins.Add(new Bin(connector));
					}
				}
				return bins.ToArray();
			}
		}
		/// <summary>
		/// All media types this device could hold
		/// </summary>
		public MediaType[] Capacities
		{
			get
			{
				List<MediaType> result = new List<MediaType>();
				foreach(PoINT.Net.MediaType type in _device.Capacities)
				{
					result.Add(new MediaType(type));
				}
				return result.ToArray();
			}
		}

		/// <summary>
		/// A comment to this device
		/// </summary>
		public string Comment
		{
			get
			{
				return EnsureNotNull(_device.Comment);
			}
		}
		/// <summary>
		/// A description to this device
		/// </summary>
		public string Description
		{
			get
			{
				return EnsureNotNull(_device.Description);
			}
		}
		/// <summary>
		/// Advanced Verification Support
		/// </summary>
		public bool IsAdvancedVerificationSupported
		{
			get
			{
				return _device.IsAdvancedVerificationSupported;
			}
		}

		/// <summary>
		/// Print Align Support
		/// </summary>
		public bool IsPrintAlignSupported
		{
			get
			{
				return _device.IsPrintAlignSupported;
			}
		}

		/// <summary>
		/// Print Before Support
		/// </summary>
		public bool IsPrintBeforeSupported
		{
			get
			{
				return _device.IsPrintBeforeSupported;
			}
		}

		public bool IsDefectManagementEnabled
		{
			get
			{
				return _device.IsDefectManagementEnabled;
			}
		}

		/// <summary>
		/// The operating mode of this device
		/// </summary>
		public PoINT.Net.Flags.AutoloaderMode Mode
		{
			get
			{
				return _device.AutoloaderMode;
			}
		}
		/// <summary>
		/// The name of this device
		/// </summary>
		public string Name
		{
			get
			{
				return EnsureNotNull(_device.Name);
			}
		}
		/// <summary>
		/// The full name of this device including information about the server which holds this device
		/// </summary>
		public string FullName
		{
			get
			{
				String result = null;
				// Without a server name the full name is just the device name. With a server name
				// the result looks like "Robot [host]", or "Robot [host 2]" once the server number
				// is above 1.
				if (Id != null && !string.IsNullOrEmpty(Id.ServerName))
				{
					if (Id.ServerNumber > 1)
					{
						// A single Format call builds the text; names are inserted as arguments,
						// so braces in them are kept as they are.
						result = string.Format(CultureInfo.CurrentCulture, "{0} [{1} {2}]", Name, Id.ServerName, Id.ServerNumber);
					}
					else
					{
						result = string.Format(CultureInfo.CurrentCulture, "{0} [{1}]", Name, Id.ServerName);
					}
				} else
				{
					result = Name;
				}
					
				return result;
			}
		}
		/// <summary>
		/// The name of the server this device is running on
		/// </summary>
		public string ServerName
		{
			get
			{
				String result = null;
				if (Id != null && !string.IsNullOrEmpty(Id.ServerName))
				{
					result = Id.ServerName;
				}
				return EnsureNotNull(result);
			}
		}
		/// <summary>
		/// The instance number of this device
		/// </summary>
		public int InstanceNumber
		{
			get
			{
				// This property has no server-name check and returns the server number even when
				// the server name is empty.
				return Id.ServerNumber;
			}
		}
		/// <summary>
		/// The number of bins in this device
		/// Use the <see cref="Bins"/> method.
		/// </summary>
		[Obsolete("Use Bins instead")]
		public int NumberOfBins
		{
			get
			{
				return _device.NumBins;
			}
		}
		/// <summary>
		/// Number of drives in this device.
		/// </summary>
		/// <remarks>
		/// This call is discouraged. Use the counter method to amount of specific drives.
		/// i.e. NumCDRecorders.
		/// </remarks>
		/// <seealso cref="NumCDRecorders"/>
		/// <seealso cref="NumDVDMinusRRecorders"/>
		/// <seealso cref="NumDVDPlusRRecorders"/>
		/// <seealso cref="NumDVDMinusRDLRecorders"/>
		/// <seealso cref="NumDVDPlusRDLRecorders"/>
		/// <seealso cref="NumBDRamRecorders"/>
		/// <seealso cref="NumBDRRecorders"/>
		/// <seealso cref="NumHDDVDRRecorders"/>
		[Obsolete("Use NumCDRecorders, NumDVDMinusRRecorders, NumDVDPlusRRecorders, NumDVDMinusRDLRecorders, NumDVDPlusRDLRecorders, NumBDRamRecorders, NumBDRRecorders or NumHDDVDRRecorders instead")]
		public int NumberOfDrives
		{
			get
			{
				return _device.NumDrives;
			}
		}
		
		/// <summary>
		/// The number off CD recorder drives
		/// </summary>
		public int NumCDRecorders
		{
			get
			{
				return _device.NumCDRecorders;
			}
		}
		
		/// <summary>
		/// The number off DVDMinusR recorder drives
		/// </summary>
		public int NumDVDMinusRRecorders
		{
			get
			{
				return _device.NumDVDMinusRRecorders;
			}
		}
		
		/// <summary>
		/// The number off DVDPlusR recorder drives
		/// </summary>
		public int NumDVDPlusRRecorders
		{
			get
			{
				return _device.NumDVDPlusRRecorders;
			}
		}
		
		/// <summary>
		/// The number off DVDMinusRDL recorder drives
		/// </summary>
		public int NumDVDMinusRDLRecorders
		{
			get
			{
				return _device.NumDVDMinusRDLRecorders;
			}
		}
		
		/// <summary>
		/// The number off DVDPlusRDL recorder drives
		/// </summary>
		public int NumDVDPlusRDLRecorders
		{
			get
			{
				return _device.NumDVDPlusRDLRecorders;
			}
		}
		
		/// <summary>
		/// The number off BDRam recorder drives
		/// </summary>
		public int NumBDRamRecorders
		{
			get
			{
				return _device.NumBDRamRecorders;
			}
		}
		
		/// <summary>
		/// The number off BDR recorder drives
		/// </summary>
		public int NumBDRRecorders
		{
			get
			{
				return _device.NumBDRRecorders;
			}
		}
		
		/// <summary>
		/// The number off HDDVDR recorder drives
		/// </summary>
		public int NumHDDVDRRecorders
		{
			get
			{
				return _device.NumHDDVDRRecorders;
			}
		}

		/// <summary>
		/// Two devices are equal when their server info matches; device names and capabilities are
		/// not compared. A null other gives false.
		/// </summary>
		public bool IsEqual(Device other)
		{
			bool result = false;
			if (other != null)
			{
				result = _serverInfo.IsEqual(other._serverInfo);
			}

			return result;
		}

		public override bool Equals(object obj)
		{
			return IsEqual(obj as Device);
		}

		/// <summary>
		/// The server's instance number, which Equals compares, so equal devices hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			return _serverInfo.ServerNumber;
		}

		/// <summary>
		/// Number of printers in this device
		/// </summary>
		public int NumberOfPrinters
		{
			get
			{
				return _device.NumPrinters;
			}
		}
		/// <summary>
		/// The type of this device
		/// </summary>
		public AutoloaderType Type
		{
			get
			{
				return MapAutoloaderType(_device.AutoloaderType);
			}
		}
		/// <summary>
		/// All media types where the autoloader supports printing to
		/// </summary>
		public MediaType[] SupportedMediaTypes
		{
			get
			{
				List<MediaType> result = new List<MediaType>();
				// This reads the same Capacities source as the Capacities property, so both
				// properties return the same list of media types.
				foreach (PoINT.Net.MediaType type in _device.Capacities)
				{
					result.Add(new MediaType(type));
				}
				return result.ToArray();
			}
		}
		/// <summary>
		/// All file extension the autoloader driver accepts
		/// </summary>
		public string[] SupportedPrintExtensions
		{
			get
			{
				return _device.SupportedPrintExtensions;
			}
		}

		/// <summary>
		/// The first matching flag wins, checked in this order: Individual, IndividualReject,
		/// Sequenced, SequencedReject, Individual31. If several flags are set, later ones are
		/// ignored, and NotSet is returned when none match.
		/// </summary>
		private static OperatingMode MapAutoloaderMode(PoINT.Net.Flags.AutoloaderMode autoloaderMode)
		{
			OperatingMode mode = OperatingMode.NotSet;
			// Each test requires every bit of the named flag to be present. A composite flag value
			// therefore also matches an earlier, simpler flag when its bits overlap.
			if ((autoloaderMode & PoINT.Net.Flags.AutoloaderMode.IndividualNoReject) == PoINT.Net.Flags.AutoloaderMode.IndividualNoReject)
			{
				mode = OperatingMode.IndividualNoReject;
			}
			else if ((autoloaderMode & PoINT.Net.Flags.AutoloaderMode.IndividualReject) == PoINT.Net.Flags.AutoloaderMode.IndividualReject)
			{
				mode = OperatingMode.IndividualReject;
			}
			else if ((autoloaderMode & PoINT.Net.Flags.AutoloaderMode.SequentiellNoReject) == PoINT.Net.Flags.AutoloaderMode.SequentiellNoReject)
			{
				mode = OperatingMode.SequentiellNoReject;
			}
			else if ((autoloaderMode & PoINT.Net.Flags.AutoloaderMode.SequentiellReject) == PoINT.Net.Flags.AutoloaderMode.SequentiellReject)
			{
				mode = OperatingMode.SequentiellReject;
			}
			else if ((autoloaderMode & PoINT.Net.Flags.AutoloaderMode.Individual3To1) == PoINT.Net.Flags.AutoloaderMode.Individual3To1)
			{
				mode = OperatingMode.Individual3To1;
			}

			return mode;
		}

		/// <summary>
		/// Translator method form autoloader constants.
		/// </summary>
		/// <param name="autoloaderType">the constant to map</param>
		/// <returns>the mapped enumeration or AutoloaderType.Unknown if constant iy not mappable</returns>
		internal static AutoloaderType MapAutoloaderType(PoINT.Net.Enums.AutoloaderType autoloaderType)
		{
			AutoloaderType result = AutoloaderType.Unknown;
			// Any constant without a case here, including values added later to the source enum,
			// falls through to Unknown.
			switch (autoloaderType)
			{
				case PoINT.Net.Enums.AutoloaderType.Unknown:
					result = AutoloaderType.Unknown;
					break;
				case PoINT.Net.Enums.AutoloaderType.LSK_Delta3:
					result = AutoloaderType.LSK_Delta3;
					break;
				case PoINT.Net.Enums.AutoloaderType.LSK_Delta5:
					result = AutoloaderType.LSK_Delta5;
					break;
				case PoINT.Net.Enums.AutoloaderType.LSK_Delta7:
					result = AutoloaderType.LSK_Delta7;
					break;
				case PoINT.Net.Enums.AutoloaderType.LSK_DiscJet3:
					result = AutoloaderType.LSK_DiscJet3;
					break;
				case PoINT.Net.Enums.AutoloaderType.LSK_DiscJet4:
					result = AutoloaderType.LSK_DiscJet4;
					break;
				case PoINT.Net.Enums.AutoloaderType.LSK_DiscJet7:
					result = AutoloaderType.LSK_DiscJet7;
					break;
				case PoINT.Net.Enums.AutoloaderType.LSK_EagleBus:
					result = AutoloaderType.LSK_EagleBus;
					break;
				case PoINT.Net.Enums.AutoloaderType.LSK_Gamma2:
					result = AutoloaderType.LSK_Gamma2;
					break;
				case PoINT.Net.Enums.AutoloaderType.LSK_Gamma4:
					result = AutoloaderType.LSK_Gamma4;
					break;
				case PoINT.Net.Enums.AutoloaderType.LSK_Gamma8:
					result = AutoloaderType.LSK_Gamma8;
					break;
				case PoINT.Net.Enums.AutoloaderType.LSK_Shuttle:
					result = AutoloaderType.LSK_Shuttle;
					break;
				case PoINT.Net.Enums.AutoloaderType.LSK_OmegaPro:
					result = AutoloaderType.LSK_OmegaPro;
					break;
				case PoINT.Net.Enums.AutoloaderType.Pelbevan_RobotChamp7:
					result = AutoloaderType.Pelbevan_RobotChamp7;
					break;
				case PoINT.Net.Enums.AutoloaderType.Pelbevan_Samurai2:
					result = AutoloaderType.Pelbevan_Samurai2;
					break;
				case PoINT.Net.Enums.AutoloaderType.Pelbevan_Samurai4:
					result = AutoloaderType.Pelbevan_Samurai4;
					break;
				case PoINT.Net.Enums.AutoloaderType.Pelbevan_Samurai8:
					result = AutoloaderType.Pelbevan_Samurai8;
					break;
				case PoINT.Net.Enums.AutoloaderType.Pelbevan_WP55T:
					result = AutoloaderType.Pelbevan_WP55T;
					break;
				case PoINT.Net.Enums.AutoloaderType.Pelbevan_WP55B:
					result = AutoloaderType.Pelbevan_WP55B;
					break;
				case PoINT.Net.Enums.AutoloaderType.Pelbevan_WP3100:
					result = AutoloaderType.Pelbevan_WP3100;
					break;
				case PoINT.Net.Enums.AutoloaderType.Trace_APS:
					result = AutoloaderType.Trace_APS;
					break;
				case PoINT.Net.Enums.AutoloaderType.Trace_PW4:
					result = AutoloaderType.Trace_PW4;
					break;
				case PoINT.Net.Enums.AutoloaderType.Trace_PS4:
					result = AutoloaderType.Trace_PS4;
					break;
				case PoINT.Net.Enums.AutoloaderType.Primera_DP_II:
					result = AutoloaderType.Primera_DP_II;
					break;
				case PoINT.Net.Enums.AutoloaderType.Primera_DP_PRO:
					result = AutoloaderType.Primera_DP_PRO;
					break;
				// PRIMERA_DP_XP maps to Primera_DP_XRP and PRIMERA_DP_PRO_X maps to
				// Primera_DP_PRO_XI; the two enum names do not correspond one to one.
				case PoINT.Net.Enums.AutoloaderType.Primera_DP_XRP:
					result = AutoloaderType.Primera_DP_XRP;
					break;
				case PoINT.Net.Enums.AutoloaderType.Primera_DP_XR:
					result = AutoloaderType.Primera_DP_XR;
					break;
				case PoINT.Net.Enums.AutoloaderType.Primera_DP_4100:
					result = AutoloaderType.Primera_DP_4100;
					break;
				case PoINT.Net.Enums.AutoloaderType.Primera_DP_PRO_XI:
					result = AutoloaderType.Primera_DP_PRO_XI;
					break;
				case PoINT.Net.Enums.AutoloaderType.LSK_Delta7PC:
					result = AutoloaderType.LSK_Delta7PC;
					break;
				case PoINT.Net.Enums.AutoloaderType.Trace_PW2:
					result = AutoloaderType.Trace_PW2;
					break;
				case PoINT.Net.Enums.AutoloaderType.Trace_PS2:
					result = AutoloaderType.Trace_PS2;
					break;
				case PoINT.Net.Enums.AutoloaderType.LSK_Alpha:
					result = AutoloaderType.LSK_Alpha;
					break;
				case PoINT.Net.Enums.AutoloaderType.Rimage_Manual:
					result = AutoloaderType.Rimage_Manual;
					break;
				case PoINT.Net.Enums.AutoloaderType.Rimage_2000i:
					result = AutoloaderType.Rimage_2000i;
					break;
				case PoINT.Net.Enums.AutoloaderType.AllProSol_Apollo:
					result = AutoloaderType.AllProSol_Apollo;
					break;
				case PoINT.Net.Enums.AutoloaderType.CopyPro_MiniMax:
					result = AutoloaderType.CopyPro_MiniMax;
					break;
				case PoINT.Net.Enums.AutoloaderType.ADR_Cyclone:
					result = AutoloaderType.ADR_Cyclone;
					break;
				default: return result;
			}
			return result;
		}
	}
}
