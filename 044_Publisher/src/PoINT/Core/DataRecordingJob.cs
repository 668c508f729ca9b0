/*
 * Holds a data disc being assembled: a volume with a chosen set of file systems and a job settings
 * template filled from registry defaults. InitVolume builds the volume and attaches ISO 9660,
 * Joliet and UDF rules for each file system flag present, then names it from the current time.
 * Record copies the template into a new Job. With no production unit, it queues a file transfer.
 * Otherwise it creates a data job on the unit whose finalization depends on IsMultiSession. The
 * stored media type and capacity let the volume be rebuilt later with the preferred file systems.
 */
using System;
using PoINT.AVSDK;
using PoINT.AVSDK.Attributes;
using PoINT.AVSDK.Base;
using PoINT.DORRODOR.Net;
using PoINT.Tools;
using PoINT.Tools.Logging;
using Publisher.Tools;
using Volume = Publisher.Tools.Volume;

namespace PoINT.Core
{
  internal class DataRecordingJob : IDataRecordingJob, IDisposable
  {
    private Volume m_volume;
    private Job m_job;
    private avMediaType m_mediaType;
    private uint m_capacity;
    private bool _isMultiSession;


    public DataRecordingJob(avMediaType mediaType, uint capacity)
    {     
      // The file systems come from the preferred set for the given media type, which
      // ReinitializeJob uses again later.
      m_volume = InitVolume(StaticTools.GetPreferredFileSystems(mediaType), mediaType, capacity);
      ((IDataRecordingJob)this).ReinitializeJobSettings();
      m_mediaType = mediaType;
      m_capacity = capacity;
      _isMultiSession = false;
    }

    ~DataRecordingJob()
    {
      Dispose(false);
    }

    public void Dispose()
    {
      Dispose(true);
    }

    #region IDataRecordingJob Members

    /// <summary>
    /// Each call copies m_job into a new Job, so the recorder gets its own object rather than the
    /// template.
    /// </summary>
    void IDataRecordingJob.Record(IProductionUnit productionUnit, string volumeDefinitionPath, string copyPath)
    {
      if (String.IsNullOrEmpty(volumeDefinitionPath))
      {
        throw new ArgumentNullException("targetPath");
      }
      Job job = new Job();
      job.Copy(m_job);
      if (productionUnit == null)
      {
        // Without a production unit, copyPath is required. The recorder is stored under a new job
        // number, and a file transfer starts for that id inside the same lock.
        if (String.IsNullOrEmpty(copyPath))
        {
          throw new ArgumentNullException("copyPath");
        }
        lock (RecorderManager.SyncRoot)
        {
          DataRecorder recorder = new DataRecorder(volumeDefinitionPath, job);
          recorder.CopyPath = copyPath;

          JobId jobId = new Job(JobIDGenerator.GetNextJobNumber()).Id;
          RecorderManager.AddObject(jobId, recorder);
          FileTransferManager.BeginTransfer(jobId, null, null);
        }
      }
      else
      {
        job.Type = JobType.Data;
                  
        lock (RecorderManager.SyncRoot)
        {
          Recorder.CreateJob(job, productionUnit);
          DataRecorder recorder = new DataRecorder(volumeDefinitionPath, job);
          // A multi-session job leaves the disc unfinalized so later sessions can be added;
          // otherwise the disc is finalized.
          recorder.FinalizeDisc = !_isMultiSession;
          recorder.CopyPath = copyPath;
          RecorderManager.AddObject(job.Id, recorder);
        }
      }
    }

    /// <summary>
    /// Keeps the current volume and its file systems. The stored values matter only when the volume
    /// is rebuilt, where the media type picks the preferred file systems.
    /// </summary>
    void IDataRecordingJob.ChangeMediaType(avMediaType mediaType, uint capacity)
    {
      m_volume.ChangeImageOptions(mediaType, capacity);
      m_mediaType = mediaType;
      m_capacity = capacity;
    }

    /// <summary>
    /// Rebuilds the volume with the preferred file systems for the stored media type, then resets
    /// the settings template. IsMultiSession is left as it was.
    /// </summary>
    void IDataRecordingJob.ReinitializeJob()
    {
      ((IDataRecordingJob)this).ReinitializeVolume(StaticTools.GetPreferredFileSystems(m_mediaType));
      ((IDataRecordingJob)this).ReinitializeJobSettings();
    }

    void IDataRecordingJob.ReinitializeJobSettings()
    {
      m_job = new Job();
      ApplicationSettings.GetJobDefaultsFromRegistry(m_job);
    }

