using System;

namespace PoINT.Resources
{
	/// <summary>
	/// Acquires a Monitor lock on construction and releases it on Dispose. Use it in a using block,
	/// because Monitor.Exit must run on the same thread that entered.
	/// </summary>
	internal class CritialSection : IDisposable
	{
		/// <summary>
		/// Private object to use with the Monitor class
		/// </summary>
		private object _padLock;

		/// <summary>
		/// Lock object shared by all instances
		/// </summary>
		private static readonly object _sharedLock = new object();


		/// <summary>
		/// Constructor -- really just sets the locking object
		/// and then gets the lock.
		/// </summary>
		public CritialSection()
		{
			_padLock = _sharedLock;
			System.Threading.Monitor.Enter(_padLock);
		} 

		private void Exit() 
		{
			// Clearing the lock object after exit makes a second Dispose a no-op rather than a
			// second Monitor.Exit.
			if (null != _padLock)
			{
				System.Threading.Monitor.Exit(_padLock);
				_padLock = null;
			}
		}

 
		/// <summary> 
		/// Dispose implementation; frees the lock. 
		/// </summary> 
		protected virtual void Dispose(bool disposing) 
		{ 
			if (disposing) 
				Exit();
		}


		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	} 
}
