/*
 * Bin roles as bit flags, so one bin can combine roles, for example Import | Reject = 257.
 */
using System;

namespace PoINT.Net.Flags
{
    [Flags]
    public enum BinTypes
    {
        Unknown = 0,
        Import = 1,
        ImportExport = 2,
        Export = 16,
        ExportReject = 32,
        Reject = 256,
        PreferedReject = 512,
        Sorter = 1024
    }
}
