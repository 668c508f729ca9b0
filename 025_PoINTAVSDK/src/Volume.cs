using System; 
using System.Runtime.InteropServices;
using PoINT.AVSDK.Base;
using PoINT.AVSDK.Attributes;
using PoINT.AVSDK.IO;

namespace PoINT.AVSDK
{
	/// <summary>Represents a volume (a collection of files and/or folders).</summary>
	public class Volume : IDisposable
	{
		#region Private Fields
		/// <summary>
		/// Native volume handle; IntPtr.Zero means never created or already destroyed, and Dispose
		/// relies on this.
		/// </summary>
		private IntPtr m_avVolHandle;

		/// <summary>
		/// Passed to every SDK call; stays IntPtr.Zero unless the hWnd constructor is used.
		/// </summary>
		private IntPtr m_hWnd;

		private ImageOptions  m_imageOptions;

		private VolumeAttributes m_attributes;

		/// <summary>Indicates whether the device has been mounted.</summary>
		private bool _isMounted;

		private VolumeTitle m_volumeTitle;

		#endregion

		#region Constructors

		/// <summary>Initializes a new instance of Volume.</summary>
		/// <param name="volumeOptions">ISO9660, UDF, or DVD volume options used when creating a volume.</param>
		public Volume( VolumeOptions volumeOptions )
		{
			Init( IntPtr.Zero, volumeOptions, null );
		}

		/// <summary>Initializes a new instance of Volume.</summary>
		/// <param name="volumeOptions">ISO9660, UDF, or DVD volume options used when creating a volume.</param>
		/// <param name="tmpPath">Wish the SDK to create temp files.</param>
		public Volume( VolumeOptions volumeOptions, string tmpPath )
		{
			Init( IntPtr.Zero, volumeOptions, tmpPath );
		}

		/// <summary>Initializes a new instance of Volume.</summary>
		/// <param name="logPath">The log file.</param>
		/// <param name="tmpPath">Wish the SDK to create temp files.</param>
		public Volume( string logPath, string tmpPath )
		{
			// This constructor reloads a layout saved by SafeToDisc; m_hWnd is still zero here.
			avErr err = avErr.AVE_NO_ERROR;

			// Create the new volume.
			m_avVolHandle = AvVolume.AvVolCreateFromFile( m_hWnd, ref err, logPath, tmpPath, true, IntPtr.Zero );
			if( m_avVolHandle == IntPtr.Zero ) 
				Resources.ThrowAvException( MessageId.CreateVolFailed, err ); 
	
			// Initialize the is mounted flag.
			_isMounted = false;

			// Set attributes.
			m_attributes = new VolumeAttributes( m_hWnd, m_avVolHandle );

			// The image options that we will use.
			m_imageOptions = new ImageOptions( avImageType.avIT_Raw, avMediaType.avMT_CdR, uint.MaxValue, 359999 );
		}

		/// <summary>Initializes a new instance of Volume.</summary>
		/// <param name="hWnd">The window handle passed to the SDK.</param>
		/// <param name="volumeOptions">ISO9660, UDF, or DVD volume options used when creating a volume.</param>
		public Volume( IntPtr hWnd, VolumeOptions volumeOptions )
		{
			Init( hWnd, volumeOptions, null );
		}

		/// <summary>
		/// Shared by the options-based constructors; the options object only creates the handle and
		/// is not kept.
		/// </summary>
		private void Init( IntPtr hWnd, VolumeOptions volumeOptions, string tmpPath )
		{
			if( volumeOptions == null )
				throw new ArgumentNullException( "volumeOptions" );

			// Save the hwnd.
			m_hWnd = hWnd;

			avErr err = avErr.AVE_NO_ERROR;

			// Create the new volume.
			m_avVolHandle = volumeOptions.CreateVolume( m_hWnd, ref err, tmpPath );
			// A zero handle is the SDK failure signal; err holds the reason passed on to the
			// exception.
			if( m_avVolHandle == IntPtr.Zero ) 
				Resources.ThrowAvException( MessageId.CreateVolFailed, err ); 
	
			// Initialize the is mounted flag.
			_isMounted = false;

			// Set attributes.
			m_attributes = new VolumeAttributes( m_hWnd, m_avVolHandle );

			// The image options that we will use.
			m_imageOptions = new ImageOptions( avImageType.avIT_Raw, avMediaType.avMT_CdR, uint.MaxValue, 359999 );

		}

