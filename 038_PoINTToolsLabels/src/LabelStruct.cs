/*
 * Holds a label's preview, description and modification time in a serializable form. The preview
 * is kept as PNG bytes rather than as an Image, and is converted on every get and set, so each
 * read of Preview decodes a new Image object.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace PoINT.Tools.Labels
{
    /// <summary>
    /// Structure that represents the main info about a label
    /// </summary>
    [Serializable]
    public class LabelStruct
    {

        private byte[] _preview;
        private string _description;
        private DateTime _modificationTime;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="preview">Label preview</param>
        /// <param name="description">Label description</param>
        /// <param name="modificationTime">Label modification time</param>
        public LabelStruct(Image preview, string description, DateTime modificationTime)
        {
            // A null preview is stored as null and read back as null.
            _preview = BitmapToByteArray(preview);
            _description = description;
            _modificationTime = modificationTime;
        }

        /// <summary>
        /// Label preview
        /// </summary>
        public Image Preview
        {
            get { return ByteArrayToBitmap(_preview); }
            set { _preview = BitmapToByteArray(value); }
        }

        /// <summary>
        /// Label description
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// Label modification time
        /// </summary>
        public DateTime ModificationTime
        {
            get { return _modificationTime; }
            set { _modificationTime = value; }
        }

        /// <summary>
        /// Copies the image into a fresh Bitmap before saving it as PNG, so any source image that
        /// GDI+ can draw from can be encoded.
        /// </summary>
        private static byte[] BitmapToByteArray(Image preview)
        {
            byte[] imageBytes = null;
            if (preview != null)
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    using (Bitmap tmpBitmap = new Bitmap(preview))
                    {
                        tmpBitmap.Save(memoryStream, ImageFormat.Png);
                        imageBytes = memoryStream.GetBuffer();
                    }
                }
            }
            return imageBytes;
        }
        /// <summary>
        /// Decodes the stored bytes into a new Bitmap on each call, so callers own the result and
        /// changing it does not alter the stored bytes.
        /// </summary>
        private static Image ByteArrayToBitmap(byte[] bitmapBytes)
        {
            Image preview = null;
            if (bitmapBytes != null)
            {
                preview = new Bitmap(new MemoryStream(bitmapBytes));
            }
            return preview;
        }
    }
}
