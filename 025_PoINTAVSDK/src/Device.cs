using System;

namespace PoINT.AVSDK
{
	/// <summary>
	/// Device represents a CD or DVD drive or a virtual image.
	/// </summary>
	public class Device : IDisposable
	{
		private IntPtr m_avDevHandle;
		private IntPtr m_hWnd;
		private uint m_deviceNo;
		private string m_devicePath;
		private DeviceInfo m_deviceInfo;
		private DiscInfo m_discInfo;
		private bool m_bVirtualDevice;


		public Device()
		{
			Init(0, false);
		}

		public Device(bool bOpen)
		{
			Init(0, bOpen);
		}

		public Device(uint deviceNo)
		{
			Init(deviceNo, false);
		}

		public Device(uint deviceNo, bool bOpen)
		{
			Init(deviceNo, bOpen);
		}

		public Device(string path, ImageOptions imageOptions)
		{
			if ((path == null) || (path.Length == 0))
			{
				throw new ArgumentNullException("path");
			}

			if (imageOptions == null)
			{
				throw new ArgumentNullException("imageOptions");
			}

			Init(path, imageOptions);
		}

		/// <summary>
		/// This constructor never opens the device; the supplied info is cached so DeviceInfo needs
		/// no handle.
		/// </summary>
		internal Device(Base.avDevInfo deviceInfo, uint deviceNo)
		{
			if (deviceInfo == null)
			{
				throw new ArgumentNullException("deviceInfo");
			}

			m_deviceNo = deviceNo;
			m_deviceInfo = new DeviceInfo(deviceInfo);
		}


		~Device()
		{
			Dispose(false);
		}

		private void Init(string path, ImageOptions imageOptions)
		{
			if ((path == null) || (path.Length == 0))
			{
				throw new ArgumentNullException("path");
			}

			if (imageOptions == null)
			{
				throw new ArgumentNullException("imageOptions");
			}
			
			m_bVirtualDevice = true;

			m_hWnd = IntPtr.Zero;
			m_devicePath = path;

			Base.avErr err = Base.avErr.AVE_NO_ERROR;
			Base.avImageOptions options = imageOptions.GetStruct();

			// Creating the image yields an open handle, so a virtual device is already open after
			// construction and a later Open throws until Close is called.
			m_avDevHandle = Base.AvDevice.AvDevCreateImage(m_hWnd, ref err, path, ref options);
			if (m_avDevHandle == IntPtr.Zero)
			{
				Resources.ThrowAvException(MessageId.CreateImageFailed, err);
			}
		}

		private void Init(uint deviceNo, bool bOpen)
		{
			m_bVirtualDevice = false;

			m_avDevHandle = IntPtr.Zero;
			m_hWnd = IntPtr.Zero;
			m_deviceNo = deviceNo;

			if (bOpen)
			{
				Open();				
			}
		}

		/// <summary>
		/// Implements IDisposable.Dispose().
		/// </summary>
		public void Dispose() 
		{
			Dispose(true);
		}

		/// <summary>
		/// If Close throws, the exception is rethrown, but the finally block still removes the
		/// object from the finalization queue when disposing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			try
			{
				// Close device if it is open
				if (m_avDevHandle != IntPtr.Zero)
				{
					Close();
				}
			}
			catch (AvException)
			{
				throw;
			}
			finally
			{
				if (disposing)
				{
					// Take object off of finalization queue to prevent finalization code 
					// for this object from executing a second time.
					GC.SuppressFinalize(this);
				}
			}			
		}
		
		/// <summary>
		/// Opens the device for multi-session and mounting.
		/// </summary>
		public void Open()
		{
			if (m_bVirtualDevice)
			{
				OpenVirtual();
			}
			else
			{
				OpenReal();
			}
		}

		/// <summary>
		/// Open virtual device.
		/// </summary>
		private void OpenVirtual()
		{
			// Opening twice is rejected with AVE_BAD_REQUEST, so an existing handle is never
			// overwritten.
			if(m_avDevHandle != IntPtr.Zero)
			{
				Resources.ThrowAvException(MessageId.OpenDevFailed, Base.avErr.AVE_BAD_REQUEST);
			}

			Base.avErr err = Base.avErr.AVE_NO_ERROR;
			m_avDevHandle = Base.AvDevice.AvDevOpenImage(m_hWnd, ref err, m_devicePath);

			if (m_avDevHandle == IntPtr.Zero)
			{
				Resources.ThrowAvException(MessageId.OpenDevFailed, err);
			}
		}

