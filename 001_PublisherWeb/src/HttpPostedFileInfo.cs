using System;
using System.IO;
using System.Web;

namespace Publisher.Web
{
	/// <summary>
	/// Provides access to HttpPostedFile properties.
	/// </summary>
	class HttpPostedFileInfo
	{
		private const string TOKEN_SIZE = "_size";
		private const string TOKEN_BLOCK = "_block";
		private const string TOKEN_BLOCKS = "_blocks";
		private const string TOKEN_OFFSET = "_offset";
		private const string TOKEN_LENGTH = "_length";
		private const string TOKEN_HEADER = "_header";
		private const string TOKEN_FILE = "_file";
		private const string TOKEN_FILES = "_files";

		private bool m_bIsPoINTSignature = false;
		private int m_blockCount = 0;
		private int m_currentBlock = 0;
		private int m_headerSize = 0;
		private long m_fileSize = 0;
		private long m_dataOffset = 0;
		private long m_dataLength = 0;
		private long m_currentFile = 0;
		private long m_totalFiles = 0;
		private string m_fileName;
		private HttpPostedFile m_postedFile;

		public HttpPostedFileInfo(HttpPostedFile postedFile)
		{
			if (postedFile== null)
			{
				throw new ArgumentNullException("postedFile");
			}

			if (string.IsNullOrEmpty(postedFile.FileName))
			{
				throw new ArgumentException("postedFile");
			}

			m_postedFile = postedFile;

			// The signature is appended to the file name, starting at the first "_size" token.
			// Everything before it is kept as the real file name.
			int start = m_postedFile.FileName.IndexOf(TOKEN_SIZE, StringComparison.CurrentCultureIgnoreCase);
			m_headerSize = 0;
			m_currentFile = 0;
			m_totalFiles = 0;
			m_bIsPoINTSignature = false;

			if (start > -1)
			{
				// We've got the signature.
				m_fileName = m_postedFile.FileName.Substring(0, start);
				string data = m_postedFile.FileName.Substring(start);
				// If any token value fails to parse, the file is treated as unsigned, but the name
				// is still cut at "_size".
				m_bIsPoINTSignature = ParseData(data);
			}
			else
			{
				// No PP signature.
				m_fileName = m_postedFile.FileName;
			}
		}

		/// <summary>
		/// Parses the posted PP data signature.
		/// </summary>
		/// <param name="data">The data signature.</param>
		/// <returns>True if the data could be parsed, False otherwise.</returns>
		private bool ParseData(string data)
		{
			bool bRes = false;

			// Each token's value runs up to the start of the next token, so the tokens must appear
			// in the order size, block, blocks, offset, length, header, file, files.
			int startSize = data.IndexOf(TOKEN_SIZE, StringComparison.CurrentCultureIgnoreCase);
			// "_block" is a prefix of "_blocks" and "_file" is a prefix of "_files". IndexOf finds
			// the earlier one first, so this only works while the singular token comes first in
			// the name.
			int startBlock = data.IndexOf(TOKEN_BLOCK, StringComparison.CurrentCultureIgnoreCase);
			int startBlocks = data.IndexOf(TOKEN_BLOCKS, StringComparison.CurrentCultureIgnoreCase);
			int startOffset = data.IndexOf(TOKEN_OFFSET, StringComparison.CurrentCultureIgnoreCase);
			int startLength = data.IndexOf(TOKEN_LENGTH, StringComparison.CurrentCultureIgnoreCase);
			int startHeader = data.IndexOf(TOKEN_HEADER, StringComparison.CurrentCultureIgnoreCase);
			int startFile = data.IndexOf(TOKEN_FILE, StringComparison.CurrentCultureIgnoreCase);
			int startFiles = data.IndexOf(TOKEN_FILES, StringComparison.CurrentCultureIgnoreCase);
			string sValue = GetTokenValue(data, startSize, startBlock, TOKEN_SIZE);

			// A missing or empty "_size" value leaves the result false, and no later token is
			// read.
			if (sValue != null)
			{
				bRes = long.TryParse(sValue, out m_fileSize);
			}

			if (bRes)
			{
				sValue = GetTokenValue(data, startBlock, startBlocks, TOKEN_BLOCK);
				// A token whose value is missing leaves its field unchanged and does not fail the
				// parse.
				if (sValue != null)
				{
					bRes = int.TryParse(sValue, out m_currentBlock);
				}
			}

			if (bRes)
			{
				sValue = GetTokenValue(data, startBlocks, startOffset, TOKEN_BLOCKS);
				if (sValue != null)
				{
					bRes = int.TryParse(sValue, out m_blockCount);
				}
			}

			if (bRes)
			{
				sValue = GetTokenValue(data, startOffset, startLength, TOKEN_OFFSET);
				if (sValue != null)
				{
					bRes = long.TryParse(sValue, out m_dataOffset);
				}
			}

			if (bRes)
			{
				// The header token is optional; without it the length ends at the file token.
				int e_startLength = (startHeader == -1 ? startFile : startHeader);
				sValue = GetTokenValue(data, startLength, e_startLength, TOKEN_LENGTH);
				if (sValue != null)
				{
					bRes = long.TryParse(sValue, out m_dataLength);
				}
			}

			if (bRes)
			{
				sValue = GetTokenValue(data, startHeader, startFile, TOKEN_HEADER);
				if (sValue != null)
				{
					bRes = int.TryParse(sValue, out m_headerSize);
				}
			}

			if (bRes)
			{
				sValue = GetTokenValue(data, startFile, startFiles, TOKEN_FILE);
				if (sValue != null)
				{
					bRes = long.TryParse(sValue, out m_currentFile);
				}
			}

			if (bRes)
			{
				sValue = GetTokenValue(data, startFiles, -1, TOKEN_FILES);
				if (sValue != null)
				{
					bRes = long.TryParse(sValue, out m_totalFiles);
				}
			}

			return bRes;
		}

