using System;

namespace PoINT.Net.Flags
{
	/// <summary>
	/// Autoloader modes what types of rejects are allowed.
	/// </summary>
    [Flags]
    public enum AutoloaderMode
    {
        /// <summary>
        /// Zero sets no bits, so the server applies its own default mode.
        /// </summary>
        NotSet = 0,			// Applies server default

        SequentiellReject		= 0x00000001,	// Not supported 

        SequentiellNoReject		= 0x00000002,	// Not supported 

        IndividualReject 		= 0x00000004,

        IndividualNoReject		= 0x00000008,	// Not supported 

        /// <summary>
        /// With this mode the disc is always overwritten on reject, and the server waits for the
        /// client to release it.
        /// </summary>
        Individual3To1		    = 0x00000010,	// Always overwrite on reject. Wait for client to release.

        AutoloaderWithPrintingModuleStandardMapping = 0x00000020,

        AutoloaderWithPrintingModulePrintThroughMapping = 0x00000040,
    }
}
