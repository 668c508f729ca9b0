/*
 * Status of a file transfer: Continue 0, Complete 1, Failed 2.
 */
namespace PoINT.Net.Enums
{
    public enum TransferStatus
    {
        Continue,
        Complete,
        Failed
    }
}