		#endregion

		#region Public Internal Methods

		internal IntPtr GetHandle()
		{
			return m_avVolHandle;
		}
	
		internal IntPtr GetHwnd()
		{
			return m_hWnd;
		}

		#endregion

		#region Public Methods

		/// <summary>Destroys the volume.</summary>
		public void Dispose()
		{
			Dispose( true );
		}

		/// <summary>
		/// Unmounts before destroying so the native handle is not freed while a device is still
		/// attached. The handle is zeroed afterwards so a second Dispose does nothing.
		/// </summary>
		protected virtual void Dispose( bool disposing )
		{
			// Zero = released already or has never been initialized. 
			if( m_avVolHandle != IntPtr.Zero )
			{
				
				// Destroy the volume.
				lock( this )
				{
					// If mounted try to unmount.
					if( IsDeviceMounted )
						Unmount();
						
					avErr err = avErr.AVE_NO_ERROR;
					AvVolume.AvVolDestroy( m_hWnd, ref err, m_avVolHandle );
					m_avVolHandle = IntPtr.Zero;
				}
			}
			
			// Only the explicit Dispose path suppresses finalisation; the class itself declares no
			// finalizer.
			if( disposing )
				GC.SuppressFinalize( this );
		}

		/// <summary>Adds an object to this volume.</summary>
		/// <param name="volumeObject">An object to add to the volume.</param>
		public void Add( AvVolumeObject volumeObject )
		{
			// Make sure something was passed.
			if( volumeObject == null )
				throw new ArgumentNullException( "volumeObject" );

			avErr err = avErr.AVE_NO_ERROR;

			// Add the file.
			if( !volumeObject.Add( m_hWnd, ref err, m_avVolHandle ) )
				Resources.ThrowAvException( MessageId.AddObjectFailed, err ); 
		}

		/// <summary>Creates a directory.</summary>
		/// <param name="volumeObject">The directory to create.</param>
		public void CreateDirectory( AvVolumeObject volumeObject )
		{
			// Make sure something was passed.
			if( volumeObject == null )
				throw new ArgumentNullException( "volumeObject" );

			avErr err = avErr.AVE_NO_ERROR;
			// Wraps the given object as a directory so it is added as a folder whatever kind was
			// passed.
			AvDirectory dir = new AvDirectory( volumeObject );

			// Add the file.
			if( !dir.Add( m_hWnd, ref err, m_avVolHandle ) )
				Resources.ThrowAvException( MessageId.DeleteDirFailed, err ); 

		}

		/// <summary>Deletes a directory.</summary>
		/// <param name="path">The path to the directory to delete.</param>
		public void DeleteDirectory( string path )
		{
			// Make sure something was passed.
			if( string.IsNullOrEmpty( path ) ) 
				throw new ArgumentNullException( "path" );

			avErr err = avErr.AVE_NO_ERROR;

			// Delete the directory.
			if( !AvVolume.AvVolDeleteDir( m_hWnd, ref err, m_avVolHandle, path ) )
				Resources.ThrowAvException( MessageId.DeleteDirFailed, err ); 
		}

		/// <summary>Deletes a file from this volume.</summary>
		/// <param name="path">The path to the file to delete.</param>
		public void DeleteFile( string path )
		{
			// Make sure something was passed.
			if( string.IsNullOrEmpty( path ) ) 
				throw new ArgumentNullException( "path" );

			avErr err = avErr.AVE_NO_ERROR;

			// Delete the file.
			if( !AvVolume.AvVolDeleteFile( m_hWnd, ref err, m_avVolHandle, path ) )
				Resources.ThrowAvException( MessageId.DeleteFileFailed, err ); 
		}