    /// <summary>
    /// Builds a fresh volume with the caller's file system choice but the stored media type and
    /// capacity.
    /// </summary>
    void IDataRecordingJob.ReinitializeVolume(avFileSystems fileSystems)
    {
      m_volume = InitVolume(fileSystems, m_mediaType, m_capacity);
    }

    Volume IDataRecordingJob.Volume
    {
      get { return m_volume; }
    }

    Job IDataRecordingJob.Job
    {
      get { return m_job; }
    }

    bool IDataRecordingJob.IsMultiSession
    {
      get
      {
        return _isMultiSession;
      }
      set
      {
        _isMultiSession = value;
      }
    }

    string IDataRecordingJob.VolumeName
    {
      get
      {
        string volumeName = m_volume.VolumeName;
        if (volumeName == null)
          volumeName = String.Empty;
        return volumeName;
      }
      set
      {
        m_volume.VolumeName = value;
      }
    }

    avMediaType IDataRecordingJob.MediaType
    {
      get { return m_volume.MediaType; }
    }

    uint IDataRecordingJob.Capacity
    {
      get { return m_volume.Capacity; }
    }

    /// <summary>
    /// Reads UsedDataSpace with no exception handling, so volume errors reach the caller.
    /// </summary>
    uint IDataRecordingJob.UsedSpace
    {
      get { return m_volume.UsedDataSpace; }
    }
    #endregion

    /// <summary>
    /// Nulling m_volume makes repeated calls skip disposal. SuppressFinalize runs only when called
    /// through Dispose.
    /// </summary>
    protected virtual void Dispose(bool bDisposing)
    {
      if (m_volume != null)
      {
        m_volume.Dispose();
        m_volume = null;
      }
      if (bDisposing)
        GC.SuppressFinalize(this);
    }

    private Volume InitVolume(avFileSystems fileSystems, avMediaType mediaType, uint capacity)
    {
      Reporting.WriteLogMessage(LogType.Info, LogLevel.Full, MessageID.MessageInitializeDataVolume);
      DataVolumeOptions dataVolumeOptions = new DataVolumeOptions(avVolFormat.avVF_GENDATA);
      dataVolumeOptions.FileSystems = fileSystems;
      // Becomes true for either ISO 9660 or Joliet, and selects the compact digits-only volume
      // name below.
      bool haveIso9660 = false;
      Volume volume = new Volume(dataVolumeOptions, mediaType, capacity);
      // Each flag is tested by bitwise AND. For example, ISO plus UDF attaches ISO and UDF rules
      // and sets haveIso9660; UDF alone attaches only UDF rules.
      if ((fileSystems & avFileSystems.AV_VOFS_ISO) > 0)
      {
        ISO9660Rules iso9660Rules = new ISO9660Rules();
        iso9660Rules.Special |= avISOSpecialOptions.avISOSpecialOptionIPMOffsetFirstTransfer;
        iso9660Rules.Special |= avISOSpecialOptions.avISOSpecialOptionIPMStopAfterSpecialFiles;
        volume.Attributes.Iso9660Rules = iso9660Rules;
        haveIso9660 = true;
      }
      if ((fileSystems & avFileSystems.AV_VOFS_JOLIET) > 0)
      {
        JolietRules jolietRules = new JolietRules();
        jolietRules.Special |= avJolietSpecialOptions.avJolietSpecialOptionIPMOffsetFirstTransfer;
        jolietRules.Special |= avJolietSpecialOptions.avJolietSpecialOptionIPMStopAfterSpecialFiles;
        volume.Attributes.JolietRules = jolietRules;
        haveIso9660 = true;
      }
      if ((fileSystems & avFileSystems.AV_VOFS_UDF) > 0)
      {
        UdfRules udfRules = new UdfRules();
        udfRules.Special |= avUdfSpecialOptions.avUdfSpecialOptionIPMOffsetFirstTransfer;
        udfRules.Special |= avUdfSpecialOptions.avUdfSpecialOptionIPMStopAfterSpecialFiles;
        volume.Attributes.UdfRules = udfRules;
      }
      // Any exception from setting the name is swallowed, and the volume keeps whatever name it
      // already had.
      try
      {
        if (haveIso9660)
        {
          // Day, month, four-digit year, hour and minute run together with no separators, giving
          // twelve digits.
          volume.VolumeName = String.Format("{0:dd}{0:MM}{0:yyyy}{0:HH}{0:mm}", DateTime.Now);
        }
        else
          volume.VolumeName = String.Format("{0:d} {0:t}", DateTime.Now);
      }
      catch { }
      return volume;
    }
  }
}
