namespace PoINT.LabelEditor
{
    using System;
    using System.IO;

    /// <summary>
    /// Factory class for creating new label objects, file handling classes.
    /// </summary>
    public class LabelFactory
	{
        /// <summary>
        /// Gets a file handler object for a specified file
        /// </summary>
        /// <param name="fileName">File name for that a file handler is needed</param>
        /// <returns>File handler object</returns>
        public static ILabelFile GetFileHandler(string fileName)
        {
            // A new handler is made on every call, and all of them share the one picture manager.
            return new FileHandler(fileName, PictureManager.GetInstance());
        }

        /// <summary>
        /// Gets a new empty label with a description.
        /// </summary>
        /// <param name="description">Description for the new label</param>
        /// <returns>The new empty label</returns>
        public static ILabel CreateEmptyLabel(string description)
        {
            // Each call returns a new, separate label.
            return new Label(description);
        }

        /// <summary>
        /// Gets the image manager object.
        /// </summary>
        /// <returns>The picture manager</returns>
        public static IPictureManager GetPictureManager()
        {
            return PictureManager.GetInstance();
        }
    }

    /// <summary>
    /// This class implements the interface for managing pictures. By this picture
    /// manager interface object pictures can be loaded, so they can be assigned
    /// to ILabelPictureElement objects for use in a label.
    /// </summary>
    internal class PictureManager : IPictureManager
    {
        private static PictureManager   instance = null;

        private PictureManager()
        {
        }

        internal static PictureManager GetInstance()
        {
            if (instance == null)
            {
                lock(padLock)
                {
                    // The check is repeated inside the lock because another thread may have
                    // created the instance while this one waited.
                    if (instance == null)
                    {
                        instance = new PictureManager();
                    }
                }
            }

            return instance;
        }

        private static readonly object  padLock = new object();

        #region IPictureManager Members

        /// <summary>
        /// Loads a picture from disc. The loaded picture can be used as background or
        /// for displaying by a ILabelPictureElement.
        /// </summary>
        /// <param name="fileName">File name of the picture that should be loaded</param>
        /// <returns>Object with the loaded picture</returns>
        IPictureObject IPictureManager.LoadPicture(string fileName)
        {
            System.IO.FileStream        input_file		    = null;
			// Creating the FileInfo does not touch the file. A missing file is reported when the
			// FileStream below opens it.
			System.IO.FileInfo			file_info		    = new System.IO.FileInfo(fileName);
			PictureObject               picture_obj         = new PictureObject();

			using (input_file = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
			{
				using (System.IO.BinaryReader binary_reader = new System.IO.BinaryReader(input_file))
				{
                    // Reads the whole file into memory. ReadBytes returns fewer bytes if the
                    // stream ends early.
                    picture_obj.PictureData = binary_reader.ReadBytes((int)file_info.Length);
                }
			}

			return picture_obj;
        }

        /// <summary>
        /// Loads a picture from the current position in the input stream.
        /// </summary>
        /// <param name="reader">File reader where to read from</param>
        /// <param name="byteCount">Amount of bytes to read.</param>
        /// <returns>Loaded picture</returns>
        IPictureObject IPictureManager.LoadPicture(System.IO.BinaryReader reader, int byteCount)
        {
            PictureObject       picture = new PictureObject();

            // Reads from the reader's current position and leaves it advanced past the bytes read.
            // At end of stream, fewer than byteCount bytes come back.
            picture.PictureData = reader.ReadBytes(byteCount);

            return picture;
        }

        #endregion
    }
}
