using System;
using System.Runtime.InteropServices;
using Tools.NT.Sharing;

#pragma warning disable 1591

namespace PoINT.Tools
{
	internal partial class WindowsShare : IWindowsShare, IDisposable
	{
		private unsafe CNetShare* _pNetShare;
		private String _shareName;
		private Boolean _createdOrQueried;

		public unsafe WindowsShare(String shareName)
		{
			// Both null and empty names are rejected with ArgumentNullException.
			if (String.IsNullOrEmpty(shareName))
				throw new ArgumentNullException("shareName");

			_pNetShare = null;

			// Fixed 124-byte native block; if allocation returns null, opened stays null and
			// OutOfMemoryException is raised below.
			CNetShare* allocated = (CNetShare*)Module1.AllocateMemory(124u);
			CNetShare* opened;

			try
			{
				opened = allocated != null ? Module1.OpenShare(allocated, null) : null;
			}
			catch
			{
				// The block is freed here only when OpenShare throws, then the exception is
				// rethrown.
				Module1.delete((void*)allocated);
				throw;
			}

			// Fields are set before the throw, so a finalizer on a failed instance finds a null
			// pointer and does nothing.
			_pNetShare = opened;
			_shareName = shareName;
			_createdOrQueried = false;

			if (opened == null)
				throw new OutOfMemoryException();
		}

		~WindowsShare()
		{
			Dispose(false);
		}

		private unsafe void DestroyUnmanaged()
		{
			CNetShare* ns = _pNetShare;
			if (ns != null)
			{
				Module1.ReleaseShare(ns);
				Module1.delete((void*)ns);
				// Clearing the pointer makes repeated Dispose or finalizer calls no-ops.
				_pNetShare = null;
			}
		}

		#region IDisposable Members

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				unsafe
				{
					CNetShare* ns = _pNetShare;
					if (ns != null)
					{
						Module1.ReleaseShare(ns);
						Module1.delete((void*)ns);
						_pNetShare = null;
					}
				}
			}
			else
			{
				DestroyUnmanaged();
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

				unsafe
				{
					using (NStringW us = new NStringW(_shareName))
					{
						_createdOrQueried = true;

						if (Module1.DeleteShare(_pNetShare, us.op_Implicit()))
							exists = true;
						else
						{
							CNetShare* ns = _pNetShare;

							// Status is the value at offset 120 if nonzero, otherwise the value at
							// offset 116.
							UInt32 u1 = *(UInt32*)((byte*)ns + 120) == 0 ? *(UInt32*)((byte*)ns + 116) : *(UInt32*)((byte*)ns + 120);

							// A failed call still counts as existing when that status is 5.
							exists = (u1 == 5u);
						}
					}
				}

				return exists;
			}
		}

		public virtual void Query()
		{
			unsafe
			{
				using (NStringW us = new NStringW(_shareName))
				{
					_createdOrQueried = true;

					if (Module1.DeleteShare(_pNetShare, us.op_Implicit()))
						return;

					CNetShare* ns = _pNetShare;

					UInt32 u1 = *(UInt32*)((byte*)ns + 120) == 0 ? *(UInt32*)((byte*)ns + 116) : *(UInt32*)((byte*)ns + 120);

					// Turns the native status into an exception when the call fails.
					Module1.ThrowForStatus(u1);
				}
			}
		}

		public virtual void Create(String localPath, SecurityDescriptor[] sd)
		{
			Create(localPath, sd, null);
		}

		public virtual void Remove()
		{
			unsafe
			{
				using (NStringW us = new NStringW(_shareName))
				{
					if (Module1.ValidateShareName(_pNetShare, us.op_Implicit()))
						return;

					CNetShare* ns = _pNetShare;

					UInt32 u1 = *(UInt32*)((byte*)ns + 120) == 0 ? *(UInt32*)((byte*)ns + 116) : *(UInt32*)((byte*)ns + 120);

					Module1.ThrowForStatus(u1);
				}
			}
		}
		#endregion
	}
}
