namespace PoINT.DORRODOR
{
	internal enum SupportedLanguages
	{
		/// <summary>
		/// Languages the DORRODOR layer can be switched to.
		/// </summary>
		English,
		German,
		French,
		Japanese
	}
}
