/*
 * Read-only view of a disc publishing device: its name, bin mode, type, input bins and last error
 * code.
 */
namespace Publisher.DiscReader
{
    public interface IDevice
    {
        string Name
        {
            get;
        }

        BinMode BinMode
        {
            get;
        }

        DeviceType DeviceType
        {
            get;
        }

        IBin[] InputBins
        {
            get;
        }

        ErrorCode Error
        {
            get;
        }
    }
}
