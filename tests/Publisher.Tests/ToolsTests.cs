/*
 * Tests two helpers by reflection: SpeedManager.GetHDDVDSpeed with rising indexes, and
 * TOCPrintFile keeping each image's extracted print file apart.
 */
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
      // The array is reused so values written back by GetHDDVDSpeed can be read from it; args[1]
      // must be non-zero for each offered index.
      object[] args = { 0, 0u, 0u, null };
      int offered = 0;
      while ((bool)getSpeed.Invoke(null, args))
      {
        Assert.NotEqual(0u, (uint)args[1]);
        // Indexes run 0, 1, 2, ... up to the first false, so offered counts the true results.
        args[0] = ++offered;
      }
      // eight HD DVD speeds and the maximum
      Assert.Equal(9, offered);
    }

    [Fact]
    public void TwoImagesWithTheSamePrintFileKeepTheirOwnExtractedCopies()
    {
      Type tocPrintFile = Services.Core("Publisher.Tools.TOCPrintFile");
      IDisposable first = (IDisposable)Activator.CreateInstance(tocPrintFile, NewImageWithPrintFile());
      IDisposable second = (IDisposable)Activator.CreateInstance(tocPrintFile, NewImageWithPrintFile());
      // Disposing the first must not remove the second's file, though both images name the same
      // label.prn.
      first.Dispose();

      string printFile = (string)tocPrintFile.GetProperty("PrintFileName").GetValue(second);
      Assert.Equal("label", File.ReadAllText(printFile));
      second.Dispose();
    }

    private static string NewImageWithPrintFile()
    {
      string image = Path.GetTempFileName();
      // The TOC text is padded to 100 characters, so "label" starts at offset 100 and ends at 105,
      // the range the PRINTFILE line gives.
      File.WriteAllText(image, "TABLE OF CONTENTS (TOC) FILE\r\nPRINTFILE \"\" FROM 100 TO 105 \"label.prn\"\r\nTRACK 1 MODE1\r\n".PadRight(100) + "label");
      return image;
    }
  }
}
