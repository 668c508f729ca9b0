/*
 * Declares one factory method that supplies an IRegistrationServiceClient instance.
 */
namespace PoINT.DORRODOR.Net
{
    public interface IFactory
    {
        IRegistrationServiceClient GetRegSvcClient();
    }
}
