/*
 * Checks that an unlicensed disc reader refuses to list its devices: InitializeDevices must throw
 * the licence error, leave Devices empty and raise one Error status that names the missing
 * licence.
 */
using System.Collections.Generic;
using Publisher.DiscReader;
using Xunit;

namespace Publisher.DiscReader.Tests
{
  public class LicenceTests
  {
    [Fact]
    public void WithoutLicenceTheDeviceListIsRefusedWithTheLicenceError()
    {
      IDiscReader discReader = DiscReaderFactory.GetDiscReader();
      List<StatusEventArgs> messages = new List<StatusEventArgs>();
      discReader.StatusChanged += delegate(object sender, StatusEventArgs args) { messages.Add(args); };
      discReader.InitializeEventHandling();

      Assert.False(discReader.IsDiscReaderLicensed);
      ReaderException error = Assert.Throws<ReaderException>(() => discReader.InitializeDevices());
      // The code DiscReader's MainForm.IsLicenseValid counts as unlicensed.
      Assert.Equal(ErrorCode.IllLicenseKey, error.ErrorCode);
      Assert.Empty(discReader.Devices);
      // Assert.Single fails if the refused call raised no status or more than one.
      StatusEventArgs message = Assert.Single(messages);
      Assert.Equal(StatusType.Error, message.StatusType);
      Assert.Contains("No licence", message.Message);
    }
  }
}
