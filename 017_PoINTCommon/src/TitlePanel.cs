/*
 * Draws a title bar with an optional header image and a title, which is either an image or, when
 * no title image is set, a text string in the control's font and fore color. The top-left corner
 * of each element comes from CalculateLocation, which places a given size inside the panel
 * according to a ContentAlignment and a Padding. Every property setter stores its value and calls
 * Invalidate, so the next paint shows the change. Painting is done by TitlePanel_Paint, which
 * InitializeComponent attaches to the Paint event.
 */
using System.Windows.Forms;
using System.Drawing;

namespace PoINT.Common
{
    public class TitlePanel : UserControl
    {
        #region Felder

        private Bitmap headerImage;
        private Bitmap titleImage;
        private string titleText;
        private ContentAlignment headerAlignment;
        private ContentAlignment titleAlignment;
        private Padding headerMargin;
        private Padding titleMargin;

        #endregion

        #region Konstruktor

        public TitlePanel()
        {
            // Attaches TitlePanel_Paint to the Paint event; this is the only place the handler is
            // subscribed, so without the call nothing is drawn.
            this.InitializeComponent();

            // Defaults place the header in the top-right corner with no margin, and the title
            // vertically centred on the left with 10 pixels on each side.
            headerAlignment = ContentAlignment.TopRight;
            titleAlignment = ContentAlignment.MiddleLeft;

            headerMargin = new Padding(0, 0, 0, 0);
            titleMargin = new Padding(10, 0, 10, 0);

            // All drawing happens in the paint handler into an off-screen buffer, and ResizeRedraw
            // repaints on resize, which matters because every position is computed from the
            // current size.
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

        }

        #endregion


        #region Event handler

        private void TitlePanel_Paint(object sender, PaintEventArgs e)
        {
            Rectangle clientRect = new Rectangle(0, 0, this.Width, this.Height);

            // The header is drawn first, so a title drawn afterwards lies on top wherever they
            // overlap.
            if (headerImage != null)
            {
                Point headerPos = CalculateLocation(headerImage.Size, headerAlignment, headerMargin);

                e.Graphics.DrawImage(headerImage, headerPos.X, headerPos.Y, headerImage.Width, headerImage.Height);
            }

            // A title image takes precedence: TitleText is not drawn while TitleImage is set.
            if (titleImage != null)
            {
                Point titlePos = CalculateLocation(titleImage.Size, titleAlignment, titleMargin);

                e.Graphics.DrawImage(titleImage, titlePos.X, titlePos.Y, titleImage.Width, titleImage.Height);
            }

            else if (!string.IsNullOrEmpty(titleText))
            {
                // The text is measured in the current font so its size can be aligned like an
                // image's; the float size is then converted to whole pixels.
                SizeF textSize = e.Graphics.MeasureString(titleText, this.Font);
                
                Point titlePos = CalculateLocation(textSize.ToSize(), titleAlignment, titleMargin);

                // A new brush is created for each paint and disposed at the end of the block.
                using(SolidBrush brush = new SolidBrush(this.ForeColor)) 
                {
                    e.Graphics.DrawString(titleText, this.Font, brush, titlePos.X, titlePos.Y);
                }
            }
        }

        #endregion

        #region Hilfsfunktionen

