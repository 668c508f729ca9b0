/*
 * Lets the user pick a device from the list passed to SetDeviceList, one of that device's input
 * bins, and whether dubious discs go to the reject bin. The form's Load event and each committed
 * device choice run UpdateUI, which rebuilds the bin list and sets the radio buttons from a
 * registry value stored under the device's displayed name. It also refreshes the device info panel
 * and enables OK only for a selected device that reports no error. Callers read the choices
 * through CurrentDevice, CurrentBin and MoveDubiousDiscsToRejectBin.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using PoINT.Controls;
using Publisher.DiscReader;
using DiscReader.Properties;
using System.Drawing;
using System.Resources;

namespace DiscReader
{
	public partial class DeviceSelectionDialog : Form
	{
		public DeviceSelectionDialog()
		{
			InitializeComponent();
		}

		private void comboBoxDevices_SelectionChangeCommitted(object sender, EventArgs e)
		{
			UpdateUI();
		}

		private void DeviceSelectionDialog_Load(object sender, EventArgs e)
		{
			// Load enables each combo box only if it already has items, so SetDeviceList must be
			// called before the dialog is shown.
			comboBoxDevices.Enabled = (comboBoxDevices.Items.Count > 0);
			comboBoxBin.Enabled = (comboBoxBin.Items.Count > 0);

			UpdateUI();
		}

		/// <summary>
		/// The bin list is rebuilt first, so the bin combo always matches the device currently
		/// selected when the later steps run.
		/// </summary>
		private void UpdateUI()
		{
			UpdateBinList();
			UpdateRejectBinSelection();
			UpdateDeviceInfoSection();
			UpdateOKButton();
		}

		private void UpdateRejectBinSelection()
		{
			string deviceName = comboBoxDevices.Text;
			// The key is the combo's displayed text, which is the decorated name. A stored 0, or
			// no stored value (default 0), checks the output bin; any other number checks the
			// reject bin.
			int rejectBinSelection = (int)RegistrySettings.GetValue(deviceName, "RejectBinSelection", 0);

			if (rejectBinSelection == 0)
			{
				radioButtonOutputBin.Checked = true;
				return;
			}

			radioButtonRejectBin.Checked = true;
		}

		public void SetDeviceList(IDevice[] deviceList)
		{
			if (deviceList == null)  throw new ArgumentNullException("deviceList");
			
			// Clear leaves SelectedIndex at -1, so a non-empty list always ends with its first
			// device selected. The info panel is not refreshed here; that happens on Load or on
			// the next committed choice.
			comboBoxDevices.Items.Clear();

			foreach (IDevice device in deviceList)
			{
				comboBoxDevices.Items.Add(
					new ComboBoxItem<IDevice>(DecoratedDeviceName.Name(device), device)
					);
			}

			if (comboBoxDevices.SelectedIndex == -1 && comboBoxDevices.Items.Count > 0)
			{
				comboBoxDevices.SelectedIndex = 0;
			}
				
		}

		/// <summary>
		/// Bins are matched by reference. If device A lists bins X and Y with Y selected,
		/// rebuilding for A reselects Y. Switching to device B, whose bins are other objects, falls
		/// back to B's first bin.
		/// </summary>
		private void UpdateBinList()
		{
			// Need to store current bin selection before clearing list
			// because the SelectedIndexChanged
			// event is fired even if the list is empty.
			IBin oldSelection = null;
			if (comboBoxBin.SelectedItem != null)
			{
				oldSelection = ((ComboBoxItem<IBin>)comboBoxBin.SelectedItem).Value;
			}
			
			comboBoxBin.Items.Clear();

			ComboBoxItem<IDevice> item = (ComboBoxItem<IDevice>)comboBoxDevices.SelectedItem;

			if (item != null)
			{
				foreach (IBin bin in item.Value.InputBins)
				{
					int newIndex = comboBoxBin.Items.Add(
						new ComboBoxItem<IBin>(bin.Name, bin)
						);

					// If this bin was selected before, reselect it
					if (oldSelection != null && (oldSelection == bin))
					{
						comboBoxBin.SelectedIndex = newIndex;
					}
				}
			}

			// Select the first item in the list if not already set
			if (comboBoxBin.SelectedIndex == -1 && comboBoxBin.Items.Count > 0)
			{
				comboBoxBin.SelectedIndex = 0;
			}
			
			comboBoxBin.Enabled = comboBoxBin.Items.Count > 0;
		}

		/// <summary>
		/// Returns null when no device is selected.
		/// </summary>
		public IDevice CurrentDevice
		{
			get
			{
				IDevice device = null;

				if (comboBoxDevices.SelectedItem != null)
				{
					device = ((ComboBoxItem<IDevice>)comboBoxDevices.SelectedItem).Value;
				}

				return device;
			}
			// A value not found in the list, matched by reference, leaves the selection unchanged.
			// Only the bin list is refreshed, not the info panel or the OK button.
			set
			{
				// Find the list item corresponding to 'value'
				foreach(ComboBoxItem<IDevice> item in comboBoxDevices.Items)
				{
					if (item.Value == value)
					{
						comboBoxDevices.SelectedItem = item;

						UpdateBinList();

						break;
					}
				}

			}
		}

		public IBin CurrentBin
		{
			get
			{
				IBin bin = null;

				if (comboBoxBin.SelectedItem != null)
				{
					bin = ((ComboBoxItem<IBin>)comboBoxBin.SelectedItem).Value;
				}

				return bin;
			}
			// Only bins already in the list can be selected, matched by reference; any other value
			// is ignored.
			set
			{
				foreach (ComboBoxItem<IBin> item in comboBoxBin.Items)
				{
					if (item.Value == value)
					{
						comboBoxBin.SelectedItem = item;
						break;
					}
				}
			}
		}

		/// <summary>
		/// True when the reject-bin radio button is checked. Each UpdateUI call resets the radios
		/// from the registry, so a value set before Load is overwritten.
		/// </summary>
		public bool MoveDubiousDiscsToRejectBin
		{
			get { return radioButtonRejectBin.Checked; }
			set { radioButtonRejectBin.Checked = value; }
		}


		/// <summary>
		/// The list shows ToString, so the text appears in the combo while Value carries the
		/// object. Empty text and a null value are both rejected.
		/// </summary>
		private class ComboBoxItem<T>
		{
			public ComboBoxItem(String text, T value)
			{
				if (String.IsNullOrEmpty(text))
				{
					throw new ArgumentNullException("text");
				}

				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				this.text = text;
				this.value = value;
			}

			public String Text
			{
				get { return text; }
			}

			public T Value
			{
				get { return value; }
			}

			public override string ToString()
			{
				return text;
			}

			private string text;
			private T value;
		}

		private void UpdateDeviceInfoSection()
		{
			Publisher.DiscReader.IDevice device = CurrentDevice;

			// With no device selected, the panel is hidden and its labels are cleared.
			if (device == null)
			{
			    panelDeviceInfo.Visible = false;
			    labelDeviceName.Text = String.Empty;
			    labelOperatingMode.Text = String.Empty;
			    return;
			}

			panelDeviceInfo.Visible = true;
			pictureBoxDevice.Image = MapDeviceTypeToImage(device.DeviceType);
			labelDeviceName.Text = device.Name;
			labelOperatingMode.Text = MapBinModeToText(device.BinMode);
		}

		private void UpdateOKButton()
		{
			ComboBoxItem<IDevice> device = (ComboBoxItem<IDevice>)comboBoxDevices.SelectedItem;

			if (device == null)
			{
				buttonOK.Enabled = false;
				return;
			}

			// OK is enabled only when the selected device's Error is NoError; no selection also
			// disables it.
			ErrorCode deviceError = device.Value.Error;

			if (deviceError != ErrorCode.NoError)
			{
				buttonOK.Enabled = false;
				return;
			}
			
			buttonOK.Enabled = true;
		}

		private static System.Drawing.Image MapDeviceTypeToImage(DeviceType deviceType)
		{
			System.Drawing.Image image = null;

			switch (deviceType)
			{
				case DeviceType.Primera_DPII:
				    image = Resources.Primera_DP2;
				    break;

				case DeviceType.Primera_DPPro:
				    image = Resources.Primera_DPPro;
				    break;

				case DeviceType.Primera_DPXR:
				    image = Resources.Primera_DPXR;
				    break;

				case DeviceType.Primera_DPXRP:
				    image = Resources.Primera_DPXRP;
				    break;

				case DeviceType.Pelbevan_WP55T:
				    image = Resources.PELBEVAN_WP55T;
				    break;

				case DeviceType.Pelbevan_WP55B:
				    image = Resources.PELBEVAN_WP55B;
				    break;

				case DeviceType.Pelbevan_DiscSprinter:
				    image = Resources.Pelbevan_Sprinter;
				    break;
			}

		    // A device type with no case returns null, which leaves the picture box empty.
		    return image;
		}

		private static string MapBinModeToText(BinMode binMode)
		{
			string txt = string.Empty;

			switch (binMode)
			{
			    case BinMode.Individual:
			        txt = Resources.BinModeIndividual;
			        break;

			    case BinMode.IndividualNoReject:
			        txt = Resources.BinModeIndividualNoReject;
			        break;

			    case BinMode.Sequential:
			        txt = Resources.BinModeSequential;
			        break;

			    case BinMode.SequentialNoReject:
			        txt = Resources.BinModeSequentialNoReject;
			        break;

			    case BinMode.Unknown:
			        txt = Resources.BinModeUnknown;
			        break;

			    // A bin mode with no matching case shows the same text as Unknown.
			    default:
			        txt = Resources.BinModeUnknown;
			        break;
			}

		    return txt;
		}

		private void radioButtonOutputBin_CheckedChanged(object sender, EventArgs e)
		{
			
		}
	}
}
