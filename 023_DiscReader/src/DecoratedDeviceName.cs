using Publisher.DiscReader;

namespace DiscReader
{
	/// <summary>
	/// The name a device is shown under.
	/// </summary>
	internal static class DecoratedDeviceName
	{
		/// <summary>
		/// A usable device shows its plain name, so settings stored under device.Name are found
		/// under the shown name too. A device with an error gets the error appended, for example
		/// "DP-XR (LdrNotPresent)". No device gives an empty name.
		/// </summary>
		public static string Name(IDevice device)
		{
			if(device == null)
			{
				return string.Empty;
			}

			if(device.Error == ErrorCode.NoError)
			{
				return device.Name;
			}

			return string.Format("{0} ({1})", device.Name, device.Error);
		}
	}
}
