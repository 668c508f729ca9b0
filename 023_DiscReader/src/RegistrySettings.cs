/*
 * Builds one registry subkey path per device name and passes it, with the value name and value, to
 * RegistryCurrentUser, so settings for each device are read and written under their own Settings
 * key.
 */
using Microsoft.Win32;

namespace DiscReader
{
	/// <summary>
	/// zuständig für im Speichern von Einstellungen für DiscReader-Driver in der Registry
	/// </summary>
	public static class RegistrySettings
	{
		public static object GetValue(string devName, string valueName, object defaultValue)
		{
			return RegistryCurrentUser.GetValue(
				BuildSubKey(devName), valueName, defaultValue);
		}
		public static void SetValue(string devName, string valueName, object value)
		{
			RegistryCurrentUser.SetValue(BuildSubKey(devName), valueName, value);
		}
		#region private methods
		private static string BuildSubKey(string devName)
		{
			// devName is inserted unchanged, so a name containing backslashes adds extra key
			// levels.
			string strRegPath = "Software\\PoINT\\PoINT DiscReader\\" + devName + "\\Settings";
			return strRegPath;
		}
		#endregion

	}
}
