namespace PoINT.Net.Enums
{
	/// <summary>
	/// Type of job to process.
	/// </summary>
	public enum LicenseType
	{
		/// <summary>
		/// Bit mask value for Publisher Builder based jobs.
		/// </summary>
		PublisherBuilder,

		/// <summary>
		/// Bit mask value for Copy Builder based jobs.
		/// </summary>
		CopyBuilder,

		/// <summary>
		/// Bit mask value for Audio Builder based jobs.
		/// </summary>
		AudioBuilder,

		/// <summary>
		/// Bit mask value for DDP jobs.
		/// </summary>
		DDP,

		/// <summary>
		/// Bit mask value for SDK jobs.
		/// </summary>
		SDK,

		/// <summary>
		/// Bit mask value for ECR jobs.
		/// </summary>
		ECR,

		/// <summary>
		/// Bit mask value for printing of jobs.
		/// </summary>
		Printing,

		/// <summary>
		/// Bit mask value for advanced printing of jobs.
		/// </summary>
		AdvancedPrinting,

		/// <summary>
		/// Bit mask value for print before record jobs.
		/// </summary>
		PrintBefore,

		/// <summary>
		/// Bit mask value for label editor.
		/// </summary>
		LabelEditor,

		/// <summary>
		/// Bit mask value for mp3 format support.
		/// </summary>
		Mp3
	}
}