        /// <summary>
        /// Returns the top-left point for content of the given size. Left and right alignments use
        /// padding.Left or padding.Right, and top and bottom alignments use padding.Top or
        /// padding.Bottom, while centred axes ignore padding and halve with integer division.
        /// Example: a 328 x 150 panel with 100 x 13 text, MiddleLeft and the default title margin
        /// gives X = 10 and Y = (150 - 13) / 2 = 68. Content larger than the panel yields negative
        /// coordinates.
        /// </summary>
        Point CalculateLocation(Size size, ContentAlignment alignment, Padding padding)
        {
            Rectangle clientRect = new Rectangle(0, 0, this.Width, this.Height);

            Point location = new Point();

            switch (alignment)
            {
                case ContentAlignment.BottomCenter:
                    location.X = (clientRect.Width - size.Width) / 2;
                    location.Y = clientRect.Height - size.Height - padding.Bottom;
                    break;

                case ContentAlignment.BottomLeft:
                    location.X = padding.Left;
                    location.Y = clientRect.Height - size.Height - padding.Bottom;
                    break;

                case ContentAlignment.BottomRight:
                    location.X = clientRect.Width - size.Width - padding.Right;
                    location.Y = clientRect.Height - size.Height - padding.Bottom;
                    break;

                case ContentAlignment.MiddleCenter:
                    location.X = (clientRect.Width - size.Width) / 2;
                    location.Y = (clientRect.Height - size.Height) / 2;
                    break;

                case ContentAlignment.MiddleLeft:
                    location.X = padding.Left;
                    location.Y = (clientRect.Height - size.Height) / 2;
                    break;

                case ContentAlignment.MiddleRight:
                    location.X = clientRect.Width - size.Width - padding.Right;
                    location.Y = (clientRect.Height - size.Height) / 2;
                    break;

                case ContentAlignment.TopCenter:
                    location.X = (clientRect.Width - size.Width) / 2;
                    location.Y = padding.Top;
                    break;

                case ContentAlignment.TopLeft:
                    location.X = padding.Left;
                    location.Y = padding.Top;
                    break;

                case ContentAlignment.TopRight:
                    location.X = clientRect.Width - size.Width - padding.Right;
                    location.Y = padding.Top;
                    break;
            }
            // An alignment value that matches none of the cases leaves the point at 0, 0.
            return location;
        }

        #endregion


        #region Eigenschaften

        /// <summary>
        /// Ruft den Anzeigetext des Panels ab oder legt diesen fest.
        /// </summary>
        public string TitleText
        {
            get { return titleText; }
            set
            {
                titleText = value;
                this.Invalidate();  // display the new value
            }
        }

        /// <summary>
        /// Ruft das im Panel anzuzeigende Kopfzeilen Bild ab oder legt dieses fest
        /// </summary>
        public Bitmap HeaderImage
        {
            get { return headerImage; }
            set
            {
                headerImage = value;
                // Redraws so the new image appears; the panel keeps only the reference and does
                // not dispose the image.
                this.Invalidate();
            }
        }

        /// <summary>
        /// Ruft die im Panel anzuzeigende Titelzeile ab oder legt diese fest.
        /// </summary>
        public Bitmap TitleImage
        {
            get { return titleImage; }
            set
            {
                titleImage = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Ruft die Ausrichtung eines Kopfzeilen Bildes innerhalb des Panels ab oder legt diese fest.
        /// </summary>
        public ContentAlignment HeaderAlignment
        {
            get { return headerAlignment; }
            set
            {
                headerAlignment = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Ruft die Ausrichtung eines Anzeigetextes oder Titelbildes innerhalb des Panels ab oder legt diese fest.
        /// </summary>
        public ContentAlignment TitleAlignment
        {
            get { return titleAlignment; }
            set
            {
                titleAlignment = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Ruft den Abstand zwischen einem Kopfzeilen Bild und dem Panel-Rand ab oder legt diesen fest.
        /// </summary>
        public Padding HeaderMargin
        {
            get { return headerMargin; }
            set
            {
                headerMargin = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Ruft den Abstand zwischen Anzeigetext bzw. Titelbild und dem Panel-Rand ab oder legt diesen fest.
        /// </summary>
        public Padding TitleMargin
        {
            get { return titleMargin; }
            set
            {
                titleMargin = value;
                this.Invalidate();
            }
        }

        #endregion




        #region Vom Komponenten - Designer generierter Code

        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer container; base.Dispose then disposes the control itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TitlePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "TitlePanel";
            this.Size = new System.Drawing.Size(328, 150);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.TitlePanel_Paint);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
