/*
 * Loads the label index settings (folders, file types and update interval) from the application
 * settings into the dialog's controls, and on OK writes back only the values that differ. The
 * folder list and file types are kept as semicolon-separated strings in one normalised form.
 * ReadSettings records that form at load time, and buttonOk_Click builds the same form again, so
 * the two strings compare equal when nothing was changed. Modified is set only by folder or
 * file-type changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Publisher.Tools;

namespace Publisher.Dialogs
{
	/// <summary>
	/// Edits what the label index covers: the label folders, the file types and how often the
	/// index is brought up to date. The settings are written when the dialog is closed with OK.
	/// </summary>
	public class LabelPoolSetup : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panelTitle;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label labelFolders;
		private System.Windows.Forms.ListBox listBoxFolders;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Button buttonRemove;
		private System.Windows.Forms.Label labelExtensions;
		private System.Windows.Forms.TextBox textBoxExtensions;
		private System.Windows.Forms.Label labelExtensionsHint;
		private System.Windows.Forms.Label labelInterval;
		private System.Windows.Forms.Label labelUpdateEvery;
		private System.Windows.Forms.NumericUpDown numericUpDownInterval;
		private System.Windows.Forms.Label labelMinutes;
		private System.Windows.Forms.Panel panelBottom;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;

		/// <summary>
		/// The label indexer reads the interval in milliseconds; the dialog shows minutes.
		/// </summary>
		private const int MINUTE = 60000;

		/// <summary>
		/// The settings as shown when the dialog opened, in the form they are written in, so an
		/// unchanged list is not taken for a change.
		/// </summary>
		private string m_strInitialPaths;
		private string m_strInitialExtensions;
		/// <summary>
		/// Interval as read from the settings, in milliseconds, not minutes.
		/// </summary>
		private int m_initialInterval;
		private bool m_bModified;

		public LabelPoolSetup()
		{
			//
			// Required designer support
			//
			InitializeComponent();

			// Settings must be loaded before UpdateButtons runs; no entry is selected yet, so
			// Remove starts disabled.
			ReadSettings();
			UpdateButtons();
		}

		/// <summary>
		/// True after OK when the folders or the file types changed, so the index is out of date.
		/// </summary>
		public bool Modified
		{
			get { return m_bModified; }
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LabelPoolSetup));
			this.panelTitle = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.labelTitle = new System.Windows.Forms.Label();
			this.labelFolders = new System.Windows.Forms.Label();
			this.listBoxFolders = new System.Windows.Forms.ListBox();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonRemove = new System.Windows.Forms.Button();
			this.labelExtensions = new System.Windows.Forms.Label();
			this.textBoxExtensions = new System.Windows.Forms.TextBox();
			this.labelExtensionsHint = new System.Windows.Forms.Label();
			this.labelInterval = new System.Windows.Forms.Label();
			this.labelUpdateEvery = new System.Windows.Forms.Label();
			this.numericUpDownInterval = new System.Windows.Forms.NumericUpDown();
			this.labelMinutes = new System.Windows.Forms.Label();
			this.panelBottom = new System.Windows.Forms.Panel();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOk = new System.Windows.Forms.Button();
			this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.panelTitle.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownInterval)).BeginInit();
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
			// labelFolders
			// 
			resources.ApplyResources(this.labelFolders, "labelFolders");
			this.labelFolders.Name = "labelFolders";
			this.labelFolders.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
			// 
			// listBoxFolders
			// 
			resources.ApplyResources(this.listBoxFolders, "listBoxFolders");
			this.listBoxFolders.Name = "listBoxFolders";
			this.listBoxFolders.SelectedIndexChanged += new System.EventHandler(this.listBoxFolders_SelectedIndexChanged);
			// 
			// buttonAdd
			// 
			resources.ApplyResources(this.buttonAdd, "buttonAdd");
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// buttonRemove
			// 
			resources.ApplyResources(this.buttonRemove, "buttonRemove");
			this.buttonRemove.Name = "buttonRemove";
			this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
			// 
			// labelExtensions
			// 
			resources.ApplyResources(this.labelExtensions, "labelExtensions");
			this.labelExtensions.Name = "labelExtensions";
			this.labelExtensions.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
			// 
			// textBoxExtensions
			// 
			resources.ApplyResources(this.textBoxExtensions, "textBoxExtensions");
			this.textBoxExtensions.Name = "textBoxExtensions";
			// 
			// labelExtensionsHint
			// 
			resources.ApplyResources(this.labelExtensionsHint, "labelExtensionsHint");
			this.labelExtensionsHint.ForeColor = System.Drawing.Color.Gray;
			this.labelExtensionsHint.Name = "labelExtensionsHint";
			// 
			// labelInterval
			// 
			resources.ApplyResources(this.labelInterval, "labelInterval");
			this.labelInterval.Name = "labelInterval";
			this.labelInterval.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
			// 
			// labelUpdateEvery
			// 
			resources.ApplyResources(this.labelUpdateEvery, "labelUpdateEvery");
			this.labelUpdateEvery.Name = "labelUpdateEvery";
			// 
			// numericUpDownInterval
			// 
			resources.ApplyResources(this.numericUpDownInterval, "numericUpDownInterval");
			this.numericUpDownInterval.Maximum = new decimal(new int[] { 1440, 0, 0, 0 });
			this.numericUpDownInterval.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numericUpDownInterval.Name = "numericUpDownInterval";
			this.numericUpDownInterval.Value = new decimal(new int[] { 30, 0, 0, 0 });
			// 
			// labelMinutes
			// 
			resources.ApplyResources(this.labelMinutes, "labelMinutes");
			this.labelMinutes.Name = "labelMinutes";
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
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// folderBrowserDialog
			// 
			this.folderBrowserDialog.ShowNewFolderButton = false;
			// 
			// LabelPoolSetup
			// 
			this.AcceptButton = this.buttonOk;
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.labelMinutes);
			this.Controls.Add(this.numericUpDownInterval);
			this.Controls.Add(this.labelUpdateEvery);
			this.Controls.Add(this.labelInterval);
			this.Controls.Add(this.labelExtensionsHint);
			this.Controls.Add(this.textBoxExtensions);
			this.Controls.Add(this.labelExtensions);
			this.Controls.Add(this.buttonRemove);
			this.Controls.Add(this.buttonAdd);
			this.Controls.Add(this.listBoxFolders);
			this.Controls.Add(this.labelFolders);
			this.Controls.Add(this.panelBottom);
			this.Controls.Add(this.panelTitle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LabelPoolSetup";
			this.ShowInTaskbar = false;
			this.panelTitle.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownInterval)).EndInit();
			this.panelBottom.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// The folders and the file types are stored as lists separated by semicolons, with ".plf"
		/// as the file type the label index starts with.
		/// </summary>
		private void ReadSettings()
		{
			string paths = ApplicationSettings.GetProfileString(ApplicationSettingsConstants.ConfigPaths, ApplicationSettingsConstants.IndexPaths, string.Empty);
			foreach (string path in SplitList(paths))
			{
				listBoxFolders.Items.Add(path);
			}
			// Built exactly as buttonOk_Click joins the list: trimmed, with no empty entries.
			// Stored text such as " C:\a ;;C:\b" therefore counts as unchanged when it is shown
			// back as "C:\a;C:\b".
			m_strInitialPaths = string.Join(";", SplitList(paths));

			// Normalising here lets a stored "plf" compare equal to the ".plf" that OK writes
			// back, so an untouched field is not taken for a change.
			m_strInitialExtensions = string.Join(";", GetExtensions(ApplicationSettings.GetProfileString(ApplicationSettingsConstants.ConfigSettings, ApplicationSettingsConstants.IndexExtensions, ".plf")));
			textBoxExtensions.Text = m_strInitialExtensions;

			m_initialInterval = ApplicationSettings.GetProfileInt(ApplicationSettingsConstants.ConfigSettings, ApplicationSettingsConstants.IndexInterval, 30 * MINUTE);
			// Integer division shows whole minutes only: 90000 ms is shown as 1, and the default
			// 1800000 ms as 30.
			StaticTools.SetNumericUpDownValue(numericUpDownInterval, m_initialInterval / MINUTE);
		}

		private static string[] SplitList(string list)
		{
			List<string> items = new List<string>();
			// RemoveEmptyEntries drops only zero-length pieces, so the Trim check is still needed
			// to drop pieces made of blanks, as in "a; ;b".
			foreach (string item in list.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				if (item.Trim().Length > 0)
				{
					items.Add(item.Trim());
				}
			}
			return items.ToArray();
		}

		/// <summary>
		/// Each file type gets its leading dot, so "plf; .btw" becomes ".plf" and ".btw".
		/// </summary>
		private static string[] GetExtensions(string list)
		{
			string[] extensions = SplitList(list);
			for (int i = 0; i < extensions.Length; i++)
			{
				if (!extensions[i].StartsWith("."))
				{
					extensions[i] = "." + extensions[i];
				}
			}
			return extensions;
		}

		private void UpdateButtons()
		{
			buttonRemove.Enabled = listBoxFolders.SelectedIndex >= 0;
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

		private void listBoxFolders_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateButtons();
		}

		/// <summary>
		/// The browser starts in the folder added last; a folder already listed is not added twice.
		/// </summary>
		private void buttonAdd_Click(object sender, EventArgs e)
		{
			folderBrowserDialog.SelectedPath = ApplicationSettings.GetProfileString(ApplicationSettingsConstants.ConfigPaths, ApplicationSettingsConstants.PoolSetupPath, string.Empty);
			if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
			{
				string path = folderBrowserDialog.SelectedPath;
				// The folder is remembered for the next browse even when it turns out to be listed
				// already.
				ApplicationSettings.WriteProfileValue(ApplicationSettingsConstants.ConfigPaths, ApplicationSettingsConstants.PoolSetupPath, path);

				bool bListed = false;
				foreach (string folder in listBoxFolders.Items)
				{
					// Folders are compared without regard to case, so "C:\Labels" and "c:\labels"
					// count as one.
					if (string.Compare(folder, path, true) == 0)
					{
						bListed = true;
						break;
					}
				}
				if (!bListed)
				{
					// Add returns the new entry's index; selecting it raises SelectedIndexChanged,
					// which enables Remove.
					listBoxFolders.SelectedIndex = listBoxFolders.Items.Add(path);
				}
			}
		}

		private void buttonRemove_Click(object sender, EventArgs e)
		{
			int index = listBoxFolders.SelectedIndex;
			if (index >= 0)
			{
				// With three entries, removing index 2 leaves two, and Min(2, 1) selects index 1.
				// Removing the only entry gives -1, which clears the selection.
				listBoxFolders.Items.RemoveAt(index);
				// The entry that moved up into the place is selected, or else the new last one.
				listBoxFolders.SelectedIndex = Math.Min(index, listBoxFolders.Items.Count - 1);
			}
			// Once the list is empty the index is -1, so Remove is disabled.
			UpdateButtons();
		}

		/// <summary>
		/// Only the settings that changed are written.
		/// </summary>
		private void buttonOk_Click(object sender, EventArgs e)
		{
			string[] folders = new string[listBoxFolders.Items.Count];
			listBoxFolders.Items.CopyTo(folders, 0);
			// The comparison depends on order: removing a folder and adding it again moves it to
			// the end, and that counts as a change.
			string paths = string.Join(";", folders);
			string extensions = string.Join(";", GetExtensions(textBoxExtensions.Text));
			int interval = (int) numericUpDownInterval.Value * MINUTE;

			if (paths != m_strInitialPaths)
			{
				ApplicationSettings.WriteProfileValue(ApplicationSettingsConstants.ConfigPaths, ApplicationSettingsConstants.IndexPaths, paths);
				m_bModified = true;
			}
			if (extensions != m_strInitialExtensions)
			{
				ApplicationSettings.WriteProfileValue(ApplicationSettingsConstants.ConfigSettings, ApplicationSettingsConstants.IndexExtensions, extensions);
				m_bModified = true;
			}
			// A new interval is written but does not set Modified, because it does not make the
			// index out of date.
			if (interval != m_initialInterval)
			{
				ApplicationSettings.WriteProfileValue(ApplicationSettingsConstants.ConfigSettings, ApplicationSettingsConstants.IndexInterval, interval);
			}
		}
	}
}
