using PoINT.AVSDK.Base;
using PoINT.Net;
using PoINT.Net.Flags;

namespace Publisher.Web
{
	/// <summary>
	/// A media the site offers, with its capacity in sectors of 2048 bytes.
	/// </summary>
	public class MediaItem
	{
		/// <summary>
		/// The names the pages show for the media.
		/// </summary>
		public enum MediaTypeName
		{
			CD74,
			CD80,
			DVD_R_4_7GB,
			DVD_R_8_5GB,
			DVD_PLUS_R_4_7GB,
			DVD_PLUS_R_8_5GB,
			BD_R_25GB,
			BD_R_50GB,
			BD_RE_25GB,
			BD_RE_50GB
		}

		int _id;
		MediaTypeName _name;
		MediaTypes _ppMediaType;
		avMediaType _avMediaType;
		uint _capacity;
		uint _defectCapacity;

		/// <summary>
		/// The known media; the Id of each item is its position in this list.
		/// </summary>
		static MediaItem[] _mediaItemList =
		{
			new MediaItem(0, MediaTypeName.CD74, MediaTypes.CD_R, avMediaType.avMT_CdR, 333000, 0),
			new MediaItem(1, MediaTypeName.CD80, MediaTypes.CD_R, avMediaType.avMT_CdR, 359999, 0),
			new MediaItem(2, MediaTypeName.DVD_R_4_7GB, MediaTypes.DVD_R, avMediaType.avMT_DvdR, 2298496, 0),
			new MediaItem(3, MediaTypeName.DVD_R_8_5GB, MediaTypes.DVD_R_DL, avMediaType.avMT_DvdRDLSR, 4171712, 0),
			new MediaItem(4, MediaTypeName.DVD_PLUS_R_4_7GB, MediaTypes.DVD_PLUS_R, avMediaType.avMT_DvdPlusR, 2295104, 0),
			new MediaItem(5, MediaTypeName.DVD_PLUS_R_8_5GB, MediaTypes.DVD_PLUS_R_DL, avMediaType.avMT_DvdPlusRDL, 4173824, 0),
			new MediaItem(6, MediaTypeName.BD_R_25GB, MediaTypes.BD_RSR, avMediaType.avMT_BdRSR, 12219392, 11826176),
			new MediaItem(7, MediaTypeName.BD_R_50GB, MediaTypes.BD_RSR, avMediaType.avMT_BdRSR, 24438784, 23652352),
			new MediaItem(8, MediaTypeName.BD_RE_25GB, MediaTypes.BD_RAM, avMediaType.avMT_BdRam, 12219392, 11826176),
			new MediaItem(9, MediaTypeName.BD_RE_50GB, MediaTypes.BD_RAM, avMediaType.avMT_BdRam, 24438784, 23652352)
		};

		/// <summary>
		/// Constructs the MediaItem class.
		/// </summary>
		/// <param name="id">The id the pages use as list item value.</param>
		/// <param name="name">The display name.</param>
		/// <param name="ppMediaType">The PoINT media type.</param>
		/// <param name="avMediaType">The AVSDK media type.</param>
		/// <param name="capacity">The capacity in sectors.</param>
		/// <param name="defectCapacity">The capacity in sectors with defect management, 0 if the media has none.</param>
		private MediaItem(int id, MediaTypeName name, MediaTypes ppMediaType, avMediaType avMediaType, uint capacity, uint defectCapacity)
		{
			_id = id;
			_name = name;
			_ppMediaType = ppMediaType;
			_avMediaType = avMediaType;
			_capacity = capacity;
			_defectCapacity = defectCapacity;
		}

		/// <summary>
		/// Provides access to the known media.
		/// </summary>
		public static MediaItem[] MediaItemList
		{
			get
			{
				return _mediaItemList;
			}
		}

		/// <summary>
		/// Provides access to the id.
		/// </summary>
		public int Id
		{
			get
			{
				return _id;
			}
		}

		/// <summary>
		/// Provides access to the display name.
		/// </summary>
		public MediaTypeName GetMediaTypeName
		{
			get
			{
				return _name;
			}
		}

		/// <summary>
		/// Provides access to the PoINT media type.
		/// </summary>
		public MediaTypes PPMediaType
		{
			get
			{
				return _ppMediaType;
			}
		}

		/// <summary>
		/// Provides access to the AVSDK media type.
		/// </summary>
		public avMediaType AvMediaType
		{
			get
			{
				return _avMediaType;
			}
		}

		/// <summary>
		/// Provides access to the capacity in sectors.
		/// </summary>
		public uint Capacity
		{
			get
			{
				return _capacity;
			}
		}

		/// <summary>
		/// Provides access to the capacity in sectors with defect management.
		/// </summary>
		public uint DefectCapacity
		{
			get
			{
				return _defectCapacity;
			}
		}

		/// <summary>
		/// Returns the PoINT media type of a job on this media.
		/// </summary>
		public MediaType MediaType
		{
			get
			{
				return new MediaType(_ppMediaType, _capacity);
			}
		}
	}
}
