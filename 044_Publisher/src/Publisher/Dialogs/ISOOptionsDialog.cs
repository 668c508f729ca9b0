/*
 * Shows a modal dialog for ISO 9660 file-system options (level, character set, trailing dot, file
 * version numbers, directory depth) and converts those choices to and from an ISO9660Rules object.
 * The constructor builds the controls and then fills them from stored application settings.
 * Callers can overwrite the controls by assigning ISO9660Rules, and read them back as a fresh
 * rules object after the OK or Cancel button closes the dialog. The static IsLevel1Compatible
 * check tells whether a rules object holds only the strict Level 1 choices.
 */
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
	/// Summary description for ISOOptionsDialog.
	/// </summary>
	public class ISOOptionsDialog : System.Windows.Forms.Form
	{
		#region windows controls
		private System.Windows.Forms.Panel panelTitle;
		private System.Windows.Forms.Panel panelBottom;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label labelCharSet;
		private System.Windows.Forms.Label labelLength;
		private System.Windows.Forms.RadioButton radioButtonISO;
		private System.Windows.Forms.RadioButton radioButtonMSDOS;
		private System.Windows.Forms.RadioButton radioButtonASCII;
		private System.Windows.Forms.CheckBox checkBoxNoTrailingDot;
		private System.Windows.Forms.CheckBox checkBoxNoFileVersionNo;
		/// <summary>
		/// WinForms makes radio buttons exclusive per parent container, so the two level buttons
		/// and the three character-set buttons sit in separate panels and can each hold one
		/// selection.
		/// </summary>
		private System.Windows.Forms.Panel panelGroup1;
		private System.Windows.Forms.Panel panelGroup2;
		private System.Windows.Forms.RadioButton radioButtonLevel1;
		private System.Windows.Forms.RadioButton radioButtonLevel2;
		private System.Windows.Forms.Label labelRestrictions;
		private System.Windows.Forms.CheckBox checkBoxUnlimitedDirDepth;
		#endregion

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ISOOptionsDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Must run after InitializeComponent, because it writes to controls that only exist
			// once the designer code has created them.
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ISOOptionsDialog));
			this.panelTitle = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.labelTitle = new System.Windows.Forms.Label();
			this.panelBottom = new System.Windows.Forms.Panel();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOk = new System.Windows.Forms.Button();
			this.labelLength = new System.Windows.Forms.Label();
			this.radioButtonLevel1 = new System.Windows.Forms.RadioButton();
			this.radioButtonLevel2 = new System.Windows.Forms.RadioButton();
			this.labelCharSet = new System.Windows.Forms.Label();
			this.radioButtonISO = new System.Windows.Forms.RadioButton();
			this.radioButtonMSDOS = new System.Windows.Forms.RadioButton();
			this.radioButtonASCII = new System.Windows.Forms.RadioButton();
			this.checkBoxNoTrailingDot = new System.Windows.Forms.CheckBox();
			this.checkBoxNoFileVersionNo = new System.Windows.Forms.CheckBox();
			this.panelGroup1 = new System.Windows.Forms.Panel();
			this.panelGroup2 = new System.Windows.Forms.Panel();
			this.labelRestrictions = new System.Windows.Forms.Label();
			this.checkBoxUnlimitedDirDepth = new System.Windows.Forms.CheckBox();
			this.panelTitle.SuspendLayout();
			this.panelBottom.SuspendLayout();
			this.panelGroup1.SuspendLayout();
			this.panelGroup2.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelTitle
			// 
			this.panelTitle.AccessibleDescription = null;
			this.panelTitle.AccessibleName = null;
			resources.ApplyResources(this.panelTitle, "panelTitle");
			this.panelTitle.BackColor = System.Drawing.Color.WhiteSmoke;
			this.panelTitle.BackgroundImage = null;
			this.panelTitle.Controls.Add(this.label1);
			this.panelTitle.Controls.Add(this.labelTitle);
			this.panelTitle.Font = null;
			this.panelTitle.Name = "panelTitle";
			// 
			// label1
			// 
			this.label1.AccessibleDescription = null;
			this.label1.AccessibleName = null;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Font = null;
			this.label1.Name = "label1";
			// 
			// labelTitle
			// 
			this.labelTitle.AccessibleDescription = null;
			this.labelTitle.AccessibleName = null;
			resources.ApplyResources(this.labelTitle, "labelTitle");
			this.labelTitle.Name = "labelTitle";
			// 
			// panelBottom
			// 
			this.panelBottom.AccessibleDescription = null;
			this.panelBottom.AccessibleName = null;
			resources.ApplyResources(this.panelBottom, "panelBottom");
			this.panelBottom.BackColor = System.Drawing.Color.WhiteSmoke;
			this.panelBottom.BackgroundImage = null;
			this.panelBottom.Controls.Add(this.buttonCancel);
			this.panelBottom.Controls.Add(this.buttonOk);
			this.panelBottom.Font = null;
			this.panelBottom.Name = "panelBottom";
			// 
			// buttonCancel
			// 
			this.buttonCancel.AccessibleDescription = null;
			this.buttonCancel.AccessibleName = null;
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.BackgroundImage = null;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Font = null;
			this.buttonCancel.Name = "buttonCancel";
			// 
			// buttonOk
			// 
			this.buttonOk.AccessibleDescription = null;
			this.buttonOk.AccessibleName = null;
			resources.ApplyResources(this.buttonOk, "buttonOk");
			this.buttonOk.BackgroundImage = null;
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOk.Font = null;
			this.buttonOk.Name = "buttonOk";
			// 
			// labelLength
			// 
			this.labelLength.AccessibleDescription = null;
			this.labelLength.AccessibleName = null;
			resources.ApplyResources(this.labelLength, "labelLength");
			this.labelLength.Font = null;
			this.labelLength.Name = "labelLength";
			this.labelLength.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
			// 
			// radioButtonLevel1
			// 
			this.radioButtonLevel1.AccessibleDescription = null;
			this.radioButtonLevel1.AccessibleName = null;
			resources.ApplyResources(this.radioButtonLevel1, "radioButtonLevel1");
			this.radioButtonLevel1.BackgroundImage = null;
			this.radioButtonLevel1.Checked = true;
			this.radioButtonLevel1.Font = null;
			this.radioButtonLevel1.Name = "radioButtonLevel1";
			this.radioButtonLevel1.TabStop = true;
			// 
			// radioButtonLevel2
			// 
			this.radioButtonLevel2.AccessibleDescription = null;
			this.radioButtonLevel2.AccessibleName = null;
			resources.ApplyResources(this.radioButtonLevel2, "radioButtonLevel2");
			this.radioButtonLevel2.BackgroundImage = null;
			this.radioButtonLevel2.Font = null;
			this.radioButtonLevel2.Name = "radioButtonLevel2";
			this.radioButtonLevel2.TabStop = true;
			// 
			// labelCharSet
			// 
			this.labelCharSet.AccessibleDescription = null;
			this.labelCharSet.AccessibleName = null;
			resources.ApplyResources(this.labelCharSet, "labelCharSet");
			this.labelCharSet.Font = null;
			this.labelCharSet.Name = "labelCharSet";
			this.labelCharSet.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
			// 
			// radioButtonISO
			// 
			this.radioButtonISO.AccessibleDescription = null;
			this.radioButtonISO.AccessibleName = null;
			resources.ApplyResources(this.radioButtonISO, "radioButtonISO");
			this.radioButtonISO.BackgroundImage = null;
			this.radioButtonISO.Checked = true;
			this.radioButtonISO.Font = null;
			this.radioButtonISO.Name = "radioButtonISO";
			this.radioButtonISO.TabStop = true;
			// 
			// radioButtonMSDOS
			// 
			this.radioButtonMSDOS.AccessibleDescription = null;
			this.radioButtonMSDOS.AccessibleName = null;
			resources.ApplyResources(this.radioButtonMSDOS, "radioButtonMSDOS");
			this.radioButtonMSDOS.BackgroundImage = null;
			this.radioButtonMSDOS.Font = null;
			this.radioButtonMSDOS.Name = "radioButtonMSDOS";
			this.radioButtonMSDOS.TabStop = true;
			// 
			// radioButtonASCII
			// 
			this.radioButtonASCII.AccessibleDescription = null;
			this.radioButtonASCII.AccessibleName = null;
			resources.ApplyResources(this.radioButtonASCII, "radioButtonASCII");
			this.radioButtonASCII.BackgroundImage = null;
			this.radioButtonASCII.Font = null;
			this.radioButtonASCII.Name = "radioButtonASCII";
			this.radioButtonASCII.TabStop = true;
			// 
			// checkBoxNoTrailingDot
			// 
			this.checkBoxNoTrailingDot.AccessibleDescription = null;
			this.checkBoxNoTrailingDot.AccessibleName = null;
			resources.ApplyResources(this.checkBoxNoTrailingDot, "checkBoxNoTrailingDot");
			this.checkBoxNoTrailingDot.BackgroundImage = null;
			this.checkBoxNoTrailingDot.Font = null;
			this.checkBoxNoTrailingDot.Name = "checkBoxNoTrailingDot";
			// 
			// checkBoxNoFileVersionNo
			// 
			this.checkBoxNoFileVersionNo.AccessibleDescription = null;
			this.checkBoxNoFileVersionNo.AccessibleName = null;
			resources.ApplyResources(this.checkBoxNoFileVersionNo, "checkBoxNoFileVersionNo");
			this.checkBoxNoFileVersionNo.BackgroundImage = null;
			this.checkBoxNoFileVersionNo.Font = null;
			this.checkBoxNoFileVersionNo.Name = "checkBoxNoFileVersionNo";
			// 
			// panelGroup1
			// 
			this.panelGroup1.AccessibleDescription = null;
			this.panelGroup1.AccessibleName = null;
			resources.ApplyResources(this.panelGroup1, "panelGroup1");
			this.panelGroup1.BackgroundImage = null;
			this.panelGroup1.Controls.Add(this.radioButtonLevel1);
			this.panelGroup1.Controls.Add(this.radioButtonLevel2);
			this.panelGroup1.Font = null;
			this.panelGroup1.Name = "panelGroup1";
			// 
			// panelGroup2
			// 
			this.panelGroup2.AccessibleDescription = null;
			this.panelGroup2.AccessibleName = null;
			resources.ApplyResources(this.panelGroup2, "panelGroup2");
			this.panelGroup2.BackgroundImage = null;
			this.panelGroup2.Controls.Add(this.radioButtonISO);
			this.panelGroup2.Controls.Add(this.radioButtonMSDOS);
			this.panelGroup2.Controls.Add(this.radioButtonASCII);
			this.panelGroup2.Font = null;
			this.panelGroup2.Name = "panelGroup2";
			// 
			// labelRestrictions
			// 
			this.labelRestrictions.AccessibleDescription = null;
			this.labelRestrictions.AccessibleName = null;
			resources.ApplyResources(this.labelRestrictions, "labelRestrictions");
			this.labelRestrictions.BackColor = System.Drawing.Color.White;
			this.labelRestrictions.Font = null;
			this.labelRestrictions.Name = "labelRestrictions";
			this.labelRestrictions.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
			// 
			// checkBoxUnlimitedDirDepth
			// 
			this.checkBoxUnlimitedDirDepth.AccessibleDescription = null;
			this.checkBoxUnlimitedDirDepth.AccessibleName = null;
			resources.ApplyResources(this.checkBoxUnlimitedDirDepth, "checkBoxUnlimitedDirDepth");
			this.checkBoxUnlimitedDirDepth.BackgroundImage = null;
			this.checkBoxUnlimitedDirDepth.Font = null;
			this.checkBoxUnlimitedDirDepth.Name = "checkBoxUnlimitedDirDepth";
			// 
			// ISOOptionsDialog
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.White;
			this.BackgroundImage = null;
			this.Controls.Add(this.checkBoxUnlimitedDirDepth);
			this.Controls.Add(this.panelGroup2);
			this.Controls.Add(this.panelGroup1);
			this.Controls.Add(this.checkBoxNoFileVersionNo);
			this.Controls.Add(this.checkBoxNoTrailingDot);
			this.Controls.Add(this.labelRestrictions);
			this.Controls.Add(this.labelCharSet);
			this.Controls.Add(this.labelLength);
			this.Controls.Add(this.panelBottom);
			this.Controls.Add(this.panelTitle);
			this.Font = null;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ISOOptionsDialog";
			this.ShowInTaskbar = false;
			this.panelTitle.ResumeLayout(false);
			this.panelBottom.ResumeLayout(false);
			this.panelGroup1.ResumeLayout(false);
			this.panelGroup2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void GetDefaultValues()
		{
			avIso9660CharSet eCharSet = avIso9660CharSet.avISO_CS_STRICT;
			// The stored integer is cast straight to the enum. A value that matches none of the
			// three branches below leaves the character-set radios as they were; at construction
			// that is the designer's ISO selection.
			eCharSet = (avIso9660CharSet) ApplicationSettings.GetProfileInt(
				"Config.Settings",
				"ISO9660Options.CharSet",
				(int) eCharSet);

			bool bLevel1 = ApplicationSettings.GetProfileBool(
				"Config.Settings",
				"ISO9660Options.Level1",
				true); //DEFAULT

			bool bNoTrailingDot = ApplicationSettings.GetProfileBool(
				"Config.Settings",
				"ISO9660Options.NoTrailingDot",
				false); //DEFAULT

			bool bNoFileVersionNumber = ApplicationSettings.GetProfileBool(
				"Config.Settings",
				"ISO9660Options.NoFileVersionNumber",
				false); //DEFAULT

			bool bUnlimitedDirDepth = ApplicationSettings.GetProfileBool(
				"Config.Settings",
				"ISO9660Options.DisableDirLimit",
				false); //DEFAULT


			// Both level buttons are set explicitly, so the result does not depend on which one
			// was checked before.
			radioButtonLevel1.Checked = bLevel1;
			radioButtonLevel2.Checked = !bLevel1;

			if (eCharSet == avIso9660CharSet.avISO_CS_ASCII) 
			{
				radioButtonASCII.Checked = true;
			} 
			else if (eCharSet == avIso9660CharSet.avISO_CS_STRICT) 
			{
				radioButtonISO.Checked = true;
			} 
			else if (eCharSet == avIso9660CharSet.avISO_CS_MSDOS) 
			{
				radioButtonMSDOS.Checked = true;
			}

			checkBoxNoTrailingDot.Checked = bNoTrailingDot;
			checkBoxNoFileVersionNo.Checked = bNoFileVersionNumber;
			checkBoxUnlimitedDirDepth.Checked = bUnlimitedDirDepth;
		}

		private void OnPaint(object sender, PaintEventArgs e)
		{
			// This is an exact type comparison, so a subclass of Label would not get the line. The
			// handler is attached to the length, character-set and restrictions labels.
			if (sender.GetType() == typeof(Label))
			{
				Label label = (Label) sender;
				StaticTools.DrawLine(e.Graphics, label.ClientRectangle);
			}
		}

		public ISO9660Rules ISO9660Rules
		{
			get 
			{
				// Each read builds a new object from the current control state; Special starts
				// from whatever the ISO9660Rules constructor gives, and only the two omit bits are
				// set or cleared.
				ISO9660Rules rules = new ISO9660Rules();
				if (radioButtonLevel2.Checked)
				{
					rules.Level = avIso9660Level.avISO_L_2;
				}
				else
				{
					rules.Level = avIso9660Level.avISO_L_1;
				}

				// If no character-set radio is checked, CharSet is not assigned here.
				if (radioButtonASCII.Checked)
				{
					rules.CharSet = avIso9660CharSet.avISO_CS_ASCII;
				} 
				else if (radioButtonISO.Checked)
				{
					rules.CharSet = avIso9660CharSet.avISO_CS_STRICT;
				} 
				else if (radioButtonMSDOS.Checked)
				{
					rules.CharSet = avIso9660CharSet.avISO_CS_MSDOS;
				}

				if (checkBoxNoTrailingDot.Checked)
				{
					rules.Special |= avISOSpecialOptions.AV_ISO_OMIT_DOT;
				}
				else
				{
					rules.Special &= ~avISOSpecialOptions.AV_ISO_OMIT_DOT;
				}

				if (checkBoxNoFileVersionNo.Checked)
				{
					rules.Special |= avISOSpecialOptions.AV_ISO_OMIT_VERSION;
				}
				else
				{
					rules.Special &= ~avISOSpecialOptions.AV_ISO_OMIT_VERSION;
				}

				// Unlimited depth is expressed as UInt32.MaxValue and the limited case as 0.
				if (checkBoxUnlimitedDirDepth.Checked)
				{
					rules.MaxDirLevel = UInt32.MaxValue;
				}
				else
				{
					rules.MaxDirLevel = 0;
				}
			
				return rules; 
			}

			set 
			{
				if (value == null)
				{
					// A null assignment reloads the stored settings instead of clearing the
					// controls.
					GetDefaultValues();
					return;
				}

				radioButtonLevel2.Checked = (value.Level == avIso9660Level.avISO_L_2);
				radioButtonLevel1.Checked = !radioButtonLevel2.Checked;

				switch(value.CharSet)
				{
					case avIso9660CharSet.avISO_CS_ASCII:
						radioButtonASCII.Checked = true;
						break;
					case avIso9660CharSet.avISO_CS_STRICT:
						radioButtonISO.Checked = true;
						break;
					case avIso9660CharSet.avISO_CS_MSDOS:
						radioButtonMSDOS.Checked = true;
						break;
					// Any character set not handled above falls back to the strict ISO selection.
					default:
						radioButtonISO.Checked = true;
						break;
				}

				checkBoxNoTrailingDot.Checked = ((value.Special & avISOSpecialOptions.AV_ISO_OMIT_DOT) != 0);
				checkBoxNoFileVersionNo.Checked = ((value.Special & avISOSpecialOptions.AV_ISO_OMIT_VERSION) != 0);
				// Any depth above 9 counts as unlimited. For example, 10 checks the box and reads
				// back as UInt32.MaxValue, while 9 leaves it unchecked and reads back as 0.
				checkBoxUnlimitedDirDepth.Checked = (value.MaxDirLevel > 9);
			}
		}

		public static bool IsLevel1Compatible(ISO9660Rules isoRules)
		{
			// A null rules object counts as compatible.
			bool ret = true;
			if (isoRules != null)
			{
				if (isoRules.Level != avIso9660Level.avISO_L_1)
				{
					ret = false;
				}
				if (isoRules.CharSet != avIso9660CharSet.avISO_CS_STRICT)
				{
					ret = false;
				}
				// For example, rules read from the dialog with Level 1, ISO and no boxes checked
				// pass. Checking any one box fails the test, because it sets an omit bit or makes
				// MaxDirLevel UInt32.MaxValue.
				ret &= ((isoRules.Special & avISOSpecialOptions.AV_ISO_OMIT_DOT) == 0 &&
						(isoRules.Special & avISOSpecialOptions.AV_ISO_OMIT_VERSION) == 0 &&
						(isoRules.MaxDirLevel == 0));
			}
			return ret;
		}
	}
}
