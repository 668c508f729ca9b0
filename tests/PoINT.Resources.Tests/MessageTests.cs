using System.Collections.Generic;
using System.IO;
using PoINT.LogViewer;
using PoINT.Resources;
using Xunit;

namespace PoINT.Resources.Tests
{
  public class MessageTests
  {
    [Fact]
    public void PrintedMessageIsWrittenToTheLogWithItsType()
    {
      // The programs (Publisher, DiscReader, cluster) write each received message as it stands.
      string file = Path.GetTempFileName();
      LogFileHandler log = new LogFileHandler();
      log.SetFileName(file);
      List<MessageEventArgs> received = new List<MessageEventArgs>();
      using (CSRES resources = new CSRES())
      {
        resources.MessageReceived += delegate(object sender, MessageEventArgs args)
        {
          received.Add(args);
          foreach (string message in args.Messages)
            log.WriteEntry(message);
        };
        resources.PrintMessage(MessageType.Error, "MSGID_STRINGCAT", "Copy failed", "(disk full)");
      }
      Assert.Equal(MessageType.Error, Assert.Single(received).Type);
      Assert.Matches(@"^ERROR\t: \d\d-\d\d-\d{4} \d\d:\d\d:\d\d - - Copy failed \(disk full\)\r\n$", File.ReadAllText(file));
    }

    [Fact]
    public void UnknownIdComesBackAsItStands()
    {
      // Publisher passes an exception's own message as the id when no resource maps it.
      IPPNGRES resources = new PPNGRES();
      Assert.Equal("Index {0} is out of range.", resources.LoadMessage("Index {0} is out of range."));
    }
  }
}
