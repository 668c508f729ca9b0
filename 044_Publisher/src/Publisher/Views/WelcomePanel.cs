using PoINT.DORRODOR.Tools;
using Publisher.Common;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Publisher.Views
{
  #region LinkArgs
  public class LinkArgs : EventArgs
  {
    public LinkArgs(LinkId linkId)
    {
      m_linkId = linkId;
    }

    public LinkId LinkId
    {
      get { return m_linkId; }
    }

    private LinkId m_linkId;
  };

  #endregion LinkArgs

  public partial class WelcomePanel : UserControl
  {
    #region Events

    public event LinkHandler LinkClicked;

    #endregion Events

    #region CtorDtor

    public WelcomePanel()
    {
      // Must stay first: the lines below read labelTitle, labelEditionString and linkLabelSetup,
      // which exist only after this call.
      InitializeComponent();                    // this should be the first statement in the ctor!!!

      components = new System.ComponentModel.Container();

      if (OemInfo.OEMVersion == OEMType.Pelbevan)
      {
        labelEditionString.Text = String.Format("PELBEVAN Edition");
        labelEditionString.Left = labelTitle.Right - labelEditionString.Width - 15;
        labelEditionString.Visible = true;

      }

      // The designer text serves as a format string for the product name. This runs before
      // InitLinks because the link span is taken from the final Text length.
      linkLabelSetup.Text = String.Format(linkLabelSetup.Text, Program.ProductName);

      // ResizeRedraw makes the watermark repaint at its new corner on every resize; the buffering
      // styles stop flicker.
      SetStyle(ControlStyles.ResizeRedraw, true);
      SetStyle(ControlStyles.DoubleBuffer, true);
      SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      SetStyle(ControlStyles.UserPaint, true);

      m_watermark = Properties.Resources.Watermark;

      InitLinks();
    }

    /// <summary>
    ///  Release the objects in use by the class, template for dispose.
    /// </summary>
    protected override void Dispose(bool bDisposing)
    {
      if (bDisposing && (null != components))
      {
        components.Dispose();
      }

      base.Dispose(bDisposing);
    }

    #endregion CtorDtor

    #region Methods

    private void InitLinks()
    {
      InitLink(linkLabelCopyJob,    LinkId.LinkCopyJob);
      InitLink(linkLabelData,       LinkId.LinkData);
      InitLink(linkLabelAudio,      LinkId.LinkAudio);
      InitLink(linkLabelVideo,      LinkId.LinkVideo);
      InitLink(linkLabelImageJob,   LinkId.LinkImageJob);
      InitLink(linkLabelPrintJob,   LinkId.LinkPrintJob);
      InitLink(linkLabelSetup,      LinkId.LinkSetup);
      InitLink(linkLabelQualityCheck,  LinkId.LinkQualityCheck); 
    }

    private static void InitLink(LinkLabel linkLabel, LinkId linkId)
    {
      if (null != linkLabel)
      {
        linkLabel.Links.Clear();
        // One link spans the whole text and carries the LinkId that OnLinkClicked casts back. A
        // label wired to OnLinkClicked but missing here would fail that cast.
        linkLabel.Links.Add(0, linkLabel.Text.Length, linkId);
      }
    }

    private void OnLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      // Copied to a local so that a handler removed after the null check is still not called as
      // null.
      LinkHandler handler = LinkClicked;

      if (null != handler)
      {
        handler(this, new LinkArgs((LinkId)e.Link.LinkData));
      }
    }

    #endregion Methods

    private void WelcomePanel_Paint(object sender, PaintEventArgs e)
    {
      Graphics graphics = e.Graphics;

      if (m_watermark != null)
      {
        Size imageSize = m_watermark.Size;

        int verticalScrollBarWidth = SystemInformation.VerticalScrollBarWidth;
        int horizontalScrollBarHeight = SystemInformation.HorizontalScrollBarHeight;

        graphics.DrawImage(m_watermark,
                           ClientRectangle.Right - imageSize.Width - verticalScrollBarWidth,
                           ClientRectangle.Bottom - imageSize.Height - horizontalScrollBarHeight - 5,
                           imageSize.Width,
                           imageSize.Height);
      }
    }

    private void WelcomePanel_Resize(object sender, EventArgs e)
    {
			// the idea is as follows: we want the panels stretched over the client area (minus a small margin).
			// panelLeft starts at panelLeft.Left and panelRight ends on the client area's right edge minus the
			// same margin.
			
			var widthAvailable = DisplayRectangle.Width - panelLeft.Left * 2;					// amount of horizontal space available altogether in DisplayRectangle
			// Example: width 800 and panelLeft.Left 20 give 760, so each panel is 380 and
			// panelRight starts at 400. An odd pixel is dropped.
			var widthPanel = widthAvailable / 2;     																	// we can give panelLeft and panelRight half of that each

			panelLeft.Width = widthPanel;

			var location = panelRight.Location;																				// current top-left corner of panelRight

			location.X = panelLeft.Left + widthPanel;                        // panelRight starts where panelLeft ends

			panelRight.Location = location;

			panelRight.Width = widthPanel;
    }

		/// <summary>
		/// Only these four are disabled; image, print, setup and quality check stay enabled.
		/// </summary>
		public void DisableAVSDKLinks()
		{
			linkLabelData.Enabled = false;
			linkLabelAudio.Enabled = false;
			linkLabelCopyJob.Enabled = false;
			linkLabelVideo.Enabled = false;
		}

    private Bitmap m_watermark;
  }
}
