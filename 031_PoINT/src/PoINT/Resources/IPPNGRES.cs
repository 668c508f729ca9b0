using System;

namespace PoINT.Resources
{
	/// <summary>
	/// Delegate for the MessageReceived event
	/// </summary>
	public delegate void MessageEventHandler(object sender, MessageEventArgs args);

	/// <summary>
	/// Describes the message type to the manager event listener
	/// </summary>
	public enum MessageType : int
	{
		/// <summary>
		/// Panic
		/// </summary>
		Panic = 3,
		/// <summary>
		/// Warning
		/// </summary>
		Warning = 1,
		/// <summary>
		/// Information
		/// </summary>
		Info = 0,
		/// <summary>
		/// Error
		/// </summary>
		Error = 2,
		/// <summary>
		/// Debug
		/// </summary>
		MTDebug = 4,
	}

	/// <summary>
	/// Message texts are looked up by resource ID and formatted with args. Because of params,
	/// callers may pass no arguments at all.
	/// </summary>
	public interface IPPNGRES 
	{
		/// <summary>
		/// Event fires when a message is received.  Can
		/// be attached to from the managed side.
		/// </summary>
		event MessageEventHandler MessageReceived;

		/// <summary>
		/// Loads a message resource by the resource ID
		/// </summary>
		string LoadMessage(string messageID, params object[] args);
		
		/// <summary>
		/// Passes a message to the subscribers of the
		/// MessageReceived event.
		/// </summary>
		void PrintMessage(MessageType messageType, string messageID, params object[] args);
	}
}
