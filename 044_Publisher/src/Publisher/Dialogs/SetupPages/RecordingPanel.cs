/*
 * Settings page with five check boxes for recording options, backed by the "Config.Settings"
 * profile section. When the control loads, Reset reads each option, keeps a copy in an m_bInitial
 * field and sets the matching check box. UpdateRegistry compares each check box against its stored
 * copy. If any differs, it writes all five values and returns true. Otherwise it writes nothing
 * and returns false. Reset has to run before UpdateRegistry, either through Load or by a direct
 * call, so the comparison has real values to work from.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Publisher.Tools;

namespace Publisher.Dialogs.SetupPages
{
	/// <summary>
	/// Summary description for RecordingPanel.
	/// </summary>
	public class RecordingPanel : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox checkBoxBurnProof;
		private System.Windows.Forms.CheckBox checkBoxSimulation;
		private System.Windows.Forms.CheckBox checkBoxVerification;
		private System.Windows.Forms.CheckBox checkBoxFastMediaCheck;
		private System.Windows.Forms.CheckBox checkBoxFullMediaCheck;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		/// <summary>
		/// These hold the values Reset read from the profile, so UpdateRegistry can tell whether
		/// the user changed anything; they stay false until Reset runs.
		/// </summary>
		private bool m_bInitialBurnProof;
		private bool m_bInitialSimulate;
		private bool m_bInitialVerify;
		private bool m_bInitialFastMediaCheck;
		private bool m_bInitialFullMediaCheck;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public RecordingPanel()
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecordingPanel));
			this.label1 = new System.Windows.Forms.Label();
			this.checkBoxBurnProof = new System.Windows.Forms.CheckBox();
			this.checkBoxSimulation = new System.Windows.Forms.CheckBox();
			this.checkBoxVerification = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.checkBoxFastMediaCheck = new System.Windows.Forms.CheckBox();
			this.checkBoxFullMediaCheck = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// checkBoxBurnProof
			// 
			resources.ApplyResources(this.checkBoxBurnProof, "checkBoxBurnProof");
			this.checkBoxBurnProof.Name = "checkBoxBurnProof";
			// 
			// checkBoxSimulation
			// 
			resources.ApplyResources(this.checkBoxSimulation, "checkBoxSimulation");
			this.checkBoxSimulation.Name = "checkBoxSimulation";
			// 
			// checkBoxVerification
			// 
			resources.ApplyResources(this.checkBoxVerification, "checkBoxVerification");
			this.checkBoxVerification.Name = "checkBoxVerification";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.ForeColor = System.Drawing.Color.ForestGreen;
			this.label2.Name = "label2";
			// 
			// label3
			// 
			this.label3.ForeColor = System.Drawing.Color.ForestGreen;
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// checkBoxFastMediaCheck
			// 
			resources.ApplyResources(this.checkBoxFastMediaCheck, "checkBoxFastMediaCheck");
			this.checkBoxFastMediaCheck.Name = "checkBoxFastMediaCheck";
			// 
			// checkBoxFullMediaCheck
			// 
			resources.ApplyResources(this.checkBoxFullMediaCheck, "checkBoxFullMediaCheck");
			this.checkBoxFullMediaCheck.Name = "checkBoxFullMediaCheck";
			// 
			// RecordingPanel
			// 
			this.Controls.Add(this.checkBoxFullMediaCheck);
			this.Controls.Add(this.checkBoxFastMediaCheck);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.checkBoxVerification);
			this.Controls.Add(this.checkBoxSimulation);
			this.Controls.Add(this.checkBoxBurnProof);
			this.Controls.Add(this.label1);
			this.Name = "RecordingPanel";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.RecordingPanel_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public void Reset()
		{
			m_bInitialBurnProof = ApplicationSettings.GetProfileBool("Config.Settings", "RecordingOptions.BurnProof", true);
			m_bInitialSimulate	= ApplicationSettings.GetProfileBool("Config.Settings", "RecordingOptions.Simulate", false);
			m_bInitialVerify	= ApplicationSettings.GetProfileBool("Config.Settings", "RecordingOptions.Verification", true);
			m_bInitialFastMediaCheck = ApplicationSettings.GetProfileBool("Config.Settings", "RecordingOptions.FastMediaCheck", false);
			m_bInitialFullMediaCheck = ApplicationSettings.GetProfileBool("Config.Settings", "RecordingOptions.FullMediaCheck", false);

			// After this step every check box matches its stored copy, so calling UpdateRegistry
			// straight away returns false and writes nothing.
			checkBoxBurnProof.Checked	=	m_bInitialBurnProof;
			checkBoxSimulation.Checked	=	m_bInitialSimulate;
			checkBoxVerification.Checked =	m_bInitialVerify;
			checkBoxFastMediaCheck.Checked = m_bInitialFastMediaCheck;
			checkBoxFullMediaCheck.Checked = m_bInitialFullMediaCheck;
		}

		public bool UpdateRegistry()
		{
			// Example: BurnProof is read as true and the user unchecks it, so this comparison
			// gives true and all five keys are written below, even though only one changed.
			bool bUpdateChanges = (m_bInitialBurnProof != checkBoxBurnProof.Checked);
			bUpdateChanges |= (m_bInitialSimulate != checkBoxSimulation.Checked);
			bUpdateChanges |= (m_bInitialVerify != checkBoxVerification.Checked);
			bUpdateChanges |= (m_bInitialFastMediaCheck != checkBoxFastMediaCheck.Checked);
			bUpdateChanges |= (m_bInitialFullMediaCheck != checkBoxFullMediaCheck.Checked);

			// Writing is all or nothing: either all five keys are written or none of them are.
			if (bUpdateChanges)
			{
				ApplicationSettings.WriteProfileValue("Config.Settings", "RecordingOptions.BurnProof",		checkBoxBurnProof.Checked);
				ApplicationSettings.WriteProfileValue("Config.Settings", "RecordingOptions.Simulate",		checkBoxSimulation.Checked);
				ApplicationSettings.WriteProfileValue("Config.Settings", "RecordingOptions.Verification",	checkBoxVerification.Checked);
				ApplicationSettings.WriteProfileValue("Config.Settings", "RecordingOptions.FastMediaCheck", checkBoxFastMediaCheck.Checked);
				ApplicationSettings.WriteProfileValue("Config.Settings", "RecordingOptions.FullMediaCheck", checkBoxFullMediaCheck.Checked);
			}

			return bUpdateChanges;
		}

		/// <summary>
		/// Calling Reset again later reloads the profile and overwrites any unsaved changes in the
		/// check boxes.
		/// </summary>
		private void RecordingPanel_Load(object sender, System.EventArgs e)
		{
			Reset();
		}
	}
}
