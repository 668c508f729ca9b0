/*
 * Display languages for log text; English is zero and is the handler's default.
 */
namespace PoINT.LogViewer
{
    public enum Language
    {
        Chinese = 4,
        Japanese = 3,
        French = 2,
        German = 1,
        English = 0
    }
}
