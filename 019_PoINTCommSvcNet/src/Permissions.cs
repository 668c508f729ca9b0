#pragma warning restore 1591

namespace PoINT.CommSvc.Net
{
    using System;

	/// <summary>
	/// Autoloader user permissions.
	/// </summary>
	public class Permissions : IDisposable
    {
		/// <summary>
		/// Native block owned here; Destroy frees it and clears the pointer, so the getters and
		/// SetPermissions need it still allocated.
		/// </summary>
		unsafe private SPermissions *m_pPermissions;
        
        /// <summary>
        /// Class constructor
        /// </summary>
        public unsafe Permissions()
        {
            m_pPermissions = (SPermissions*)Win32.LocalAlloc(sizeof(SPermissions));
        }

        /// <summary>
        /// Class destructor
        /// </summary>
        ~Permissions()
        {
			Dispose(false);
        }    

        /// <summary>
        /// Releases the native data.
        /// </summary>
        private void Release()
        {
            Destroy();
        }

        /// <summary>
        /// Internal destroyer
        /// </summary>
        private unsafe void Destroy()
        {
            // Clearing the field after freeing means a repeated Destroy finds null and does
            // nothing.
            SPermissions *pPermissions = m_pPermissions;
            if (pPermissions != null)
            {
                Win32.LocalFree(pPermissions);
                m_pPermissions = null;
            }
        }

        /// <summary>
        /// The permissions the current user has for this configuration.
        /// </summary>
        public unsafe uint Owner
        {
            get
            {
                // The native value is reinterpreted as uint; its bits are returned as stored.
                return (uint)(m_pPermissions->lOwner);
            }
        }

        /// <summary>
        /// The permissions the current user has for other configurations.
        /// </summary>
        public unsafe uint Alien
        {
            get
            {
                return (uint)(m_pPermissions->lAlien);
            }
        }

        /// <summary>
        /// The maximum permissions the user can have for this configuration. 
        /// </summary>
        public unsafe uint Limit
        {
            get
            {
                return (uint)(m_pPermissions->lLimit);
            }
        }

        #region Internal members

        /// <summary>
        /// Overwrites all three fields of the owned block with the caller's values; both pointers
        /// must be non-null, and only the values are kept, not the pointer.
        /// </summary>
        unsafe internal void SetPermissions(SUserPerm *permissions)
        {
            m_pPermissions->lOwner = permissions->lOwner;
            m_pPermissions->lAlien = permissions->lAlien;
            m_pPermissions->lLimit = permissions->lLimit;
        }

        #endregion

        #region IDisposable Members
		protected virtual void Dispose(bool disposing)
		{
			Destroy();
		}
        /// <summary>
        /// Manually dispose of the object (free memory).
        /// </summary>
		public void Dispose()
		{
			Dispose(true);
			// Prevent the garbage collector from calling Finalize on
			// objects that do not require it
			GC.SuppressFinalize(this);
		}
        #endregion
    }
}
