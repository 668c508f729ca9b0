/*
 * Exposes only the display name of an input bin.
 */
namespace Publisher.DiscReader
{
    public interface IBin
    {
        string Name
        {
            get;
        }
    }
}
