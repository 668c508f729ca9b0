/*
 * Loads and stores label files behind ILabelFile. Loading first tries the older hand-packed layout
 * through OldLabelFileHeader. If that does not match, it rewinds and reads the 128-byte
 * LabelFileHeader, followed by a BinaryFormatter graph limited by LabelBinder. For old files, the
 * header supplies label-wide values and an object count, and each object is then parsed field by
 * field from the same stream, with positions and sizes passed through Converter. Storing writes a
 * header plus the serialized label to a temp file in the target's directory, then swaps it into
 * place. ConversionError and Version reflect the most recent LoadLabel.
 */
namespace PoINT.LabelEditor
{
  using System;
  using System.Drawing;
  using System.Reflection;
  using System.Runtime.Serialization;
  using System.Runtime.Serialization.Formatters.Binary;
  using System.IO;
  using System.Text;

  public class FileHandler : ILabelFile
  {
    private string fileName;
    /// <summary>
    /// Shared with CreateLabelFromOldHeader, which compares its Position with the preview offset.
    /// It is only usable inside LoadLabel's using block. StoreLabel declares a local of the same
    /// name that hides this field.
    /// </summary>
    private FileStream fileStream;
    /// <summary>
    /// Set when an old text element's format flags disagree with its stored horizontal alignment.
    /// Loading still continues in that case.
    /// </summary>
    private bool conversionErr;
    private LabelFileVersion version;
    private IPictureManager pictureManager;

    public FileHandler(string path, IPictureManager pictureManager)
    {
      fileName = path;
      conversionErr = false;
      version = LabelFileVersion.Version1;   // assume last version
      this.pictureManager = pictureManager;
    }

    #region new implemented methods to support different file versions

