/*
 * Parses the leading block of the older label layout from a BinaryReader and exposes its values,
 * all read-only apart from the preview offset. Load returns false when the first 23 characters
 * differ from the expected text. Otherwise it consumes the whole block, so FileHandler can read
 * NoOfObjects elements right after it. The layout depends on two values from the file. Format 2
 * adds a 256-character description and a 64-bit preview offset. Version 0x201 adds background
 * bitmap fields and drops both the background size and the trailing unused block.
 */
namespace PoINT.LabelEditor
{
  using System;
  using System.Text;    // for string operations
  using System.Drawing;
  using System.IO;      // for file access


  internal class OldLabelFileHeader
  {
    #region Member variables

    private string magicString = string.Empty;
    private uint version;
    private uint format;
    private string description = string.Empty;
    private ulong previewDataFileOffset;
    /// <summary>
    /// In C#, a leading zero does not make an octal literal, so 021 is 21. The defaults are 11900
    /// and 2100, and a successful Load overwrites both.
    /// </summary>
    private uint outerDiameterInHoundredsOfMillimeter = 119 * 100;
    private uint innerDiameterInHoundredsOfMillimeter = 021 * 100;

    private Color backgroundColor = Color.Empty;
    private uint noOfLabelObjects;
    #endregion

    #region Constructors and destructors

    public OldLabelFileHeader()
    {
      version = FileConstants.VERSION_101;
      format = FileConstants.FORMAT_1;
    }

    #endregion

    #region Properties

    public uint Version
    {
      get { return version; }
    }

    public uint Format
    {
      get { return format; }
    }

    public string Description
    {
      get { return description; }
    }

    public uint OuterDiameterInHoundredsOfMillimeter
    {
      get { return outerDiameterInHoundredsOfMillimeter; }
    }

    public uint InnerDiameterInHoundredsOfMillimeter
    {
      get { return innerDiameterInHoundredsOfMillimeter; }
    }

    public Color BackgroundColor
    {
      get { return backgroundColor; }
    }

    public uint NoOfObjects
    {
      get { return noOfLabelObjects; }
    }

    public ulong PreviewDataFileOffset
    {
      get { return previewDataFileOffset; }
      set { previewDataFileOffset = value; }
    }
    #endregion

    #region Methods

    public bool Load(BinaryReader reader)
    {
      bool retVal = false;

      try
      {
        magicString = new string(reader.ReadChars((int)FileConstants.MAGIC_STRING_LENGTH));
        if (magicString.CompareTo(FileConstants.MAGIC_STRING) == 0)
        {
          version = reader.ReadUInt32();
          format = reader.ReadUInt32();
          // Only versions above 0x201 and formats above 2 are rejected here. Lower numbers, such
          // as 0x101 with format 1, pass.
          if (version > FileConstants.VERSION_201 || format > FileConstants.FORMAT_2)
          {
            throw new LabelEditorException(ErrorCodes.IllegalFileFormat);
          }
          else
          {
            if (format == FileConstants.FORMAT_2)
            {
              // The description is a fixed 256 characters, and any NUL padding is kept in the
              // string.
              char[] tempString = new char[FileConstants.DESCRIPTION_LENGTH];
              tempString = reader.ReadChars((int)FileConstants.DESCRIPTION_LENGTH);
              description = new string(tempString);
              previewDataFileOffset = reader.ReadUInt64();
            }
            outerDiameterInHoundredsOfMillimeter = reader.ReadUInt32();
            reader.ReadUInt32();  // Inner diameter
            innerDiameterInHoundredsOfMillimeter = reader.ReadUInt32();
            reader.ReadUInt32();  // Label Thickness

            uint backgroundType = reader.ReadUInt32();
            // Files before 0x201 store a size field in front of the color.
            if (version < FileConstants.VERSION_201)
            {
              reader.ReadUInt32();  // storage size of background (not needed for file-IO V1 and higher)

            }
            int backgroundCol = reader.ReadInt32();
            // The color value is always read, to keep the stream in step. It is used only for a
            // color background, and every other background type gets ARGB 0.
            if (backgroundType == FileConstants.BG_TYPE_COLOR)
            {
              backgroundColor = Color.FromArgb(Converter.ToNewRGB(backgroundCol));
            }
            else
            {
              backgroundColor = Color.FromArgb(0, 0, 0, 0);
            }

            reader.ReadUInt32();  // Rotation of background
            reader.ReadUInt32();  // Resolution
            // From 0x201 on, four uints and a length-prefixed name are skipped here.
            if (version >= FileConstants.VERSION_201)
            {
              reader.ReadUInt32();  // Background BitmapIDMirrored
              reader.ReadUInt32();  // Background BitmapIDNormal
              reader.ReadUInt32();  // width
              reader.ReadUInt32();  // height
              uint length = reader.ReadUInt32(); // length of name
              reader.ReadChars((int)length);
            }
            noOfLabelObjects = reader.ReadUInt32();

            // Older versions follow the count with six uints and a length-prefixed string, all
            // skipped.
            if (version < FileConstants.VERSION_201)
            {
              reader.ReadUInt32();    // unused parameters
              reader.ReadUInt32();
              reader.ReadUInt32();
              reader.ReadUInt32();
              reader.ReadUInt32();
              reader.ReadUInt32();
              uint length = reader.ReadUInt32();
              reader.ReadChars((int)length);  // skip
            }
            retVal = true;
          }
        }
      }
      catch
      {
        // Every failure, including running past the end of the stream, becomes IllegalFileFormat,
        // which FileHandler takes to mean the file is not in the old layout.
        throw new LabelEditorException(ErrorCodes.IllegalFileFormat);
      }
      return retVal;
    }

    #endregion
  }
}
