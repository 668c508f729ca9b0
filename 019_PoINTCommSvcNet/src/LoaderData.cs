#pragma warning restore 1591

namespace PoINT.CommSvc.Net
{
    using System;

	/// <summary>
	/// Loader data, mode and restricted bins.
	/// </summary>
	public class LoaderData : IDisposable
    {
        /// <summary>
        /// Bin records sit at the end of the loader block: 712 - 6 * 116 = 16, so bin i starts at
        /// byte 16 + i * 116 and bin 5 ends exactly at byte 712.
        /// </summary>
        private const int AL_INTERNAL_MAXBINS = 6;
        private const int AL_DATA_SIZE = 116;
        private const int LDR_DATA_SIZE = 712;

		/// <summary>
		/// Native block owned by this object; Destroy frees it and sets it to null, so every
		/// accessor below is valid only before Dispose.
		/// </summary>
		unsafe private LdrDataEx_t *m_pLdrData;
		/// <summary>
		/// Entries are built from addresses inside m_pLdrData, so they depend on that block staying
		/// allocated.
		/// </summary>
		private BinData[] m_binList;

        /// <summary>
        /// Class constructor
        /// </summary>
        public unsafe LoaderData()
        {
            m_pLdrData = (LdrDataEx_t*)Win32.LocalAlloc(LDR_DATA_SIZE);
            InitBinList();
        }

        /// <summary>
        /// Class destructor
        /// </summary>
        ~LoaderData()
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
            // Clearing the field after freeing means a second Destroy, such as a repeated Dispose,
            // finds null and does nothing.
            LdrDataEx_t *pLdrData = m_pLdrData;
            if (pLdrData != null)
            {
                Win32.LocalFree(pLdrData);
                m_pLdrData = null;
            }
        }

        /// <summary>
        /// The element capacity of the Autoloader.
        /// </summary>
        public unsafe uint LoaderCapacity
        {
            get
            {
                // The native signed count is reinterpreted as uint, so a negative value would come
                // out as a large number.
                return (uint)(m_pLdrData->lCapacity);
            }
        }

        /// <summary>
        /// The operation mode of the Autoloader.
        /// </summary>
        public unsafe OperationMode OperationMode
        {
            get
            {
                OperationMode operationMode = OperationMode.Individual;

                // AlOpForced3To1 and any value not listed keep the default, Individual.
                AlOpMode alOpMode = (AlOpMode)(m_pLdrData->alOpMode);
                switch (alOpMode)
                {
                case AlOpMode.AlOpIndividual:
                    operationMode = OperationMode.Individual;
                    break;
                case AlOpMode.AlOpSeqReject:
                    operationMode = OperationMode.SequentialReject;
                    break;
                case AlOpMode.AlOpSequential:
                    operationMode = OperationMode.Sequential;
                    break;
                case AlOpMode.AlOpForced3To1:
                    break;
                case AlOpMode.AlOpIndf3To1:
                    operationMode = OperationMode.Individual3To1;
                    break;
                default:
                    break;
                }

                return operationMode;
            }
        }

        /// <summary>
        /// The number of Autoloader bins.
        /// </summary>
        public unsafe uint NumberOfBins
        {
            get
            {
                return (uint)(m_pLdrData->lBins);
            }
        }

        /// <summary>
        /// Access a particular bin.
        /// </summary>
        /// <param name="index">The index of the bin to access (from 0 to NumberOfBins)</param>
        /// <returns>The bin data object</returns>
        public unsafe BinData GetBin(uint index)
        {
            // Index must be below the native bin count; with lBins = 4, for example, index 4
            // throws.
            if (index >= (uint)m_pLdrData->lBins)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            return m_binList[index];
        }
        
        /// <summary>
        /// Takes over the values of the other loader block. The bin list keeps pointing into this
        /// instance's own block, so bins handed out earlier show the new values.
        /// </summary>
        public unsafe void Copy(LoaderData loaderData)
        {
            if (loaderData == null)
            {
                throw new ArgumentNullException("loaderData");
            }

            *m_pLdrData = *loaderData.m_pLdrData;
        }

        #region Internal members

        /// <summary>
        /// Hands out the owned pointer without giving up ownership; callers must not free it or use
        /// it after Dispose.
        /// </summary>
        internal unsafe LdrDataEx_t* GetData()
        {
            return m_pLdrData;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Same mapping as the OperationMode getter, including the fall-back to Individual.
        /// </summary>
        private OperationMode MapAlOpModeToOperationMode(AlOpMode opMode)
        {
            OperationMode internalOpMode = OperationMode.Individual;

            switch (opMode)
            {
            case AlOpMode.AlOpIndividual:
                internalOpMode = OperationMode.Individual;
                break;
            case AlOpMode.AlOpSeqReject:
                internalOpMode = OperationMode.SequentialReject;
                break;
            case AlOpMode.AlOpSequential:
                internalOpMode = OperationMode.Sequential;
                break;
            case AlOpMode.AlOpForced3To1:
                break;
            case AlOpMode.AlOpIndf3To1:
                internalOpMode = OperationMode.Individual3To1;
                break;
            default:
                break;
            }

            return internalOpMode;
        }

        private unsafe void InitBinList()
        {
            // Create placeholder for the bin data
            m_binList = new BinData[AL_INTERNAL_MAXBINS];
            if (m_binList == null)
            {
                throw new OutOfMemoryException();
            }

            // i counts bins and j is the byte offset of bin i within the bin area, stepping by
            // 116.
            for (int i = 0, j = 0; i < AL_INTERNAL_MAXBINS; i++, j += AL_DATA_SIZE)
            {
                m_binList[i] = new BinData((BinDataEx_t*)((byte*)m_pLdrData + 
                    (LDR_DATA_SIZE - AL_INTERNAL_MAXBINS * AL_DATA_SIZE + j)));
                if (m_binList[i] == null)
                {
                    throw new OutOfMemoryException();
                }
            }
        }

        #endregion
        #region IDisposable Members
		/// <summary>
		/// Only native memory is held, so the finalizer path and the Dispose path do the same work.
		/// </summary>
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
