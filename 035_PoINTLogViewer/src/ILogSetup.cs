/*
 * Takes a list of module resource libraries and offers a teardown call.
 */
namespace PoINT.LogViewer
{
	public interface ILogSetup
	{
		void SetResources(ResourceInfo[] resourceList);
		void Teardown();
	}
}
