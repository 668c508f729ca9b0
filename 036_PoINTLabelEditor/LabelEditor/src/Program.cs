[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("LabelEditor.Tests")]

namespace PoINT.LabelEditor.Core
{
    using System;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.IO;
    using System.Windows.Forms;

    using PoINT.LabelEditor.Renderer;

    /// <summary>
    /// LABELEDIT labelfile [-p [-prn printername]] [-f1 fieldvalue ... -f99 fieldvalue] [-s serial_no] [-cl]:
    /// shows the label, prints it (-p) or checks that it has no variable fields (-cl). The exit
    /// code is a <see cref="ReturnCodes"/> value.
    /// </summary>
    internal class Program
    {
        private Program()
        {
        }

        [STAThread]
        static int Main(string[] args)
        {
            CommandLineParser parser = CommandLineParser.GetInstance();
            parser.ParseArguments(args);
            ReturnCodes result = parser.ParserError;

            if (result == ReturnCodes.NoError)
            {
                try
                {
                    LabelView view = Open(parser);

                    if (parser.CheckIsStatic)
                    {
                        if (view.Label.ContainsVariableFields)
                        {
                            result = ReturnCodes.FileNotStatic;
                        }
                    }
                    else if (parser.CommandLinePrinting)
                    {
                        view.Print(parser.PrinterName);
                    }
                    else
                    {
                        Application.Run(CreateWindow(view, parser.LabelFile));
                    }
                }
                catch (FileNotFoundException)
                {
                    result = ReturnCodes.FileNotFound;
                }
                catch (DirectoryNotFoundException)
                {
                    result = ReturnCodes.FileNotFound;
                }
                catch (LabelEditorException)
                {
                    result = ReturnCodes.FileIllegalFormat;
                }
                catch (IOException)
                {
                    result = ReturnCodes.FileAccess;
                }
                catch (UnauthorizedAccessException)
                {
                    result = ReturnCodes.FileAccess;
                }
                catch (InvalidPrinterException)
                {
                    result = ReturnCodes.PrinterNotFound;
                }
                catch (Exception)
                {
                    result = ReturnCodes.Internal;
                }
            }

            return (int)result;
        }

        /// <summary>
        /// The label of the command line, or an empty one when no file is given, with the field
        /// values and the serial number of the command line.
        /// </summary>
        internal static LabelView Open(CommandLineParser parser)
        {
            ILabel label;

            if (string.IsNullOrEmpty(parser.LabelFile))
            {
                label = LabelFactory.CreateEmptyLabel(string.Empty);
            }
            else
            {
                label = BasicOperations.LoadLabelFromDisc(parser.LabelFile).GetLabel();
            }

            return new LabelView(label, parser.FieldContents, parser.SerialNumber);
        }

        private static Form CreateWindow(LabelView view, string labelFile)
        {
            Form form = new Form();
            form.Text = string.IsNullOrEmpty(labelFile) ? "LabelEditor" : Path.GetFileName(labelFile) + " - LabelEditor";
            form.BackColor = SystemColors.AppWorkspace;

            // The label in its real size on the screen, with a margin of 5 mm around it.
            using (Graphics graphics = form.CreateGraphics())
            {
                int side = Converter.ConvertToPixels((int)view.Label.OuterDiameterInTenthOfMillimeter + 100, graphics.DpiY);
                form.ClientSize = new Size(side, side);
            }

            form.Paint += delegate(object sender, PaintEventArgs e)
            {
                view.Draw(e.Graphics, Converter.ConvertToTenthOfMillimeters(form.ClientSize.Width / 2f, e.Graphics.DpiX),
                    Converter.ConvertToTenthOfMillimeters(form.ClientSize.Height / 2f, e.Graphics.DpiY), RenderFlags.Screen);
            };
            form.Resize += delegate(object sender, EventArgs e)
            {
                form.Invalidate();
            };

            return form;
        }
    }
}
