/*
 * Wraps a label picture element for on-screen editing and printing, forwarding its picture
 * properties to the wrapped element and its drag, size and pixel-conversion calls to the inherited
 * DisplayElement methods. Drawing is handed to the injected renderer, and when the renderer asks
 * for a variable field's text, the request is passed on through this element's own event with this
 * element as sender.
 */
using System;
using System.Drawing;
using PoINT.LabelEditor.Renderer;


namespace PoINT.LabelEditor.Core
{
    public class DisplayImageElement : DisplayElement, ILabelPictureElement, IRenderable, ISelectable, IDragable, ISizable, IConvertible
    {   /// <summary>
        /// This event is raised when an editor implementer has to return a value for a variable field
        /// </summary>
        public event VariableFieldEventHandler VariableTextRequired;

        private IElementRenderer _renderer;

        public DisplayImageElement(LabelPictureElement labelPixtureElement, IElementRenderer renderer) : 
            base(labelPixtureElement)
        {
            _renderer = renderer;
            // The renderer keeps a reference to this element through this subscription, and a null
            // renderer makes the constructor throw here.
            _renderer.VariableTextRequired += new VariableFieldEventHandler(Renderer_VariableTextRequired);
        }

        private void Renderer_VariableTextRequired(object sender, VariableFieldEventArgs args)
        {
            // With no subscribers the request is dropped and the args are left as the renderer
            // filled them.
            if (VariableTextRequired != null)
            {
                VariableTextRequired(this, args);
            }
        }

        #region IRenderable Members
        void IRenderable.DrawElement(IGraphicContext graphicContext, RenderFlags renderFlags)
        {
            // Only RenderFlags.None counts as printing; any other flag value draws in editor mode
            // with isPrinting false.
            Draw(graphicContext, (renderFlags == RenderFlags.None));
        }

        private void Draw(IGraphicContext graphicContext, bool isPrinting)
        {
            _renderer.DrawElement((ILabelElement)this, graphicContext, isPrinting);
        }
        #endregion

        #region IDragable Members
        /// <summary>
        /// The explicit interface members here and below only forward to the inherited methods of
        /// the same name, with no extra logic.
        /// </summary>
        void IDragable.SetCurrentPosition(Point position, float dpiX, float dpiY)
        {
            SetCurrentPosition(position, dpiX, dpiY);
        }
        void IDragable.ApplyPosition()
        {
            ApplyPosition();
        }
        #endregion

        #region ISizable Members
        void ISizable.SetCurrentSize(Size size, float dpiX, float dpiY)
        {
            SetCurrentSize(size, dpiX, dpiY);
        }
        void ISizable.ApplySize()
        {
            ApplySize();
        }
        #endregion

        #region IConvertible Member
        Point IConvertible.GetPositionInPixels(float dpiX, float dpiY)
        {
            return GetPositionInPixels(dpiX, dpiY);
        }

        Size IConvertible.GetSizeInPixels(float dpiX, float dpiY)
        {
            return GetSizeInPixels(dpiX, dpiY);
        }

        void IConvertible.SetPositionInPixels(Point positionInPixels, float dpiX, float dpiY)
        {
            SetPositionInPixels(positionInPixels, dpiX, dpiY);
        }

        void IConvertible.SetSizeInPixels(Size sizeInPixels, float dpiX, float dpiY)
        {
            SetSizeInPixels(sizeInPixels, dpiX, dpiY);
        }

        Rectangle IConvertible.GetClientRectangleInPixels(IGraphicContext graphicContext)
        {
            return GetClientRectangleInPixels(graphicContext);
        }

        #endregion

        #region ILabelPictureElement Members
        public LabelPictureSizeMode SizeMode
        {
            // Each picture property casts LabelElement to LabelPictureElement, so a different
            // element type there throws InvalidCastException on access.
            get { return ((LabelPictureElement)LabelElement).SizeMode; }
            set { ((LabelPictureElement)LabelElement).SizeMode = value; }
        }

        public LabelPictureType Type
        {
            get { return ((LabelPictureElement)LabelElement).Type; }
            set { ((LabelPictureElement)LabelElement).Type = value; }
        }

        public uint FieldNumber
        {
            get { return ((LabelPictureElement)LabelElement).FieldNumber; }
            set { ((LabelPictureElement)LabelElement).FieldNumber = value; }
        }

        public IPictureObject Picture
        {
            get { return ((LabelPictureElement)LabelElement).Picture; }
            set { ((LabelPictureElement)LabelElement).Picture = value; }
        }
        #endregion

        #region IBoundingCapable Members
        public bool HasRectangularRegion
        {
            // Always true, so picture elements are bounded by their rectangle.
            get { return true; }
        }
        #endregion
    }
}
