/*
 * Declares setting an element's current size at given resolutions, then applying it.
 */
using System.Drawing;
using PoINT.LabelEditor.Renderer;

namespace PoINT.LabelEditor.Core {
	public interface ISizable {
        void SetCurrentSize(Size size, float dpiX, float dpiY);
        void ApplySize();
	}
}
