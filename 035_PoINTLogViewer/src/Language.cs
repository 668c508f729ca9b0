/*
 * Lists the languages a log reader can be set to, English being zero.
 */
namespace PoINT.LogViewer
{
	public enum Language
	{
		English = 0,
		German  = 1,
		French  = 2,
		Japanese= 3,
		Chinese = 4
	}
}
