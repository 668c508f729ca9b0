using System;
using System.Runtime.InteropServices;
using PoINT.AVSDK.Base;

namespace PoINT.AVSDK.IO
{
	/// <summary>
	/// A file, folder or track that is added to a volume or was found on it.
	/// </summary>
	public abstract class AvVolumeObject
	{
		/// <summary>
		/// Value-type struct; the setters below change this instance's copy only.
		/// </summary>
		private avAddObject m_addObject;
		private avFileAttributes m_attributes;
		private ulong m_size;
		private DateTime m_lastWriteTime;

		protected AvVolumeObject()
		{
			m_addObject = new avAddObject();
			m_addObject.StructLength = (uint) Marshal.SizeOf( m_addObject.GetType() );
		}

		protected AvVolumeObject( string sourcePath ) : this()
		{
			m_addObject.SourcePath = sourcePath;
		}

		/// <summary>Takes over the paths, name and action of another object.</summary>
		protected AvVolumeObject( AvVolumeObject volumeObject )
		{
			if( volumeObject == null )
				throw new ArgumentNullException( "volumeObject" );

			m_addObject = volumeObject.m_addObject;
		}

		/// <summary>An object found on a volume: the name on the volume and where it came from.</summary>
		protected AvVolumeObject( avFindInfo findInfo, string sourcePath ) : this( sourcePath )
		{
			m_addObject.DestName = findInfo.cFileName;
			m_attributes = (avFileAttributes) findInfo.dwFileAttributes;
			m_size = ((ulong) findInfo.nFileSizeHigh << 32) | findInfo.nFileSizeLow;
			m_lastWriteTime = DateTime.FromFileTime( ((long) findInfo.ftLastWriteTime.dwHighDateTime << 32) | findInfo.ftLastWriteTime.dwLowDateTime );
		}

		/// <summary>Adds the object to the volume; false means failure and err holds the reason.</summary>
		internal abstract bool Add( IntPtr hWnd, ref avErr err, IntPtr avVolHandle );

		/// <summary>Returns the native structure to pass by ref.</summary>
		protected avAddObject GetStruct()
		{
			return m_addObject;
		}

		/// <summary>The file or directory the object is read from.</summary>
		public string SourcePath
		{
			get{ return m_addObject.SourcePath; }
			set{ m_addObject.SourcePath = value; }
		}

		/// <summary>The directory on the volume; null for the root.</summary>
		public string DestinationPath
		{
			get{ return m_addObject.DestPath; }
			set{ m_addObject.DestPath = value; }
		}

		/// <summary>The name on the volume; null keeps the source name.</summary>
		public string DestinationName
		{
			get{ return m_addObject.DestName; }
			set{ m_addObject.DestName = value; }
		}

		/// <summary>What to do when the name exists on the volume.</summary>
		public avDupNameAction Action
		{
			get{ return m_addObject.Action; }
			set{ m_addObject.Action = value; }
		}

		public avFileAttributes Attributes
		{
			get{ return m_attributes; }
		}

		public ulong Size
		{
			get{ return m_size; }
		}

		public DateTime LastWriteTime
		{
			get{ return m_lastWriteTime; }
		}
	}

	/// <summary>A file added to a volume or found on it.</summary>
	public class AvFile : AvVolumeObject
	{
		public AvFile( string sourcePath ) : base( sourcePath )
		{
		}

		internal AvFile( avFindInfo findInfo, string sourcePath ) : base( findInfo, sourcePath )
		{
		}

		internal override bool Add( IntPtr hWnd, ref avErr err, IntPtr avVolHandle )
		{
			avAddObject addObject = GetStruct();
			return AvVolume.AvVolAddFileSub( hWnd, ref err, avVolHandle, ref addObject );
		}
	}

	/// <summary>A folder added to a volume, created on it or found on it.</summary>
	public class AvDirectory : AvVolumeObject
	{
		/// <summary>Adds what the source folder holds rather than the folder itself.</summary>
		private bool m_bContentsOnly;

		/// <summary>Creates an empty folder instead of adding one.</summary>
		private bool m_bCreate;

		public AvDirectory() : this( false )
		{
		}

		public AvDirectory( bool bContentsOnly )
		{
			m_bContentsOnly = bContentsOnly;
		}

		internal AvDirectory( AvVolumeObject volumeObject ) : base( volumeObject )
		{
			m_bCreate = true;
		}

		internal AvDirectory( avFindInfo findInfo, string sourcePath ) : base( findInfo, sourcePath )
		{
		}

		internal override bool Add( IntPtr hWnd, ref avErr err, IntPtr avVolHandle )
		{
			avAddObject addObject = GetStruct();

			if( m_bCreate )
				return AvVolume.AvVolCreateDirSub( hWnd, ref err, avVolHandle, ref addObject );

			if( m_bContentsOnly )
				return AvVolume.AvVolAddDirContentsSub( hWnd, ref err, avVolHandle, ref addObject );

			return AvVolume.AvVolAddDirSub( hWnd, ref err, avVolHandle, ref addObject );
		}
	}

	/// <summary>An audio file added to an audio CD volume as the next track.</summary>
	public class AvAudioTrack : AvVolumeObject
	{
		public AvAudioTrack( string sourcePath ) : base( sourcePath )
		{
		}

		internal override bool Add( IntPtr hWnd, ref avErr err, IntPtr avVolHandle )
		{
			avAudioTrackParam trackParam = new avAudioTrackParam();
			trackParam.StructLength = (uint) Marshal.SizeOf( trackParam.GetType() );
			trackParam.TP.Indices = new uint[98];

			// The library reads the track parameters from the file itself.
			if( !AvVolume.AvVolDetermineTrackParam( hWnd, ref err, SourcePath, ref trackParam ) )
				return false;

			// Track number 0 appends the track after the last one.
			return AvVolume.AvVolAddTrack( hWnd, ref err, avVolHandle, 0, SourcePath, ref trackParam );
		}
	}
}
