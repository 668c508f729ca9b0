/*
 * Tests the log file handler with the test class itself as the entry parser. ParseLine records
 * each raw line it receives and adds one message holding the text after the line's last "- ". The
 * handler writes entries, reads them back from byte offsets, and links each entry's
 * NextEntryOffset to the start of the next entry.
 */
using System.Collections.Generic;
using System.IO;
using PoINT.LogViewer;
using Xunit;

namespace PoINT.LogViewer.Tests
{
  public class LogFileHandlerTests : IEntryParser
  {
    private readonly List<string> lines = new List<string>();

    public bool ParseLine(string line, LogEntry logMessage)
    {
      // An empty line yields no entry; the third test shows such lines being folded into the entry
      // before them.
      if (line.Length == 0)
        return false;
      lines.Add(line);
      LogMessage message = new LogMessage();
      message.Message = line.Substring(line.LastIndexOf("- ") + 2);
      logMessage.AddLogMessage(message);
      return true;
    }

    private LogFileHandler Open(string file)
    {
      LogFileHandler handler = new LogFileHandler(this);
      handler.SetFileName(file);
      return handler;
    }

    [Fact]
    public void WrittenEntriesAreReadBackInLogWriterFormat()
    {
      string file = Path.GetTempFileName();
      LogFileHandler handler = Open(file);
      handler.WriteEntry("first");
      handler.WriteEntry("second\r\nline");

      LogEntry[] entries = handler.GetEntries(0, 10);

      Assert.Equal(2, entries.Length);
      Assert.Matches(@"^Notice\t: \d\d-\d\d-\d{4} \d\d:\d\d:\d\d - - first$", lines[0]);
      // The line break written into the entry comes back as a space, so the entry stays on one
      // line.
      Assert.Equal("second line", entries[1].Messages[0].Message);
      Assert.Equal(entries[0].NextEntryOffset, entries[1].Offset);
      Assert.Equal(handler.GetFileSize(), entries[1].NextEntryOffset);
    }

    [Fact]
    public void ReadStartingInsideAnEntryBeginsAtTheNextOne()
    {
      string file = Path.GetTempFileName();
      LogFileHandler handler = Open(file);
      handler.WriteEntry("first");
      handler.WriteEntry("second");
      handler.WriteEntry("third");

      // Offset 3 lies inside the first entry, so reading resumes at the start of the next entry.
      LogEntry[] entries = handler.GetEntries(3, 1);

      Assert.Single(entries);
      Assert.Equal("second", entries[0].Messages[0].Message);
      Assert.Equal("third", handler.GetEntries(entries[0].NextEntryOffset, 1)[0].Messages[0].Message);
    }

    [Fact]
    public void TrailingEmptyLinesJoinTheLastEntry()
    {
      string file = Path.GetTempFileName();
      File.WriteAllText(file, "Notice\t: - - a\r\nNotice\t: - - b\r\n\r\n\r\n");
      LogFileHandler handler = Open(file);

      LogEntry[] entries = handler.GetEntries(0, 1);
      LogEntry[] rest = handler.GetEntries(entries[0].NextEntryOffset, 1);

      Assert.Single(rest);
      // The two empty lines after b belong to b's entry, so that entry ends at the end of the
      // file.
      Assert.Equal((ulong)new FileInfo(file).Length, rest[0].NextEntryOffset);
    }

    [Fact]
    public void MissingFileGivesLogFileNotFound()
    {
      LogFileHandler handler = Open(Path.Combine(Path.GetTempPath(), "no-such-dir", "x.log"));

      LogFileException e = Assert.Throws<LogFileException>(() => handler.GetEntries());

      Assert.Equal(LogFileError.LogFileNotFound, e.ErrorCode);
    }
  }
}
