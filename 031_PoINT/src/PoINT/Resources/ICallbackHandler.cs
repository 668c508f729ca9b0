/*
 * Declares a callback that receives raw pointers and returns an int.
 */
namespace PoINT.Resources
{
	internal interface ICallbackHandler
	{
		/// <summary>
		/// Both parameters are unmanaged pointers, so implementations must be unsafe code.
		/// </summary>
		unsafe int MsgLiCBFunc(sbyte* limp, MsgLiInfo * liip);
	}
}
