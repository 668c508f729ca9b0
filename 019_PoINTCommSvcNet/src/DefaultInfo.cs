/*
 * Holds one natively allocated defaults record and exposes its speeds and switches as read-only
 * properties. The internal constructor allocates the record, other code in the assembly fills it
 * through GetStruct, and Dispose or the finalizer frees it through CommonExit.
 */
using System;

namespace PoINT.CommSvc.Net
{
	public class DefaultInfo : IDisposable
	{
		/// <summary>
		/// Record allocated in the constructor and owned by this instance. Every getter reads
		/// through it, and it is null after CommonExit.
		/// </summary>
		unsafe private DefaultsInfo_t* m_pDefaultInfo;

		/// <summary>
		/// Internal, so only code in this assembly can create instances.
		/// </summary>
		internal unsafe DefaultInfo()
		{
			m_pDefaultInfo = (DefaultsInfo_t*)Module1.@new(sizeof(DefaultsInfo_t));
		}

		~DefaultInfo()
		{
            Dispose(false);
		}
		/// <summary>
		/// Frees the record and nulls the pointer, so repeated calls such as those from
		/// Dispose(bool) do nothing after the first.
		/// </summary>
		unsafe private void CommonExit()
		{
			if (m_pDefaultInfo != null)
            { 
                Module1.delete(m_pDefaultInfo);
				m_pDefaultInfo = null;
            }
		}

        public uint Speed
        {
            get
            {
                unsafe
                {
                    return m_pDefaultInfo->speed;
                }
            }
        }

        public bool Simulate
        {
            get
            {
                unsafe
                {
                    // Nonzero means true, as with the other switch properties.
                    return m_pDefaultInfo->simulate == 0 ? false : true;
                }
            }
        }

        public bool BURNProof
        {
            get
            {
                unsafe
                {
                    return m_pDefaultInfo->burnproof == 0 ? false : true;
                }
            }
        }

        public bool PrintBefore
        {
            get
            {
                unsafe
                {
                    return m_pDefaultInfo->printAfter == 0 ? false : true;
                }
            }
        }

        public uint DVDSpeed
        {
            get
            {
                unsafe
                {
                    return m_pDefaultInfo->dvd_speed;
                }
            }
        }

        public uint BDSpeed
        {
            get
            {
                unsafe
                {
                    return m_pDefaultInfo->bd_speed;
                }
            }
        }

        public uint HDDVDSpeed
        {
            get
            {
                unsafe
                {
                    return m_pDefaultInfo->hddvd_speed;
                }
            }
        }

        /// <summary>
        /// Hands out the owned pointer so query code can fill the record in place. Callers must not
        /// free it or use it after Dispose.
        /// </summary>
        unsafe internal DefaultsInfo_t* GetStruct()
        {
            return m_pDefaultInfo;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                CommonExit();
            }
            // Release unmanaged resources
            CommonExit();

        }

        /// <summary>
        /// SuppressFinalize after the release keeps the finalizer from running CommonExit again.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
	}
}
