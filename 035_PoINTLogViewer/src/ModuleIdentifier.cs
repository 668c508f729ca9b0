/*
 * Numbers the modules whose resource libraries a log setup can receive, SdkBase being zero.
 */
namespace PoINT.LogViewer
{
	/// <summary>
	/// Module identifier
	/// </summary>
	public enum ModuleIdentifier : int
	{
		SdkBase				= 0,
		DorrodorClient			= 1,
		DorrodorProductionServer= 2,
		DorrodorControlServer   = 3,
		DorrodorEcr				= 4,
		DorrodorDiscReader		= 5
	}
}
