/*
 * Checks that typing a print file into PrintControl, with the text box marked Modified before its
 * Text changes, leaves the print-before box ticked.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Publisher.Tests
{
  public class PrintControlTests
  {
    [Fact]
    public void ATickedBoxStaysWhenAPrintFileIsTyped()
    {
      string printFile = Path.GetTempFileName();
      Control control = (Control)Activator.CreateInstance(Services.Core("Publisher.Controls.PrintControl"), true);
      CheckBox printBefore = (CheckBox)control.Controls["checkBoxPrintBefore"];
      TextBox textBox = (TextBox)control.Controls["textBoxPrintfile"];

      printBefore.Checked = true;
      textBox.Modified = true;
      textBox.Text = printFile;

      Assert.True(printBefore.Checked);
      File.Delete(printFile);
    }
  }
}
