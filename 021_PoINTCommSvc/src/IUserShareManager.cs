/*
 * Contract for per-user Windows shares: Initialize sets the base directory, after which
 * CreateShare, GetShareInfo and RemoveShare act per Windows identity.
 */
namespace PoINT.CommSvc
{
    using System.Security.Principal;

    public interface IUserShareManager
    {
        bool IsInitialized { get; }

        bool CreateShare(WindowsIdentity windowsIdentity);

        SharePathInfo GetShareInfo(WindowsIdentity windowsIdentity);

        void Initialize(string basePath);

        bool RemoveShare(WindowsIdentity windowsIdentity);
    }
}
