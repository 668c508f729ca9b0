/*
 * Declares a quality check that runs with combinable verification flags.
 */
using System;
using PoINT.DORRODOR.Net;

namespace PoINT.Core
{
	[Flags]
	internal enum VerificationTypes
	{
		/// <summary>
		/// Zero value, meaning no flag is set.
		/// </summary>
		NotSet,
		Comparison = 1 << 0,
		FastMediaCheck = 1 << 1,
		FullMediaCheck = 1 << 2,
	}

    internal interface IQualityCheck
    {
        void Record(VerificationTypes verificationTypes, IProductionUnit productionUnit, bool useSorter);
    }
}
