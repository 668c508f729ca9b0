/*
 * Works out the product edition from a UID.dat file and keeps it in a lazily created singleton.
 * UpdateEdition finds the file, reads it through PoINT.Tools.OemInfo.GetOemInfo, maps the result
 * to Publisher's OEMType and stores it through the private OEMVersion setter. Later reads of
 * OEMVersion return that stored value from the same instance. Until UpdateEdition succeeds,
 * callers get the field's default enum value.
 */
namespace PoINT.DORRODOR.Tools
{
    using System;
    using PoINT.Tools;
    using PoINT.Tools.Logging;
    using Publisher.Common;
    using Publisher.Tools;
    using System.Windows.Forms;
    using System.IO;


    /// <summary>
    /// This class represents the OEM information.
    /// </summary>
    internal class OemInfo
    {
        #region Member Variables
        /// <summary>
        /// The OEM Instance
        /// </summary>
        private static OemInfo __oemInfo;

        /// <summary>
        /// private lock object used to guarantee thread-safety.
        /// </summary>
        private static Object __padLock = new Object();
        #endregion

        #region Member Variables

        /// <summary>
        /// Written only by UpdateEdition through the OEMVersion setter.
        /// </summary>
        private Publisher.Common.OEMType _oemType;

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        private OemInfo()
        {
        }
        #endregion

        /// <summary>
        /// Get the only instance of this class.
        /// </summary>
        /// <returns></returns>
        private static OemInfo GetInstance()
        {
            // Double-checked locking: the outer test avoids taking the lock once the instance
            // exists, and the inner test stops two threads that both passed the outer test from
            // creating two instances.
            if (__oemInfo == null)
            {
                lock (__padLock)
                {
                    if (__oemInfo == null)
                    {
                        __oemInfo = new OemInfo();
                    }
                }
            }
            return __oemInfo;
        }
        #region Properties
        /// <summary>
        /// Gets the OEM type.
        /// </summary>
        public static OEMType OEMVersion
        {
            get
            {
                return GetInstance()._oemType;
            }
            private set
            {
                GetInstance()._oemType = value;
            }
        } 
        #endregion

        internal static void UpdateEdition()
        {
            string startup = Application.StartupPath;
            string uidPath = Path.Combine(startup, "UID.dat");
            if (!File.Exists(uidPath))
            {
                // Fallback: the CDserver folder is a sibling of the startup folder, so a startup
                // folder X\Bin leads to X\CDserver\UID.dat.
                string parent = Path.GetDirectoryName(startup);
                uidPath = Path.Combine(parent, "CDserver");
                uidPath = Path.Combine(uidPath, "UID.dat");
            }

            if (File.Exists(uidPath))
            {
                // Exceptions from reading or mapping are swallowed without a log entry, so
                // OEMVersion keeps its previous value.
                try
                {
                    Reporting.WriteLogMessage(LogType.Info, LogLevel.Full, MessageID.MessageUnlocalizedString, string.Format("Reading OEM info from '{0}'", uidPath));
                    OEMVersion = MapOemType(global::PoINT.Tools.OemInfo.GetOemInfo(uidPath));
                }
                catch (Exception)
                {
                }
            }
            else
            {
                Reporting.WriteLogMessage(LogType.Warning, LogLevel.Normal, MessageID.MessageUnlocalizedString, "Failed to determine OEM info. The UID file is missing.");
            }
        }

        private static OEMType MapOemType(PoINT.Tools.OemType type)
        {
            // Starting from PoINT means any source value not named in the switch also maps to
            // PoINT.
            OEMType ret = OEMType.PoINT;
            switch (type)
            {
                case PoINT.Tools.OemType.PoINT:
                    ret = OEMType.PoINT;
                    break;
                case PoINT.Tools.OemType.Torlafen:
                    ret = OEMType.Torlafen;
                    break;
                case PoINT.Tools.OemType.PELBEVAN:
                    ret = OEMType.Pelbevan;
                    break;
            }
            return ret;
        }
    }
}
