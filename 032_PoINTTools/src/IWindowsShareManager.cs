/*
 * Contract for creating and removing named shares over directories; as it is disposable,
 * WindowsShareManager uses Dispose to release the shares recorded in the registry.
 */
using System;

namespace PoINT.Tools
{
    //*********************************************************************************
    //* IWindowsShareManager
    //*********************************************************************************
    public interface IWindowsShareManager : IDisposable
    {
        bool CreateShare(string directoryName, string shareName, ShareAccessRule[] accessRules);
        bool RemoveShare(string shareName, bool removeDirectory);
    }
}
