// Stands in for the Windows sign-in (advapi32 LogonUser) behind the web site's login: checks a
// user name and password against the local accounts in /etc/shadow with crypt(3) and hands out
// that account's identity. Locked accounts, accounts without a password and an unreadable
// /etc/shadow sign nobody in.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace Publisher.Web
{
	/// <summary>
	/// Signs users in with the accounts of the machine the site runs on.
	/// </summary>
	public static class NativeLogin
	{
		private const string SHADOW_FILE = "/etc/shadow";

		private static object _padLock = new object();

		[DllImport("libcrypt.so.1", EntryPoint = "crypt")]
		private static extern IntPtr Crypt(string key, string setting);

		/// <summary>
		/// Checks the password of a local account.
		/// </summary>
		/// <param name="userName">The account name.</param>
		/// <param name="password">The password.</param>
		/// <returns>True if the account exists and the password is its own, False otherwise.</returns>
		public static bool Authenticate(string userName, string password)
		{
			bool bRes = false;
			string hash = GetPasswordHash(userName);

			if (password != null && !string.IsNullOrEmpty(hash) && hash[0] != '!' && hash[0] != '*')
			{
				// crypt uses a static buffer.
				lock (_padLock)
				{
					IntPtr result = Crypt(password, hash);
					bRes = (result != IntPtr.Zero && Marshal.PtrToStringAnsi(result) == hash);
				}
			}

			return bRes;
		}

		/// <summary>
		/// Signs a user in.
		/// </summary>
		/// <param name="userName">The account name.</param>
		/// <param name="password">The password.</param>
		/// <returns>The identity of the account, null if the name or password is wrong.</returns>
		public static WindowsIdentity LogonUser(string userName, string password)
		{
			WindowsIdentity identity = null;

			if (Authenticate(userName, password))
			{
				identity = new WindowsIdentity(userName);
			}

			return identity;
		}

		/// <summary>
		/// Returns the password hash of an account, null if there is none or the file cannot be read.
		/// </summary>
		private static string GetPasswordHash(string userName)
		{
			string hash = null;

			if (!string.IsNullOrEmpty(userName))
			{
				try
				{
					foreach (string line in File.ReadAllLines(SHADOW_FILE))
					{
						string[] fields = line.Split(':');
						if (fields.Length > 1 && fields[0] == userName)
						{
							hash = fields[1];
							break;
						}
					}
				}
				catch (Exception ex)
				{
					Reporting.WriteLogEntry("NativeLogin", "Failed to read the accounts. {0}", ex.Message);
				}
			}

			return hash;
		}
	}
}
