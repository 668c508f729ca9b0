using System.Collections.Generic;
using PoINT.Resources;
using Xunit;

namespace PoINT.Resources.Tests
{
  public class MessageTests
  {
    [Fact]
    public void PrintedMessageComesBackFormattedWithItsType()
    {
      List<MessageEventArgs> received = new List<MessageEventArgs>();
      using (CSRES resources = new CSRES())
      {
        resources.MessageReceived += delegate(object sender, MessageEventArgs args) { received.Add(args); };
        resources.PrintMessage(MessageType.Warning, "MSGID_STRINGCAT", "Copy failed", "(disk full)");
      }
      Assert.Single(received);
      Assert.Equal(MessageType.Warning, received[0].Type);
      Assert.Equal(new[] { "Copy failed (disk full)" }, received[0].Messages);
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
