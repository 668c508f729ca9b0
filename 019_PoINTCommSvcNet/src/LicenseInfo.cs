/*
 * Exposes a natively allocated license record as read-only properties: per-feature flags as bools
 * and, for each license family, a total count and a used count. The constructor allocates the
 * record, and other code in the assembly fills it through GetStruct. Dispose or the finalizer
 * frees it through CommonExit, which nulls the pointer so repeated calls do nothing.
 */
using System;

namespace PoINT.CommSvc.Net
{
	public class LicenseInfo : IDisposable
	{
		/// <summary>
		/// Owned record. Every getter dereferences it, so properties are readable only until
		/// Dispose nulls it.
		/// </summary>
		unsafe private LicInfo_t* m_pLicInfo;

		/// <summary>
		/// The record starts zeroed, until QueryLicenses fills it.
		/// </summary>
		public unsafe LicenseInfo()
		{
			m_pLicInfo = (LicInfo_t*)Module1.@new(sizeof(LicInfo_t));
		}

		/// <summary>
		/// Frees the record of instances that were never disposed, and is skipped once Dispose has
		/// suppressed finalization.
		/// </summary>
		~LicenseInfo()
		{
            Dispose(false);
		}

		/// <summary>
		/// Nulling after delete makes the second call from Dispose(true) a no-op.
		/// </summary>
		unsafe private void CommonExit()
		{
			if (m_pLicInfo != null)
            {
                Module1.delete(m_pLicInfo);
				m_pLicInfo = null;
            }
		}

        public bool IsPrintingLicensed
        {
            get
            {
                unsafe
                {
                    // Nonzero flag values read as true, and the other licensed-feature flags
                    // follow the same rule.
                    return m_pLicInfo->Print == 0 ? false : true;
                }
            }
        }

        public uint PBLicenses
        {
            get
            {
                unsafe
                {
                    // Counts pass through unchecked, so nothing here keeps a Used value at or
                    // below its total. A caller computing free licenses as 5u minus 7u in
                    // unchecked uint arithmetic would get 4294967294.
                    return m_pLicInfo->PBLicenseCnt;
                }
            }
        }

        public uint PBLicensesUsed
        {
            get
            {
                unsafe
                {
                    return m_pLicInfo->PBLicensesUsed;
                }
            }
        }

        public uint CBLicenses
        {
            get
            {
                unsafe
                {
                    return m_pLicInfo->CBLicenseCnt;
                }
            }
        }

        public uint CBLicensesUsed
        {
            get
            {
                unsafe
                {
                    return m_pLicInfo->CBLicensesUsed;
                }
            }
        }

        public uint ABLicenses
        {
            get
            {
                unsafe
                {
                    return m_pLicInfo->ABLicenseCnt;
                }
            }
        }

        public uint ABLicensesUsed
        {
            get
            {
                unsafe
                {
                    return m_pLicInfo->ABLicensesUsed;
                }
            }
        }

        public uint DDLicenses
        {
            get
            {
                unsafe
                {
                    return m_pLicInfo->DDLicenseCnt;
                }
            }
        }

        public uint DDLicensesUsed
        {
            get
            {
                unsafe
                {
                    return m_pLicInfo->DDLicensesUsed;
                }
            }
        }

        public uint SDLicenses
        {
            get
            {
                unsafe
                {
                    return m_pLicInfo->SDLicenseCnt;
                }
            }
        }

        public uint SDLicensesUsed
        {
            get
            {
                unsafe
                {
                    return m_pLicInfo->SDLicensesUsed;
                }
            }
        }

        public uint APLicenses
        {
            get
            {
                unsafe
                {
                    return m_pLicInfo->APLicenseCnt;
                }
            }
        }

        public uint APLicensesUsed
        {
            get
            {
                unsafe
                {
                    return m_pLicInfo->APLicensesUsed;
                }
            }
        }

        public uint ECLicenses
        {
            get
            {
                unsafe
                {
                    return m_pLicInfo->ECLicenseCnt;
                }
            }
        }

        public uint ECLicensesUsed
        {
            get
            {
                unsafe
                {
                    return m_pLicInfo->ECLicensesUsed;
                }
            }
        }

        public bool IsPrintBeforeLicensed
        {
            get
            {
                unsafe
                {
                    return m_pLicInfo->PrintBefore == 0 ? false : true;
                }
            }
        }

        public bool IsMp3Licensed
        {
            get
            {
                unsafe
                {
                    return m_pLicInfo->MP3 == 0 ? false : true;
                }
            }
        }

        public bool IsLabelEditorLicensed
        {
            get
            {
                unsafe
                {
                    return m_pLicInfo->LblEdt == 0 ? false : true;
                }
            }
        }

        public bool IsAcrobatLicensed
        {
            get
            {
                unsafe
                {
                    return m_pLicInfo->Acrobat == 0 ? false : true;
                }
            }
        }

        /// <summary>
        /// Returns the owned pointer so query code can write the record in place. Callers must not
        /// free it or keep it past Dispose.
        /// </summary>
        unsafe internal LicInfo_t* GetStruct()
        {
            return m_pLicInfo;
        }
        /// <summary>
        /// When disposing, CommonExit runs in both places, and its null check means only the first
        /// call frees.
        /// </summary>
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
        /// SuppressFinalize after the release keeps the finalizer from running Dispose(false)
        /// later.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
	}
}
