/*
 * Exercises the label model end to end: building a label through the factory, storing it with a
 * file handler and loading it back, the undo history the label keeps for element edits, and the
 * error codes for a non-label file and an unknown element. xUnit builds a new instance for each
 * test, so each test gets its own temporary directory, which Dispose removes with its contents.
 * Png returns the bytes of a blank PNG of a given size, and the old-format tests use it as well.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using PoINT.LabelEditor;
using PoINT.LabelEditor.Core;
using Xunit;

namespace PoINT.LabelEditor.Tests
{
    public class LabelFileTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "labeltests_" + Guid.NewGuid().ToString("N"));

        public LabelFileTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Nothing is drawn: the bitmap is saved as created, so only its width and height matter,
        /// and the tests compare them after loading.
        /// </summary>
        internal static byte[] Png(int width, int height)
        {
            using (Bitmap bitmap = new Bitmap(width, height))
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        [Fact]
        public void StoredLabelIsReadBackWithDescriptionElementsAndPreview()
        {
            string picturePath = Path.Combine(dir, "logo.png");
            File.WriteAllBytes(picturePath, Png(40, 20));
            string labelPath = Path.Combine(dir, "disc.plf");

            ILabel label = LabelFactory.CreateEmptyLabel("Backup 2024");
            LabelTextElement text = new LabelTextElement();
            text.Text = "Hello";
            label.AddElement(text);
            LabelPictureElement picture = new LabelPictureElement();
            picture.Picture = LabelFactory.GetPictureManager().LoadPicture(picturePath);
            label.AddElement(picture);
            // The preview is 64 by 64, so its size cannot be confused with the 40 by 20 picture
            // when the file is read back.
            label.PrintPreview = new LabelPrintPreview(Png(64, 64));
            LabelFactory.GetFileHandler(labelPath).StoreLabel(label);

            ILabel read = BasicOperations.LoadLabelInterfaceFromDisc(labelPath);

            Assert.Equal("Backup 2024", read.Description);
            Assert.Equal(new Size(64, 64), read.PrintPreview.Preview.Size);
            // Elements come back in the order they were added: text at index 0, picture at 1.
            Assert.Equal("Hello", ((ILabelTextElement)read.LabelElements[0]).Text);
            Assert.Equal(new Size(40, 20), ((ILabelPictureElement)read.LabelElements[1]).Picture.Preview.Size);
        }

        [Fact]
        public void AnEditIsUndoneAndRedone()
        {
            ILabel label = LabelFactory.CreateEmptyLabel("undo");
            LabelTextElement text = new LabelTextElement();
            label.AddElement(text);
            text.Text = "first";
            text.Text = "second";
            IUndoManager undo = (IUndoManager)label;

            // The history now holds three steps: adding the element, setting first, and setting
            // second. Undo reverts only the last one.
            undo.Undo();
            Assert.Equal("first", ((ILabelTextElement)label.LabelElements[0]).Text);
            ((LabelTextElement)label.LabelElements[0]).Text = "third";
            // A new edit after an undo empties the redo list, so second can no longer be redone.
            Assert.False(undo.CanRedo);
            undo.Undo();
            undo.Redo();

            Assert.Equal("third", ((ILabelTextElement)label.LabelElements[0]).Text);
            // These three undos revert third, first and the addition in that order, which leaves
            // the label empty with nothing left to undo.
            undo.Undo();
            undo.Undo();
            undo.Undo();
            Assert.Empty(label.LabelElements);
            Assert.False(undo.CanUndo);
        }

        [Fact]
        public void AFileThatIsNoLabelGivesIllegalFileFormat()
        {
            string path = Path.Combine(dir, "notes.plf");
            File.WriteAllText(path, "just some text, no label at all");

            LabelEditorException ex = Assert.Throws<LabelEditorException>(() => BasicOperations.LoadLabelInterfaceFromDisc(path));

            Assert.Equal(ErrorCodes.IllegalFileFormat, ex.ErrorCode);
        }

        [Fact]
        public void MovingAnElementThatIsNotOnTheLabelGivesElemNotFound()
        {
            ILabel label = LabelFactory.CreateEmptyLabel("layers");

            LabelEditorException ex = Assert.Throws<LabelEditorException>(() => label.MoveElementToLayer(new LabelTextElement(), 0));

            Assert.Equal(ErrorCodes.ElemNotFound, ex.ErrorCode);
        }
    }
}
