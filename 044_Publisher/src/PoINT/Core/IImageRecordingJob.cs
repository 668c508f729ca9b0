/*
 * Declares an image recording job that records a given Job through a production unit.
 */
using PoINT.DORRODOR.Net;

namespace PoINT.Core
{
    internal interface IImageRecordingJob
    {
        void Record(IProductionUnit productionUnit, Job job);
    }
}
