/*
 * A toggle button control that draws itself with the system button renderer and flips its checked
 * state on every click. Painting reads the checked flag, the hover state and focus, and each
 * setter or handler that changes one of these calls Invalidate so the next paint shows it.
 * CheckChanged is raised only when Checked really changes value, whether by a click or from code.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace PoINT.Controls
{
    public class CheckButton : Control
    {
        private bool _isChecked;
        private Image _image;
        /// <summary>
        /// Hover state, shown only while the button is unchecked; its setter repaints.
        /// </summary>
        private PushButtonState _currentState;

        public event EventHandler CheckChanged;

        private PushButtonState CurrentState
        {
            get
            {
                return _currentState;
            }
            set
            {
                _currentState = value;
                Invalidate();
            }
        }

        public CheckButton()
        {
            Size = new Size(100, 40);
            Location = new Point(50, 50);
            Font = SystemFonts.IconTitleFont;
            // _isChecked already starts false, so this assignment neither repaints nor raises
            // CheckChanged.
            Checked = false;
            CurrentState = PushButtonState.Normal;
        }

        public Image Image
        {
            get
            {
                return _image;
            }
            set
            {
                _image = value;
                Invalidate();
            }
        }

        public bool Checked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                // Assigning the current value does nothing, so CheckChanged never fires for a
                // no-op set.
                if (value != _isChecked)
                {
                    _isChecked = value;
                    Invalidate();
                    TriggerCheckChangedEvent();
                }
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // A checked button always draws as Pressed, so the hover state only shows while it is
            // unchecked.
            PushButtonState state = Checked ? PushButtonState.Pressed : CurrentState;
            if (Image != null)
            {
                // Centres the image with integer division: a 100x40 button with a 16x16 image puts
                // it at (42, 12).
                Point imgLoc = new Point((Width - Image.Width) / 2, (Height - Image.Height) / 2);
                ButtonRenderer.DrawButton(e.Graphics, ClientRectangle, Text, Font, Image, new Rectangle(imgLoc, Image.Size), Focused, state);
            }
            else
            {
                ButtonRenderer.DrawButton(e.Graphics, ClientRectangle, Text, Font, Focused, state);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // Going through the Checked setter makes each click repaint and raise CheckChanged.
            Checked = !Checked;
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            CurrentState = PushButtonState.Hot;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            CurrentState = PushButtonState.Default;
        }

        private void TriggerCheckChangedEvent()
        {
            // The null check skips raising the event when nothing is subscribed.
            if (CheckChanged != null)
            {
                CheckChanged(this, EventArgs.Empty);
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Focus is passed to the renderer to draw the focus cue, so gaining or losing focus
            // needs a repaint.
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);
        }
    }
}
