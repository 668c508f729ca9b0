/*
 * Provides a wizard page that lists server names and lets the user pick one. A caller fills the
 * list through SetServerList, which strips leading backslashes and tries to keep the previous
 * selection. SelectedServer then reads the chosen name, and the Next button depends on there being
 * a selection.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Publisher.Wizards.Base;

namespace Publisher.Wizards.Pages
{
	public class ServerSelectPage : WizardPageBase
	{
        private ListBox listBox1;
        private Label label1;
        private Label label4;
        private System.ComponentModel.IContainer components;
        public ServerSelectPage(uint id)
            : base(id)
        {
            InitializeComponent();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerSelectPage));
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.AccessibleDescription = null;
            this.listBox1.AccessibleName = null;
            resources.ApplyResources(this.listBox1, "listBox1");
            this.listBox1.BackgroundImage = null;
            this.listBox1.Font = null;
            this.listBox1.Name = "listBox1";
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.RoyalBlue;
            this.label1.Name = "label1";
            // 
            // label4
            // 
            this.label4.AccessibleDescription = null;
            this.label4.AccessibleName = null;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Font = null;
            this.label4.Name = "label4";
            // 
            // ServerSelectPage
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.listBox1);
            this.Font = null;
            this.Name = "ServerSelectPage";
            this.ResumeLayout(false);
        }
		
		#region properties

		/// <summary>
		/// Returns null when nothing is selected.
		/// </summary>
		public string SelectedServer
		{
			get
			{
				return listBox1.SelectedItem as string;
			}
        }

		#endregion
		#region IWizardPage members
		#region methods
		/// <summary>
		/// SetServerList selects an entry whenever the list is non-empty, so this is false only for
		/// an empty list or a cleared selection.
		/// </summary>
		public override bool EnableNextButton()
		{
			return this.listBox1.Items.Count > 0 && this.listBox1.SelectedItem != null;
		}

        public void SetServerList(string[] serverList)
        {
            // Saved before clearing; items are strings, so the old name is matched again by value.
            object selectedItem = this.listBox1.SelectedItem;

            this.listBox1.Items.Clear();
            if (serverList != null)
            {
                foreach (string s in serverList)
                {
                    // TrimStart removes every leading backslash, so \\HOST becomes HOST.
                    this.listBox1.Items.Add(s.TrimStart(new char[] { '\\' }));
                }
            }
            if (this.listBox1.Items.Count > 0)
            {
                // If the old name is gone, no item is selected, and the first entry is chosen
                // instead.
                this.listBox1.SelectedItem = selectedItem;
                if (this.listBox1.SelectedItem == null)
                {
                    this.listBox1.SelectedIndex = 0;
                }
            }
        }
		#endregion
		#endregion
	}
}
