namespace Publisher.Web
{
	/// <summary>
	/// The entries of a verification drop-down list; the list item values are these numbers.
	/// </summary>
	public enum VerificationModes
	{
		Disabled,
		Verification,
		FastMediaCheck,
		FullMediaCheck
	}
}
