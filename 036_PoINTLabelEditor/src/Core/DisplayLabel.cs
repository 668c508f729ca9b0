namespace PoINT.LabelEditor.Core
{
    /// <summary>
    /// A label opened for displaying and editing: it knows the file it belongs to and whether
    /// it has changed since it was loaded or saved.
    /// </summary>
    public class DisplayLabel
    {
        private ILabel      _label;
        private string      _path;
        private bool        _isModified;

        /// <summary>
        /// A label converted from an old file with a conversion error differs from that file,
        /// so it starts as modified.
        /// </summary>
        public DisplayLabel(ILabel label, string path, bool conversionError)
        {
            _label = label;
            _path = path;
            _isModified = conversionError;
            _label.LabelChanged += new PropertyChangedEventHandler(Label_LabelChanged);
        }

        private void Label_LabelChanged(object sender, PropertyChangedEventArgs args)
        {
            _isModified = true;
        }

        /// <summary>
        /// The file the label is saved to
        /// </summary>
        public string Path
        {
            get
            {
                return _path;
            }
            set
            {
                _path = value;
            }
        }

        /// <summary>
        /// Whether the label has changed since it was loaded or saved
        /// </summary>
        public bool IsModified
        {
            get
            {
                return _isModified;
            }
            set
            {
                _isModified = value;
            }
        }

        /// <summary>
        /// The label without displaying and rendering properties
        /// </summary>
        public ILabel GetLabel()
        {
            return _label;
        }
    }
}
