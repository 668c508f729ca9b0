/*
 * Setup contract: register resource libraries per module, and prepare the library for unloading.
 */
namespace PoINT.LogViewer
{
    public interface ILogSetup
    {
        void SetResources(ResourceInfo[] resourceList);

        void Teardown();
    }
}
