/*
 * Read-only totals for a copy run: media and bad discs, good and bad directories and files, and
 * tracks. Statistics computes them from the per-medium records it keeps.
 */
namespace Publisher.DiscReader
{
    public interface IStatistics
    {
        int NumberOfBadDiscs
        {
            get;
        }

        int NumberOfMedia
        {
            get;
        }

        int NumberOfBadDirs
        {
            get;
        }

        int NumberOfGoodDirs
        {
            get;
        }

        int NumberOfBadFiles
        {
            get;
        }

        int NumberOfGoodFiles
        {
            get;
        }

        int TotalNumberOfTracks
        {
            get;
        }

        int NumberOfGoodTracks
        {
            get;
        }

        int NumberOfBadTracks
        {
            get;
        }
    }
}