		/// <summary>Renames a file.</summary>
		/// <param name="sourcePath">The path to the file to rename.</param>
		/// <param name="destinationPath">The new name of the file.</param>
		public void RenameFile( string sourcePath, string destinationPath )
		{
			// Make sure something was passed.
			if( string.IsNullOrEmpty( sourcePath ) ) 
				throw new ArgumentNullException( "sourcePath" );

			// Make sure something was passed.
			if( string.IsNullOrEmpty( destinationPath ) ) 
				throw new ArgumentNullException( "destinationPath" );

			avErr err = avErr.AVE_NO_ERROR;

			// Rename the file.
			if( !AvVolume.AvVolRenameFile( m_hWnd, ref err, m_avVolHandle, sourcePath, destinationPath ) )
				Resources.ThrowAvException( MessageId.RenameFailed, err ); 
		}

		/// <summary>Renames a directory.</summary>
		/// <param name="sourcePath">The path to the directory to rename.</param>
		/// <param name="destinationPath">The new name of the directory.</param>
		public void RenameDir( string sourcePath, string destinationPath )
		{
			// Make sure something was passed.
			if( string.IsNullOrEmpty( sourcePath ) ) 
				throw new ArgumentNullException( "sourcePath" );

			// Make sure something was passed.
			if( string.IsNullOrEmpty( destinationPath ) ) 
				throw new ArgumentNullException( "destinationPath" );

			avErr err = avErr.AVE_NO_ERROR;

			// Rename the directory.
			if( !AvVolume.AvVolRenameDir( m_hWnd, ref err, m_avVolHandle, sourcePath, destinationPath ) )
				Resources.ThrowAvException( MessageId.RenameFailed, err ); 
		}

		/// <summary>Returns all file system objects in this volume.</summary>
		/// <returns>Files and folders in this volume.</returns>
		public FileSystemCollection GetFileSystemObjects() 
		{
			return GetCollection( "*", avDirDetail.avDD_FDDetail );
		}	

		/// <summary>Returns all files objects in this volume.</summary>
		/// <returns>Files in this volume.</returns>
		public FileSystemCollection GetFiles() 
		{
			return GetCollection( "*", avDirDetail.avDD_FOnlyDetail );
		}	

		/// <summary>Returns all directory objects in this volume.</summary>
		/// <returns>Directories in this volume.</returns>
		public FileSystemCollection GetDirectories() 
		{
			return GetCollection( "*", avDirDetail.avDD_DOnlyDetail );
		}	

		/// <summary>Returns matching file system objects in this volume.</summary>
		/// <param name="searchString">Wildcards and search criteria.</param>
		/// <returns>Files and folders that match a search criteria.</returns>
		public FileSystemCollection GetFileSystemObjects( string searchString ) 
		{
			return GetCollection( searchString, avDirDetail.avDD_FDDetail );
		}	

		/// <summary>Returns matching files in this volume.</summary>
		/// <param name="searchString">Wildcards and search criteria.</param>
		/// <returns>Files that match a search criteria.</returns>
		public FileSystemCollection GetFiles( string searchString ) 
		{
			return GetCollection( searchString, avDirDetail.avDD_FOnlyDetail );
		}	

		/// <summary>Returns matching directories in this volume.</summary>
		/// <param name="searchString">Wildcards and search criteria.</param>
		/// <returns>Folders that match a search criteria.</returns>
		public FileSystemCollection GetDirectories( string searchString ) 
		{
			return GetCollection( searchString, avDirDetail.avDD_DOnlyDetail );
		}	

		/// <summary>Returns all file system objects in this volume.</summary>
		/// <param name="bDetail">true to retain disc information such as Id and data type.</param>
		/// <returns>Files and folders in this volume.</returns>
		public FileSystemCollection GetFileSystemObjects( bool bDetail  ) 
		{
			return GetCollection( "*", (bDetail ? avDirDetail.avDD_FDDetail : avDirDetail.avDD_FD ));
		}	

		/// <summary>Returns all files objects in this volume.</summary>
		/// <param name="bDetail">true to retain disc information such as Id and data type.</param>
		/// <returns>Files in this volume.</returns>
		public FileSystemCollection GetFiles( bool bDetail  ) 
		{
			return GetCollection( "*", bDetail ? avDirDetail.avDD_FOnlyDetail  : avDirDetail.avDD_FOnly );
		}	

