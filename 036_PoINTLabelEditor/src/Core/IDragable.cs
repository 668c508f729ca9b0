/*
 * Declares setting an element's current position at given resolutions, then applying it.
 */
using System.Drawing;
using PoINT.LabelEditor.Renderer;

namespace PoINT.LabelEditor.Core {
	public interface IDragable {
        void SetCurrentPosition(Point position, float dpiX, float dpiY);
        void ApplyPosition();
	}
}
