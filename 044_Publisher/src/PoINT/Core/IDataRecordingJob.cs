/*
 * Declares a disposable data recording job that owns a Job and a Volume and records from a volume
 * definition path. It can reinitialize its job, its settings or its volume with the chosen file
 * systems, and it reports media type, capacity and used space.
 */
using System;
using PoINT.AVSDK.Base;
using PoINT.DORRODOR.Net;
using Publisher.Tools;

namespace PoINT.Core
{
    internal interface IDataRecordingJob : IDisposable
    {
        void Record(IProductionUnit productionUnit, string volumeDefinitionPath, string copyPath);
        void ChangeMediaType(avMediaType mediaType, uint capacity);
        void ReinitializeJob();
        void ReinitializeJobSettings();
        void ReinitializeVolume(avFileSystems fileSystems);
        Volume Volume { get; }
        Job Job { get; }
        bool IsMultiSession { get; set; }
        string VolumeName { get; set; }
        avMediaType MediaType { get; }
        uint Capacity { get; }
        uint UsedSpace { get; }
    }
}
