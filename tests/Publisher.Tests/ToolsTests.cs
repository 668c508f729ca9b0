using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace Publisher.Tests
{
  public class ToolsTests
  {
    [Fact]
    public void EveryHDDVDSpeedIsOfferedWithItsFactor()
    {
      MethodInfo getSpeed = Services.Core("Publisher.Tools.SpeedManager").GetMethod("GetHDDVDSpeed");
      object[] args = { 0, 0u, 0u, null };
      int offered = 0;
      while ((bool)getSpeed.Invoke(null, args))
      {
        Assert.NotEqual(0u, (uint)args[1]);
        args[0] = ++offered;
      }
      // eight HD DVD speeds and the maximum
      Assert.Equal(9, offered);
    }
  }
}
