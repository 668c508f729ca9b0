/*
 * Checks that a reject-bin choice written to the registry settings under a device's name is shown
 * by the device selection dialog once that device is listed. A fake loader with a unique name
 * keeps the stored value apart from any other.
 */
using System;
using Microsoft.Win32;
using Publisher.DiscReader;
using Xunit;

namespace DiscReader.Tests
{
  public class DeviceSelectionTests
  {
    /// <summary>
    /// A bare IDevice with no input bins and no error, so only its name matters.
    /// </summary>
    private class Loader : IDevice
    {
      private readonly string name;

      public Loader(string name) { this.name = name; }

      public string Name { get { return name; } }
      public BinMode BinMode { get { return BinMode.Individual; } }
      public DeviceType DeviceType { get { return DeviceType.Primera_DPXR; } }
      public IBin[] InputBins { get { return new IBin[0]; } }
      public ErrorCode Error { get { return ErrorCode.NoError; } }
    }

    [Fact]
    public void TheRejectBinChoiceStoredUnderTheDeviceNameIsShownByTheDeviceDialog()
    {
      // The GUID suffix gives a name no earlier run has stored a value under.
      Loader loader = new Loader("Loader " + Guid.NewGuid().ToString("N"));
      // MainForm stores the choice under device.Name; the dialog reads it under the shown name.
      RegistrySettings.SetValue(loader.Name, "RejectBinSelection", 1);
      try
      {
        using (DeviceSelectionDialog dialog = new DeviceSelectionDialog())
        {
          dialog.SetDeviceList(new IDevice[] { loader });
          dialog.Show();

          Assert.True(dialog.MoveDubiousDiscsToRejectBin);
        }
      }
      finally
      {
        // Runs even when the assertion fails, so the stored choice does not outlive the test.
        Registry.CurrentUser.DeleteSubKeyTree(@"Software\PoINT\PoINT DiscReader\" + loader.Name);
      }
    }
  }
}
