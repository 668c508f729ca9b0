using System;
using System.Collections.Generic;
using PoINT.LogViewer;

namespace PoINT.Tools
{
    /// <summary>
    /// Splits a log entry into the lines the list shows. An entry of several messages is headed
    /// by its first one and the others give the lines; a single message is its own line. Each
    /// line break in a message starts a new line, so Msg always holds at least one line.
    /// </summary>
    internal class EntryDisperser
    {
        public string Header { get { return _header; } }

        public string[] Msg { get { return _msg; } }

        public EntryDisperser(LogEntry entry)
        {
            LogMessage[] messages = entry.Messages;
            List<string> lines = new List<string>();
            int first = 0;

            if (messages.Length > 1)
            {
                _header = messages[0].Message;
                first = 1;
            }

            for (int i = first; i < messages.Length; i++)
            {
                lines.AddRange(messages[i].Message.Split(_lineBreaks, StringSplitOptions.None));
            }

            _msg = lines.ToArray();
        }

        private static readonly string[] _lineBreaks = { "\r\n", "\n", "\r" };
        private string _header;
        private string[] _msg;
    }
}
