/*
 * Holds a monitor lock on a given object for the life of a disposable scope, entering it in the
 * constructor and exiting it on Dispose.
 */
using System;
using System.Threading;
namespace PoINT.CommSvc.Net.Tools
{
	public sealed class LockObject : IDisposable
	{
		private object m_object;

		/// <summary>
		/// With bLock false the object is stored but not entered, so Lock can acquire it later.
		/// </summary>
		public LockObject(object @object, bool bLock)
		{
			this.m_object = @object;
			if (bLock && @object != null)
			{
				Monitor.Enter(@object);
			}
		}

		public LockObject(object @object)
		{
			this.m_object = @object;
			if (@object != null)
			{
				Monitor.Enter(@object);
			}
		}

		private void ReleaseOnDispose()
		{
			object @object = this.m_object;
			// Exits only if the calling thread holds the monitor, and clears the field only then,
			// after which Lock and Unlock do nothing. Because Monitor is reentrant, one Dispose
			// releases only one entry.
			if (@object != null && Monitor.IsEntered(@object))
			{
				Monitor.Exit(@object);
				this.m_object = null;
			}
		}

		private void ReleaseOnFinalize()
		{
			object @object = this.m_object;
			if (@object != null)
			{
				Monitor.Exit(@object);
				this.m_object = null;
			}
		}

		public void Lock()
		{
			object @object = this.m_object;
			if (@object != null)
			{
				Monitor.Enter(@object);
			}
		}

		public void Unlock()
		{
			object @object = this.m_object;
			if (@object != null)
			{
				Monitor.Exit(@object);
			}
		}

		private void FreeResource()
		{
			object @object = this.m_object;
			if (@object != null)
			{
				Monitor.Exit(@object);
				this.m_object = null;
			}
		}

		protected void Dispose(bool p)
		{
			if (p)
			{
				this.ReleaseOnDispose();
			}
			else
			{
				this.ReleaseOnFinalize();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