		/// <summary>
		/// Returns the value in a token.
		/// </summary>
		/// <param name="data">The data form which to extract the token value.</param>
		/// <param name="startIndex">The start index of the token.</param>
		/// <param name="endIndex">The end index of the token.</param>
		/// <param name="token">The token itself.</param>
		/// <returns>The token value if any, null otherwise.</returns>
		private string GetTokenValue(string data, int startIndex, int endIndex, string token)
		{
			string tokenValue = null;

			if (startIndex > -1)
			{
				// The end must lie beyond the token text itself. Otherwise the token is empty or
				// out of order and no value is returned. Example: "_size10_block" with the token
				// at 0 and the end at 6 gives "10".
				if (endIndex > startIndex + token.Length)
				{
					// We do have the token AND a value.
					tokenValue = data.Substring(startIndex, endIndex - startIndex);
					tokenValue = tokenValue.Substring(token.Length);
				}
				else if (endIndex == -1)
				{
					// No end index: the value runs to the end of the data.
					tokenValue = data.Substring(startIndex + token.Length);
				}
			}

			return tokenValue;
		}

		/// <summary>
		/// Provides access to the file size.
		/// </summary>
		public long FileSize
		{
			get
			{
				return m_fileSize;
			}
		}

		/// <summary>
		/// Provides access to the data offset in the file.
		/// </summary>
		public long DataOffset
		{
			get
			{
				return m_dataOffset;
			}
		}

		/// <summary>
		/// Provides access to the data length.
		/// </summary>
		public long DataLength
		{
			get
			{
				return m_dataLength;
			}
		}

		/// <summary>
		/// Provides access to the file name.
		/// </summary>
		public string FileName
		{
			get
			{
				return m_fileName;
			}
		}

		/// <summary>
		/// Provides access to the current block number.
		/// </summary>
		public int CurrentBlock
		{
			get
			{
				return m_currentBlock;
			}
		}

		/// <summary>
		/// Provides access to the number of the current file posted in a multifile PoINT upload.
		/// </summary>
		public long CurrentFile
		{
			get
			{
				return m_currentFile;
			}
		}

		/// <summary>
		/// Provides access to the block count.
		/// </summary>
		public int BlockCount
		{
			get
			{
				return m_blockCount;
			}
		}

		/// <summary>
		/// Provides access to the header size.
		/// </summary>
		public int HeaderSize
		{
			get
			{
				return m_headerSize;
			}
		}

		/// <summary>
		/// Indicates if the file we've received is a publisher file. i.e. It was marked with PoINT data.
		/// </summary>
		public bool IsPoINTSignature
		{
			get
			{
				return m_bIsPoINTSignature;
			}
		}

		/// <summary>
		/// Provides access to the input stream.
		/// </summary>
		public Stream InputStream
		{
			get
			{
				// Return our posted file stream.
				return m_postedFile.InputStream;
			}
		}

		/// <summary>
		/// Indicates whether the upload is a multi-file one.
		/// </summary>
		public bool IsMultifileUpload
		{
			get
			{
				// A single-file upload carries "_files1", or no value at all, which gives 0.
				return m_totalFiles > 1;
			}
		}

		/// <summary>
		/// Returns the total number of files in a multi-file upload.
		/// </summary>
		public long TotalFiles
		{
			get
			{
				return m_totalFiles;
			}
		}
	}
}
