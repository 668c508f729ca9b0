/*
 * Reads, decodes, edits and writes back a line-based table-of-contents text stored at the start of
 * an image file. Loading reads up to the first 131072 bytes and trims trailing zero padding. It
 * then tries to unscramble the bytes as UTF-16 text with a 16-byte MD5 trailer, and if that check
 * fails it reads the bytes as ASCII instead. TOCHeader parses each keyword line into fields
 * through Parser, and its setters rewrite the matching line in the held text m_toc. Writing
 * scrambles that text again and overwrites the first 131072 bytes of an existing file, so m_toc
 * must hold text before any setter or write runs.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace PoINT.Tools
{
  /// <summary>
  /// Static helpers that move the TOC between disk and memory; both reading and writing work on a
  /// fixed block of 2 * BUFFER_SIZE = 131072 bytes at the start of the file.
  /// </summary>
  internal class FileIO
  {
    /// <summary>
    /// Half the on-disk block size; WriteFile also uses it as the limit on TOC characters, because
    /// UTF-16 doubles the count.
    /// </summary>
    private const int BUFFER_SIZE = 65536;
    private FileIO()
    {
    }

    /// <summary>
    /// Loads a file from disk to memory
    /// </summary>
    /// <param name="fileName">The full qualified file name</param>
    /// <returns>Returns an array of bytes containing the data</returns>
    internal static byte[] LoadFile(string fileName)
    {
      // Stays null when no file name is given, so callers get null instead of an exception.
      byte[] block = null;
      if (!String.IsNullOrEmpty(fileName))
      {
        block = new byte[2 * BUFFER_SIZE];
        int bytesRead = 0;
        using (FileStream fs = new FileStream(fileName,FileMode.Open, FileAccess.Read, FileShare.Read))
        {
          // Only one Read call is made, so at most 131072 bytes are taken from the start of the
          // file and anything after them is ignored.
          bytesRead = fs.Read(block, 0, block.Length);
        }
        // create a bytes array which has the exact size of the original file
        byte[] tempBlock = new byte[bytesRead];
        // A 5000-byte file yields a 5000-byte array, while a larger file yields at most 131072
        // bytes.
        Array.Copy(block, tempBlock, bytesRead);
        block = tempBlock;
      }
      return block;
    }
    internal static void WriteFile(string fileName, string toc)
    {
      // The check counts characters, not bytes: at the limit, 65519 characters give 131038 UTF-16
      // bytes plus 16 trailer bytes = 131054, which fits the 131072-byte block; 65520 characters
      // or more throw.
      if (toc.Length+16 >= BUFFER_SIZE)
        throw new ArgumentOutOfRangeException("toc");

      // The block is zero-filled, so everything after the scrambled TOC is written as zero
      // padding, which Load later strips by scanning back over zero bytes.
      byte[] block = new byte[2*BUFFER_SIZE];
      CopyTocToByteBlock(toc, block);

      // we can write now
      using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
      {
        // FileMode.Open requires the file to exist; the write starts at position 0 and replaces
        // exactly the first 131072 bytes, leaving any bytes after them untouched.
        fs.Write(block, 0, block.Length);
      }
    }

    /// <summary>
    /// Encodes the TOC as UTF-16, appends 16 bytes for the MD5 trailer, scrambles the result and
    /// copies it to the start of destinationBlock. An empty TOC or a null block does nothing, and
    /// bytes beyond the copied length keep their previous values.
    /// </summary>
    internal static void CopyTocToByteBlock(string toc, byte[] destinationBlock)
    {
      if (!String.IsNullOrEmpty(toc) && destinationBlock != null)
      {
        // convert the string to bytes
        byte[] bytes = System.Text.Encoding.Unicode.GetBytes(toc);
        // create a block with enough size for scrambeling
        byte[] block = new byte[bytes.Length + 16];
        // copy the bytes to the scrambeling block
        Array.Copy(bytes, 0, block, 0, bytes.Length);
        // scramble the data into the buffer block
        Scrambeling.Scramble(block, (uint)block.Length);
        // ... and now copy it into the destination block
        if (destinationBlock.Length < block.Length)
          throw new ArgumentOutOfRangeException("block");

        Array.Copy(block, 0, destinationBlock, 0, block.Length);
      }
    }
  }


  /// <summary>
  /// Stateless helpers that read the value following a keyword; on short or malformed input they
  /// fall back to null, an empty string, 0 or unchanged values instead of throwing.
  /// </summary>
  internal class Parser
  {
    /// <summary>
    /// The frame count of a time stamp is used directly as its block count.
    /// </summary>
    private const int FRAMES_PER_SECOND = 75;
    private const int SECONDS_PER_MINUTE = 60;

    private Parser()
    {
    }

    /// <summary>
    /// Skips identifier.Length characters without checking that the line begins with the
    /// identifier, then trims spaces and double quotes from both ends; for example COMPUTERNAME
    /// "PC1" gives PC1. Returns null when the line is no longer than the identifier.
    /// </summary>
    internal static string RemoveIdentifierFromLine(string line, string identifier)
    {
      string extract = null;
      if (!String.IsNullOrEmpty(line) && !String.IsNullOrEmpty(identifier) &&
        identifier.Length > 0 && identifier.Length < line.Length)
      {
        extract = line.Substring(identifier.Length);
        extract = extract.Trim(new char[]{' ','\"'});
      }
      return extract;
    }

    /// <summary>
    /// Uses the same skip-and-trim as RemoveIdentifierFromLine, then parses an int under the
    /// current culture; NUMBEROFCOPIES 5 gives 5, while a missing or non-numeric value gives 0.
    /// </summary>
    internal static int ExtractNumber(string line, string key)
    {
      int number = 0;
      if (!String.IsNullOrEmpty(line) && !String.IsNullOrEmpty(key) &&
        key.Length > 0 && key.Length < line.Length)
      {
        string token = line.Substring(key.Length);
        token = token.Trim(new char[] { ' ', '\"' });
        if (!int.TryParse(token, out number))
          number = 0;
      }
      return number;
    }

    /// <summary>
    /// FROM, in any case, sets offset from the next token, and TO sets length to that token minus
    /// the offset seen so far, so FROM must come before TO. Example: FROM 100 TO 350 gives offset
    /// 100 and length 250. The values stay untouched when a keyword is absent or is the last token,
    /// and become 0 when the following token does not parse.
    /// </summary>
    internal static void ExtractOffsetAndLength(string line, ref long offset, ref long length)
    {
      // try to find "FROM" and "TO" values
      if (!String.IsNullOrEmpty(line))
      {
        // Splitting on single spaces keeps empty tokens for doubled spaces, so FROM followed by
        // two spaces reads an empty token and sets 0.
        string[] values = line.Split(new char[] { ' ' });
        for (int index=0; index<values.Length; index++)
        {
          if (String.Compare(values[index], "FROM", true) == 0)
          {
            if (index+1 < values.Length)
            {
              if (!long.TryParse(values[index+1], out offset))
                offset = 0;
            }
          }
          if (String.Compare(values[index], "TO", true) == 0)
          {
            if (index+1 < values.Length)
            {
              long end;
              if (long.TryParse(values[index+1], out end))
                length = end - offset;
              else
                length = 0;
            }
          }
        }
      }
    }

    /// <summary>
    /// Collects the quoted path after the TO keyword, rejoining the tokens that the split cut at
    /// spaces. Trace: FROM 100 TO 350 "label.btw skips 350, which has no leading quote, starts at
    /// "label.btw, finds no closing quote and runs to the end, then trims the quote to give
    /// label.btw. Returns an empty string when no TO token or quoted token follows.
    /// </summary>
    internal static string ExtractFilePath(string line)
    {
      string filePath = null;
      if (!String.IsNullOrEmpty(line))
      {
        StringBuilder builder = new StringBuilder();
        bool bToken = false;
        bool bBuild = false;
        string[] values = line.Split(new char[] { ' ' });
        for (int index=0; index<values.Length; index++)
        {
          // Unlike ExtractOffsetAndLength, this match is case-sensitive, so a lowercase to never
          // starts collection.
          if (values[index] == "TO")
            bToken = true;

          if (bToken)
          {
            // Tokens after TO are skipped until the first one starting with a quote, so the end
            // value is never collected; a "" token placed before TO is not collected either.
            if (!bBuild && values[index].StartsWith("\""))
              bBuild = true;

            if (bBuild)
            {
              if (builder.Length > 0)
                builder.Append(' ');
              builder.Append(values[index]);
              // A token that both starts and ends with a quote, such as "a.prn", ends collection
              // at once.
              if (values[index].EndsWith("\""))
                break;
            }
          }
        }
        filePath = builder.ToString();
        filePath = filePath.Trim(new char[] { '\"' });
      }
      return filePath;
    }

    /// <summary>
    /// Converts an MM:SS:FF value after the key into a frame count; LASTSECTOR AT 74:30:12 gives
    /// 74*4500 + 30*75 + 12 = 335262. A malformed stamp yields 0.
    /// </summary>
    internal static int ExtractNumberOfBlocksFromTimeStamp(string line, string key)
    {
      int blocks = 0;
      if (!String.IsNullOrEmpty(line) && !String.IsNullOrEmpty(key) &&
        key.Length > 0 && key.Length < line.Length)
      {
        string token = line.Substring(key.Length);
        token = token.Trim(new char[] { ' ', '\"' });

        TimeStamp stamp = GetTimeStampFromToken(token);
        blocks = GetNumberOfBlocksFromTimeStamp(stamp);
      }
      return blocks;
    }

    /// <summary>
    /// Plain holder for the three parsed parts; no range checks are applied, so a value such as 90
    /// seconds is taken as given.
    /// </summary>
    private class TimeStamp
    {
      private int _minutes;
      private int _seconds;
      private int _frames;

      public TimeStamp(int minutes, int seconds, int frames)
      {
        _minutes = minutes; _seconds = seconds; _frames = frames;
      }

      public int Minutes
      {
        get { return _minutes; }
        set { _minutes = value; }
      }
      public int Seconds
      {
        get { return _seconds; }
        set { _seconds = value; }
      }
      public int Frames
      {
        get { return _frames; }
        set { _frames = value; }
      }
    }

    /// <summary>
    /// Requires exactly three colon-separated integers; any other shape, or a part that fails to
    /// parse, returns null, which the caller maps to 0 blocks.
    /// </summary>
    private static TimeStamp GetTimeStampFromToken(string token)
    {
      TimeStamp stamp = null;
      if (!String.IsNullOrEmpty(token))
      {
        string[] split = token.Split(new char[] { ':' });
        if (split.Length == 3)
        {
          int minutes = 0, seconds = 0, frames = 0;
          bool bConvert = true;
          bConvert = int.TryParse(split[0], out minutes);
          if (bConvert)
            bConvert = int.TryParse(split[1], out seconds);
          if (bConvert)
            bConvert = int.TryParse(split[2], out frames);
          if (bConvert)
            stamp = new TimeStamp(minutes, seconds, frames);
        }
      }
      return stamp;
    }

    /// <summary>
    /// Negative parts are not rejected and reduce the total.
    /// </summary>
    private static int GetNumberOfBlocksFromTimeStamp(TimeStamp timeStamp)
    {
      int blocks = 0;
      if (timeStamp != null)
      {
        blocks += timeStamp.Minutes * SECONDS_PER_MINUTE * FRAMES_PER_SECOND;
        blocks += timeStamp.Seconds * FRAMES_PER_SECOND;
        blocks += timeStamp.Frames;
      }
      return blocks;
    }
  }

  /// <summary>
  /// Helper class for all scramble operations
  /// </summary>
  internal class Scrambeling
  {
    private Scrambeling()
    {
    }
    /// <summary>
    /// Scrambles buffer[0..dwSize-16) in place and stores an MD5 of the unscrambled bytes in the
    /// last 16 bytes, which serves as both check value and key; dwSize must be at least 16. The XOR
    /// stream is seeded from the first nonzero hash byte, so UnScramble can rebuild it from the
    /// trailer alone.
    /// </summary>
    internal static void Scramble(byte[] buffer, uint dwSize)
    {
      byte[] m_calcMD5 = new byte[16];
      ushort rnd = 0;
      uint i=0;

      MD5 md5 = MD5.Create();
      // The hash covers the plain bytes before the XOR, which is what UnScramble compares against
      // after decoding; it is stored reversed, so buffer[dwSize-1] gets hash byte 0 and
      // buffer[dwSize-16] gets byte 15.
      m_calcMD5 = md5.ComputeHash(buffer, 0, (int)dwSize-16);

      // Save the common key at the end
      for (i=1; i<=16; i++) 
        buffer[dwSize -i] = m_calcMD5[i-1];

      //Generate the Scramble
      for (i=0; i<16; i++) 
        if (m_calcMD5[i]!=0)
        {
          // A hash that starts 00 3C seeds with 0x3C.
          rnd = m_calcMD5[i];
          break;
        }

      // Only an all-zero hash reaches this fallback seed.
      if (rnd == 0) 
        rnd=0xAA;

      for (i=0; i<dwSize-16; i++) 
      { 
        // The generator advances before each byte, so the seed is never used as a key byte itself;
        // only the low 8 of its 15 bits are XORed in.
        RandomGenerator(ref rnd);
        buffer[i] ^= (byte)rnd;
      }
    }

    /// <summary>
    /// Reverses Scramble in place: it reads the reversed trailer back into hash order, rebuilds the
    /// same seed and XORs the payload with the same stream, which undoes the first XOR. It then
    /// rehashes the result and returns true only when all 16 bytes match. On false the payload has
    /// still been XORed, so callers that need the original bytes must copy them first.
    /// </summary>
    internal static bool UnScramble(byte[] buffer, uint dwSize)
    {
      byte[] m_commonKey = new byte[16];
      byte[] m_calcMD5 = new byte[16];
      ushort rnd = 0;

      for (uint i=1; i<=16; i++) {
        // buffer[dwSize-1] lands in m_commonKey[0], which matches the order Scramble wrote.
        m_commonKey[i-1]=buffer[dwSize -i];
      }

      for (uint i=0; i<16; i++) {
        if (m_commonKey[i]!=0) {
          rnd=m_commonKey[i];
          break;
        }
      }

      if (rnd==0) rnd=0xAA;

      for (uint i=0; i<dwSize-16; i++) {
        RandomGenerator(ref rnd);
        buffer[i] ^= (byte)rnd;
      }

      MD5 md5 = MD5.Create();
      m_calcMD5 = md5.ComputeHash(buffer, 0, (int)dwSize-16);

      for (uint i=0; i<m_commonKey.Length; i++) {
        if (m_commonKey[i]!=m_calcMD5[i]) {
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Advances a 15-bit shift register seven times: each step takes the parity of bits 13 and 14
    /// as the new low bit and shifts left, masking to 15 bits. Trace from seed 0xAA: six steps only
    /// shift it to 0x2A80, whose bit 13 is set, so step seven gives 0x5500 | 1 = 0x5501 and the
    /// first key byte is 0x01.
    /// </summary>
    private static void RandomGenerator(ref ushort rnd) 
    {
      ushort sh, ret;
      for (uint i=0; i<7; i++)
      {
        ret=0;  
        // The inner loop toggles ret once for each set bit of the masked value, so ret ends as 1
        // when exactly one of the two tap bits is set.
        for (sh =(ushort)(rnd & 0x6000); sh!=0; sh >>= 1)
          if ( (sh & 0x1) != 0 )
            ret ^= 1;  

        rnd = (ushort)((rnd << 1) & 0x7FFF | ret);
      }
    }
  }

  /// <summary>
  /// Holds the decoded TOC text together with the values parsed from it; the text is what gets
  /// written back, and setters keep field and text in step by rewriting the matching line.
  /// </summary>
  public class TOCHeader
  {
    /// <summary>
    /// WORKSTATION SOFTWARE needs this string as first line
    /// </summary>
    private const string TABLEOFCONTENT = "TABLE OF CONTENTS (TOC) FILE";

    /// <summary>
    /// Keywords matched at the start of a line; parsing compares them without regard to case.
    /// </summary>
    private const string COPYRIGHT      = "COPYRIGHT";
    private const string COMPUTERNAME   = "COMPUTERNAME";
    private const string USERNAME       = "USERNAME";
    private const string PRODUCTNAME    = "PRODUCTNAME";
    private const string BUILDERTYPE    = "BUILDERTYPE";
    private const string MEDIATYPE      = "MEDIATYPE";
    private const string CDCAPACITY     = "CDCAPACITY";
    /// <summary>
    /// The space is part of the key, so the time stamp follows directly after it.
    /// </summary>
    private const string LASTSECTOR     = "LASTSECTOR AT";
    private const string CDTEXT         = "CDTEXTPACKS";
    private const string NUMBEROFCOPIES = "NUMBEROFCOPIES";
    private const string PRINTBTW       = "PRINTBTW";
    private const string PRINTBTD       = "PRINTBTD";
    private const string PRINTFILE      = "PRINTFILE";
    private const string CMDLINE        = "COMMANDLINE";
    private const string ROTATE         = "ROTATE";
    private const string PRINTBEFORE    = "PRINTBEFORE";
    private const string STARTSERNUM    = "STARTSERNUM";
     
    private string  m_copyright;
    private string  m_computerName;
    private string  m_userName;
    private string  m_productName;
    private string  m_printFile;
    private string  m_dataFile;
    private int     m_builderType;
    private int     m_mediaType;
    private int     m_capacity;
    private int     m_numberOfCopies;
    private int     m_startSerial;
    /// <summary>
    /// Frame count from the LASTSECTOR AT stamp: -1 when no such line exists, 0 when its stamp is
    /// malformed.
    /// </summary>
    private int     m_lastSector;
    /// <summary>
    /// Switched on by a ROTATE token on a print line and written back as ROTATE by GetPrintLine.
    /// </summary>
    private bool    m_bPrintAlign;
    /// <summary>
    /// Switched on by a PRINTBEFORE token on a print line and written back in the same way.
    /// </summary>
    private bool    m_bPrePrint;
    /// <summary>
    /// Position taken from FROM; the matching length is TO minus FROM.
    /// </summary>
    private long    m_printOffset;
    private long    m_printLength;
    private long    m_dataOffset;
    private long    m_dataLength;
    private PrintFileType m_printFileType;
    /// <summary>
    /// The decoded text that setters edit and Write scrambles back; it stays null after the
    /// protected constructor until Load runs.
    /// </summary>
    private string  m_toc;
    private string  m_fileName;

    /// <summary>
    /// For derived classes that supply bytes through the protected Load overload; m_toc stays null
    /// until then, so setters and Write must wait for it.
    /// </summary>
    protected TOCHeader()
    {
      InitFields();
    }

    /// <summary>
    /// Loads and parses at once, so an unreadable file, or one whose text holds only known keywords
    /// and the header line, throws here.
    /// </summary>
    public TOCHeader(string fileName)
    {
      if (String.IsNullOrEmpty(fileName))
        throw new ArgumentNullException("fileName");

      m_fileName = fileName;
      InitFields();
      Load();
    }

    /// <summary>
    /// m_lastSector starts at -1, so Capacity falls back to m_capacity when no LASTSECTOR line
    /// exists.
    /// </summary>
    private void InitFields()
    {
      m_copyright = String.Empty;
      m_computerName = String.Empty;
      m_userName = String.Empty;
      m_productName = String.Empty;
      m_builderType = 0;
      m_mediaType = 0;
      m_capacity = 0;
      m_numberOfCopies = 0;
      m_lastSector = -1;
      m_printFileType = PrintFileType.Unknown;
      m_printFile = String.Empty;
      m_printOffset = 0;
      m_printLength = 0;
      m_dataFile = String.Empty;
      m_dataOffset = 0;
      m_dataLength = 0;
      m_bPrintAlign = false;
      m_bPrePrint = false;
    }

    /// <summary>
    /// Overwrites the first 131072 bytes of the file the header was loaded from, and throws when
    /// the TOC has 65520 characters or more.
    /// </summary>
    public virtual void Write()
    {
      FileIO.WriteFile(m_fileName, m_toc);
    }

    /// <summary>
    /// Works like Write but targets another existing file, and reports any exception as false
    /// instead of throwing.
    /// </summary>
    internal bool WriteToFile(string fileName)
    {
      bool bResult = false;
      try
      {
        FileIO.WriteFile(fileName, m_toc);
        bResult = true;
      }
      catch
      {
      }
      return bResult;
    }

    /// <summary>
    /// Lets derived classes place the scrambled TOC in their own buffer, which must hold 2 *
    /// characters + 16 bytes.
    /// </summary>
    protected void WriteTocToBuffer(byte[] block)
    {
      FileIO.CopyTocToByteBlock(m_toc, block);
    }

    /// <summary>
    /// LoadFile returns null only for an empty name, and the public constructor rejects that before
    /// calling this.
    /// </summary>
    private void Load()
    {
      byte[] block = FileIO.LoadFile(m_fileName);
      Load(block, (uint)block.Length);
    }

    /// <summary>
    /// Unsigned parameters are not CLS-compliant, hence the attribute.
    /// </summary>
    [CLSCompliant(false)]
    protected void Load(byte[] block, uint bytesRead)
    {
      if (block == null)
        throw new ArgumentNullException("block");

      const uint BUFFER_SIZE = 65536;
      uint scrambledLength = bytesRead;

      // Only reads longer than 65536 bytes, such as the 131072-byte block that WriteFile produces,
      // have their zero padding cut before unscrambling; shorter data is used whole.
      if (BUFFER_SIZE < bytesRead)
      {
        // If the four bytes up to index 32767 are zero, the text ended before there and the
        // backward scan starts at that index; otherwise it starts at bytesRead / 2 - 1, which is
        // 65535 for a 131072-byte read.
        uint ptr = BUFFER_SIZE / 2 - 1;
        if ( block[ptr] == 0 && block[ptr-1] == 0 &&
          block[ptr-2] == 0 && block[ptr-3] == 0)
        {
          // hook to the first 0x0000 here
        }
        else
        {
          // hook to the last 0x0000 here
          ptr = bytesRead /2 - 1;
        }
        // Walks back over zero padding to the last nonzero byte, and the following ptr++ turns
        // that index into a length: a 1000-byte scrambled text followed by zeros stops at index
        // 999 and gives ptr = 1000.
        while (ptr > 0 && block[ptr] == 0)
        {
          ptr--;
        }
        if (block[ptr] > 0)
          ptr++;
        bytesRead = ptr;
        // Scrambled text always has an even length, so a last key byte of zero is kept here.
        scrambledLength = ptr + (ptr & 1);
      }

      // we need a helper array for building the string
      byte[] tempBlock = new byte[bytesRead];
      // The copy is taken before UnScramble because that call XORs block in place even when its
      // check fails, and the ASCII branch needs the original bytes.
      Array.Copy(block, 0, tempBlock, 0, bytesRead);

      // BDT files have no scrambeling info at the end
      if (block.Length<16 || !Scrambeling.UnScramble(block, scrambledLength))
      {
        // The trimmed bytes are decoded unchanged as single-byte text, keeping the last 16 bytes
        // as part of the text.
        m_toc = System.Text.Encoding.ASCII.GetString(tempBlock, 0, (int)bytesRead);
      }
      else
        m_toc = System.Text.Encoding.Unicode.GetString(block, 0, (int)scrambledLength-16);
      ParseTocToProperties(m_toc);
    }

    /// <summary>
    /// Dispatches each line by case-insensitive prefix in a fixed order, so the first matching key
    /// wins, and later lines with the same key overwrite earlier values. Any line that matches no
    /// key and is not the header line, blank lines included, marks the text as a TOC. If no such
    /// line occurs, ArgumentException is thrown, while an empty string passes without parsing.
    /// </summary>
    private void ParseTocToProperties(string toc)
    {
      if (!String.IsNullOrEmpty(toc))
      {
        bool bTOC = false;
        using (StringReader sr = new StringReader(toc))
        {
          string line = null;
          while((line=sr.ReadLine())!=null)
          {
            if (line.StartsWith(COPYRIGHT, StringComparison.InvariantCultureIgnoreCase))
            {
              m_copyright = Parser.RemoveIdentifierFromLine(line, COPYRIGHT);
            }
            else if (line.StartsWith(COMPUTERNAME, StringComparison.InvariantCultureIgnoreCase))
            {
              m_computerName = Parser.RemoveIdentifierFromLine(line, COMPUTERNAME);
            }
            else if (line.StartsWith(USERNAME, StringComparison.InvariantCultureIgnoreCase))
            {
              m_userName = Parser.RemoveIdentifierFromLine(line, USERNAME);
            }
            else if (line.StartsWith(PRODUCTNAME, StringComparison.InvariantCultureIgnoreCase))
            {
              m_productName = Parser.RemoveIdentifierFromLine(line, PRODUCTNAME);
            }
            else if (line.StartsWith(BUILDERTYPE, StringComparison.InvariantCultureIgnoreCase))
            {
              m_builderType = Parser.ExtractNumber(line, BUILDERTYPE);
            }
            else if (line.StartsWith(MEDIATYPE, StringComparison.InvariantCultureIgnoreCase))
            {
              m_mediaType = Parser.ExtractNumber(line, MEDIATYPE);
            }
            else if (line.StartsWith(CDCAPACITY, StringComparison.InvariantCultureIgnoreCase))
            {
              m_capacity = Parser.ExtractNumber(line, CDCAPACITY);
            }
            else if (line.StartsWith(NUMBEROFCOPIES, StringComparison.InvariantCultureIgnoreCase))
            {
              m_numberOfCopies = Parser.ExtractNumber(line, NUMBEROFCOPIES);
            }
            else if (line.StartsWith(STARTSERNUM, StringComparison.InvariantCultureIgnoreCase))
            {
              m_startSerial = Parser.ExtractNumber(line, STARTSERNUM);
            }
            else if (line.StartsWith(LASTSECTOR, StringComparison.InvariantCultureIgnoreCase))
            {
              // A malformed stamp sets 0 here, replacing the -1 start value.
              m_lastSector = Parser.ExtractNumberOfBlocksFromTimeStamp(line, LASTSECTOR);
            }
            else if (line.StartsWith(PRINTFILE, StringComparison.InvariantCultureIgnoreCase) ||
              line.StartsWith(PRINTBTW, StringComparison.InvariantCultureIgnoreCase) ||
              line.StartsWith(PRINTBTD, StringComparison.InvariantCultureIgnoreCase) ||
              line.StartsWith(CMDLINE, StringComparison.InvariantCultureIgnoreCase))
            {
              // All four print-related keys share one handler, which tells them apart again.
              ExtractPrintLine(line);
            }
            else if (String.Compare(line,TABLEOFCONTENT, true) != 0)
            {
              bTOC = true;
            }
          }
        }
        if (!bTOC)
          throw new ArgumentException("The provided file is not a valid PoINT TOC Image file.");
      }
    }

    /// <summary>
    /// Fills the print fields for PRINTBTW, PRINTFILE and COMMANDLINE, or the data fields for
    /// PRINTBTD. Only print lines are scanned for ROTATE and PRINTBEFORE, and this method only ever
    /// switches those flags on.
    /// </summary>
    private void ExtractPrintLine(string line)
    {
      if (!String.IsNullOrEmpty(line))
      {
        string arguments = null;
        bool pBtD = true;
        if (line.StartsWith(PRINTBTW, StringComparison.InvariantCultureIgnoreCase))
        {
          // Example: PRINTBTW "" FROM 100 TO 350 "label.btw" ROTATE sets file label.btw, offset
          // 100, length 250, the BarTender type and the rotate flag.
          arguments = ParsePrintLine(line, PRINTBTW, ref m_printFile, ref m_printOffset, ref m_printLength);
          m_printFileType = PrintFileType.BarTender;
        }
        else if(line.StartsWith(PRINTFILE, StringComparison.InvariantCultureIgnoreCase))
        {
          arguments = ParsePrintLine(line, PRINTFILE, ref m_printFile, ref m_printOffset, ref m_printLength);
          m_printFileType = PrintFileType.Raw;
        }
        else if (line.StartsWith(CMDLINE, StringComparison.InvariantCultureIgnoreCase))
        {
          arguments = ParsePrintLine(line, CMDLINE, ref m_printFile, ref m_printOffset, ref m_printLength);
          m_printFileType = PrintFileType.CommandLine;
        }
        else if (line.StartsWith(PRINTBTD, StringComparison.InvariantCultureIgnoreCase))
        {
          arguments = ParsePrintLine(line, PRINTBTD, ref m_dataFile, ref m_dataOffset, ref m_dataLength);
          pBtD = false;
        }

        if (pBtD && !String.IsNullOrEmpty(arguments))
        {
          string[] values = arguments.Split(new char[] {' '});
          foreach (string value in values)
          {
            // Tokens are compared whole and without regard to case.
            if (String.Compare(value, ROTATE, true) == 0)
            {
              m_bPrintAlign = true;
            }
            else if (String.Compare(value, PRINTBEFORE, true) == 0)
            {
              m_bPrePrint = true;
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns the text after the key with outer spaces and quotes trimmed, so the leading "" goes
    /// away: PRINTFILE "" FROM 1 TO 9 "a.prn" gives FROM 1 TO 9 "a.prn, which ExtractFilePath still
    /// reads as a.prn. fileName must be non-null, and the fields passed in start as empty strings
    /// from InitFields.
    /// </summary>
    private static string ParsePrintLine(string line, string key, ref string fileName, ref long offset, ref long length)
    {
      string extract = null;
      if (!String.IsNullOrEmpty(line) && !String.IsNullOrEmpty(key) && fileName!=null)
      {
        extract = Parser.RemoveIdentifierFromLine(line, key);
        if (!String.IsNullOrEmpty(extract))
        {
          fileName = Parser.ExtractFilePath(extract);
          Parser.ExtractOffsetAndLength(extract, ref offset, ref length);
        }
      }
      return extract;
    }

    /// <summary>
    /// Empty values are rejected, so a string entry cannot be cleared through the properties.
    /// </summary>
    private void SetString(string key, string value)
    {
      if (String.IsNullOrEmpty(key))
        throw new ArgumentNullException("key");
      if (String.IsNullOrEmpty(value))
        throw new ArgumentNullException("value");

      ReplaceString(key,value);
    }

    private void SetNumber(string key, int value)
    {
      if (String.IsNullOrEmpty(key))
        throw new ArgumentNullException("key");

      ReplaceNumber(key, value);
    }

    /// <summary>
    /// Rewrites the print line first and updates the fields only after that succeeds; a zero offset
    /// or length is rejected, matching the checks in GetPrintLine.
    /// </summary>
    protected void SetPrintFile(string printFile, long offset, long length, PrintFileType fileType)
    {
      if (printFile == null || printFile.Length == 0)
        throw new ArgumentNullException("printFile");
      if (offset == 0)
        throw new ArgumentOutOfRangeException("offset");
      if (length == 0)
        throw new ArgumentOutOfRangeException("length");

      ReplacePrintLine(printFile, offset, length, fileType);
      m_printFile = printFile;
      m_printOffset = offset;
      m_printLength = length;
      m_printFileType = fileType;
    }

    /// <summary>
    /// Rewrites the PRINTBTD line first, then stores the data file fields under the same nonzero
    /// rules.
    /// </summary>
    protected void SetDataFile(string dataFile, long offset, long length)
    {
      if (dataFile == null || dataFile.Length == 0)
        throw new ArgumentNullException("dataFile");
      if (offset == 0)
        throw new ArgumentOutOfRangeException("offset");
      if (length == 0)
        throw new ArgumentOutOfRangeException("length");

      ReplaceDataLine(dataFile, offset, length);
      m_dataFile = dataFile;
      m_dataOffset = offset;
      m_dataLength = length;
    }

    /// <summary>
    /// Produces KEY "value"; RemoveIdentifierFromLine trims the quotes off again when the text is
    /// parsed.
    /// </summary>
    private static string GetStringLine(string key, string value)
    {
      if (key == null || key.Length == 0)
        throw new ArgumentNullException("key");
      if (value == null || value.Length == 0)
        throw new ArgumentNullException("value");

      return String.Format(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat, "{0} \"{1}\"", key, value);
    }

    /// <summary>
    /// Produces KEY value with the number formatted under the current culture, which ExtractNumber
    /// also uses when it parses the value back.
    /// </summary>
    private static string GetNumberLine(string key, int value)
    {
      if (key == null || key.Length == 0)
        throw new ArgumentNullException("key");

      return String.Format(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat, "{0} {1}", key, value);
    }

    /// <summary>
    /// Builds the line that the parser reads back: FROM and TO carry offset and offset + length,
    /// the empty "" is removed again by ParsePrintLine's trim, and the active flags follow.
    /// Example: BarTender, offset 100, length 250, label.btw with rotate on gives PRINTBTW "" FROM
    /// 100 TO 350 "label.btw" ROTATE.
    /// </summary>
    private string GetPrintLine(string fileName, long offset, long length, PrintFileType printFileType)
    {
      if (fileName == null || fileName.Length == 0)
        throw new ArgumentNullException("fileName");
      if (offset == 0)
        throw new ArgumentOutOfRangeException("offset");
      if (length == 0)
        throw new ArgumentOutOfRangeException("length");

      string key = PRINTFILE;
      // Unknown and UserDefined have no case and fall back to the PRINTFILE key.
      switch (printFileType)
      {
        case PrintFileType.BarTender:
          key = PRINTBTW;
          break;
        case PrintFileType.CommandLine:
          key = CMDLINE;
          break;
        case PrintFileType.Raw:
          key = PRINTFILE;
          break;
      }
      StringBuilder sb = new StringBuilder();
      sb.AppendFormat("{0} \"\" FROM {1} TO {2} \"{3}\"", key, offset, offset + length, fileName);
      if (m_bPrintAlign)
        sb.AppendFormat(" {0}", ROTATE);
      if (m_bPrePrint)
        sb.AppendFormat(" {0}", PRINTBEFORE);
      return sb.ToString();
    }

    /// <summary>
    /// Uses the same layout as GetPrintLine under PRINTBTD, but without flag tokens, since flags
    /// are not read from data lines.
    /// </summary>
    private static string GetDataLine(string fileName, long offset, long length)
    {
      if (fileName == null || fileName.Length == 0)
        throw new ArgumentNullException("fileName");
      if (offset == 0)
        throw new ArgumentOutOfRangeException("offset");
      if (length == 0)
        throw new ArgumentOutOfRangeException("length");

      StringBuilder sb = new StringBuilder();
      sb.AppendFormat("{0} \"\" FROM {1} TO {2} \"{3}\"", PRINTBTD, offset, offset + length, fileName);
      return sb.ToString(); 
    }

    /// <summary>
    /// Rebuilds m_toc line by line, replacing every line that starts with token and appending a new
    /// one at the end if none did; m_toc must be non-null. Matching here is case-sensitive, unlike
    /// the other Replace methods, so a differently cased key line stays and a second line is
    /// appended.
    /// </summary>
    private void ReplaceString(string token, string value)
    {
      if (token == null || token.Length == 0)
        throw new ArgumentNullException("token");
      if (value == null || value.Length == 0)
        throw new ArgumentNullException("value");

      using (StringWriter sw = new StringWriter())
      {
        using (StringReader sr = new StringReader(m_toc))
        {
          bool bReplaced = false;
          string line = String.Empty;
          while ((line = sr.ReadLine()) != null)
          {
            if (line.StartsWith(token))
            {
              line = GetStringLine(token, value);
              bReplaced = true;
            }
            // WriteLine adds Environment.NewLine after each line, so the rebuilt text always ends
            // with a line break.
            sw.WriteLine(line);
          }
          if (!bReplaced)
          {
            sw.WriteLine(GetStringLine(token, value));
          }
        }
        m_toc = sw.ToString();
      }
    }

    /// <summary>
    /// Performs the same rebuild as ReplaceString, but with a case-insensitive prefix match.
    /// </summary>
    private void ReplaceNumber(string token, int number)
    {
      if (token == null || token.Length == 0)
        throw new ArgumentNullException("token");

      using (StringWriter sw = new StringWriter())
      {
        using (StringReader sr = new StringReader(m_toc))
        {
          bool bReplaced = false;
          string line = String.Empty;
          while ((line = sr.ReadLine()) != null)
          {
            if (line.StartsWith(token, StringComparison.InvariantCultureIgnoreCase))
            {
              line = GetNumberLine(token, number);
              bReplaced = true;
            }
            sw.WriteLine(line);
          }
          if (!bReplaced)
          {
            sw.WriteLine(GetNumberLine(token, number));
          }
        }
        m_toc = sw.ToString();
      }
    }

    /// <summary>
    /// Replaces the lines of the key chosen by printFileType, using the same key mapping as
    /// GetPrintLine, and appends a line if none exists.
    /// </summary>
    private void ReplacePrintLine(string fileName, long offset, long length, PrintFileType printFileType)
    {
      if (fileName == null || fileName.Length == 0)
        throw new ArgumentNullException("fileName");
      if (offset == 0)
        throw new ArgumentOutOfRangeException("offset");
      if (length == 0)
        throw new ArgumentOutOfRangeException("length");

      string key = PRINTFILE;
      switch (printFileType)
      {
        case PrintFileType.BarTender:
          key = PRINTBTW;
          break;
        case PrintFileType.CommandLine:
          key = CMDLINE;
          break;
        case PrintFileType.Raw:
          key = PRINTFILE;
          break;
      }
      using (StringWriter sw = new StringWriter())
      {
        using (StringReader sr = new StringReader(m_toc))
        {
          bool bReplaced = false;
          string line = String.Empty;
          while ((line = sr.ReadLine()) != null)
          {
            if (line.StartsWith(key, StringComparison.InvariantCultureIgnoreCase))
            {
              line = GetPrintLine(fileName, offset, length, printFileType);
              bReplaced = true;
            }
            sw.WriteLine(line);
          }
          if (!bReplaced)
          {
            sw.WriteLine(GetPrintLine(fileName, offset, length, printFileType));
          }
        }
        m_toc = sw.ToString();
      }
    }

    /// <summary>
    /// Performs the same rebuild for the PRINTBTD data line.
    /// </summary>
    private void ReplaceDataLine(string fileName, long offset, long length)
    {
      if (fileName == null || fileName.Length == 0)
        throw new ArgumentNullException("fileName");
      if (offset == 0)
        throw new ArgumentOutOfRangeException("offset");
      if (length == 0)
        throw new ArgumentOutOfRangeException("length");

      using (StringWriter sw = new StringWriter())
      {
        using (StringReader sr = new StringReader(m_toc))
        {
          bool bReplaced = false;
          string line = String.Empty;
          while ((line = sr.ReadLine()) != null)
          {
            if (line.StartsWith(PRINTBTD, StringComparison.InvariantCultureIgnoreCase))
            {
              line = GetDataLine(fileName, offset, length);
              bReplaced = true;
            }
            sw.WriteLine(line);
          }
          if (!bReplaced)
          {
            sw.WriteLine(GetDataLine(fileName, offset, length));
          }
        }
        m_toc = sw.ToString();
      }
    }

    /// <summary>
    /// Stores the flag and, when a print file with nonzero length is known, regenerates its line so
    /// ROTATE appears or disappears; otherwise the flag only takes effect in the next print line
    /// written.
    /// </summary>
    private void SetRotateFlag(bool bSet)
    {
      m_bPrintAlign = bSet;
      if (m_printFile != null && m_printFile.Length>0 && m_printLength != 0)
        ReplacePrintLine(m_printFile, m_printOffset, m_printLength, m_printFileType);
    }

    /// <summary>
    /// Works like SetRotateFlag, for the PRINTBEFORE token.
    /// </summary>
    private void SetPrePrintFlag(bool bSet)
    {
      m_bPrePrint = bSet;
      if (m_printFile != null && m_printFile.Length>0 && m_printLength != 0)
        ReplacePrintLine(m_printFile, m_printOffset, m_printLength, m_printFileType);
    }

    #region Properties
    public string Copyright
    {
      get { return m_copyright; }
    }

    /// <summary>
    /// The setter updates both the field and the COMPUTERNAME line in the TOC text, and an empty
    /// value throws ArgumentNullException.
    /// </summary>
    public string ComputerName
    {
      get { return m_computerName; }
      set 
      {
        m_computerName = value;
        SetString(COMPUTERNAME, value);
      }
    }

    public string UserName
    {
      get { return m_userName; }
      set
      {
        m_userName = value;
        SetString(USERNAME, value);
      }
    }
    public string FileName
    {
      get { return m_fileName; }
    }
    public string ProductName
    {
      get { return m_productName; }
      set
      {
        m_productName = value;
        SetString(PRODUCTNAME, value);
      }
    }

    public string PrintFile
    {
      get { return m_printFile; }
    }
    public PrintFileType PrintFileType
    {
      get { return m_printFileType; }
    }
    public string DataFile
    {
      get { return m_dataFile; }
    }
    public int LastSector
    {
      get { return m_lastSector; }
    }
    public int BuilderType
    {
      get { return m_builderType; }
    }
    public int MediaType
    {
      get { return m_mediaType; }
    }
    /// <summary>
    /// Reports the larger of the declared capacity and the last sector: CDCAPACITY 333000 with
    /// LASTSECTOR AT 74:30:12, which is 335262, returns 335262.
    /// </summary>
    public int Capacity
    {
      get 
      { 
        int capacity = m_capacity;
        if (capacity < m_lastSector)
          capacity = m_lastSector;
        return capacity; 
      }
    }
    /// <summary>
    /// The setter writes the NUMBEROFCOPIES line back through SetNumber.
    /// </summary>
    public int NumberOfCopies
    {
      get { return m_numberOfCopies; }
      set 
      {
        m_numberOfCopies = value;
        SetNumber(NUMBEROFCOPIES, value);
      }
    }

    /// <summary>
    /// The setter stores the flag and then rewrites the print line through SetRotateFlag.
    /// </summary>
    public bool PrintAlign
    {
      get { return m_bPrintAlign; }
      set 
      {
        m_bPrintAlign = value;
        SetRotateFlag(value);
      }
    }

    public bool PrePrint
    {
      get { return m_bPrePrint; }
      set 
      {
        m_bPrePrint = value;
        SetPrePrintFlag(value);
      }
    }

    public long PrintFileOffset
    {
      get { return m_printOffset; }
    }
    public long PrintFileLength
    {
      get { return m_printLength; }
    }
    public long DataFileOffset
    {
      get { return m_dataOffset; }
    }
    public long DataFileLength
    {
      get { return m_dataLength; }
    }

    /// <summary>
    /// Read-only view of the current text for derived classes.
    /// </summary>
    protected string TOC
    {
      get { return m_toc; }
    }

    /// <summary>
    /// The setter writes the STARTSERNUM line back through SetNumber.
    /// </summary>
    public int StartSerialNumber
    {
      get { return m_startSerial; }
      set { m_startSerial = value; SetNumber(STARTSERNUM, value); }
    }
    #endregion
	}

  /// <summary>
  /// Set on load from the print line key, with Unknown as the default; parsing never produces
  /// UserDefined, and GetPrintLine writes it under the PRINTFILE key.
  /// </summary>
  public enum PrintFileType
  {
    Unknown,    // Unknown Printing Method
    Raw,        // Raw Data Printing
    BarTender,  // BarTender Printing
    CommandLine, // Command Line Printing
    UserDefined // User Defined Printing
  }
}	
