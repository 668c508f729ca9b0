namespace PoINT.Resources
{
    /// <summary> 
    /// Represents the method(s) that handles the MessageReceived events of a <see cref="CSRES"/>.
    /// </summary>
	public delegate void MessageEventHandler(object sender, MessageEventArgs args);
}
