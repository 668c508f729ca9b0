namespace PoINT.Resources
{
    /// <summary>
    /// Represents a method that handles native callback functions.
    /// </summary>
    internal interface ICallbackHandler
	{
        /// <summary>
        /// Representatives for the native MsgLiCBFunc of ccc_mll.h. The handler handles the MsgLiCB 
        /// callback and transmitts a MessageEventArg to the registered MessageReceivedHandler.
        /// </summary>
        /// <param name="limp">Message, triggered by the unmanaged Message Library Consumer.</param>
        /// <param name="liip">Structure triggered by the unmanaged Message Library Consumer.</param>
        /// <returns>Returns 1 if the callback function has been invoked properly.</returns>
        unsafe int MsgLiCBFunc(sbyte* limp, MsgLiInfo* liip );
	}
}
