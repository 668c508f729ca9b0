using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;

namespace Publisher.Web.Tests
{
  // A file as the upload applet's stand-in (stubs/UploadApplet) sends it and ClientDataModule hands
  // it on: the header (attributes, modification time) and the data in blocks, one posted file per
  // block named <name>_size.._block.._blocks.._offset.._length..[_header..]_file.._files...
  internal static class Blocks
  {
    public static IEnumerable<HttpPostedFile> Of(string name, byte[] data, DateTime modified, int blockSize, int file = 0, int files = 1)
    {
      long seconds = (long)(modified - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
      byte[] header = Encoding.ASCII.GetBytes("Attributes=128;LastModified=" + seconds);
      byte[] stream = header.Concat(data).ToArray();
      int blocks = (stream.Length + blockSize - 1) / blockSize;
      for (int block = 0; block < blocks; block++)
      {
        int offset = block * blockSize;
        int length = Math.Min(blockSize, stream.Length - offset);
        string signature = string.Format("{0}_size{1}_block{2}_blocks{3}_offset{4}_length{5}{6}_file{7}_files{8}",
          name, stream.Length, block, blocks, offset, length, (block == 0) ? "_header" + header.Length : "", file, files);
        yield return Posted(signature, stream.Skip(offset).Take(length).ToArray());
      }
    }

    // Mono's HttpPostedFile over a part of the request body.
    public static HttpPostedFile Posted(string fileName, byte[] content)
    {
      return (HttpPostedFile)Activator.CreateInstance(typeof(HttpPostedFile), BindingFlags.Instance | BindingFlags.NonPublic, null,
        new object[] { fileName, "application/octet-stream", new MemoryStream(content), 0L, (long)content.Length }, null);
    }
  }
}
