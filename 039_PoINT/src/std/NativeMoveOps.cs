/*
 * Native C++ value type whose MoveFrom passes _this and @as to Module1.CopyAssignRange.
 */
using System.Runtime.CompilerServices;
using Microsoft.VisualC;

namespace std
{
 	[NativeCppClass, DebugInfoInPDB(), MiscellaneousBits(64)]
	internal struct NativeMoveOps
	{
		[SpecialName]
		public unsafe static void MoveFrom(NativeMoveOps* _this, NativeMoveOps* @as)
		{
			Module1.CopyAssignRange(_this, @as);
		}
	}
}