		/// <summary>Returns all directory objects in this volume.</summary>
		/// <param name="bDetail">true to retain disc information such as Id and data type.</param>
		/// <returns>Directories in this volume.</returns>
		public FileSystemCollection GetDirectories( bool bDetail  ) 
		{
			return GetCollection( "*", bDetail ? avDirDetail.avDD_DOnlyDetail :  avDirDetail.avDD_DOnly );
		}	

		/// <summary>Returns matching file system objects in this volume.</summary>
		/// <param name="searchString">Wildcards and search criteria.</param>
		/// <param name="bDetail">true to retain disc information such as Id and data type.</param>
		/// <returns>Files and folders that match a search criteria.</returns>
		public FileSystemCollection GetFileSystemObjects( string searchString, bool bDetail )
		{
			return GetCollection( searchString, bDetail ? avDirDetail.avDD_FDDetail : avDirDetail.avDD_FD );
		}	

		/// <summary>Returns matching files in this volume.</summary>
		/// <param name="searchString">Wildcards and search criteria.</param>
		/// <param name="bDetail">true to retain disc information such as Id and data type.</param>
		/// <returns>Files that match a search criteria.</returns>
		public FileSystemCollection GetFiles( string searchString, bool bDetail )
		{
			return GetCollection( searchString, bDetail ? avDirDetail.avDD_FOnlyDetail : avDirDetail.avDD_FOnly );
		}	

		/// <summary>Returns matching directories in this volume.</summary>
		/// <param name="searchString">Wildcards and search criteria.</param>
		/// <param name="bDetail">true to retain disc information such as Id and data type.</param>
		/// <returns>Folders that match a search criteria.</returns>
		public FileSystemCollection GetDirectories( string searchString, bool bDetail )
		{
			return GetCollection( searchString, bDetail ? avDirDetail.avDD_DOnlyDetail : avDirDetail.avDD_DOnly );
		}
	
		/// <summary>
		/// A null search string becomes empty; note that the no-argument overloads pass "*" instead
		/// of an empty string.
		/// </summary>
		private FileSystemCollection GetCollection( string searchString, avDirDetail detail  )
		{
			// Make sure we always have a valid string.
			if( string.IsNullOrEmpty( searchString ) )
				searchString = string.Empty;
	
			// Return the collection.
			FileSystemCollection items = new FileSystemCollection( m_hWnd, m_avVolHandle, searchString, detail ); 
			return items;
		}

		#endregion

		#region Public Properties

		/// <summary>The amount of space the volume uses.</summary>
		public uint UsedSpace
		{
			get
			{
				uint space = 0;
				avErr err = avErr.AVE_NO_ERROR;

				// Get the used space.
				space = AvVolume.AvVolGetUsedSpace( m_hWnd, ref err, m_avVolHandle );

				// Used space is returned directly, so the error code is the only failure signal
				// here.
				if( err != avErr.AVE_NO_ERROR )
					Resources.ThrowAvException( MessageId.GetUsedSpaceFailed, err ); 

				return space;
			}

		}

		/// <summary>The amount of user data space used by the volume.</summary>
		public uint UsedDataSpace
		{
			get
			{
				uint space = 0;
				avErr err = avErr.AVE_NO_ERROR;

				// Create the struct.
				avSpaceAndTimeInfo st = new avSpaceAndTimeInfo();
				st.StructLength = (uint) Marshal.SizeOf( st.GetType() );

				// Get the space information.
				if( !AvVolume.AvVolGetSpaceAndTimeInfo( m_hWnd, ref err, m_avVolHandle, ref st ) )
					Resources.ThrowAvException( MessageId.GetFreeSpaceFailed, err ); 

				// When used space reaches or exceeds the total, free space is subtracted to get
				// the data part; for example used 1000, total 900, free 100 gives 900. Otherwise
				// used space is returned as is.
				if( st.UsedSpace >= st.TotalSpace )
					space = st.UsedSpace - st.FreeSpace;
				else
					space = st.UsedSpace;

				return space;
			}

		}


