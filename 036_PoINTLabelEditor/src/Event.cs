namespace PoINT.LabelEditor
{
    using System;

    /// <summary>
    /// This class contains information about an element after a variable text or image
    /// are requested for that element.
    /// </summary>
    public class LabelElementEventArgs : EventArgs
    {
        private ILabelElement       _labelElement;

        /// <summary>
        /// Constructor for the label element event
        /// </summary>
        /// <param name="labelElement">Element of that a label element event should be initialized</param>
        public LabelElementEventArgs(ILabelElement labelElement)
        {
            // Not checked for null; LabelElement returns whatever was passed here.
            _labelElement = labelElement;
        }

        /// <summary>
        /// The label element for those the event was raised
        /// </summary>
        public ILabelElement LabelElement
        {
            get
            {
                return _labelElement;
            }
        }
    }

    /// <summary>
    /// Event arguments for a drag operation event
    /// </summary>
    public class DragResultEventArgs : EventArgs
    {
        private System.Drawing.Rectangle	_rectangle;
        
        /// <summary>
        /// Constructor for the drag operation event
        /// </summary>
        /// <param name="rectangle">The result rectangle of the drag operation</param>
        public DragResultEventArgs(System.Drawing.Rectangle rectangle)
        {
            // Rectangle is a value type, so the drag result is kept as a copy.
            _rectangle = rectangle;
        }

        /// <summary>
        /// The result rectangle for a drag operation
        /// </summary>
        public System.Drawing.Rectangle Rectangle
        {
            get
            {
                return _rectangle;
            }
        }
    }

    /// <summary>
    /// This class contains information about a label element after a variable image
    /// is requested for that element.
    /// </summary>
    public class VariableImageEventArgs : EventArgs
    {
        /// <summary>
        /// Wraps the renderer's arguments instead of copying their values.
        /// </summary>
        private PoINT.LabelEditor.Renderer.VariableFieldEventArgs _args;

        /// <summary>
        /// Constructor for the variable image event
        /// </summary>
        /// <param name="args">renderer event arguments for which the event is raised</param>
        internal VariableImageEventArgs(PoINT.LabelEditor.Renderer.VariableFieldEventArgs args)
        {
            // args must not be null, since every property reads through it.
            _args = args;
        }

        /// <summary>
        /// The variable image for the image label element for which the event was raised
        /// </summary>
        public System.Drawing.Image VariableImage
        {
            get
            {
                return _args.VariableImage;
            }
            set
            {
                // Writes into the wrapped renderer arguments, so an image set by a handler is seen
                // by anyone holding that same object.
                _args.VariableImage = value;
            }
        }

        /// <summary>
        /// The label element for which the event was raised
        /// </summary>
        public ILabelPictureElement PictureElement
        {
            get
            {
                return _args.PictureElement;
            }
        }
    }

    /// <summary>
    /// This class contains information about a label element after a variable text
    /// is requested for that element.
    /// </summary>
    public class VariableTextEventArgs : EventArgs
    {
        private PoINT.LabelEditor.Renderer.VariableFieldEventArgs _args;

        /// <summary>
        /// Constructor for the variable text event
        /// </summary>
        /// <param name="args">renderer event arguments for which the event is raised</param>
        internal VariableTextEventArgs(PoINT.LabelEditor.Renderer.VariableFieldEventArgs args)
        {
            // As with the image variant, args must not be null, since every property reads and
            // writes through it.
            _args = args;
        }

        /// <summary>
        /// The variable text for the text label element for which the event was raised
        /// </summary>
        public string VariableText
        {
            get
            {
                return _args.VariableText;
            }
            set
            {
                // Stored in the wrapped renderer arguments, not in this object.
                _args.VariableText = value;
            }
        }

        /// <summary>
        /// The label element for which the event was raised
        /// </summary>
        public ILabelTextElement TextElement
        {
            get
            {
                return _args.TextElement;
            }
        }
    }
}