    ILabel ILabelFile.LoadLabel()
    {
      Label label = null;
      FileInfo fileInfo = new FileInfo(fileName);
      // Cleared so that a flag from an earlier load does not carry over.
      conversionErr = false;

      using (fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
      using (BinaryReader reader = new BinaryReader(fileStream))
      {
        OldLabelFileHeader oldHeader = new OldLabelFileHeader();
        bool isOldFileFormat = false;
        try
        {
          // OldLabelFileHeader.Load returns false when the leading text differs and wraps every
          // other failure as IllegalFileFormat. Either outcome sends the file down the new-format
          // path.
          isOldFileFormat = oldHeader.Load(reader);
        }
        catch(LabelEditorException ex)
        {
          if(ex.ErrorCode == ErrorCodes.IllegalFileFormat)
            isOldFileFormat = false;
          else
            throw;
        }

        if (!isOldFileFormat)
        {
          BinaryFormatter formatter = new BinaryFormatter();
          formatter.Binder = new LabelBinder();
          // Rewinds because the old-header attempt has already consumed bytes.
          fileStream.Seek(0, SeekOrigin.Begin);
          try
          {
            LabelFileHeader header = new LabelFileHeader();
            // Validates the fixed block and leaves the stream at the formatter data.
            header.Load(fileStream);

            label = (Label)formatter.Deserialize(fileStream);
            version = LabelFileVersion.Version1;
          }
          catch
          {
            // Any failure here, including a header mismatch, a type refused by LabelBinder, or a
            // failed cast to Label, is reported as IllegalFileFormat.
            throw new LabelEditorException(ErrorCodes.IllegalFileFormat);
          }
        }
        else
        {
          // A second reader continues on the same stream right after the old header. It decodes
          // characters with GetEncoding(0) instead of the first reader's UTF-8.
          using (BinaryReader reader2 = new BinaryReader(fileStream, Encoding.GetEncoding(0)))
          {
            label = CreateLabelFromOldHeader(oldHeader, reader2);
          }
        }
      }
      return label as ILabel;
    }

    void ILabelFile.StoreLabel(ILabel label)
    {
      FileInfo fileInfo = new FileInfo(fileName);

      string dir = Path.GetDirectoryName(fileName);
      // The temp name is the base name, an underscore, the current tick count and ".tmp". It sits
      // in the target's directory so that File.Replace, which needs both files on one volume, can
      // swap them.
      string filePath = Path.Combine(dir, Path.GetFileNameWithoutExtension(fileName) + '_' + DateTime.Now.Ticks + ".tmp");

      conversionErr = false;
      using (FileStream fileStream = new FileStream(filePath, FileMode.OpenOrCreate))
      {
        BinaryFormatter formatter = new BinaryFormatter();
        LabelFileHeader fileHeader = new LabelFileHeader();
        // Writes the header first, then the graph, which is the same order LoadLabel reads them.
        // The header's Store seeks to 0 and writes 128 bytes.
        fileHeader.Store(fileStream);
        // No binder is set here, because only loading limits the types.
        formatter.Serialize(fileStream, label);
        fileStream.Flush();
      }
      try
      {
        // When the target does not exist yet, Replace throws and the catch moves the temp file
        // into place instead. The null argument means no backup copy is kept.
        File.Replace(filePath, fileName, null);
      }
      catch
      {
        File.Move(filePath, fileName);
      }
    }

    string ILabelFile.Path
    {
      get { return fileName; }
    }

    bool ILabelFile.ConversionError
    {
      get { return conversionErr; }
    }

    LabelFileVersion ILabelFile.Version
    {
      get { return version; }
    }
    #endregion

    #region private helper methods

    private Label CreateLabelFromOldHeader(OldLabelFileHeader header, BinaryReader reader)
    {
      Label label = new Label(header.Description);

      // Header diameters are in hundredths, and integer division truncates, so 11900 becomes 1190
      // and 2155 becomes 215.
      label.OuterDiameterInTenthOfMillimeter = header.OuterDiameterInHoundredsOfMillimeter / 10;
      label.InnerDiameterInTenthOfMillimeter = header.InnerDiameterInHoundredsOfMillimeter / 10;
      label.BackgroundColor = header.BackgroundColor;
      version = LabelFileVersion.Previous;

      // Objects follow the header back to back, each starting with a uint tag: 1 for text, 2 for
      // picture. Any other tag aborts the load. A count of zero yields a label with no elements.
      for (int i = 0; i < header.NoOfObjects; i++)
      {
        uint labelObjectType = reader.ReadUInt32();
        ILabelElement labelObject = null;

        if (labelObjectType == FileConstants.OBJECT_TYPE_TEXT)
        {
          labelObject = CreateTextObjectFromOldStream(reader);
        }
        else if (labelObjectType == FileConstants.OBJECT_TYPE_PICTURE)
        {
          labelObject = CreatePictureObjectFromOldStream(reader, header.Version);
        }
        else
        {
          throw new LabelEditorException(ErrorCodes.IllegalFileFormat);
        }
        // The order matters. ToNewPosition works in file units, with the diameter in hundredths,
        // and only then is the result divided by ten. For example, (1000, 2000) with 11900 gives
        // (-4950, 3950), then (-495, 395).
        labelObject.Position = Converter.ToNewPosition(labelObject.Position, header.OuterDiameterInHoundredsOfMillimeter);
        labelObject.Position = Converter.ToTenthsOfMillimeters(labelObject.Position);
        labelObject.Size = Converter.ToTenthsOfMillimeters(labelObject.Size);
        label.AddElement(labelObject);
        // Checked only after an object is read. Once the stream has reached the stored offset, all
        // remaining bytes become the preview.
        if (header.PreviewDataFileOffset != 0 && fileStream.Position == (long)header.PreviewDataFileOffset)
        {
          label.PrintPreview = new LabelPrintPreview(reader.ReadBytes((int)(fileStream.Length - fileStream.Position)));
        }
        // reset the undo manager, so that the changes made so far cannot be undone
        if ((i + 1) < header.NoOfObjects)
          ((IUndoManager)label).Reset();
      }
      return label;
    }

    private ILabelElement CreateTextObjectFromOldStream(BinaryReader reader)
    {
      LabelTextElement textElement = new LabelTextElement();
      LOGFONT lf = new LOGFONT();
      // The common fields come first in each object, so they must be read before the text-specific
      // ones.
      LoadBasicObjectFromOldStream(textElement, reader);

      textElement.WrapText = false;
      textElement.Mirrored = false;
      textElement.Circular = false;

      // These reads follow the file's byte order, not LOGFONT's layout, so the two colors sit
      // between pitch-and-family and charset. Reading them in any other order would shift every
      // later field.
      lf.lfHeight = reader.ReadInt32();
      lf.lfWidth = reader.ReadInt32();
      lf.lfWeight = reader.ReadInt32();
      lf.lfItalic = (byte)reader.ReadByte();
      lf.lfUnderline = (byte)reader.ReadByte();
      lf.lfStrikeOut = (byte)reader.ReadByte();
      lf.lfQuality = (byte)reader.ReadByte();
      lf.lfPitchAndFamily = (byte)reader.ReadByte();
      textElement.TextColor = Color.FromArgb(Converter.ToNewRGB(reader.ReadInt32()));
      textElement.BackgroundColor = Color.FromArgb(Converter.ToNewRGB(reader.ReadInt32()));
      lf.lfCharSet = (byte)reader.ReadByte();
      lf.lfOutPrecision = (byte)reader.ReadByte();
      lf.lfClipPrecision = (byte)reader.ReadByte();
      // Reads exactly 32 characters, and any trailing NUL padding stays in the string.
      lf.lfFaceName = new string(reader.ReadChars(32));
      lf.lfEscapement = 0;
      lf.lfOrientation = 0;
      textElement.LogFont = lf;
      // A value of 0 means automatic sizing and 1 means manual sizing. Any other value rejects the
      // file.
      switch ((FileConstants.TextOpt)reader.ReadInt32())
      {
        case FileConstants.TextOpt.TextOptAuto:
          textElement.AutomaticSizeAdaption = true;
          break;
        case FileConstants.TextOpt.TextOptMan:
          textElement.AutomaticSizeAdaption = false;
          break;
        default:
          throw new LabelEditorException(ErrorCodes.IllegalFileFormat);
      }
      // A stored height of -1 forces automatic sizing even when the flag said manual.
      if (lf.lfHeight == -1)
      {
        textElement.AutomaticSizeAdaption = true;
      }
      uint horizontalAlign = 0;
      uint verticalAlign = 0;
      uint textRotation = 0;
      FileConstants.TextFormat format = 0;
      horizontalAlign = reader.ReadUInt32();
      verticalAlign = reader.ReadUInt32();
      reader.ReadInt32();   // calc style (neglect)
      reader.ReadInt32();   // rotated style (neglect)
      format = (FileConstants.TextFormat)reader.ReadInt32();
      textRotation = reader.ReadUInt32(); // text format element style
      // Only 0 and 1 are accepted. A value of 1 means a variable-text block follows the alignment
      // data.
      if (textRotation > 1) // unknown style
      {
        throw new LabelEditorException(ErrorCodes.IllegalFileFormat);
      }
      // check if alignment is supported
      if ((format & FileConstants.TextFormat.DT_CENTER) == FileConstants.TextFormat.DT_CENTER)
      {
        // These checks only test consistency. DT_CENTER is tested before DT_RIGHT, and no bit
        // means left. A mismatch with horizontalAlign sets conversionErr.
        if (horizontalAlign != FileConstants.H_CENTER)
        {
          conversionErr = true;
        }
      }
      else if ((format & FileConstants.TextFormat.DT_RIGHT) == FileConstants.TextFormat.DT_RIGHT)
      {
        if (horizontalAlign != FileConstants.H_RIGHT)
        {
          conversionErr = true;
        }
      }
      else
      {
        if (horizontalAlign != FileConstants.H_LEFT)
        {
          conversionErr = true;
        }
      }
      // The result comes from the stored codes alone. For example, format 2 with horizontalAlign 1
      // flags a conversion error but still yields a centred alignment.
      textElement.Alignment = Converter.ToNewAlignment(horizontalAlign, verticalAlign);

      // When the value is 0, no further bytes belong to this element, and Type and Text keep the
      // element's defaults.
      if (textRotation == 1)
      {
        // variable text parameters
        FileConstants.Texttypes type = FileConstants.Texttypes.TEXT_NO;
        int length = 0;

        try
        {
          // TEXT_NO, TEXT_STATIC and any unknown code all become static text, while date and time
          // both map to DateTime.
          type = (FileConstants.Texttypes)reader.ReadInt32();
          switch (type)
          {
            case FileConstants.Texttypes.TEXT_NO:
              textElement.Type = LabelTextType.StaticText;
              break;
            case FileConstants.Texttypes.TEXT_STATIC:
              textElement.Type = LabelTextType.StaticText;
              break;
            case FileConstants.Texttypes.TEXT_VARIABLE:
              textElement.Type = LabelTextType.VariableText;
              break;
            case FileConstants.Texttypes.TEXT_SERIALNO:
              textElement.Type = LabelTextType.SerialNumber;
              break;
            case FileConstants.Texttypes.TEXT_DATE:
            case FileConstants.Texttypes.TEXT_TIME:
              textElement.Type = LabelTextType.DateTime;
              break;
            default:
              textElement.Type = LabelTextType.StaticText;
              break;
          }
        }
        catch
        {
          throw new LabelEditorException(ErrorCodes.IllegalFileFormat);
        }

        // The text is length-prefixed. A length of zero or less reads nothing and leaves Text
        // unchanged.
        length = reader.ReadInt32();  // text data length
        if (length > 0)
        {
          textElement.Text = new string(reader.ReadChars(length));
        }

        textElement.FieldNumber = reader.ReadUInt32(); // input number
        textElement.MinSerialNumberDigits = reader.ReadUInt32(); // min number size
        for (int i = 0; i < 5; i++)
        {
          reader.ReadUInt32();  // old format specifications
        }
        // Two length-prefixed format strings follow, one after the other. A length of zero or less
        // reads nothing for that string.
        length = reader.ReadInt32();
        if (length > 0)
        {
          textElement.FormatString = Converter.ToFormatString(reader.ReadChars(length));
        }
        length = reader.ReadInt32();
        if (length > 0)
        {
          textElement.FormatString = Converter.ToFormatString(reader.ReadChars(length));
        }
        // These three IDs are read only to move the stream to the start of the next object.
        reader.ReadUInt32(); // (neglect date ID)
        reader.ReadUInt32(); // (neglect time ID)
        reader.ReadUInt32(); // (neglect serial ID)
      }
      return textElement;
    }

    private ILabelElement CreatePictureObjectFromOldStream(BinaryReader reader, uint version)
    {
      LabelPictureElement pictureElement = new LabelPictureElement();
      int length = 0;
      LoadBasicObjectFromOldStream(pictureElement, reader);

      length = reader.ReadInt32();
      string fileName = new string(reader.ReadChars(length));

      // This is the byte count of the picture data that pictureManager reads at the end. The
      // geometry, stretch, mirror and, for version 0x201 and later, input fields lie between this
      // value and the data.
      length = reader.ReadInt32();
      for (int i = 0; i < 4; i++)
      {
        reader.ReadInt32(); // Geometry and resolution
      }
      // A value of 0 selects stretching. Other values leave SizeMode at the element default.
      if (reader.ReadInt32() == 0)
      {
        pictureElement.SizeMode = LabelPictureSizeMode.StretchImage;
      }
      reader.ReadInt32(); // mirror flag (not used)
      // Version 0x201 and later add an input type and a picture ID. FieldNumber takes the ID only
      // for variable pictures and is 0 otherwise. Older files leave both at their defaults.
      if (version >= FileConstants.VERSION_201)
      {
        uint varPictureID = 0;

        if (reader.ReadInt32() == 0)  // Inputtype
          pictureElement.Type = LabelPictureType.Embedded;
        else
          pictureElement.Type = LabelPictureType.Variable;
        varPictureID = reader.ReadUInt32();
        pictureElement.FieldNumber = (pictureElement.Type == LabelPictureType.Variable) ? varPictureID : 0;
      }

      // Must come last, because the stream has to be positioned at the picture bytes.
      pictureElement.Picture = pictureManager.LoadPicture(reader, length);

      return pictureElement as ILabelElement;
    }

    private void LoadBasicObjectFromOldStream(BasicLabelElement labelElement, BinaryReader reader)
    {
      reader.ReadUInt32();  // ID (not needed for loading)
      // Width is read before height, and x before y.
      Size size = new Size(reader.ReadInt32(), reader.ReadInt32());
      Point point = new Point(reader.ReadInt32(), reader.ReadInt32());
      // (ignore history, start and end positions)
      for (int i = 0; i < 4; i++)
      {
        reader.ReadUInt32();
      }
      uint hAlign = reader.ReadUInt32();
      uint vAlign = reader.ReadUInt32();
      // The stored point is an anchor chosen by the alignment codes, and this moves it to the
      // top-left corner using integer halves. For example, size 300x200 at (1000, 500) with hAlign
      // 1 and vAlign 2 becomes (850, 300).
      switch (hAlign)
      {
        case FileConstants.H_LEFT:
          break;
        case FileConstants.H_CENTER:
          point.X -= size.Width / 2;
          break;
        case FileConstants.H_RIGHT:
          point.X -= size.Width;
          break;
        default:
          throw new LabelEditorException(ErrorCodes.IllegalFileFormat);
      }
      switch (vAlign)
      {
        case FileConstants.V_TOP:
          break;
        case FileConstants.V_CENTER:
          point.Y -= size.Height / 2;
          break;
        case FileConstants.V_BOTTOM:
          point.Y -= size.Height;
          break;
        default:
          throw new LabelEditorException(ErrorCodes.IllegalFileFormat);
      }
      ((ILabelElement)labelElement).Position = point;
      ((ILabelElement)labelElement).Size = size;
      // Skips the two values that end the common block.
      for (int i = 0; i < 2; i++)
      {
        reader.ReadUInt32();  // read input number and Printable
      }
    }

    #endregion

    /// <summary>
    /// Lets the formatter build the label's own types and the framework types that they hold,
    /// and refuses any other type that a file names.
    /// </summary>
    private sealed class LabelBinder : SerializationBinder
    {
      /// <summary>
      /// Type names are matched exactly, including their namespace.
      /// </summary>
      private static readonly string[] drawingTypes = { "System.Drawing.Color", "System.Drawing.Point", "System.Drawing.Size", "System.Drawing.ContentAlignment" };

      public override Type BindToType(string assemblyName, string typeName)
      {
        // Only the simple assembly name is compared, so the version, culture and key token in the
        // stored name do not matter. A type passes if it lives in the label assembly, is one of
        // the listed System.Drawing types, or is a List of ILabelElement whose element type names
        // the label assembly.
        string assembly = new AssemblyName(assemblyName).Name;
        string labelAssembly = typeof(Label).Assembly.GetName().Name;
        if (assembly == labelAssembly
          || (assembly == "System.Drawing" && Array.IndexOf(drawingTypes, typeName) >= 0)
          || typeName.StartsWith("System.Collections.Generic.List`1[[" + typeof(ILabelElement).FullName + ", " + labelAssembly + ",", StringComparison.Ordinal))
        {
          // null leaves the lookup of an allowed type to the formatter, as before.
          return null;
        }
        // A refused type stops Deserialize with this exception, which LoadLabel's catch turns into
        // IllegalFileFormat.
        throw new SerializationException(typeName);
      }
    }
  }
}
