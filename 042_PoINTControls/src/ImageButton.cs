using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace PoINT.Controls
{
	/// <summary>
	/// Swaps Image according to hover, press and enabled state; any state image left null keeps
	/// whatever Image was shown before.
	/// </summary>
	public class ImageButton : Button
	{
		#region Instance
		/// <summary>
		/// Initializes a new instance of the ImageButton class.
		/// </summary>
		public ImageButton()
		{
			InitializeComponent();
		}
		#endregion

		#region Overridden methods
		protected override void OnMouseEnter(EventArgs e)
		{
			// Set HoverImage as the used Image.
			if (this.hoverImage != null)
			{
				this.Image = this.hoverImage;
			}

			// Remember the Mouse over status.
			this.bMouseOver = true;

			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			// Set DefaultImage as the used Image.
			if (this.defaultImage != null)
			{
				this.Image = this.defaultImage;
			}

			// Remember the Mouse over status.
			this.bMouseOver = false;

			base.OnMouseLeave(e);
		}

		/// <summary>
		/// Enabling restores the hover or default picture depending on where the mouse was last
		/// reported, so an enable change while hovering shows the hover picture again.
		/// </summary>
		protected override void OnEnabledChanged(EventArgs e)
		{
			// Determine if the Control is Enabled.
			if (this.Enabled == true)
			{
				// Determine if the Mouse is Over the Control.
				if (this.bMouseOver == true)
				{
					// Display HoverImage if there is one.
					if (this.hoverImage != null)
					{
						this.Image = this.hoverImage;
					}
				}
				else
				{
					// Display DefaultImage if there is one.
					if (this.defaultImage != null)
					{
						this.Image = this.defaultImage;
					}
				}
			}
			else
			{
				// Display DisabledImage if there is one.
				if (this.disabledImage != null)
				{
					this.Image = this.disabledImage;
				}
			}

			base.OnEnabledChanged(e);
		}

		/// <summary>
		/// Only the left button shows the pressed picture, matching the button that clicks.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs mevent)
		{
			// Set PressedImage as the used Image.
			if ((this.pressedImage != null) && (mevent.Button == MouseButtons.Left))
			{
				this.Image = this.pressedImage;
			}

			base.OnMouseDown(mevent);
		}

		/// <summary>
		/// Release picks hover or default from the remembered mouse state, because the pointer may
		/// have left the control while held down.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs mevent)
		{
			// Determine if the Mouse is Over the Control.
			if (this.bMouseOver == true)
			{
				// Display HoverImage if there is one.
				if ((this.hoverImage != null) && (mevent.Button == MouseButtons.Left))
				{
					this.Image = this.hoverImage;
				}
			}
			else
			{
				// Display DefaultImage if there is one.
				if ((this.defaultImage != null) && (mevent.Button == MouseButtons.Left))
				{
					this.Image = this.defaultImage;
				}
			}

			base.OnMouseUp(mevent);
		}

		/// <summary>
		/// Space is the key that clicks a focused button, so it mirrors the left mouse press.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs kevent)
		{
			// Set PressedImage as the used Image.
			if ((this.pressedImage != null) && (kevent.KeyCode == Keys.Space))
			{
				this.Image = this.pressedImage;
			}

			base.OnKeyDown(kevent);
		}

		/// <summary>
		/// Same choice as mouse release, so a keyboard click ends on the picture that fits the
		/// pointer position.
		/// </summary>
		protected override void OnKeyUp(KeyEventArgs kevent)
		{
			// Determine if the Mouse is Over the Control.
			if (this.bMouseOver == true)
			{
				// Display HoverImage if there is one.
				if ((this.hoverImage != null) && (kevent.KeyCode == Keys.Space))
				{
					this.Image = this.hoverImage;
				}
			}
			else
			{
				// Display DefaultImage if there is one.
				if ((this.defaultImage != null) && (kevent.KeyCode == Keys.Space))
				{
					this.Image = this.defaultImage;
				}
			}

			base.OnKeyUp(kevent);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the default Image which is shown for the Button.
		/// </summary>
		[
		Category("Images"),
		Description("Default image which is shown for the button.")
		]
		public Image DefaultImage
		{
			get
			{
				// Return the default Image.
				return this.defaultImage;
			}
			// Setting the default replaces the shown Image at once, even when the button is
			// disabled or hovered.
			set
			{
				// Remeber the new value.
				this.defaultImage = value;

				// Show the new Image.
				this.Image = this.defaultImage;
			}
		}

		/// <summary>
		/// Gets or sets the Image which is shown when the
		/// MouseCursor hovers over the Button.
		/// </summary>
		[
		Category("Images"),
		Description("Image which is shown when the mouse cursor hovers over the button.")
		]
		public Image HoverImage
		{
			get
			{
				// Return the hover image.
				return this.hoverImage;
			}
			// Takes effect only at the next hover or release; the shown Image is not changed here.
			set
			{
				// Remember the new value.
				this.hoverImage = value;
			}
		}

		/// <summary>
		/// Gets or sets the Image which is shown when the Button is pressed.
		/// </summary>
		[
		Category("Images"),
		Description("Image which is shown when the button is pressed.")
		]
		public Image PressedImage
		{
			get
			{
				// Return the pressed image.
				return this.pressedImage;
			}
			set
			{
				// Remember the new value.
				this.pressedImage = value;
			}
		}

		/// <summary>
		/// Gets or sets the Image which is shown when the Button
		/// is disabled.
		/// </summary>
		[
		Category("Images"),
		Description("Image which is shown when the button is disabled.")
		]
		public Image DisabledImage
		{
			get
			{
				// Return the disabled image.
				return this.disabledImage;
			}
			set
			{
				// Remember the new value.
				this.disabledImage = value;
			}
		}
		#endregion

		#region Overridden methods
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
	
			base.Dispose(disposing);
		}
		#endregion

		#region Fields
		private Image defaultImage;
		private Image pressedImage;
		private Image hoverImage;
		private Image disabledImage;
		/// <summary>
		/// Kept up to date by enter and leave only; the release and enable handlers read it to pick
		/// hover or default.
		/// </summary>
		private bool bMouseOver;
		#endregion

		#region Component Designer generated code
		private System.ComponentModel.IContainer components;
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// <remarks>initializes the components.</remarks>
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ImageButton
			// 
			this.Cursor = System.Windows.Forms.Cursors.Hand;
			this.FlatAppearance.BorderSize = 0;
			this.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ResumeLayout(false);
		}
		#endregion
	}
}
