/*
 * Connects a client to a loopback port that nothing listens on and checks both ways the failure
 * shows: the thrown PublisherException carries ConnectionFailed, and the log callback passed to
 * the factory receives an entry with the matching log id and the NoConnection reason.
 */
using System.Collections.Generic;
using Xunit;

namespace PoINT.DORRODOR.Net.Tests
{
  public class RegistrationServerTests
  {
    [Fact]
    public void WithNoRegistrationServiceTheConnectFailsAndSaysWhy()
    {
      List<ClientLogEventArgs> log = new List<ClientLogEventArgs>();
      int port = Loopback.FreePort();

      using (ICommunicationClient client = CommunicationFactory.CreateNewInstance(delegate(object sender, ClientLogEventArgs args) { log.Add(args); }, false))
      {
        PublisherException e = Assert.Throws<PublisherException>(() => client.SelectRegistrationServer("localhost", port));

        Assert.Equal(PublisherError.ConnectionFailed, e.ErrorCode);
        Assert.Contains(log, entry => entry.LogId == LogMessageId.ErrorRegSvrConnectionFailed && entry.Reason == ErrorReasonCode.NoConnection);
      }
    }
  }
}
