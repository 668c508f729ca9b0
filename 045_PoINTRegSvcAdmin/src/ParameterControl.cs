/*
 * Lets a user edit cluster parameters: SetParameters copies a ClusterParameters object, or fixed
 * defaults when it is null, into the check boxes, minutes field and path box, and GetParameters
 * builds a new ClusterParameters back from them, folding four failover check boxes into one
 * FailoverReasons flag set. User clicks, edits and folder browsing go through SetModified, which
 * sets the modified flag and raises ParameterModified. The owner clears or sets the flags by
 * assigning IsModified, which also takes the current minutes as the baseline the numeric handlers
 * compare against. Two master check boxes enable or disable their dependent controls whenever
 * their checked state changes.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using PoINT.RegSvc.Core;
using FailoverReasons = PoINT.ClusterSvc.FailoverReasons;

namespace PoINT.RegSvc.Admin
{
    public partial class ParameterControl : UserControl
    {
        /// <summary>
        /// Raised on every SetModified call, even when the flag was already true.
        /// </summary>
        public event EventHandler ParameterModified;

        private bool _isModified;
        private bool _isConfigPathModified;
        /// <summary>
        /// Baseline minutes; the numeric handlers mark the control modified only when the shown
        /// value differs from it.
        /// </summary>
        private int _initialExecutionTime;

        public ParameterControl()
        {
            InitializeComponent();
            _isModified = false;
            _isConfigPathModified = false;
        }

        internal void SetParameters(ClusterParameters clusterParameters)
        {
            if (clusterParameters != null)
            {
                // Clamped because NumericUpDown.Value throws outside Minimum and Maximum; with a
                // range of 1 to 60, a stored 90 would become 60. It is stored before the Value
                // assignment on purpose.
                _initialExecutionTime = (int)Math.Max(numericUpDownMinimalExecutionTime.Minimum, Math.Min(numericUpDownMinimalExecutionTime.Maximum, clusterParameters.MinimalExecutionTimeInMinutes));
                // Setting Checked in code raises CheckedChanged, which updates the enabled states,
                // but not Click, so loading does not mark the control modified.
                checkBoxActivateJobSplitting.Checked = clusterParameters.IsJobSplittingActivated;
                checkBoxAllowDeviceSelection.Checked = clusterParameters.IsDeviceSelectionAllowed;
                checkBoxIsJobSplittingAllowed.Checked = clusterParameters.IsJobSplittingDeactivatable;
                // The baseline was set first, so the ValueChanged raised here finds no difference
                // and leaves the modified flag alone.
                numericUpDownMinimalExecutionTime.Value = _initialExecutionTime;
                textBoxWorkingDirectory.Text = clusterParameters.TmpPath;

                checkBoxActivateFailover.Checked = clusterParameters.IsFailoverActivated;
                checkBoxBinFullOrEmpty.Checked = clusterParameters.FailoverReasons.HasFlag(FailoverReasons.BinEmptyOrFull);
                checkBoxOutOfInk.Checked = clusterParameters.FailoverReasons.HasFlag(FailoverReasons.OutOfInk);
                checkBoxDeviceStopped.Checked = clusterParameters.FailoverReasons.HasFlag(FailoverReasons.DeviceStopped);
                checkBoxConnectionLost.Checked = clusterParameters.FailoverReasons.HasFlag(FailoverReasons.ConnectionLost);

            }
            else
            {
                checkBoxActivateJobSplitting.Checked = true;
                checkBoxAllowDeviceSelection.Checked = true;
                checkBoxIsJobSplittingAllowed.Checked = true;
                // The baseline is not updated in this branch, so if the value actually changes to
                // the clamped 30 and differs from the old baseline, ValueChanged marks the control
                // modified.
                numericUpDownMinimalExecutionTime.Value = Math.Max(numericUpDownMinimalExecutionTime.Minimum, Math.Min(numericUpDownMinimalExecutionTime.Maximum, 30));
                textBoxWorkingDirectory.Text = string.Empty;

                checkBoxActivateFailover.Checked = true;
                checkBoxBinFullOrEmpty.Checked = true;
                checkBoxOutOfInk.Checked = true;
                checkBoxDeviceStopped.Checked = true;
                checkBoxConnectionLost.Checked = true;
            }
        }

        /// <summary>
        /// A fresh object is built on each call, and TmpPath is taken exactly as typed.
        /// </summary>
        internal ClusterParameters GetParameters()
        {
            ClusterParameters clusterParmeter = new ClusterParameters();
            clusterParmeter.FailoverReasons = GetFailoverReasons();
            clusterParmeter.IsDeviceSelectionAllowed = checkBoxAllowDeviceSelection.Checked;
            clusterParmeter.IsFailoverActivated = checkBoxActivateFailover.Checked;
            clusterParmeter.IsJobSplittingActivated = checkBoxActivateJobSplitting.Checked;
            clusterParmeter.IsJobSplittingDeactivatable = checkBoxIsJobSplittingAllowed.Checked;
            clusterParmeter.MinimalExecutionTimeInMinutes = (int)numericUpDownMinimalExecutionTime.Value;
            clusterParmeter.TmpPath = textBoxWorkingDirectory.Text;

            return clusterParmeter;
        }

        private FailoverReasons GetFailoverReasons()
        {
            // Starts with no flags; with only Out of ink and Connection lost checked the result is
            // OutOfInk | ConnectionLost. Disabled boxes are read like enabled ones.
            FailoverReasons reasons = 0;
            if (checkBoxBinFullOrEmpty.Checked)
            {
                reasons |= FailoverReasons.BinEmptyOrFull;
            }
            if (checkBoxConnectionLost.Checked)
            {
                reasons |= FailoverReasons.ConnectionLost;
            }
            if (checkBoxDeviceStopped.Checked)
            {
                reasons |= FailoverReasons.DeviceStopped;
            }
            if (checkBoxOutOfInk.Checked)
            {
                reasons |= FailoverReasons.OutOfInk;
            }
            return reasons;
        }

        private void checkBoxActivateFailover_CheckedChanged(object sender, EventArgs e)
        {
            // Only Enabled changes, so each reason keeps its checked state and GetParameters still
            // returns it.
            checkBoxBinFullOrEmpty.Enabled = checkBoxActivateFailover.Checked;
            checkBoxConnectionLost.Enabled = checkBoxActivateFailover.Checked;
            checkBoxDeviceStopped.Enabled = checkBoxActivateFailover.Checked;
            checkBoxOutOfInk.Enabled = checkBoxActivateFailover.Checked;
        }

        private void checkBoxActivateJobSplitting_CheckedChanged(object sender, EventArgs e)
        {
            checkBoxIsJobSplittingAllowed.Enabled = checkBoxActivateJobSplitting.Checked;
            numericUpDownMinimalExecutionTime.Enabled = checkBoxActivateJobSplitting.Checked;
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            // The dialog opens at the path currently typed.
            folderBrowserDialog1.SelectedPath = textBoxWorkingDirectory.Text;
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                textBoxWorkingDirectory.Text = folderBrowserDialog1.SelectedPath;
                _isConfigPathModified = true;
                SetModified(true);
            }
        }

        public bool IsModified
        {
            get { return _isModified; }
            // Setting sets or clears both flags together and rebases the minutes baseline, without
            // raising ParameterModified.
            set 
            {
                _isModified = value;
                _isConfigPathModified = value;
                _initialExecutionTime = (int)numericUpDownMinimalExecutionTime.Value;
            }
        }

        public bool IsConfigPathModified
        {
            get { return _isConfigPathModified; }
        }

        private void SetModified(bool isModified)
        {
            _isModified = isModified;
            TriggerParameterChangedEvent();
        }

        private void TriggerParameterChangedEvent()
        {
            if (ParameterModified != null)
            {
                ParameterModified(this, EventArgs.Empty);
            }
        }

        private void CheckBox_Clicked(object sender, EventArgs e)
        {
            SetModified(true);
        }

        private void textBoxWorkingDirectory_TextChanged(object sender, EventArgs e)
        {
            // TextBox.Modified is reset when Text is assigned in code, so loads and browse results
            // skip this branch; the browse handler sets the flags itself.
            if (textBoxWorkingDirectory.Modified)
            {
                _isConfigPathModified = true;
                SetModified(true);
            }
        }

        private void numericUpDownMinimalExecutionTime_ValueChanged(object sender, EventArgs e)
        {
            if (numericUpDownMinimalExecutionTime.Value != _initialExecutionTime)
            {
                SetModified(true);
            }
        }

        private void numericUpDownMinimalExecutionTime_KeyUp(object sender, KeyEventArgs e)
        {
            // Repeats the ValueChanged check after each key release in the minutes field.
            if (numericUpDownMinimalExecutionTime.Value != _initialExecutionTime)
            {
                SetModified(true);
            }
        }
    }
}
