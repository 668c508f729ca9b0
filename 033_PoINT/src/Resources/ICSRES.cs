namespace PoINT.Resources
{
    /// <summary>
    /// Represents the message resource of a CCC node.
    /// </summary>
	public interface ICSRES
	{
        /// <summary>
        /// Occurs when a <see cref="ICSRES"/> has received a message from the node. 
        /// </summary>
		event MessageEventHandler MessageReceived;
        /// <summary>
        /// Message resource's log file path.
        /// </summary>
        string LogFilePath { get; set; }
        /// <summary>
        /// Outputs the message on the console whose messageID is equal to the specified messageID.
        /// </summary>
        /// <param name="messageID">The message's ID.</param>
        /// <param name="args">The message's parameter object.</param>
        /// <returns>Returns message as string.</returns>
        string LoadMessage(string messageID, params object[] args);
        /// <summary>
        /// Prints the message on the console whose messageID is equal to the specified messageID if 
        /// the specified message type is not masked.
        /// </summary>
        /// <param name="messageType">The type of the message.</param>
        /// <param name="messageID">The message's ID.</param>
        /// <param name="args">The message's parameter object.</param>
        void PrintMessage(MessageType messageType, string messageID, params object[] args);
	}
}
