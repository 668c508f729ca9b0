using System;
using PoINT.DORRODOR.Net;
using Publisher.Tools;
using Device = PoINT.AVSDK.Device;

namespace PoINT.Core
{
  /// <summary>
  /// Copies the disc in a source drive: the unit's recorder, or the image recorder alone, reads
  /// it when the job's data is asked for. The read settings are kept between recordings.
  /// </summary>
  internal class CopyRecordingJob : ICopyRecordingJob
  {
    private Device m_sourceDevice;
    private int m_dataReadSpeed;
    private int m_audioReadSpeed;
    private bool m_ignoreReadErrors;
    private bool m_openTrayWhenFinished;

    #region ICopyRecordingJob Members

    int ICopyRecordingJob.DataReadSpeed
    {
      get { return m_dataReadSpeed; }
      set { m_dataReadSpeed = value; }
    }

    int ICopyRecordingJob.AudioReadSpeed
    {
      get { return m_audioReadSpeed; }
      set { m_audioReadSpeed = value; }
    }

    bool ICopyRecordingJob.IgnoreReadErrors
    {
      get { return m_ignoreReadErrors; }
      set { m_ignoreReadErrors = value; }
    }

    bool ICopyRecordingJob.OpenTrayWhenFinished
    {
      get { return m_openTrayWhenFinished; }
      set { m_openTrayWhenFinished = value; }
    }

    Device ICopyRecordingJob.SourceDevice
    {
      get { return m_sourceDevice; }
      set { m_sourceDevice = value; }
    }

    void ICopyRecordingJob.Record(IProductionUnit productionUnit, Job job, string targetPath, string copyPath)
    {
      if (String.IsNullOrEmpty(targetPath))
      {
        throw new ArgumentNullException("targetPath");
      }
      if (job == null)
      {
        throw new ArgumentNullException("job");
      }
      // Without a production unit the disc is only copied to copyPath, which is then required,
      // under a number from JobIDGenerator.
      if (productionUnit == null)
      {
        if (String.IsNullOrEmpty(copyPath))
        {
          throw new ArgumentNullException("copyPath");
        }
        lock (RecorderManager.SyncRoot)
        {
          CopyRecorder recorder = CreateRecorder(job, targetPath, copyPath);
          recorder.IsImageRecorder = true;
          JobId jobId = new Job(JobIDGenerator.GetNextJobNumber()).Id;
          RecorderManager.AddObject(jobId, recorder);
          FileTransferManager.BeginTransfer(jobId, null, null);
        }
      }
      else
      {
        job.Type = JobType.Copy;

        lock (RecorderManager.SyncRoot)
        {
          // The recorder copies the job, so it is made after CreateJob has filled in the id.
          Recorder.CreateJob(job, productionUnit);
          CopyRecorder recorder = CreateRecorder(job, targetPath, copyPath);
          recorder.TargetDevice = productionUnit.Device;
          RecorderManager.AddObject(job.Id, recorder);
        }
      }
    }

    #endregion

    private CopyRecorder CreateRecorder(Job job, string volumeDefinitionPath, string copyPath)
    {
      CopyRecorder recorder = new CopyRecorder(m_sourceDevice, job, volumeDefinitionPath);
      recorder.DataReadSpeed = m_dataReadSpeed;
      recorder.AudioReadSpeed = m_audioReadSpeed;
      recorder.IgnoreReadErrors = m_ignoreReadErrors;
      recorder.OpenTrayWhenFinished = m_openTrayWhenFinished;
      recorder.CopyPath = copyPath;
      return recorder;
    }
  }
}
