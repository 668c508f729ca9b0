/*
 * Public severity levels, from Info at 0 to Panic at 3, mapped from native message types.
 */
namespace PoINT.LogViewer
{
    public enum MessageType
    {
        Panic = 3,
        Warning = 1,
        Info = 0,
        Error = 2
    }
}
