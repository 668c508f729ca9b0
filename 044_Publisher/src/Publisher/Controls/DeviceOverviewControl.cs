/*
 * Draws a framed device card that shows a device's name, server, comment and one status LED for
 * each drive and printer. The constructor builds the designer layout and then calls UpdateDevice
 * with the same device, so the labels and LEDs are filled in from the start. After that, callers
 * pass in fresh device data through UpdateDevice and status snapshots through UpdateStatus. Both
 * methods only act on data that matches the stored device. OnPaint draws the side, bottom and fill
 * parts of the frame from resource bitmaps, and labelTitle_Paint adds a shadow to the header text.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Publisher.Controls
{
    public partial class DeviceOverviewControl : UserControl
    {
        /// <summary>
        /// Panel that holds a row of LEDControl children; its paint styles match the parent's so
        /// the frame shows through behind the LEDs.
        /// </summary>
        private class LEDPanel : Panel
        {
            public LEDPanel()
            {
                this.SetStyle(ControlStyles.DoubleBuffer |
                    ControlStyles.AllPaintingInWmPaint |
                    ControlStyles.SupportsTransparentBackColor |
                    ControlStyles.ResizeRedraw |
                    ControlStyles.UserPaint,
                    true);
                this.SetStyle(ControlStyles.Opaque, false);
            }
        }

        Bitmap m_bottomLeft;
        Bitmap m_bottomSlice;
        Bitmap m_bottomRight;

        Bitmap m_leftSlice;
        Bitmap m_rightSlice;

        PoINT.DORRODOR.Net.Device m_device;

        /// <summary>
        /// Throws ArgumentNullException for a null device, because UpdateDevice and UpdateStatus
        /// compare every update against m_device.
        /// </summary>
        public DeviceOverviewControl(PoINT.DORRODOR.Net.Device device)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            InitializeComponent();
            // The designer code leaves components null, so this container is what Dispose finds
            // and disposes.
            components = new System.ComponentModel.Container();
            LoadBitmaps();

            this.SetStyle(ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw |
                ControlStyles.SupportsTransparentBackColor |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.DoubleBuffer,
                true);

            this.SetStyle(ControlStyles.Opaque, false);
            this.BackColor = Color.Transparent;

            m_device = device;
            // m_device was set just above, so the IsEqual check in UpdateDevice passes on this
            // first call.
            UpdateDevice(device);
        }

        public PoINT.DORRODOR.Net.Device Device
        {
            get
            {
                return m_device;
            }
        }

        /// <summary>
        /// Ignored for null or for a device that IsEqual says is a different one; m_device itself
        /// is never replaced. On a match, the labels are rewritten, both LED rows are rebuilt from
        /// the drive and printer counts, and the unit's last known status, if one is found, is
        /// applied at once.
        /// </summary>
        public void UpdateDevice(PoINT.DORRODOR.Net.Device device)
        {
            if (device != null && m_device.IsEqual(device))
            {
                labelTitle.Text = device.Name;
                if (device.InstanceNumber > 1)
                {
                    labelDescription.Text = String.Format(Publisher.Properties.Resources.ConnectedToDeviceAtInstance, device.ServerName, device.InstanceNumber);
                } else
                {
                    labelDescription.Text = String.Format(Publisher.Properties.Resources.ConnectedToDevice, device.ServerName);
                }
                
                labelComment.Text = device.Comment;
                // The comment caption label is hidden when the comment is empty.
                label3.Visible = labelComment.Text.Length > 0;
                
                // The old LEDs are removed first, so AddLED starts its positions again at x = 0.
                panelDriveLEDS.Controls.Clear();
                for (int x = 0; x < device.NumberOfDrives; x++)
                {
                    AddLED(false);
                }

                panelPrinterLEDS.Controls.Clear();
                for (int x = 0; x < device.NumberOfPrinters; x++)
                {
                    AddLED(true);
                }

                PoINT.DORRODOR.Net.IProductionUnit unit = PoINT.DORRODOR.Net.CommunicationClient.GetInstance().GetProductionUnitById(m_device);
                if (unit != null)
                {
                    UpdateStatus(unit.LastStatus);
                }
            }
        }

        /// <summary>
        /// Matches status entries to LEDs by index: the i-th drive entry sets the i-th drive LED,
        /// and the same goes for printers. Entries beyond the LED count are skipped, and LEDs with
        /// no entry keep their current state. Status from a null snapshot or from another device's
        /// production unit is ignored.
        /// </summary>
        public void UpdateStatus(PoINT.DORRODOR.Net.StatusInfo statusInfo)
        {
            if (statusInfo != null)
            {
                PoINT.DORRODOR.Net.IProductionUnit pu = PoINT.DORRODOR.Net.CommunicationClient.GetInstance().GetProductionUnitById(statusInfo);
                if (pu != null && pu.Device.IsEqual(m_device))
                {
                    int driveCount = 0;
                    foreach (PoINT.DORRODOR.Net.StatusInfo.ProgressInfo progressInfo in statusInfo.DriveInfos)
                    {
                        if (driveCount < panelDriveLEDS.Controls.Count)
                        {
                            LEDControl led = (LEDControl)panelDriveLEDS.Controls[driveCount];
                            // Busy means a non-empty message that is not, compared
                            // case-insensitively, the idle text in English, German or French. An
                            // empty message or an idle message turns the LED green, and anything
                            // else turns it yellow.
                            bool busy = progressInfo.Message.Length > 0 &&
                                String.Compare(progressInfo.Message, "Waiting for a job", true) != 0 &&
                                String.Compare(progressInfo.Message, "Warte auf einen Job", true) != 0 &&
                                String.Compare(progressInfo.Message, "En attente d’un travail", true) != 0;

                            led.State = busy ? LEDControl.LEDState.Yellow : LEDControl.LEDState.Green;
                        }
                        driveCount++;
                    }

                    int printerCount = 0;
                    foreach (PoINT.DORRODOR.Net.StatusInfo.ProgressInfo progressInfo in statusInfo.PrinterInfos)
                    {
                        if (printerCount < panelPrinterLEDS.Controls.Count)
                        {
                            LEDControl led = (LEDControl)panelPrinterLEDS.Controls[printerCount];
                            bool busy = progressInfo.Message.Length > 0 &&
                                String.Compare(progressInfo.Message, "Waiting for a job", true) != 0 &&
                                String.Compare(progressInfo.Message, "Warte auf einen Job", true) != 0 &&
                                String.Compare(progressInfo.Message, "En attente d’un travail", true) != 0;

                            led.State = busy ? LEDControl.LEDState.Yellow : LEDControl.LEDState.Green;
                        }
                        printerCount++;
                    }                    
                }
            }
        }

        private void LoadBitmaps()
        {
            m_bottomLeft = Publisher.Properties.Resources.DevicePanelBottomLeft;
            m_bottomSlice = Publisher.Properties.Resources.DevicePanelBottomSlice;
            m_bottomRight = Publisher.Properties.Resources.DevicePanelBottomRight;

            m_leftSlice = Publisher.Properties.Resources.DevicePanelLeftSlice;
            m_rightSlice = Publisher.Properties.Resources.DevicePanelRightSlice;
        }

        /// <summary>
        /// Nothing is painted unless all five bitmaps loaded. The side strips and the fill begin 6
        /// px above the bottom of the title panel, so with a title panel 40 px high they start at y
        /// = 34.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (m_leftSlice == null ||
                m_rightSlice == null ||
                m_bottomLeft == null ||
                m_bottomRight == null ||
                m_bottomSlice == null)
            {
                return;
            }

            Graphics g = e.Graphics;

            int titlePos = panelTitle.Height - 6;

            // fill left side
            using (TextureBrush brush = new TextureBrush(m_leftSlice,
                new Rectangle(0, 0, m_leftSlice.Width, m_leftSlice.Height)))
            {
                g.FillRectangle(brush, 0, titlePos, m_leftSlice.Width, this.Height - (titlePos + m_bottomLeft.Height));
            }

            // fill right side
            using (TextureBrush brush = new TextureBrush(m_rightSlice,
                new Rectangle(0, 0, m_rightSlice.Width, m_rightSlice.Height)))
            {
                // Moves the texture origin to the strip's left edge so the tiles line up with the
                // strip and not with x = 0.
                brush.TranslateTransform(this.Width - m_rightSlice.Width - 1, 0);
                g.FillRectangle(brush, this.Width - m_rightSlice.Width - 1, titlePos, m_rightSlice.Width, this.Height - (titlePos + m_bottomRight.Height));
            }

            // draw left bottom
            g.DrawImage(m_bottomLeft,
                new Rectangle(0,
                this.Height - m_bottomLeft.Height,
                m_bottomLeft.Width,
                m_bottomLeft.Height));

            // draw right bottom
            g.DrawImage(m_bottomRight,
                new Rectangle(this.Width - m_bottomRight.Width - 1,
                this.Height - m_bottomRight.Height,
                m_bottomRight.Width,
                m_bottomRight.Height));

            // fill mid bottom
            using (TextureBrush brush = new TextureBrush(m_bottomSlice,
                new Rectangle(0, 0, m_bottomSlice.Width, m_bottomSlice.Height)))
            {
                // Starts the bottom tiling at the strip's top edge, so the slice is not cut at
                // some row offset by the control's height.
                brush.TranslateTransform(0, this.Height - m_bottomRight.Height);
                g.FillRectangle(brush,
                    m_bottomLeft.Width,
                    this.Height - m_bottomRight.Height,
                    this.Width - (m_bottomLeft.Width + m_bottomRight.Width) - 1,
                    m_bottomSlice.Height);
            }

            // fill the white space
            Color fillColor = Color.FromArgb(200, 195, 217, 185);

            // The alpha of 200 makes the interior fill partly see-through over what lies behind
            // the transparent control.
            using (SolidBrush filler = new SolidBrush(fillColor))
            {
                g.FillRectangle(filler,
                    m_leftSlice.Width,
                    titlePos,
                    this.Width - (m_leftSlice.Width + m_rightSlice.Width) - 1,
                    this.Height - (titlePos + m_bottomSlice.Height));
            }
        }

        /// <summary>
        /// Places each new LED to the right of the existing ones with a 3 px gap, on the top row.
        /// For example, after two LEDs 16 px wide the next one goes at x = (16+3)+(16+3) = 38.
        /// </summary>
        private void AddLED(bool addToPrinterList)
        {
            LEDControl led = new LEDControl(700);

            if (addToPrinterList)
            {
                int pos = 0;
                foreach (Control r in panelPrinterLEDS.Controls)
                {
                    pos += r.Width + 3;
                }
                led.Location = new Point(pos, 0);
                panelPrinterLEDS.Controls.Add(led);
            }
            else
            {
                int pos = 0;
                foreach (Control r in panelDriveLEDS.Controls)
                {
                    pos += r.Width + 3;
                }
                led.Location = new Point(pos, 0);
                panelDriveLEDS.Controls.Add(led);
            }
        }

        /// <summary>
        /// Shared by labelTitle and labelDescription. It paints the text first in dark green at
        /// offset (2,3) as a shadow and then in the label's ForeColor at (0,0) on top of it.
        /// </summary>
        private void labelTitle_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Label l = (Label)sender;

            Color bkgrnd_color = Color.FromArgb(88, 132, 73);

            using (Brush bkgrndTitelBrush = new SolidBrush(bkgrnd_color))
            {
                g.DrawString(l.Text, l.Font, bkgrndTitelBrush, 2, 3);
            }

            using (Brush titelBrush = new SolidBrush(l.ForeColor))
            {
                g.DrawString(l.Text, l.Font, titelBrush, 0, 0);
            }
         }
    }
}
