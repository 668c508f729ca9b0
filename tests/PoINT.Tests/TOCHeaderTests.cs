/*
 * Writes the header of a small plain TOC file and reads it back through a new TOCHeader. It checks
 * the header values, the checksum that guards them, and the rejection of a header given as a plain
 * line.
 */
using System;
using System.IO;
using PoINT.Tools;
using Xunit;

namespace PoINT.Tests
{
  public class TOCHeaderTests
  {
    private static string NewPlainToc()
    {
      string file = Path.GetTempFileName();
      // ProductName comes from this file's PRODUCTNAME line, since the tests never set it in the
      // header.
      File.WriteAllText(file, "TABLE OF CONTENTS (TOC) FILE\r\nPRODUCTNAME \"Test\"\r\nTRACK 1 MODE1\r\n");
      return file;
    }

    [Fact]
    public void WrittenHeaderIsReadBackThroughItsScrambling()
    {
      string file = NewPlainToc();
      TOCHeader header = new TOCHeader(file);
      header.NumberOfCopies = 3;
      header.ComputerName = "host1";
      header.Write();

      TOCHeader read = new TOCHeader(file);
      Assert.Equal(3, read.NumberOfCopies);
      Assert.Equal("host1", read.ComputerName);
      Assert.Equal("Test", read.ProductName);
    }

    [Fact]
    public void HeaderWhoseChecksumEndsInAZeroByteIsReadBack()
    {
      // With this computer name the checksum's last byte is zero, so the trimmed length is odd.
      string file = NewPlainToc();
      TOCHeader header = new TOCHeader(file);
      header.NumberOfCopies = 3;
      header.ComputerName = "host116";
      header.Write();

      TOCHeader read = new TOCHeader(file);
      Assert.Equal(3, read.NumberOfCopies);
      Assert.Equal("host116", read.ComputerName);
    }

    [Fact]
    public void DamagedHeaderFailsItsChecksum()
    {
      string file = NewPlainToc();
      TOCHeader header = new TOCHeader(file);
      header.NumberOfCopies = 3;
      header.Write();
      byte[] bytes = File.ReadAllBytes(file);
      // Flipping bits in the stored header breaks its checksum. The reader then leaves
      // NumberOfCopies at 0 instead of throwing.
      bytes[2] ^= 0x55;
      File.WriteAllBytes(file, bytes);

      Assert.Equal(0, new TOCHeader(file).NumberOfCopies);

      // A header given as a plain NUMBEROFCOPIES line is refused with ArgumentException.
      File.WriteAllText(file, "TABLE OF CONTENTS (TOC) FILE\r\nNUMBEROFCOPIES 2\r\n");
      Assert.Throws<ArgumentException>(() => new TOCHeader(file));
    }
  }
}
