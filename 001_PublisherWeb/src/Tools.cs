using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Net;
using PoINT.Net;
using PoINT.Net.Enums;
using PoINT.Net.Flags;
using System.Web.UI.WebControls;

namespace Publisher.Web
{
	/// <summary>
	/// Aggregates some basic helper methods used in this application.
	/// </summary>
	public class Tools
    {
        /// <summary>
        /// Forbids creation of Tools instances.
        /// </summary>
        private Tools()
        {
        }

        /// <summary>
        /// Removes the domain name from the given user name.
        /// </summary>
        /// <param name="userName">The user name to check in the domain\user format.</param>
        /// <returns>The use name in the user format if the original one was in the domain\user format, the original name otherwise.</returns>
        public static string GetUserNameWithoutDomain(string userName)
        {
            // Only the last backslash counts. A trailing backslash leaves the name unchanged, so
            // the result is never empty because of a trailing backslash.
            int pos = userName.LastIndexOf("\\");
            if (pos > -1 && pos + 1 < userName.Length)
            {
                userName = userName.Substring(pos + 1);
            }

            return userName;
        }

        /// <summary>
        /// Returns the product version as a string.
        /// </summary>
        public static string ProductVersion
        {
            get
            {
                string productVersion = null;

                try
                {
                    Assembly assem = Assembly.GetExecutingAssembly();
                    AssemblyName assemName = assem.GetName();
                    productVersion = assemName.Version.ToString();
                }
                catch (Exception)
                {
                }
                
                return productVersion;
            }
        }

		/// <summary>
		/// Returns the supported print extensions from the server.
		/// </summary>
		/// <param name="connection">The point connection.</param>
		/// <returns>The system defined print extensions.</returns>
		public static List<string> GetSupportedPrintExtensionsFromServer(IConnection connection)
		{
			List<string> supportedExtensions = new List<string>();

			if (connection != null)
			{
				try
				{
					// Browse our efficient output devices.
					// Get the supported print format they can process.
					// Aggregate them into one list.
					foreach (IProductionUnit unit in connection.ProductionUnits)
					{
						if (unit.Device != null)
						{
							supportedExtensions.AddRange(unit.Device.SupportedPrintExtensions);
						}
					}

					// Set the dot before each extension.
					for (int nIndex = 0; nIndex < supportedExtensions.Count; nIndex++)
					{
						if (!supportedExtensions[nIndex].StartsWith("."))
						{
							supportedExtensions[nIndex] = "." + supportedExtensions[nIndex];
						}
					}
				}
				catch (Exception)
				{
					// Don't care if we cannot retrieve the supported devices and extensions.
					// Returns an empty list.
				}
			}

			return supportedExtensions;
		}

		/// <summary>
		/// Retrieves the verification mode from its UI representation.
		/// </summary>
		/// <param name="dropDownList">The list of verification modes.</param>
		/// <returns>A verification mode flag.</returns>
		public static JobFlags GetVerficationModeFromList(DropDownList dropDownList)
		{
			JobFlags jobFlags = JobFlags.NotSet;

			int verification;
			if (Int32.TryParse(dropDownList.SelectedValue, out verification))
			{
				switch ((VerificationModes)verification)
				{
					case VerificationModes.Disabled:
						break;

					case VerificationModes.Verification:
						jobFlags |= JobFlags.Verification;
						break;

					case VerificationModes.FastMediaCheck:
						jobFlags |= JobFlags.FastMediaCheck;
						break;

					case VerificationModes.FullMediaCheck:
						jobFlags |= JobFlags.FullMediaCheck;
						break;

					default:
						break;
				}
			}

			return jobFlags;
		}

		/// <summary>
		/// Returns whether or not a MediaTypeItem is in a list of media types.
		/// </summary>
		/// <param name="mediaItem">The media item to look for.</param>
		/// <param name="mediaTypeList">The media type list to inspect.</param>
		/// <returns>True if the media item was found, False otherwise.</returns>
		public static bool IsMediaTypeInDefaultList(MediaItem mediaItem, MediaType[] mediaTypeList)
		{
			bool res = false;

			foreach (MediaType mediaType in mediaTypeList)
			{
				// The type must match for sure.
				// Some server may advertise supported medias with capacities in MB instead of sectors.
				// E.g. for example a double double sided DVD58 will hsv the same capacity in MB as a single sided DVDR9
				// We cannot take care of this problem.
				// If anybody uses such media... they're out of luck until POINT manages to find some differences in
				// the supported capacities.
				if ((mediaType.Type & mediaItem.PPMediaType) > 0)
				{
					// Check on capacities since capacitie as well as the corresponding defect capacities are acceptable.
					if (mediaType.Capacity == mediaItem.Capacity || mediaType.Capacity == mediaItem.DefectCapacity)
					{
						res = true;
						break;
					}
				}
			}

			return res;
		}

        /// <summary>
        /// Retrieves supported medias from the server.
        /// </summary>
        /// <param name="connection">The point connection.</param>
        /// <returns>The media types of the automatic and manual bins.</returns>
        public static MediaType[] GetDefaultMediaTypeListFromServer(IConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            
            List<MediaType> mediaTypeList = new List<MediaType>();
            
            foreach (IProductionUnit unit in connection.ProductionUnits)
            {
                if (unit.Device != null)
                {
                    foreach (Bin bin in unit.Device.Bins)
                    {
                        // Only automatic and manual input bins describe loadable media; other bin
                        // types are skipped.
                        if (bin != null && (bin.Type == BinTypes.Import || bin.Type == BinTypes.ImportExport))
                        {
                            mediaTypeList.Add(bin.MediaType);
                        }
                    }
                }
            }

            return mediaTypeList.ToArray();
        }
        
