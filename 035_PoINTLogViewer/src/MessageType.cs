namespace PoINT.LogViewer
{
	/// <summary>
    /// The LogMessage type
    /// </summary>
	public enum MessageType : int
	{
		Info    = 0,
		Warning = 1,
		Error   = 2,
		Panic   = 3
	}
}
