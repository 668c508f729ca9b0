/*
 * Checks that a uid file's number selects an OEM type and that an empty path gives Unknown.
 */
using PoINT.Tools;
using Xunit;

namespace PoINT.Tests
{
  public class OemInfoTests
  {
    [Fact]
    public void UidFileNamesTheOemAndAMissingOneGivesUnknown()
    {
      string uidPath = System.IO.Path.GetTempFileName();
      System.IO.File.WriteAllText(uidPath, "3\r\n");

      Assert.Equal(OemType.PELBEVAN, OemInfo.GetOemInfo(uidPath));
      Assert.Equal(OemType.Unknown, OemInfo.GetOemInfo(string.Empty));
    }
  }
}
