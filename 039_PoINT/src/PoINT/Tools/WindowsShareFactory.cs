/*
 * Hands out WindowsShare objects, either through the static helper or through the interface
 * method.
 */
using System;

namespace PoINT.Tools
{
	public class WindowsShareFactory : IWindowsShareFactory 
	{
		private WindowsShareFactory() {}

		public static IWindowsShare GetNewInstance(String shareName)
		{
			return new WindowsShareFactory().GetInstance(shareName);
		}

		public virtual IWindowsShare GetInstance(String shareName)
		{
			// A null or empty name throws ArgumentNullException from the WindowsShare constructor.
			return new WindowsShare(shareName);
		}
	}
}
