using System;
using System.Runtime.InteropServices;

namespace PoINT.Resources
{
    public partial class CSRES
    {
        #region Declarations

        /// <summary>
        /// Keeps the callback alive while the library holds its function pointer.
        /// </summary>
        private MsgLiCallback _msgLiCallback;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the native message resource and registers <see cref="MsgLiCBFunc"/>, so that
        /// printed messages come back as MessageReceived events.
        /// </summary>
        public unsafe CSRES()
        {
            _pNativeRes = (NativePPNGRES*)NativeMethods.@new((uint)sizeof(NativePPNGRES));
            if (_pNativeRes == null)
                throw new OutOfMemoryException();
            _msgLiCallback = new MsgLiCallback(MsgLiCBFunc);
            NativeMethods.MsgLiRegisterMsgCbFunc(Marshal.GetFunctionPointerForDelegate(_msgLiCallback).ToInt64(), 0);
        }

        #endregion

        #region ICSRES Members

        /// <summary>
        /// Looks the message up by its ID and formats it with args. An ID the message table does
        /// not hold is returned as it stands, unformatted.
        /// </summary>
        public virtual unsafe string LoadMessage(string messageID, params object[] args)
        {
            string message = _pNativeRes->LoadMessage(messageID);
            if (message == null)
                return messageID;
            if (args != null && args.Length > 0)
                message = string.Format(message, args);
            return message;
        }

        /// <summary>
        /// Loads the message and prints it through the library, which hands it to
        /// <see cref="MsgLiCBFunc"/>.
        /// </summary>
        public virtual unsafe void PrintMessage(MessageType messageType, string messageID, params object[] args)
        {
            _pNativeRes->PrintMessage(MapMessageType(messageType), LoadMessage(messageID, args));
        }

        #endregion
    }
}