        /// <summary>
		/// Checks whether or not a media item is supported by the available devices.
		/// </summary>
		/// <param name="mediaItem">The media item to check.</param>
		/// <param name="connection">The point connection.</param>
		/// <returns>True if a media item is supported, False otherwise.</returns>
		public static bool IsMediaTypeSupported(MediaItem mediaItem, IConnection connection)
		{
			bool bRes = false;

			if (mediaItem != null && connection != null)
			{
				foreach (IProductionUnit unit in connection.ProductionUnits)
				{
					if (unit.Device != null)
					{
						foreach (MediaType mediaType in unit.Device.Capacities)
						{
							// Unlike IsMediaTypeInDefaultList, this needs an exact type match and
							// the nominal capacity only.
							bRes = (mediaItem.PPMediaType == mediaType.Type && mediaItem.Capacity == mediaType.Capacity);
							if (bRes)
							{
								break;
							}
						}
					}
					if (bRes)
					{
						break;
					}
				}
			}

			return bRes;
		}

		/// <summary>
		/// Checks is advanced verification is supported by at least one device.
		/// </summary>
		/// <param name="connection">The point connection.</param>
		/// <returns>True if one device can perform advanced verification, False otherwise.</returns>
		public static bool IsAdvancedVerificationSupported(IConnection connection)
		{
			bool bRes = false;

			// Unlike the other helpers, this one does not check for a null connection and throws
			// when given one.
			foreach (IProductionUnit unit in connection.ProductionUnits)
			{
				if (unit.Device != null && unit.Device.IsAdvancedVerificationSupported)
				{
					bRes = true;
					break;
				}
			}

			return bRes;
		}

		/// <summary>
		/// Checks whether at least one sorter bin is available on the device.
		/// </summary>
		/// <param name="connection">The PoINT connection.</param>
		/// <returns>True if at least one sorter is available, False otherwise.</returns>
		public static bool IsSorterBinAvailable(IConnection connection)
		{
			bool bRes = false;

			foreach (IProductionUnit unit in connection.ProductionUnits)
			{
				if (unit.Device != null)
				{
					foreach (Bin bin in unit.Device.Bins)
					{
						if (bin != null && bin.Type == BinTypes.Sorter)
						{
							bRes = true;
							break;
						}
					}
				}
				if (bRes)
				{
					break;
				}
			}

			return bRes;
		}

		/// <summary>
		/// Returns the default verification mode from the server.
		/// </summary>
		/// <param name="connection">The PoINT connection.</param>
		/// <returns>The verification mode.</returns>
		public static JobFlags GetDefaultVerificationOptions(IConnection connection)
		{
			if (connection == null)
			{
				throw new ArgumentNullException("connection");
			}
			
			JobFlags verificationMode = JobFlags.NotSet;

			try
			{
				IProductionUnit[] units = connection.ProductionUnits;
				if (units.Length > 0)
				{
					// Only the first production unit's defaults are used.
					DefaultInfo info = units[0].DefaultInfo;
					verificationMode = info.Flags;

					// Clear session specific flags:
					verificationMode &= ~JobFlags.JOB_FLG_DELETE_FILES;
					verificationMode &= ~JobFlags.JOB_FLG_USE_CACHE;
				}
			}
			catch (Exception)
			{
			}
			
			return verificationMode;
		}

        /// <summary>
        /// Returns a media item from its ID.
        /// </summary>
        /// <param name="mediaTypeId">The media type id.</param>
        /// <returns>The media item if any was found, null otherwise.</returns>
        internal static MediaItem GetMediaItemById(int mediaTypeId)
        {
            MediaItem mediaItemFound = null;

            foreach (MediaItem mediaItem in MediaItem.MediaItemList)
            {
                if (mediaItem.Id == mediaTypeId)
                {
                    mediaItemFound = mediaItem;
                    break;
                }
            }

            return mediaItemFound;
        }

        /// <summary>
        /// Returns the machine name from the client address given by the server.
        /// </summary>
        /// <returns>The host name if it could be resolved, null otherwise.</returns>
        public static string GetMachineNameFromRequest(string userHostAddress)
        {
            string hostName = null;

            if (!string.IsNullOrEmpty(userHostAddress))
            {
                try
                {
                    // The address must be a literal IP. Parse and reverse lookup failures both
                    // return null.
                    IPHostEntry entry = Dns.GetHostEntry(IPAddress.Parse(userHostAddress));
                    hostName = entry.HostName;
                }
                catch (Exception)
                {
                }
            }

            return hostName;
        }

        /// <summary>
        /// Returns a DateTime from a FILETIME obtained through HttpPostedFile signatures.
        /// </summary>
        /// <param name="fileTime">The file time field.</param>
        /// <returns>The date time.</returns>
        public static DateTime MapFileTimeToDateTime(long fileTime)
        {
            DateTime dateTime = DateTime.MinValue;

            // Zero means no time was supplied and gives DateTime.MinValue.
            if (fileTime != 0)
            {
                // This is the number of 100 ns ticks between 1601 and the Unix epoch. The input
                // counts seconds since 1970, so 1 becomes 1970-01-01 00:00:01 UTC.
                long fileTimeBase = 116444736000000000;
                long lastWriteTicks = (10000000 * fileTime) + fileTimeBase;
                dateTime = DateTime.FromFileTimeUtc(lastWriteTicks);
            }

            return dateTime;
        }
    }
}
