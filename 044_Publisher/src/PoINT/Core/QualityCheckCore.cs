/*
 * Turns a set of verification flags into a quality-check job and queues it on the given production
 * unit. Nothing is kept between calls.
 */
using System;
using PoINT.DORRODOR.Net;

namespace PoINT.Core
{
	class QualityCheckCore : IQualityCheck
	{
		#region IQualityCheck implementation
		void IQualityCheck.Record(VerificationTypes verificationTypes, IProductionUnit productionUnit, bool useSorter)
		{
			if( verificationTypes == VerificationTypes.NotSet )
				throw new System.ArgumentException("Bad verification type.", "verificationTypes");
			if( productionUnit== null )
				throw new System.ArgumentNullException("productionUnit");
			
			Job quologue = new Job();
			quologue.Type = JobType.QualityCheck;

			// Each flag is tested on its own, so Comparison | FastMediaCheck turns on verification
			// and the fast check while the full check stays off.
			quologue.EnableVerification   = (verificationTypes & VerificationTypes.Comparison) != 0;
			quologue.EnableFastMediaCheck = (verificationTypes & VerificationTypes.FastMediaCheck) != 0;
			quologue.EnableFullMediaCheck = (verificationTypes & VerificationTypes.FullMediaCheck) != 0;
			quologue.EnableSorterBin      = useSorter;
			productionUnit.AddJob(quologue);
		}
		#endregion
	}
}
