/*
 * Draws a vertical, collapsible navigation list of bitmap-skinned panels and reports which entry
 * the user clicked. SideView keeps an invisible root node whose children are the top-level
 * entries. AddNode attaches each entry to the root or to a parent entry, adds it to the control's
 * own Controls collection as a flat sibling, and restacks everything. A click on an entry travels
 * from SideViewNode.TreeNode_Click to SideView, which marks the selection across the tree, records
 * SelectedNode, restacks and raises NodeSelected. The node may then expand or collapse itself, and
 * it raises its expanded event, which restacks again. Nesting lives only in each node's child
 * list, while on screen UpdateNodePosition places the nodes one after another.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using PoINT.Common.Properties;

namespace PoINT.Common
{
	/// <summary>
	/// Hosts the entries; AddNode makes top-level entries 50 pixels high with the parent bitmaps
	/// and sub-entries 30 pixels high with the child bitmaps.
	/// </summary>
	public class SideView : UserControl
	{
		/// <summary>
		/// One entry: a panel that paints itself from three bitmaps (left cap, tiled middle slice,
		/// right cap) chosen by its selected and expanded state, keeps a list of child entries and
		/// shows or hides them as it expands.
		/// </summary>
		public class SideViewNode : Panel
		{
			/// <summary>
			/// Default set, used whenever no other complete set applies; SetUnselectedBitmaps
			/// replaces all three.
			/// </summary>
			private Bitmap m_bmLeft = Resources.SideViewParentUnselectedLeft;
            private Bitmap m_bmSlice = Resources.SideViewParentUnselectedSlice;
            private Bitmap m_bmRight = Resources.SideViewParentUnselectedRight;

			/// <summary>
			/// The alternative sets stay null until set, and each is used only when all three of
			/// its bitmaps are non-null.
			/// </summary>
			private Bitmap m_bmLeftExpanded;
            private Bitmap m_bmSliceExpanded;
            private Bitmap m_bmRightExpanded;

            private Bitmap m_bmLeftSelected;
            private Bitmap m_bmSliceSelected;
            private Bitmap m_bmRightSelected;

            private Bitmap m_bmLeftSelectedExpanded;
            private Bitmap m_bmSliceSelectedExpanded;
            private Bitmap m_bmRightSelectedExpanded;

			private Font m_font;
			private Font m_fontSelected;

			#region private members
			/// <summary>
			/// Set by AddChild; null for the SideView root and for nodes never attached.
			/// </summary>
			private SideViewNode m_parentNode;
			/// <summary>
			/// Marks the closing piece that SideView adds under a group of sub-entries; AddChild
			/// keeps such a node last.
			/// </summary>
			private bool m_bIsBottomChild;
			private bool m_bMouseOver;
			/// <summary>
			/// Stored value of the hidden Enabled property; the effective state also requires
			/// m_bBlocked to be false.
			/// </summary>
			private bool m_bEnabled = true;
			private bool m_bBlocked;
			private bool m_bSelected;
			private bool m_bCanCollapse;
			private bool m_bExpanded;
            private Size m_textMargin = new Size(2, 0);
			private List<SideViewNode> m_nodeList;
			private ToolTip m_toolTip;
			/// <summary>
			/// Arrow button at the right edge; it becomes clickable once the node gets a child and
			/// toggles only when CanCollapse is true.
			/// </summary>
			BitmapButton m_toggleButton;

			#region inner class: event arguments
			internal class SideViewNodeEventArgs : EventArgs
			{
				private SideViewNode m_node;

				public SideViewNodeEventArgs(SideViewNode node)
				{
					m_node = node;
				}

				public SideViewNode Node
				{
					get { return m_node; }
				}
			}

			#endregion inner class: event arguments

			internal delegate void SideViewNodeEventHandler(object sender, SideViewNodeEventArgs args);
			/// <summary>
			/// Raised before the node's own Expand logic, so the SideView updates selection first
			/// and Expand reads the resulting Selected state.
			/// </summary>
			internal event SideViewNodeEventHandler SideViewNodeClicked;
			/// <summary>
			/// Raised after every enabled body click, even when nothing changed, and after each
			/// toggle-button click that flips the state, so the SideView restacks its nodes.
			/// </summary>
			internal event EventHandler SideViewNodeExpanded;

			#region private inner components
			private System.ComponentModel.IContainer components;
			#endregion private inner components 

			#endregion private members

			/// <summary>
			/// text may be null, in which case no tooltip text is set; bShowToggleButton only
			/// controls the arrow's visibility, and the arrow stays disabled until a child is
			/// added.
			/// </summary>
			public SideViewNode(string text, bool bShowToggleButton)
			{
				InitializeComponent();

				m_nodeList = new List<SideViewNode>();
				m_toolTip = new ToolTip();
				m_toggleButton = new BitmapButton();

				BackColor = Color.Transparent;
				Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

				m_toolTip.ShowAlways = true;
				m_toolTip.InitialDelay = 800;

				if ( text != null )
				{
					Text = text;
					m_toolTip.SetToolTip(this, Text);
					// The tooltip is registered but switched off, so the text does not pop up
					// unless Active is set later.
					m_toolTip.Active = false;
				}

				// Derived fonts must exist before the first paint; they are built from the Font
				// inherited at this point.
				LoadFonts();
				InitToggleButton();
				m_toggleButton.Visible = bShowToggleButton;

				// ResizeRedraw repaints the whole panel on resize, which the stretched and tiled
				// bitmaps need; double buffering avoids flicker during those repaints.
				SetStyle(
					ControlStyles.UserPaint |
					ControlStyles.ResizeRedraw |
					ControlStyles.AllPaintingInWmPaint |
					ControlStyles.DoubleBuffer, true);
			}

			#region disposal
			protected override void Dispose(bool disposing)
			{
				// Fonts are released on both disposal paths, not only when disposing is true.
				DisposeFonts();

				if (disposing && (components != null))
				{
					components.Dispose();
				}
				base.Dispose(disposing);
			}
			#endregion disposal

			private void InitializeComponent()
			{
				this.SuspendLayout();
				// 
				// TreeNode
				// 
				this.Name = "TreeNode";
				this.Size = new System.Drawing.Size(150, 50);
				this.MouseEnter += new System.EventHandler(this.TreeNode_MouseEnter);
				this.MouseLeave += new System.EventHandler(this.TreeNode_MouseLeave);
				this.Click += new System.EventHandler(this.TreeNode_Click);
				this.ResumeLayout(false);
			}

			#region fonts

			private void LoadFonts()
			{
				// One size unit smaller than the control font; a base size of 1 or less makes the
				// Font constructor throw, because the size must be positive.
				m_font = new Font(Font.FontFamily, Font.Size - 1);
				// Underlined variant drawn while the mouse is over the node.
				m_fontSelected = new Font(m_font, FontStyle.Underline);
			}

			private void DisposeFonts()
			{
				SafeDisposeFont(ref m_font);
				SafeDisposeFont(ref m_fontSelected);
			}

			/// <summary>
			/// Takes the field by reference so it is nulled after disposal, which makes repeated
			/// calls harmless.
			/// </summary>
			private static void SafeDisposeFont(ref Font font)
			{
				if (font != null)
				{
					font.Dispose();
					font = null;
				}
			}

			#endregion fonts

			#region helper methods - image validation

			/// <summary>
			/// Each check requires all three pieces, so DrawChild ignores a partially set state.
			/// </summary>
			bool AreSelectedImagesValid()
			{
				return m_bmLeftSelected != null && m_bmRightSelected != null && m_bmSliceSelected != null;
			}

			bool AreSelectedExpandedImagesValid()
			{
				return m_bmLeftSelectedExpanded != null && m_bmRightSelectedExpanded != null && m_bmSliceSelectedExpanded != null;
			}

			bool AreExpandedImagesValid()
			{
				return m_bmLeftExpanded != null && m_bmRightExpanded != null && m_bmSliceExpanded != null;
			}

			#endregion helper methods - image validation

			/// <summary>
			/// Starts with the down arrow; UpdateToggleButton later swaps the active and pressed
			/// images, while the inactive image stays the down arrow.
			/// </summary>
			private void InitToggleButton()
			{
				m_toggleButton.ActiveBitmap = Resources.SideViewDownActive;
                m_toggleButton.InactiveBitmap = Resources.SideViewDownInactive;
				m_toggleButton.PressedBitmap = Resources.SideViewDownPressed;
				m_toggleButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
				m_toggleButton.Click += new System.EventHandler(ButtonToggle_Click);
				m_toggleButton.Cursor = Cursors.Hand;
				m_toggleButton.Enabled = false;
                // Computed against the default 150x50 size from InitializeComponent: 10 pixels
                // from the right edge and vertically centred. The Top|Right anchor keeps that
                // right gap when the width changes, and the Height property recentres the button
                // vertically.
                m_toggleButton.Location = new Point(this.Right - m_toggleButton.Width - 10, (this.Height - m_toggleButton.Height) / 2);
				this.Controls.Add(m_toggleButton);
			}

			#region paint methods

			protected override void OnPaint(PaintEventArgs e)
			{
				if (Visible)
				{
					DrawChild(e.Graphics);
				}
			}

			/// <summary>
			/// Picks the bitmap set by priority: selected-expanded, selected, expanded, then
			/// default, each only when complete. A selected node without a complete selected set
			/// falls through to the expanded or default set.
			/// </summary>
			private void DrawChild(Graphics g)
			{
				Bitmap bmLeft = null,
					   bmSlice = null,
					   bmRight = null;

				// determine the proper set of bitmaps to use
				if (Selected && AreSelectedImagesValid())
				{
					if (Expanded && AreSelectedExpandedImagesValid())
					{
						bmLeft = m_bmLeftSelectedExpanded;
						bmSlice = m_bmSliceSelectedExpanded;
						bmRight = m_bmRightSelectedExpanded;
					}
					else
					{
						bmLeft = m_bmLeftSelected;
						bmSlice = m_bmSliceSelected;
						bmRight = m_bmRightSelected;
					}
				}
				else if (Expanded && AreExpandedImagesValid())
				{
					bmLeft = m_bmLeftExpanded;
					bmSlice = m_bmSliceExpanded;
					bmRight = m_bmRightExpanded;
				}
				else
				{
					bmLeft = m_bmLeft;
					bmSlice = m_bmSlice;
					bmRight = m_bmRight;
				}

				// Scaling happens in locals only, so the stored bitmaps keep their size and the
				// rescale repeats on every paint where the heights differ.
				AdaptBitmapHeight(ref bmLeft, ClientRectangle.Height);
				AdaptBitmapHeight(ref bmSlice, ClientRectangle.Height);
				AdaptBitmapHeight(ref bmRight, ClientRectangle.Height);

                // draw left and right bitmaps
                if (bmLeft != null && bmRight != null)
                {
                    // Caps are drawn only if both exist, each inset one pixel from its side.
                    g.DrawImage(bmLeft, ClientRectangle.X + 1, ClientRectangle.Y, bmLeft.Width, bmLeft.Height);
                    g.DrawImage(bmRight, ClientRectangle.Right - bmRight.Width - 1, ClientRectangle.Y, bmRight.Width, bmRight.Height);
                }

				// bmSlice must not be null here, since its Width and Height are read to build the
				// brush.
				using (TextureBrush brushSlice = new TextureBrush(bmSlice, new Rectangle(0, 0, bmSlice.Width, bmSlice.Height)))
				{
					// Aligns the tiling origin with the top of the client area; TileFlipY mirrors
					// alternate tiles vertically.
					brushSlice.TranslateTransform(0, ClientRectangle.Y);
					brushSlice.WrapMode = System.Drawing.Drawing2D.WrapMode.TileFlipY;

					// Example: width 150 with 10-pixel caps gives offsets of 11 and 11, so the
					// slice fills x 11 to 139, a width of 128.
					int leftOffset = bmLeft != null ? bmLeft.Width + 1 : 0;
					int rightOffset = bmRight != null ? bmRight.Width + 1 : 0;

					g.FillRectangle(brushSlice,
						ClientRectangle.X + leftOffset,
						ClientRectangle.Y,
						ClientRectangle.Width - (leftOffset + rightOffset),
						ClientRectangle.Height);
				}

				// Text goes last so it sits on top of the bitmaps.
				DrawText(g);
			}

			private void DrawText(Graphics g)
			{
				Font fontText = m_bMouseOver ? m_fontSelected : m_font;
				SizeF textSize = g.MeasureString(Text, fontText);

				// Fixed 20-pixel indent; y centres the text, e.g. a height of 50 and a measured
				// text height of 15 give y = 17.
				int x = 20;
				int y = (Height - (int)textSize.Height) / 2;

				// Disabled or blocked nodes draw in gray; enabled nodes draw white when selected
				// and in ForeColor otherwise.
				Color color = SystemColors.GrayText;

				if (Enabled)
				{
					color = Selected ? Color.White : ForeColor;
				}

				using (SolidBrush brush = new SolidBrush(color))
				{
					g.DrawString(Text, fontText, brush, x, y);
				}
			}

			/// <summary>
			/// Measures with the normal, non-underlined font; reading Handle creates the window
			/// handle if it does not exist yet.
			/// </summary>
			private int CalculateTextWidth()
			{
				int width = 0;

				using (Graphics g = Graphics.FromHwnd(Handle))
				{
					width = (int)g.MeasureString(Text, m_font).Width;
				}

				return width;
			}

			/// <summary>
			/// Rescales to the target height while keeping the width; a null bitmap, or one already
			/// at that height, is left unchanged.
			/// </summary>
			private static void AdaptBitmapHeight(ref Bitmap bitmap, int height)
			{
				if (bitmap != null && bitmap.Height != height)
				{
					bitmap = (Bitmap)bitmap.GetThumbnailImage(bitmap.Width, height, null, IntPtr.Zero);
				}
			}
			#endregion paint methods

			#region Events
			/// <summary>
			/// Toggle-button clicks flip the expanded state only when CanCollapse is true;
			/// otherwise nothing happens and no event is raised.
			/// </summary>
			private void ButtonToggle_Click(object sender, EventArgs e)
			{
				if ( m_bCanCollapse )
				{
					Expanded = !Expanded;

					if (SideViewNodeExpanded != null)
					{
						SideViewNodeExpanded(this, e);
					}
				}
			}

			/// <summary>
			/// The hidden Enabled property does not change Control.Enabled, so clicks can still
			/// arrive and are filtered here.
			/// </summary>
			private void TreeNode_Click(object sender, EventArgs e)
			{
				if (Enabled)
				{
					// notify the sideview that this node has been clicked
					if (SideViewNodeClicked != null)
					{
						// The args carry this node; SideView's handler selects it and deselects
						// the rest before Expand runs below.
						SideViewNodeClicked(sender, new SideViewNodeEventArgs(this));
					}
			
					// if we can toggle the node and not this node is not expended
					Expand();

					if (SideViewNodeExpanded != null)
					{
						SideViewNodeExpanded(this, e);
					}
				}
			}

			private void TreeNode_MouseEnter(object sender, EventArgs e)
			{
				if (Enabled)
				{
					// The hover underline is turned on only for enabled nodes, but MouseLeave
					// clears it unconditionally.
					m_bMouseOver = true;
					Invalidate();
				}
			}

			private void TreeNode_MouseLeave(object sender, EventArgs e)
			{
				m_bMouseOver = false;
				Invalidate();
			}

			#endregion Events

			#region public properties
			/// <summary>
			/// Setting the value always shows or hides the direct children, swaps the arrow images
			/// and repaints, even if the value is unchanged; the SideView still has to restack
			/// positions afterwards.
			/// </summary>
			public bool Expanded
			{
				get { return m_bExpanded; }
				set 
				{
					m_bExpanded = value;
					ShowChildNodes(value);
					UpdateToggleButton();
					Invalidate();
				}
			}

			/// <summary>
			/// Defaults to false, which makes the toggle button and Expand do nothing; assigning
			/// false also forces the node open so its children can't stay hidden.
			/// </summary>
			public bool CanCollapse
			{
				get { return m_bCanCollapse; }
				set
				{
					m_bCanCollapse = value;

					if (!value)
					{
						Expanded = true;
					}
				}
			}

			/// <summary>
			/// Hides Control.Height, so a resize through a SideViewNode reference also recentres
			/// the arrow; a resize through a base Control reference skips that.
			/// </summary>
			public new int Height
			{
				get { return base.Height; }
				set 
				{
					base.Height = value;

					// update toggle button
					Point p = m_toggleButton.Location;
					p.Y = (Height - m_toggleButton.Height) / 2;
					m_toggleButton.Location = p;
				}
			}

			/// <summary>
			/// Hides Control.Enabled; the getter also reports false while Blocked is true, and
			/// setting true on a blocked node still stores false.
			/// </summary>
			public new bool Enabled
			{
				get { return m_bEnabled && !m_bBlocked; }
				set
				{
					m_bEnabled = value && !m_bBlocked;

					// Disabling collapses the node and deselects and disables every direct child;
					// enabling passes true on to the children even if this node stays blocked.
					if (!value)
					{
						Expanded = false;
					}

					foreach (SideViewNode node in m_nodeList)
					{
						if (!value)
						{
							node.Selected = false;
						}

						node.Enabled = value;
					}
				}
			}

			/// <summary>
			/// Changing Blocked triggers no repaint and leaves m_bEnabled as stored, but the
			/// Enabled getter reflects it immediately.
			/// </summary>
			public bool Blocked
			{
				get { return m_bBlocked; }
				set 
				{
					m_bBlocked = value;
				}
			}

			/// <summary>
			/// A request to select a blocked node is refused without notice; deselecting always
			/// works. Each accepted change repaints.
			/// </summary>
			public bool Selected
			{
				get { return m_bSelected; }
				set
				{
					if (value && m_bBlocked)
					{
						return;
					}

					m_bSelected = value;

					Invalidate();
				}
			}

			/// <summary>
			/// Replacing the font rebuilds the two derived fonts from the new size.
			/// </summary>
			public new Font Font
			{
				get { return base.Font; }
				set
				{
					DisposeFonts();
					base.Font = value;
					LoadFonts();
				}
			}

			/// <summary>
			/// Returns a copy, so callers can loop over it while the node's list changes.
			/// </summary>
			public SideViewNode[] Nodes
			{
				get { return m_nodeList.ToArray(); }
			}

			internal bool IsBottomChild
			{
				get { return m_bIsBottomChild; }
				set { m_bIsBottomChild = value; }
			}

			/// <summary>
			/// A new child takes its visibility from the current expanded state, and the arrow
			/// becomes clickable. Adding the same node twice lists it twice.
			/// </summary>
			internal void AddChild(SideViewNode node)
			{
				if (node == null)
				{
					throw new ArgumentNullException("node");
				}

				node.Visible = Expanded;
				node.m_parentNode = this;

				if (m_nodeList.Count > 0 && m_nodeList[m_nodeList.Count - 1].IsBottomChild)
				{
					// Inserting at Count - 1 keeps the bottom piece from AddBottomChild at the
					// end of the list, below the sub-entries.
					m_nodeList.Insert(m_nodeList.Count - 1, node);
				}
				else
				{
					m_nodeList.Add(node);
				}

				m_toggleButton.Enabled = true;
			}

			public SideViewNode ParentNode
			{
				get { return m_parentNode; }
			}

			/// <summary>
			/// The arrow stays enabled while any child remains, the bottom piece included; a node
			/// not in the list is ignored.
			/// </summary>
			public void RemoveChild(SideViewNode node)
			{
				if (m_nodeList.Contains(node))
				{
					m_nodeList.Remove(node);
				}

				m_toggleButton.Enabled = Nodes.Length > 0;
			}

			/// <summary>
			/// The setters only store references; the node uses them on its next repaint.
			/// </summary>
			public void SetSelectedBitmaps(Bitmap left, Bitmap slice, Bitmap right)
			{
				m_bmLeftSelected = left;
				m_bmSliceSelected = slice;
				m_bmRightSelected = right;
			}

			public void SetSelectedExpandedBitmaps(Bitmap left, Bitmap slice, Bitmap right)
			{
				m_bmLeftSelectedExpanded = left;
				m_bmSliceSelectedExpanded = slice;
				m_bmRightSelectedExpanded = right;
			}

			public void SetUnselectedBitmaps(Bitmap left, Bitmap slice, Bitmap right)
			{
				m_bmLeft = left;
				m_bmSlice = slice;
				m_bmRight = right;
			}

			public void SetUnselectedExpandedBitmaps(Bitmap left, Bitmap slice, Bitmap right)
			{
				m_bmLeftExpanded = left;
				m_bmSliceExpanded = slice;
				m_bmRightExpanded = right;
			}

			#endregion public properties

			#region private methods
			/// <summary>
			/// Only direct children are shown or hidden; grandchildren keep their own Visible
			/// value.
			/// </summary>
			private void ShowChildNodes(bool bShow)
			{
				foreach (SideViewNode node in Nodes)
				{
					node.Visible = bShow;
				}
			}

			/// <summary>
			/// Runs on body clicks: a collapsed node opens, and a selected, expanded node closes
			/// unless one of its children is selected. With SideView handling the click, the
			/// clicked node's children have just been deselected, so clicking an open parent closes
			/// it. Does nothing while CanCollapse is false.
			/// </summary>
			private void Expand()
			{
				if (m_bCanCollapse)
				{
					if (Selected)
					{
						if (!Expanded)
						{
							Expanded = true;
						}
						else
						{
							bool bChildSelected = false;

							foreach (SideViewNode child in Nodes)
							{
								if (child.Selected)
								{
									bChildSelected = true;
									break;
								}
							}

							if (!bChildSelected)
							{
								Expanded = false;
							}
						}
					}
					else if (!Expanded)
					{
						Expanded = true;
					}
				}
			}

			/// <summary>
			/// Only the active and pressed images follow the state: the up arrow when expanded, the
			/// down arrow otherwise.
			/// </summary>
			private void UpdateToggleButton()
			{
                if (Expanded)
                {
                    m_toggleButton.ActiveBitmap = Resources.SideViewUpActive;
                    m_toggleButton.PressedBitmap = Resources.SideViewUpPressed;
                }
                else
                {
                    m_toggleButton.ActiveBitmap = Resources.SideViewDownActive;
                    m_toggleButton.PressedBitmap = Resources.SideViewDownPressed;
                }
           }
			#endregion private methods
		}

		#region data members
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Invisible anchor of the tree: it is never added to Controls, and its children are the
		/// top-level entries.
		/// </summary>
		private SideViewNode m_rootNode;
		/// <summary>
		/// Holds every node passed to AddNode, at any depth; bottom pieces are not included.
		/// </summary>
		private List<SideViewNode> m_nodeList;
		/// <summary>
		/// Set by clicks; stays null until the first one.
		/// </summary>
		private SideViewNode m_selectedNode;

		/// <summary>
		/// Backing field for the hidden Enabled; it starts false, so the getter reports false until
		/// Enabled is assigned.
		/// </summary>
		private bool m_bEnabled;

        /// <summary>
        /// Font handed to sub-entries in AddNode, captured from the control's Font at construction.
        /// </summary>
        private Font m_childFont;

		#region event handling
		public event SideViewEventHandler NodeSelected;
		#endregion event handling
		#endregion data members

		public SideView()
		{
			InitializeComponent();

			m_nodeList = new List<SideViewNode>();
			// The root is created without a toggle button and forced open, so top-level entries
			// are visible as soon as they are added.
			m_rootNode = new SideViewNode("root", false);
			m_rootNode.Expanded = true;

			m_childFont = Font;
		}

		#region disposal
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion disposal

		#region implementation

		private void InitializeComponent()
		{
			this.SuspendLayout();
			//
			// TreeView
			//
			this.AutoScrollMargin = new System.Drawing.Size(5, 5);
			this.Name = "SideView";
			this.Size = new System.Drawing.Size(150, 133);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Gives every registered node the full client size, height included.
		/// </summary>
		private void SideView_Layout(object sender, LayoutEventArgs e)
		{
			Size size = ClientSize;

			foreach (SideViewNode node in m_nodeList)
			{
				node.Size = size;
			}
		}

		/// <summary>
		/// Selection is applied before restacking and before NodeSelected, so handlers see the
		/// final state; the node's Expand runs only after this returns.
		/// </summary>
		private void SideViewNode_Clicked(object sender, SideViewNode.SideViewNodeEventArgs e)
		{
			SelectNode(e.Node);
			m_selectedNode = e.Node;
			UpdateNodePosition();
			SendNotification(e.Node);
		}

		private void SelectNode(SideViewNode sideViewNode)
		{
			SelectNode(sideViewNode, m_rootNode);
		}

		/// <summary>
		/// Depth-first: each node is marked selected only if it is the target, then its subtree is
		/// processed. Afterwards, if that node ended up selected, the target's direct parent
		/// (unless it is the root) is reselected, undoing the clear made when the parent itself was
		/// visited. Example: clicking child a1 of A first clears A, then selects a1 and A. Higher
		/// ancestors are not marked.
		/// </summary>
		private void SelectNode(SideViewNode sideViewNode, SideViewNode parentNode)
		{
			if (sideViewNode != null && parentNode != null)
			{
				// traverse all nodes
				foreach (SideViewNode node in parentNode.Nodes)
				{
					// set the selection state
					node.Selected = node == sideViewNode;

					// examine the child nodes
					SelectNode(sideViewNode, node);

					// check if any sub node was selected and update the 
					// selection state of the parent node
					if (node.Selected)
					{
						SideViewNode parent = sideViewNode.ParentNode;

						if (parent != null && parent != m_rootNode)
						{
							parent.Selected = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Restacks after a click or toggle, since showing or hiding children changes the vertical
		/// layout.
		/// </summary>
		private void TreeNode_Expanded(object sender, EventArgs e)
		{
			UpdateNodePosition();
		}

		#region public methods
		public void AddNode(SideViewNode node)
		{
			if (node == null)
			{
				throw new ArgumentNullException("node");
			}

			AddNode(node, null);
		}

		/// <summary>
		/// A null parent makes the node top-level, with parent bitmaps for all four states, the
		/// control's Font and a height of 50. Otherwise the node gets only the unselected child
		/// bitmaps, ChildFont and a height of 30, and the parent receives a bottom piece if it has
		/// none.
		/// </summary>
		public void AddNode(SideViewNode node, SideViewNode parentNode)
		{
			if (node == null)
			{
				throw new ArgumentNullException("node");
			}

			if (parentNode == null)
			{
				parentNode = m_rootNode;
		
				SetMainBitmaps(node);
				node.Font = Font;
                node.Height = 50;
			}
			else
			{
				SetSubBitmaps(node);
				
				// This runs before parentNode.AddChild(node). The bottom piece then becomes
				// the first child and stays last, as AddChild inserts new entries before it.
				AddBottomChild(parentNode);

				node.Font = m_childFont;
				node.Height = 30;
			}

			// Nodes span the client width at the time they are added.
			node.Width = ClientRectangle.Width;

			// add event handlers
			node.SideViewNodeClicked += new SideViewNode.SideViewNodeEventHandler(SideViewNode_Clicked);
			node.SideViewNodeExpanded += new EventHandler(TreeNode_Expanded);

			// The parent link must exist before restacking, because UpdateNodePosition walks the
			// tree from the root, not m_nodeList.
			parentNode.AddChild(node);
			m_nodeList.Add(node);
			
			Controls.Add(node);

			UpdateNodePosition();
		}

		/// <summary>
		/// Adds one closing piece per parent; the loop finds an existing piece, so later
		/// sub-entries reuse it. The piece uses the same bitmaps for selected and unselected state,
		/// is as tall as the bottom-left bitmap, and is neither wired to click events nor put in
		/// m_nodeList.
		/// </summary>
		private void AddBottomChild(SideViewNode node)
		{
			// check if a bottom child already exists
			bool bHasBottomChild = false;

			foreach (SideViewNode child in node.Nodes)
			{
				if (child.IsBottomChild)
				{
					bHasBottomChild = true;
					break;
				}
			}

			if (!bHasBottomChild)
			{
				// create 'node bottom'
				SideViewNode nodeBottom = new SideViewNode(string.Empty, false);

				nodeBottom.Height = Resources.SideViewChildBottomLeft.Height;
				nodeBottom.Width = ClientRectangle.Width;

				nodeBottom.IsBottomChild = true;
				
				nodeBottom.SetSelectedBitmaps(
					Resources.SideViewChildBottomLeft,
					Resources.SideViewChildBottomSlice,
					Resources.SideViewChildBottomRight);

				nodeBottom.SetUnselectedBitmaps(
					Resources.SideViewChildBottomLeft,
					Resources.SideViewChildBottomSlice,
					Resources.SideViewChildBottomRight);

				// AddChild sets its Visible from the parent's expanded state, so it appears and
				// disappears with the sub-entries.
				node.AddChild(nodeBottom);
				
				Controls.Add(nodeBottom);
			}
		}

		private void SetSubBitmaps(SideViewNode node)
		{
			if (node != null)
			{
				node.SetUnselectedBitmaps(
					Resources.SideViewChildUnselectedLeft,
					Resources.SideViewChildUnselectedSlice,
					Resources.SideViewChildUnselectedRight);
			}
		}

		private void SetMainBitmaps(SideViewNode node)
		{
			if (node != null)
			{
                node.SetSelectedBitmaps(
                    Resources.SideViewParentSelectedLeft,
                    Resources.SideViewParentSelectedSlice,
                    Resources.SideViewParentSelectedRight);

                node.SetUnselectedBitmaps(
                    Resources.SideViewParentUnselectedLeft,
                    Resources.SideViewParentUnselectedSlice,
                    Resources.SideViewParentUnselectedRight);

                node.SetSelectedExpandedBitmaps(
                    Resources.SideViewParentSelectedExpandedLeft,
                    Resources.SideViewParentSelectedExpandedSlice,
                    Resources.SideViewParentSelectedExpandedRight);

                node.SetUnselectedExpandedBitmaps(
                    Resources.SideViewParentUnselectedExpandedLeft,
                    Resources.SideViewParentUnselectedExpandedSlice,
                    Resources.SideViewParentUnselectedExpandedRight);
            }
        }

		#region public properties
		/// <summary>
		/// Passes the value to every registered node, which for false also collapses them and
		/// deselects their children, then restacks because collapsed groups free up space.
		/// </summary>
		public new bool Enabled
		{
			get { return m_bEnabled; }
			set 
			{
				m_bEnabled = value;

				foreach (SideViewNode node in m_nodeList)
				{
					node.Enabled = value;
					node.Invalidate();
				}

				UpdateNodePosition();
				Invalidate();
			}
		}

		/// <summary>
		/// Changing it affects only sub-entries added afterwards.
		/// </summary>
		public Font ChildFont
		{
			get { return m_childFont; }
			set { m_childFont = value; }
		}

		public SideViewNode SelectedNode
		{
			get { return m_selectedNode; }
		}

		#endregion public properties

		#region private methods

		private SideViewNode[] Nodes
		{
			get { return m_nodeList.ToArray(); }
		}

		/// <summary>
		/// Checks direct children only: returns parentNode when sideViewNode is one of them,
		/// otherwise null. parentNode must not be null when sideViewNode is set.
		/// </summary>
		private SideViewNode GetParent(SideViewNode sideViewNode, SideViewNode parentNode)
		{
			SideViewNode parent = null;

			if (sideViewNode != null)
			{
				foreach (SideViewNode node in parentNode.Nodes)
				{
					if (node == sideViewNode)
					{
						parent = parentNode;
						break;
					}
				}
			}

			return parent;
		}

		private void SendNotification(SideViewNode node)
		{
			if (NodeSelected != null)
			{
				// The action is always reported as ByMouse.
				NodeSelected(this, new SideViewEventArgs(node, TreeViewAction.ByMouse));
			}
		}

		/// <summary>
		/// Stacks nodes from the top padding down; only the height component of size is used, as
		/// the running y coordinate, and x positions are left as they are.
		/// </summary>
		private void UpdateNodePosition()
		{
			Rectangle r = ClientRectangle;
            Size size = new Size(r.Left + Padding.Left, ClientRectangle.Top + Padding.Top);

            UpdateNodePosition(m_rootNode, ref size);
		}

		/// <summary>
		/// Depth-first in list order, so each parent's children follow it directly and the bottom
		/// piece, kept last, closes the group. Hidden nodes take no space, but their children are
		/// still visited. Example: with no padding, A (50) expanded with a1 (30) and a bottom piece
		/// of height h, then B, gives A at 0, a1 at 50, the bottom piece at 80 and B at 80 + h.
		/// </summary>
		private void UpdateNodePosition(SideViewNode parentNode, ref Size size)
		{
			if (parentNode != null)
			{
				// traverse all nodes
				foreach (SideViewNode node in parentNode.Nodes)
				{
					if (node.Visible)
					{
				        // update position
						Point p = node.Location;
						p.Y = size.Height;
						node.Location = p;
						
						// update height
						size.Height += node.Height;
					}

					// examine the child nodes
					UpdateNodePosition(node, ref size);
				}
			}
		}

		/// <summary>
		/// Marks selection over every registered node and its direct children: a child is selected
		/// only if it equals selection, and a registered node is selected if it is the selection or
		/// one of its children is. m_selectedNode follows the match, and a null selection changes
		/// nothing.
		/// </summary>
		private void UpdateSelection(SideViewNode selection)
		{
			if (selection != null)
			{
				foreach (SideViewNode node in Nodes)
				{
					bool bSelected = false;

					// child nodes
					foreach (SideViewNode childNode in node.Nodes)
					{
						if (childNode.Equals(selection))
						{
							bSelected = true;
							childNode.Selected = true;
							m_selectedNode = childNode;
						}
						else
						{
							childNode.Selected = false;
						}
					}

					// main nodes
					if (node.Equals(selection))
					{
						node.Selected = true;
						m_selectedNode = node;
					}
					else
					{
						node.Selected = bSelected;
					}
				}
			}
		}
		#endregion private methods
		#endregion public methods
		#endregion implementation
	}
}
