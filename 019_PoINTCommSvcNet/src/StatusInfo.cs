#pragma warning restore 1591

namespace PoINT.CommSvc.Net
{
    using System;

	/// <summary>
	/// Status information.
	/// </summary>
	public partial class StatusInfo : IDisposable
    {
		/// <summary>
		/// Native status block owned here: eight 168-byte drive records, one printer record, then
		/// header and status text. Destroy frees it and nulls the pointer.
		/// </summary>
		unsafe private SStatusArea *m_pStatusArea;

        /// <summary>
        /// Class constructor
        /// </summary>
        public StatusInfo()
        {
            CommonInit();
        }

        /// <summary>
        /// Class destructor
        /// </summary>
        ~StatusInfo()
        {
			Dispose(false);
        }    

        /// <summary>
        /// The status block starts zeroed, until a query fills it.
        /// </summary>
        private unsafe void CommonInit()
        {
            m_pStatusArea = (SStatusArea*)Win32.LocalAlloc(sizeof(SStatusArea));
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
            SStatusArea *pStatusArea = m_pStatusArea;
            if (pStatusArea != null)
            {
                Win32.LocalFree(pStatusArea);
                m_pStatusArea = null;
            }
        }

        /// <summary>
        /// Status information about the drives.
        /// </summary>
        public unsafe  StatusInfo.DeviceStatus[] DriveStatus
        {
            get
            {
                StatusInfo.DeviceStatus[] retStatus;

                // Drive records start at byte 0 of the status block.
                SArDev *pDriveStatus = (SArDev*)((byte*)m_pStatusArea);

                // Always eight entries, whether or not that many drives are present.
                retStatus = new DeviceStatus[8];
                // j is the byte offset of drive i; drive 7, for example, starts at 7 * 168 = 1176.
                for (int i = 0, j = 0; i < 8; i++, j += 168)
                {
                    // Each entry takes a copy of its record inside m_pStatusArea, which its own
                    // Destroy frees.
                    retStatus[i] = new DeviceStatus((SArDev*)((byte*)pDriveStatus + j));
                }

                return retStatus;
            }
        }

        /// <summary>
        /// Status information about the printer.
        /// </summary>
        public unsafe StatusInfo.DeviceStatus[] PrinterStatus
        {
            get
            {
                StatusInfo.DeviceStatus[] retStatus;

                // The printer record follows the eight drive records, at byte 8 * 168 = 1344.
                SArDev *pDriveStatus = (SArDev*)((byte*)m_pStatusArea + 8 * 168);

                retStatus = new DeviceStatus[1];
                retStatus[0] = new DeviceStatus((SArDev*)((byte*)pDriveStatus));

                return retStatus;
            }
        }

        /// <summary>
        /// General information (header) about the current status.
        /// </summary>
        public unsafe string HeaderText
        {
            get
            {
                // Header text begins after the printer record at byte 9 * 168 = 1512 and may use
                // up to 80 bytes before the status text.
                return new String((sbyte*)((byte*)m_pStatusArea + 9 * 168));
            }
        }

        /// <summary>
        /// A textual (speaking) Status information message.
        /// </summary>
        public unsafe string StatusText
        {
            get
            {
                // Starts at byte 1512 + 80 = 1592.
                return new String((sbyte*)((byte*)m_pStatusArea + 9 * 168 + 80));
            }
        }

        /// <summary>
        /// Status message identifier.
        /// </summary>
        public unsafe uint StatusId
        {
            get
            {
                return (uint)(m_pStatusArea->ulStatusMsg);
            }
        }

        /// <summary>
        /// Overall server status.
        /// </summary>
        public unsafe ServerState ServerState
        {
            get
            {
                ServerState state = ServerState.Unknown;

                // Codes 0 to 6 are listed; any other value is reported as Unknown.
                switch (m_pStatusArea->lState)
                {
                case 0:
                    state = ServerState.Unknown;
                    break;
                case 1:
                    state = ServerState.Normal;
                    break;
                case 2:
                    state = ServerState.BinMedia;
                    break;
                case 3:
                    state = ServerState.MediaNotAvailable;
                    break;
                case 4:
                    state = ServerState.AutoloaderNotAvailable;
                    break;
                case 5:
                    state = ServerState.Stopped;
                    break;
                case 6:
                    state = ServerState.Error;
                    break;
                default:
                    break;
                }

                return state;
            }
        }

