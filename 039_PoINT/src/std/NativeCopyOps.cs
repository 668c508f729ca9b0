/*
 * Native C++ value type whose CopyFrom passes _this and @as to Module1.CopyAssignPair for copy
 * assignment.
 */
using System.Runtime.CompilerServices;
using Microsoft.VisualC;

namespace std
{
 	[NativeCppClass, DebugInfoInPDB(), MiscellaneousBits(64)]
	internal struct NativeCopyOps
	{
		[SpecialName]
		public unsafe static void CopyFrom(NativeCopyOps* _this, NativeCopyOps* @as)
		{
			Module1.CopyAssignPair(_this, @as);
		}
	}
}
