using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using PoINT.DORRODOR;

namespace Publisher.Dialogs.SetupPages
{
	/// <summary>
	/// Summary description for LanguagePanel.
	/// </summary>
	public class LanguagePanel : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox comboBoxLanguage;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// The language read by Reset; the combo box lists the languages in the order of
		/// SupportedLanguages, so its index is the value.
		/// </summary>
		private SupportedLanguages m_initialLanguage;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public LanguagePanel()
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LanguagePanel));
			this.label1 = new System.Windows.Forms.Label();
			this.comboBoxLanguage = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// comboBoxLanguage
			// 
			resources.ApplyResources(this.comboBoxLanguage, "comboBoxLanguage");
			this.comboBoxLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxLanguage.Items.AddRange(new object[] {
            resources.GetString("comboBoxLanguage.Items"),
            resources.GetString("comboBoxLanguage.Items1"),
            resources.GetString("comboBoxLanguage.Items2"),
            resources.GetString("comboBoxLanguage.Items3")});
			this.comboBoxLanguage.Name = "comboBoxLanguage";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.ForeColor = System.Drawing.Color.ForestGreen;
			this.label2.Name = "label2";
			// 
			// LanguagePanel
			// 
			this.Controls.Add(this.label2);
			this.Controls.Add(this.comboBoxLanguage);
			this.Controls.Add(this.label1);
			this.Name = "LanguagePanel";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.LanguagePanel_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Selects the language stored in the registry (English when none is stored).
		/// </summary>
		public void Reset()
		{
			m_initialLanguage = LanguageManagement.GetLanguageFromRegistry();
			comboBoxLanguage.SelectedIndex = (int)m_initialLanguage;
		}

		/// <summary>
		/// Stores another language for the current user; it applies from the next start.
		/// </summary>
		public bool UpdateRegistry()
		{
			bool bUpdateChanges = comboBoxLanguage.SelectedIndex != -1 && (SupportedLanguages)comboBoxLanguage.SelectedIndex != m_initialLanguage;

			if (bUpdateChanges)
			{
				LanguageManagement.WriteLanguageToRegistry((SupportedLanguages)comboBoxLanguage.SelectedIndex);
			}

			return bUpdateChanges;
		}

		private void LanguagePanel_Load(object sender, System.EventArgs e)
		{
			Reset();
		}
	}
}
