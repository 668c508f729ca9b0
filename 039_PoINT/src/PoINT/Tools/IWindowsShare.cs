/*
 * Contract for one named share: check whether it exists, query it, create it with permissions and
 * an optional comment, change its permissions, or remove it.
 */
using System;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace PoINT.Tools
{
	public interface IWindowsShare
	{
		Boolean   Exists { [return: MarshalAs(UnmanagedType.U1)] get; }
		String    ShareName { get; }
		String    DirectoryName { get; }

		void Query();
		void SetPermissions(SecurityDescriptor[] sd);
		void Create(String localPath, SecurityDescriptor[] sd, String comment);
		void Create(String localPath, SecurityDescriptor[] sd);
		void Remove();
	}
}
