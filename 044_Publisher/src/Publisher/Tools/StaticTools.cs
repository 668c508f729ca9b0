/*
 * Static helpers for the Publisher UI and its file handling. They resize images, position dialogs
 * over their owner, format byte counts, draw separator lines, and build config, working and temp
 * paths. They also map media types to file systems, clamp control values, create or remove files
 * and folders while logging failures, and normalize user, computer and server names. The methods
 * are independent except for their overload chains and IsValidServerName's use of
 * GetInvalidServerNameChars. TOCPrintFile relies on SafeRemoveFile to delete its temporary file.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using PoINT.AVSDK.Base;
using PoINT.Tools.Logging;
using Image = System.Drawing.Image;

namespace Publisher.Tools
{
    internal sealed class StaticTools
    {
        #region Constructors

        private StaticTools()
        {
        }

        #endregion Constructors

        #region Methods

        #region Static Methods

        /// <summary>
        /// Replaces the reference only when the size differs; a null image or one that already
        /// matches is left as is. The previous image object is not disposed here, so whoever
        /// created it still owns it.
        /// </summary>
        public static void AdaptBitmapSize(ref Image image, int width, int height)
        {
            if (image != null)
            {
                if ((image.Height != height) || (image.Width != width))
                {
                    // The thumbnail is exactly width by height, so the aspect ratio is not
                    // preserved.
                    image = image.GetThumbnailImage(width, height, null, IntPtr.Zero);
                }
            }
        }

        public static void AdaptBitmapSize(ref Bitmap bitmap, int width, int height)
        {
            if (bitmap != null)
            {
                if ((bitmap.Height != height) || (bitmap.Width != width))
                {
                    bitmap = (Bitmap)bitmap.GetThumbnailImage(width, height, null, IntPtr.Zero);
                }
            }
        }

        public static void AdaptBitmapSize(ref Bitmap bitmap, Size size)
        {
            StaticTools.AdaptBitmapSize(ref bitmap, size.Width, size.Height);
        }

        public static void AdaptBitmapSize(ref Image image, Size size)
        {
            StaticTools.AdaptBitmapSize(ref image, size.Width, size.Height);
        }

        /// <summary>
        /// Centers the form horizontally over its owner and raises it by a sixth of its own height
        /// above the vertical center. Example: owner at (100, 100) sized 800x600 and form 400x300
        /// give X = 100 + 200 = 300 and Y = 100 + 150 - 50 = 200. Without an owner nothing changes.
        /// </summary>
        public static void CenterControl(Form control)
        {
            if ((control != null) && (control.Owner != null))
            {
                // Manual start position is required, or the form ignores the Location set next
                // when it is shown.
                control.StartPosition = FormStartPosition.Manual;
                control.Location = new Point(
                    control.Owner.Location.X + (control.Owner.Width - control.Width) / 2,
                    control.Owner.Location.Y + ((control.Owner.Height - control.Height) / 2) - (control.Height / 6));
            }
        }

        /// <summary>
        /// Defaults to verbose output with the byte and larger units enabled.
        /// </summary>
        public static string CreateSizeString(ulong size)
        {
            return StaticTools.CreateSizeString(size, true, false);
        }

        public static string CreateSizeString(ulong size, bool bVerbose)
        {
            return StaticTools.CreateSizeString(size, bVerbose, false);
        }
        /// <summary>
        /// The thresholds step by powLimit, which is 1000 when verbose and 1024 otherwise, but
        /// every division is by powers of 1024. Example: 1500 verbose gives "1.46 KB", and 1500
        /// non-verbose gives "1 KB". A verbose 1000 gives "0.98 KB", because 1000 is already at the
        /// verbose limit. With bDisplayOnlyKBValues set, every size is shown in KB, however large.
        /// </summary>
        public static string CreateSizeString(ulong size, bool bVerbose, bool bDisplayOnlyKBValues)
        {
            StringBuilder strSize = new StringBuilder();
            ulong powLimit = (uint)(bVerbose ? 1000 : 1024);
            string byteUnit = Publisher.Properties.Resources.IDS_UNIT_BYTE;
            string kiloByteUnit = Publisher.Properties.Resources.IDS_UNIT_KB;
            string megaByteUnit = Publisher.Properties.Resources.IDS_UNIT_MB;
            string gigaByteUnit = Publisher.Properties.Resources.IDS_UNIT_GB;
            string teraByteUnit = Publisher.Properties.Resources.IDS_UNIT_TB;
            NumberFormatInfo nfiVerb = null;

            // Verbose output always uses "." as the decimal separator; otherwise nfiVerb stays
            // null and the current culture formats the number.
            if (bVerbose)
            {
                nfiVerb = new NumberFormatInfo();
                nfiVerb.NumberDecimalSeparator = ".";
            }

            if ((size < powLimit) && !bDisplayOnlyKBValues)
            {
                if (size > 0)
                {
                    strSize.AppendFormat("{0} {1}", size, byteUnit);
                }
                else
                {
                    // Zero is written as a bare "0" without a unit.
                    strSize.AppendFormat("{0:d}", size);
                }
            }
            else if ((size < (1024 * powLimit)) || bDisplayOnlyKBValues)
            {
                if (bVerbose)
                {
                    strSize.AppendFormat(nfiVerb, "{0:0.00} {1}", (((float)size) / 1024.0f), kiloByteUnit);
                }
                else
                {
                    // In non-verbose mode a size below 1024 reaches this branch only when KB-only
                    // display is requested. Such a size is shown as "1 KB" instead of truncating
                    // to 0, while zero still shows "0 KB".
                    if ((size > 0) && (size < 1024))
                    {
                        strSize.AppendFormat(nfiVerb, "1 {0}", kiloByteUnit);
                    }
                    else
                    {
                        strSize.AppendFormat(nfiVerb, "{0:d} {1}", (ulong)(((float)size) / 1024.0f), kiloByteUnit);
                    }
                }
            }
            else if ((size < powLimit * 1024 * 1024) && !bDisplayOnlyKBValues)
            {
                long MB = 1024 * 1024;
                if (bVerbose)
                {
                    // Example: verbose 1,000,000,000 is below 1000 * 1024 * 1024 and is shown as
                    // "953.67 MB"; non-verbose it is shown as "953 MB".
                    strSize.AppendFormat(nfiVerb, "{0:0.00} {1}", (((float)size) / MB), megaByteUnit);
                }
                else
                {
                    strSize.AppendFormat("{0:d} {1}", (ulong)(((float)size) / MB), megaByteUnit);
                }
            }
            else if ((size < powLimit * 1024 * 1024 * 1024) && !bDisplayOnlyKBValues)
            {
                long GB = 1024 * 1024 * 1024;
                if (bVerbose)
                {
                    strSize.AppendFormat(nfiVerb, "{0:0.00} {1}", (((float)size) / GB), gigaByteUnit);
                }
                else
                {
                    strSize.AppendFormat("{0:d} {1}", (ulong)(((float)size) / GB), gigaByteUnit);
                }
            }
            else
            {
                // The L suffix makes this product long, because 1024 to the fourth power does not
                // fit in an int. Every size at or above the GB limit ends up in TB.
                long TB = 1024L * 1024 * 1024 * 1024;
                if (bVerbose)
                {
                    strSize.AppendFormat(nfiVerb, "{0:0.00} {1}", (((float)size) / TB), teraByteUnit);
                }
                else
                {
                    strSize.AppendFormat(nfiVerb, "{0:d} {1}", (ulong)(((float)size) / TB), teraByteUnit);
                }
            }
            return strSize.ToString();
        }

        /// <summary>
        /// Default pen width of 2.
        /// </summary>
        public static void DrawLine(Graphics g, Rectangle clientRect)
        {
            if (g == null) { return; }

            StaticTools.DrawLine(g, clientRect, 2);
        }

        public static void DrawLine(Graphics g, Rectangle clientRect, int nWidth)
        {
            if (g == null) { return; }

            // The line runs along clientRect.Bottom, which is Y + Height, the row just below the
            // rectangle's last pixel row.
            Point section0 = new Point(clientRect.Left, clientRect.Bottom);
            Point section1 = new Point(clientRect.Right, clientRect.Bottom);
            using (Pen p = new Pen(Color.Black, nWidth))
            {
                g.DrawLine(p, section0, section1);
            }
        }

        public static string GetConfigPath()
        {
            return StaticTools.GetConfigPath(false);
        }

        /// <summary>
        /// Selects the all-users application data folder when bCommon is set and the per-user one
        /// otherwise, then appends two fixed subfolders. The directory is not created here.
        /// </summary>
        public static string GetConfigPath(bool bCommon)
        {
            string p = null;
            if (bCommon)
            {
                p = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            }
            else
            {
                p = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            }
            p = Path.Combine(p, "PoINT");
            p = Path.Combine(p, "PoINT Publisher");

            return p;
        }

        /// <summary>
        /// Returns 0 for a null or empty path and for any failure, such as a missing or
        /// inaccessible file, so 0 does not distinguish these cases from an empty file.
        /// </summary>
        public static long GetFileSize(string path)
        {
            long size = 0;
            if (!String.IsNullOrEmpty(path))
            {
                try
                {
                    FileInfo fi = new FileInfo(path);
                    size = fi.Length;
                }
                catch
                {
                }
            }

            return size;
        }

        public static char[] GetInvalidServerNameChars()
        {
            // A new array is returned on each call, so callers may change it without affecting
            // others; the space character is also rejected.
            return new char[]{
                '`', '~', '!', '@', '#', '$', '^', '&', '*', '(', ')', '=', '+',
                '[', ']', '{', '}', '\\', '|', ';', ':', '\'', '"', ',', '<', '>',
                '/', '?', ' '
            };
        }

        public static avFileSystems GetPreferredFileSystems(avMediaType mediaType)
        {
            // UDF is the fallback for unknown and unlisted media types.
            avFileSystems supportedFileSystems = avFileSystems.AV_VOFS_UDF;

            switch (mediaType)
            {
                case avMediaType.avMT_CdR:
                case avMediaType.avMT_CdRW:
                case avMediaType.avMT_CdRom:
                    // CD media get ISO and Joliet combined as flags.
                    supportedFileSystems = avFileSystems.AV_VOFS_ISO | avFileSystems.AV_VOFS_JOLIET;
                    break;

                case avMediaType.avMT_DvdR:
                case avMediaType.avMT_DvdRW:
                case avMediaType.avMT_DvdPlusR:
                case avMediaType.avMT_DvdPlusRW:
                case avMediaType.avMT_DvdPlusRDL:
                case avMediaType.avMT_DvdRom:
                    supportedFileSystems = avFileSystems.AV_VOFS_UDF;
                    break;

                case avMediaType.avMT_BdRSR:
                case avMediaType.avMT_BdRam:
                case avMediaType.avMT_BdRom:
                    supportedFileSystems = avFileSystems.AV_VOFS_UDF;
                    break;

                case avMediaType.avMT_HdDvdR:
                case avMediaType.avMT_HdDvdRam:
                case avMediaType.avMT_HdDvdRom:
                    supportedFileSystems = avFileSystems.AV_VOFS_UDF;
                    break;

                case avMediaType.avMT_Unknown:
                default:
                    break;
            }

            return supportedFileSystems;
        }

        /// <summary>
        /// Defaults to a "Fabrikam" folder under the temp path. A configured TempPath overrides it
        /// unless it contains invalid path characters. The result is neither created nor checked
        /// for existence here.
        /// </summary>
        public static string GetWorkingDir()
        {
            string strTemp = Path.Combine(Path.GetTempPath(), "Fabrikam");
            string tmpPath = ApplicationSettings.GetProfileString("Config.Paths", "TempPath", strTemp);
            if (tmpPath.IndexOfAny(Path.GetInvalidPathChars()) > -1)
            {
                tmpPath = strTemp;
            }
            return tmpPath;
        }

        public static bool IsMono()
        {
            Type type = Type.GetType("System.Int32");
            // Reports Mono only when the runtime class of a Type object is named
            // "System.MonoType".
            if (type.GetType().ToString() == "System.MonoType")
            {
                return true;
            }
            return false;
        }

        public static bool IsOversizingAllowed()
        {
            return ApplicationSettings.GetProfileBool("Config.Settings", "RecordingOptions.AllowOversize", false);
        }

        public static bool IsUnix()
        {
            // Originally from "http://www.mono-project.com/FAQ:_Technical"
            int platform = (int)Environment.OSVersion.Platform;
            // 4 is PlatformID.Unix; the value 128 is also accepted.
            return (platform == 4) || (platform == 0x80);
        }

        public static void SetNumericUpDownValue(NumericUpDown numericUpDown, decimal value)
        {
            if (numericUpDown != null)
            {
                // Clamping keeps the Value setter from throwing ArgumentOutOfRangeException; with
                // Minimum 1 and Maximum 10, a value of 15 becomes 10.
                numericUpDown.Value = Math.Min(numericUpDown.Maximum, Math.Max(numericUpDown.Minimum, value));
            }
        }

        public static void SetProgressBarValue(ProgressBar progressBar, int value)
        {
            if (progressBar == null) { return; }

            // Same clamping for the progress bar; -5 with a 0..100 range becomes 0.
            progressBar.Value = Math.Min(progressBar.Maximum, Math.Max(progressBar.Minimum, value));
        }

        /// <summary>
        /// A null or empty path is ignored, and a failure is logged as an error instead of thrown,
        /// so callers must not assume the directory exists afterwards.
        /// </summary>
        internal static void SafeCreateDirectory(string directoryPath)
        {
            if (!String.IsNullOrEmpty(directoryPath))
            {
                try
                {
                    if (!Directory.Exists(directoryPath))
                    {
                        Directory.CreateDirectory(directoryPath);
                    }
                }
                catch (Exception ex)
                {
                    // create directory failed
                    Reporting.WriteLogMessage(LogType.Error,
                        LogLevel.Error,
                        MessageID.ErrorCreateDirectoryFailedEx,
                        ex,
                        directoryPath);
                }
            }
        }

        /// <summary>
        /// A failure is logged as a warning and swallowed, which lets TOCPrintFile call this from
        /// Dispose even when no temp file was created.
        /// </summary>
        internal static void SafeRemoveFile(string filePath)
        {
            if (!String.IsNullOrEmpty(filePath))
            {
                try
                {
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }
                }
                catch (Exception ex)
                {
                    // file deletion failed
                    Reporting.WriteLogMessage(LogType.Warning,
                        LogLevel.Normal,
                        MessageID.ErrorDeleteFileFailedEx,
                        ex,
                        filePath);
                }
            }
        }

        internal static void SafeRemoveDirectory(string directoryPath)
        {
            if (!String.IsNullOrEmpty(directoryPath))
            {
                try
                {
                    if (Directory.Exists(directoryPath))
                    {
                        // The delete is not recursive, so a non-empty directory makes it throw;
                        // that is logged as a warning and the directory stays.
                        Directory.Delete(directoryPath);
                    }
                }
                catch (Exception ex)
                {
                    // delete directory failed
                    Reporting.WriteLogMessage(LogType.Warning,
                        LogLevel.Normal,
                        MessageID.ErrorDeleteDirectoryFailedEx,
                        ex,
                        directoryPath);
                }
            }
        }

        /// <summary>
        /// Returns 0 when v2 is zero or negative and truncates otherwise: 1 of 3 gives 33, and v1
        /// above v2 gives more than 100.
        /// </summary>
        internal static int CalculatePercentage(long v1, long v2)
        {
            int p = 0;
            if (v2 > 0)
            {
                p = (int)((v1 * 100) / v2);
            }

            return p;
        }

        internal static string GetNormalizedUserName(string userName)
        {
            string retVal = null;

            if (!String.IsNullOrEmpty(userName))
            {
                while (true)
                {
                    int token = userName.IndexOf(@"\");
                    if (token == -1)
                    {
                        break;
                    }
                    else
                    {
                        try
                        {
                            userName = userName.Substring(token + 1);
                        }
                        catch
                        {
                            break;
                        }
                    }
                }

                retVal = userName;
            }

            return retVal;
        }

        /// <summary>
        /// A name without a dot is returned unchanged, and a dotted name that is not an IP address
        /// is cut at the first dot, so "a.b.c" gives "a". A dotted IP address is resolved by
        /// reverse DNS, and the host name it returns is normalized recursively. If the lookup
        /// fails, the address string is returned as given. A null or empty input returns null.
        /// </summary>
        internal static string GetNormalizedComputerName(string computerName)
        {
            string retVal = null;

            if (!String.IsNullOrEmpty(computerName))
            {
                int token = computerName.IndexOf(".");
                if (token != -1)
                {
                    // try to resolve name from ip address
                    IPAddress hostAddress;
                    if (IPAddress.TryParse(computerName, out hostAddress))
                    {
                        try
                        {
                            IPHostEntry hostEntry = Dns.GetHostEntry(hostAddress);
                            retVal = StaticTools.GetNormalizedComputerName(hostEntry.HostName);
                        }
                        catch
                        {
                            retVal = computerName;
                        }
                    }
                    else
                    {
                        retVal = computerName.Substring(0, token);
                    }
                }
                else
                {
                    retVal = computerName;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Null or empty names are invalid; any other name is valid exactly when it contains none
        /// of the characters from GetInvalidServerNameChars, so "my server" fails because of the
        /// space.
        /// </summary>
        public static bool IsValidServerName(string serverName)
        {
            bool condition = false;

            if (!String.IsNullOrEmpty(serverName))
            {
                condition = serverName.IndexOfAny(StaticTools.GetInvalidServerNameChars()) == -1;
            }
            return condition;
        }

        #endregion Static Methods

        #endregion Methods
    }
}