		/// <summary>The amount of space the image has used so far.</summary>
		public uint UsedImageSpace
		{
			get
			{
				uint space = 0;

				// Get the native options.
				avImageOptions ops = m_imageOptions.GetStruct();

				avErr err = avErr.AVE_NO_ERROR;

				space = AvVolume.AvVolGetUsedImageSpace( m_hWnd, ref err, m_avVolHandle, ref ops );

				// A result of zero is treated as failure, so an empty image also throws.
				if( space == 0 )
					Resources.ThrowAvException( MessageId.GetUsedImagespaceFailed, err ); 

				return space;
			}

		}

		/// <summary>The amount of free space in the volume.</summary>
		public ulong FreeSpace
		{
			get
			{
				avErr err = avErr.AVE_NO_ERROR;

				// Create the struct.
				avSpaceAndTimeInfo st = new avSpaceAndTimeInfo();
				st.StructLength = (uint) Marshal.SizeOf( st.GetType() );

				// Get the free space.
				if( !AvVolume.AvVolGetSpaceAndTimeInfo( m_hWnd, ref err, m_avVolHandle, ref st ) )
					Resources.ThrowAvException( MessageId.GetFreeSpaceFailed, err ); 

				return st.FreeSpace;
			}
		}

		/// <summary>Gets the caller supplied image options.</summary>
		public ImageOptions ImageOptions
		{
			get{ return m_imageOptions; }
		}

		/// <summary>Gets information about the volume.</summary>
		public VolumeInfo VolumeInfo
		{
			get{ return new VolumeInfo( m_hWnd, m_avVolHandle ); }
		}

		/// <summary>Gets the attributes for the volume.</summary>
		public VolumeAttributes Attributes
		{
			get{ return m_attributes; }
		}

		/// <summary>Gets the volume title.</summary>
		public VolumeTitle Title
		{
			get 
			{
				// Created on first use and cached for the life of the volume.
				if( m_volumeTitle == null )
					m_volumeTitle = new VolumeTitle( m_hWnd, m_avVolHandle );
			
				return m_volumeTitle; 
			}
		}

		#endregion

		#region Public Mount Methods

		/// <summary>Mounts a virtual device.</summary>
		/// <param name="device">The device to mount.</param>
		public void Mount( Device device )
		{
			if( device == null )
				throw new ArgumentNullException( "device" );

			avErr err = avErr.AVE_NO_ERROR;

			// Mount virtual volume device.
			if( !AvVolume.AvVolMountDev( m_hWnd, ref err, m_avVolHandle, device.DeviceHandle ) )
				Resources.ThrowAvException( MessageId.MountDevFailed, err ); 

			// Set the mounted flag.
			_isMounted = true;
		}

		/// <summary>Unmounts the device.</summary>
		public void Unmount()
		{
			avErr err = avErr.AVE_NO_ERROR;

			// Unmount virtual volume device.
			if( !AvVolume.AvVolUnmountDev( m_hWnd, ref err, m_avVolHandle ) )
				Resources.ThrowAvException( MessageId.UnmountDevFailed, err ); 

			// Set the mounted flag.
			_isMounted = false;
		}

		#endregion

		#region Properties
	
		/// <summary>Indicates whether the device has been mounted.</summary>
		public bool IsDeviceMounted
		{
			get{ return _isMounted; }
		}
	
		#endregion

		#region Public Write Methods

		/// <summary>Writes the volume to an image file.</summary>
		/// <param name="path">The path to the image file to create.</param>
		/// <remarks>If you have enabled verification, the SDK will report an error and the file will not be written.</remarks>
		public void WriteImage( string path )
		{
			// Make sure something was passed.
			if( string.IsNullOrEmpty( path ) ) 
				throw new ArgumentNullException( "path" );
	
			avErr err = avErr.AVE_NO_ERROR;

			// Get the image options.
			avImageOptions iOps = m_imageOptions.GetStruct();

			// Write the image.
			if( !AvVolume.AvVolWriteToImage( m_hWnd, ref err, m_avVolHandle, path, ref iOps ) )
				Resources.ThrowAvException( MessageId.WriteImageFailed, err ); 
		}

