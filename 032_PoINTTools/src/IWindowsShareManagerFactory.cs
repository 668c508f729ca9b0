/*
 * Contract for getting a share manager rooted at a base path; WindowsShareManagerFactory
 * implements it by constructing a new WindowsShareManager.
 */
namespace PoINT.Tools
{
    //*********************************************************************************
    //* IWindowsShareManagerFactory
    //*********************************************************************************
    public interface IWindowsShareManagerFactory
    {
        IWindowsShareManager GetInstance(string basePath);
    }
}
