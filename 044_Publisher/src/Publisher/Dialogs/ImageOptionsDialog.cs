/*
 * Implements a modal dialog for choosing which file systems (ISO 9660, Joliet, UDF) a volume image
 * uses, plus identifiers, name-conversion and path-length rules. The caller first calls SetVolume
 * to load a volume's file systems and attributes into the controls. After the dialog closes, the
 * caller reads FileSystems and calls GetVolumeAttributes to write the edited settings back onto a
 * volume. Every checkbox handler re-evaluates which controls are enabled and whether the warning
 * panel should show. The panel is revealed or hidden by a timer that changes the form height in
 * 2-pixel steps. The ISO and UDF rule objects live in fields shared by the sub-dialogs, the load
 * path and the write-back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Publisher.Tools;
using PoINT.AVSDK.Base;
using Publisher.Controls;
using Microsoft.Win32;

namespace Publisher.Dialogs
{
  public class ImageOptionsDialog : Form
  {
    private Button buttonISOOptions;
    private Label labelEmpty;
    private CheckBox checkBoxUDF;
    private CheckBox checkBoxJoliet;
    private CheckBox checkBoxISO9660;
    private Label labelFileSystem;
    private Panel panelTitle;
    private Panel panelBottom;
    private Label labelTitle;
    private Label labelSubtitle;
    private Button buttonOk;
    private Button buttonCancel;
    private Label label4;
    private Label labelPubId;
    private Label labelAppId;
    private Label labelWarning;
    private TextBox textBoxPubId;
    private TextBox textBoxAppId;
    private PictureBox pictureBoxWarning;
    private CheckBox checkBoxLimitPathLength;
    private Panel panelWarning;
    private Label label1;
    private Button buttonUDFOptions;
    private Timer timerAnimate;
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// UDF rules edited through UdfOptionsDialog. SetVolumeAttributes seeds this from the volume,
    /// GetVolumeAttributes creates it if still null, and IsUdfCompatible checks it for the warning.
    /// </summary>
    private PoINT.AVSDK.Attributes.UdfRules m_udfRules = null;
    private PoINT.AVSDK.Attributes.ISO9660Rules m_isoRules = null;
    /// <summary>
    /// Set by SetVolume. It decides whether the file system checkboxes can be changed and is passed
    /// on to UdfOptionsDialog.
    /// </summary>
    private bool m_bIsVolumeEmpty = false;
    /// <summary>
    /// Full form height with the warning panel showing, captured on Load. The timer animation uses
    /// it as the expand target and as the base of the collapse target.
    /// </summary>
    private int m_defaultHeight = 0;
    private RadioButton radioButtonDisplayError;
    private RadioButton radioButtonConvertNames;
    private CheckBox checkBoxKeepSessionOpen;

    /// <summary>
    /// Target state of the warning animation. ShowWarning sets it and timerAnimate_Tick reads it to
    /// grow or shrink the form.
    /// </summary>
    private bool m_bExpand = false;

    public ImageOptionsDialog()
    {
      InitializeComponent();
      Text = Program.ProductName;
      pictureBoxWarning.Image = SystemIcons.Warning.ToBitmap();
    }

    /// Clean up any resources being used.
    protected override void Dispose( bool disposing )
    {
      if( disposing && (components != null) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageOptionsDialog));
      this.buttonISOOptions = new System.Windows.Forms.Button();
      this.labelEmpty = new System.Windows.Forms.Label();
      this.checkBoxUDF = new System.Windows.Forms.CheckBox();
      this.checkBoxJoliet = new System.Windows.Forms.CheckBox();
      this.checkBoxISO9660 = new System.Windows.Forms.CheckBox();
      this.labelFileSystem = new System.Windows.Forms.Label();
      this.panelTitle = new System.Windows.Forms.Panel();
      this.labelSubtitle = new System.Windows.Forms.Label();
      this.labelTitle = new System.Windows.Forms.Label();
      this.panelBottom = new System.Windows.Forms.Panel();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonOk = new System.Windows.Forms.Button();
      this.label4 = new System.Windows.Forms.Label();
      this.labelPubId = new System.Windows.Forms.Label();
      this.labelAppId = new System.Windows.Forms.Label();
      this.textBoxPubId = new System.Windows.Forms.TextBox();
      this.textBoxAppId = new System.Windows.Forms.TextBox();
      this.labelWarning = new System.Windows.Forms.Label();
      this.checkBoxLimitPathLength = new System.Windows.Forms.CheckBox();
      this.pictureBoxWarning = new System.Windows.Forms.PictureBox();
      this.panelWarning = new System.Windows.Forms.Panel();
      this.label1 = new System.Windows.Forms.Label();
      this.buttonUDFOptions = new System.Windows.Forms.Button();
      this.timerAnimate = new System.Windows.Forms.Timer(this.components);
      this.radioButtonDisplayError = new System.Windows.Forms.RadioButton();
      this.radioButtonConvertNames = new System.Windows.Forms.RadioButton();
      this.checkBoxKeepSessionOpen = new System.Windows.Forms.CheckBox();
      this.panelTitle.SuspendLayout();
      this.panelBottom.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWarning)).BeginInit();
      this.panelWarning.SuspendLayout();
      this.SuspendLayout();
      // 
      // buttonISOOptions
      // 
      resources.ApplyResources(this.buttonISOOptions, "buttonISOOptions");
      this.buttonISOOptions.Name = "buttonISOOptions";
      this.buttonISOOptions.Click += new System.EventHandler(this.buttonISOOptions_Click);
      // 
      // labelEmpty
      // 
      resources.ApplyResources(this.labelEmpty, "labelEmpty");
      this.labelEmpty.Name = "labelEmpty";
      this.labelEmpty.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
      // 
      // checkBoxUDF
      // 
      resources.ApplyResources(this.checkBoxUDF, "checkBoxUDF");
      this.checkBoxUDF.Name = "checkBoxUDF";
      this.checkBoxUDF.CheckedChanged += new System.EventHandler(this.checkBoxUDF_CheckedChanged);
      // 
      // checkBoxJoliet
      // 
      resources.ApplyResources(this.checkBoxJoliet, "checkBoxJoliet");
      this.checkBoxJoliet.Name = "checkBoxJoliet";
      this.checkBoxJoliet.CheckedChanged += new System.EventHandler(this.checkBoxJoliet_CheckedChanged);
      // 
      // checkBoxISO9660
      // 
      resources.ApplyResources(this.checkBoxISO9660, "checkBoxISO9660");
      this.checkBoxISO9660.Name = "checkBoxISO9660";
      this.checkBoxISO9660.CheckedChanged += new System.EventHandler(this.checkBoxISO9660_CheckedChanged);
      // 
      // labelFileSystem
      // 
      resources.ApplyResources(this.labelFileSystem, "labelFileSystem");
      this.labelFileSystem.Name = "labelFileSystem";
      this.labelFileSystem.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
      // 
      // panelTitle
      // 
      this.panelTitle.BackColor = System.Drawing.Color.WhiteSmoke;
      this.panelTitle.Controls.Add(this.labelSubtitle);
      this.panelTitle.Controls.Add(this.labelTitle);
      resources.ApplyResources(this.panelTitle, "panelTitle");
      this.panelTitle.Name = "panelTitle";
      // 
      // labelSubtitle
      // 
      resources.ApplyResources(this.labelSubtitle, "labelSubtitle");
      this.labelSubtitle.Name = "labelSubtitle";
      // 
      // labelTitle
      // 
      resources.ApplyResources(this.labelTitle, "labelTitle");
      this.labelTitle.Name = "labelTitle";
      // 
      // panelBottom
      // 
      this.panelBottom.BackColor = System.Drawing.Color.WhiteSmoke;
      this.panelBottom.Controls.Add(this.buttonCancel);
      this.panelBottom.Controls.Add(this.buttonOk);
      resources.ApplyResources(this.panelBottom, "panelBottom");
      this.panelBottom.Name = "panelBottom";
      // 
      // buttonCancel
      // 
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.Name = "buttonCancel";
      // 
      // buttonOk
      // 
      this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      resources.ApplyResources(this.buttonOk, "buttonOk");
      this.buttonOk.Name = "buttonOk";
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      this.label4.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
      // 
      // labelPubId
      // 
      resources.ApplyResources(this.labelPubId, "labelPubId");
      this.labelPubId.Name = "labelPubId";
      // 
      // labelAppId
      // 
      resources.ApplyResources(this.labelAppId, "labelAppId");
      this.labelAppId.Name = "labelAppId";
      // 
      // textBoxPubId
      // 
      resources.ApplyResources(this.textBoxPubId, "textBoxPubId");
      this.textBoxPubId.Name = "textBoxPubId";
      // 
      // textBoxAppId
      // 
      resources.ApplyResources(this.textBoxAppId, "textBoxAppId");
      this.textBoxAppId.Name = "textBoxAppId";
      // 
      // labelWarning
      // 
      resources.ApplyResources(this.labelWarning, "labelWarning");
      this.labelWarning.ForeColor = System.Drawing.Color.Red;
      this.labelWarning.Name = "labelWarning";
      // 
      // checkBoxLimitPathLength
      // 
      this.checkBoxLimitPathLength.Checked = true;
      this.checkBoxLimitPathLength.CheckState = System.Windows.Forms.CheckState.Checked;
      resources.ApplyResources(this.checkBoxLimitPathLength, "checkBoxLimitPathLength");
      this.checkBoxLimitPathLength.Name = "checkBoxLimitPathLength";
      this.checkBoxLimitPathLength.CheckedChanged += new System.EventHandler(this.checkBoxConvertNames_CheckedChanged);
      // 
      // pictureBoxWarning
      // 
      resources.ApplyResources(this.pictureBoxWarning, "pictureBoxWarning");
      this.pictureBoxWarning.Name = "pictureBoxWarning";
      this.pictureBoxWarning.TabStop = false;
      // 
      // panelWarning
      // 
      this.panelWarning.Controls.Add(this.label1);
      this.panelWarning.Controls.Add(this.labelWarning);
      this.panelWarning.Controls.Add(this.pictureBoxWarning);
      resources.ApplyResources(this.panelWarning, "panelWarning");
      this.panelWarning.Name = "panelWarning";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.ForeColor = System.Drawing.Color.Red;
      this.label1.Name = "label1";
      // 
      // buttonUDFOptions
      // 
      resources.ApplyResources(this.buttonUDFOptions, "buttonUDFOptions");
      this.buttonUDFOptions.Name = "buttonUDFOptions";
      this.buttonUDFOptions.Click += new System.EventHandler(this.buttonUDFOptions_Click);
      // 
      // timerAnimate
      // 
      this.timerAnimate.Interval = 20;
      this.timerAnimate.Tick += new System.EventHandler(this.timerAnimate_Tick);
      // 
      // radioButtonDisplayError
      // 
      resources.ApplyResources(this.radioButtonDisplayError, "radioButtonDisplayError");
      this.radioButtonDisplayError.Name = "radioButtonDisplayError";
      this.radioButtonDisplayError.UseVisualStyleBackColor = true;
      // 
      // radioButtonConvertNames
      // 
      resources.ApplyResources(this.radioButtonConvertNames, "radioButtonConvertNames");
      this.radioButtonConvertNames.Checked = true;
      this.radioButtonConvertNames.Name = "radioButtonConvertNames";
      this.radioButtonConvertNames.TabStop = true;
      this.radioButtonConvertNames.UseVisualStyleBackColor = true;
      // 
      // checkBoxKeepSessionOpen
      // 
      resources.ApplyResources(this.checkBoxKeepSessionOpen, "checkBoxKeepSessionOpen");
      this.checkBoxKeepSessionOpen.Name = "checkBoxKeepSessionOpen";
      this.checkBoxKeepSessionOpen.UseVisualStyleBackColor = false;
      // 
      // ImageOptionsDialog
      // 
      this.AcceptButton = this.buttonOk;
      resources.ApplyResources(this, "$this");
      this.BackColor = System.Drawing.Color.White;
      this.CancelButton = this.buttonCancel;
      this.Controls.Add(this.checkBoxKeepSessionOpen);
      this.Controls.Add(this.radioButtonConvertNames);
      this.Controls.Add(this.radioButtonDisplayError);
      this.Controls.Add(this.buttonUDFOptions);
      this.Controls.Add(this.panelWarning);
      this.Controls.Add(this.checkBoxLimitPathLength);
      this.Controls.Add(this.textBoxAppId);
      this.Controls.Add(this.textBoxPubId);
      this.Controls.Add(this.labelAppId);
      this.Controls.Add(this.labelPubId);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.panelBottom);
      this.Controls.Add(this.panelTitle);
      this.Controls.Add(this.buttonISOOptions);
      this.Controls.Add(this.labelEmpty);
      this.Controls.Add(this.checkBoxUDF);
      this.Controls.Add(this.checkBoxJoliet);
      this.Controls.Add(this.checkBoxISO9660);
      this.Controls.Add(this.labelFileSystem);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ImageOptionsDialog";
      this.ShowInTaskbar = false;
      this.Load += new System.EventHandler(this.ImageOptionsDialog_Load);
      this.panelTitle.ResumeLayout(false);
      this.panelBottom.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWarning)).EndInit();
      this.panelWarning.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion


    /// <summary>
    /// Shared Paint handler for labelEmpty, labelFileSystem and label4. It draws a line across the
    /// label's client area through StaticTools. The exact type comparison means a subclass of Label
    /// would not be drawn.
    /// </summary>
    private void OnPaint( object sender, PaintEventArgs e )
    {
      if( sender.GetType() == typeof( Label ) )
      {
        Label label = (Label) sender;
        StaticTools.DrawLine( e.Graphics, label.ClientRectangle );
      }
    }

    private void ImageOptionsDialog_Load( object sender, EventArgs e )
    {
      // Records the full height and then collapses the form by the warning panel's height, so the
      // dialog opens without the warning. For example, a 400-pixel form with a 60-pixel panel
      // opens at 340.
      m_defaultHeight = Height;
      Height -= panelWarning.Height;
    }

    private void checkBoxJoliet_CheckedChanged( object sender, EventArgs e )
    {
      ShowWarning();
      EnableCheckBoxes();
      EnableConfirmButton();
    }

    private void checkBoxUDF_CheckedChanged( object sender, EventArgs e )
    {
      // The UDF options button is usable only while UDF is selected. The ISO handler below does
      // the same for its button.
      buttonUDFOptions.Enabled = checkBoxUDF.Checked;
      ShowWarning();
      EnableCheckBoxes();
      EnableConfirmButton();
    }

    private void checkBoxISO9660_CheckedChanged( object sender, EventArgs e )
    {
      buttonISOOptions.Enabled = checkBoxISO9660.Checked;
      ShowWarning();
      EnableCheckBoxes();
      EnableConfirmButton();
    }

    private void checkBoxConvertNames_CheckedChanged( object sender, EventArgs e )
    {
      // Wired to checkBoxLimitPathLength. Clearing that box can trigger the warning for ISO or
      // Joliet, so only the warning is re-evaluated.
      ShowWarning();
    }

    private void buttonISOOptions_Click( object sender, EventArgs e )
    {
      // The sub-dialog starts from the current ISO rules. They are replaced only on OK, so Cancel
      // keeps the previous rules.
      ISOOptionsDialog isoOptionsDialog = new ISOOptionsDialog();
      isoOptionsDialog.ISO9660Rules = m_isoRules;
      if( isoOptionsDialog.ShowDialog() == DialogResult.OK )
      {
        m_isoRules = isoOptionsDialog.ISO9660Rules;
        ShowWarning();
      }
    }

    private void buttonUDFOptions_Click( object sender, EventArgs e )
    {
      // Volume emptiness is handed to the UDF sub-dialog; as with ISO, the rules are adopted only
      // when it returns OK.
      UdfOptionsDialog udfOptionsDialog = new UdfOptionsDialog( m_bIsVolumeEmpty );
      udfOptionsDialog.UDFRules = m_udfRules;
      if( udfOptionsDialog.ShowDialog() == DialogResult.OK )
      {
        m_udfRules = udfOptionsDialog.UDFRules;
        ShowWarning();
      }
    }

    /// <summary>
    /// Runs every 20 ms while the animation is active. Expanding grows the form 2 pixels per tick
    /// up to m_defaultHeight and only then shows the panel and stops. Collapsing hides the panel at
    /// once and shrinks while the height is at or above m_defaultHeight minus the panel height.
    /// With 400 and 60, a height of 340 therefore takes one more step, to 338, before the timer
    /// stops.
    /// </summary>
    private void timerAnimate_Tick( object sender, EventArgs e )
    {
      if( m_bExpand )
      {
        // If the panel is already visible there is nothing to grow, so the timer stops at once.
        if( panelWarning.Visible )
        {
          timerAnimate.Stop();
        }
        else if( Height < m_defaultHeight )
        {
          Height += 2;
        }
        else
        {
          timerAnimate.Stop();
          panelWarning.Visible = true;
        }
      }
      else
      {
        if( panelWarning.Visible )
        {
          panelWarning.Visible = false;
        }

        if( Height >= ( m_defaultHeight - panelWarning.Height ) )
        {
          Height -= 2;
        }
        else
        {
          timerAnimate.Stop();
        }
      }
    }

    /// <summary>
    /// Recomputed from the checkboxes on every read. It throws InvalidOperationException if no file
    /// system is checked.
    /// </summary>
    public avFileSystems FileSystems
    {
      get
      {
        return GetFileSystems();
      }
    }

    public bool IsMultiSessionSelected
    {
      get
      {
        return checkBoxKeepSessionOpen.Checked;
      }
      set
      {
        checkBoxKeepSessionOpen.Checked = value;
      }
    }

    /// <summary>
    /// SetVolume throws ArgumentNullException for a null volume. File systems are set first because
    /// SetVolumeAttributes branches on those checkbox states. Setting the checkboxes fires their
    /// CheckedChanged handlers before emptiness and rules are loaded, so the final Enable and
    /// ShowWarning calls re-evaluate with the loaded state.
    /// </summary>
    public void SetVolume( Volume volume )
    {
      if( volume == null )
      {
        throw new ArgumentNullException( "volume" );
      }

      try
      {
        avFileSystems fileSystems = volume.VolumeInfo.FileSystems;
        SetFileSystems( fileSystems );
      }
      catch( PoINT.AVSDK.AvException )
      {
        throw;
      }

      // DataBrowser.IsVolumeEmpty decides whether the file system choice stays editable; see
      // EnableFileSystemSelection.
      m_bIsVolumeEmpty = DataBrowser.IsVolumeEmpty( volume );
      SetVolumeAttributes( volume.Attributes );
      EnableFileSystemSelection();
      EnableCheckBoxes();
      ShowWarning();
    }

    /// <summary>
    /// Which sections are written depends on the volume's own FileSystems flags, not directly on
    /// the checkboxes. It throws ArgumentNullException for a null volume.
    /// </summary>
    public void GetVolumeAttributes( Volume volume )
    {
      if( volume == null )
      {
        throw new ArgumentNullException( "volume" );
      }

      avFileSystems fileSystems = volume.FileSystems;
      PoINT.AVSDK.Attributes.VolumeAttributes volumeAttributes = volume.Attributes;

      // 
      // Do ISO settings
      // 
      if( ( (uint) fileSystems & (uint) avFileSystems.AV_VOFS_ISO ) > 0 )
      {
        // An options object is produced only when an identifier text box is non-empty. An existing
        // options object from the volume is reused and changed in place; otherwise a new one is
        // created. With both boxes empty, the volume's existing options are left as they are.
        PoINT.AVSDK.Attributes.Iso9660Options iso9660Options = null;
        if( textBoxAppId.Text.Length > 0 )
        {
          if( ( volumeAttributes.Iso9660Options != null ) )
          {
            iso9660Options = volumeAttributes.Iso9660Options;
          }
          else
          {
            iso9660Options = new PoINT.AVSDK.Attributes.Iso9660Options();
          }
          iso9660Options.ApplicationId = textBoxAppId.Text;
        }

        if( textBoxPubId.Text.Length > 0 )
        {
          if( iso9660Options == null )
          {
            if( volumeAttributes.Iso9660Options != null )
            {
              iso9660Options = volumeAttributes.Iso9660Options;
            }
            else
            {
              iso9660Options = new PoINT.AVSDK.Attributes.Iso9660Options();
            }
          }
          iso9660Options.PublisherId = textBoxPubId.Text;
        }

        // Created at most once; later calls reuse and change the same field object, which also
        // feeds the ISO sub-dialog and the compatibility check.
        if( m_isoRules == null )
        {
          m_isoRules = new PoINT.AVSDK.Attributes.ISO9660Rules();
        }

        // The radio buttons set or clear both auto-conversion flags together. All other Special
        // flags keep their values.
        if( radioButtonConvertNames.Checked == true )
        {
          m_isoRules.Special |= avISOSpecialOptions.AV_ISO_ENAB_AUTO_CONV;
          m_isoRules.Special |= avISOSpecialOptions.AV_ISO_AUTO_CONV_CRC;
        }
        else
        {
          m_isoRules.Special &= ~avISOSpecialOptions.AV_ISO_ENAB_AUTO_CONV;
          m_isoRules.Special &= ~avISOSpecialOptions.AV_ISO_AUTO_CONV_CRC;
        }
        // 0 is written when the limit box is checked and 1023 otherwise. SetVolumeAttributes reads
        // 0 back as "limit checked", so these two methods must agree on that value.
        if( checkBoxLimitPathLength.Checked )
        {
          m_isoRules.MaxPathLength = 0;
        }
        else
        {
          m_isoRules.MaxPathLength = 1023;
        }

        // 
        // Assign any modified options
        // 
        if( iso9660Options != null )
        {
          volume.Attributes.Iso9660Options = iso9660Options;
        }
        if( m_isoRules != null )
        {
          volume.Attributes.Iso9660Rules = m_isoRules;
        }
      }

      // 
      // Do Joliet Settings
      // 
      if( ( (uint) fileSystems & (uint) avFileSystems.AV_VOFS_JOLIET ) > 0 )
      {
        PoINT.AVSDK.Attributes.JolietOptions jolietOptions = null;
        if( textBoxAppId.Text.Length > 0 )
        {
          if( volumeAttributes.JolietOptions != null )
          {
            jolietOptions = volumeAttributes.JolietOptions;
          }
          else
          {
            jolietOptions = new PoINT.AVSDK.Attributes.JolietOptions();
          }
          jolietOptions.ApplicationId = textBoxAppId.Text;
        }

        if( textBoxPubId.Text.Length > 0 )
        {
          if( jolietOptions == null )
          {
            if( volumeAttributes.JolietOptions != null )
            {
              jolietOptions = volumeAttributes.JolietOptions;
            }
            else
            {
              jolietOptions = new PoINT.AVSDK.Attributes.JolietOptions();
            }
          }
          jolietOptions.PublisherId = textBoxPubId.Text;
        }

        // Unlike ISO and UDF, a fresh Joliet rules object is built on every call. It replaces the
        // volume's JolietRules reference, so only the conversion flags and path length set here
        // are carried over.
        PoINT.AVSDK.Attributes.JolietRules jolietRules = new PoINT.AVSDK.Attributes.JolietRules();

        if( radioButtonConvertNames.Checked == true )
        {
          jolietRules.Special |= avJolietSpecialOptions.AV_JOLIET_ENAB_AUTO_CONV;
          jolietRules.Special |= avJolietSpecialOptions.AV_JOLIET_AUTO_CONV_CRC;
        }
        else
        {
          jolietRules.Special &= ~avJolietSpecialOptions.AV_JOLIET_ENAB_AUTO_CONV;
          jolietRules.Special &= ~avJolietSpecialOptions.AV_JOLIET_AUTO_CONV_CRC;
        }
        if( checkBoxLimitPathLength.Checked )
        {
          jolietRules.MaxPathLength = 0;
        }
        else
        {
          jolietRules.MaxPathLength = 1023;
        }

        // 
        // Assign any modified options
        // 
        if( jolietOptions != null )
        {
          volume.Attributes.JolietOptions = jolietOptions;
        }
        if( jolietRules != null )
        {
          volume.Attributes.JolietRules = jolietRules;
        }
      }

      // 
      // Do UDF Settings
      // 
      if( ( (uint) fileSystems & (uint) avFileSystems.AV_VOFS_UDF ) > 0 )
      {
        // 
        // Create the UDF rules object to manipulate if necessary
        // 
        if( m_udfRules == null )
        {
          // The UDF section writes only the conversion flags. UDF has no identifiers or
          // path-length setting in this dialog.
          m_udfRules = new PoINT.AVSDK.Attributes.UdfRules();
        }

        if( radioButtonConvertNames.Checked == true )
        {
          m_udfRules.Special |= avUdfSpecialOptions.AV_UDF_ENAB_AUTO_CONV;
          m_udfRules.Special |= avUdfSpecialOptions.AV_UDF_AUTO_CONV_CRC;
        }
        else
        {
          m_udfRules.Special &= ~avUdfSpecialOptions.AV_UDF_ENAB_AUTO_CONV;
          m_udfRules.Special &= ~avUdfSpecialOptions.AV_UDF_AUTO_CONV_CRC;
        }

        // 
        // Assign any modified options
        // 
        if( m_udfRules != null )
        {
          volume.Attributes.UdfRules = m_udfRules;
        }
      }
    }

    /// <summary>
    /// Each checkbox mirrors one flag. Changing a Checked value fires that box's CheckedChanged
    /// handler, which updates buttons, enabling and the warning.
    /// </summary>
    private void SetFileSystems( avFileSystems fileSystems )
    {
      checkBoxISO9660.Checked = ( fileSystems & avFileSystems.AV_VOFS_ISO ) == avFileSystems.AV_VOFS_ISO;
      checkBoxJoliet.Checked = ( fileSystems & avFileSystems.AV_VOFS_JOLIET ) == avFileSystems.AV_VOFS_JOLIET;
      checkBoxUDF.Checked = ( fileSystems & avFileSystems.AV_VOFS_UDF ) == avFileSystems.AV_VOFS_UDF;
    }

    /// <summary>
    /// The starting ISO value is only a placeholder. The first checked box assigns its flag and
    /// later ones OR theirs in, so Joliet plus UDF yields JOLIET|UDF without ISO.
    /// </summary>
    private avFileSystems GetFileSystems()
    {
      avFileSystems fileSystems = avFileSystems.AV_VOFS_ISO;
      bool bOptionSelected = false;

      if( checkBoxISO9660.Checked )
      {
        fileSystems = avFileSystems.AV_VOFS_ISO;
        bOptionSelected = true;
      }

      if( checkBoxJoliet.Checked )
      {
        if( !bOptionSelected )
        {
          fileSystems = avFileSystems.AV_VOFS_JOLIET;
        }
        else
        {
          fileSystems |= avFileSystems.AV_VOFS_JOLIET;
        }
        bOptionSelected = true;
      }

      if( checkBoxUDF.Checked )
      {
        if( !bOptionSelected )
        {
          fileSystems = avFileSystems.AV_VOFS_UDF;
        }
        else
        {
          fileSystems |= avFileSystems.AV_VOFS_UDF;
        }
        bOptionSelected = true;
      }

      if( !bOptionSelected )
      {
        // Reached when no box is checked. EnableConfirmButton keeps OK disabled in that state.
        throw new InvalidOperationException( Publisher.Properties.Resources.IDS_EXCEPTION_INVALID_FS_SELECTION );
      }
      return fileSystems;
    }

    /// <summary>
    /// Throws ArgumentNullException for null attributes. The controls are filled from the first
    /// selected file system in the order ISO, Joliet, UDF. For example, with ISO and Joliet both
    /// set, only the ISO identifiers and rules are shown.
    /// </summary>
    private void SetVolumeAttributes( PoINT.AVSDK.Attributes.VolumeAttributes attributes )
    {
      if( attributes == null )
      {
        throw new ArgumentNullException( "attributes" );
      }

      if( checkBoxISO9660.Checked )
      {
        if( attributes.Iso9660Options != null )
        {
          textBoxAppId.Text = attributes.Iso9660Options.ApplicationId;
          textBoxPubId.Text = attributes.Iso9660Options.PublisherId;
        }

        // Conversion counts as on only if rules exist and the auto-conversion enable flag is set;
        // missing rules show "display error".
        radioButtonConvertNames.Checked = ( attributes.Iso9660Rules != null ) && ( attributes.Iso9660Rules.Special & avISOSpecialOptions.AV_ISO_ENAB_AUTO_CONV ) != 0;

        // The complementary radio button is set explicitly so exactly one of the pair stays
        // checked.
        radioButtonDisplayError.Checked = !radioButtonConvertNames.Checked;
        // Shows the limit as on only when ISO rules exist and their MaxPathLength is 0, matching
        // the value GetVolumeAttributes writes.
        checkBoxLimitPathLength.Checked = ( attributes.Iso9660Rules != null ) && ( attributes.Iso9660Rules.MaxPathLength == 0 );
      }
      else if( checkBoxJoliet.Checked )
      {
        if( attributes.JolietOptions != null )
        {
          textBoxAppId.Text = attributes.JolietOptions.ApplicationId;
          textBoxPubId.Text = attributes.JolietOptions.PublisherId;
        }

        radioButtonConvertNames.Checked = ( attributes.JolietRules != null ) && ( attributes.JolietRules.Special & avJolietSpecialOptions.AV_JOLIET_ENAB_AUTO_CONV ) != 0;
        radioButtonDisplayError.Checked = !radioButtonConvertNames.Checked;
        checkBoxLimitPathLength.Checked = ( attributes.JolietRules != null ) && ( attributes.JolietRules.MaxPathLength == 0 );
      }
      else if( checkBoxUDF.Checked )
      {
        // With UDF only, the identifiers and path limit do not apply, so they are cleared.
        textBoxAppId.Text = string.Empty;
        textBoxPubId.Text = string.Empty;
        radioButtonConvertNames.Checked = ( attributes.UdfRules != null ) && ( attributes.UdfRules.Special & avUdfSpecialOptions.AV_UDF_ENAB_AUTO_CONV ) != 0;

        radioButtonDisplayError.Checked = !radioButtonConvertNames.Checked;
        checkBoxLimitPathLength.Checked = false;
      }
      else
      {
        textBoxAppId.Text = string.Empty;
        textBoxPubId.Text = string.Empty;
        checkBoxLimitPathLength.Checked = false;

        radioButtonConvertNames.Checked = false;
        radioButtonDisplayError.Checked = !radioButtonConvertNames.Checked;
      }

      // ISO and UDF rules are adopted whenever present, whatever file systems are selected, so the
      // sub-dialogs and compatibility checks start from the volume's values.
      if( attributes.Iso9660Rules != null )
      {
        m_isoRules = attributes.Iso9660Rules;
      }

      if( attributes.UdfRules != null )
      {
        m_udfRules = attributes.UdfRules;
      }
    }

    /// <summary>
    /// The file system choice can be changed only on an empty volume.
    /// </summary>
    private void EnableFileSystemSelection()
    {
      checkBoxISO9660.Enabled = m_bIsVolumeEmpty;
      checkBoxJoliet.Enabled = m_bIsVolumeEmpty;
      checkBoxUDF.Enabled = m_bIsVolumeEmpty;
    }

    /// <summary>
    /// Identifiers and the path limit belong to ISO and Joliet only. With UDF alone, or nothing,
    /// they are disabled.
    /// </summary>
    private void EnableCheckBoxes()
    {
      if( checkBoxISO9660.Checked )
      {
        checkBoxLimitPathLength.Enabled = true;
        labelPubId.Enabled = true;
        textBoxPubId.Enabled = true;
        labelAppId.Enabled = true;
        textBoxAppId.Enabled = true;
      }
      else if( checkBoxJoliet.Checked )
      {
        checkBoxLimitPathLength.Enabled = true;
        labelPubId.Enabled = true;
        textBoxPubId.Enabled = true;
        labelAppId.Enabled = true;
        textBoxAppId.Enabled = true;
      }
      else
      {
        checkBoxLimitPathLength.Enabled = false;
        labelPubId.Enabled = false;
        textBoxPubId.Enabled = false;
        labelAppId.Enabled = false;
        textBoxAppId.Enabled = false;
      }
    }

    /// <summary>
    /// OK is enabled only when at least one file system is checked, the same condition
    /// GetFileSystems needs to avoid throwing.
    /// </summary>
    private void EnableConfirmButton()
    {
      bool bOptionSelected = false;

      if( checkBoxISO9660.Checked ||
        checkBoxJoliet.Checked ||
        checkBoxUDF.Checked )
      {
        bOptionSelected = true;
      }

      buttonOk.Enabled = bOptionSelected;
    }

    /// <summary>
    /// The warning is needed when ISO or Joliet is selected without the path limit, when the ISO
    /// rules are not level-1 compatible, or when the UDF rules fail their check. The animation
    /// restarts only when this result differs from m_bExpand, so repeated calls with the same
    /// outcome do not restart it.
    /// </summary>
    private void ShowWarning()
    {
      bool bExpand = false;
      if( checkBoxISO9660.Checked )
      {
        if( !checkBoxLimitPathLength.Checked )
        {
          bExpand = true;
        }
        if( !IsIsoLevel1Compatible() )
        {
          bExpand = true;
        }
      }
      if( checkBoxJoliet.Checked )
      {
        if( !checkBoxLimitPathLength.Checked )
        {
          bExpand = true;
        }
      }
      if( !IsUdfCompatible() )
      {
        bExpand = true;
      }

      if( m_bExpand != bExpand )
      {
        if( timerAnimate.Enabled )
        {
          timerAnimate.Stop();
        }
        m_bExpand = bExpand;
        timerAnimate.Start();
      }
    }

    /// <summary>
    /// Returns true when ISO is not selected. Otherwise it defers to
    /// ISOOptionsDialog.IsLevel1Compatible with the current ISO rules, which may still be null.
    /// </summary>
    private bool IsIsoLevel1Compatible()
    {
      bool bCheck = true;

      if( checkBoxISO9660.Checked )
      {
        bCheck = ISOOptionsDialog.IsLevel1Compatible( m_isoRules );
      }

      return bCheck;
    }

    /// <summary>
    /// Returns true when UDF is not selected. Otherwise it defers to
    /// UdfOptionsDialog.IsUdfCompatible with the current UDF rules, which may be null.
    /// </summary>
    private bool IsUdfCompatible()
    {
      bool bCheck = true;

      if( checkBoxUDF.Checked )
      {
        bCheck = UdfOptionsDialog.IsUdfCompatible( m_udfRules );
      }

      return bCheck;
    }
  }
}
