/*
 * Overall server state, numbered implicitly from Unknown = 0 through Error = 6.
 */
namespace PoINT.Net.Enums
{
    /// <summary>
    /// The server state.
    /// </summary>
    public enum ServerState
    {
        Unknown,
        Normal,
        BinFullOrEmpty,
        MediaNotAvailable,
        AutoloaderNotAvailable,
        Stopped,
        Error
    }
}
