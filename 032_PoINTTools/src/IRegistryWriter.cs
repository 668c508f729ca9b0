/*
 * Abstracts writing one string value under a local machine registry key; RegistryHandler is the
 * default implementation.
 */
namespace PoINT.Tools
{
    //*********************************************************************************
    //* IRegistryWriter
    //*********************************************************************************
    public interface IRegistryWriter
    {
        void WriteStringToLocalMachine(string keyName, string valueName, string value);
    }
}
