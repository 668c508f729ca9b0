using System;

namespace Publisher.Web
{
	/// <summary>
	/// The verifications of a job; several can be combined. Complete compares the recorded data,
	/// Fast and Advanced are the fast and the full media check.
	/// </summary>
	[Flags]
	public enum ProductionJobVerificationMode
	{
		NotSet = 0,
		Complete = 0x1,
		Fast = 0x2,
		Advanced = 0x4
	}
}
