/*
 * Builds an IWindowsShare for a given share name.
 */
#region Using directives

using System;

#endregion

namespace PoINT.Tools
{
	public interface IWindowsShareFactory
	{
		IWindowsShare GetInstance(String shareName);
	}
}
