/*
 * Shows the status notifications for one production unit as a panel: a bold device-name label with
 * a line drawn under it, and below it a stack of NotificationItem controls. AddStatus appends an
 * item for each new message id, places it under the last control, colours rows alternately and
 * grows the panel to fit. When the user closes an item, it is removed. If only the label is left,
 * ListEntriesRemoved is raised; otherwise the remaining controls are stacked again and recoloured.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PoINT.DORRODOR.Net;
using System.Drawing;
using Publisher;

namespace Publisher.Dialogs
{
    public class NotificationServerItem : Panel
    {
        /// <summary>
        /// Fired when all the entries on the panel are removed.
        /// </summary>
        public event EventHandler ListEntriesRemoved;

        IProductionUnit _productionUnit;

        /// <summary>
        /// Constructs the panel.
        /// </summary>
        /// <param name="productionUnit"></param>
        public NotificationServerItem(IProductionUnit productionUnit)
        {
            // The device is checked as well because the label text below reads Device.FullName.
            if (productionUnit == null || productionUnit.Device == null)
                throw new System.ArgumentNullException("productionUnit");
                
            _productionUnit = productionUnit;

            Label labelDeviceName = new Label();
            labelDeviceName.Text = productionUnit.Device.FullName;
            labelDeviceName.Font = new Font(labelDeviceName.Font, System.Drawing.FontStyle.Bold);
            // The width is taken from the panel's size at construction; the right anchor then
            // keeps the label stretched as the panel resizes.
            labelDeviceName.Width = ClientSize.Width - labelDeviceName.Margin.Left - labelDeviceName.Margin.Right;
            labelDeviceName.TextAlign = ContentAlignment.BottomLeft;
            labelDeviceName.Paint += new PaintEventHandler(labelDeviceName_Paint);
            labelDeviceName.Location = new Point(labelDeviceName.Margin.Left, labelDeviceName.Margin.Top);
            labelDeviceName.Anchor = (AnchorStyles) (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            Controls.Add(labelDeviceName);
        }

        /// <summary>
        /// Gets the production unit.
        /// </summary>
        public IProductionUnit ProductionUnit
        {
            get { return _productionUnit; }
        }

        /// <summary>
        /// Draws the 1pixel line for the entire width of the label.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void labelDeviceName_Paint(object sender, PaintEventArgs e)
        {
            using(Pen pen = new Pen(Color.Black))
            {
                Control senderControl = sender as Control;
                // Height - 1 is the last visible pixel row; a line drawn at Height would fall
                // outside the label and be clipped.
                e.Graphics.DrawLine(pen, 0, senderControl.Height - 1,
                                    senderControl.Width, senderControl.Height - 1);
            }
        }

        /// <summary>
        /// Adds the status info to the panel.
        /// </summary>
        /// <param name="statusInfo"></param>
        public void AddStatus(StatusInfo statusInfo)
        {
            // If we already know about this item then don't add it again.
            bool alreadyHasItem = false;
            // Every child is scanned, with no early exit; the label is skipped because it is not a
            // NotificationItem.
            foreach (Control control in this.Controls)
            {
                Publisher.Controls.NotificationItem item = control as Publisher.Controls.NotificationItem;
                if (item != null)
                {
                    if (item.NotificationId == statusInfo.MessageId)
                    {
                        alreadyHasItem = true;
                    }
                }
            }

            if (!alreadyHasItem)
            {
                Publisher.Controls.NotificationItem item = new Publisher.Controls.NotificationItem();
                item.SetStatusInfo(statusInfo);
                // Parity comes from the child count before the add, so its index once added. With
                // the label at index 0, the first item (count 1) is White and the second (count 2)
                // is LightBlue.
                item.BackColor = this.Controls.Count % 2 == 0 ? Color.LightBlue : Color.White;
                item.Width = ClientSize.Width - item.Margin.Left - item.Margin.Right;
                item.Anchor = (AnchorStyles) (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);

                // The constructor has already added the label, so the branch below normally moves
                // the item under the last control. (3, 3) is used only when the panel has no
                // children.
                Point location = new Point(3, 3);
                if (this.Controls.Count > 0)
                {
                    Control lastControl = this.Controls[this.Controls.Count - 1];
                    // For example, if the last control's Bottom is 26 and both margins are 3, the
                    // item goes at Y = 26 + 3 + 3 = 32.
                    location.Y = lastControl.Bottom + lastControl.Margin.Bottom + item.Margin.Top;
                }
                item.Location = location;

                // The panel is resized to end at the new item's bottom edge; no bottom margin is
                // added.
                this.Height = location.Y + item.Height;

                item.ItemClosed += new EventHandler(notification_ItemClosed);
                Controls.Add(item);
            }
        }

        /// <summary>
        /// Fires when the user closes the notification.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void notification_ItemClosed(object sender, EventArgs e)
        {
            Controls.Remove(sender as Publisher.Controls.NotificationItem);

            // A count of 1 means only the device label is left. The owner is notified instead of
            // re-laying out an empty list.
            if (this.Controls.Count == 1)
            {
                if (ListEntriesRemoved != null)
                    ListEntriesRemoved(this, EventArgs.Empty);
            }
            else
            {
                RecalculateLayout();
            }
        }

        /// <summary>
        /// We have just removed an item, so re-layout all the controls.
        /// </summary>
        private void RecalculateLayout()
        {
            // Controls are stacked from the top again in child order, so the gap a closed item
            // leaves is closed up.
            int top = 0;
            foreach (Control control in this.Controls)
            {
                Point newLocation = new Point(control.Location.X, control.Margin.Top + top);
                control.Location = newLocation;

                top += control.Height + control.Margin.Bottom;

                Publisher.Controls.NotificationItem item = control as Publisher.Controls.NotificationItem;
                if (item != null)
                {
                    // The recolouring uses the same index parity as AddStatus, so the alternating
                    // colours stay correct after a removal.
                    item.BackColor = this.Controls.GetChildIndex(item) % 2 == 0 ? Color.LightBlue : Color.White;
                }
            }
        }
    }
}
