/*
 * Declares a copy recording job with read speeds, read-error and tray options and a source device,
 * which records a given Job through a production unit.
 */
using PoINT.AVSDK;
using PoINT.DORRODOR.Net;
using Device = PoINT.AVSDK.Device;

namespace PoINT.Core
{
    internal interface ICopyRecordingJob
    {
        int DataReadSpeed { get; set; }
        int AudioReadSpeed { get; set; }
        bool IgnoreReadErrors { get; set; }
        bool OpenTrayWhenFinished { get; set; }
        void Record(IProductionUnit productionUnit, Job job, string targetPath, string copyPath);
        Device SourceDevice { get; set; }
    }
}
