/*
 * Implements an up-down control that holds a byte count as an unsigned 64-bit value and shows it
 * as a scaled size string such as "1.46 KB". The edit box is read-only, so the value changes only
 * through the properties or the up and down buttons. Every change re-renders the text through
 * UpdateEditText, which calls the static CreateSizeString. UpButton and DownButton either step by
 * a fraction of the current unit (AddOneUnit and SubtractOneUnit, scaled by StepSize) or, when the
 * user has selected a unit word in the text, multiply or divide by 1024. The unit names come from
 * one static array that every instance and CreateSizeString share.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing;
using System.Globalization;


namespace PoINT.Common
{
    /// <summary>
    /// The Minimum, Maximum, Value and StepSize setters store the new value and redraw the text,
    /// but they do not clamp Value into the Minimum..Maximum range; only the button handlers
    /// enforce the limits.
    /// </summary>
    public class SizeControl :

        UpDownBase
    {
        // Fields

        private ulong value     = 0;
        private ulong minValue  = 0;
        /// <summary>
        /// Fraction of the current unit added or removed per button press; with 0.01, a press in
        /// the megabyte range moves by (ulong)(0.01 * 1048576) = 10485 bytes.
        /// </summary>
        private double stepSize = 0.01;
        private ulong maxValue  = 1099511627776ul * 100; // = 100 TB


        /// <summary>
        /// Static, so assigning MeasureUnits on any instance changes the names used by every
        /// SizeControl and by CreateSizeString; CreateSizeString reads indexes 0 to 4, so the array
        /// needs at least five entries.
        /// </summary>
        private static string[] unitList = { "Byte", "KB", "MB", "GB", "TB" };



        // Constructor

        public SizeControl()
        {
            // The text is produced by UpdateEditText rather than typed, so edits are blocked; a
            // user can still select a unit word, which IsUnitSelected checks.
            this.ReadOnly = true;

            this.BackColor = Color.White;

            // Renders the starting value; for 0 this yields "0" with no unit name, because
            // CreateSizeString drops the unit for zero bytes.
            UpdateEditText();
        }


        // ---------------------------  Properties  ---------------------------


        #region Minimum

        /// <summary>
        /// Sets or retrieves the minimum value of the control
        /// </summary>
        [Description("Set or get the minimum value.")]
        [Category("Units of measure")]
        public ulong Minimum
        {
            get
            {
                return minValue;
            }
            set
            {
                // Value is not adjusted here, so it may lie below the new minimum until a
                // fractional down step clamps it.
                minValue = value;
                UpdateEditText();
            }
        }

        #endregion


        #region Maximum

        /// <summary>
        /// Sets or retrieves the maximum value of the control
        /// </summary>
        [Category("Units of measure")]
        [Description("Set or get the maximum value.")]
        public ulong Maximum
        {
            get
            {
                return maxValue;
            }
            set
            {
                maxValue = value;
                UpdateEditText();
            }
        }

        #endregion


        #region Value

        /// <summary>
        /// Sets or retrieves the value of the control
        /// </summary>
        [Description("Set or get the initial size value")]
        [Category("Units of measure")]
        public ulong Value
        {
            get
            {
                return value;
            }
            set
            {
                // No range check: Value can be set above Maximum or below Minimum, and the text
                // shows it as given.
                this.value = value;
                UpdateEditText();
            }
        }

        #endregion


        #region StepSize

        /// <summary>
        /// Sets or retrieves the interval by which the current size is
        /// incremented or decremented.
        /// </summary>
        [Description("Set or get the interval by which the current size is incremented or decremented.")]
        [Category("Units of measure")]
        public double StepSize
        {
            get
            {
                return stepSize;
            }
            set
            {
                stepSize = value;
                UpdateEditText();
            }
        }
        #endregion


        #region MeasureUnits

        /// <summary>
        /// Sets or retrieves an array of strings representing the measure units
        /// </summary>
        [Category("Units of measure")]
        [Description("Set or get measure units")]
        public string[] MeasureUnits
        {
            get
            {
                return unitList;
            }
            set
            {
                unitList = value;
                UpdateEditText();
            }
        }


        #endregion



        //------------------------ Methods -----------------------------------

        ulong AddOneUnit(ulong size)
        {

            // Picks the step from the range the current size falls in, using 1000 of a unit as
            // each boundary, and adds StepSize of that unit truncated to whole bytes; below 1000
            // the step is one byte. Example with StepSize 0.01: 2048 lies in the kilobyte range,
            // the step is (ulong)10.24 = 10, giving 2058. UpButton discards results above
            // maxValue.
            if (size < 1000)            // < 1K: Increment bytes
            {
                size++;
            }
            
            else if (size < 1000 * 1024)        // < 1M: Increment K
            {
                size += (ulong)(stepSize * 1024);
            }
            
            else if (size < 1000 * 1024 * 1024)     // < 1G: Increment M's           
            {
                long MB = 1024 * 1024;
                size += (ulong)(stepSize * MB);
            }
            
            else if (size < 1000ul * 1024 * 1024 * 1024)      // < 1T: Increment G's
            {
                long GB = 1024 * 1024 * 1024;
                size += (ulong)(stepSize * GB);
            } 
            
            else        // Increment T's
            {
                // The long literal is needed because 1024 to the fourth power does not fit in an
                // int.
                long TB = 1024L * 1024 * 1024 * 1024;
                size += (ulong)(stepSize * TB);
            }


            return size;
        }


        public static string CreateSizeString(ulong size)
        {
            return CreateSizeString(size, true, false);
        }



        /// <summary>
        /// Formats a byte count with one of the five unit names. bVerbose changes both the
        /// threshold and the number format: verbose moves to the next unit at 1000 of the current
        /// one and prints two decimals with a "." separator, while non-verbose moves at 1024 and
        /// prints the truncated integer. The divisor is always a power of 1024. Example: 1500 in
        /// verbose mode gives 1500 / 1024 = "1.46 KB"; in non-verbose mode 1500 is below 1024 and
        /// gives "1500 Byte".
        /// </summary>
        public static string CreateSizeString(ulong size, bool bVerbose, bool bDisplayOnlyKBValues)
        {
            StringBuilder sb = new StringBuilder();

            ulong KB = (uint) (bVerbose ? 1000 : 1024);
            string Bytes = unitList[0];
            string KBytes = unitList[1];
            string MBytes = unitList[2];
            string GBytes = unitList[3];
            string TBytes = unitList[4];

            // Stays null in non-verbose mode, so AppendFormat falls back to the current culture's
            // format.
            NumberFormatInfo nf    = null;

            if (bVerbose)
            {
                nf = new NumberFormatInfo();
                nf.NumberDecimalSeparator = ".";
            }


            if (size < KB && !bDisplayOnlyKBValues)
            {
                if (size > 0)
                {
                    sb.AppendFormat("{0} {1}", size, Bytes);
                }
                else
                {
                    // Zero is printed as a bare number without a unit name.
                    sb.AppendFormat("{0:d}", size);
                }
            }

            else if (size < KB * 1024 || bDisplayOnlyKBValues)
            {
                // Also reached for every size when bDisplayOnlyKBValues is set; for example,
                // 5,000,000 bytes becomes "4882.81 KB" in verbose mode.
                if (bVerbose)
                {
                    sb.AppendFormat(nf, "{0:0.00} {1}", (float)size / 1024, KBytes);
                }
                else
                {
                    sb.AppendFormat(nf, "{0:d} {1}", (ulong)((float)size / 1024), KBytes);
                }
            }

            else if (size < KB * 1024 * 1024 && !bDisplayOnlyKBValues)
            {
                long MB = 1024 * 1024;
                if (bVerbose)
                {
                    sb.AppendFormat(nf, "{0:0.00} {1}", (float)size / MB, MBytes);
                }
                else
                {
                    sb.AppendFormat("{0:d} {1}", (ulong)((float)size / MB), MBytes);
                }
            }

            else if (size < KB * 1024 * 1024 * 1024 && !bDisplayOnlyKBValues)
            {
                long GB = 1024 * 1024 * 1024;
                if (bVerbose)
                {
                    sb.AppendFormat(nf, "{0:0.00} {1}", (float)size / GB, GBytes);
                }
                else
                {
                    sb.AppendFormat("{0:d} {1}", (ulong)((float)size / GB), GBytes);
                }
            }

            else
            {
                long TB = 1024L * 1024 * 1024 * 1024;
                if (bVerbose)
                {
                    sb.AppendFormat(nf, "{0:0.00} {1}", (float)size / TB, TBytes);
                }
                else
                {
                    sb.AppendFormat("{0:d} {1}", (ulong)((float)size / TB), TBytes);
                }
            }


            return sb.ToString();
        }




        /// <summary>
        /// Returns the first child control that is a TextBox, or null when no child is one.
        /// </summary>
        private TextBox FindTextBoxControl()
        {
            TextBox textBox = null;

            foreach(Control item in this.Controls)
            {
                textBox = item as TextBox;
                if (textBox != null) break;
            }

            return textBox;
        }



        /// <summary>
        /// Decrements the value of the control by the set increment amount. 
        /// </summary>
        public override void DownButton()
        {

            // With a unit word selected and more than 1024 bytes, the value is divided by 1024
            // using integer division, so 5 MB becomes 5 KB; this path does not consult minValue.
            // Otherwise one fractional step is taken, and the result is raised to minValue if it
            // fell below.
            if (IsUnitSelected && value > 1024)
            {
                value /= 1024;
            }
            else
            {
                value = SubtractOneUnit(value);
                if (value < minValue) value = minValue;
            }

            UpdateEditText();
        }


        /// <summary>
        /// True only when an edit box exists, its selection is not empty, and the trimmed selection
        /// equals one of the unit names, ignoring case.
        /// </summary>
        private bool IsUnitSelected
        {
            get
            {
                bool result = false;

                TextBox tb = FindTextBoxControl();

                if(tb != null && !string.IsNullOrEmpty(tb.SelectedText))
                {
                    string text = tb.SelectedText.Trim();
                    
                    foreach(string unit in unitList)
                    {
                        if(string.Compare(unit, text, true) == 0)
                        {
                            result = true;
                            break;
                        }
                    }
                }

                return result;
            }
        }


        /// <summary>
        /// Increments the value of the control by the set 
        /// increment amount. 
        /// </summary>
        public override void UpButton()
        {
            // With a unit selected, multiplies by 1024 to move up one unit (5 KB becomes 5 MB),
            // but only if the product stays within maxValue; comparing against maxValue / 1024
            // instead of multiplying first means the multiplication cannot overflow.
            if (IsUnitSelected)
            {
                if (value <= maxValue / 1024)
                {
                    value *= 1024;
                }
            }
            else
            {
                ulong newValue = AddOneUnit(value);
                // A step is taken only if the result is at most maxValue.
                if (newValue <= maxValue)
                {
                    value = newValue;
                }
            }
            
            UpdateEditText();
        }



        /// <summary>
        /// Formats the contents of the up-down control.
        /// </summary>
        protected override void UpdateEditText()
        {

            // Always uses the verbose format, so the control shows two decimals and switches units
            // at 1000 of the lower one.
            Text = CreateSizeString(value, true, false);
        }


        /// <summary>
        /// Mirrors AddOneUnit, but its range checks use &lt;=, so a value exactly on a boundary
        /// steps down by the finer unit: at 1,024,000 bytes AddOneUnit adds a megabyte step, while
        /// this subtracts a kilobyte step. Math.Min caps each step at the current size, so the
        /// result never wraps below zero. Below 1000, one byte is removed only while the size is
        /// above minValue.
        /// </summary>
        ulong SubtractOneUnit(ulong size)
        {
            if (size < 1000)            // < 1K: Decrement bytes
            {
                if(size > minValue)
                {
                    size--;
                }
            }

            else if (size <= 1000 * 1024)        // <= 1M: Decrement K
            {
                size -= Math.Min(size, (ulong)(stepSize * 1024));
            }

            else if (size <= 1000 * 1024 * 1024)     // <= 1G: Decrement M's           
            {
                long MB = 1024 * 1024;
                size -= Math.Min(size, (ulong)(stepSize * MB));
            }

            else if (size <= 1000ul * 1024 * 1024 * 1024)      // <= 1T: Decrement G's
            {
                long GB = 1024 * 1024 * 1024;
                size -= Math.Min(size, (ulong)(stepSize * GB));
            }

            else        // Decrement T's
            {
                long TB = 1024L * 1024 * 1024 * 1024;
                size -= Math.Min(size, (ulong)(stepSize * TB));
            }


            return size;

        }
    }
}
