/*
 * Reads a log file in entries and turns them into ListView rows, through a reader that gets this
 * object as its line parser. ParseLine splits a plain-text line into type, timestamp and message,
 * and GetEntries records whether any such line came up during a read. GetLinesFromCurrentPosition
 * reads the rows at FileOffset through ReadLines, which serves them from a cache that grows
 * backwards or rereads the file and lines the rows up with FileOffset. The scroll methods move
 * FileOffset by whole lines, and byte offsets are divided by a scaling factor for int scrollbars.
 * fileSize stays 0 until Set_CoreFileSize runs, and GetEntries drops every entry that ends past
 * it.
 */
using System;
using System.Windows.Forms;
using PoINT.LogViewer;
using System.Globalization;
using System.Collections.Generic;

namespace PoINT.Tools
{
    internal class LogViewerCore : IEntryParser
    {
        /// <summary>
        /// True unless ParseLine ran during the last GetEntries call.
        /// </summary>
        public bool IsPointFormat { get { return _isPointFormat; } }

        public Language Language {
            get { return _language; }
            set { SetLanguage(value); }
        }

        public LogViewerCore()
        {
            // The separators match the text-log timestamps ParseDateTime reads. The same info
            // formats the timestamps that SendEntriesAsText writes, so exported lines use the same
            // separators.
            _dateTimeFormatInfo = new DateTimeFormatInfo();
            _dateTimeFormatInfo.DateSeparator = "-";
            _dateTimeFormatInfo.TimeSeparator = ":";
            _isPointFormat = true;
            // The reader gets this instance as its IEntryParser, which is how ParseLine and the
            // _isPointFormat flag get involved in reads.
            _logFileReader = new LogFileHandler(this);

            ResTable.SetResourceList();
        }

        public void SetFileName(string fileName)
        {
            _logFileReader.SetFileName(fileName);
        }

        /// <summary>
        /// Reads up to numberEntries entries starting at offset and keeps only those whose
        /// NextEntryOffset is within FileSize. With FileSize still 0, only entries whose
        /// NextEntryOffset is 0 pass.
        /// </summary>
        private LogEntry[] GetEntries(ulong offset, uint numberEntries)
        {
            // Set before the read: if ParseLine runs during the read, it clears the flag, so the
            // flag reports the format of this batch only.
            _isPointFormat = true;

            LogEntry[] entireEntryList = _logFileReader.GetEntries(offset, numberEntries);
            List<LogEntry> trimmedEntryList = new List<LogEntry>();

            foreach (LogEntry actualEntry in entireEntryList)
            {
                if (actualEntry.NextEntryOffset <= FileSize)
                {
                    trimmedEntryList.Add(actualEntry);
                }
            }

            return trimmedEntryList.ToArray();
        }

        /// <summary>
        /// Cached rows carry date text formatted for the old language by MapDateToItemText, so the
        /// cache is dropped to force a reread in the new one.
        /// </summary>
        private void SetLanguage(Language language)
        {
            _logFileReader.SetLanguage(language);
            _language = language;
            listCache.Clear();
        }

