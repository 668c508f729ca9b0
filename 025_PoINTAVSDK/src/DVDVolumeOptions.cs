using System;
using System.Runtime.InteropServices;
using PoINT.AVSDK.Base;

namespace PoINT.AVSDK
{
	/// <summary>Encapsulates the DVD options used when creating a DVD image.</summary>
	public class DVDVolumeOptions : VolumeOptions
	{
		#region Private Fields

		/// <summary>
		/// Native DVD options struct passed by ref to the SDK at creation; all properties below map
		/// onto its FSO fields.
		/// </summary>
		private avVolOptions_DVD m_volumeOptions;

		#endregion

		#region Constructors

		/// <summary>Initializes the new DVDVolume instance.</summary>
		public DVDVolumeOptions( avVolFormat volumeFormat )
		{
			Init( volumeFormat );
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Only the DVD-Video and DVD-Audio formats listed are accepted; anything else throws
		/// ArgumentException.
		/// </summary>
		private void Init( avVolFormat dvdFormat )
		{
			// Make sure it's a valid format.
			switch( dvdFormat )
			{
				case avVolFormat.avVF_DVDV11:
				case avVolFormat.avVF_DVDVRAW:
				case avVolFormat.avVF_DVDVRAWEDIT:
				case avVolFormat.avVF_DVDA10:
				case avVolFormat.avVF_DVDARAW:
					break;
				default:
					throw new ArgumentException( "dvdFormat" );
			}

			// Create and init the variable.
			m_volumeOptions = new avVolOptions_DVD();
			// The native side reads StructLength to know the marshalled struct size, so it must be
			// set before any SDK call.
			m_volumeOptions.StructLength = (uint) Marshal.SizeOf( m_volumeOptions.GetType() );
			m_volumeOptions.Format = dvdFormat;
			// Unlike the VideoCD options, a DVD volume gets a default Volume Id built from the
			// local creation time.
			m_volumeOptions.FSO.VolumeId = GetDefaultVolumeString();
			m_volumeOptions.FSO.Catalog = new char[14];
		}

		/// <summary>
		/// Produces the form "yyyy/MM/dd HH:mm", for example 2024/03/07 09:05, using local time.
		/// </summary>
		private static string GetDefaultVolumeString()
		{
			// Create the string.
			return string.Format( "{0:yyyy}/{0:MM}/{0:dd} {0:HH}:{0:mm}", DateTime.Now );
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
			get { return new string( m_volumeOptions.FSO.Catalog ).TrimEnd( '\0' ); }
			// Copies at most the length of the fixed Catalog array; a shorter value does not clear
			// leftover characters from an earlier one, and null throws.
			set { value.CopyTo( 0, m_volumeOptions.FSO.Catalog, 0, Math.Min( value.Length, m_volumeOptions.FSO.Catalog.Length ) ); }
		}

		/// <summary>Block alignment is not done.</summary>
		public bool DisableBlockAlignment
		{
			get{ return m_volumeOptions.FSO.DisableBlockAlignment; }
			set{ m_volumeOptions.FSO.DisableBlockAlignment = value; }
		}

		/// <summary>Don't generate an address node.</summary>
		public bool DisableAddressCorrection
		{
			get{ return m_volumeOptions.FSO.DisableAddressCorrection; }
			set{ m_volumeOptions.FSO.DisableAddressCorrection = value; }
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
		/// A null or empty tmpPath selects the plain create call; a zero handle returned means
		/// failure and is reported by the caller.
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
