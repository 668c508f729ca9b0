using System;
using System.Runtime.InteropServices;
using PoINT.AVSDK.Base;

namespace PoINT.AVSDK
{
	/// <summary>Base of the options a volume is created from.</summary>
	public abstract class VolumeOptions
	{
		/// <summary>
		/// Each kind of options passes its own native structure; a zero handle means failure and
		/// err holds the reason.
		/// </summary>
		internal abstract IntPtr CreateVolume( IntPtr hWnd, ref avErr err, string tmpPath );
	}

	/// <summary>Encapsulates the options used when creating a data volume.</summary>
	public class DataVolumeOptions : VolumeOptions
	{
		private avVolOptions_Data m_volumeOptions;

		public DataVolumeOptions( avVolFormat volumeFormat )
		{
			m_volumeOptions = new avVolOptions_Data();
			m_volumeOptions.StructLength = (uint) Marshal.SizeOf( m_volumeOptions.GetType() );
			m_volumeOptions.Format = volumeFormat;
		}

		/// <summary>The file systems written to the volume.</summary>
		public avFileSystems FileSystems
		{
			get{ return m_volumeOptions.FSO.FileSystems; }
			set{ m_volumeOptions.FSO.FileSystems = value; }
		}

		/// <summary>Volume Id.</summary>
		public string VolumeId
		{
			get{ return m_volumeOptions.FSO.VolumeId; }
			set{ m_volumeOptions.FSO.VolumeId = value; }
		}

		internal override IntPtr CreateVolume( IntPtr hWnd, ref avErr err, string tmpPath )
		{
			if( string.IsNullOrEmpty( tmpPath ) )
				return AvVolume.AvVolCreate( hWnd, ref err, ref m_volumeOptions );

			return AvVolume.AvVolCreateFromOptions( hWnd, ref err, ref m_volumeOptions, tmpPath, false );
		}
	}

	/// <summary>Encapsulates the options used when creating an audio CD or a disc image volume.</summary>
	public class ImageVolumeOptions : VolumeOptions
	{
		private avVolOptions_Image m_volumeOptions;

		/// <summary>An audio CD volume.</summary>
		public ImageVolumeOptions() : this( avVolFormat.avVF_CDDA )
		{
		}

		public ImageVolumeOptions( avVolFormat volumeFormat )
		{
			m_volumeOptions = new avVolOptions_Image();
			m_volumeOptions.StructLength = (uint) Marshal.SizeOf( m_volumeOptions.GetType() );
			m_volumeOptions.Format = volumeFormat;
		}

		internal override IntPtr CreateVolume( IntPtr hWnd, ref avErr err, string tmpPath )
		{
			if( string.IsNullOrEmpty( tmpPath ) )
				return AvVolume.AvVolCreate( hWnd, ref err, ref m_volumeOptions );

			return AvVolume.AvVolCreateFromOptions( hWnd, ref err, ref m_volumeOptions, tmpPath, false );
		}
	}
}
