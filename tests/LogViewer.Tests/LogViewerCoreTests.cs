/*
 * Drives LogViewerCore directly against small temporary log files, calling its methods in the
 * order the viewer form uses them. Each log line holds a type label, a tab, a colon, a timestamp
 * and then the message after " - - ". Open sets the file name, reads the file size, derives the
 * scaling factor and fills the line cache, in that order. Later calls move a window of lines
 * forward or back and return it as ListViewItems whose Tag is the MessageType. Export sends every
 * entry through the form's text target, and the last test checks the scaling of a file too large
 * for an int scrollbar range.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using PoINT.LogViewer;
using PoINT.Tools;
using Xunit;

namespace LogViewer.Tests
{
  public class LogViewerCoreTests
  {
    private static readonly string[] lines =
    {
      "Notice\t: 12-13-2026 09:00:00 - - Job 1 started",
      "Warning\t: 12-13-2026 09:00:07 - - Drive slow",
      "Notice\t: 12-13-2026 09:00:14 - - Job 1 writing",
      "Notice\t: 12-13-2026 09:00:21 - - Job 1 verifying",
      "ERROR\t: 12-13-2026 09:00:28 - - Write failed",
      "FATAL ERROR\t: 12-13-2026 09:00:35 - - Robot stopped"
    };

    // Opens a log the way LogViewerForm.OpenFile and DisplayFile do.
    private static LogViewerCore Open(string[] content)
    {
      string file = Path.GetTempFileName();
      // Lines end in CRLF, the last one included.
      File.WriteAllText(file, string.Join("\r\n", content) + "\r\n");
      LogViewerCore core = new LogViewerCore();
      core.SetFileName(file);
      core.Set_CoreFileSize();
      core.SetScalingFactor();
      core.InitializeListCache();
      return core;
    }

    [Fact]
    public void OpenReadsAWindowOfLines()
    {
      LogViewerCore core = Open(lines);

      ListViewItem[] items = core.GetLinesFromCurrentPosition(3);

      Assert.Equal(3, items.Length);
      Assert.Equal("12/13/2026 9:00:07 AM", items[1].Text);
      Assert.Equal("Drive slow", items[1].SubItems[1].Text);
      Assert.Equal(MessageType.Warning, items[1].Tag);
      // The warning shows image 1; the item text is the parsed timestamp and the second sub item
      // is the message.
      Assert.Equal(1, items[1].ImageIndex);
      // Only three of the six lines are in view, so the end of the file is not yet reached.
      Assert.False(core.IsLastViewElement_EOF());
    }

    [Fact]
    public void NextErrorIsFoundPageByPage()
    {
      LogViewerCore core = Open(lines);
      List<string> errors = new List<string>();

      // GenericSearchDownwards: look through the view, then page on until the end.
      core.GetLinesFromCurrentPosition(2);
      // With pages of two, the view holds started and slow, then writing and verifying, then the
      // two error lines, after which it is at the end.
      while (true)
      {
        for (int i = 0; i < core.GetActualViewLineCount(); i++)
        {
          ListViewItem item = core.GetActualView_LineListViewItem(i);
          // "ERROR" lines are tagged Error and "FATAL ERROR" lines Panic.
          if (item.Tag.Equals(MessageType.Error) || item.Tag.Equals(MessageType.Panic))
            errors.Add(item.SubItems[1].Text);
        }
        if (core.IsLastViewElement_EOF())
          break;
        // Moves the view forward past the two lines just examined before the next page is read.
        core.SetAdjacentLines(2);
        core.GetLinesFromCurrentPosition(2);
      }

      Assert.Equal(new[] { "Write failed", "Robot stopped" }, errors);
    }

    [Fact]
    public void ScrollingUpFromTheEndShowsThePreviousLines()
    {
      LogViewerCore core = Open(lines);
      // Places the view so that its two lines are the last two of the file, indices 4 and 5.
      core.SetExtremeEndPosition(2);
      core.GetLinesFromCurrentPosition(2);

      // Stepping back three from index 4 starts the view at index 1, so the next read gives "Drive
      // slow" and "Job 1 writing".
      core.SetPreviousLines(3);
      ListViewItem[] items = core.GetLinesFromCurrentPosition(2);

      Assert.Equal("Drive slow", items[0].SubItems[1].Text);
      Assert.Equal("Job 1 writing", items[1].SubItems[1].Text);
    }

    [Fact]
    public void ExportWritesEachEntryInTheChosenLanguage()
    {
      LogViewerCore core = Open(lines);
      core.Language = Language.German;

      string[] written = Export(core);
      Assert.Equal(lines.Length, written.Length);
      // The type label is written in the chosen language, and the rest of the line as it stood in
      // the log.
      Assert.Equal("Warnung\t: 12-13-2026 09:00:07 - - Drive slow", written[1]);
      Assert.Equal("FATALER FEHLER\t: 12-13-2026 09:00:35 - - Robot stopped", written[5]);

      // Japanese has no labels of its own and takes the English ones.
      core.Language = Language.Japanese;
      written = Export(core);
      // The log line says "ERROR", but the English label written is "Error", so the label is
      // rebuilt from the type rather than copied.
      Assert.StartsWith("Error\t: ", written[4]);
      Assert.StartsWith("FATAL ERROR\t: ", written[5]);
    }

    // menuItemSaveAs_Click with the text filter.
    private static string[] Export(LogViewerCore core)
    {
      string file = Path.GetTempFileName();
      using (StreamWriter writer = new StreamWriter(file))
      {
        // Called before each export, since this test exports twice from the same core.
        core.ResetTextLocation();
        core.SendEntriesAsText(new LogViewerForm.TextEntryTarget(writer));
      }
      return File.ReadAllLines(file);
    }

    [Fact]
    public void ALogOfThreeGigabytesFitsTheScrollbarRange()
    {
      string file = Path.GetTempFileName();
      try
      {
        using (FileStream stream = new FileStream(file, FileMode.Open))
        {
          // SetLength grows the empty temp file to 3,000,000,000 bytes, more than int.MaxValue
          // (2,147,483,647).
          stream.SetLength(3000000000L);
        }
        LogViewerCore core = new LogViewerCore();
        core.SetFileName(file);
        core.Set_CoreFileSize();
        core.SetScalingFactor();

        // The scrollbar's Maximum, as DisplayFile sets it.
        int maximum = (int)(((float)core.FileSize / core.GetScalingFactor()) - 1F);
        // The factor must bring the size into the int range yet keep it large: a factor of 2 gives
        // 1,499,999,999 and passes, while 3 gives 999,999,999 and fails the lower bound.
        Assert.InRange(maximum, 1000000000, int.MaxValue);
      }
      finally
      {
        File.Delete(file);
      }
    }
  }
}
