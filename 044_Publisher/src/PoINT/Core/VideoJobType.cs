/*
 * Lists the video disc formats a video volume can be reinitialized for.
 */
namespace PoINT.Core
{
    internal enum VideoJobType
    {
        VCD,
        SVCD,
        DVDVideo,
        BDVideo
    }
}
