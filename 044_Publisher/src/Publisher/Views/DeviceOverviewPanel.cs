namespace Publisher.Views
{
  #region Using directives

  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;

  using PoINT.DORRODOR.Net;

  #endregion

  /// <summary>
  /// Herstellereigenes Panel für das Einbinden der DeviceOverviewControl im DeviceOverview.
  /// </summary>
  /// <remarks>
  /// Fügt dynamisch die DeviceOverviewControl für jedes Device ein.
  /// </remarks>
  internal class DeviceOverviewPanel : UserControl
  {
    /// <summary>
    /// Custom panel class with ability to draw a formated watermark on a panel.
    /// </summary>
    class WatermarkPanel : Panel
    {
      /// <summary>
      /// Instance variable for the watermark this panel has to draw.
      /// </summary>
      Bitmap m_watermark;

      /// <summary>
      /// Initializes a new instance of the <see cref="WatermarkPanel"/> class.
      /// </summary>
      public WatermarkPanel()
      {
        // Double buffering with all painting in WM_PAINT avoids flicker. ResizeRedraw repaints
        // everything on resize, so the corner-anchored watermark follows the new size.
        SetStyle(ControlStyles.ResizeRedraw, true);
        SetStyle(ControlStyles.DoubleBuffer, true);
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(ControlStyles.UserPaint, true);

        m_watermark = Properties.Resources.Watermark;
      }

      protected override void Dispose(bool disposing)
      {
        base.Dispose(disposing);
      }

      protected override void OnPaint(PaintEventArgs e)
      {
        // Paint client area.
        Rectangle clientRect = ClientRectangle;
        Graphics grp = e.Graphics;
        // With UserPaint and AllPaintingInWmPaint set, the background is not erased beforehand, so
        // the whole client area is filled here first.
        using(SolidBrush brush = new SolidBrush(BackColor))
          grp.FillRectangle(brush, clientRect);

        // Paint watermark if definied.
        if(m_watermark == null)
          return;

        Size imageSize = m_watermark.Size;

        // Anchors the watermark near the bottom-right corner, leaving room for both scroll bars
        // plus a further 75 px below it.
        grp.DrawImage(
          m_watermark,
          Right - imageSize.Width - SystemInformation.VerticalScrollBarWidth,
          Bottom - 70 - imageSize.Height - SystemInformation.HorizontalScrollBarHeight - 5,
          imageSize.Width,
          imageSize.Height
        );
      }
    }

    private System.Windows.Forms.Label labelSubtitle;
    private System.Windows.Forms.Label labelTitle;
    private WatermarkPanel panelControls;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Panel panelTitle;

    /// <summary>
    /// Sync object for the update of the devices.
    /// </summary>
    object m_syncRoot = new object();

    /// <summary>
    /// Initialisierung
    /// </summary>
    public DeviceOverviewPanel()
    {
      InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
      if(disposing)
      {
        if(components != null)
          components.Dispose();
      }

      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(DeviceOverviewPanel));
      this.labelSubtitle = new System.Windows.Forms.Label();
      this.labelTitle = new System.Windows.Forms.Label();
      this.panelControls = new WatermarkPanel();
      this.panelTitle = new System.Windows.Forms.Panel();
      this.panelTitle.SuspendLayout();
      this.SuspendLayout();
      // 
      // labelSubtitle
      // 
      resources.ApplyResources(this.labelSubtitle, "labelSubtitle");
      this.labelSubtitle.BackColor = System.Drawing.Color.WhiteSmoke;
      this.labelSubtitle.Name = "labelSubtitle";
      // 
      // labelTitle
      // 
      resources.ApplyResources(this.labelTitle, "labelTitle");
      this.labelTitle.AutoEllipsis = true;
      this.labelTitle.BackColor = System.Drawing.Color.WhiteSmoke;
      this.labelTitle.Name = "labelTitle";
      // 
      // panelControls
      // 
      resources.ApplyResources(this.panelControls, "panelControls");
      this.panelControls.BackColor = System.Drawing.Color.White;
      this.panelControls.Name = "panelControls";
      // 
      // panelTitle
      // 
      this.panelTitle.BackColor = System.Drawing.Color.WhiteSmoke;
      this.panelTitle.Controls.Add(this.labelTitle);
      this.panelTitle.Controls.Add(this.labelSubtitle);
      resources.ApplyResources(this.panelTitle, "panelTitle");
      this.panelTitle.Name = "panelTitle";
      // 
      // DeviceOverviewPanel
      // 
      this.BackColor = System.Drawing.SystemColors.Control;
      this.Controls.Add(this.panelTitle);
      this.Controls.Add(this.panelControls);
      this.Name = "DeviceOverviewPanel";
      resources.ApplyResources(this, "$this");
      this.panelTitle.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    #region Member-Methoden

    /// <summary>
    /// Fügt das Device für die Anzeige in die DeviceOverviewControl ein.
    /// </summary>
    /// <param name="device">Device, das angezeigt werden soll</param>
    /// <remarks>Diese Methode soll gewährleisten, daß kein Device doppelt angezeigt wird.</remarks>
    private void AddDevicePanel(Device device)
    {
      // Null devices and devices already shown, compared by IsEqual, are ignored, so each device
      // has at most one card.
      if(device != null && !IsPanelInList(device))
      {
        Controls.DeviceOverviewControl deviceOverviewControl = new Controls.DeviceOverviewControl(device);
        // The card fills the client width inside the padding. The anchor below keeps it stretched
        // when the panel is resized.
        deviceOverviewControl.Width = panelControls.ClientSize.Width - (panelControls.Padding.Left + panelControls.Padding.Right);
        deviceOverviewControl.Location = CalculatePosition();
        deviceOverviewControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

        lock(m_syncRoot)
        {
          panelControls.Controls.Add(deviceOverviewControl);
        }
      }
    }

    /// <summary>
    /// Fügt die Devices einer ProductionUnit in die DeviceOverview ein.
    /// </summary>
    /// <param name="productionUnit">ProductionUnit</param>
    public void AddDevicesForConnection(IProductionUnit productionUnit)
    {
      if(productionUnit != null)
      {
        // Cluster units get no card of their own; only a single unit's device is shown.
        if(!productionUnit.IsClusterUnit)
        {
          AddDevicePanel(productionUnit.Device);
        }
      }
    }

    /// <summary>
    /// Berechnet die Position für das nächste Panel.
    /// </summary>
    /// <returns>Position</returns>
    /// <remarks>
    /// Bei den Controls handelt es sich um selbst entwickelte UserControls. Um die Positionen untereinander
    /// korrekt berechnen zu können, muß ein AutoSize auch für diese Controls definiert werden.
    /// </remarks>
    private Point CalculatePosition()
    {
      // The next card goes below all existing ones. For example, with Padding.Top 10 and two 100
      // px cards, Y = 10 + 105 + 105 = 220. This relies on card heights already being final.
      Point position = new Point(panelControls.Padding.Left, panelControls.Padding.Top);

      lock(m_syncRoot)
      {
        foreach(Control control in panelControls.Controls)
          position.Y += control.Height + 5;
      }

      return position;
    }

    /// <summary>
    /// Überprüft, ob die Device schon angezeigt wird.
    /// </summary>
    /// <param name="device">Device</param>
    /// <returns>true: Device wird bereits angezeigt</returns>
    private bool IsPanelInList(Device device)
    {
      bool isInList = false;

      if(device != null)
      {
        lock(m_syncRoot)
        {
          // The cast holds because only DeviceOverviewControl instances are added to
          // panelControls.
          foreach(Controls.DeviceOverviewControl control in panelControls.Controls)
          {
            if(control.Device.IsEqual(device))
            {
              isInList = true;
              break;
            }
          }
        }
      }

      return isInList;
    }

    /// <summary>
    /// Entfernt die DeviceOverviewControl für eine UnitConnection.
    /// </summary>
    /// <param name="productionUnit">ProductionUnit</param>
    /// <remarks>Nach dem Entfernen werden die restlichen Positionen aktualisiert.</remarks>
    public void RemovePanelsForProductionUnit(IProductionUnit productionUnit)
    {
      if(productionUnit != null)
      {
        // The enumerator of the control collection gets corrupted if the cluster connection
        // changes. So we update until there's no further change.
        lock(m_syncRoot)
        {
          // Layout is suspended so the removals and repositioning cause a single layout pass at
          // ResumeLayout.
          panelControls.SuspendLayout();

          bool update = false;
          while(!update)
          {
            update = true;
            // Removing a card invalidates this enumerator, so each removal breaks out and rescans
            // from the start. The loop ends only after a full pass removes nothing.
            foreach(Controls.DeviceOverviewControl control in panelControls.Controls)
            {
              IProductionUnit connection = CommunicationClient.GetInstance().GetProductionUnitById(control.Device);
              // Cards whose device no longer maps to any production unit are dropped too, not only
              // those of the unit being removed.
              if(connection == null || connection.IsEqual(productionUnit))
              {
                // try again since we're invalidated
                panelControls.Controls.Remove(control);
                update = false;
                break;
              }
            }
          }

          UpdateAllPositions();

          panelControls.ResumeLayout(true);
        }
      }
    }

    /// <summary>
    /// Aktualisiert die Positionen aller angezeigten Panels (DeviceOverviewControl).
    /// </summary>
    /// <remarks>
    /// Diese Methode wird aufgerufen, wenn z. B. ein Device entfernt wurde.<br/>
    /// Die Positionierung wird immer auf linke Seite oben und mit dem 
    /// angegegeben Abstand vorgenommen.
    /// </remarks>
    private void UpdateAllPositions()
    {
      lock(m_syncRoot)
      {
        // Restacking starts at zero in collection order with a 5 px gap. For example, heights 120
        // and 80 give Y values 0 and 125.
        int yPos = 0;

        // Calculate new "order" - Do not use "CalculatePosition"-method because of mutex.
        foreach(Controls.DeviceOverviewControl control in panelControls.Controls)
        {
          Point controlPosition = control.Location;
          controlPosition.Y = yPos;
          control.Location = controlPosition;

          yPos += control.Height + 5;
        }
      }
    }

    /// <summary>
    /// Aktualisiert das angezeigte Device.
    /// </summary>
    /// <param name="device">Device</param>
    public void UpdateDevice(Device device)
    {
      if(device != null)
      {
        lock(m_syncRoot)
        {
          // Every card receives every update. No filtering by device is done here.
          foreach(Controls.DeviceOverviewControl control in panelControls.Controls)
            control.UpdateDevice(device);
        }
      }
    }

    /// <summary>
    /// Aktualisiert das angezeigte Status.
    /// </summary>
    /// <param name="statusInfo">Status</param>
    public void UpdateStatus(StatusInfo statusInfo)
    {
      if(statusInfo != null)
      {
        lock(m_syncRoot)
        {
          foreach(Controls.DeviceOverviewControl control in panelControls.Controls)
            control.UpdateStatus(statusInfo);
        }
      }
    }
    #endregion
  }
}
