/*
 * Fills a ComboBox with the write speeds SpeedManager reports for a disc type and selects one of
 * them. Set clears the items and dispatches on DataMode to a filler. The filler walks speed
 * indexes from 0 until SpeedManager returns false and adds each speed as a TagItem tagged with the
 * speed. The speed selected is the one passed in, or else the one stored in the application
 * settings; if none matches, the last item is chosen. AdaptWidth then sizes the drop-down to the
 * widest text.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Publisher.Common;

namespace Publisher.Tools
{
  static class SpeedComboExtensions
  {
    /// <summary>
    /// Passes -1, which makes the filler use the stored setting instead.
    /// </summary>
    public static void Set(this ComboBox comboBox, DataMode dataMode)
    {
      comboBox.Items.Clear();

      // A DataMode other than these four leaves the box empty.
      switch (dataMode)
      {
        case DataMode.CD:
          InitCDSpeedCombo(comboBox, -1);
          break;
        case DataMode.DVD:
          InitDVDSpeedCombo(comboBox, -1);
          break;
        case DataMode.BD:
          InitBDSpeedCombo(comboBox, -1);
          break;
        case DataMode.HDDVD:
          InitHDDVDSpeedCombo(comboBox, -1);
          break;
      }
      AdaptWidth(comboBox);
    }

    /// <summary>
    /// A speed of 0 or more is the one selected; a negative speed falls back to the stored setting.
    /// </summary>
    public static void Set(this ComboBox comboBox, DataMode dataMode, int speed)
    {
      comboBox.Items.Clear();

      switch (dataMode)
      {
        case DataMode.CD:
          InitCDSpeedCombo(comboBox, speed);
          break;
        case DataMode.DVD:
          InitDVDSpeedCombo(comboBox, speed);
          break;
        case DataMode.BD:
          InitBDSpeedCombo(comboBox, speed);
          break;
        case DataMode.HDDVD:
          InitHDDVDSpeedCombo(comboBox, speed);
          break;
      }
      AdaptWidth(comboBox);
    }

    static private void InitCDSpeedCombo(ComboBox comboBox, int curSpeed)
    {
      int usedSpeed = -1;

      if (curSpeed > -1)
      {
        usedSpeed = curSpeed;
      }
      else
      {
        usedSpeed = ApplicationSettings.GetProfileInt("Config.Settings", "Data.CD", -1);
      }

      int i = 0;
      UInt32 speed = 0;
      UInt32 puSize = 0;
      string text = String.Empty;

      // Through i++ the calls fetch entries 0, 1, 2 and so on. speed, puSize and text are filled
      // anew on each call, and puSize is not used here.
      while (SpeedManager.GetCDSpeed(i++, ref speed, ref puSize, ref text))
      {
        // The UInt32 speed is cast to int for both the tag and the comparison below.
        TagItem<int> newItem = new TagItem<int>(text, (int)speed);
        comboBox.Items.Add(newItem);

        // If several entries share the matched speed, the last of them stays selected.
        if (usedSpeed == (int)speed)
        {
          comboBox.SelectedItem = newItem;
        }
      }

      // With no match, for example a stored speed of 52 that the list lacks, the last item is
      // selected. An empty list leaves nothing selected.
      if (comboBox.SelectedIndex == -1 && comboBox.Items.Count > 0)
      {
        comboBox.SelectedItem = comboBox.Items[comboBox.Items.Count - 1];
      }
    }
    /// <summary>
    /// Same steps as the CD filler, using the Data.DVD setting and SpeedManager's DVD list.
    /// </summary>
    static private void InitDVDSpeedCombo(ComboBox comboBox, int curSpeed)
    {
      int usedSpeed = -1;

      if (curSpeed > -1)
      {
        usedSpeed = curSpeed;
      }
      else
      {
        usedSpeed = ApplicationSettings.GetProfileInt("Config.Settings", "Data.DVD", -1);
      }

      int i = 0;
      UInt32 speed = 0;
      UInt32 puSize = 0;
      string text = String.Empty;

      while (SpeedManager.GetDvdSpeed(i++, ref speed, ref puSize, ref text))
      {
        TagItem<int> newItem = new TagItem<int>(text, (int)speed);
        comboBox.Items.Add(newItem);
        if (usedSpeed == (int)speed)
        {
          comboBox.SelectedItem = newItem;
        }
      }

      if (comboBox.SelectedIndex == -1 && comboBox.Items.Count > 0)
      {
        comboBox.SelectedItem = comboBox.Items[comboBox.Items.Count - 1];
      }
    }

    /// <summary>
    /// Same steps as the CD filler, using the Data.BD setting and SpeedManager's BD list.
    /// </summary>
    static private void InitBDSpeedCombo(ComboBox comboBox, int curSpeed)
    {
      int usedSpeed = -1;

      if (curSpeed > -1)
      {
        usedSpeed = curSpeed;
      }
      else
      {
        usedSpeed = ApplicationSettings.GetProfileInt("Config.Settings", "Data.BD", -1);
      }

      int i = 0;
      UInt32 speed = 0;
      UInt32 puSize = 0;
      string text = String.Empty;

      while (SpeedManager.GetBdSpeed(i++, ref speed, ref puSize, ref text))
      {
        TagItem<int> newItem = new TagItem<int>(text, (int)speed);
        comboBox.Items.Add(newItem);
        if (usedSpeed == (int)speed)
        {
          comboBox.SelectedItem = newItem;
        }
      }

      if (comboBox.SelectedIndex == -1 && comboBox.Items.Count > 0)
      {
        comboBox.SelectedItem = comboBox.Items[comboBox.Items.Count - 1];
      }
    }

    /// <summary>
    /// Same steps as the other fillers, using SpeedManager's HD DVD list.
    /// </summary>
    static private void InitHDDVDSpeedCombo(ComboBox comboBox, int curSpeed)
    {
      int usedSpeed = -1;

      if (curSpeed > -1)
      {
        usedSpeed = curSpeed;
      }
      else
      {
        usedSpeed = ApplicationSettings.GetProfileInt("Config.Settings", "Data.BD", -1);
      }

      int i = 0;
      UInt32 speed = 0;
      UInt32 puSize = 0;
      string text = String.Empty;

      while (SpeedManager.GetHDDVDSpeed(i++, ref speed, ref puSize, ref text))
      {
        TagItem<int> newItem = new TagItem<int>(text, (int)speed);
        comboBox.Items.Add(newItem);
        if (usedSpeed == (int)speed)
        {
          comboBox.SelectedItem = newItem;
        }
      }

      if (comboBox.SelectedIndex == -1 && comboBox.Items.Count > 0)
      {
        comboBox.SelectedItem = comboBox.Items[comboBox.Items.Count - 1];
      }
    }

    /// <summary>
    /// Measures every item's text in the box's font and widens only the drop-down list, not the box
    /// itself.
    /// </summary>
    private static void AdaptWidth(ComboBox comboBox)
    {
      if (comboBox == null)
        return;

      // Reading Handle creates the window handle if it does not exist yet.
      using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHwnd(comboBox.Handle))
      {
        System.Drawing.Size newSize = new System.Drawing.Size(0, 0);

        // foreach casts each item to TagItem<int>, so the box must hold only such items, as the
        // Set methods add.
        foreach (TagItem<int> o in comboBox.Items)
        {
          if (null != o.Text && 0 != o.Text.Length)
          {
            System.Drawing.SizeF sz = graphics.MeasureString(o.Text, comboBox.Font);
            newSize.Width = Math.Max((int)sz.Width, newSize.Width);
            newSize.Height = Math.Max((int)sz.Height, newSize.Height);
          }
        }

        // If no item has text, the widths and heights stay unchanged.
        if (newSize.Width > 0 && newSize.Height > 0)
        {
          // With a widest text of 120 pixels and a 17-pixel scrollbar, DropDownWidth becomes 141.
          int vsWidth = SystemInformation.VerticalScrollBarWidth;
          comboBox.DropDownWidth = newSize.Width + vsWidth + 4; // 4 is for the 2-pixel borders we leave around the text
          comboBox.ItemHeight = newSize.Height + 1; // 1 pixel of border space around the text
        }
      }
    }
  }
}
