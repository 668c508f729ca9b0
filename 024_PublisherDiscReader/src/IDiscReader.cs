/*
 * Contract of a disc reader. It has events for copy status, copy completion, general status and
 * per-disc status, and properties that set the target path, naming, copy mode and per-disc time
 * limit. It also covers device and input bin selection, licensing, statistics, and commands to
 * start or abort a copy operation.
 */
namespace Publisher.DiscReader
{
    public interface IDiscReader
    {
        event CopyStatusEventHandler CopyStatusChanged;

        event CopyFinishEventHandler CopyOperationCompleted;

        event StatusEventHandler StatusChanged;

        event DiscStatusEventHandler DiscStatusChanged;

        void InitializeDevices();

        void InitializeEventHandling();

        /// <summary>
        /// Checks if license is available.
        /// </summary>
        bool IsDiscReaderLicensed
        {
            get;
        }

        string TargetPath
        {
            get;
            set;
        }

        string TargetSubDirNameSpec
        {
            get;
            set;
        }

        uint StartSequenceNumber
        {
            get;
            set;
        }

        string JobName
        {
            get;
            set;
        }

        CopyMode CopyMode
        {
            get;
            set;
        }

        uint MaxCopyTimePerDisc
        {
            get;
            set;
        }

        bool IgnoreTimeoutIfDiscOk
        {
            get;
            set;
        }

        IDevice[] Devices
        {
            get;
        }

        IDevice CurrentDevice
        {
            get;
            set;
        }

        IBin CurrentBin
        {
            get;
            set;
        }

        /// <summary>
        /// Set-only, so the reject-bin choice cannot be read back through this interface.
        /// </summary>
        bool MoveDubiousDiscsToRejectBin
        {
            set;
        }

        IStatistics Statistics
        {
            get;
        }

        void UpdateLicense();

        void StartCopyOperation();

        void Abort();

        bool IsBusy
        {
            get;
        }
    }
}
