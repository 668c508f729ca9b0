using Microsoft.Win32;

namespace DiscReader
{
	/// <summary>
	/// Reads and writes single values below HKEY_CURRENT_USER.
	/// </summary>
	internal static class RegistryCurrentUser
	{
		/// <summary>
		/// The default is returned when the key or the value is absent.
		/// </summary>
		public static object GetValue(string subKey, string valueName, object defaultValue)
		{
			using(RegistryKey key = Registry.CurrentUser.OpenSubKey(subKey))
			{
				if(key == null)
				{
					return defaultValue;
				}
				return key.GetValue(valueName, defaultValue);
			}
		}

		/// <summary>
		/// Creates the key path when it does not exist yet.
		/// </summary>
		public static void SetValue(string subKey, string valueName, object value)
		{
			using(RegistryKey key = Registry.CurrentUser.CreateSubKey(subKey))
			{
				key.SetValue(valueName, value);
			}
		}
	}
}
