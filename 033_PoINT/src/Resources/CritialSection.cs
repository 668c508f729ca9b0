namespace PoINT.Resources
{
    using System;
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// Sychronisiert den Lockvorgang von <see cref="SRead"/> und <see cref="GRead"/>, damit eindeutige Querys 
    /// erstellt werden können.
    /// </summary>
    /// <remarks>Blockiert andere Threads bis die Id erhalten wurde.</remarks>
    internal class CritialSection : System.IDisposable
	{
		#region Declarations

        #region Member

		/// <summary>
		/// The lock object this instance entered: the shared one.
		/// </summary>
		private object _padLock;

		/// <summary>
		/// Lock object shared by all instances, so every instance waits on the same lock.
		/// </summary>
		private static readonly object _sharedPadLock = new object();

        #endregion

		#endregion

		#region Constructors

        /// <summary>
        /// Sperrt die kritische Section und blockiert so alle anderen Threads bis die Section
        /// wieder frei gegeben wird.
        /// </summary>
        public CritialSection()
        {
            // All instances enter the same shared object, so they block each other.
            _padLock = _sharedPadLock;
            // The lock is owned by the constructing thread, and Monitor.Exit must run on that same
            // thread or it throws.
            System.Threading.Monitor.Enter(_padLock);
        }

		#endregion

        #region Protected Functions
        private void ReleaseLock()
        {
            System.Threading.Monitor.Exit(_padLock);
        }

        /// <summary>
        /// Both branches exit the monitor once, so a second Dispose throws because the lock is no
        /// longer held.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                System.Threading.Monitor.Exit(_padLock);
            }
            else
            {
                // Cleanup code hers, if any.
                ReleaseLock();
            }
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Must be called exactly once, on the thread that created the instance.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    } // class
} // namespace
