/*
 * Shows the wizard's welcome page. Its label texts come from resources as format strings, and each
 * one is filled with the product name. One label also draws its own text with a brush of its fore
 * color.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Publisher.Wizards.Base;

namespace Publisher.Wizards.Pages
{
	public class WelcomePage : WizardPageBase
	{
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label1;
        private Container components;
        public WelcomePage(uint id)
            : base(id)
        {
            InitializeComponent();

            // Must run after InitializeComponent, which loads the texts holding the {0}
            // placeholder; a text without the placeholder stays unchanged.
            this.label1.Text = String.Format(this.label1.Text, Program.ProductName);
            this.label3.Text = String.Format(this.label3.Text, Program.ProductName);
            this.label4.Text = String.Format(this.label4.Text, Program.ProductName);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WelcomePage));
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.RoyalBlue;
            this.label2.Name = "label2";
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Cursor = System.Windows.Forms.Cursors.Default;
            this.label3.Font = null;
            this.label3.Name = "label3";
            this.label3.Paint += new System.Windows.Forms.PaintEventHandler(this.label3_Paint);
            // 
            // label4
            // 
            this.label4.AccessibleDescription = null;
            this.label4.AccessibleName = null;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Font = null;
            this.label4.Name = "label4";
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.RoyalBlue;
            this.label1.Name = "label1";
            // 
            // WelcomePage
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Font = null;
            this.Name = "WelcomePage";
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Draws the label text again at the label's Location point, using the label's own font and
        /// fore color.
        /// </summary>
        private void label3_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Label theSender = (Label)sender;
            // The using block disposes the brush after each paint.
            using (SolidBrush brush = new SolidBrush(theSender.ForeColor))
            {
                g.DrawString(theSender.Text,
                             theSender.Font,
                             brush,
                             theSender.Location);
            }
        }
	}
}
