/*
 * A numeric spin box for lengths that keeps a double value and shows it in the edit text as the
 * formatted number followed by a unit. It raises ValueChanged when the user steps or edits the
 * value. The up and down buttons add or subtract StepSize within Minimum and Maximum, then round
 * to _digits places. Typed text is parsed back into the value only when the edit box is marked
 * modified and the user presses Enter, leaves the control or loses focus. Every path that changes
 * the value ends in UpdateEditText, which rebuilds Text from _value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PoINT.Controls
{
    public class LengthUpDownControl : UpDownBase
    {
        private double _stepSize = 0.1;
        private double _value = 0;
        /// <summary>
        /// With these defaults the range has no practical limit until Minimum or Maximum is set.
        /// </summary>
        private double _minimum = Double.MinValue;
        private double _maximum = Double.MaxValue;

        /// <summary>
        /// Composite format applied to _value; with this default 1.5 is shown as "1.50".
        /// </summary>
        private string _format = "{0:0.00}";
        private string _unit = "cm";

        /// <summary>
        /// Decimal places used when rounding after a step or after parsing typed text.
        /// </summary>
        private int _digits = 2;

        #region Events
        [Category("Action")]
        [Description("Occurs when the value in the up-down control changes.")]
        public event EventHandler ValueChanged;
        #endregion

        public LengthUpDownControl() : base()
        {
            InitializeComponent();
        }

        [Description("Set or get the initial value.")]
        [Category("Custom Properties")]
        public double Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Rounds to two places and refreshes the text, but does not raise ValueChanged.
                _value = Math.Round(value,2,MidpointRounding.AwayFromZero);
                UpdateEditText();
            }
        }

        [Description("Determines the increment or decrement when the up-down buttons are pressed.")]
        [Category("Custom Properties")]
        public double StepSize
        {
            get
            {
                return _stepSize;
            }
            set
            {
                // Taken as given; UpButton and DownButton add or subtract it unchanged.
                _stepSize = value;
            }
        }

        [Category("Custom Properties")]
        [Description("Gets or sets the unit string which will be displayed in the text field.")]
        public string Unit
        {
            get
            {
                return _unit;
            }
            set
            {
                _unit = value;
                UpdateEditText();
            }
        }

        [Category("Custom Properties")]
        [Description("Set or get the minimum scroll value.")]
        public double Minimum
        {
            get
            {
                return _minimum;
            }
            set
            {
                _minimum = value;
                // Narrowing the range pulls the current value into it, with no ValueChanged event.
                _value = Math.Max(_value, _minimum);
                UpdateEditText();
            }
        }

        [Description("Set or get the maximum scroll value.")]
        [Category("Custom Properties")]
        public double Maximum
        {
            get
            {
                return _maximum;
            }
            set
            {
                _maximum = value;
                _value = Math.Min(_value, _maximum);
                UpdateEditText();
            }
        }

        [Description("Set or get the format of the text displayed in the text field.")]
        [Category("Custom Properties")]
        public string Format
        {
            get
            {
                return _format;
            }
            set
            {
                _format = value;
                UpdateEditText();
            }
        }

        protected override void OnLeave(EventArgs e)
        {
            // Commits pending typed text before the base class handles leaving.
            HandleTextChangedEvent(e);
            base.OnLeave(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            HandleTextChangedEvent(e);
            base.OnLostFocus(e);
        }

        protected override void OnTextBoxKeyPress(object source, KeyPressEventArgs e)
        {
            switch (e.KeyChar)
            {
                case '\r':
                    //the pressing of 'Enter' doesn't invoke OnLeave or OnLostFocus, so we handle this event especially
                    HandleTextChangedEvent(e);
                    break;
                case '.':
                    break;
            }
            base.OnTextBoxKeyPress(source, e);
        }

        private void HandleTextChangedEvent(EventArgs e)
        {
            TextBox textBox = FindTextBox();
            //only trigger the new event if the text has changed
            if (textBox != null && textBox.Modified)
            {
                // Empty text skips parsing, but Modified is still cleared and ValueChanged still
                // fires.
                if (!string.IsNullOrEmpty(Text))
                {
                    string temp;
                    // The unit follows the first space, so "2.5 cm" is cut to "2.5".
                    if(Text.IndexOf(' ') > -1)
                    {
                        temp = Text.Substring(0, Text.IndexOf(' '));
                    } else
                    {
                        temp = Text;
                    }
                    double d;
                    // Parsing uses the current culture; if it fails, d is 0 and is then clamped,
                    // so "abc" with Minimum 1 becomes 1.
                    Double.TryParse(temp, out d);
                    // Clamps into range: with Maximum 10, typed "12 cm" becomes 10.
                    d = Math.Max(Math.Min(d, Maximum), Minimum);
                    _value = Math.Round(d, _digits, MidpointRounding.AwayFromZero);
                    UpdateEditText();
                }
                // Clearing Modified stops a later Leave or LostFocus for the same edit from
                // parsing again and raising a second event.
                textBox.Modified = false;
                TriggerValueChangedEvent();
            }
        }

        public override void DownButton()
        {
            // The step is taken only if all of it fits; with value 0.05, Minimum 0 and step 0.1
            // nothing changes and the value is not clamped to 0.
            if (_value - _stepSize >= Minimum)
            {
                _value -= _stepSize;
                // Rounding removes floating-point drift: 0.2 + 0.1 gives 0.30000000000000004,
                // which is stored as 0.3.
                _value = Math.Round(_value, _digits, MidpointRounding.AwayFromZero);
                UpdateEditText();
                TriggerValueChangedEvent();
            }
        }

        public override void UpButton()
        {
            if (_value + _stepSize <= Maximum)
            {
                _value += _stepSize;
                _value = Math.Round(_value, _digits, MidpointRounding.AwayFromZero);
                UpdateEditText();
                TriggerValueChangedEvent();
            }
        }

        protected override void UpdateEditText()
        {
            string strValue = string.Format(_format, _value);
            // With the defaults, 1.5 shows as "1.50 cm"; the space before the unit is what
            // HandleTextChangedEvent splits on.
            this.Text = String.Format("{0} {1}", strValue,_unit);
        }

        private void TriggerValueChangedEvent()
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
        }

        private TextBox FindTextBox()
        {
            // Returns the first child TextBox, or null, in which case typed edits are never
            // parsed.
            TextBox textBox = null;
            foreach (Control control in this.Controls)
            {
                if (control is TextBox)
                {
                    textBox = control as TextBox;
                    break;
                }
            }
            return textBox;
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            // Disposes the container created in InitializeComponent before the base class releases
            // the control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
