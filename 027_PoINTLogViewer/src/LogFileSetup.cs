/*
 * Configures the native log library. SetResources registers each resource's library path under the
 * native module id mapped from its public ModuleIdentifier, and Teardown asks the library to
 * prepare for unloading. MapLanguage converts public languages to native ones.
 */
namespace PoINT.LogViewer
{
    public partial class LogFileSetup : ILogSetup
    {
        public virtual void SetResources(ResourceInfo[] resourceList)
        {
            // A null list throws on enumeration, and an empty one registers nothing; entries are
            // passed on in order, so a repeated module id is registered again.
            foreach (ResourceInfo resourceInfo in resourceList)
            {
                Module1.LfaSetResource(MapModuleID(resourceInfo.ModuleID), resourceInfo.LibraryPath);
            }
        }

        public virtual void Teardown()
        {
            Module1.LfaPrepareForUnload();
        }

        internal static LogLanguage MapLanguage(Language language)
        {
            switch (language)
            {
                case Language.English:
                    return LogLanguage.LangEnglish;
                case Language.German:
                    return LogLanguage.LangGerman;
                case Language.French:
                    return LogLanguage.LangFrench;
                case Language.Japanese:
                    return LogLanguage.LangJapanese;
                // Chinese has no case here and, like any other unlisted value, becomes
                // LangDefault.
                default:
                    return LogLanguage.LangDefault;
            }
        }

        internal static LogModuleId MapModuleID(ModuleIdentifier moduleID)
        {
            switch (moduleID)
            {
                case ModuleIdentifier.DorrodorClient: return LogModuleId.ModuleClient;
                case ModuleIdentifier.DorrodorProductionServer: return LogModuleId.ModuleProductionServer;
                case ModuleIdentifier.DorrodorControlServer: return LogModuleId.ModuleControlServer;
                case ModuleIdentifier.DorrodorEcr: return LogModuleId.ModuleEcr;
                case ModuleIdentifier.DorrodorDiscReader: return LogModuleId.ModuleDiscReader;
                // SdkBase and any unlisted value map to ModuleSdkBase.
                default: return LogModuleId.ModuleSdkBase;
            }
        }
    }
}
