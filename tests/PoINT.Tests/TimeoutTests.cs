/*
 * Checks that a 50 ms Timeout has elapsed after 100 ms and is no longer elapsed right after
 * Restart.
 */
using System.Threading;
using Xunit;

namespace PoINT.Tests
{
  public class TimeoutTests
  {
    [Fact]
    public void ElapsesAfterItsIntervalAndRestartStartsItAgain()
    {
      PoINT.Tools.Timeout timer = new PoINT.Tools.Timeout(50);
      Assert.False(timer.Elapsed);

      Thread.Sleep(100);
      Assert.True(timer.Elapsed);

      timer.Restart();
      Assert.False(timer.Elapsed);
    }
  }
}
