using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using PoINT.Tools;

namespace PoINT.Resources
{
    /// <summary>
    /// Incapsulates the message node resources of the CGN Application Server through ManagedMsgLibConsumer.cpp interface.
    /// </summary>
    public partial class CSRES : ICSRES, ICallbackHandler, IDisposable
	{
        #region Declarations

        /// <summary>
        /// Invocation list for MessageReceived; replaced as a whole on add and remove, so a copy
        /// read once stays stable while it is invoked.
        /// </summary>
        private MessageEventHandler _messageReceived;        
        private string _logFilePath;
        unsafe private NativePPNGRES* _pNativeRes;
        
        #endregion

        #region ICSRES Members

        /// <summary>
        /// Occurs when a CSRES has received a message.
        /// </summary>
        public virtual event MessageEventHandler MessageReceived
        {
            // Synchronized locks on this instance, so concurrent subscribers cannot lose each
            // other's handlers when combining the list.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _messageReceived = (MessageEventHandler)Delegate.Combine(_messageReceived, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _messageReceived = (MessageEventHandler)Delegate.Remove(_messageReceived, value);
            }
        }

    	protected virtual void raise_MessageReceived(object sender, MessageEventArgs value) {
    		// The field is copied once so a concurrent remove cannot null it between the check and
    		// the call.
    		MessageEventHandler handler = _messageReceived;

    		if ( handler != null ) 
    		{
    			handler(sender, value);
    		}
    	}

    	/// <summary>
    	/// Message resource's log file path.
    	/// </summary>
    	public virtual string LogFilePath {
        	get { return _logFilePath; }
        	set { _logFilePath = value; }
    	}

        #endregion

        #region ICallbackHandler Members

        /// <summary>
        /// Verarbeitet die Meldungen der Library und leitet sie als <see cref="MessageEventArgs"/> an die registrierte 
        /// <see cref="MessageEventHandler"/>-Funktion weiter. 
        /// </summary>
        /// <param name="limp">Meldung, die vom Message Library Consumer an die Callback-Funktion übergeben wird.</param>
        /// <param name="liip">Struktur, die vom Message Library Consumer an die Callback-Funktion übergeben wird.</param>
        /// <returns>Wenn die Funktion den Wert 1 zurückgibt, wird der Aufruf an die Callback-Funktion gemäß dem Typ der 
        /// Nachricht von der Library weitergeleitet, andernfalls wird die Meldung ignoriert.</returns>
        public virtual unsafe int MsgLiCBFunc(sbyte* limp, MsgLiInfo* liip )
	    {
            // The native message text becomes the single entry of Messages.
            MessageType msgType;
            MessageEventArgs msgEventArgs = new MessageEventArgs();
            List<string> msgs = new List<string>();
            // Assumes limp points at a zero-terminated string; the text is copied before the
            // callback returns.
            msgs.Add(new string(limp));

            // Unknown native types fall back to Info instead of failing, so every callback still
            // raises the event.
            switch (liip->Type)
            {
                case MsgType.MsgInfo: msgType = MessageType.Info; break;
                case MsgType.MsgWarn: msgType = MessageType.Warning; break;
                case MsgType.MsgError: msgType = MessageType.Error; break;
                case MsgType.MsgPanic: msgType = MessageType.Panic; break;
                default: msgType = MessageType.Info; break;
            }

            msgEventArgs.Type = msgType;
            msgEventArgs.Messages = msgs.ToArray();
            // Triggert die MessageReceivedHandler-Funktion.
            TriggerMessageReceivedEventHandler(msgEventArgs);
            // Returning 1 lets the library forward the message by its type; the handlers' outcome
            // never changes the return value.
            return 1;
	    }
        #endregion

        #region Private Functions

        /// <summary>
        /// Weiterleitung des Aufrufs an die MessageReceivedHandler-Funktion.
        /// </summary>
        /// <param name="args">Parameter des MessageReceivedHandler.</param>
        private void TriggerMessageReceivedEventHandler(MessageEventArgs args)
        {
            // Handlers run on the thread that called the native callback, and an exception from
            // one of them propagates back into that call.
            raise_MessageReceived(this, args);        
        }

        /// <summary>
        /// Mappt den MsgType in den vereinfachten MessageType.
        /// </summary>
        private static MessageType MapMsgType(MsgType type)
        {
            // Any value not listed in the switch maps to Info.
            MessageType msgType = MessageType.Info;
            switch (type)
            {
                case MsgType.MsgInfo: msgType = MessageType.Info; break;
                case MsgType.MsgWarn: msgType = MessageType.Warning; break;
                case MsgType.MsgError: msgType = MessageType.Error; break;
                case MsgType.MsgPanic: msgType = MessageType.Panic; break;
            }
            return msgType;
        }

        /// <summary>
        /// Mappt den vereinfachten MessageType in den MsgType.
        /// </summary>
        private static MsgType MapMessageType(MessageType type)
        {
            // Any value not listed in the switch maps to MsgInfo.
            MsgType msgType = MsgType.MsgInfo;
            switch (type)
            {
                case MessageType.Info: msgType = MsgType.MsgInfo; break;
                case MessageType.Warning: msgType = MsgType.MsgWarn; break;
                case MessageType.Error: msgType = MsgType.MsgError; break;
                case MessageType.Panic: msgType = MsgType.MsgPanic; break;
            }
            return msgType;
        }

        /// <summary>
        /// Disposes the native unmanaged resource of the CSRES.
        /// </summary>
        /// <param name="disposing">disposing flag</param>
        protected virtual unsafe void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The null check plus resetting to null makes a second Dispose call a no-op.
                if(_pNativeRes != null)
                {
                    // The callback is unregistered before the resource is deleted, so the library
                    // cannot call back into a released object.
                    NativeMethods.MsgLiRegisterMsgCbFunc(0, 0);
                    NativeMethods.delete(_pNativeRes);
                    _pNativeRes = null;
                }
            }
            else
            {
                // Cleanup code hers, if any.
                CleanupRes();
            }
        }

        /// <summary>
        /// Takes the same unregister-then-delete path as the disposing branch, for the finalizer
        /// case.
        /// </summary>
        unsafe private void CleanupRes()
        {
            if (_pNativeRes != null)
            {
                CleanupNativeRes(_pNativeRes);
            }
        }

        unsafe private void CleanupNativeRes(NativePPNGRES* nativeRes)
        {
            // Remove the callback.
            NativeMethods.MsgLiRegisterMsgCbFunc(0, 0);
            // Delete the ressource.
            NativeMethods.delete(nativeRes);
            _pNativeRes = null;
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases the native unmanaged resource of the CSRES. 
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Native cleanup has already run here, so the finalizer path is skipped.
            GC.SuppressFinalize(this);
        }

        #endregion
    }  
}