		/// <summary>Writes the volume to an image file and copies it to a virtual disc.</summary>
		/// <param name="path">The path to the image file to create..</param>
		/// <param name="bFinalise">true to finalise the CD, false to leave the CD appendable (open).</param>
		/// <remarks>Mounts a device from an image file. This provides a more controlled way of copying from a image file that overwriting. This method will thrown an error if verification is enabled.</remarks>
		public void WriteVirtualDisc( string path, bool bFinalise )
		{
			// Make sure something was passed.
			if( string.IsNullOrEmpty( path ) ) 
				throw new ArgumentNullException( "path" );

			// Create a virtual device.
			Device virtualDevice = new Device( path, m_imageOptions );

			// Mount the virtual device.
			Mount( virtualDevice );

			try
			{
				// Write to the disk.
				WriteDisc( bFinalise );
			}
			finally
			{
				// Unmount the virtual device.
				Unmount();
			}
		}

		/// <summary>Writes this volume to the disc.</summary>
		/// <param name="bFinalise">true to finalise the CD, false to leave the CD appendable (open).</param>
		/// <remarks>For this method to function correctly you have mount a device and ensure the device is erased. If you have enabled verification, the SDK will report an error and the image will not be written.</remarks>
		public void WriteDisc( bool bFinalise )
		{	
			avErr err = avErr.AVE_NO_ERROR;

			// Create the CD.
			avLiaLoaType what = bFinalise ? avLiaLoaType.avLLT_CloseDisc : avLiaLoaType.avLLT_OpenNextSession;
				
			if( !AvVolume.AvVolWriteToDisc( m_hWnd, ref err, m_avVolHandle, what ) )
				Resources.ThrowAvException( MessageId.WriteDiscFailed, err ); 
		}

		/// <summary>Writes an disc to a disc..</summary>
		/// <param name="sourceDevice">The disc to copy.</param>
		/// <param name="targetDevice">The target disc.</param>
		public void WriteDiscToDisc( Device sourceDevice, Device targetDevice )
		{
			WriteDiscToDisc( sourceDevice, targetDevice, 0, 0, false );
		}

		/// <summary>Writes a disc to a disc.</summary>
		/// <param name="sourceDevice">The disc to copy.</param>
		/// <param name="targetDevice">The target disc.</param>
		/// <param name="dataSpeed">The speed to copy the data tracks.</param>
		/// <param name="audioSpeed">The speed to copy the audio tracks.</param>
		/// <param name="bIgnoreReadErrors">true to ignore read errors.</param>
		public void WriteDiscToDisc( Device sourceDevice, Device targetDevice, int dataSpeed, int audioSpeed, bool bIgnoreReadErrors )
		{	
			if( sourceDevice == null )
				throw new ArgumentNullException( "sourceDevice" );

			if( targetDevice == null )
				throw new ArgumentNullException( "targetDevice" );
	
			avErr err = avErr.AVE_NO_ERROR;
			bool success = false;


			// Set copy speed for disc at once.
			
			// Create the options.
			avSpeedAndMode speedOptions = new avSpeedAndMode();
			avReadOptions readOptions = new avReadOptions();
			avCopyParam copyParams = new avCopyParam();
	
			speedOptions.StructLength = (uint) Marshal.SizeOf( speedOptions.GetType() );
			speedOptions.DiscAtOnce = true;
			speedOptions.BurnProof = true;

			readOptions.StructLength = (uint) Marshal.SizeOf( readOptions.GetType() );
			readOptions.ReadQChannel = true;
			readOptions.ReadPauses = true;
			// Speeds are cast to a byte, so values above 255 wrap around; 0 is what the short
			// overload passes.
			readOptions.DataSpeed = (byte) dataSpeed;
			readOptions.AudioSpeed = (byte) audioSpeed;

			copyParams.StructLength = (uint) Marshal.SizeOf( copyParams.GetType() );
			// One flag per track for up to 100 tracks; all start false.
			copyParams.Tracks = new bool[100];
			copyParams.IgnoreReadErrors = bIgnoreReadErrors;

			// Set disc speed.
			success = AvDevice.AvDevSetSpeedAndMode( m_hWnd, ref err, targetDevice.DeviceHandle, ref speedOptions );
	
			// Mount the volume with the device.
			if( success )
				success = AvVolume.AvVolMountDev( m_hWnd, ref err, m_avVolHandle, targetDevice.DeviceHandle );

			// Copy.
			if( success )
			{
				success = AvDevice.AvDevBeginReadTracks( m_hWnd, ref err, sourceDevice.DeviceHandle, readOptions );
		
				if( success )
				{
					// Write to the disc.
					success = AvVolume.AvVolWriteDiscToDisc( m_hWnd, ref err, m_avVolHandle, sourceDevice.DeviceHandle, ref copyParams );
		
					if( success )
						success = AvDevice.AvDevEndReadTracks( m_hWnd, ref err, sourceDevice.DeviceHandle );
					else
					{
						// This would overwrite error message set previously on failure.
						avErr err2 = avErr.AVE_NO_ERROR;
						// Cleanup uses its own error variable so the earlier failure code in err
						// is not overwritten.
						AvDevice.AvDevEndReadTracks( m_hWnd, ref err2, sourceDevice.DeviceHandle );
					}
				}
			
				if( success )
					success = AvVolume.AvVolUnmountDev( m_hWnd, ref err, m_avVolHandle );
				else
				{
					// This would overwrite error message set previously on failure.
					avErr err2 = avErr.AVE_NO_ERROR;
					// The volume is unmounted even after a failed copy, again keeping the first
					// error code in err.
					AvVolume.AvVolUnmountDev( m_hWnd, ref err2, m_avVolHandle );
				}
			}
	
			if( !success )
				Resources.ThrowAvException( MessageId.WriteDiscFailed, err ); 
		}

