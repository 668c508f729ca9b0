using System.IO;
using System.Windows.Forms;
using PoINT.LogViewer;

namespace PoINT.Tools
{
    /// <summary>
    /// Hands the log engine the message library of each module, so it can translate the entries
    /// of PoINT-format logs. The libraries lie beside the program, named after their module.
    /// </summary>
    internal static class ResTable
    {
        public static void SetResourceList()
        {
            ModuleIdentifier[] modules =
            {
                ModuleIdentifier.SdkBase,
                ModuleIdentifier.DorrodorClient,
                ModuleIdentifier.DorrodorProductionServer,
                ModuleIdentifier.DorrodorControlServer,
                ModuleIdentifier.DorrodorEcr,
                ModuleIdentifier.DorrodorDiscReader
            };
            ResourceInfo[] resourceList = new ResourceInfo[modules.Length];

            for (int i = 0; i < modules.Length; i++)
            {
                resourceList[i] = new ResourceInfo(modules[i], Path.Combine(Application.StartupPath, modules[i] + ".dll"));
            }

            ILogSetup logSetup = new LogFileSetup();
            logSetup.SetResources(resourceList);
        }
    }
}
