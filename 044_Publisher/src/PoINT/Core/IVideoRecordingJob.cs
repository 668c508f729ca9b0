/*
 * Declares a disposable video recording job whose volume is reinitialized for a VideoJobType. It
 * carries a path, a volume name, media type, capacity and used space, plus a switch for
 * standard-compliant BD video media.
 */
using System;
using PoINT.DORRODOR.Net;
using PoINT.AVSDK.Base;
using Publisher.Tools;

namespace PoINT.Core
{
    internal interface IVideoRecordingJob : IDisposable
    {
        uint Capacity { get; }
        void ChangeMediaType(avMediaType mediaType, uint capacity);
        Job Job { get; }
        avMediaType MediaType { get; }
        string Path { get; set; }
        void Record(IProductionUnit productionUnit, string targetPath, string copyPath);
        void ReinitializeJobSettings();
        void ReinitVolume(VideoJobType type);
        uint UsedSpace { get; }
        Volume Volume { get; }
        string VolumeName { get; set; }
        VideoJobType VideoType { get; }
        void CreateStanardCompliantBDVideoMedia(bool bStandardCompliant);
    }
}
