namespace Publisher.Dialogs
{
	using PoINT.AVSDK.Attributes;
	using PoINT.AVSDK.Base;
	using Publisher.Tools;
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Edits the UDF revision and the case of the file names of a data volume. The revision
	/// decides the layout of the volume, so it can only be changed while the volume is empty.
	/// </summary>
	public class UdfOptionsDialog : System.Windows.Forms.Form
	{
		#region windows controls
		private System.Windows.Forms.Panel panelTitle;
		private System.Windows.Forms.Panel panelBottom;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label labelRevision;
		private System.Windows.Forms.ComboBox comboBoxRevision;
		private System.Windows.Forms.Label labelVolumeNotEmpty;
		private System.Windows.Forms.Label labelNames;
		private System.Windows.Forms.CheckBox checkBoxCaseSensitive;
		#endregion

		/// <summary>
		/// The revisions in the order of the combo box entries.
		/// </summary>
		private static readonly avUdfRevision[] s_revisions = new avUdfRevision[] {
			avUdfRevision.avUDF_R_Default,
			avUdfRevision.avUDF_R_1_02,
			avUdfRevision.avUDF_R_1_50,
			avUdfRevision.avUDF_R_2_00,
			avUdfRevision.avUDF_R_2_01,
			avUdfRevision.avUDF_R_2_50,
			avUdfRevision.avUDF_R_2_60 };

		/// <summary>
		/// The rules handed in; the getter starts from a copy of them, so the special options and
		/// the partition settings that this dialog does not show are kept.
		/// </summary>
		private UdfRules m_udfRules;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public UdfOptionsDialog(bool isVolumeEmpty)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			comboBoxRevision.Enabled = isVolumeEmpty;
			labelVolumeNotEmpty.Visible = !isVolumeEmpty;

