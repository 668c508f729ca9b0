/*
 * Declares handler delegates for drag results, label elements, and variable image and text
 * requests, each taking a sender and typed arguments.
 */
using System;

namespace PoINT.LabelEditor {
    public delegate void DragResultEventHandler(object sender, DragResultEventArgs args);
    public delegate void LabelElementEventHandler(Object sender, LabelElementEventArgs args);
    public delegate void VariableImageEventHandler(object sender, VariableImageEventArgs args);
    public delegate void VariableTextEventHandler(object sender, VariableTextEventArgs args);
}
