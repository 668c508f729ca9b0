using System;
using PoINT.DORRODOR.Net;
using Publisher.Tools;

namespace PoINT.Core
{
  /// <summary>
  /// Records an existing image file. The unit fetches the image named in the job itself, so no
  /// recorder is registered for it.
  /// </summary>
  internal class ImageRecordingJob : IImageRecordingJob
  {
    void IImageRecordingJob.Record(IProductionUnit productionUnit, Job job)
    {
      if (job == null)
      {
        throw new ArgumentNullException("job");
      }
      job.Type = JobType.Image;
      Recorder.CreateJob(job, productionUnit);
    }
  }
}
