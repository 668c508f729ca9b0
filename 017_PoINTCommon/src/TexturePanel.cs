/*
 * Paints a panel background from three bitmaps: a left cap, a right cap, and a middle slice tiled
 * across the space between them. Each property setter keeps the given bitmap both as a source and
 * as the drawn copy. On every paint, AdaptBitmapHeight rescales the drawn copies from their
 * sources to the client height, so the artwork follows the panel height after a resize. Nothing is
 * painted unless SliceBitmap is set.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PoINT.Common
{
    public class TexturePanel : Panel
    {
        public TexturePanel()
        {
            InitializeComponent();
            // Buffered drawing composes the separate drawing steps off-screen, and ResizeRedraw
            // repaints on resize so the bitmaps are rescaled to the new height.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
        }

        #region Eigenschaften

        Bitmap _leftBitmap;
        Bitmap _leftSource;
        public Bitmap LeftBitmap
        {
            get { return _leftBitmap; }
            // The source stays unscaled, so each rescale starts from the given image rather than
            // from an earlier resized copy.
            set { _leftBitmap = value; _leftSource = value; }
        }

        Bitmap _sliceBitmap;
        Bitmap _sliceSource;
        public Bitmap SliceBitmap
        {
            get { return _sliceBitmap; }
            set { _sliceBitmap = value; _sliceSource = value; }
        }

        Bitmap _rightBitmap;
        Bitmap _rightSource;
        public Bitmap RightBitmap
        {
            get { return _rightBitmap; }
            set { _rightBitmap = value; _rightSource = value; }
        }

        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            DrawTexture(e.Graphics);
            base.OnPaint(e);
        }

        private void DrawTexture(Graphics g)
        {
            if (_sliceBitmap != null)
            {
                Rectangle clientRect = this.ClientRectangle;

                // Bitmaps auf Panelhöhe bringen
                AdaptBitmapHeight(_leftSource, ref _leftBitmap, clientRect.Height);
                AdaptBitmapHeight(_sliceSource, ref _sliceBitmap, clientRect.Height);
                AdaptBitmapHeight(_rightSource, ref _rightBitmap, clientRect.Height);
                
                // The caps are drawn only when both are set, and each is inset one pixel from its
                // edge.
                if (_leftBitmap != null && _rightBitmap != null)
                {
                    // Linkes Bitmap zeichnen
                    g.DrawImage(_leftBitmap, clientRect.X + 1, clientRect.Y, _leftBitmap.Width, _leftBitmap.Height);
                    // Rechtes Bitmap zeichnen
                    g.DrawImage(_rightBitmap, clientRect.Right - _rightBitmap.Width - 1, clientRect.Y, _rightBitmap.Width, _rightBitmap.Height);
                }

                using (TextureBrush brush = new TextureBrush(_sliceBitmap, new Rectangle(0, 0, _sliceBitmap.Width, _sliceBitmap.Height)))
                {
                    brush.TranslateTransform(0, clientRect.Y);
                    // The texture is repeated in either direction. They are also vertically flipped.
                    brush.WrapMode = WrapMode.TileFlipY;
                    
                    // The fill starts and ends one pixel past the width of each cap that is set;
                    // for example, a 20-pixel-wide left cap gives left = 21, so tiling starts 21
                    // pixels in.
                    int left = _leftBitmap != null ? _leftBitmap.Width + 1 : 0;
                    int right = _rightBitmap != null ? _rightBitmap.Width + 1 : 0;
                    
                    g.FillRectangle(brush, clientRect.X + left, clientRect.Y, clientRect.Width - (left + right), clientRect.Height);
                }
            }
        }

        /// <summary>
        /// Replaces bitmap with a copy of source at the given height, keeping the source's width,
        /// only when bitmap is set and its height differs; the source itself is reused if it
        /// already has that height. The replaced copy is disposed only when it is not the source,
        /// so bitmaps passed in through the properties are not disposed here.
        /// </summary>
        static void AdaptBitmapHeight(Bitmap source, ref Bitmap bitmap, int height)
        {
            if (bitmap != null && bitmap.Height != height)
            {
                Bitmap old = bitmap;
                bitmap = source.Height == height ? source : (Bitmap)source.GetThumbnailImage(source.Width, height, null, IntPtr.Zero);
                if (old != source)
                {
                    old.Dispose();
                }
            }
        }


        #region Vom Komponenten - Designer generierter Code

        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
         
        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion

        /// <summary>
        /// Only creates the empty container that Dispose releases.
        /// </summary>
        private void InitializeComponent()
        { 
            components = new System.ComponentModel.Container();
        }
}
}
