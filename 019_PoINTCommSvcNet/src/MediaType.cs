namespace PoINT.CommSvc.Net
{
    using System;

	/// <summary>
	/// Media type, name and capacity.
	/// </summary>
	public class MediaType : IDisposable
	{
		/// <summary>
		/// Kept in a managed field, so Type stays readable after the native block is freed.
		/// </summary>
		private MediaTypes	m_mediaType;
		unsafe private SCapac_t *m_pMediaCapacity;

        /// <summary>
        /// Copies the capacity record the server reported for this media type.
        /// </summary>
        internal unsafe MediaType(MediaTypes mediaType, SCapac_t *pMediaCapacity)
        {
            m_mediaType = mediaType;
            m_pMediaCapacity = (SCapac_t*)Win32.LocalAlloc(sizeof(SCapac_t));
            *m_pMediaCapacity = *pMediaCapacity;
        }

        /// <summary>
        /// Class destructor
        /// </summary>
        ~MediaType()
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
            SCapac_t *pMediaCapacity = m_pMediaCapacity;
            if (pMediaCapacity != null)
            {
                Win32.LocalFree(pMediaCapacity);
                m_pMediaCapacity = null;
            }
        }

        /// <summary>
        /// Media type.
        /// </summary>
        public MediaTypes Type
        {
            get
            {
                return m_mediaType;
            }
        }

        /// <summary>
        /// Media type name.
        /// </summary>
        public unsafe string Name
        {
            get
            {
                // The name is a null-terminated 8-bit string starting at byte 8, after two 4-byte
                // fields; it is decoded with the system default code page.
                return new String((sbyte*)((byte*)m_pMediaCapacity + 2 * sizeof(uint)));
            }
        }

        /// <summary>
        /// Media capacity in MB.
        /// </summary>
        public unsafe uint Capacity
        {
            get
            {
                // Valid only before Dispose, which frees the block and nulls the pointer.
                return (uint)(m_pMediaCapacity->cbCpy);
            }
        }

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
