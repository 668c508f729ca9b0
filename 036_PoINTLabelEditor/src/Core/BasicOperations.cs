namespace PoINT.LabelEditor.Core
{
    using System;

    using PoINT.LabelEditor.Renderer;

    /// <summary>
    /// In this class some basic operations are implemented, for loading and saving a label.
    /// </summary>
    public class BasicOperations
    {
        /// <summary>
        /// The class holds only static members, so no instance is created.
        /// </summary>
        private BasicOperations()
        {
        }

        /// <summary>
        /// Saves the current label to the disc. The path for saving the label
        /// can be obtained through the <see cref="DisplayLabel.Path"/> property.
        /// </summary>
        /// <param name="label">Label that should be saved to the disc</param>
        public static void SaveLabelToDisc(DisplayLabel label)
        {
            if (label == null)
            {
                throw new ArgumentNullException("label");
            }

            ILabelFile label_file_interface = LabelFactory.GetFileHandler(label.Path);
            label_file_interface.StoreLabel(label.GetLabel());
            // Cleared only after StoreLabel returns. If storing throws, the label stays marked as
            // modified.
            label.IsModified = false;
        }

        /// <summary>
        /// Saves the current label to the disc with the specified path.
        /// </summary>
        /// <param name="label">Label that should be saved to the disc</param>
        /// <param name="path">Path with that the label should be saved</param>
        public static void SaveLabelToDisc(DisplayLabel label, string path)
        {
            if (label == null)
            {
                throw new ArgumentNullException("label");
            }

            if (string.IsNullOrEmpty(path))
            {
                // An empty path is reported with the same ArgumentNullException as a null one.
                throw new ArgumentNullException("path");
            }

            ILabelFile label_file_interface = LabelFactory.GetFileHandler(path);
            label_file_interface.StoreLabel(label.GetLabel());

            // Path and modified flag change only after a successful store, so a failed save keeps
            // the previous path.
            label.Path = path;
            label.IsModified = false;
        }

        /// <summary>
        /// Loads a label with the specified location from the disc.
        /// </summary>
        /// <param name="path">The location for loading the label</param>
        /// <returns>Loaded displayable label</returns>
        public static DisplayLabel LoadLabelFromDisc(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("path");
            }

            ILabelFile label_file_interface = LabelFactory.GetFileHandler(path);
            // Arguments are evaluated left to right, so ConversionError is read after LoadLabel
            // and belongs to this load.
            return new DisplayLabel(label_file_interface.LoadLabel(), path, label_file_interface.ConversionError);
        }

        /// <summary>
        /// Loads a label with the specified location from the disc. The loaded label are
        /// returned as conventional ILabel object, without displaying and rendering properties.
        /// </summary>
        /// <param name="path">The location for loading the label</param>
        /// <returns>Loaded label</returns>
        public static ILabel LoadLabelInterfaceFromDisc(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("path");
            }

            ILabelFile label_file_interface = LabelFactory.GetFileHandler(path);

            return label_file_interface.LoadLabel();
        }
    }
}
