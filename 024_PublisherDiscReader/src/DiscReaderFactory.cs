/*
 * Returns a new DiscReader per call, not yet initialized.
 */
namespace Publisher.DiscReader
{
    public class DiscReaderFactory
    {
        public static IDiscReader GetDiscReader()
        {
            return new DiscReader();
        }
    }
}