		#endregion
	
		#region Public Static Properties

		/// <summary>The id of the volume.</summary>
		public string Id 
		{
			// The handle value itself serves as the id, so it changes to "0" once the volume is
			// disposed.
			get { return m_avVolHandle.ToString(); }
		}
		
		/// <summary>How to separate items in the file system.</summary>
		public static char FileSystemSeparator 
		{
			get{ return System.IO.Path.DirectorySeparatorChar; }
		}

		#endregion
		
		#region Public Recording Methods

		/// <summary>Sets verification.</summary> 
		/// <param name="bEnable">true to use built in CDDA verification, otherwise false.</param>
		public void EnableVerification( bool bEnable )
		{
			// Create the structure.
			avRecOptions recOptions;
			recOptions = new avRecOptions();
			recOptions.StructLength = (uint) Marshal.SizeOf( recOptions.GetType() );

			// Set the verification mode.
			recOptions.VeriMode = bEnable ? avVerify.avVM_VerifyByReadingData : avVerify.avVM_DontVerify;

			// Report error?
			avErr err = avErr.AVE_NO_ERROR;

			bool success = AvVolume.AvVolSetRecOptions( m_hWnd, ref err, m_avVolHandle, ref recOptions );

			if( !success )
				Resources.ThrowAvException( MessageId.SetRecOptionsFailed, err );
		}

		#endregion
	
		#region Public Safe Methods

		/// <summary>Gets the name of the volume.</summary>
		public string VolumeName
		{
			get
			{	
				string name = null;

				// Get volume info.
				avErr err = avErr.AVE_NO_ERROR;

				avVolumeInfo av = new avVolumeInfo();
				av.StructLength = (uint) Marshal.SizeOf( av.GetType() );

				// Returns null instead of throwing if the SDK query fails.
				if( AvVolume.AvVolGetVolumeInfo( IntPtr.Zero, ref err, m_avVolHandle, ref av ) )
					name = av.VolumeId;

				return name;
			} 
		}

		/// <summary>Saves the volume to a file.</summary>
		/// <param name="path">The path of the file.</param>
		public void SafeToDisc( string path )
		{			
			// Make sure we have a valid path....
			if( string.IsNullOrEmpty( path ) ) 
				throw new ArgumentNullException( "path" ); 
				
			bool success = false;
			avErr err = avErr.AVE_NO_ERROR;

			// make sure doesn't exist....
			if( System.IO.File.Exists( path ) )
				throw  new System.IO.IOException( "a file exists at the path" ); 
					
			// Save.
			success = AvVolume.AvVolSaveToFile( IntPtr.Zero, ref err, m_avVolHandle, path );
	
			if(!success )
				Resources.ThrowAvException( MessageId.SafeFailed, err ); 
		}

		#endregion
	}

}
