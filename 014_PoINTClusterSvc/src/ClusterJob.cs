using System;
using PoINT.Net;
using PoINT.Net.Enums;

namespace PoINT.ClusterSvc
{
    /// <summary>
    /// Some flags for indicating which file should be transfered
    /// </summary>
    [Flags]
    public enum ClusterJobFileTransferFlags
    {
        /// <summary>
        /// Values are bits and may be combined; 0x08 is not used.
        /// </summary>
        TransferNone = 0x00,
        TransferImageFile = 0x01,
        TransferProjFile = 0x02,
        FormattingImage = 0x04,
        TransferPrintFile = 0x10,
        TransferDatFile = 0x20
    };

    /// <summary>
    /// Order of members gives their numeric values, starting at zero.
    /// </summary>
    public enum ClusterJobTransferStatus
    {
        TransferPending,
        TransferRequested,
        TransferInProgress,
        TransferCancelPending,
        TransferComplete,
        TransferStopped
    }
}
