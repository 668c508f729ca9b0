/*
 * Checks how the AVSDK wrapper behaves when the authorization data is refused. One test listens to
 * the SDK's messages, tries to set the UID path and expects the licence error code, a "No licence"
 * message and no devices. The other expects image and volume creation to throw AvException
 * carrying the licence code and the matching MessageId, with no image file left behind.
 */
using System;
using System.IO;
using System.Text;
using PoINT.AVSDK;
using PoINT.AVSDK.Base;
using Xunit;

namespace PoINT.AVSDK.Tests
{
  public class LicenceTests
  {
    // The authorization data as Publisher and ImageBuilder build it: eight bytes XORed with the UTC minute.
    private static byte[] AuthorizationData()
    {
      byte[] data = new byte[8];
      for (int i = 0; i < data.Length; i++)
      {
        // Each of the eight bytes is XORed with the current UTC minute.
        data[i] ^= (byte)DateTime.UtcNow.Minute;
      }
      return data;
    }

    [Fact]
    public void PublisherAuthorizationIsRefusedWithTheLicenceError()
    {
      StringBuilder message = new StringBuilder();
      AvMessageEventHandler handler = delegate(object sender, AvMessageEventArgs e)
      {
        foreach (avMsgItem item in e.Messages)
        {
          message.Append(item.lpStr);
        }
      };
      // The handler is removed in the finally block even when an assertion fails, so it does not
      // keep collecting messages for later users of the instance.
      AvSDK.GetInstance().MessageReceived += handler;
      try
      {
        avErr errorCode = avErr.AVE_NO_ERROR;
        Assert.False(AvCommon.AvAuthorize(AuthorizationData()));
        // The licence error comes back through the ref code, and its text through MessageReceived.
        Assert.False(AvCommon.AvSetUidPath(IntPtr.Zero, ref errorCode, AppDomain.CurrentDomain.BaseDirectory));
        Assert.Equal(avErr.AVE_ILL_LICENSE_KEY, errorCode);
        Assert.Contains("No licence", message.ToString());
        Assert.False(AvSDK.GetInstance().Devices.GetEnumerator().MoveNext());
      }
      finally
      {
        AvSDK.GetInstance().MessageReceived -= handler;
      }
    }

    [Fact]
    public void ImageBuildingWithoutLicenceThrowsTheLicenceCode()
    {
      Assert.False(AvCommon.AvAuthorize(AuthorizationData()));
      string imagePath = Path.Combine(Path.GetTempPath(), "avsdk-test.iso");

      ImageOptions imageOptions = new ImageOptions();
      imageOptions.Type = avImageType.avIT_Raw;
      AvException deviceError = Assert.Throws<AvException>(() => new Device(imagePath, imageOptions));
      Assert.Equal(avErr.AVE_ILL_LICENSE_KEY, deviceError.ErrorCode);
      Assert.Equal(MessageId.CreateImageFailed, deviceError.MessageId);

      DataVolumeOptions dataVolumeOptions = new DataVolumeOptions(avVolFormat.avVF_GENDATA);
      dataVolumeOptions.FileSystems = avFileSystems.AV_VOFS_UDF;
      AvException volumeError = Assert.Throws<AvException>(() => new Volume(dataVolumeOptions, Path.GetTempPath()));
      Assert.Equal(avErr.AVE_ILL_LICENSE_KEY, volumeError.ErrorCode);
      Assert.Equal(MessageId.CreateVolFailed, volumeError.MessageId);
      // The refused device creation leaves no image file at the given path.
      Assert.False(File.Exists(imagePath));
    }
  }
}
