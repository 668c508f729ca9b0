/*
 * Reads the description and preview image of a label file and tells whether the file carries the
 * label editor's file mark. The constructor first asks the label editor library to load the file;
 * only when that yields no label does it fall back to reading a fixed binary header straight from
 * disk. That header is first read in its short form to learn the format number, and a format 2
 * file is then reopened and read in its longer form, which also points to the preview image data.
 * Each path fills the same private fields, which the public properties expose.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace PoINT.Tools.Labels
{
    public class LabelHeader
    {
        const string POINT_FILEMARK = "PoINT Label Editor File";
        private const int FORMAT1 = 1;
        private const int FORMAT2 = 2;
        private const int FORMAT = 2; //Remember to change the value to match the gretest value between FORMAT1 and FORMAT2

        string _magic;
        uint _version;
        uint _format;
        string _description;
        Image _preview;

        /// <summary>
        /// Null and empty paths both raise ArgumentNullException; every other failure while reading
        /// is swallowed, leaving the fields unset.
        /// </summary>
        public LabelHeader(string labelFile)
        {
            if(string.IsNullOrEmpty(labelFile))
            {
                throw new ArgumentNullException("labelFile");
            }
            ReadLabel(labelFile);
        }

        /// <summary>
        /// A LabelEditorException from the library is treated like a null result, so the file still
        /// gets the raw header fallback.
        /// </summary>
        private void ReadLabel(string labelFile)
        {
            if (!string.IsNullOrEmpty(labelFile))
            {
                PoINT.LabelEditor.ILabel label = null;
                try
                {
                    label = PoINT.LabelEditor.Core.BasicOperations.LoadLabelInterfaceFromDisc(labelFile);
                }
                catch (PoINT.LabelEditor.LabelEditorException)
                {
                }
                if (label != null)
                {
                    Parse(label);
                }
                else
                {
                    ReadHeader(labelFile);
                }
            }
        }

        /// <summary>
        /// If the file is shorter than the header, or opening or parsing throws, no field is set,
        /// so IsLabelEditorFile is false and Description and Preview are null.
        /// </summary>
        private void ReadHeader(string labelFile)
        {
            bool success = false;
            if (!string.IsNullOrEmpty(labelFile))
            {
                try
                {
                    int readLength = 0;
                    // The buffer size comes from the marshalled struct layout, so it always
                    // matches what ParseHeader expects.
                    byte[] header = new byte[Marshal.SizeOf(typeof(FileHeader1))];
                    using (var stream = new FileStream(labelFile, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        readLength = stream.Read(header, 0, header.Length);
                    }
                    success = readLength == header.Length;
                    if (success)
                    {
                        var fileHeader1 = ParseHeader<FileHeader1>(header);
                        // Only format 2 has the longer header; any other value, 1 or not, is
                        // parsed as the short header without description or preview.
                        if (fileHeader1.Format == FORMAT2)
                        {
                            ReadHeader2(labelFile);
                        }
                        else
                        {
                            Parse(fileHeader1);
                        }
                    }
                }
                catch (Exception)
                {
                    success = false;
                }
            }
        }

        [Conditional("DEBUG")]
        static private void DebugPrint(string message)
        {
            Console.WriteLine(message);
        }

        /// <summary>
        /// Pins the byte array so its address cannot move while the marshaller copies it into a T;
        /// new T() only supplies the runtime type.
        /// </summary>
        private static T ParseHeader<T>(byte[] block) where T: new()
        {
            T header = new T();
            GCHandle handle = GCHandle.Alloc(block, GCHandleType.Pinned);
            try
            {
                header = (T) Marshal.PtrToStructure(handle.AddrOfPinnedObject(), header.GetType());
            }
            finally
            {
                // Freeing in finally keeps the pin from leaking when the conversion throws.
                handle.Free();
            }
            return header;
        }

        /// <summary>
        /// Pack = 1 removes padding, so the fields map byte for byte onto the start of the file: 23
        /// mark characters, then version, then format.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        struct FileHeader1
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 23)]
            public char[] FileMark;
            public uint Version;
            public uint Format;
        }

        private void ReadHeader2(string labelFile)
        {
            bool success = false;
            if (!string.IsNullOrEmpty(labelFile))
            {
                try
                {
                    int readLength = 0;
                    byte[] header = new byte[Marshal.SizeOf(typeof(FileHeader2))];
                    using (var info = System.IO.File.OpenRead(labelFile))
                    {
                        readLength = info.Read(header, 0, header.Length);
                    }
                    success = readLength == header.Length;
                    if (success)
                    {
                        FileHeader2 fileHeader2 = ParseHeader<FileHeader2>(header);
                        Parse(fileHeader2, labelFile);
                    }
                }
                catch (Exception)
                {
                    success = false;
                }
            }
        }

        /// <summary>
        /// Labels loaded through the library get version and format fixed at 3 and the standard
        /// file mark, so IsLabelEditorFile is true for them.
        /// </summary>
        private void Parse(PoINT.LabelEditor.ILabel label)
        {
            if (label != null)
            {
                _magic = POINT_FILEMARK;
                _description = label.Description; 
                _version = 3;
                _format = 3;
                if (label.PrintPreview != null)
                {
                    if (label.PrintPreview.Preview != null)
                    {
                        _preview = label.PrintPreview.Preview;
                    }
                    else
                    {
                        // Without a ready image, the preview is decoded from the raw picture bytes
                        // and copied into a new Bitmap so it stays usable after both streams are
                        // disposed.
                        using (var memoryStream = new System.IO.MemoryStream(label.PrintPreview.PictureData, false))
                        {
                            using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(memoryStream))
                            {
                                _preview = new System.Drawing.Bitmap(bitmap);
                            }
                        }
                    }
                }
            }
        }

        private void Parse(FileHeader1 header)
        {
            _magic = new string(header.FileMark, 0, header.FileMark.Length);
            _format = header.Format;
            _version = header.Version;
            _description = string.Empty;
            _preview = null;
        }
        /// <summary>
        /// Reads the full fixed-length description field, then loads the preview from the offset
        /// the header gives.
        /// </summary>
        private void Parse(FileHeader2 header, string labelPath)
        {
            if(!string.IsNullOrEmpty(labelPath))
            {
                _magic = new string(header.FileMark, 0, header.FileMark.Length);
                _format = header.Format;
                _version = header.Version;
                _description = new string(header.Description, 0, header.Description.Length);
                ExtractImage(labelPath, header.PreviewDataAddr);
            }
        }

        /// <summary>
        /// Reads from previewDataAddr to the end of the file and decodes it as an image; if
        /// seeking, reading or decoding fails, _preview keeps its earlier value.
        /// </summary>
        private void ExtractImage(string labelPath, long previewDataAddr)
        {
            if (!string.IsNullOrEmpty(labelPath))
            {
                try
                {
                    using (var fileStream = new FileStream(labelPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        fileStream.Seek(previewDataAddr, SeekOrigin.Begin);
                        byte[] previewData = new byte[fileStream.Length - fileStream.Position];
                        fileStream.Read(previewData, 0, previewData.Length);
                        using (var previewStream = new MemoryStream(previewData))
                        {
                            // Copying into a new Bitmap lets previewStream be disposed without
                            // breaking the returned image.
                            _preview = new Bitmap(Image.FromStream(previewStream));
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Begins with the same three fields as FileHeader1, which is why reading the short form
        /// first is enough to learn the format.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        struct FileHeader2
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 23)]
            public char[] FileMark;
            public uint Version;
            public uint Format;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public char[] Description;
            public long PreviewDataAddr;
        }

        public bool IsLabelEditorFile
        {
            get
            {
                // The comparison ignores case; _magic is null when neither reading path succeeded.
                return _magic != null && string.Compare(_magic, POINT_FILEMARK, true) == 0;
            }
        }

        public Image Preview { get { return _preview; } }
        public string Description { get { return _description; } }


    }
}