        /// <summary>
        /// Parses one text line into a single LogMessage added to logMessage, in the form "type:
        /// timestamp - title - message". For "Warnung: D - T - text", the type is Warning, D is
        /// parsed as the timestamp, the title T is dropped and the message is "text". An empty or
        /// null line returns false and leaves the flag unchanged.
        /// </summary>
        public bool ParseLine(string line, LogEntry logMessage)
        {
            if (!string.IsNullOrEmpty(line))
            {
                _isPointFormat = false;
                LogMessage messageLine = null;
                string lineBuffer = line;
                // The order matters: each step cuts its part off the front of lineBuffer before
                // the next step runs.
                MessageType messsageType = ParseMessageType(ref lineBuffer);
                DateTime dateTime = ParseDateTime(ref lineBuffer);
                string message = ParseMessage(lineBuffer);
                messageLine = new LogMessage();
                messageLine.MessageType = messsageType;
                messageLine.TimeStamp = dateTime;
                messageLine.Message = message;
                messageLine.UserParam = uint.MaxValue;
        
                logMessage.AddLogMessage(messageLine);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Splits the timestamp off the front of line and parses it. A timestamp that doesn't parse
        /// gives DateTime.MinValue, which MapDateToItemText shows as an empty cell. Without any
        /// "-", line is left whole and MinValue is returned.
        /// </summary>
        private DateTime ParseDateTime(ref string line)
        {
            DateTime dateTime = DateTime.MinValue;

            // A dash followed by a space is looked for first, because the date itself uses "-"
            // without spaces. Only when there is none does the last "-" mark the end.
            int index = line.IndexOf("- ");
            if (index == -1)
            {
                index = line.LastIndexOf("-");
            }

            if (index > -1)
            {
                string dateTimeString = line.Substring(0, index).Trim();
                line = line.Substring(index + 1).Trim();

                try
                {
                    dateTime = DateTime.Parse(dateTimeString, _dateTimeFormatInfo);
                }
                catch (Exception)
                {
                    dateTime = DateTime.MinValue;
                }
            }
            return dateTime;
        }

        /// <summary>
        /// Drops everything up to the first "-" (the title) and returns the trimmed rest. Without a
        /// "-" the whole line is the message.
        /// </summary>
        private static string ParseMessage(string line)
        {
            string message = string.Empty;
            int start = line.IndexOf("-");

            if ((start > -1) && (start < line.Length))
            {
                message = line.Substring(start + 1).Trim();
            }
            else
            {
                message = line;
            }

            return message;
        }

        /// <summary>
        /// Japanese and unknown languages get the English labels. An unlisted type gives
        /// "Unknown message type".
        /// </summary>
        public string MapMessageType(MessageType messageType, Language language)
        {
            // The labels match the messageMapItems texts when case is ignored, so ParseMessageType
            // reads them back to the same type.
            string messageText = "Notice";
            if (language != Language.German && language != Language.French)
            {
                language = Language.English;
            }

            switch (messageType)
            {
                case MessageType.Info:
                    if (language == Language.English)
                    {
                        messageText = "Notice";
                    }
                    if (language == Language.German)
                    {
                        messageText = "Info";
                    }
                    if (language == Language.French)
                    {
                        messageText = "Notice";
                    }
                    break;
                case MessageType.Error:
                    if (language == Language.English)
                    {
                        messageText = "Error";
                    }
                    if (language == Language.German)
                    {
                        messageText = "Fehler";
                    }
                    if (language == Language.French)
                    {
                        messageText = "ERREUR";
                    }
                    break;
                case MessageType.Warning:
                    if (language == Language.English)
                    {
                        messageText = "Warning";
                    }
                    if (language == Language.German)
                    {
                        messageText = "Warnung";
                    }
                    if (language == Language.French)
                    {
                        messageText = "Avertissement";
                    }
                    break;
                case MessageType.Panic:
                    if (language == Language.English)
                    {
                        messageText = "FATAL ERROR";
                    }
                    if (language == Language.German)
                    {
                        messageText = "FATALER FEHLER";
                    }
                    if (language == Language.French)
                    {
                        messageText = "ERREUR FATALE";
                    }
                    break;
                default:
                    messageText = "Unknown message type";
                    break;
            }
            return messageText;
        }

        /// <summary>
        /// Takes the text before the first ":" as a label and compares it, ignoring case, with
        /// every messageMapItems entry, whatever its language. The first match wins. A missing
        /// colon or an unknown label gives Info. Only when a colon exists is line cut to the text
        /// after it.
        /// </summary>
        private MessageType ParseMessageType(ref string line)
        {
            MessageType messageType = MessageType.Info;
            int index = line.IndexOf(":");

            if (index != -1)
            {
                string messageTypeLabel = line.Substring(0, index).Trim();
                line = line.Substring(index + 1).Trim();

                foreach (MessageMapItem messageMapItem in messageMapItems)
                {
                    if (string.Compare(messageTypeLabel, messageMapItem.Text, true) == 0)
                    {
                        messageType = messageMapItem.MessageType;
                        break;
                    }
                }
            }
            return messageType;
        }

        private static string ParseTitle(ref string line)
        {
            string title = String.Empty;
            int start = line.IndexOf("-");
            if (start > -1)
            {
                title = line.Substring(0, start).Trim();
                line = line.Substring(start + 1).Trim();
            }
            return title;
        }


        /// <summary>
        /// English, German, French and any other value share one code page; only Japanese differs.
        /// </summary>
        public int MapLanguageToCodePage(Language language)
        {
            int codePage = -1;

            switch (language)
            {
                case Language.English:
                    codePage = 1250;
                    break;
                case Language.German:
                    codePage = 1250;
                    break;
                case Language.French:
                    codePage = 1250;
                    break;
                case Language.Japanese:
                    codePage = 50220;
                    break;
                default:
                    codePage = 1250;
                    break;
            }
            return codePage;
        }

        /// <summary>
        /// The returned values are culture identifiers passed to new CultureInfo(int) in
        /// MapDateToItemText. Values not listed get the English one.
        /// </summary>
        public int MapLanguageToCulture(Language language)
        {
            int cultureValue = -1;

            switch (language)
            {
                case Language.English:
                    cultureValue = 1033;
                    break;
                case Language.German:
                    cultureValue = 1031;
                    break;
                case Language.French:
                    cultureValue = 1036;
                    break;
                case Language.Japanese:
                    cultureValue = 1041;
                    break;
                default:
                    cultureValue = 1033;
                    break;
            }

            return cultureValue;
        }

        /// <summary>
        /// Resume point for SendEntriesAsText: the byte offset of the next batch to read, the index
        /// of the entry within the current batch, and the line within that entry.
        /// </summary>
        private class MessageEntryLocation
        {
            private ulong _entryByteOffset;
            private uint _entryNumber;
            private uint _lineNumber;

            public MessageEntryLocation()
            {
                Reset();
            }

            public ulong EntryByteOffset
            {
                get { return _entryByteOffset; }
                set { _entryByteOffset = value; }
            }

            public uint EntryNumber
            {
                get { return _entryNumber; }
                set { _entryNumber = value; }
            }

            public uint LineNumber
            {
                get { return _lineNumber; }
                set { _lineNumber = value; }
            }

            public void Reset()
            {
                EntryByteOffset = 0;
                EntryNumber = 0;
                LineNumber = 0;
            }
        }

        /// <summary>
        /// One label text with the message type it stands for and its language. The language is
        /// stored but ParseMessageType matches on the text alone.
        /// </summary>
        private class MessageMapItem
        {
            private string text;
            private MessageType messageType;
            private Language language;

            public Language Language { get { return language; } }
            public string Text { get { return text; } }
            public MessageType MessageType { get { return messageType; } }
            
            public MessageMapItem(string msgString, MessageType msgType, Language msgLanguage)
            {
                text = msgString;
                messageType = msgType;
                language = msgLanguage;
            }      
        }

        private MessageEntryLocation currentLocation = new MessageEntryLocation();

        /// <summary>
        /// Writes formatted lines to target until it refuses one or the file end is reached, and
        /// keeps its place in currentLocation, entryList and dEntry between calls. Returns true
        /// when target refused a line; the next call then starts again with that same line. Returns
        /// false when the batch offset reaches FileSize. ResetTextLocation starts over from the
        /// file start.
        /// </summary>
        public bool SendEntriesAsText(LogViewerForm.TextEntryTarget target)
        {
            bool eot = false;

            do
            {
                if (entryList == null)
                {
                    // Entries are read 10000 at a time. The offset moves to the end of this batch
                    // at once, so the outer loop condition already sees where the next batch would
                    // begin.
                    entryList = _logFileReader.GetEntries(currentLocation.EntryByteOffset, 10000);
                    currentLocation.EntryByteOffset = entryList[entryList.Length - 1].NextEntryOffset;
                    currentLocation.EntryNumber = 0;
                    currentLocation.LineNumber = 0;
                }

                while (true)
                {
                    LogEntry actualEntry = entryList[currentLocation.EntryNumber];
                    if (dEntry == null)
                    {
                        dEntry = new EntryDisperser(actualEntry);
                        currentLocation.LineNumber = 0; // Reset value
                    }

                    // EntryDisperser splits one entry into display lines (Msg) with an optional
                    // Header; each line becomes one output line.
                    while (currentLocation.LineNumber < dEntry.Msg.Length)
                    {
                        string text = dEntry.Msg[currentLocation.LineNumber];
                        string formattedMessage = null;

                        if (string.IsNullOrEmpty(dEntry.Header))
                        {
                            // Without a header the title slot stays empty, giving "type\t:
                            // timestamp - - text", which keeps the same dash layout ParseLine
                            // expects.
                            formattedMessage = string.Format(_dateTimeFormatInfo, "{0}\t: {1:G} - - {2}", MapMessageType(actualEntry.Messages[0].MessageType, _language), actualEntry.Messages[0].TimeStamp, text);
                        }
                        else
                        {
                            // The header is passed as an argument, so any brace in it stays
                            // plain text.
                            formattedMessage = string.Format(_dateTimeFormatInfo, "{0}\t: {1:G} - {3} - {2}", MapMessageType(actualEntry.Messages[0].MessageType, _language), actualEntry.Messages[0].TimeStamp, text, dEntry.Header);
                        }

                        // A false return stops everything without advancing LineNumber, so the
                        // refused line is written first on the next call.
                        if (target.WriteLine(formattedMessage))
                        {
                            currentLocation.LineNumber++;
                        }
                        else
                        {
                            eot = true;
                            break;
                        }
                    }

                    if (eot == false)
                    {
                        dEntry = null; // Set to null indicates that next LogEntry will be formatted bevor the next line will be send ang the reset of actualEntry.LineNumber to zero
                        currentLocation.EntryNumber++;

                        if (currentLocation.EntryNumber >= entryList.Length)
                        {
                            // Batch used up: a null list makes the outer loop load the next batch
                            // from EntryByteOffset, unless that offset equals FileSize.
                            entryList = null;
                        }
                        else
                        {
                            continue;
                        }
                    }

                    break;
                }
            }
            while (eot == false && currentLocation.EntryByteOffset != this.FileSize);

            return eot;
        }

        /// <summary>
        /// Formats a timestamp with the culture of the current Language. MinValue, the result of an
        /// unparsed timestamp, gives an empty string.
        /// </summary>
        public string MapDateToItemText(DateTime dateTime)
        {
            int cultureIndex = MapLanguageToCulture(this.Language);
            IFormatProvider formatProvider = new CultureInfo(cultureIndex);
            string itemText = string.Empty;

            if (!dateTime.Equals(DateTime.MinValue))
            {
                itemText = string.Format(formatProvider, "{0:G}", dateTime);
            }

            return itemText;
        }

        /// <summary>
        /// Error and Panic share icon 2, and any type not listed falls back to 0.
        /// </summary>
        public static int MapMessageTypeToIconIndex(MessageType messageType)
        {
            int index = 0;
            switch (messageType)
            {
                case MessageType.Info:
                    index = 0;
                    break;
                case MessageType.Warning:
                    index = 1;
                    break;
                case MessageType.Error:
                case MessageType.Panic:
                    index = 2;
                    break;
            }
            return index;
        }

        /// <summary>
        /// Offset of the entry that reaches the end of the file, once ConvertEntriesToLines or
        /// GetLinesFromCurrentPosition has seen it. GetLinesFromCurrentPosition falls back to it
        /// when nothing can be read at FileOffset.
        /// </summary>
        public ulong LastEntryOffset
        {
            get { return lastEntryOffset; }
        }

        public ulong FileSize
        {
            get { return fileSize; }
        }

        /// <summary>
        /// Byte position of the top row of the view, unscaled. The scroll methods set it and
        /// GetLinesFromCurrentPosition reads from it.
        /// </summary>
        public ulong FileOffset
        {
            get { return fileOffset; }
            set { fileOffset = value; }
        }

        public void ResetTextLocation()
        {
            currentLocation.Reset();
            entryList = null;
            dEntry = null;
        }

        public void InitializeListCache()
        {
            if (listCache == null)
                listCache = new List<CachedLogLine>();
        }

        public void Set_CoreFileSize()
        {
            fileSize = _logFileReader.GetFileSize();
        }

        /// <summary>
        /// The GetActualView methods index actualList, the rows last returned by
        /// GetLinesFromCurrentPosition.
        /// </summary>
        public ulong GetActualView_LineLogOffset(int index)
        {
            return this.actualList[index].LogOffset;
        }

        public ulong GetActualView_LineNextEntryOffset(int index)
        {
            return this.actualList[index].NextEntryOffset;
        }

        public ListViewItem GetActualView_LineListViewItem(int index)
        {
            return this.actualList[index].Lvi;
        }

        public int GetActualViewLineCount()
        {
            return this.actualList.Count;
        }

        /// <summary>
        /// True when the last row in view belongs to an entry that ends at or past FileSize. Needs
        /// at least one row in view.
        /// </summary>
        public bool IsLastViewElement_EOF()
        {
            bool eof = false;

            if (actualList[actualList.Count-1].NextEntryOffset >= this.FileSize)
            {
                eof = true;
            }
 
            return eof;
        }

        public void SetExtremeTopPosition()
        {
            this.FileOffset = 0;
        }

        /// <summary>
        /// Steps back from the file end 3000 bytes at a time and reads from there until at least
        /// nrVisibleElements rows come back or the start is reached. For FileSize 10000, the reads
        /// start at 7000, then 4000, then 1000, then 0.
        /// </summary>
        public void SetExtremeEndPosition(int nrVisibleElements)
        {
            ListViewItem[] tmpListViewItem = new ListViewItem[0];
            ulong searchPos = this.FileSize;

            while (tmpListViewItem.Length < nrVisibleElements)
            {
                if (searchPos > 3000)
                {
                    searchPos -= 3000;
                }
                else
                {
                    searchPos = 0;
                }
                this.FileOffset = searchPos;
                // The line count asked for is the scaled file size, an amount large enough to
                // reach the end of the file from searchPos.
                tmpListViewItem = this.GetLinesFromCurrentPosition((int)((float)this.FileSize / this.GetScalingFactor()));

                if (searchPos == 0)
                {
                    break;
                }
            }

            // Keeps only the last nrVisibleElements rows, so the view ends at the file end, and
            // moves FileOffset to the first one kept.
            if (actualList.Count > nrVisibleElements)
            {
                actualList.RemoveRange(0, actualList.Count - nrVisibleElements);
                this.FileOffset = (ulong)actualList[0].LogOffset;
            }
        }

        /// <summary>
        /// Linear search for the cached row whose LogOffset equals offset exactly; -1 when none
        /// matches.
        /// </summary>
        private int FindMatchInListCache(ulong offset)
        {
            int resultIndex = -1;

            for (int i = 0; i < listCache.Count; i++)
            {
                if (listCache[i].LogOffset == offset)
                {
                    resultIndex = i;
                    break;
                }
            }
            return resultIndex;
        }

        /// <summary>
        /// One display row: its ListViewItem, its own position LogOffset (see
        /// ConvertEntriesToLines), the end of its entry, and the entry's real start.
        /// </summary>
        public class CachedLogLine
        {
            private ListViewItem _lvi;
            private ulong _logOffset;
            private ulong _nextEntryOffset;
            private ulong _realFileOffset;

            public ListViewItem Lvi { get { return _lvi; } }
            public ulong LogOffset { get { return _logOffset; } }
            public ulong NextEntryOffset { get { return _nextEntryOffset; } }
            public ulong RealFileOffset { get { return _realFileOffset; } }

            public CachedLogLine(ListViewItem lvi, ulong logOffset, ulong nextEntryOffset, ulong realFileOffset)
            {
                _lvi = lvi;
                _logOffset = logOffset;
                _nextEntryOffset = nextEntryOffset;
                _realFileOffset = realFileOffset;
            }           
        }

        /// <summary>
        /// listCache holds one run of rows ordered by offset and is only extended at its front. New
        /// rows are prepended when the new run ends right where the cache begins; otherwise they
        /// replace the cache.
        /// </summary>
        private void MergeLinesToCache(List<CachedLogLine> linesToAdd)
        {
            int insertIndex = 0;

            if (listCache.Count == 0)
            {
                listCache.AddRange(linesToAdd);

                // A lone row at offset 0 is not kept, so a one-row read at the file start leaves
                // the cache empty.
                if (listCache.Count == 1)
                {
                    if (listCache[0].LogOffset == 0)
                    {
                        listCache.Clear();
                    }
                }
            }
            else
            {
                // Finds the first new row whose entry ends where the cache starts. When none does,
                // insertIndex ends up equal to linesToAdd.Count.
                foreach (CachedLogLine overlappingReference in linesToAdd)
                {
                    if (overlappingReference.NextEntryOffset == listCache[0].LogOffset)
                    {
                        break;
                    }
                    insertIndex++;
                }

                // Rows of one entry share NextEntryOffset, so the join point moves on to the last
                // row of that entry so that all its rows are included.
                while (insertIndex + 1 < linesToAdd.Count && linesToAdd[insertIndex + 1].NextEntryOffset == listCache[0].LogOffset)
                {
                    insertIndex++;
                }

                // A join at index 0 or no join at all leads to replacement rather than insertion.
                if (insertIndex > 0 && insertIndex < linesToAdd.Count)
                {
                    listCache.InsertRange(0, linesToAdd.GetRange(0, insertIndex + 1));
                }
                else
                {
                    listCache.Clear();
                    listCache.AddRange(linesToAdd);
                }
            }

            if (listCache.Count >= 1000)
            {
                listCache.Clear(); // Limit the cache size to a maximum of 1000 lines
            }
        }

        /// <summary>
        /// Turns entries into rows, one per line that EntryDisperser yields. Each row of a
        /// multi-line entry gets a separate position spaced evenly across the entry's bytes. For an
        /// entry from 1000 to 1090 with 3 lines, the step is 30 and the rows get LogOffset 1000,
        /// 1030 and 1060, all with NextEntryOffset 1090 and RealFileOffset 1000. An entry with no
        /// lines gives no row.
        /// </summary>
        private List<CachedLogLine> ConvertEntriesToLines(LogEntry[] entries)
        {
            CachedLogLine cll = null;
            List<CachedLogLine> tmpCachedLogLineList = new List<CachedLogLine>();

            foreach (LogEntry logEntry in entries)
            {
                ulong partitionStep = 0;
                EntryDisperser ed = new EntryDisperser(logEntry);

                // Records the last entry only while lastEntryOffset is still 0, so the first entry
                // seen that reaches fileSize is kept.
                if (lastEntryOffset == 0 && logEntry.NextEntryOffset >= fileSize)
                {
                    lastEntryOffset = logEntry.Offset;
                }

                if (ed.Msg.Length > 0)
                {
                    foreach (string text in ed.Msg)
                    {
                        ListViewItem lvi = new ListViewItem(this.MapDateToItemText(logEntry.Messages[0].TimeStamp));
                        if (!string.IsNullOrEmpty(ed.Header))
                        {
                            lvi.SubItems.Add(ed.Header + " - " + text);
                        }
                        else
                        {
                            lvi.SubItems.Add(text);
                        }
                        lvi.ImageIndex = MapMessageTypeToIconIndex(logEntry.Messages[0].MessageType);
                        lvi.Tag = logEntry.Messages[0].MessageType;

                        cll = new CachedLogLine(lvi, logEntry.Offset+partitionStep, logEntry.NextEntryOffset, logEntry.Offset);
                        tmpCachedLogLineList.Add(cll);
                        partitionStep += (logEntry.NextEntryOffset - logEntry.Offset) / (ulong)ed.Msg.Length;
                    }
                }
            }
            return tmpCachedLogLineList;
        }

        /// <summary>
        /// Returns up to maxNumberOfLines rows starting at offset. It serves them from the cache
        /// when a cached row starts exactly at offset and enough rows follow it. Otherwise it reads
        /// them and stores the result in the cache.
        /// </summary>
        private List<CachedLogLine> ReadLines(ulong offset, uint maxNumberOfLines)
        {
            List<CachedLogLine> subList = new List<CachedLogLine>();
            LogEntry[] tmpEntries;
            bool match = false;

            int cacheIndex = -1;
            cacheIndex = FindMatchInListCache(offset);

            if (cacheIndex != -1 && (cacheIndex + maxNumberOfLines) <= listCache.Count)
            {
                match = true;
                for (int i = cacheIndex; i < cacheIndex + maxNumberOfLines; i++)
                {
                    subList.Add(listCache[i]);
                }
            }
            
            if (match == false)
            {
                ulong localOffset = offset;
                uint nrLines = maxNumberOfLines;
                tmpEntries = GetEntries(offset, maxNumberOfLines);
                subList = ConvertEntriesToLines(tmpEntries);

                // If the first row read starts after offset, offset fell inside an entry and the
                // rows before it were missed. The read is repeated 300 bytes further back each
                // time, 3 lines longer, and rows below offset are dropped. It stops once a read
                // begins with an entry that starts before offset.
                if (offset > 0)
                {
                    do
                    {    
                        // The loop also ends when nothing was read or the rows already start at or
                        // before offset.
                        if (subList.Count <= 0 || offset >= subList[0].LogOffset)
                        {
                            break;
                        }

                        if (localOffset > 300)
                        {
                            localOffset -= 300;
                        }
                        else
                        {
                            localOffset = 0;
                        }

                        if (localOffset >= 0)
                        {
                            nrLines += 3;
                            LogEntry[] tmp = GetEntries(localOffset, nrLines);
                            subList = ConvertEntriesToLines(tmp);

                            if (subList.Count > 0)
                            {
                                int pos = 0;
                                for (int i = 0; i < subList.Count; i++)
                                {
                                    if (offset <= subList[i].LogOffset)
                                    {
                                        pos = i;
                                        break;
                                    }
                                }
                                subList.RemoveRange(0, pos);
                            }

                            if (tmp.Length > 0)
                            {
                                if (offset > tmp[0].Offset)
                                {
                                    break;
                                }
                            }
                        }
                    } while (true);
                }

                // When the read falls short, the rest is read on from the end of the last row's
                // entry by a recursive call. Reaching the file end returns no rows and ends the
                // recursion.
                if (subList.Count < maxNumberOfLines && subList.Count > 0)
                {
                    subList.AddRange(ReadLines(subList[subList.Count - 1].NextEntryOffset, (uint)(maxNumberOfLines - subList.Count)));
                }

                MergeLinesToCache(subList);
            }

            // Both the cache path and the recursive fill can return more rows than asked for, so
            // the list is cut to the limit.
            if (subList.Count > maxNumberOfLines)
            {
                subList.RemoveRange((int)maxNumberOfLines, subList.Count - (int)maxNumberOfLines);
            }
                
            return subList;
        }

        /// <summary>
        /// Fills the view from FileOffset. If nothing is read there, for example past the last
        /// entry, it reads from lastEntryOffset instead. The rows become actualList, which the
        /// index-based getters and scroll methods use.
        /// </summary>
        public ListViewItem[] GetLinesFromCurrentPosition(int numberVisibleElements)
        {
            List<CachedLogLine> tmpList = ReadLines(this.FileOffset, (uint)numberVisibleElements);

            if (tmpList.Count == 0)
            {
                tmpList = ReadLines(this.lastEntryOffset, (uint)numberVisibleElements);
            }
   
            ListViewItem[] listViewItem = new ListViewItem[tmpList.Count];

            for (int i = 0; i < listViewItem.Length; i++)
            {
                listViewItem[i] = tmpList[i].Lvi;
            }

            if (tmpList.Count > 0)
            {
                actualList = tmpList;
            }
            else
            {
                actualList = tmpList;
            }

            if (actualList.Count > 0)
            {
                // Only a last row whose entry ends exactly at fileSize updates lastEntryOffset.
                if (actualList[actualList.Count - 1].NextEntryOffset == this.fileSize)
                {
                    lastEntryOffset = actualList[actualList.Count - 1].LogOffset;
                }
            }

            return listViewItem;
        }

        /// <summary>
        /// The byte span of the rows in view, from the first row's offset to the end of the last
        /// row's entry, divided by the scaling factor to fit the scrollbar.
        /// </summary>
        public int GetScrollBarPageSize()
        {
            int pageSize = 0;

            if (actualList.Count > 0)
            {
                pageSize = (int)((float)(actualList[actualList.Count - 1].NextEntryOffset - actualList[0].LogOffset) / this.GetScalingFactor());
            }

            return pageSize;
        }

        public void SetScalingFactor()
        {
            float sf = 1;

            // Scrollbar values are int. Files over int.MaxValue bytes are scaled by the rounded-up
            // quotient. For example, 5e9 bytes gives 3, so the scaled range is about 1.7e9 and
            // stays within int.MaxValue.
            if (fileSize > int.MaxValue)
            {
                sf = (float)Math.Ceiling((double)fileSize / int.MaxValue);
            }

            this.ScalingFactor = sf;
        }

        public float GetScalingFactor()
        {
            return this.ScalingFactor;
        }

        /// <summary>
        /// Turns a scrollbar value back into a byte offset. With factor 3, value 1000 gives offset
        /// 3000.
        /// </summary>
        public void SetLineOffset(int offset)
        {
            this.FileOffset = (ulong)((double)offset * (double)this.ScalingFactor);
        }

        /// <summary>
        /// The scrollbar value for the row at index; 0 when the view is empty or the index is out
        /// of range.
        /// </summary>
        public int GetScaledLineOffset(int index)
        {
            int scaledOffset = 0;

            if (actualList.Count > 0)
            {
                if (index > -1 && index < actualList.Count)
                {
                    scaledOffset = (int)((float)actualList[index].LogOffset / this.ScalingFactor);
                }
            }

            return scaledOffset;
        }

        /// <summary>
        /// Scrolls down by numberOfAdjacentLines rows, counted from 1. FileOffset goes one byte
        /// past the start of that row, so ReadLines skips rows below it once it has to step back.
        /// The view doesn't move when it has fewer rows than that.
        /// </summary>
        public void SetAdjacentLines(int numberOfAdjacentLines)
        {
            if (actualList.Count > 0)
            {
                if (actualList.Count >= numberOfAdjacentLines)
                {
                    this.FileOffset = actualList[numberOfAdjacentLines - 1].LogOffset + 1;
                }
            }
        }

        /// <summary>
        /// Guesses where the rows above the view begin, from the average bytes per row in view. A
        /// view spanning 2000 bytes over 20 rows gives 100; for 5 rows, the guess is 700 bytes
        /// before the first row, with 2 extra rows of margin, and never below 0.
        /// </summary>
        private long CalculateApproximatedPreviousLinesOffset(uint numberOfPreviousLines)
        {
            int avgLineLength = 0;
            long searchPositon = 0;

            if (actualList.Count > 0)
            {
                avgLineLength = (int)(actualList[actualList.Count - 1].NextEntryOffset - actualList[0].LogOffset) / actualList.Count;
                searchPositon = (long)actualList[0].LogOffset - avgLineLength * (numberOfPreviousLines + 2);

                if (searchPositon < 0)
                {
                    searchPositon = 0;
                }
            }

            return searchPositon;
        }

        /// <summary>
        /// Index in tmpListViewCache of the row that starts where the current view starts, or -1.
        /// actualList must not be empty.
        /// </summary>
        private int FindOverlappingIndex(List<CachedLogLine> tmpListViewCache, List<CachedLogLine> actualListViewCache)
        {
            int i = -1;
            bool found = false;
            foreach (CachedLogLine cll in tmpListViewCache)
            {
                i++;
                if (cll.LogOffset == actualListViewCache[0].LogOffset)
                {
                    found = true;
                    break;
                }
            }

            if (found == false)
            {
                i = -1;
            }

            return i;
        }

        /// <summary>
        /// Used when a block read above the view stops short of it. It reads on from the block's
        /// last row with 6, 11, 16 and more rows, dropping the first because it repeats that row,
        /// until the view's first row shows up. It returns only the rows before it. The loop keeps
        /// going until that row is found.
        /// </summary>
        private List<CachedLogLine> ExtendToTheOverlappingLine(List<CachedLogLine> tmpListViewCache)
        {
            List<CachedLogLine> extendedList = new List<CachedLogLine>();
            int overlappingIndex = -1;
            uint maxLines = 5; // Increment faktor (max lines): 5 -> 10 -> 15 -> 20 -> 25 -> ... 

            do
            {
                if (tmpListViewCache.Count > 0)
                {
                    extendedList = this.ReadLines(tmpListViewCache[tmpListViewCache.Count - 1].LogOffset, maxLines + 1);
                }

                if (extendedList.Count > 0)
                {
                    extendedList.RemoveAt(0);
                }

                overlappingIndex = FindOverlappingIndex(extendedList, this.actualList);

                if (overlappingIndex > -1)
                {
                    extendedList.RemoveRange((int)overlappingIndex, extendedList.Count - (int)(overlappingIndex));
                }
                maxLines += 5; // Increase max line count
            }
            while (overlappingIndex == -1);

            return extendedList;
        }


        /// <summary>
        /// Scrolls up by numberOfPreviousLines rows. It reads a few more rows than asked for from
        /// the guessed offset, fills any gap up to the view top or cuts the rows from the view top
        /// on, and keeps the last numberOfPreviousLines rows. When no more than that many rows come
        /// before the view top, it moves the guess 1000 bytes further back and tries again; at
        /// offset 0 it jumps to the file start.
        /// </summary>
        public void SetPreviousLines(uint numberOfPreviousLines)
        {
            List<CachedLogLine> tmpList;
            long searchPositon = 0;
            int overlappingIndex = 0;
            searchPositon = CalculateApproximatedPreviousLinesOffset(numberOfPreviousLines);

            do
            {
                if (actualList.Count > 0)
                {
                    tmpList = this.ReadLines((ulong)searchPositon, (uint)(numberOfPreviousLines + 3));
                    overlappingIndex = 0;

                    overlappingIndex = FindOverlappingIndex(tmpList, actualList);

                    if (overlappingIndex == -1)
                    {
                        tmpList.AddRange(ExtendToTheOverlappingLine(tmpList));                     
                    }
                    else
                    {
                        tmpList.RemoveRange(overlappingIndex, tmpList.Count - overlappingIndex);
                    }

                    if (tmpList.Count > numberOfPreviousLines)
                    {
                        tmpList.RemoveRange(0, tmpList.Count - (int)numberOfPreviousLines);
                        this.FileOffset = tmpList[0].LogOffset;
                        return;
                    }
                    else
                    {
                        if (searchPositon == 0)
                        {
                            this.FileOffset = 0;
                            return;
                        }
                        else
                        {
                            searchPositon -= 1000;

                            if (searchPositon < 0)
                            {
                                searchPositon = 0;
                            }
                        }
                    }
                }
                else
                {
                    return;
                }
            }
            while (true);
        }

        private DateTimeFormatInfo _dateTimeFormatInfo;
        private Language _language;
        private bool firstSaveAccess = true;
        private ILogFileReader _logFileReader;
        private bool _isPointFormat;
        /// <summary>
        /// Rows currently in view, set by GetLinesFromCurrentPosition and trimmed by
        /// SetExtremeEndPosition.
        /// </summary>
        private List<CachedLogLine> actualList = new List<CachedLogLine>();
        private List<CachedLogLine> listCache = new List<CachedLogLine>();
        /// <summary>
        /// Export state for SendEntriesAsText: the current batch and the entry being written, kept
        /// until ResetTextLocation.
        /// </summary>
        private LogEntry[] entryList;
        private EntryDisperser dEntry;
        private ulong fileOffset;
        private ulong fileSize;
        private ulong lastEntryOffset;
        /// <summary>
        /// Labels ParseMessageType recognises. "Notice" is listed for English and French and maps
        /// to Info in both.
        /// </summary>
        private MessageMapItem[] messageMapItems = 
        { 
            new MessageMapItem("Notice", MessageType.Info, Language.English),
            new MessageMapItem("Warning", MessageType.Warning, Language.English),
            new MessageMapItem("ERROR", MessageType.Error, Language.English),
            new MessageMapItem("FATAL ERROR", MessageType.Panic, Language.English),
            new MessageMapItem("Info", MessageType.Info, Language.German),
            new MessageMapItem("Warnung", MessageType.Warning, Language.German),
            new MessageMapItem("FEHLER", MessageType.Error, Language.German),
            new MessageMapItem("FATALER FEHLER", MessageType.Panic, Language.German),
            new MessageMapItem("Notice", MessageType.Info, Language.French),
            new MessageMapItem("Avertissement", MessageType.Warning, Language.French),
            new MessageMapItem("ERREUR", MessageType.Error, Language.French),
            new MessageMapItem("ERREUR FATALE", MessageType.Panic, Language.French)
        };

        /// <summary>
        /// Stays 1 until SetScalingFactor runs after the file size is known.
        /// </summary>
        private float ScalingFactor = 1f;
    }
}
