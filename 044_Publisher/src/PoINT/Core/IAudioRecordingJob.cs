/*
 * Declares a disposable audio recording job. It holds a Job and a Volume, tracks media type and
 * capacity against used space, exposes a track list and volume name, and records through a
 * production unit.
 */
using System;
using PoINT.AVSDK.Base;
using PoINT.DORRODOR.Net;
using Publisher.Tools;

namespace PoINT.Core
{
    internal interface IAudioRecordingJob : IDisposable
    {
        uint Capacity { get; }
        void ChangeMediaType(avMediaType mediaType, uint capacity);
        Job Job { get; }
        avMediaType MediaType { get; }
        void Record(IProductionUnit productionUnit, string targetPath, string copyPath);
        void ReinitializeJob();
        void ReinitializeJobSettings();
        void ResetVolume();
        uint UsedSpace { get; }
        string[] TrackList { get; set; }
        Volume Volume { get; }
        string VolumeName { get; set; }
    }
}
