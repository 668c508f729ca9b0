using System;
using System.Runtime.InteropServices;
using Tools.NT.Security;
using Tools.NT.Sharing;

#pragma warning disable 1591

namespace PoINT.Tools
{
	internal partial class WindowsShare : IWindowsShare, IDisposable
	{
		private CNetShare _pNetShare;
		private String _shareName;
		private Boolean _createdOrQueried;

		public WindowsShare(String shareName)
		{
			// Both null and empty names are rejected with ArgumentNullException.
			if (String.IsNullOrEmpty(shareName))
				throw new ArgumentNullException("shareName");

			_pNetShare = new CNetShare();
			_shareName = shareName;
			_createdOrQueried = false;
		}

		// No finalizer: the share object holds no native memory, and the manager's finalizer still
		// removes its shares through these objects, in no set order with theirs.

		#region IDisposable Members

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				CNetShare ns = _pNetShare;
				if (ns != null)
				{
					Module1.DestroyShare(ns);
					// Clearing the reference makes repeated Dispose calls no-ops.
					_pNetShare = null;
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
		#region IWindowsShare Members

		public virtual Boolean Exists
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				Boolean exists;

				_createdOrQueried = true;

				if (_pNetShare.GetInfo(_shareName))
					exists = true;
				else
				{
					// A failed call still counts as existing when that status is 5.
					exists = (_pNetShare.Status == 5u);
				}

				return exists;
			}
		}

		public virtual String ShareName
		{
			get { return _shareName; }
		}

		/// <summary>
		/// The local path of the share; a share neither created nor queried by this object is
		/// queried first, which throws if it does not exist.
		/// </summary>
		public virtual String DirectoryName
		{
			get
			{
				if (!_createdOrQueried)
					Query();

				return _pNetShare.LocalPath;
			}
		}

		public virtual void Query()
		{
			_createdOrQueried = true;

			if (_pNetShare.GetInfo(_shareName))
				return;

			// Turns the native status into an exception when the call fails.
			Module1.ThrowForStatus(_pNetShare.Status);
		}

		public virtual void SetPermissions(SecurityDescriptor[] sd)
		{
			if (!_createdOrQueried)
				Query();

			if (_pNetShare.SetSecurity(ToSecurityDescriptor(sd)))
				return;

			Module1.ThrowForStatus(_pNetShare.Status);
		}

		public virtual void Create(String localPath, SecurityDescriptor[] sd, String comment)
		{
			_createdOrQueried = true;

			if (_pNetShare.Add(_shareName, localPath, ToSecurityDescriptor(sd), comment))
				return;

			Module1.ThrowForStatus(_pNetShare.Status);
		}

		public virtual void Create(String localPath, SecurityDescriptor[] sd)
		{
			Create(localPath, sd, null);
		}

		public virtual void Remove()
		{
			if (_pNetShare.Delete(_shareName))
				return;

			Module1.ThrowForStatus(_pNetShare.Status);
		}
		#endregion

		/// <summary>
		/// One access-allowed entry per descriptor, with the AccessType flags as generic rights.
		/// </summary>
		private static CSecurityDescriptor ToSecurityDescriptor(SecurityDescriptor[] sd)
		{
			CSecurityDescriptor descriptor = new CSecurityDescriptor();

			foreach (SecurityDescriptor item in sd)
				descriptor.AddAccessAllowedAce(item.SID, Module1.ToAccessMask(item.Type));

			return descriptor;
		}
	}
}
