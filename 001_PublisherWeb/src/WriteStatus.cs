namespace Publisher.Web
{
	/// <summary>
	/// The result of writing a posted file block; ClientDataModule sends each failure to the client
	/// as its own HTTP status code.
	/// </summary>
	public enum WriteStatus
	{
		Unknown,
		Success,
		InProgress,
		Error,
		ErrorBadBlock,
		ErrorBadHeader,
		ErrorDirectoryNotFound,
		ErrorNoAccess,
		ErrorNoSpace,
		ErrorTargetFileMissing,
		ErrorUnknownFileSignature,
		FileExists
	}
}
