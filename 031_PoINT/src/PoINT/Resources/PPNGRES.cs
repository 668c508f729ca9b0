namespace PoINT.Resources
{
	/// <summary>
	/// The message resources of the Publisher client; served by the same native message
	/// library as <see cref="CSRES"/>.
	/// </summary>
	public class PPNGRES : CSRES, IPPNGRES
	{
	}
}
