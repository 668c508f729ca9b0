// Stands in for the native message library behind PoINT.Resources (NativePPNGRES, ccc_mll.h): the
// message table (MessageTable.txt, embedded), the native message types and the one callback that
// each printed message is handed to, as a native string led by its type with its MsgLiInfo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace PoINT.Resources
{
    /// <summary>
    /// Native message types.
    /// </summary>
    public enum MsgType
    {
        MsgInfo = 0,
        MsgWarn = 1,
        MsgError = 2,
        MsgPanic = 3
    }

    /// <summary>
    /// Describes the message handed to the callback.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MsgLiInfo
    {
        public MsgType Type;
    }

    /// <summary>
    /// The native MsgLiCBFunc: receives the message text and its info; 1 means handled.
    /// </summary>
    internal unsafe delegate int MsgLiCallback(sbyte* limp, MsgLiInfo* liip);

    /// <summary>
    /// The native message resource. It keeps no state of its own: the table is shared by all
    /// instances and the callback is registered for the whole library.
    /// </summary>
    internal unsafe struct NativePPNGRES
    {
        private static readonly Dictionary<string, string> messageTable = ReadMessageTable();
        /// <summary>
        /// The type column of a log entry, by MsgType, as the log-file engine and the log viewer
        /// read it.
        /// </summary>
        private static readonly string[] typeLabels = { "Notice", "Warning", "ERROR", "FATAL ERROR" };

        /// <summary>
        /// Returns the text of the message messageID, or null if the table has no such message.
        /// </summary>
        public string LoadMessage(string messageID)
        {
            string message;
            if (messageTable.TryGetValue(messageID, out message))
                return message;
            return null;
        }

        /// <summary>
        /// Hands the message, led by its type as a log entry is ("ERROR\t: text"), to the
        /// registered callback and returns its answer; 0 if none is registered.
        /// </summary>
        public int PrintMessage(MsgType type, string message)
        {
            if (NativeMethods.msgLiCBFunc == IntPtr.Zero)
                return 0;
            MsgLiCallback callback = Marshal.GetDelegateForFunctionPointer<MsgLiCallback>(NativeMethods.msgLiCBFunc);
            IntPtr limp = Marshal.StringToHGlobalAnsi(typeLabels[(int)type] + "\t: " + message);
            try
            {
                MsgLiInfo info;
                info.Type = type;
                return callback((sbyte*)limp, &info);
            }
            finally
            {
                Marshal.FreeHGlobal(limp);
            }
        }

        /// <summary>
        /// Reads the table: one message a line, the id, a tab and the text; lines starting with #
        /// are comments.
        /// </summary>
        private static Dictionary<string, string> ReadMessageTable()
        {
            Dictionary<string, string> table = new Dictionary<string, string>();
            using (Stream stream = typeof(NativePPNGRES).Assembly.GetManifestResourceStream("MessageTable.txt"))
            using (StreamReader reader = new StreamReader(stream))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    int tab = line.IndexOf('\t');
                    if (line.StartsWith("#") || tab < 0)
                        continue;
                    table[line.Substring(0, tab)] = line.Substring(tab + 1);
                }
            }
            return table;
        }
    }
}

internal static partial class NativeMethods
{
    /// <summary>
    /// Function pointer of the registered MsgLiCBFunc, zero if none.
    /// </summary>
    internal static IntPtr msgLiCBFunc;

    /// <summary>
    /// Registers the function each printed message is handed to; a later call replaces it, and
    /// 0 removes it. The second argument is reserved (0).
    /// </summary>
    public static int MsgLiRegisterMsgCbFunc(long cbFunc, long reserved)
    {
        msgLiCBFunc = new IntPtr(cbFunc);
        return 1;
    }
}
