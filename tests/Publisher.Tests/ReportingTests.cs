/*
 * Writes a Warning entry at Error level through the reflected WriteLogMessage overload, then reads
 * the file at LogPath and expects the line to be labelled by the log type.
 */
using System;
using System.IO;
using PoINT.Tools.Logging;
using Xunit;

namespace Publisher.Tests
{
  public class ReportingTests
  {
    [Fact]
    public void AWarningIsLoggedAsAWarning()
    {
      Type reporting = Services.Core("Publisher.Tools.Reporting");
      Type messageId = Services.Core("Publisher.Tools.MessageID");
      // GetMethod with exact parameter types picks this overload among any others named
      // WriteLogMessage.
      reporting.GetMethod("WriteLogMessage", new[] { typeof(LogType), typeof(LogLevel), messageId, typeof(object[]) })
        .Invoke(null, new object[] { LogType.Warning, LogLevel.Error, Enum.Parse(messageId, "MessageUnlocalizedString"), new object[] { "Drive slow" } });

      string log = File.ReadAllText((string)reporting.GetProperty("LogPath").GetValue(null));
      Assert.Matches(@"\nWarning\t: [^\n]* - - Drive slow\r\n", log);
    }
  }
}
