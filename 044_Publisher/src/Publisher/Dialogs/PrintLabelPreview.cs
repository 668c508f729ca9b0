using System;
using System.Drawing;
using System.Windows.Forms;

namespace Publisher.Dialogs
{
	/// <summary>
	/// Shows a label preview at full size in a window without a frame. The window takes the size
	/// of the image before it is shown, so the caller can centre it over the small preview. A
	/// click, Escape or activating another window closes it.
	/// </summary>
	public class PrintLabelPreview : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pictureBoxPreview;

		public PrintLabelPreview(Image image)
		{
			//
			// Required designer support
			//
			InitializeComponent();

			this.pictureBoxPreview.Image = image;
			if (image != null)
			{
				// An image larger than the screen is shown scaled down to fit it.
				Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;
				this.ClientSize = new Size(Math.Min(image.Width, workingArea.Width), Math.Min(image.Height, workingArea.Height));
			}
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintLabelPreview));
			this.pictureBoxPreview = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxPreview)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBoxPreview
			// 
			resources.ApplyResources(this.pictureBoxPreview, "pictureBoxPreview");
			this.pictureBoxPreview.BackColor = System.Drawing.Color.White;
			this.pictureBoxPreview.Name = "pictureBoxPreview";
			this.pictureBoxPreview.TabStop = false;
			this.pictureBoxPreview.Click += new System.EventHandler(this.pictureBoxPreview_Click);
			// 
			// PrintLabelPreview
			// 
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.pictureBoxPreview);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PrintLabelPreview";
			this.ShowInTaskbar = false;
			this.Deactivate += new System.EventHandler(this.PrintLabelPreview_Deactivate);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PrintLabelPreview_KeyDown);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxPreview)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private void pictureBoxPreview_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void PrintLabelPreview_Deactivate(object sender, EventArgs e)
		{
			Close();
		}

		private void PrintLabelPreview_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				Close();
			}
		}
	}
}
