/*
 * Builds and owns a native go/stop control block that asks the service to start, stop or break a
 * list of jobs. The constructor allocates one block with a fixed header plus one 32-bit id per
 * job. It writes the exec type, job count, job ids and the optional ANSI user and computer names
 * at fixed byte offsets. The read-only properties decode those same offsets. GetStruct hands the
 * raw block to internal callers, and Dispose or the finalizer frees it through Destroy, which
 * clears the pointer so a repeat call does nothing.
 */
#pragma warning restore 1591

namespace PoINT.CommSvc.Net
{
    using System;
    using System.Runtime.InteropServices;
    using PoINT.Tools;
    using PoINT.CommSvc.Net.Tools;

	/// <summary>
	/// Execute control structure.
	/// </summary>
	public class ExecuteControl : IDisposable
    {
		/// <summary>
		/// Points to the block laid out as exec type and job count first, user name at byte 12,
		/// computer name at byte 268, job ids at byte 284; null once freed.
		/// </summary>
		unsafe private GoStopCtrl *m_pGoStopCtrl;

        /// <summary>
        /// Class constructor. An empty user or computer name leaves its field empty.
        /// </summary>
        public unsafe ExecuteControl(string userName, string computerName, int[] jobList, JobAction jobAction)
        {
            // Checked before allocating, so a null list throws without any native memory being
            // taken.
            if (jobList == null)
                throw new ArgumentNullException("jobList");

            // The job numbers follow the fixed part at byte 284 (71 * 4), one 32-bit id each.
            m_pGoStopCtrl = (GoStopCtrl*)Win32.LocalAlloc(71 * 4 + jobList.Length * 4);
            // A JobAction outside Stop, Start and Break is stored as the stop type, because the
            // mapper falls back to ExecTypeStop.
            m_pGoStopCtrl->lExecType = (int)MapJobActionToExecType(jobAction);
            m_pGoStopCtrl->lJobCnt = jobList.Length;
            // For an empty list nothing is copied, the count is zero and the block is exactly 284
            // bytes.
            Marshal.Copy(jobList, 0, new IntPtr((byte*)m_pGoStopCtrl + 71 * 4), jobList.Length);

            if (String.IsNullOrEmpty(userName) == false)
            {
                // The user field runs 256 bytes from byte 12 to 268, so at most 255 characters are
                // allowed before the terminator.
                if (userName.Length >= 256)
                    throw new ArgumentOutOfRangeException("userName");

                using (NStringA tmp = new NStringA(userName))
                {
                    // The NStringA temporary is only needed during the copy and is disposed right
                    // after it.
                    Module1.strcpy_s((sbyte*)((byte*)m_pGoStopCtrl + 3 * 4), 256, tmp);
                }
            }

            if (String.IsNullOrEmpty(computerName) == false)
            {
                // Measured after normalising, as in the job's Computer property.
                String strValue = Helpers.NormalizeComputerName(computerName);
                // The computer field runs 16 bytes from byte 268 to 284, so at most 15 characters
                // are accepted.
                if (strValue.Length >= 16)
                    throw new ArgumentOutOfRangeException("computerName");

                using (NStringA tmp = new NStringA(strValue))
                {
                    Module1.strcpy_s((sbyte*)((byte*)m_pGoStopCtrl + 67 * 4), 16, tmp);
                }
            }
        }

        /// <summary>
        /// Class destructor
        /// </summary>
        ~ExecuteControl()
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
            GoStopCtrl *pGoStopCtrl = m_pGoStopCtrl;
            if (pGoStopCtrl != null)
            {
                Win32.LocalFree(pGoStopCtrl);
                m_pGoStopCtrl = null;
            }
        }

        /// <summary>
        /// Gets the user name.
        /// </summary>
        public unsafe string UserName
        {
            get
            {
                // Reads the null-terminated ANSI text at byte 12; like every property here it
                // needs an undisposed instance.
                return new String((sbyte*)((byte*)m_pGoStopCtrl + 3 * 4));
            }
        }

        /// <summary>
        /// The address of the client host from which to execute the function.
        /// </summary>
        public unsafe string ComputerName
        {
            get
            {
                return new String((sbyte*)((byte*)m_pGoStopCtrl + 67 * 4));
            }
        }

        /// <summary>
        /// List of job identifiers.
        /// </summary>
        public unsafe int[] JobList
        {
            get
            {
                int[] retList;
                GoStopCtrl *pStop = m_pGoStopCtrl;

                // The length comes from lJobCnt, so for a constructor-built block it equals the
                // original list length; the result is a fresh copy and edits do not reach the
                // block.
                retList = new int[pStop->lJobCnt];
                Marshal.Copy(new IntPtr(((byte*)pStop + 71 * 4)), retList, 0, retList.Length);

                return retList;
            }
        }

        /// <summary>
        /// Job action (start, stop, or break).
        /// </summary>
        public unsafe JobAction JobAction
        {
            get
            {
                JobAction jobAction = JobAction.Stop;

                int execType = m_pGoStopCtrl->lExecType;
                // For example a stored 2 reads back as Break, while any value outside 0 to 2 is
                // reported as Stop.
                switch (execType)
                {
                case 0:
                    jobAction = JobAction.Stop;
                    break;
                case 1:
                    jobAction = JobAction.Start;
                    break;
                case 2:
                    jobAction = JobAction.Break;
                    break;
                default:
                    break;
                }

                return jobAction;
            }
        }

        #region Internal members

        /// <summary>
        /// The returned pointer stays owned by this instance; callers must not free it and must be
        /// done before Dispose, which sets it to null.
        /// </summary>
        internal unsafe GoStopCtrl *GetStruct()
        {
            return m_pGoStopCtrl;
        }

        #endregion
        
        #region Private members

        /// <summary>
        /// Start becomes ExecTypeStart; an unknown action becomes ExecTypeStop.
        /// </summary>
        private static ExecType MapJobActionToExecType(JobAction jobAction)
        {
            ExecType execType = ExecType.ExecTypeStop;

            switch (jobAction)
            {
            case JobAction.Stop:
                execType = ExecType.ExecTypeStop;
                break;
            case JobAction.Start:
                execType = ExecType.ExecTypeStart;
                break;
            case JobAction.Break:
                execType = ExecType.ExecTypeBreak;
                break;
            default:
                break;
            }

            return execType;
        }

        /// <summary>
        /// Inverse of MapJobActionToExecType, with Stop as the fallback for unknown exec types.
        /// </summary>
        private static JobAction MapExecTypeToJobAction(ExecType execType)
        {
            JobAction jobAction = JobAction.Stop;

            switch (execType)
            {
            case ExecType.ExecTypeStop:
                jobAction = JobAction.Stop;
                break;
            case ExecType.ExecTypeStart:
                jobAction = JobAction.Start;
                break;
            case ExecType.ExecTypeBreak:
                jobAction = JobAction.Break;
                break;
            default:
                break;
            }

            return jobAction;
        }

        #endregion

        #region IDisposable Members
		/// <summary>
		/// Frees the block in both the disposing and finalizer paths, since the native block is the
		/// only resource held.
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
