/*
 * Tests the progress-reporting file copy against real temporary files: a full copy with its
 * progress calls, a copy cancelled from the callback, and a missing source. The callback's return
 * value decides whether the copy goes on: these tests return false to continue and true to cancel.
 */
using System.Collections.Generic;
using System.ComponentModel;
using PoINT.IO;
using Xunit;

namespace PoINT.Tests
{
  public class CopyFileExTests
  {
    private static string NewSource(int size)
    {
      string file = System.IO.Path.GetTempFileName();
      byte[] data = new byte[size];
      for (int i = 0; i < size; i++)
      {
        // The cast keeps the low 8 bits, so the content repeats 0 to 255 and a misplaced block
        // would show up in the comparison.
        data[i] = (byte)i;
      }
      System.IO.File.WriteAllBytes(file, data);
      return file;
    }

    [Fact]
    public void CopyReportsProgressUpToTheFileSize()
    {
      string source = NewSource(200000);
      string target = source + ".copy";
      List<long> reported = new List<long>();
      File.ProgressEventHandler progressHandler = delegate(long bytesTransferred, long totalBytes)
      {
        Assert.Equal(200000, totalBytes);
        reported.Add(bytesTransferred);
        return false;
      };

      File.CopyFileEx(source, target, progressHandler);

      Assert.Equal(System.IO.File.ReadAllBytes(source), System.IO.File.ReadAllBytes(target));
      // The 200000 bytes are expected to arrive over more than two progress calls, and the last
      // call reports the full size.
      Assert.True(reported.Count > 2);
      Assert.Equal(200000, reported[reported.Count - 1]);
    }

    [Fact]
    public void CancelledCopyThrowsCancelledAndLeavesNoTarget()
    {
      string source = NewSource(200000);
      string target = source + ".copy";

      Win32Exception ex = Assert.Throws<Win32Exception>(() =>
        File.CopyFileEx(source, target, delegate(long bytesTransferred, long totalBytes) { return bytesTransferred > 0; }));

      Assert.Equal((int)File.NativeErrorCodes.ERROR_CANCELLED, ex.NativeErrorCode);
      Assert.False(System.IO.File.Exists(target));
    }

    [Fact]
    public void MissingSourceGivesFileNotFound()
    {
      string source = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());

      Win32Exception ex = Assert.Throws<Win32Exception>(() =>
        File.CopyFileEx(source, source + ".copy", delegate(long bytesTransferred, long totalBytes) { return false; }));

      Assert.Equal((int)File.NativeErrorCodes.ERROR_FILE_NOT_FOUND, ex.NativeErrorCode);
    }
  }
}
