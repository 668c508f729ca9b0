/*
 * Holds an audio disc being assembled: an image volume, a track list, and a job settings template
 * filled from registry defaults. Record copies that template into a new Job and hands it to the
 * recording pipeline under RecorderManager.SyncRoot. With no production unit, it queues a file
 * transfer under a freshly numbered job id. Otherwise it creates an audio job on the unit. The
 * stored media type and capacity let ResetVolume and ReinitializeJob rebuild the volume with the
 * same settings. Dispose, reached directly or from the finalizer, releases the volume.
 */
using System;
using System.Collections.Generic;
using PoINT.AVSDK;
using PoINT.DORRODOR.Net;
using PoINT.AVSDK.Base;
using PoINT.Tools.Logging;
using Publisher.Tools;
using Volume = Publisher.Tools.Volume;

namespace PoINT.Core
{
  internal class AudioRecordingJob : IAudioRecordingJob, IDisposable
  {
    private Volume m_volume;
    private Job m_job;
    private List<string> m_trackList;
    private avMediaType m_mediaType;
    private uint m_capacity;

    public AudioRecordingJob(avMediaType mediaType, uint capacity)
    {
      // Uses the parameters directly because m_mediaType and m_capacity are only assigned further
      // down.
      m_volume = InitVolume(mediaType, capacity);
      ((IAudioRecordingJob)this).ReinitializeJobSettings();
      m_trackList = new List<string>();
      m_mediaType = mediaType;
      m_capacity = capacity;
    }

    ~AudioRecordingJob()
    {
      Dispose(false);
    }

    public void Dispose()
    {
      Dispose(true);
    }

    void IAudioRecordingJob.ChangeMediaType(avMediaType mediaType, uint capacity)
    {
      m_volume.ChangeImageOptions(mediaType, capacity);
      m_mediaType = mediaType;
      m_capacity = capacity;
    }

    /// <summary>
    /// Each call copies m_job into a new Job, so the object passed on is separate from the template
    /// that the Job property exposes.
    /// </summary>
    void IAudioRecordingJob.Record(IProductionUnit productionUnit, string volumeDefinitionPath, string copyPath)
    {
      if (String.IsNullOrEmpty(volumeDefinitionPath))
      {
        throw new ArgumentNullException("targetPath");
      }
      Job job = new Job();
      job.Copy(m_job);
      // Without a production unit, copyPath is required. The recorder is stored under a new job
      // number, and a file transfer is started for that id.
      if (productionUnit == null)
      {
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
        // With a production unit, the job is created on the unit and the recorder is stored under
        // that job's own id. Audio discs always get FinalizeDisc set to true.
        job.Type = JobType.Audio;
         
        lock (RecorderManager.SyncRoot)
        {
          Recorder.CreateJob(job, productionUnit);
          DataRecorder recorder = new DataRecorder(volumeDefinitionPath, job);
          recorder.FinalizeDisc = true;
          recorder.CopyPath = copyPath;
          RecorderManager.AddObject(job.Id, recorder);
        }
      }
    }

    /// <summary>
    /// Full reset: a new volume from the stored media type and capacity, an empty track list and
    /// fresh default settings. ResetVolume does the same but keeps m_job.
    /// </summary>
    void IAudioRecordingJob.ReinitializeJob()
    {
      m_volume = InitVolume(m_mediaType, m_capacity);
      m_trackList.Clear();
      ((IAudioRecordingJob)this).ReinitializeJobSettings();
    }

    void IAudioRecordingJob.ReinitializeJobSettings()
    {
      // Replaces m_job instead of changing it, so a Job obtained earlier from the Job property
      // keeps its old settings.
      m_job = new Job();
      ApplicationSettings.GetJobDefaultsFromRegistry(m_job);
    }

    void IAudioRecordingJob.ResetVolume()
    {
      m_volume = InitVolume(m_mediaType, m_capacity);
      m_trackList.Clear();
    }

    /// <summary>
    /// Capacity and MediaType are read from the volume, not from the stored fields.
    /// </summary>
    uint IAudioRecordingJob.Capacity
    {
      get { return m_volume.Capacity; }
    }

    Job IAudioRecordingJob.Job
    {
      get { return m_job; }
    }

    avMediaType IAudioRecordingJob.MediaType
    {
      get { return m_volume.MediaType; }
    }

    /// <summary>
    /// Reports 0 when the volume raises AvException while computing its used space.
    /// </summary>
    uint IAudioRecordingJob.UsedSpace
    {
      get
      {        
        uint used = 0;
        try
        {
          used = m_volume.UsedSpace;
        }
        catch (AvException) 
        { 
        }
        return used;
      }
    }

    /// <summary>
    /// The getter returns a new array, so callers cannot change the internal list. The setter
    /// clears first, so a null value throws from AddRange after the list is already empty.
    /// </summary>
    string[] IAudioRecordingJob.TrackList
    {
      get
      {
        return m_trackList.ToArray();
      }
      set
      {
        m_trackList.Clear();
        m_trackList.AddRange(value);
      }
    }

    public Volume Volume
    {
      get { return m_volume; }
    }

    /// <summary>
    /// A null name from the volume is returned as an empty string.
    /// </summary>
    string IAudioRecordingJob.VolumeName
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

    private Volume InitVolume(avMediaType mediaType, uint capacity)
    {
      Reporting.WriteLogMessage(LogType.Info, LogLevel.Full, MessageID.MessageInitializeAudioVolume);
      ImageVolumeOptions imageVolumeOptions = new ImageVolumeOptions();
      return new Volume(imageVolumeOptions, mediaType, capacity);
    }

    /// <summary>
    /// Nulling m_volume makes a second call skip disposal. SuppressFinalize runs only on the
    /// explicit Dispose path.
    /// </summary>
    protected void Dispose(bool bDisposing)
    {
      if (m_volume != null)
      {
        m_volume.Dispose();
        m_volume = null;
      }
      if (bDisposing)
        GC.SuppressFinalize(this);
    }
  }
}
