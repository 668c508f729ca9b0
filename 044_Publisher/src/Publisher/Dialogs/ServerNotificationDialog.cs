using System;
using System.Drawing;
using System.Windows.Forms;

using PoINT.DORRODOR.Net;

namespace Publisher.Dialogs
{
	/// <summary>
	/// Non-modal window listing the messages the servers report in their status, one section
	/// per production unit. The user dismisses messages one by one; the window closes itself
	/// when the last one is gone.
	/// </summary>
	public class ServerNotificationDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panelNotifications;
		private System.Windows.Forms.Button buttonClose;

		public ServerNotificationDialog()
		{
			//
			// Required designer support
			//
			InitializeComponent();

			this.Text = string.Format(this.Text, Program.ProductName);
		}

		/// <summary>
		/// Adds the status message to the section of the unit that sent it. A status without text
		/// (a plain progress update) or from an unknown unit is not shown, and false is returned.
		/// A message that is listed already is kept once.
		/// </summary>
		public bool SetNotification(StatusInfo statusInfo)
		{
			if (statusInfo == null || (String.IsNullOrEmpty(statusInfo.StatusHeader) && String.IsNullOrEmpty(statusInfo.Status)))
			{
				return false;
			}

			IProductionUnit productionUnit = CommunicationClient.GetInstance().GetProductionUnitById(statusInfo);

			if (productionUnit == null || productionUnit.Device == null)
			{
				return false;
			}

			NotificationServerItem serverItem = FindServerItem(productionUnit);

			if (serverItem == null)
			{
				serverItem = new NotificationServerItem(productionUnit);
				serverItem.Width = this.panelNotifications.ClientSize.Width;
				serverItem.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
				serverItem.ListEntriesRemoved += new EventHandler(serverItem_ListEntriesRemoved);
				serverItem.ControlRemoved += new ControlEventHandler(serverItem_ControlRemoved);
				this.panelNotifications.Controls.Add(serverItem);
			}

			serverItem.AddStatus(statusInfo);

			RecalculateLayout();

			return true;
		}

		private NotificationServerItem FindServerItem(IProductionUnit productionUnit)
		{
			foreach (Control control in this.panelNotifications.Controls)
			{
				NotificationServerItem serverItem = control as NotificationServerItem;

				if (serverItem != null && serverItem.ProductionUnit.IsEqual(productionUnit))
				{
					return serverItem;
				}
			}

			return null;
		}

		/// <summary>
		/// Stacks the sections from the top; each ends below its last row.
		/// </summary>
		private void RecalculateLayout()
		{
			if (this.IsDisposed)
			{
				return;
			}

			int top = this.panelNotifications.AutoScrollPosition.Y;

			foreach (Control control in this.panelNotifications.Controls)
			{
				int height = 0;

				foreach (Control row in control.Controls)
				{
					height = Math.Max(height, row.Bottom);
				}

				control.SetBounds(control.Left, top, control.Width, height);
				top += height + control.Margin.Bottom;
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerNotificationDialog));
			this.panelNotifications = new System.Windows.Forms.Panel();
			this.buttonClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// panelNotifications
			// 
			resources.ApplyResources(this.panelNotifications, "panelNotifications");
			this.panelNotifications.AutoScroll = true;
			this.panelNotifications.BackColor = System.Drawing.Color.White;
			this.panelNotifications.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelNotifications.Name = "panelNotifications";
			// 
			// buttonClose
			// 
			resources.ApplyResources(this.buttonClose, "buttonClose");
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// ServerNotificationDialog
			// 
			this.CancelButton = this.buttonClose;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.panelNotifications);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ServerNotificationDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.TopMost = true;
			this.ResumeLayout(false);

		}
		#endregion

		#region Event handlers

		private void buttonClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// A dismissed row leaves its section taller than its rows; the section restacks its rows
		/// after this event, so the layout follows once that is done.
		/// </summary>
		private void serverItem_ControlRemoved(object sender, ControlEventArgs e)
		{
			if (!this.IsDisposed && this.IsHandleCreated)
			{
				BeginInvoke(new MethodInvoker(RecalculateLayout));
			}
		}

		private void serverItem_ListEntriesRemoved(object sender, EventArgs e)
		{
			NotificationServerItem serverItem = (NotificationServerItem)sender;

			serverItem.ControlRemoved -= new ControlEventHandler(serverItem_ControlRemoved);
			this.panelNotifications.Controls.Remove(serverItem);
			serverItem.Dispose();

			if (this.panelNotifications.Controls.Count == 0)
			{
				Close();
			}
			else
			{
				RecalculateLayout();
			}
		}

		#endregion
	}
}
