/*
 * Stores a label with a circular variable field, a six-digit serial number and a picture in a
 * temporary file, then checks how the command line fills that label. One test parses a path, a
 * field value and a serial into the parser, opens the label through Program.Open and records what
 * each display element asks for while the view is drawn twice. The other starts LabelEditor.exe
 * under mono with bad arguments and compares the process exit code with the matching ReturnCodes
 * value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using PoINT.LabelEditor;
using PoINT.LabelEditor.Core;
using PoINT.LabelEditor.Renderer;
using Xunit;

namespace LabelEditor.Tests
{
    public class CommandLineTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own file name, so repeated runs never share a label; Dispose
        /// deletes it again.
        /// </summary>
        private readonly string path = Path.Combine(Path.GetTempPath(), "labeledit_" + Guid.NewGuid().ToString("N") + ".plf");

        public CommandLineTests()
        {
            ILabel label = LabelFactory.CreateEmptyLabel("fields");
            LabelTextElement field = new LabelTextElement();
            field.Circular = true;
            field.Type = LabelTextType.VariableText;
            field.FieldNumber = 1;
            field.Position = new Point(0, 500);
            label.AddElement(field);
            LabelTextElement serial = new LabelTextElement();
            serial.Type = LabelTextType.SerialNumber;
            serial.MinSerialNumberDigits = 6;
            serial.Position = new Point(-300, -150);
            serial.Size = new Size(600, 100);
            label.AddElement(serial);
            LabelPictureElement picture = new LabelPictureElement();
            using (Bitmap bitmap = new Bitmap(40, 20))
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                stream.Position = 0;
                // The PNG bytes are rewound to the start and loaded, with their full length, as
                // the element's picture.
                picture.Picture = LabelFactory.GetPictureManager().LoadPicture(new BinaryReader(stream), (int)stream.Length);
            }
            picture.Size = new Size(400, 200);
            label.AddElement(picture);
            LabelFactory.GetFileHandler(path).StoreLabel(label);
        }

        public void Dispose()
        {
            File.Delete(path);
        }

        [Fact]
        public void FieldAndSerialOfTheCommandLineAnswerTheRenderersRequests()
        {
            // Program.Open reads the arguments that ParseArguments has put into this parser.
            CommandLineParser parser = CommandLineParser.GetInstance();
            parser.ParseArguments(new string[] { path, "-f1", "Disc 7", "-s", "42" });
            LabelView view = Program.Open(parser);
            // The elements keep the order the constructor added them in: index 0 is the circular
            // field, index 1 the serial number.
            List<string> answers = new List<string>();
            ((DisplayCircularTextElement)view.Elements[0]).VariableTextRequired += (sender, args) => answers.Add(args.VariableText);
            ((DisplayTextElement)view.Elements[1]).VariableTextRequired += (sender, args) => answers.Add(args.VariableText);

            using (Bitmap bitmap = new Bitmap(500, 500))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                // Drawn twice, as a window paints again: the picture's preview must survive the first.
                view.Draw(graphics, 650, 650, RenderFlags.Screen);
                // The transform is reset so that the second draw starts from the same coordinates
                // as the first.
                graphics.ResetTransform();
                view.Draw(graphics, 650, 650, RenderFlags.Screen);
            }

            // Each draw asks for the field first, then the serial; "42" is padded to the six
            // minimum digits as "000042", and the pair repeats for the second draw.
            Assert.Equal(new[] { "Disc 7", "000042", "Disc 7", "000042" }, answers);
        }

        [Theory]
        [InlineData("\"{0}.missing\"", ReturnCodes.FileNotFound)]
        [InlineData("\"{0}\" -p -prn NoSuchPrinter", ReturnCodes.PrinterNotFound)]
        [InlineData("\"{0}\" -cl", ReturnCodes.FileNotStatic)]
        public void TheExitCodeIsTheReturnCode(string arguments, ReturnCodes expected)
        {
            // {0} becomes the label path, so "{0}.missing" names a file that does not exist; the
            // stored label holds variable text and a serial, and the -cl case expects
            // FileNotStatic for it.
            ProcessStartInfo start = new ProcessStartInfo("mono",
                "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LabelEditor.exe") + "\" " + string.Format(arguments, path));
            start.UseShellExecute = false;

            using (Process process = Process.Start(start))
            {
                process.WaitForExit();
                Assert.Equal((int)expected, process.ExitCode);
            }
        }
    }
}
