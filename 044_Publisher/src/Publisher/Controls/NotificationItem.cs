/*
 * Shows one closable notification row with a warning icon, a title and a message taken from a
 * StatusInfo. It stores the message id so the owner can identify the row, and raises ItemClosed
 * when the close picture is clicked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Publisher.Controls
{
  public partial class NotificationItem : UserControl
  {
    private int m_id;
    public event EventHandler ItemClosed;
    public NotificationItem()
    {
      InitializeComponent();
      pictureBox1.Image = SystemIcons.Warning.ToBitmap();
    }

    /// <summary>
    /// With an empty header, the first line of Status becomes the title and the rest the message;
    /// "A\nB" gives title "A" and message "B". If the newline is the last character, the whole
    /// Status is the message. If both are empty, the labels keep their current text.
    /// </summary>
    public void SetStatusInfo(PoINT.DORRODOR.Net.StatusInfo statusInfo)
    {
      m_id = statusInfo.MessageId;
      if ((statusInfo.StatusHeader.Length > 0) || (statusInfo.Status.Length > 0))
      {
        if (statusInfo.StatusHeader.Length == 0)
        {
          int newLinePos = statusInfo.Status.IndexOf('\n');
          if (newLinePos > -1)
          {
            labelTitle.Text = statusInfo.Status.Substring(0, newLinePos);
            if (statusInfo.Status.Length > newLinePos + 1)
              labelMessage.Text = statusInfo.Status.Substring(newLinePos + 1);
            else
              labelMessage.Text = statusInfo.Status;
          }
          else
            labelMessage.Text = statusInfo.Status;
        }
        else
        {
          labelTitle.Text = statusInfo.StatusHeader;
          labelMessage.Text = statusInfo.Status;
        }
      }
      // Grows the message label to the measured text height plus one, then grows the control to
      // fit. Neither is ever shrunk.
      using (Graphics g = Graphics.FromHwnd(labelMessage.Handle))
      {
        SizeF size = g.MeasureString(labelMessage.Text, labelMessage.Font);
        if (labelMessage.Height < (int)size.Height + 1)
          labelMessage.Height = (int)size.Height + 1;         
        if (Height < labelMessage.Location.Y + labelMessage.Height)
          Height = labelMessage.Location.Y + labelMessage.Height + labelMessage.Margin.Bottom;
      }
    }

    public int NotificationId
    {
      get { return m_id; }
    }

    private void button1_Click(object sender, EventArgs e)
    {
      if (ItemClosed != null)
        ItemClosed(this, EventArgs.Empty);
    }
  }
}
