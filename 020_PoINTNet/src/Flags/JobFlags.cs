using System;

namespace PoINT.Net.Flags
{
    /// <summary>
    /// Used in class JobInfo to communicate mode flags (what operation to run)
    /// </summary>
    [Flags]
    public enum JobFlags
    {
        /// <summary>
        /// Zero means the server applies its defaults. Any bit set replaces those defaults for this
        /// job.
        /// </summary>
        NotSet		 = 0,		// Applies server default!
        Verification = 0x1,
        BurnProof	 = 0x2,
        Simulation   = 0x4,
        FastMediaCheck = 0x8,
        FullMediaCheck = 0x10,
	/// <summary>
	/// Bits 0x20 to 0x80 are left unused, so a new flag placed there does not clash with these.
	/// </summary>
	UseSorter      = 0x100,
        IsSplittable = 0x200,
        JOB_FLG_USE_CACHE = 0x400,
        JOB_FLG_DELETE_FILES = 0x800
    }
}
