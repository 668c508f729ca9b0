/*
 * Writes label files in the old binary layout byte by byte and checks how the loader converts
 * them. Header writes the signature, version, format, the optional description with a preview
 * offset placeholder, the diameters, the background and the object count, with padding that
 * differs between the two versions. BasicObject writes the part every element shares, and each
 * test appends the element body itself. The version 2 test fills in the placeholder only after
 * writing the preview, because the preview's position is not known before then.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using PoINT.LabelEditor;
using PoINT.LabelEditor.Core;
using Xunit;

namespace PoINT.LabelEditor.Tests
{
    /// <summary>
    /// Label files of the old editor, with the binary header of version 1.01 or 2.01.
    /// </summary>
    public class OldLabelFileTests : IDisposable
    {
        private readonly string path = Path.Combine(Path.GetTempPath(), "oldlabel_" + Guid.NewGuid().ToString("N") + ".plf");

        public void Dispose()
        {
            File.Delete(path);
        }

        /// <summary>
        /// Pads with NUL bytes up to length. Text that already has that length, like Hello with 5,
        /// is written without padding.
        /// </summary>
        private static void Chars(BinaryWriter writer, string text, int length)
        {
            writer.Write(Encoding.ASCII.GetBytes(text.PadRight(length, '\0')));
        }

        private static void Header(BinaryWriter writer, uint version, uint format, string description, uint objects)
        {
            Chars(writer, "PoINT Label Editor File", 23);
            writer.Write(version);
            writer.Write(format);
            // Only format 2 carries the 256-byte description and the 8-byte preview offset. A null
            // description therefore works only with other formats, because Chars calls PadRight on
            // it.
            if (format == 2)
            {
                Chars(writer, description, 256);
                writer.Write(0UL);      // preview offset, patched later
            }
            writer.Write(12000u);       // outer diameter
            writer.Write(0u);
            writer.Write(2200u);        // inner diameter
            writer.Write(0u);
            writer.Write(2u);           // background is a color
            if (version < 0x201)
                writer.Write(0u);
            // A Windows COLORREF keeps red in its low byte, so this value is expected back as
            // opaque red (255, 255, 0, 0).
            writer.Write(0x0000FF);     // red in Windows RGB
            writer.Write(0u);
            writer.Write(0u);
            if (version >= 0x201)
            {
                writer.Write(new byte[16]);
                writer.Write(0u);
            }
            writer.Write(objects);
            if (version < 0x201)
            {
                writer.Write(new byte[24]);
                writer.Write(0u);
            }
        }

        /// <summary>
        /// In these tests, type 1 is read back as the text element and type 2 as the picture
        /// element.
        /// </summary>
        private static void BasicObject(BinaryWriter writer, uint type, int width, int height, int x, int y)
        {
            writer.Write(type);
            writer.Write(1u);
            writer.Write(width);
            writer.Write(height);
            writer.Write(x);
            writer.Write(y);
            writer.Write(new byte[16]);
            writer.Write(0u);           // left
            writer.Write(0u);           // top
            writer.Write(new byte[8]);
        }

        [Fact]
        public void Version2FileWithCenteredTextAndPreviewIsConvertedWithConversionError()
        {
            using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
            {
                Header(writer, 0x201, 2, "Old label", 1);
                BasicObject(writer, 1, 3000, 500, 7000, 5000);
                writer.Write(20);           // font height
                writer.Write(0);
                writer.Write(700);          // bold
                writer.Write(new byte[5]);
                writer.Write(0);            // black text
                writer.Write(0xFFFFFF);     // white background
                writer.Write(new byte[3]);
                Chars(writer, "Arial", 32);
                writer.Write(1);            // manual size
                writer.Write(0u);           // left aligned ...
                writer.Write(0u);
                writer.Write(0);
                writer.Write(0);
                writer.Write(1);            // ... but drawn centered
                writer.Write(1u);           // variable text parameters follow
                writer.Write(1);            // static text
                writer.Write(5);
                Chars(writer, "Hello", 5);
                writer.Write(new byte[28]);
                writer.Write(0);
                writer.Write(0);
                writer.Write(new byte[12]);
                // The preview begins right after the element, at the current stream position.
                long previewOffset = writer.BaseStream.Position;
                writer.Write(LabelFileTests.Png(32, 32));
                // Seeks back to the placeholder that Header wrote: 23 signature bytes, 4 bytes
                // each for version and format, and 256 description bytes, giving offset 287.
                writer.Seek(23 + 8 + 256, SeekOrigin.Begin);
                writer.Write((ulong)previewOffset);
            }

            DisplayLabel displayLabel = BasicOperations.LoadLabelFromDisc(path);
            ILabel label = displayLabel.GetLabel();
            ILabelTextElement text = (ILabelTextElement)label.LabelElements[0];

            // The loader marks the converted label as modified, and the test takes this as the
            // sign of the conversion error.
            Assert.True(displayLabel.IsModified);
            // The NUL padding that Chars added may remain in the description, so it is trimmed
            // before comparing.
            Assert.Equal("Old label", label.Description.TrimEnd('\0'));
            // The outer diameter written as 12000 is expected as 1200 tenths of a millimeter.
            Assert.Equal(1200u, label.OuterDiameterInTenthOfMillimeter);
            Assert.Equal(Color.FromArgb(255, 255, 0, 0), label.BackgroundColor);
            Assert.Equal("Hello", text.Text);
            // The stored left alignment takes precedence over the centered drawing flag.
            Assert.Equal(ContentAlignment.TopLeft, text.Alignment);
            Assert.Equal(new Point(100, 100), label.LabelElements[0].Position);
            Assert.Equal(new Size(32, 32), label.PrintPreview.Preview.Size);
        }

        [Fact]
        public void Version1FileWithPictureIsRead()
        {
            byte[] png = LabelFileTests.Png(16, 8);
            using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
            {
                // Version 1 with format 1 has no description and no preview offset, and it uses
                // the version 1 padding around the background and the object count.
                Header(writer, 0x101, 1, null, 1);
                BasicObject(writer, 2, 1000, 500, 6000, 6000);
                writer.Write(8);
                Chars(writer, "logo.png", 8);
                writer.Write(png.Length);
                writer.Write(new byte[16]);
                writer.Write(0);            // resized with the element
                writer.Write(0);
                writer.Write(png);
            }

            ILabel label = BasicOperations.LoadLabelInterfaceFromDisc(path);
            ILabelPictureElement picture = (ILabelPictureElement)label.LabelElements[0];

            Assert.Equal(LabelPictureSizeMode.StretchImage, picture.SizeMode);
            Assert.Equal(LabelPictureType.Embedded, picture.Type);
            Assert.Equal(png, picture.Picture.PictureData);
            // Format 1 has no preview offset, so no print preview is loaded.
            Assert.Null(label.PrintPreview);
        }
    }
}