			GetDefaultValues();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UdfOptionsDialog));
			this.panelTitle = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.labelTitle = new System.Windows.Forms.Label();
			this.panelBottom = new System.Windows.Forms.Panel();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOk = new System.Windows.Forms.Button();
			this.labelRevision = new System.Windows.Forms.Label();
			this.comboBoxRevision = new System.Windows.Forms.ComboBox();
			this.labelVolumeNotEmpty = new System.Windows.Forms.Label();
			this.labelNames = new System.Windows.Forms.Label();
			this.checkBoxCaseSensitive = new System.Windows.Forms.CheckBox();
			this.panelTitle.SuspendLayout();
			this.panelBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelTitle
			// 
			resources.ApplyResources(this.panelTitle, "panelTitle");
			this.panelTitle.BackColor = System.Drawing.Color.WhiteSmoke;
			this.panelTitle.Controls.Add(this.label1);
			this.panelTitle.Controls.Add(this.labelTitle);
			this.panelTitle.Name = "panelTitle";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// labelTitle
			// 
			resources.ApplyResources(this.labelTitle, "labelTitle");
			this.labelTitle.Name = "labelTitle";
			// 
			// panelBottom
			// 
			resources.ApplyResources(this.panelBottom, "panelBottom");
			this.panelBottom.BackColor = System.Drawing.Color.WhiteSmoke;
			this.panelBottom.Controls.Add(this.buttonCancel);
			this.panelBottom.Controls.Add(this.buttonOk);
			this.panelBottom.Name = "panelBottom";
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			// 
			// buttonOk
			// 
			resources.ApplyResources(this.buttonOk, "buttonOk");
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOk.Name = "buttonOk";
			// 
			// labelRevision
			// 
			resources.ApplyResources(this.labelRevision, "labelRevision");
			this.labelRevision.Name = "labelRevision";
			this.labelRevision.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
			// 
			// comboBoxRevision
			// 
			resources.ApplyResources(this.comboBoxRevision, "comboBoxRevision");
			this.comboBoxRevision.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxRevision.Items.AddRange(new object[] {
			resources.GetString("comboBoxRevision.Items"),
			resources.GetString("comboBoxRevision.Items1"),
			resources.GetString("comboBoxRevision.Items2"),
			resources.GetString("comboBoxRevision.Items3"),
			resources.GetString("comboBoxRevision.Items4"),
			resources.GetString("comboBoxRevision.Items5"),
			resources.GetString("comboBoxRevision.Items6")});
			this.comboBoxRevision.Name = "comboBoxRevision";
			// 
			// labelVolumeNotEmpty
			// 
			resources.ApplyResources(this.labelVolumeNotEmpty, "labelVolumeNotEmpty");
			this.labelVolumeNotEmpty.ForeColor = System.Drawing.Color.Gray;
			this.labelVolumeNotEmpty.Name = "labelVolumeNotEmpty";
			// 
			// labelNames
			// 
			resources.ApplyResources(this.labelNames, "labelNames");
			this.labelNames.Name = "labelNames";
			this.labelNames.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
			// 
			// checkBoxCaseSensitive
			// 
			resources.ApplyResources(this.checkBoxCaseSensitive, "checkBoxCaseSensitive");
			this.checkBoxCaseSensitive.Name = "checkBoxCaseSensitive";
			// 
			// UdfOptionsDialog
			// 
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.checkBoxCaseSensitive);
			this.Controls.Add(this.labelNames);
			this.Controls.Add(this.labelVolumeNotEmpty);
			this.Controls.Add(this.comboBoxRevision);
			this.Controls.Add(this.labelRevision);
			this.Controls.Add(this.panelBottom);
			this.Controls.Add(this.panelTitle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UdfOptionsDialog";
			this.ShowInTaskbar = false;
			this.panelTitle.ResumeLayout(false);
			this.panelBottom.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The revision the engine chooses and names as they are, the settings of new UDF rules.
		/// </summary>
		private void GetDefaultValues()
		{
			SelectRevision(avUdfRevision.avUDF_R_Default);
			checkBoxCaseSensitive.Checked = false;
		}

		private void SelectRevision(avUdfRevision revision)
		{
			// A revision that is not in the list leaves the current selection as it is.
			int index = Array.IndexOf(s_revisions, revision);
			if (index >= 0)
			{
				comboBoxRevision.SelectedIndex = index;
			}
		}

		private void OnPaint(object sender, PaintEventArgs e)
		{
			// This is an exact type match, so a class derived from Label gets no line.
			if (sender.GetType() == typeof(Label))
			{
				Label label = (Label) sender;
				StaticTools.DrawLine(e.Graphics, label.ClientRectangle);
			}
		}

		public UdfRules UDFRules
		{
			get 
			{
				// Each read builds a new object, so rules read after Cancel are never changed.
				UdfRules rules = new UdfRules();
				if (m_udfRules != null)
				{
					rules.Special = m_udfRules.Special;
					rules.PartitionType = m_udfRules.PartitionType;
					rules.PartitionFlags = m_udfRules.PartitionFlags;
					rules.PartitionParameter = m_udfRules.PartitionParameter;
				}
				rules.Revision = s_revisions[comboBoxRevision.SelectedIndex];

				if (checkBoxCaseSensitive.Checked)
				{
					rules.Special |= avUdfSpecialOptions.AV_UDF_CASE_SENSITIVE;
				}
				else
				{
					rules.Special &= ~avUdfSpecialOptions.AV_UDF_CASE_SENSITIVE;
				}

				return rules; 
			}

			set 
			{
				m_udfRules = value;
				if (value == null)
				{
					GetDefaultValues();
					return;
				}

				SelectRevision(value.Revision);
				checkBoxCaseSensitive.Checked = ((value.Special & avUdfSpecialOptions.AV_UDF_CASE_SENSITIVE) != 0);
			}
		}

		/// <summary>
		/// Revisions up to 2.01 are read by most systems; later ones and case-sensitive names may
		/// make files unreadable elsewhere. Null rules count as compatible.
		/// </summary>
		public static bool IsUdfCompatible(UdfRules udfRules)
		{
			bool ret = true;
			if (udfRules != null)
			{
				if (udfRules.Revision > avUdfRevision.avUDF_R_2_01)
				{
					ret = false;
				}
				if ((udfRules.Special & avUdfSpecialOptions.AV_UDF_CASE_SENSITIVE) != 0)
				{
					ret = false;
				}
			}
			return ret;
		}
	}
}
