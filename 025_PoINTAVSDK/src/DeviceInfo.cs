using System;
using System.Runtime.InteropServices;

namespace PoINT.AVSDK
{
	/// <summary>
	/// Represents information about a CD writer, DVD writer or HD-DVD writer.
	/// </summary>
	public class DeviceInfo
	{
		/// <summary>
		/// Snapshot filled once by the constructor. Later device changes are not reflected.
		/// </summary>
		private Base.avDevInfo m_avDevInfo;

        /// <summary>
        /// Initializes a new instance of the DeviceInfo class.
        /// </summary>
        /// <param name="hWnd">A handle of the window.</param>
        /// <param name="avDevHandle">A handle of the writer device.</param>
        /// <exception cref="System.ArgumentNullException">avDevHandle</exception>
		internal DeviceInfo(IntPtr hWnd, IntPtr avDevHandle)
		{
            if (avDevHandle == IntPtr.Zero)
            {
                throw new ArgumentNullException("avDevHandle");
            }

			// create avDevInfo object
			m_avDevInfo = new Base.avDevInfo();
			// The native library uses StructLength to recognise the structure size, so it must be
			// set before the structure is copied to unmanaged memory.
			m_avDevInfo.StructLength = (uint)Marshal.SizeOf(m_avDevInfo.GetType());

			Base.avErr avErr = Base.avErr.AVE_NO_ERROR;

			// avDevInfo is passed through an unmanaged buffer rather than by ref, so the data is
			// copied in and out explicitly.
			IntPtr pAvDevInfo = Marshal.AllocHGlobal(Marshal.SizeOf(m_avDevInfo.GetType()));

			try
			{
				Marshal.StructureToPtr(m_avDevInfo, pAvDevInfo, true);

				// On failure avErr holds the native code that is turned into the exception.
				if (!Base.AvDevice.AvDevGetDevInfo(hWnd, ref avErr, avDevHandle, pAvDevInfo))
				{
					Resources.ThrowAvException(MessageId.GetDevInfoFailed, avErr);
				}

				// Copies the native result back into the existing m_avDevInfo object, replacing
				// the values written before the call.
				Marshal.PtrToStructure(pAvDevInfo, m_avDevInfo);
			}
			finally
			{
				// Runs on both success and the exception path, so the buffer never leaks.
				Marshal.FreeHGlobal(pAvDevInfo);
			}

		}

		/// <summary>
		/// Initializes a new instance of the DeviceInfo class with an existing avDevInfo object.
		/// </summary>
		internal DeviceInfo(Base.avDevInfo deviceInfo)
		{
			// This constructor keeps the given object by reference instead of querying the device.
			if (deviceInfo == null)
			{
				throw new ArgumentNullException("deviceInfo");
			}

			m_avDevInfo = deviceInfo;
		}

		/// <summary>
		/// Gets the drive letter of the device.
		/// </summary>
		public char Letter
		{
			get { return m_avDevInfo.Letter; }
		}

		/// <summary>
		/// Gets the adapter number of the device.
		/// </summary>
		public int AdapterNumber
		{
			get { return m_avDevInfo.AdapterNum; }
		}

		/// <summary>
		/// Gets the target ID of the device.
		/// </summary>
		public int TargetID
		{
			get { return m_avDevInfo.TargetID; }
		}

		/// <summary>
		/// Gets the target LUN of the device.
		/// </summary>
		public int TargetLUN
		{
			get { return m_avDevInfo.TargetLUN; }
		}

		/// <summary>
		/// Gets the vendor ID of the device.
		/// </summary>
		public string VendorID
		{
			get { return m_avDevInfo.VendorID; }
		}

		/// <summary>
		/// Gets the product ID of the device.
		/// </summary>
		public string ProductID
		{
			get { return m_avDevInfo.ProductID; }
		}

		/// <summary>
		/// Gets the revision number of the device.
		/// </summary>
		public string RevisionNumber
		{
			get { return m_avDevInfo.RevisionNum; }
		}

		/// <summary>
		/// Gets a value indicating whether the device is supported.
		/// </summary>
		public bool IsSupported
		{
			get { return m_avDevInfo.Supported; }
		}

		/// <summary>
		/// Gets the features of the device.
		/// </summary>
		public Base.avDeviceFeatures Features
		{
			get	{ return m_avDevInfo.Features; }
		}
	}
}
