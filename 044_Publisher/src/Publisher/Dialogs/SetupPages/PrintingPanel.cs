/*
 * A settings page with two printing check boxes. Its Load handler calls Reset, which reads both
 * options from the profile, keeps the read values and shows them. UpdateRegistry later compares
 * the boxes with those kept values. If Reset has not run, both kept values are still false.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Publisher.Tools;

namespace Publisher.Dialogs.SetupPages
{
	/// <summary>
	/// Summary description for PrintingPanel.
	/// </summary>
	public class PrintingPanel : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox checkBoxPrintBefore;
		private System.Windows.Forms.CheckBox checkBoxPrintAlign;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// Values read by Reset; UpdateRegistry compares the boxes with them.
		/// </summary>
		private bool m_bInitialPrintBefore;
		private bool m_bInitialPrintAlign;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public PrintingPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintingPanel));
			this.label1 = new System.Windows.Forms.Label();
			this.checkBoxPrintBefore = new System.Windows.Forms.CheckBox();
			this.checkBoxPrintAlign = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// checkBoxPrintBefore
			// 
			resources.ApplyResources(this.checkBoxPrintBefore, "checkBoxPrintBefore");
			this.checkBoxPrintBefore.Name = "checkBoxPrintBefore";
			// 
			// checkBoxPrintAlign
			// 
			resources.ApplyResources(this.checkBoxPrintAlign, "checkBoxPrintAlign");
			this.checkBoxPrintAlign.Name = "checkBoxPrintAlign";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.ForeColor = System.Drawing.Color.ForestGreen;
			this.label2.Name = "label2";
			// 
			// PrintingPanel
			// 
			this.Controls.Add(this.label2);
			this.Controls.Add(this.checkBoxPrintAlign);
			this.Controls.Add(this.checkBoxPrintBefore);
			this.Controls.Add(this.label1);
			this.Name = "PrintingPanel";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.PrintingPanel_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Reloads stored options and discards unsaved edits. Missing keys leave both options off.
		/// </summary>
		public void Reset()
		{
			m_bInitialPrintBefore = ApplicationSettings.GetProfileBool("Config.Settings", "Printing.PrintBefore", false);
			m_bInitialPrintAlign = ApplicationSettings.GetProfileBool("Config.Settings", "Printing.Align", false);

			checkBoxPrintBefore.Checked = m_bInitialPrintBefore;
			checkBoxPrintAlign.Checked = m_bInitialPrintAlign;
		}

		/// <summary>
		/// Returns true only when a box differs from the value Reset read. Edits that are undone
		/// before saving return false and write nothing.
		/// </summary>
		public bool UpdateRegistry()
		{
			// One differing box writes both. For example, PrintBefore unchanged and Align turned
			// on returns true and rewrites PrintBefore with its same value.
			bool bUpdateChanges = (m_bInitialPrintBefore != checkBoxPrintBefore.Checked);
			bUpdateChanges |= (m_bInitialPrintAlign != checkBoxPrintAlign.Checked);

			if (bUpdateChanges)
			{
				ApplicationSettings.WriteProfileValue("Config.Settings", "Printing.PrintBefore", checkBoxPrintBefore.Checked);
				ApplicationSettings.WriteProfileValue("Config.Settings", "Printing.Align", checkBoxPrintAlign.Checked);
			}

			return bUpdateChanges;
		}

		private void PrintingPanel_Load(object sender, System.EventArgs e)
		{
			Reset();
		}
	}
}
