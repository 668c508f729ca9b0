/*
 * Shows the label files known to the label indexer as a large-icon list with previews, plus a
 * detail panel for the selected or browsed file. List refreshes run on a BackgroundWorker.
 * PerformAsyncListUpdate snapshots the preview images into a request, DoWork builds the items
 * through UpdateList, and RunWorkerCompleted swaps the items and images into the controls on the
 * UI thread. Index changes raised by the indexer, the show-all checkbox and SetFilter each start a
 * refresh, and an index rebuild from the setup dialog is followed by another refresh. The first
 * selection of an item replaces its path Tag with a cached LabelInfo.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.IO;
using System.Windows.Forms;

using PoINT.DORRODOR.Tools;
using PoINT.Tools.Labels;
using Publisher.Properties;

namespace Publisher.Dialogs
{
	#region LabelPool

	/// <summary>Display a list of all known labels and management tools.</summary>
	public class LabelPool
        : Form
	{
#pragma warning disable 0414, 0219, 0169
		/// <summary>
		/// Each item's Tag holds the file path string set by UpdateList until the item is first
		/// selected, after which it holds a LabelInfo.
		/// </summary>
		System.Windows.Forms.ListView listViewLabels;
		private System.Windows.Forms.Panel panelTop;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Panel panelBottom;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Label labelSubTitle;
		private System.Windows.Forms.CheckBox checkBoxShowAll;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button buttonBrowse;
		private System.Windows.Forms.ImageList imageListPreview;
		private System.Windows.Forms.Panel panelFileInfo;
		private System.Windows.Forms.PictureBox pictureBoxSelectionPreview;
		private System.Windows.Forms.Panel panelFileSection;
		private System.Windows.Forms.Label labelFileName;
		private System.Windows.Forms.Label labelFileType;
		private System.Windows.Forms.Panel panelInfoSection;
		private System.Windows.Forms.Label labelSize;
		private System.Windows.Forms.Label labelModifyDate;
		private System.Windows.Forms.Label labelComment;
		private System.Windows.Forms.Label labelCommentMsg;
		private System.Windows.Forms.Label labelModifyDateMsg;
		private System.Windows.Forms.Label labelSizeMsg;
		private System.Windows.Forms.TextBox textBoxFileName;
		private System.Windows.Forms.Button buttonSetup;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.Panel panelBrowse;
		private System.Windows.Forms.ToolTip toolTipLabels;
		private Publisher.Controls.FormatingProgressPanel panelProgress;
		private System.ComponentModel.BackgroundWorker backgroundWorker1;
#pragma warning restore 0414, 0219, 0169

		/// <summary>
		/// Taken from the designer image of the preview box and later compared by reference, so a
		/// double-click on it does not open a full-size window.
		/// </summary>
		private Bitmap      m_defaultPreview = null;
		/// <summary>
		/// True only while SetInfos(string, ListViewItem) runs; the Preview property returns null
		/// during that time.
		/// </summary>
		private bool		m_bLoading = false;
		/// <summary>
		/// Kept in a field so Dispose can remove the same delegate it added to the indexer event.
		/// </summary>
		private EventHandler	m_indexChanged;
		/// <summary>
		/// Null until SetFilter is first called, which means no filtering; entries are stored with
		/// a leading dot.
		/// </summary>
		private List<string>	m_filterExtensions = null;
		/// <summary>
		/// The dialog filter as loaded from resources; UpdateFileFilterWithExtensions rebuilds from
		/// this each time, so repeated SetFilter calls do not pile up patterns.
		/// </summary>
		private string			m_originalFilter = null;
		/// <summary>
		/// Serializes SetInfos(string, ListViewItem) so tag caching and detail updates for one file
		/// do not interleave with another.
		/// </summary>
		private object          m_lockObject = new object();
		/// <summary>
		/// Selects the work DoWork performs and how RunWorkerCompleted handles the result.
		/// </summary>
		private enum BackgroundOperation
		{
		  ListUpdate,
		  IndexUpdate
		}

		/// <summary>
		/// Passed to RunWorkerAsync; for a list update it carries a copy of the current preview
		/// images, so the worker does not read the ImageList control.
		/// </summary>
		private class BackgroundRequest
		{
		  private BackgroundOperation       m_operation;
		  private List<Image>               m_imageList;

		  public BackgroundOperation Operation
		  {
		      get { return m_operation; }
		      set { m_operation = value; }
		  }

		  public List<Image> ImageList
		  {
		      get { return m_imageList; }
		      set { m_imageList = value; }
		  }
		}

		/// <summary>
		/// Built on the worker thread and read in RunWorkerCompleted; for a list update it carries
		/// the new items and the image list their image indexes refer to.
		/// </summary>
		private class BackgroundResponse
		{
		  private BackgroundOperation       m_operation;
		  private List<ListViewItem>        m_listViewItemList;
		  private List<Image>               m_imageList;

		  public BackgroundOperation Operation
		  {
		      get { return m_operation; }
		      set { m_operation = value; }
		  }

		  public List<ListViewItem> ListViewItemList
		  {
		      get { return m_listViewItemList; }
		      set { m_listViewItemList = value; }
		  }

		  public List<Image> ImageList
		  {
		      get { return m_imageList; }
		      set { m_imageList = value; }
		  }
		}

		/// <summary>Information about a single label file.</summary>
		private class LabelInfo
		{
			/// <summary>
			/// Pairs a path with its PrintLabelInfo; the file-system properties below return
			/// defaults instead of throwing.
			/// </summary>
			private PrintLabelInfo	_printLabelInfo;
			private string			_labelPath;

			/// <summary>Class constructor.</summary>
			/// <param name="labelPath">Label file path.</param>
			public LabelInfo(string labelPath)
			{
				_labelPath = labelPath;
				// Built eagerly, so any exception raised here reaches the caller, where
				// SetInfos(string, ListViewItem) catches FileNotFoundException.
				_printLabelInfo = new PrintLabelInfo(labelPath);
			}

			/// <summary>Gets the label file path.</summary>
			public string FileName
			{
				get { return _labelPath; }
			}

			/// <summary>Gets the last write time of the label file.</summary>
			public DateTime LastWriteTime
			{
				get
				{
					// Stays at DateTime.MinValue when the path is empty or the lookup fails; the
					// value is UTC, so the detail panel shows UTC time.
					DateTime lastWriteTime = DateTime.MinValue;

					if (!string.IsNullOrEmpty(_labelPath))
					{
						try
						{
							lastWriteTime = File.GetLastWriteTimeUtc(_labelPath);
						}
						catch
						{
							// Continue
						}
					}

					return lastWriteTime;
				}
			}

			/// <summary>Gets the preview image of the label.</summary>
			public Image Preview
			{
				get
				{
					Image preview = null;

					if (_printLabelInfo != null)
					{
						preview = _printLabelInfo.Preview;
					}

					return preview;
				}
			}

			/// <summary>Gets whether the file was created by the label editor.</summary>
			public bool IsLabelEditorFile
			{
				get
				{
					bool bLabelEditor = false;

					if (_printLabelInfo != null)
					{
						bLabelEditor = _printLabelInfo.IsLabelEditorFile;
					}

					return bLabelEditor;
				}
			}

			/// <summary>Gets the size of the label file.</summary>
			public long Size
			{
				get
				{
					// Stays 0 for an empty path or an unreadable file.
					long size = 0L;

					if (!string.IsNullOrEmpty(_labelPath))
					{
						try
						{
							size = new FileInfo(_labelPath).Length;
						}
						catch
						{
							// Continue
						}
					}

					return size;
				}
			}

			/// <summary>Gets the description of the label.</summary>
			public string Description
			{
				get
				{
					string description = null;

					if (_printLabelInfo != null)
					{
						description = _printLabelInfo.Description;
					}

					// Normalized to an empty string so the comment label is never given null.
					if (description == null)
					{
						description = string.Empty;
					}

					return description;
				}
			}
		}

		/// <summary>Class constructor.</summary>
		public LabelPool()
		{
			//
			// Required designer support
			InitializeComponent();

			// The designer title holds a format placeholder that is filled with the product name.
			Text = string.Format(Text, Program.ProductName);

			Publisher.Tools.StaticTools.CenterControl(this);

			// These will be used later
			m_originalFilter = openFileDialog.Filter;
			// The designer image must be a Bitmap or this cast throws.
			m_defaultPreview = (Bitmap) pictureBoxSelectionPreview.Image;

			// Appended after the images loaded from the designer stream. UpdateList drops every
			// entry after index 0, so only the first stream image survives a refresh and is used
			// by items without a preview.
			imageListPreview.Images.Add(m_defaultPreview);

			// Create event handler delegate and register it with the index object
			m_indexChanged = new EventHandler(IndexChanged);
			// The indexer instance keeps a reference to this form through the handler until
			// Dispose removes it.
			LabelIndexer.GetInstance().IndexChanged += m_indexChanged;
		}

		/// <summary>An index has been updated.</summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">Event parameters.</param>
		private void IndexChanged(object sender, EventArgs e)
		{
			// The indexer may raise the event on another thread; Invoke runs the handler
			// synchronously on the UI thread, because PerformAsyncListUpdate touches controls.
			if (InvokeRequired)
			{
				// Perform call on GUI thread
				Invoke(new EventHandler(IndexChanged), new object[] {sender, e});
			}
			else
			{
				PerformAsyncListUpdate();
			}
		}

        #region Dispose and disposing

		/// <summary>Dispose of any resources that belong exclusively to this control.</summary>
		/// <param name="disposing">true to dispose m_components.</param>
		protected override void Dispose(bool disposing)
		{
			// Removed before the base disposal, whatever the disposing flag, so the indexer stops
			// calling into a disposed form.
			LabelIndexer.GetInstance().IndexChanged -= m_indexChanged;

			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Windows Designer generated code

		/// <summary>Initialize this control.</summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LabelPool));
			this.listViewLabels = new System.Windows.Forms.ListView();
			this.imageListPreview = new System.Windows.Forms.ImageList(this.components);
			this.panelTop = new System.Windows.Forms.Panel();
			this.labelSubTitle = new System.Windows.Forms.Label();
			this.labelTitle = new System.Windows.Forms.Label();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.panelBottom = new System.Windows.Forms.Panel();
			this.panelBrowse = new System.Windows.Forms.Panel();
			this.textBoxFileName = new System.Windows.Forms.TextBox();
			this.buttonBrowse = new System.Windows.Forms.Button();
			this.buttonSetup = new System.Windows.Forms.Button();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.panelFileInfo = new System.Windows.Forms.Panel();
			this.panelInfoSection = new System.Windows.Forms.Panel();
			this.labelSizeMsg = new System.Windows.Forms.Label();
			this.labelModifyDateMsg = new System.Windows.Forms.Label();
			this.labelCommentMsg = new System.Windows.Forms.Label();
			this.labelComment = new System.Windows.Forms.Label();
			this.labelModifyDate = new System.Windows.Forms.Label();
			this.labelSize = new System.Windows.Forms.Label();
			this.panelFileSection = new System.Windows.Forms.Panel();
			this.labelFileType = new System.Windows.Forms.Label();
			this.labelFileName = new System.Windows.Forms.Label();
			this.pictureBoxSelectionPreview = new System.Windows.Forms.PictureBox();
			this.toolTipLabels = new System.Windows.Forms.ToolTip(this.components);
			this.checkBoxShowAll = new System.Windows.Forms.CheckBox();
			this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
			this.panelProgress = new Publisher.Controls.FormatingProgressPanel();
			this.panelTop.SuspendLayout();
			this.panelBottom.SuspendLayout();
			this.panelBrowse.SuspendLayout();
			this.panelFileInfo.SuspendLayout();
			this.panelInfoSection.SuspendLayout();
			this.panelFileSection.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxSelectionPreview)).BeginInit();
			this.SuspendLayout();
			// 
			// listViewLabels
			// 
			resources.ApplyResources(this.listViewLabels, "listViewLabels");
			this.listViewLabels.LargeImageList = this.imageListPreview;
			this.listViewLabels.MultiSelect = false;
			this.listViewLabels.Name = "listViewLabels";
			this.listViewLabels.UseCompatibleStateImageBehavior = false;
			this.listViewLabels.SelectedIndexChanged += new System.EventHandler(this.listViewLabels_SelectedIndexChanged);
			this.listViewLabels.DoubleClick += new System.EventHandler(this.OnLabelDoubleClicked);
			// 
			// imageListPreview
			// 
			this.imageListPreview.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListPreview.ImageStream")));
			this.imageListPreview.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListPreview.Images.SetKeyName(0, "nopreview.de.png");
			// 
			// panelTop
			// 
			this.panelTop.BackColor = System.Drawing.Color.WhiteSmoke;
			this.panelTop.Controls.Add(this.panelProgress);
			this.panelTop.Controls.Add(this.labelSubTitle);
			this.panelTop.Controls.Add(this.labelTitle);
			resources.ApplyResources(this.panelTop, "panelTop");
			this.panelTop.Name = "panelTop";
			// 
			// labelSubTitle
			// 
			resources.ApplyResources(this.labelSubTitle, "labelSubTitle");
			this.labelSubTitle.Name = "labelSubTitle";
			// 
			// labelTitle
			// 
			resources.ApplyResources(this.labelTitle, "labelTitle");
			this.labelTitle.Name = "labelTitle";
			// 
			// buttonOk
			// 
			resources.ApplyResources(this.buttonOk, "buttonOk");
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOk.Name = "buttonOk";
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// panelBottom
			// 
			this.panelBottom.BackColor = System.Drawing.Color.WhiteSmoke;
			this.panelBottom.Controls.Add(this.panelBrowse);
			this.panelBottom.Controls.Add(this.buttonCancel);
			this.panelBottom.Controls.Add(this.buttonOk);
			this.panelBottom.Controls.Add(this.buttonSetup);
			resources.ApplyResources(this.panelBottom, "panelBottom");
			this.panelBottom.Name = "panelBottom";
			// 
			// panelBrowse
			// 
			resources.ApplyResources(this.panelBrowse, "panelBrowse");
			this.panelBrowse.Controls.Add(this.textBoxFileName);
			this.panelBrowse.Controls.Add(this.buttonBrowse);
			this.panelBrowse.Name = "panelBrowse";
			// 
			// textBoxFileName
			// 
			resources.ApplyResources(this.textBoxFileName, "textBoxFileName");
			this.textBoxFileName.Name = "textBoxFileName";
			// 
			// buttonBrowse
			// 
			resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
			this.buttonBrowse.Name = "buttonBrowse";
			this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
			// 
			// buttonSetup
			// 
			resources.ApplyResources(this.buttonSetup, "buttonSetup");
			this.buttonSetup.Name = "buttonSetup";
			this.buttonSetup.Click += new System.EventHandler(this.buttonSetup_Click);
			// 
			// openFileDialog
			// 
			this.openFileDialog.DefaultExt = "*.plf";
			resources.ApplyResources(this.openFileDialog, "openFileDialog");
			// 
			// panelFileInfo
			// 
			resources.ApplyResources(this.panelFileInfo, "panelFileInfo");
			this.panelFileInfo.BackColor = System.Drawing.Color.White;
			this.panelFileInfo.Controls.Add(this.panelInfoSection);
			this.panelFileInfo.Controls.Add(this.panelFileSection);
			this.panelFileInfo.Controls.Add(this.pictureBoxSelectionPreview);
			this.panelFileInfo.Name = "panelFileInfo";
			// 
			// panelInfoSection
			// 
			resources.ApplyResources(this.panelInfoSection, "panelInfoSection");
			this.panelInfoSection.Controls.Add(this.labelSizeMsg);
			this.panelInfoSection.Controls.Add(this.labelModifyDateMsg);
			this.panelInfoSection.Controls.Add(this.labelCommentMsg);
			this.panelInfoSection.Controls.Add(this.labelComment);
			this.panelInfoSection.Controls.Add(this.labelModifyDate);
			this.panelInfoSection.Controls.Add(this.labelSize);
			this.panelInfoSection.Name = "panelInfoSection";
			// 
			// labelSizeMsg
			// 
			resources.ApplyResources(this.labelSizeMsg, "labelSizeMsg");
			this.labelSizeMsg.BackColor = System.Drawing.Color.White;
			this.labelSizeMsg.Name = "labelSizeMsg";
			this.labelSizeMsg.MouseHover += new System.EventHandler(this.Label_Hover);
			this.labelSizeMsg.Paint += new System.Windows.Forms.PaintEventHandler(this.Labels_Paint);
			// 
			// labelModifyDateMsg
			// 
			resources.ApplyResources(this.labelModifyDateMsg, "labelModifyDateMsg");
			this.labelModifyDateMsg.Name = "labelModifyDateMsg";
			this.labelModifyDateMsg.MouseHover += new System.EventHandler(this.Label_Hover);
			this.labelModifyDateMsg.Paint += new System.Windows.Forms.PaintEventHandler(this.Labels_Paint);
			// 
			// labelCommentMsg
			// 
			resources.ApplyResources(this.labelCommentMsg, "labelCommentMsg");
			this.labelCommentMsg.Name = "labelCommentMsg";
			this.labelCommentMsg.MouseHover += new System.EventHandler(this.Label_Hover);
			this.labelCommentMsg.Paint += new System.Windows.Forms.PaintEventHandler(this.Labels_Paint);
			// 
			// labelComment
			// 
			this.labelComment.ForeColor = System.Drawing.Color.DarkGray;
			resources.ApplyResources(this.labelComment, "labelComment");
			this.labelComment.Name = "labelComment";
			// 
			// labelModifyDate
			// 
			this.labelModifyDate.ForeColor = System.Drawing.Color.DarkGray;
			resources.ApplyResources(this.labelModifyDate, "labelModifyDate");
			this.labelModifyDate.Name = "labelModifyDate";
			// 
			// labelSize
			// 
			this.labelSize.ForeColor = System.Drawing.Color.DarkGray;
			resources.ApplyResources(this.labelSize, "labelSize");
			this.labelSize.Name = "labelSize";
			// 
			// panelFileSection
			// 
			this.panelFileSection.Controls.Add(this.labelFileType);
			this.panelFileSection.Controls.Add(this.labelFileName);
			resources.ApplyResources(this.panelFileSection, "panelFileSection");
			this.panelFileSection.Name = "panelFileSection";
			// 
			// labelFileType
			// 
			resources.ApplyResources(this.labelFileType, "labelFileType");
			this.labelFileType.Name = "labelFileType";
			this.labelFileType.MouseHover += new System.EventHandler(this.Label_Hover);
			this.labelFileType.Paint += new System.Windows.Forms.PaintEventHandler(this.Labels_Paint);
			// 
			// labelFileName
			// 
			resources.ApplyResources(this.labelFileName, "labelFileName");
			this.labelFileName.Name = "labelFileName";
			this.labelFileName.UseMnemonic = false;
			this.labelFileName.MouseHover += new System.EventHandler(this.Label_Hover);
			this.labelFileName.Paint += new System.Windows.Forms.PaintEventHandler(this.Labels_Paint);
			// 
			// pictureBoxSelectionPreview
			// 
			resources.ApplyResources(this.pictureBoxSelectionPreview, "pictureBoxSelectionPreview");
			this.pictureBoxSelectionPreview.Name = "pictureBoxSelectionPreview";
			this.pictureBoxSelectionPreview.TabStop = false;
			this.pictureBoxSelectionPreview.DoubleClick += new System.EventHandler(this.pictureBoxSelectionPreview_DoubleClick);
			// 
			// toolTipLabels
			// 
			this.toolTipLabels.AutoPopDelay = 20000;
			this.toolTipLabels.InitialDelay = 500;
			this.toolTipLabels.ReshowDelay = 100;
			this.toolTipLabels.ShowAlways = true;
			// 
			// checkBoxShowAll
			// 
			resources.ApplyResources(this.checkBoxShowAll, "checkBoxShowAll");
			this.checkBoxShowAll.Checked = true;
			this.checkBoxShowAll.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxShowAll.Name = "checkBoxShowAll";
			this.checkBoxShowAll.UseVisualStyleBackColor = true;
			this.checkBoxShowAll.CheckedChanged += new System.EventHandler(this.checkBoxShowAll_CheckedChanged);
			// 
			// backgroundWorker1
			// 
			this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
			this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
			// 
			// panelProgress
			// 
			resources.ApplyResources(this.panelProgress, "panelProgress");
			this.panelProgress.BackColor = System.Drawing.Color.WhiteSmoke;
			this.panelProgress.Name = "panelProgress";
			// 
			// LabelPool
			// 
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.checkBoxShowAll);
			this.Controls.Add(this.panelFileInfo);
			this.Controls.Add(this.panelBottom);
			this.Controls.Add(this.panelTop);
			this.Controls.Add(this.listViewLabels);
			this.KeyPreview = true;
			this.Name = "LabelPool";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.LabelPool_Load);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.LabelPool_KeyUp);
			this.panelTop.ResumeLayout(false);
			this.panelBottom.ResumeLayout(false);
			this.panelBrowse.ResumeLayout(false);
			this.panelBrowse.PerformLayout();
			this.panelFileInfo.ResumeLayout(false);
			this.panelInfoSection.ResumeLayout(false);
			this.panelFileSection.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxSelectionPreview)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#region Event handling

		#region Simple buttons

		/// <summary>Browse for the path to the Label directory.</summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">Event parameters.</param>
		private void buttonSetup_Click(object sender, EventArgs e)
		{
			LabelPoolSetup setup = new LabelPoolSetup();
			// The index question is asked only when the setup dialog was confirmed and reports a
			// change.
			if (setup.ShowDialog(this) == DialogResult.OK && setup.Modified)
			{
				// Put a bold prompt to make sure user remembers to wait
				DialogResult answer = MessageBox.Show(
					Resources.IDS_QUESTION_UPDATE_INDEX,
					Program.ProductName,
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question);

				if (answer == DialogResult.Yes)
				{
					// The rebuild runs on the worker, and its completion handler then starts a
					// list refresh.
					PerformAsyncIndexUpdate();
				}
			}
		}

        /// <summary>Cancel this operation.</summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">Event parameters.</param>
		private void buttonCancel_Click(object sender, EventArgs e)
		{
			// When modal, the button's dialog result closes the form
			if (!Modal)
			{
				// If showing compact panel, then button represents OK and leave it.
				buttonCancel.Text = Resources.IDS_CANCEL;

				Close();
			}
		}

		/// <summary>Browse for a label file.</summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">Event parameters.</param>
		private void buttonBrowse_Click(object sender, EventArgs e)
		{
			// The directory saved by the previous browse; an empty default leaves the dialog's own
			// starting folder.
			string labelPath = Publisher.Tools.ApplicationSettings.GetProfileString("Config.Paths", "LabelPath", string.Empty);
			openFileDialog.InitialDirectory = labelPath;
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
                // No list item is passed, so no Tag is cached and the list is left unchanged.
                SetInfos(openFileDialog.FileName);

                try
                {
    				// A failure to store the directory is ignored; the selection has already been
    				// shown.
    				Publisher.Tools.ApplicationSettings.WriteProfileValue("Config.Paths", "LabelPath", Path.GetDirectoryName(openFileDialog.FileName));
                }
                catch
                {
                    // Continue
                }
			}
		}

		#endregion

		/// <summary>Fill the list of all available labels with the checkbox status.</summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">Event parameters.</param>
		private void checkBoxShowAll_CheckedChanged(object sender, EventArgs e)
		{
			// When unchecked, IsExtensionInFilterList accepts every extension. When checked with a
			// filter set, only .plf, .prn and the SetFilter extensions pass.
			PerformAsyncListUpdate();
		}

		/// <summary>Implement double-click as OK for the selected label when shown modally.</summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">Event parameters.</param>
		private void OnLabelDoubleClicked(object sender, EventArgs e)
		{
			// Only a modal dialog closes with OK here; in the non-modal Show mode a double-click
			// does nothing.
			if (Modal)
			{
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		/// <summary>Get the file name of the selected list item and set the infos.</summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">Event parameters.</param>
		private void listViewLabels_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Also reached when a refresh clears the list, leaving no selection.
			if (listViewLabels.SelectedItems.Count == 0)
			{
				ClearInfos();
				return;
			}

			ListViewItem item = listViewLabels.SelectedItems[0];

			// Each branch compares the exact runtime type of the Tag. A string Tag gets a
			// LabelInfo built and stored back into the item, so later selections reuse it.
			if (item.Tag.GetType() == typeof(string))
			{
				// The item still holds only the file name
				SetInfos(item.Tag.ToString(), item);
			}
			else if (item.Tag.GetType() == typeof(LabelInfo))
			{
				SetInfos((LabelInfo)item.Tag);
			}				
		}

		/// <summary>When the preview is double-clicked show the full size image.</summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">Event parameters.</param>
		private void pictureBoxSelectionPreview_DoubleClick(object sender, EventArgs e)
		{
			// A null Tag means the default image is showing, as set by ClearInfos or SetInfos.
			if (pictureBoxSelectionPreview.Tag == null)
			{
				// There is no data, then don't display
				return;
			}

			// Compared by reference against the stored default bitmap.
			if (pictureBoxSelectionPreview.Image == m_defaultPreview)
			{
				// Don't display full-sized version of default image.
				return;
			}

			PrintLabelPreview previewWindow = new PrintLabelPreview(pictureBoxSelectionPreview.Image);
			// The panel location is in form client coordinates, so PointToScreen converts it, and
			// the picture box offset inside the panel is added.
			Point windowPosition = PointToScreen(panelFileInfo.Location);
			Point previewPos = pictureBoxSelectionPreview.Location;
			windowPosition.Offset(previewPos.X, pictureBoxSelectionPreview.Location.Y);
			// Centres the preview window over the picture box; a 200-pixel-wide box and a
			// 300-pixel-wide window give an offset of -50, so the window overhangs by 50 on each
			// side.
			windowPosition.Offset((pictureBoxSelectionPreview.Width - previewWindow.Width) / 2, (pictureBoxSelectionPreview.Height - previewWindow.Height) / 2);
			
			previewWindow.Location = windowPosition;
			previewWindow.Show();
		}

        /// <summary>Add the disc preview image and fill the label list.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event parameters.</param>
		private void LabelPool_Load(object sender, EventArgs e)
        {
            // The refresh started next copies the current contents of imageListPreview into its
            // request.
            imageListPreview.Images.Add(Properties.Resources.NoPreviewDisc);
            PerformAsyncListUpdate();
        }

		/// <summary>Draw ellipsis if text overflows label.</summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">Event parameters.</param>
		private void Labels_Paint(object sender, PaintEventArgs e)
		{
		  if (sender == null)
		  {
			return;
		  }

		  // Only exact Label instances are handled; subclasses are skipped.
		  if (sender.GetType() != typeof(Label))
		  {
				return;
			}

			Label label = (Label) sender;

			if (label.Text.Length == 0)
			{
			  return;
			}

			SizeF size = new SizeF(label.Width, label.Height);
			Graphics gr = e.Graphics;
			SizeF textSize = gr.MeasureString(label.Text, label.Font);

			// Fitting text keeps the default rendering, and a Tag of false tells Label_Hover to
			// clear the tooltip.
			if (textSize.Width <= size.Width && textSize.Height <= size.Height)
			{
			  label.Tag = false;
			  return;
			}

			// Else proceed
			try
			{
			  string text = label.Text;
			  int bottom = label.Bottom;

			  // rev counts the characters cut from the end of the text.
			  int rev = 1;
			  string buffer = null;
			  SizeF trimmedSize = SizeF.Empty;
			  bool bTrimmed = true;

			  do
			  {
				// Once every character would be cut, only "..." is drawn, and bTrimmed false keeps
				// bottom at label.Bottom.
				if (rev == text.Length)
				{
				  text = "...";
				  bTrimmed = false;
				  break;
				}

				// For "ABCDEFG", rev 1 gives "ABCDEF...", rev 2 gives "ABCDE...", and so on until
				// the measured size is strictly smaller than the label in both directions.
				buffer = string.Format(Program.NumberFormat, "{0}...", text.Substring(0, text.Length - rev++));
				// Measured within the clip rectangle, so the trimmed text may wrap there.
				trimmedSize = gr.MeasureString(buffer, label.Font, new SizeF(e.ClipRectangle.Width, e.ClipRectangle.Height));
			  } while (!(trimmedSize.Width < size.Width && trimmedSize.Height < size.Height));

			  if (bTrimmed)
			  {
				text = buffer;
				// The trimmed text height feeds the bottom-alignment offset below.
				bottom = (int) trimmedSize.Height;
			  }

			  float yOffest = 0;

			  switch (label.TextAlign)
			  {
				case ContentAlignment.TopLeft:
				case ContentAlignment.TopCenter:
				case ContentAlignment.TopRight:
				{
				  yOffest = 0f;
				  break;
				}
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.MiddleRight:
				{
				  // Centring uses the height of the untrimmed text.
				  yOffest = (label.Height - textSize.Height) / 2f;
				  break;
				}
				case ContentAlignment.BottomLeft:
				case ContentAlignment.BottomCenter:
				case ContentAlignment.BottomRight:
				{
				  // The offset is label.Bottom minus the trimmed height, or 0 when only "..." is
				  // drawn, because bottom then still equals label.Bottom.
				  yOffest = label.Bottom - bottom;
				  break;
				}
			  }
    
			  using (Brush backBrush = new SolidBrush(label.BackColor))
			  {
				// Paints over the text the default painter has already drawn, before drawing the
				// trimmed version.
				gr.FillRectangle(backBrush, label.ClientRectangle);
			  }

			  using (Brush textBrush = new SolidBrush(label.ForeColor))
			  {
				gr.DrawString(text, label.Font, textBrush, new RectangleF(0, yOffest, label.ClientRectangle.Width, label.ClientRectangle.Height));
			  }

			  // Read by Label_Hover to decide whether to show the full text as a tooltip.
			  label.Tag = true;
			}
			catch (Exception)
			{
			  // Continue
			}
		}

		/// <summary>Show the full text as tooltip if the label text is truncated.</summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">Event parameters.</param>
		private void Label_Hover(object sender, EventArgs e)
		{
			if (sender == null)
			{
				return;
			}

			if (sender.GetType() != typeof(Label))
			{
				return;
			}

			Label label = (Label) sender;

			// Tag is null until Labels_Paint has measured this label.
			if (label.Tag == null)
			{
				return;
			}

			bool truncated = (bool)label.Tag;

			if (truncated)
			{
				// A truncated label shows its untrimmed Text in the tooltip; otherwise the tooltip
				// is cleared.
				toolTipLabels.SetToolTip(label, label.Text);
			}
			else
			{
				toolTipLabels.SetToolTip(label, string.Empty);
			}
		}

	  /// <summary>Start the background operation.</summary>
	  /// <param name="sender">The sender.</param>
	  /// <param name="e">Event parameters.</param>
	  private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
	  {
		// Runs on the worker thread, and the request must be a BackgroundRequest, as the Perform
		// methods pass.
		BackgroundRequest request = e.Argument as BackgroundRequest;
		BackgroundResponse response = new BackgroundResponse();

		response.Operation = request.Operation;

		switch (request.Operation)
		{
		  case BackgroundOperation.ListUpdate:
			// UpdateList trims and extends the request's image list, and the same list is returned
			// so item image indexes match its positions.
			response.ListViewItemList = UpdateList(request.ImageList);
			response.ImageList = request.ImageList;
			break;

		  case BackgroundOperation.IndexUpdate:
			// Indexing runs on the worker thread; the response carries only the operation, and
			// completion triggers a list refresh.
			LabelIndexer.GetInstance().StartIndexing();
			break;
		}

		e.Result = response;
	  }

	  /// <summary>Handle the response to background operations.</summary>
	  /// <param name="sender">The sender.</param>
	  /// <param name="e">Event parameters.</param>
	  private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
	  {
		// The progress panel is hidden even when the job failed.
		panelProgress.Visible = false;
		// Result is read only when Error is null, because BackgroundWorker throws on reading
		// Result after a failed job.
		BackgroundResponse response = (e.Error == null) ? e.Result as BackgroundResponse : null;

		if (response == null)
		{
		  return;
		}

		switch (response.Operation)
		{
		  case BackgroundOperation.ListUpdate:
			// Clear also removes columns and the selection, and the detail panel is reset below.
			listViewLabels.Clear();

			if (response.ListViewItemList != null)
			{
				listViewLabels.Items.AddRange(response.ListViewItemList.ToArray());
			}
	
			// The images are replaced wholesale so each item's image index points at the matching
			// entry of response.ImageList.
			imageListPreview.Images.Clear();
			
			for (int i = 0; i < response.ImageList.Count; i++)
			{
				imageListPreview.Images.Add(response.ImageList[i]);
			}

			// Resets the detail panel, which then shows the new item count.
			ClearInfos();
			break;

		  case BackgroundOperation.IndexUpdate:
			PerformAsyncListUpdate();
			break;
		}
	  }

		#endregion

		#region Properties

		/// <summary>Gets the user selection.</summary>
		public string FullName
		{
			get
			{
				// Holds the selected, browsed or typed path, and is empty after ClearInfos.
				return textBoxFileName.Text;
			}
		}

		/// <summary>Gets the preview image.</summary>
		public Bitmap Preview
		{
			get
			{
				Bitmap bitmap = null;

				// Returns null while SetInfos is running, and also when nothing is selected.
				if (!m_bLoading)
				{
					if (listViewLabels.SelectedItems.Count > 0)
					{
						ListViewItem item = listViewLabels.SelectedItems[0];
						if (item.Tag != null)
						{
							bitmap = (Bitmap)((LabelInfo)item.Tag).Preview;
						}
					}
				}						
				
				return bitmap;
			}
		}

		/// <summary>Clear information of that selected item.</summary>
		private void ClearInfos()
		{
			// With no selection, the file name label shows the number of list items instead.
			labelFileName.Text = string.Format(Program.NumberFormat, Resources.IDS_NUM_ITEMS, listViewLabels.Items.Count);
			labelModifyDateMsg.Text = string.Empty;
			labelFileType.Text = string.Empty;
			labelSizeMsg.Text = string.Empty;
			labelCommentMsg.Text = string.Empty;
			pictureBoxSelectionPreview.Image = m_defaultPreview;
			pictureBoxSelectionPreview.Tag = null;

			// Clear file name
			textBoxFileName.Text = string.Empty;
		}

		/// <summary>Does the list of extensions contains the extension of the one file.</summary>
		/// <param name="extension">File extension to find.</param>
		/// <returns>True when found.</returns>
		private bool IsExtensionInFilterList(string extension)
		{
			bool bFound = false;

			// A null or empty extension is never accepted.
			if (!string.IsNullOrEmpty(extension))
			{
				// Normalize string for comparison
				if (!extension.StartsWith("."))
				{
					extension = "." + extension;
				}

				// Default extensions
				if (string.Compare(extension, ".plf", true) == 0)
				{
					bFound = true;
				}
				else if (string.Compare(extension, ".prn", true) == 0)
				{
					bFound = true;
				}
				else if (m_filterExtensions == null || !checkBoxShowAll.Checked)
				{
					bFound = true;
				}
				else
				{
					// Test filter
					foreach (string fileExtension in m_filterExtensions)
					{
						if (string.Compare(fileExtension, extension, true) == 0)
						{
							bFound = true;
							break;
						}
					}
				}

			}

			return bFound;
		}

		/// <summary>Sets the selected file type.</summary>
		/// <param name="bLabelEditor">When file is label editor.</param>
		/// <param name="extension">File extension.</param>
		private void SetFileType(bool bLabelEditor, string extension)
		{
			if (bLabelEditor)
			{
				labelFileType.Text = Resources.IDS_PLF_PLAINTEXT;
				return;
			}

			string type = string.Empty;
			
			// These comparisons are case-sensitive, unlike IsExtensionInFilterList, so ".PLF"
			// leaves the type text empty.
			if (string.Compare(extension, ".plf") == 0)
			{
				type = Resources.IDS_PLF_PLAINTEXT;
			}
			else if (string.Compare(extension, ".prn") == 0)
			{
				type = Resources.IDS_PRN_PLAINTEXT;
			}
			else if (string.Compare(extension, ".btw") == 0)
			{
				type = Resources.IDS_BTW_PLAINTEXT;
			}

			labelFileType.Text = type;
		}

		/// <summary>Sets the filter.</summary>
		/// <param name="filterList">List of file extensions.</param>
		public void SetFilter(string[] filterList)
		{
				if (filterList == null)
				{
					throw new ArgumentNullException("filterList");
				}

				// Make sure filter is empty or is initialized
				if (m_filterExtensions == null)
				{
					// The first call creates the list and reveals the checkbox, which matters only
					// once a filter exists; later calls reuse and empty the list.
					m_filterExtensions = new List<string>();
					checkBoxShowAll.Visible = true;
				}
				else
				{
					m_filterExtensions.Clear();
				}

				// Copy values to the internal list
				for (int i = 0; i < filterList.Length; i++)
				{
					string extension = filterList[i];
					// Empty entries are skipped, and "btw" is stored as ".btw".
					if (!string.IsNullOrEmpty(extension))
					{
						if (!extension.StartsWith("."))
						{
							extension = "." + extension;
						}

						m_filterExtensions.Add(extension);
					}
				}

				// Refresh the file list filter
				UpdateFileFilterWithExtensions();

				// Refresh the lists
				PerformAsyncListUpdate();
		}

		/// <summary>Set the info of the given label file.</summary>
		/// <param name="fileName">Label file path.</param>
		private void SetInfos(string fileName)
		{
			SetInfos(fileName, null);
		}

		/// <summary>Set the info of the given label file.</summary>
		/// <param name="fileName">Label file path.</param>
		/// <param name="targetItem">The item with the filename data tag</param>
		private void SetInfos(string fileName, ListViewItem targetItem)
		{
			LabelInfo labelInfo;

            // Lock not only so the internal UI won't conflict, but also so the
            // item won't be removed by LabelIndexer event while we're here
            lock (m_lockObject)
            {
				try
				{
					// Any other exception propagates to the caller after the finally block resets
					// m_bLoading.
					labelInfo = new LabelInfo(fileName);
					
					// Set this flag to prevent lots of control painting events.
					m_bLoading = true;

					if (targetItem != null)
					{
						// Caches the info in the item so the next selection skips reading the
						// file.
						targetItem.Tag = labelInfo;
					}

					SetInfos(labelInfo);
					
					// Set the selected file
					textBoxFileName.Text = fileName;
				}
				catch (FileNotFoundException)
				{
					// Remove the item so the error doesn't happen again
					Publisher.Tools.Reporting.ReportError(Resources.IDS_ERROR_LABEL_DELETED);
					// Removes the item whose file is gone so selecting it again does not repeat
					// the error.
					listViewLabels.Items.Remove(targetItem);
				}
				finally
				{
					m_bLoading = false;
				}
			}
		}

		/// <summary>Set the info of the given label file.</summary>
		/// <param name="labelInfo">Label file info.</param>
		private void SetInfos(LabelInfo labelInfo)
		{
			if (labelInfo == null)
			{
				ClearInfos();
				return;
			}

			labelFileName.Text = Path.GetFileNameWithoutExtension(labelInfo.FileName);
			SetFileType(labelInfo.IsLabelEditorFile, Path.GetExtension(labelInfo.FileName));
			// The "{0:F}" full date and time pattern of Program.NumberFormat shows the UTC write
			// time, or DateTime.MinValue when it was unavailable.
			labelModifyDateMsg.Text = string.Format(Program.NumberFormat, "{0:F}", labelInfo.LastWriteTime);

			// Size is never negative here, since it comes from a file length or the default 0, so
			// the cast to ulong keeps the value.
			labelSizeMsg.Text = Publisher.Tools.StaticTools.CreateSizeString((ulong)labelInfo.Size);
			labelCommentMsg.Text = labelInfo.Description;
		
			// Preview is fetched from PrintLabelInfo on each access.
			if (labelInfo.Preview == null)
			{
				// Show the default image and remove the data tag.
				pictureBoxSelectionPreview.Image = m_defaultPreview;
				pictureBoxSelectionPreview.Tag = null;
			}
			else
			{
				// Just show the stored data
				pictureBoxSelectionPreview.Image = labelInfo.Preview;
				// A non-null Tag enables the full-size preview on double-click.
				pictureBoxSelectionPreview.Tag = labelInfo;
			}

			// Display the selected file
			textBoxFileName.Text = labelInfo.FileName;
		}

		/// <summary>
		/// Show the LabelPool in non-Modal mode.
		/// </summary>
		public new void Show()
		{
			// Hide button-row and file textbox
			buttonOk.Visible = false;
			// The Cancel button becomes the only button and closes the form through
			// buttonCancel_Click, since the form is not modal.
			buttonCancel.Text = Resources.IDS_OK;
			panelBrowse.Visible = false;

			// Everything shifts by the hidden browse panel height; with a height of 30, the info
			// panel moves down 30, the list grows 30, and the bottom panel and form shrink 30.
			int step = panelBrowse.Height;

			Point ptFileInfo = panelFileInfo.Location;
			ptFileInfo.Y += step;
			panelFileInfo.Location = ptFileInfo;
			listViewLabels.Height += step;
			panelBottom.Height -= step;
			Height -= step;

			ShowInTaskbar = true;
			base.Show();
		}

		/// <summary>Asynchronously update the label file index.</summary>
		private void PerformAsyncIndexUpdate()
		{
		  // The panel is shown even when the request is dropped below, and the running job's
		  // completion hides it.
		  panelProgress.Visible = true;

		  // Time to use a background thread to do some work
		  BackgroundRequest request = new BackgroundRequest();
		  request.Operation = BackgroundOperation.IndexUpdate;

		  // The busy check and start happen under one lock; a request arriving while the worker is
		  // busy is dropped, not queued.
		  lock (backgroundWorker1)
		  {
			if (!backgroundWorker1.IsBusy)
			{
			  backgroundWorker1.RunWorkerAsync(request);
			}
		  }
		}

		/// <summary>Asynchronously update the label file lists.</summary>
		private void PerformAsyncListUpdate()
		{
		  panelProgress.Visible = true;

		  // Time to use a background thread to do some work
		  BackgroundRequest request = new BackgroundRequest();
		  request.Operation = BackgroundOperation.ListUpdate;

		  // A snapshot of the control's images, so the worker thread never touches the ImageList
		  // control.
		  List<Image> imageList = new List<Image>();

		  for (int i = 0; i < imageListPreview.Images.Count; i++)
		  {
			imageList.Add(imageListPreview.Images[i]);
		  }

		  request.ImageList = imageList;

		  lock (backgroundWorker1)
		  {
			if (!backgroundWorker1.IsBusy)
			{
			  backgroundWorker1.RunWorkerAsync(request);
			}
		  }
		}

        /// <summary>Update the standard OpenFileDialog with the current label file extensions.</summary>
        private void UpdateFileFilterWithExtensions()
		  {
			  string filter = m_originalFilter;

		  if (!string.IsNullOrEmpty(filter))
		  {
			// The filter alternates description and pattern, as in "Labels|*.plf".
			string[] filterParts = filter.Split('|');
			if (filterParts.Length > 1)
			{
			  StringBuilder builder = new StringBuilder();
			  // Starts from the first pattern; each dotted filter extension is then appended in
			  // lower case as "; *ext".
			  builder.Append(filterParts[1]);

			  if (m_filterExtensions != null)
			  {
				foreach (string fileExtension in m_filterExtensions)
				{
				  if (!string.IsNullOrEmpty(fileExtension) && fileExtension[0] == '.')
				  {
					if (builder.Length == 0)
					{
					  // This branch runs only when the original pattern is empty, and appends the
					  // extension without a leading "*".
					  builder.Append(fileExtension);
					}
					else
					{
					  builder.AppendFormat("; *{0}", fileExtension.ToLower());
					}
				  }
				}
			  }

			  // "Labels|*.plf" with filter ".btw" becomes "Labels (*.plf; *.btw)|*.plf; *.btw".
			  filterParts[0] = string.Format("{0} ({1})", filterParts[0], builder.ToString());
			  filterParts[1] = builder.ToString();
			  builder = new StringBuilder();

			  // Rejoins every part with '|', keeping any further description and pattern pairs
			  // unchanged.
			  foreach (string filterPart in filterParts)
			  {
				if (builder.Length == 0)
				{
				  builder.Append(filterPart);
				}
				else
				{
				  builder.AppendFormat("|{0}", filterPart);
				}
			  }

			  filter = builder.ToString();
			}
		  }

		  // An empty filter, or one with no '|', is written back unchanged.
		  openFileDialog.Filter = filter;
		}

		/// <summary>Update the lists of available labels with images.</summary>
		private List<ListViewItem> UpdateList(List<Image> imageList)
		{
			// Runs on the worker thread and returns items whose image indexes refer to the trimmed
			// imageList.
			List<ListViewItem> itemList = new List<ListViewItem>();

			if (imageList != null)
			{
			  // Remove everything except the first "no preview" image
			  for (int i = imageList.Count - 1; i > 0; i--)
			  {
				imageList.RemoveAt(i);
			  }

			  Hashtable indexTable = LabelIndexer.GetInstance().IndexTable;

			  if (indexTable != null)
			  {
				// Locks the table while it is enumerated, which excludes only code that locks the
				// same table object.
				lock (indexTable)
				{
				  foreach (DictionaryEntry entry in indexTable)
				  {
					// Values that are not LabelStruct are skipped.
					LabelStruct labelInfo = entry.Value as LabelStruct;

					if (labelInfo == null)
					{
					  continue;
					}

					string fileName = entry.Key.ToString();

					if (!IsExtensionInFilterList(Path.GetExtension(fileName)))
					{
					  continue;
					}

					// Use the image list index of the preview; the tag stores the file name.
					int imageKey = 0;

					if (labelInfo.Preview != null)
					{
					  imageList.Add(labelInfo.Preview);
					  // Points the item at the preview it just appended; with only the base image
					  // present, the first preview lands at index 1.
					  imageKey = imageList.Count - 1;

					  if (imageKey < 0)
					  {
						  imageKey = 0;
					  }
					}

					ListViewItem item = new ListViewItem(Path.GetFileName(fileName), imageKey);
					// Only the path is stored here; LabelInfo is built later, on the UI thread,
					// when the item is first selected.
					item.Tag = fileName;
					itemList.Add(item);
				  }
				}
			  }
			}

			return (itemList);
		  }

		/// <summary>Handle special key type before passing the event; currently this handles F1 help screen.</summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">Event parameters.</param>
		private void LabelPool_KeyUp(object sender, KeyEventArgs e)
		{
			// F1 opens the help rather than highlighting the help button
			if (e.KeyCode == Keys.F1)
				Publisher.Tools.HelpProvider.DisplayHelp("Label Pool.htm");
		}

      #endregion // Properties
    }

	#endregion
}
