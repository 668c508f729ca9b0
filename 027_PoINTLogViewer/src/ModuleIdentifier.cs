/*
 * Public module ids; LogFileSetup maps each to a native module, with SdkBase as the fallback.
 */
namespace PoINT.LogViewer
{
    public enum ModuleIdentifier
    {
        DorrodorDiscReader = 5,
        DorrodorEcr = 4,
        DorrodorControlServer = 3,
        DorrodorProductionServer = 2,
        DorrodorClient = 1,
        SdkBase = 0
    }
}
