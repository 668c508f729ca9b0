/*
 * Abstracts reading one string value under a local machine registry key, so that callers can
 * supply another reader.
 */
namespace PoINT.Tools
{
    //*********************************************************************************
    //* IRegistryReader
    //*********************************************************************************
    public interface IRegistryReader
    {
        string GetStringFromLocalMachine(string keyName, string valueName);
    }
}
