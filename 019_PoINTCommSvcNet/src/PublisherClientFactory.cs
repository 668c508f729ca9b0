namespace PoINT.CommSvc.Net
{
	/// <summary>
	/// Publisher client factory for more complex scenarios.
	/// </summary>
	public class PublisherClientFactory 
	{
		/// <summary>
		/// Default optional implementing class of IPublisherClient
		/// </summary>
		public virtual IPublisherClient GetInstance(int pipeNumber, PipeLogEntryHandler logEntryHandler)
		{
			// Virtual factory method, so a derived factory can return a different IPublisherClient
			// for a given pipe number. Log entries go to the supplied handler.
			return new PublisherClient(pipeNumber, logEntryHandler);
		}
		/// <summary>
		/// Default optional implementing class of IPublisherClient
		/// </summary>
        public virtual IPublisherClient GetInstance(PipeLogEntryHandler logEntryHandler)
		{
			// Overload without a pipe number; the PublisherClient constructor without one chooses
			// the pipe.
			return new PublisherClient(logEntryHandler);
		}
		/// <summary>
		/// Default optional implementing class of IPublisherClient
		/// </summary>
		public static IPublisherClient GetNewInstance(int pipeNumber, PipeLogEntryHandler logEntryHandler)
		{
			// Static counterpart for callers that need no overridable factory. It always creates a
			// PublisherClient and ignores any subclass override.
			return new PublisherClient(pipeNumber, logEntryHandler);
		}
		/// <summary>
		/// Default optional implementing class of IPublisherClient
		/// </summary>
        public static IPublisherClient GetNewInstance(PipeLogEntryHandler logEntryHandler)
		{
			// Static, pipe-less variant; like the other static method, it cannot be replaced by
			// subclassing.
			return new PublisherClient(logEntryHandler);
		}
	}
}
