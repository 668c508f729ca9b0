namespace Publisher.Views
{
    internal delegate void JobInfoEventHandler(object sender, JobInfoEventArgs e);

    /// <summary>
    /// Carries no data; only the event itself signals the job-info change.
    /// </summary>
    internal class JobInfoEventArgs : System.EventArgs
    {
    }
}
