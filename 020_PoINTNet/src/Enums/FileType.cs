namespace PoINT.Net.Enums
{
    /// <summary>
    /// File type file transfer info object.
    /// </summary>
    public enum FileType
    {
        /// <summary>
        /// Kind of file named in a FileTransferInfo. Values are implicit, so add new members only
        /// at the end.
        /// </summary>
        Image,
        Print,
        Dat,
        Project,
        FormattingImage
    }
}