		private void OpenReal()
		{
			if(m_avDevHandle != IntPtr.Zero)
			{
				Resources.ThrowAvException(MessageId.OpenDevFailed, Base.avErr.AVE_BAD_REQUEST);
			}

			Base.avErr err = Base.avErr.AVE_NO_ERROR;
			m_avDevHandle = Base.AvDevice.AvDevOpen(m_hWnd, ref err, m_deviceNo);

			if (m_avDevHandle == IntPtr.Zero)
			{
				Resources.ThrowAvException(MessageId.OpenDevFailed, err);
			}
		}

		/// <summary>
		/// Closes the device.
		/// </summary>
		public void Close()
		{
			// Closing an already closed device does nothing.
			if (m_avDevHandle != IntPtr.Zero)
			{
				Base.avErr err = Base.avErr.AVE_NO_ERROR;
				if(!Base.AvDevice.AvDevClose(m_hWnd, ref err, m_avDevHandle))
				{
					Resources.ThrowAvException(MessageId.CloseDevFailed, err);
				}

				// The handle is cleared only after the native close succeeds; on failure it stays
				// set, so IsOpen stays true and Dispose will try again.
				m_avDevHandle = IntPtr.Zero;
				// Disc info belongs to the closed handle, so it is dropped and rebuilt on the next
				// read. DeviceInfo is not dropped and stays cached for the life of the object.
				m_discInfo = null;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the device is opened.
		/// </summary>
		public bool IsOpen
		{
			get { return m_avDevHandle != IntPtr.Zero; }
		}

		/// <summary>
		/// Closes the session or the entire disc for futher recording and makes it readable.
		/// </summary>
		/// <param name="liaLoaType">Determines whether you want to close a session or the disc 
		/// for future recording.</param>
		public void FinalizeDisc(Base.avLiaLoaType liaLoaType)
		{
			Base.avErr err = Base.avErr.AVE_NO_ERROR;
			if(!Base.AvDevice.AvDevFinalise(m_hWnd, ref err, m_avDevHandle, liaLoaType))
			{
				Resources.ThrowAvException(MessageId.FinalizeFailed, err);
			}
		}

		/// <summary>
		/// Erases the disc.
		/// </summary>
		public void EraseDisc()
		{
			EraseDisc(Base.avEraseMode.avEM_Disc);
		}

		/// <summary>
		/// Erases the disc.
		/// </summary>
		/// <param name="mode">Determines whether you want to erase the disc completely or only
		/// erase the last session.</param>
		public void EraseDisc(Base.avEraseMode mode)
		{
			Base.avErr err = Base.avErr.AVE_NO_ERROR;
			if(!Base.AvDevice.AvDevErase(m_hWnd, ref err, m_avDevHandle, mode, 0))
			{
				Resources.ThrowAvException(MessageId.EraseFailed, err);
			}
		}

		/// <summary>
		/// Gets a DeviceInfo object, containing information about the device.
		/// </summary>
		public DeviceInfo DeviceInfo
		{
			get 
			{
				// Built on first read from whatever handle is current at that moment.
				if (m_deviceInfo == null)
				{
					m_deviceInfo = new DeviceInfo(m_hWnd, m_avDevHandle);
				}

				return m_deviceInfo; 
			}
		}

		/// <summary>
		/// Gets a DiscInfo object, containing information about the current disc in the device.
		/// </summary>
		public DiscInfo DiscInfo
		{
			get 
			{
				// Cached until Close, so a disc change while the device is open is not reflected
				// here.
				if (m_discInfo == null)
				{
					m_discInfo = new DiscInfo(m_hWnd, m_avDevHandle);
				}

				return m_discInfo; 
			}
		}

		/// <summary>
		/// Gets a TrackCollection object, containing information about the data tracks
		/// on the current disc in the device.
		/// </summary>
		public TrackCollection Tracks
		{
			get 
			{
				// A new collection is built on every read, so each access queries the native layer
				// again.
				return new TrackCollection(m_hWnd, m_avDevHandle);
			}
		}

		/// <summary>
		/// Gets a value that indicates whether a disc is in the drive.
		/// </summary>
		public bool IsMediumInDrive
		{
			get 
			{
				bool discInDrive = false;

				Base.avErr err = Base.avErr.AVE_NO_ERROR;
				Base.avCtrlData devInfoBuffer = new Base.avCtrlData();
				devInfoBuffer.StructLength = (uint)System.Runtime.InteropServices.Marshal.SizeOf(devInfoBuffer.GetType());

				// The drive is addressed by device number, not by handle, so this works without
				// Open. A failed call returns false rather than throwing.
				if (Base.AvDevice.AvDevControl(m_hWnd, ref err, m_deviceNo, Base.avCtrlCmd.avCC_CheckDisc, ref devInfoBuffer))
				{
					// A disc that is in use also counts as present.
					discInDrive = (devInfoBuffer.State == Base.avCtrlDataState.AV_DEVSTATE_DISC_IN) || (devInfoBuffer.State == Base.avCtrlDataState.AV_DEVSTATE_IN_USE);
				}

				return discInDrive; 
			}
		}

		internal IntPtr DeviceHandle
		{
			get { return m_avDevHandle; }
		}
		
		#region Retail commands

		/// <summary>
		/// Opens the CD/DVD-Tray.
		/// </summary>
		public void OpenTray()
		{
			Base.avErr err = Base.avErr.AVE_NO_ERROR;
			if(!DevControl(Base.avCtrlCmd.avCC_OpenTray, ref err))
			{
				Resources.ThrowAvException(MessageId.OpenTrayFailed, err);
			}
		}

		/// <summary>
		/// Resets the lock counter
		/// </summary>
		public void ResetLockCounter()
		{
			Base.avErr err = Base.avErr.AVE_NO_ERROR;
			if(!DevControl(Base.avCtrlCmd.avCC_ResetLockCounter, ref err))
			{
				Resources.ThrowAvException(MessageId.ResetLockCounterFailed, err);
			}
		}

		/// <summary>
		/// Closes the tray of the CD/DVD-drive.
		/// </summary>
		public void CloseTray()
		{
			Base.avErr err = Base.avErr.AVE_NO_ERROR;
			if(!DevControl(Base.avCtrlCmd.avCC_CloseTray, ref err))
			{
				Resources.ThrowAvException(MessageId.CloseTrayFailed, err);
			}
		}

		/// <summary>
		/// Performs a control command on the device.
		/// </summary>
		private bool DevControl(Base.avCtrlCmd cmd, ref Base.avErr err)
		{
			// StructLength must carry the marshalled size of the structure before the native call.
			// The returned control data is discarded.
			Base.avCtrlData pInfo = new Base.avCtrlData();
			// The tray and lock commands go through this method and also use the device number, so
			// they do not need an open handle.
			pInfo.StructLength = (uint)System.Runtime.InteropServices.Marshal.SizeOf(pInfo.GetType());

			return Base.AvDevice.AvDevControl(m_hWnd, ref err, m_deviceNo, cmd, ref pInfo);
		}

		public void SetCacheOptions(uint cacheSize)
		{
			Base.avCacheOptions cacheOptions = new Base.avCacheOptions();
			cacheOptions.StructLength = (uint)System.Runtime.InteropServices.Marshal.SizeOf(cacheOptions.GetType());
			// The value is passed through unchanged. Any range check is left to the native call.
			cacheOptions.CacheSize = cacheSize;

			Base.avErr err = Base.avErr.AVE_NO_ERROR;
			if (!Base.AvDevice.AvDevSetCacheOptions(m_hWnd, ref err, m_avDevHandle, ref cacheOptions))
			{
				Resources.ThrowAvException(MessageId.SetCacheOptionsFailed, err);
			}
		}

		public void SetSpeedAndMode(SpeedAndMode speedAndMode)
		{
			if (speedAndMode == null)
			{
				throw new ArgumentNullException("speedAndMode");
			}

			Base.avErr err = Base.avErr.AVE_NO_ERROR;
			Base.avSpeedAndMode speedData = speedAndMode.GetStructure();

			if (!Base.AvDevice.AvDevSetSpeedAndMode(m_hWnd, ref err, m_avDevHandle, ref speedData))
			{
				Resources.ThrowAvException(MessageId.SetSpeedAndModeFailed, err);
			}
		}

		#endregion // Retail commands

		/// <summary>
		/// Calls to this method are removed from builds that do not define DEBUG.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		private void IsHandleValid()
		{
		}
	}
}
