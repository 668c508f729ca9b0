using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

namespace Publisher.Controls
{
  public class LEDControl : PictureBox
  {
    public enum LEDState { Green, Yellow, Red, Grey, GreenBlinking, YellowBlinking, RedBlinking };

    #region Variables

    private Bitmap m_ledRed;

    private Bitmap m_ledYellow;

    private Bitmap m_ledGreen;

    private Bitmap m_ledGrey;

    /// <summary>
    /// enables the blinking behaviour
    /// </summary>
    private Timer m_timer;

    /// <summary>
    /// current placemant state
    /// </summary>
    private LEDState m_state = LEDState.Grey;

    private bool m_bIsGrey = true;

    #endregion Variables

    #region Constructors

    /// <summary>
    /// simple construction of the One'n'Only fantastic LEDControl, gadget specifies timer-blinking to 1000 ms
    /// </summary>
    public LEDControl() :
      this(1000)
    { }

    /// <summary>
    /// extended construction of our wonderful little LED-gadget, also specifies the blinking rate here
    /// </summary>
    /// <param name="blinkTimeinMS">blinkingrate in milliseconds</param>
    public LEDControl(int blinkTimeinMS)
    {
      this.InitControl(blinkTimeinMS);
    }

    /// <summary>
    /// Makes the LED ready for use
    /// </summary>
    /// <param name="blinkTime">required blink time in milliseconds</param>
    private void InitControl(int blinkTime)
    {
      this.m_ledGrey = Properties.Resources.LED_Grey;
      this.m_ledGreen = Properties.Resources.LED_Green;
      this.m_ledYellow = Properties.Resources.LED_Yellow;
      this.m_ledRed = Properties.Resources.LED_Red;

      // Starts grey to match the initial Grey state, so setting Grey first is skipped as
      // unchanged.
      this.Image = this.m_ledGrey; // set starting image (while component is loading)
      this.SizeMode = PictureBoxSizeMode.AutoSize;

      // give some variation to the blink-time; the shift+variation has to be within specification!
      Random rtimer = new Random();
      // Spreads the interval by -250 to +249 ms so several LEDs do not blink in step. With the
      // default 1000 this gives 750 to 1249 ms. A blink time under 251 can give a zero or negative
      // interval, which Timer rejects.
      int timervar = rtimer.Next(500);
      this.m_timer = new Timer();
      this.m_timer.Interval = blinkTime - 250 + timervar;

      this.m_timer.Tick += new EventHandler(this.Timer_Tick);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.m_timer != null)
      {
        this.m_timer.Stop();
        this.m_timer.Tick -= new EventHandler(this.Timer_Tick);
        this.m_timer.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// property for setting the current state of the LED
    /// </summary>
    public LEDState State
    {
      get { return this.m_state; }
      set { this.SetState(value); }
    }

    private void SetState(LEDState newState)
    {
      // Repeating the current state does nothing, so the blink phase is not restarted.
      if (newState == this.m_state)
        return;

      Bitmap newImage = null;

      switch (newState)
      {
        case LEDState.Green:
          if (m_ledGreen != null)
          {
            newImage = this.m_ledGreen;
            this.m_bIsGrey = false;
            this.m_timer.Stop();
          }
          break;
        case LEDState.GreenBlinking:
          if (m_ledGreen != null)
          {
            newImage = this.m_ledGreen;
            this.m_bIsGrey = false;
            this.m_timer.Start();
          }
          break;
        case LEDState.Grey:
          newImage = this.m_ledGrey;
          this.m_bIsGrey = true;
          this.m_timer.Stop();
          break;
        case LEDState.Red:
          if (m_ledRed != null)
          {
            newImage = this.m_ledRed;
            this.m_bIsGrey = false;
            this.m_timer.Stop();
          }
          break;
        case LEDState.RedBlinking:
          if (m_ledRed != null)
          {
            newImage = this.m_ledRed;
            this.m_bIsGrey = false;
            this.m_timer.Start();
          }
          break;
        case LEDState.Yellow:
          if (m_ledYellow != null)
          {
            newImage = this.m_ledYellow;
            this.m_bIsGrey = false;
            this.m_timer.Stop();
          }
          break;
        case LEDState.YellowBlinking:
          if (m_ledYellow != null)
          {
            newImage = this.m_ledYellow;
            this.m_bIsGrey = false;
            this.m_timer.Start();
          }
          break;
      }

      // If the bitmap for a state is missing, the state stays unchanged; the timer is also left as
      // it was.
      if (newImage != null)
      {
        this.m_state = newState;
        this.Image = newImage;
        this.Invalidate();
      }
    }

    /// <summary>
    /// The GUI-Magic takes place here, this method is called, when the timer fires.
    /// Image is changed depending from current image (IsGrey) state
    /// </summary>
    private void Timer_Tick(object sender, EventArgs e)
    {
      Bitmap newImage = null;

      switch (this.m_state)
      {
        case LEDState.GreenBlinking:
          if (m_ledGreen != null)
            newImage = this.m_ledGreen;
          break;
        case LEDState.RedBlinking:
          if (m_ledRed != null)
            newImage = this.m_ledRed;
          break;
        case LEDState.YellowBlinking:
          if (m_ledYellow != null)
            newImage = this.m_ledYellow;
          break;
        // A tick in a non-blinking state stops the timer itself, in case it was left running.
        default:
          this.m_timer.Stop();
          return;
      }

      bool bAssigned = false;
      // blinking
      if (m_bIsGrey)
      {
        if (newImage != null)
        {
          this.Image = newImage;
          bAssigned = true;
        }
      }
      else
      {
        this.Image = this.m_ledGrey;
        bAssigned = true;
      }

      if (bAssigned)
      {
        this.m_bIsGrey = !this.m_bIsGrey;
        this.Invalidate();
      }
    }

    #endregion Properties
  }
} // Namespace
