/*
 * Asks the library for the device count, fills a native buffer with that many device records and
 * wraps each as a Device numbered by its list position; enumeration yields those Device objects.
 * Any library failure throws AvException.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace PoINT.AVSDK
{
	/// <summary>
	/// The devices the library found when the array was made, as Device objects that are not open.
	/// </summary>
	public class AvDeviceInfoArray : IEnumerable
	{
		private Device[] m_devices;

		internal AvDeviceInfoArray(IntPtr hWnd)
		{
			Base.avErr err = Base.avErr.AVE_NO_ERROR;

			uint count = Base.AvDevice.AvDevGetNumDevs(hWnd, ref err);
			if (err != Base.avErr.AVE_NO_ERROR)
			{
				Resources.ThrowAvException(MessageId.GetNumDevsFailed, err);
			}

			// With zero devices the array stays empty and no native buffer is allocated.
			m_devices = new Device[count];
			if (count == 0)
			{
				return;
			}

			int size = Marshal.SizeOf(typeof(Base.avDevInfo));
			// One block holds the records back to back; entry i starts at pList plus i times size,
			// so with a size of 100 entry 2 starts at byte 200.
			IntPtr pList = Marshal.AllocHGlobal(size * (int)count);

			try
			{
				// Each entry carries its StructLength, as the library expects.
				for (int i = 0; i < count; i++)
				{
					Base.avDevInfo info = new Base.avDevInfo();
					info.StructLength = (uint)size;
					Marshal.StructureToPtr(info, new IntPtr(pList.ToInt64() + i * size), false);
				}

				if (!Base.AvDevice.AvDevGetDevList(hWnd, ref err, pList, count))
				{
					Resources.ThrowAvException(MessageId.GetDevListFailed, err);
				}

				for (int i = 0; i < count; i++)
				{
					Base.avDevInfo info = new Base.avDevInfo();
					Marshal.PtrToStructure(new IntPtr(pList.ToInt64() + i * size), info);
					m_devices[i] = new Device(info, (uint)i);
				}
			}
			finally
			{
				// Runs on every path, including when the list call throws.
				Marshal.FreeHGlobal(pList);
			}
		}

		public IEnumerator GetEnumerator()
		{
			return m_devices.GetEnumerator();
		}
	}
}
