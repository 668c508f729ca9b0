namespace PoINT.DORRODOR.Net
{
    /// <summary>
    /// Specifies the current state of a job.
    /// </summary>
    public enum Progress
    {
        /// <summary>
        /// The job was just created.
        /// </summary>
        New = 0,

        /// <summary>
        /// Publisher is creating distribution media.
        /// </summary>
        Created = 1,

        /// <summary>
        /// Publisher is generating interleaved image file that is to be put onto distribution media.
        /// </summary>
        CreatingImage = 2,

        /// <summary>
        /// Interleaved image file has been created.
        /// </summary>
        CdImageCreated = 3,

        /// <summary>
        /// The job is started.
        /// </summary>
        JobInProgress = 4,
        
        /// <summary>
        /// The record process of a job.
        /// </summary>
        JobRecording = 5,

        /// <summary>
        /// The verfify process of a job.
        /// </summary>
        JobVerifying = 6,

        /// <summary>
        /// Print labels.
        /// </summary>
        JobPrinting = 7,

        /// <summary>
        /// The job has been successfully finished.
        /// </summary>
        Done = 8
    }
}
