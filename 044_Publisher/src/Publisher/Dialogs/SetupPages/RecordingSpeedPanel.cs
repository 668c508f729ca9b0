/*
 * Settings page with four drop-down lists, one each for CD, DVD, BD and HDDVD. When the control
 * loads, Reset calls Set on each list with the matching DataMode. UpdateRegistry writes the int
 * Tag of each list's selected TagItem<int> under a "Data." key in "Config.Settings". It returns
 * whether the user has committed a selection in any list during the control's lifetime.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Publisher.Common;
using Publisher.Tools;

namespace Publisher.Dialogs.SetupPages
{
	/// <summary>
	/// Summary description for RecordingSpeedPanel.
	/// </summary>
	public class RecordingSpeedPanel : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox comboBoxCD;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox comboBoxDVD;
		private System.Windows.Forms.ComboBox comboBoxBD;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.ComboBox comboBoxHDDVD;
		private System.Windows.Forms.Label label7;
		/// <summary>
		/// Only the SelectionChangeCommitted handler sets this flag, and nothing here clears it,
		/// Reset included, so once it is true it stays true.
		/// </summary>
		private bool m_bUpdateRequired;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public RecordingSpeedPanel()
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecordingSpeedPanel));
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.comboBoxCD = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.comboBoxDVD = new System.Windows.Forms.ComboBox();
			this.comboBoxBD = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.comboBoxHDDVD = new System.Windows.Forms.ComboBox();
			this.label7 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// comboBoxCD
			// 
			resources.ApplyResources(this.comboBoxCD, "comboBoxCD");
			this.comboBoxCD.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxCD.Name = "comboBoxCD";
			this.comboBoxCD.SelectionChangeCommitted += new System.EventHandler(this.comboBox_SelectionChangeCommitted);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// comboBoxDVD
			// 
			resources.ApplyResources(this.comboBoxDVD, "comboBoxDVD");
			this.comboBoxDVD.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxDVD.Name = "comboBoxDVD";
			this.comboBoxDVD.SelectionChangeCommitted += new System.EventHandler(this.comboBox_SelectionChangeCommitted);
			// 
			// comboBoxBD
			// 
			resources.ApplyResources(this.comboBoxBD, "comboBoxBD");
			this.comboBoxBD.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxBD.Name = "comboBoxBD";
			this.comboBoxBD.SelectionChangeCommitted += new System.EventHandler(this.comboBox_SelectionChangeCommitted);
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.ForeColor = System.Drawing.Color.ForestGreen;
			this.label4.Name = "label4";
			// 
			// label6
			// 
			this.label6.ForeColor = System.Drawing.Color.ForestGreen;
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// comboBoxHDDVD
			// 
			resources.ApplyResources(this.comboBoxHDDVD, "comboBoxHDDVD");
			this.comboBoxHDDVD.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxHDDVD.Name = "comboBoxHDDVD";
			this.comboBoxHDDVD.SelectionChangeCommitted += new System.EventHandler(this.comboBox_SelectionChangeCommitted);
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// RecordingSpeedPanel
			// 
			this.Controls.Add(this.comboBoxHDDVD);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.comboBoxBD);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.comboBoxDVD);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.comboBoxCD);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Name = "RecordingSpeedPanel";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.RecordingSpeedPanel_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public void Reset()
		{
			comboBoxCD.Set(DataMode.CD);
			comboBoxDVD.Set(DataMode.DVD);
			comboBoxBD.Set(DataMode.BD);
			comboBoxHDDVD.Set(DataMode.HDDVD);
		}

		public bool UpdateRegistry()
		{
			// A list with no selection is skipped, and its key stays as it was. The cast assumes
			// every item is a TagItem<int>.
			if (comboBoxCD.SelectedIndex != -1 && comboBoxCD.SelectedItem != null)
			{
				TagItem<int> option = (TagItem<int>)comboBoxCD.SelectedItem;
				ApplicationSettings.WriteProfileValue("Config.Settings", "Data.CD", option.Tag);
			}

			if (comboBoxDVD.SelectedIndex != -1 && comboBoxDVD.SelectedItem != null)
			{
				TagItem<int> option = (TagItem<int>)comboBoxDVD.SelectedItem;
				ApplicationSettings.WriteProfileValue("Config.Settings", "Data.DVD", option.Tag);
			}

			if (comboBoxBD.SelectedIndex != -1 && comboBoxBD.SelectedItem != null)
			{
				TagItem<int> option = (TagItem<int>)comboBoxBD.SelectedItem;
				ApplicationSettings.WriteProfileValue("Config.Settings", "Data.BD", option.Tag);
			}

			if (comboBoxHDDVD.SelectedIndex != -1 && comboBoxHDDVD.SelectedItem != null)
			{
				TagItem<int> option = (TagItem<int>)comboBoxHDDVD.SelectedItem;
				ApplicationSettings.WriteProfileValue("Config.Settings", "Data.HDDVD", option.Tag);
			}

			// The return value does not depend on the writes above: every list that has a
			// selection is written whether or not it changed, while this flag tracks only user
			// commits.
			return m_bUpdateRequired;
		}

		private void RecordingSpeedPanel_Load(object sender, System.EventArgs e)
		{
			Reset();	
		}

		/// <summary>
		/// WinForms raises SelectionChangeCommitted for user choices, not for programmatic changes,
		/// so the selections Reset makes do not set the flag.
		/// </summary>
		private void comboBox_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			m_bUpdateRequired = true;
		}
	}
}
