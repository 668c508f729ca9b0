/*
 * Public identifiers a native application id is mapped to, with Unknown as the zero fallback.
 */
namespace PoINT.LogViewer
{
    public enum ApplicationIdentifier
    {
        Unknown = 0,
        Dorrodor = 1
    }
}
