using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace PoINT.Controls
{
    public class FontComboBox : ComboBox
    {
        /// <summary>
        /// Replacement for <see cref="FontFamily" />, because <see cref="FontFamily" /> can't be serialized
        /// </summary>
        private class FontBoxItem
        {
            private FontFamily _fontFamily;
            public FontBoxItem(FontFamily family)
            {
                _fontFamily = family;
            }

            /// <summary>
            /// The family name is what the list shows and what SelectFontByName compares against.
            /// </summary>
            public override string ToString()
            {
                return _fontFamily.Name;
            }

            public FontFamily FontFamily
            {
                get { return _fontFamily; }
            }
        }

        #region Members
        /// <summary>
        /// Default font size for non-font fonts
        /// </summary>
        private float _defaultSize = 8;
        #endregion

        #region Constuctor
        public FontComboBox()
        {
            InitializeComponent();

            // DropDownList keeps the user from typing a name that is not in the list, and
            // OwnerDrawFixed routes every entry through OnDrawItem.
            this.DropDownStyle = ComboBoxStyle.DropDownList;
            this.DrawMode = DrawMode.OwnerDrawFixed;
            _defaultSize = this.Font.Size;
            LoadFonts();
        }
        #endregion

        /// <summary>
        /// Loads the fonts
        /// </summary>
        private void LoadFonts()
        {
            InstalledFontCollection fontCol = new InstalledFontCollection();

            FontFamily[] families = fontCol.Families;
            foreach (FontFamily family in families)
            {
                this.Items.Add(new FontBoxItem(family));
            }

            // The selection starts on the control's own font; when no installed family matches its
            // name, nothing is selected and SelectedIndex stays -1.
            SelectFontByName(this.Font.Name);
        }

        /// <summary>
        /// Draws the item
        /// </summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            // An index of -1 is passed while the list has no current item; only the background
            // from the base call is drawn then.
            if (e.Index > -1)
            {
                FontBoxItem item = this.Items[e.Index] as FontBoxItem;
                if (item != null)
                {
                    try
                    {
                        e.DrawBackground();
                        // Every entry is drawn at the size the control's font had at construction,
                        // so changing Font later alters the family list's selection base but not
                        // this size.
                        using (Font font = new Font(item.FontFamily, _defaultSize))
                        {
                            e.Graphics.DrawString(item.ToString(), font, Brushes.Black, e.Bounds);
                        }
                    }
                    catch (Exception)
                    {
                        // if exception is thrown, just draw with base font
                        e.Graphics.DrawString(item.ToString(), this.Font, Brushes.Black, e.Bounds);
                    }
                }
            }
        }

        /// <summary>
        /// Selects the font item by the name of the font 
        /// </summary>
        /// <param name="fontName">Font name</param>
        public void SelectFontByName(string fontName)
        {
            // A null or empty name is ignored and leaves the current selection as it is.
            if (!string.IsNullOrEmpty(fontName))
            {
                for (int i = 0; i < this.Items.Count; i++)
                {
                    string strItem = this.Items[i].ToString();
                    // The match ignores case and stops at the first hit, so of two families whose
                    // names differ only in case the earlier one wins.
                    if (string.Compare(strItem, fontName, true) == 0)
                    {
                        this.SelectedIndex = i;
                        break;
                    }
                }
            }
        }

        #region Windows Form Designer generated code

        private IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();        
        }
        #endregion
    }
}
