using System;
using System.Runtime.InteropServices;
using PoINT.AVSDK.Base;

namespace PoINT.AVSDK
{
	
	/// <summary>Encapsulates the VideoCD options used when creating a VideoCD image.</summary>
	public class VideoCDVolumeOptions : VolumeOptions
	{
		#region Private Fields

		/// <summary>
		/// Native options struct passed by ref to the SDK when the volume is created; the
		/// properties below read and write its FSO fields directly.
		/// </summary>
		private avVolOptions_VideoCD m_volumeOptions;

		#endregion

		#region Constructors

		public VideoCDVolumeOptions( avVolFormat volumeFormat )
		{
			Init( volumeFormat );
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Only the VideoCD and Super VideoCD formats listed are accepted; any other format,
		/// including DVD ones, throws ArgumentException before the struct is built.
		/// </summary>
		private void Init( avVolFormat videoCDFormat )
		{
			// Make sure a valid video CD format.
			if( videoCDFormat != avVolFormat.avVF_VCD11 && 
				videoCDFormat != avVolFormat.avVF_VCD20 &&
				videoCDFormat != avVolFormat.avVF_VCDRAW &&
				videoCDFormat != avVolFormat.avVF_SVCD10 &&
				videoCDFormat != avVolFormat.avVF_SVCDRAW &&
				videoCDFormat != avVolFormat.avVF_XSVCD10 &&
				videoCDFormat != avVolFormat.avVF_XVCD20 )
				throw new ArgumentException( "videoCDFormat" );

			m_volumeOptions = new avVolOptions_VideoCD();
			// StructLength must hold the marshalled size of the struct, not the managed size, so
			// the native side can tell which layout it was given.
			m_volumeOptions.StructLength = (uint) Marshal.SizeOf( m_volumeOptions.GetType() );
			m_volumeOptions.Format = videoCDFormat;
			m_volumeOptions.FSO.Catalog = new char[14];
		}

		#endregion

		#region Public Properties

		/// <summary>The size of the volume set. The default is 1.</summary>
		public uint VolumeSetSize
		{
			get{	return m_volumeOptions.FSO.VolumeSetSize; }
			set{ m_volumeOptions.FSO.VolumeSetSize = value; }
		}

		/// <summary>The number of the volume in the set. The default is 1.</summary>
		public uint VolumeSetSequenceNo
		{
			get{	return m_volumeOptions.FSO.VolumeSetSequenceNo; }
			set{ m_volumeOptions.FSO.VolumeSetSequenceNo = value; }
		}

		/// <summary>Volume Set Id.</summary>
		public string VolumeSetId
		{
			get{	return m_volumeOptions.FSO.VolumeSetId; }
			set{ m_volumeOptions.FSO.VolumeSetId = value; }
		}

		/// <summary>Volume Id.</summary>
		public string VolumeId
		{
			get{	return m_volumeOptions.FSO.VolumeId; }
			set{ m_volumeOptions.FSO.VolumeId = value; }
		}

		/// <summary>The Catalog Number - Similar to UPC bar codes. String[12].</summary>
		public string Catalog
		{
			// Unused trailing slots are NUL, so they are trimmed off before the string is
			// returned.
			get { return new string( m_volumeOptions.FSO.Catalog ).TrimEnd( '\0' ); }
			// Copies at most as many characters as the fixed Catalog array holds; extra characters
			// are dropped and a shorter value leaves the old tail in place, so setting "123" after
			// "123456789012" reads back as "123456789012". A null value throws.
			set { value.CopyTo( 0, m_volumeOptions.FSO.Catalog, 0, Math.Min( value.Length, m_volumeOptions.FSO.Catalog.Length ) ); }
		}

		/// <summary>Allows the track list id to start at 2 (needed for title segment composition of interactive titles).</summary>
		public bool VolumeSetStartNextAtListId2
		{
			get { return m_volumeOptions.FSO.VolumeSetStartNextAtListId2; }
			set{ m_volumeOptions.FSO.VolumeSetStartNextAtListId2 = value; }
		}

		/// <summary>Allow the track list to start at Track 3 (needed when application data has been written between the 2 first tracks).</summary>
		public bool VolumeSetStartNextAtTrack3
		{
			get { return m_volumeOptions.FSO.VolumeSetStartNextAtTrack3; }
			set{ m_volumeOptions.FSO.VolumeSetStartNextAtTrack3 = value; }
		}

		/// <summary>Creates a Joliet filesystem (clear file names beyond eight.three).</summary>
		public bool EnableJolietFileSystem
		{
			get { return m_volumeOptions.FSO.EnableJolietFileSystem; }
			set{ m_volumeOptions.FSO.EnableJolietFileSystem = value; }
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// An empty or null tmpPath uses the plain create call; otherwise the SDK is given a temp
		/// path to work in. A zero handle means failure and is checked by the caller.
		/// </summary>
		internal override IntPtr CreateVolume( IntPtr hWnd, ref avErr err, string tmpPath )
		{
			IntPtr avVolH = IntPtr.Zero;

			// Create the new volume.
			if( string.IsNullOrEmpty( tmpPath ) )
				avVolH = AvVolume.AvVolCreate( hWnd, ref err, ref m_volumeOptions );
			else
				avVolH = AvVolume.AvVolCreateFromOptions( hWnd, ref err, ref m_volumeOptions, tmpPath, true );

			// Return the handle to the new volume.
			return avVolH;
		}

		#endregion
	}

}
