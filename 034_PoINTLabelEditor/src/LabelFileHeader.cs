/*
 * Reads and writes the fixed 128-byte ASCII block that precedes the serialized label in current
 * files. Store writes the leading text, " Version 4.0" and, when the assembly carries a
 * file-version attribute, " Module " plus that version. Load checks the leading text and the
 * "Version" keyword, then accepts numeric versions from 3.1 to 4.0 and ignores the rest. Both
 * leave the stream just after the 128 bytes, where FileHandler reads or writes the formatter data.
 */
namespace PoINT.LabelEditor
{
  using System;
  using System.Text;
  using System.IO;

  using System.Reflection;

  /// <remarks>
  /// accessing the file header of a LanviTro LabelEditor file
  /// </remarks>
  internal class LabelFileHeader
  {
    #region Member variables

    private const int headerSize = 128;           // header size
    private const string versionString = "Version";
    private const string moduleString = "Module";
    private const int majorVersion = 4;
    private const int minorVersion = 0;
    private const float minVersion = 3.1F;
    private const string magicString = "PoINT Label Editor File";
    private const int magicStringLength = 23;
    private byte[] headerData = new byte[headerSize];
    #endregion

    #region Constructors and destructors

    /// <summary>
    /// default constructor
    /// </summary>
    public LabelFileHeader()
    {
    }

    #endregion

    #region Properties

    public int HeaderSizeInBytes
    {
      get { return headerSize; }
    }

    #endregion

    #region Methods

    public void Load(FileStream fileStream)
    {
      ASCIIEncoding ascii = new ASCIIEncoding();
      // Reads the whole fixed block, so the stream ends up where the formatter data starts.
      fileStream.Read(headerData, 0, headerSize);

      // check if file is an exported LanviTro file
      string fileMagic = new string(ascii.GetChars(headerData, 0, magicStringLength));
      if (fileMagic.CompareTo(magicString) != 0)
      {
        throw new LabelEditorException(ErrorCodes.IllegalFileFormat);
      }
      // check for keyword 'Version'
      string version = new string(ascii.GetChars(headerData, 0 + magicStringLength + 1, versionString.Length));
      if (version.CompareTo(versionString) != 0)
      {
        throw new LabelEditorException(ErrorCodes.IllegalFileFormat);
      }
      // The leading text takes 23 bytes, then come a space, "Version" at offset 24 and another
      // space, so the major digit is at 32. The minor digits are read from 34, after the dot.
      int temp = 0 + magicStringLength + 1 + versionString.Length + 1; // startindex for numbers

      // get version major and minor with a scheme "3.1"
      int major = 0;
      int minor = 0;
      float currentVersion = 0.0F;
      string tempstring;

      tempstring = new string(ascii.GetChars(headerData, temp, 1));
      major = int.Parse(tempstring);

      temp += 2;  // next position
      tempstring = new string(ascii.GetChars(headerData, temp, 2));
      minor = int.Parse(tempstring);

      // calculate current version
      currentVersion = major + minor / 10.0F;

      // For example, 3.1 and 4.0 pass, while 3.0 and 4.1 are rejected.
      if (currentVersion < minVersion || currentVersion > (float)majorVersion)
      {
        throw new LabelEditorException(ErrorCodes.IllegalFileFormat);
      }
      // skip module information, doesn't care
    }

    public void Store(FileStream fileStream)
    {
      string headerString = magicString + " Version " + majorVersion + "." + minorVersion;
      ASCIIEncoding ascii = new ASCIIEncoding();
      Object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);

      headerData.Initialize();

      if (attributes.Length > 0)
        headerString += " " + "Module" + " " + (attributes[0] as AssemblyFileVersionAttribute).Version;

      // The text is copied to the start of the block. The remaining bytes are not written by this
      // method and are zero for a new instance.
      ascii.GetBytes(headerString).CopyTo(headerData, 0);
      // Seeks to the start so the header lands at the beginning of the file whatever the current
      // position is.
      fileStream.Seek(0, SeekOrigin.Begin);

      fileStream.Write(headerData, 0, headerData.Length);
    }
    #endregion
  }
}
