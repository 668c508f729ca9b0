using System;
using System.IO;
using System.Text;

namespace Publisher.Web
{
	/// <summary>
	/// Provides access to HttpPostedFileHeader properties.
	/// </summary>
	class HttpPostedFileHeader
	{
		private const string KEY_ATTRIBUTES = "Attributes";
		private const string KEY_LAST_MODIFIED = "LastModified";

		private FileAttributes m_attributes;
		private DateTime m_modificationTime;

		/// <summary>
		/// Constructs the HttpPostedFileHeader.
		/// </summary>
		/// <param name="dataBlock">The posted data block.</param>
		public HttpPostedFileHeader(byte[] dataBlock)
		{
			if (dataBlock == null)
			{
				throw new ArgumentNullException("dataBlock");
			}

			// The block is decoded with the system's default ANSI code page, so the header is
			// expected to be plain single-byte text.
			string headerData = Encoding.Default.GetString(dataBlock);
			ParseHeader(headerData);
		}

		/// <summary>
		/// Provides access to the file attributes.
		/// </summary>
		public FileAttributes Attributes
		{
			get
			{
				return m_attributes;
			}
		}

		/// <summary>
		/// Provides access to the file last modification time.
		/// </summary>
		public DateTime ModificationTime
		{
			get
			{
				return m_modificationTime;
			}
		}

		/// <summary>
		/// Parses the header data.
		/// </summary>
		/// <param name="data">The header data.</param>
		private void ParseHeader(string data)
		{
			if (!string.IsNullOrEmpty(data))
			{
				string headerData = data;
				// The header is a list of key=value pairs separated by semicolons; empty entries
				// between separators are dropped.
				string[] tokens = headerData.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
				if (tokens != null)
				{
					foreach (string token in tokens)
					{
						// Only the first '=' splits key from value, so a value may itself contain
						// '='.
						int index = token.IndexOf("=");
						if (index > -1)
						{
							string key = token.Substring(0, index);
							string value = token.Substring(index + 1);
							if (!string.IsNullOrEmpty(key) & !string.IsNullOrEmpty(value))
							{
								// Keys match case-insensitively; unknown keys and values that fail
								// to parse are ignored and the field keeps its default.
								if (string.Compare(key, KEY_ATTRIBUTES, true) == 0)
								{
									int attributes;
									if (Int32.TryParse(value, out attributes))
									{
										m_attributes = (FileAttributes)attributes;
									}
								}
								else if(string.Compare(key, KEY_LAST_MODIFIED, true) == 0)
								{
									long fileTime;
									if (Int64.TryParse(value, out fileTime))
									{
										// The value is a count of seconds since the Unix epoch,
										// not a raw FILETIME; see MapFileTimeToDateTime.
										m_modificationTime = Tools.MapFileTimeToDateTime(fileTime);
									}
								}
							}
						}
					}
				}
			}
		}
	}
}
