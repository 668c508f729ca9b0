namespace PoINT.Resources
{
    /// <summary>
    /// Represents the types of message messages.
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// Values rise with severity from Info 0 to Panic 3.
        /// </summary>
        Panic = 3,
        Error = 2,
        Warning = 1,
        Info = 0
    }	
}
