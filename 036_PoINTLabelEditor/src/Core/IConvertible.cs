/*
 * Declares conversion of an element's position and size to and from pixels at given horizontal and
 * vertical resolutions, plus its client rectangle.
 */
using System;
using System.Drawing;
using PoINT.LabelEditor.Renderer;

namespace PoINT.LabelEditor.Core {
    public interface IConvertible {
        Point GetPositionInPixels(float dpiX, float dpiY);
        Size  GetSizeInPixels(float dpiX, float dpiY);

        void SetPositionInPixels(Point positionInPixels, float dpiX, float dpiY);
        void SetSizeInPixels(Size sizeInPixels, float dpiX, float dpiY);

        Rectangle GetClientRectangleInPixels(IGraphicContext graphicContext);
    }
}
