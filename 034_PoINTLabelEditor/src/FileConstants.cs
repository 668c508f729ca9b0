namespace PoINT.LabelEditor
{
  using System;

  internal class FileConstants
  {
    // file header
    public const string MAGIC_STRING = "PoINT Label Editor File";
    public const uint MAGIC_STRING_LENGTH = 23;
    public const uint VERSION_101 = 0x101;
    public const uint VERSION_201 = 0x201;
    public const uint FORMAT_1 = 1;
    public const uint FORMAT_2 = 2;
    public const uint DESCRIPTION_LENGTH = 256;

    // Label Object Flags
    public const uint OBJECT_TYPE_TEXT = 1;
    public const uint OBJECT_TYPE_PICTURE = 2;

    public enum TextOpt // text element flags
    {
      TextOptAuto = 0,
      TextOptMan
    }

    [Flags]
    public enum TextFormat // Text element formats
    {
      DT_LEFT = 0,
      DT_CENTER = 1,
      DT_RIGHT = 2
    }

    public enum Texttypes   // different text box types
    {
      TEXT_NO,
      TEXT_STATIC,
      TEXT_VARIABLE,
      TEXT_SERIALNO,
      TEXT_DATE,
      TEXT_TIME
    }

    // Picture Object flags
    public const uint PICTURE_EMBEDDED = 0;
    public const uint PICTURE_VARIABLE = 1;

    // background flags
    public const uint BG_TYPE_NO = 0;
    public const uint BG_TYPE_PICTURE = 1;
    public const uint BG_TYPE_COLOR = 2;

    // flags for align and valign
    public const uint H_LEFT = 0;
    public const uint H_CENTER = 1;
    public const uint H_RIGHT = 2;

    public const uint V_TOP = 0;
    public const uint V_CENTER = 1;
    public const uint V_BOTTOM = 2;

    // values for the file header, which are necessary for the serialisation
    public const uint OLD_HEADER_FORMAT_1_SIZE = 31u;
    public const uint OLD_HEADER_FORMAT_2_SIZE = 295u;

  }
}