        #region Internal members

        /// <summary>
        /// Returns the owned pointer; it stays owned here and is invalid after Dispose.
        /// </summary>
        unsafe internal SStatusArea *GetStruct()
        {
            return m_pStatusArea;
        }

        #endregion

        #region IDisposable Members
        /// <summary>
        /// Manually dispose of the object (free memory).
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

        #region DeviceStatus class

        // ===========================================================================
        // Class DeviceStatus
        //
        // Remarks:
        //   Class with all device status information
        // ===========================================================================
        public partial class DeviceStatus : IDisposable
        {
            /// <summary>
            /// Native device record; Destroy frees it and sets the pointer to null.
            /// </summary>
            unsafe private SArDev *m_pArDev;

            /// <summary>
            /// Copies the record, so the entry stays readable after the status block is freed.
            /// </summary>
            internal unsafe DeviceStatus(SArDev *pArDev)
            {
                m_pArDev = (SArDev*)Win32.LocalAlloc(sizeof(SArDev));
                *m_pArDev = *pArDev;
            }

            /// <summary>
            /// Class destructor
            /// </summary>
            ~DeviceStatus()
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
                SArDev *pArDev = m_pArDev;
                if (pArDev != null)
                {
                    Win32.LocalFree(pArDev);
                    m_pArDev = null;
                }
            }

            /// <summary>
            /// Identifies the device for this status.
            /// </summary>
            public unsafe string DeviceText
            {
                get
                {
                    // Device text starts at the first byte of the record and may use up to 20
                    // bytes before JobText.
                    return new String((sbyte*)m_pArDev);
                }
            }

            /// <summary>
            /// Identifies a job on the device.
            /// </summary>
            public unsafe string JobText
            {
                get
                {
                    // Starts at byte 20 (5 * 4) and may use up to 20 bytes before ProgressText at
                    // byte 40.
                    return new String((sbyte*)((byte*)m_pArDev + 5 * 4));
                }
            }

            /// <summary>
            /// Identifies a function in progress (like recording).
            /// </summary>
            public unsafe string ProgressText
            {
                get
                {
                    // Starts at byte 40 (10 * 4) of the record.
                    return new String((sbyte*)((byte*)m_pArDev + 10 * 4));
                }
            }

            /// <summary>
            /// The function in progress (like record or print).
            /// </summary>
            public unsafe ProgressType ProgressType
            {
                get
                {
                    ProgressType progressType = ProgressType.None;

                    // Codes 0 to 6 are listed; any other value is reported as None.
                    switch ((m_pArDev->lArProgType))
                    {
                    case 0:
                        progressType = ProgressType.None;
                        break;
                    case 1:
                        progressType = ProgressType.Record;
                        break;
                    case 2:
                        progressType = ProgressType.Simulate;
                        break;
                    case 3:
                        progressType = ProgressType.Verify;
                        break;
                    case 4:
                        progressType = ProgressType.QuickCheck;
                        break;
                    case 5:
                        progressType = ProgressType.QualityCheck;
                        break;
                    case 6:
                        progressType = ProgressType.Print;
                        break;
                    default:
                        break;
                    }

                    return progressType;
                }
            }

            /// <summary>
            /// Completed percentage of the function.
            /// </summary>
            public unsafe int Percentage
            {
                get
                {
                    // Returned as stored, with no clamping to the range 0 to 100.
                    return (int)(m_pArDev->lArProgress);
                }
            }

            /// <summary>
            /// The total progress of the job.
            /// </summary>
            public unsafe int TotalProgress
            {
                get
                {
                    return (int)(m_pArDev->lTotalProgress);
                }
            }

            #region IDisposable Members
            /// <summary>
            /// Only native memory is held, so both dispose paths do the same work.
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
        #endregion
    }
}
