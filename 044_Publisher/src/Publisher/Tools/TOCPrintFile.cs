using System;
using System.IO;
using PoINT.Tools;

namespace Publisher.Tools
{
	/// <summary>
	/// <para>This class extracts the print file embedded in an image file to a temporary file.</para>
	/// </summary>
	internal class TOCPrintFile : IDisposable
	{
		/// <summary>
		/// Null until an extraction succeeds; this temporary file is deleted on Dispose.
		/// </summary>
		private string _printFilePath;
		private object _padLock = new object();

		/// <summary>
		/// <para>Initializes the TOCPrintFile instance.</para>
		/// </summary>
		/// <param name="fileName"><para>The name of the image file.</para></param>
		public TOCPrintFile(string fileName)
		{
			// Any failure while reading the header or extracting is swallowed, leaving
			// PrintFileName null.
			if (!String.IsNullOrEmpty(fileName))
			{
				try
				{
					TOCHeader header = new TOCHeader(fileName);
					this.ExtractPrintFileToDisc(header, fileName);
				}
				catch
				{
				}
			}
		}

		#region IDisposable Members

		void IDisposable.Dispose()
		{
			// delete temp file
			lock (this._padLock)
			{
				StaticTools.SafeRemoveFile(this._printFilePath);
			}
		}

		#endregion IDisposable Members

		#region Public Properties

		public string PrintFileName
		{
			get { return this._printFilePath; }
		}

		#endregion Public Properties

		#region Private Methods

		private void ExtractPrintFileToDisc(TOCHeader header, string fileName)
		{
			if (!String.IsNullOrEmpty(fileName) && (header != null) && (header.PrintFileType != PrintFileType.Unknown))
			{
				// create a valid temp filename
				string tempDir = Path.GetTempPath();
				// The temp file takes the stored print file's name behind a unique prefix, so each
				// extraction gets its own path.
				tempDir = Path.Combine(tempDir, Guid.NewGuid().ToString("N") + "_" + Path.GetFileName(header.PrintFile));

				try
				{
					// copy print file from image file to temp file
					this.SafeFileToDisc(fileName, tempDir, header);
					this._printFilePath = tempDir;
				}
				catch
				{
					// A partial temporary file is removed when the copy fails.
					StaticTools.SafeRemoveFile(tempDir);
				}
			}
		}

		private void SafeFileToDisc(string sourcePath, string dstPath, TOCHeader header)
		{
			if (!String.IsNullOrEmpty(sourcePath)
				&& !String.IsNullOrEmpty(dstPath)
				&& (header != null))
			{
				// copy print file from image file to temp file
				using (FileStream imageStream = new FileStream(sourcePath, FileMode.Open, FileAccess.Read, FileShare.Read)) // read access only
				using (FileStream printFileStream = new FileStream(dstPath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
				{
					byte[] buffer = new byte[64 * 1024];
					imageStream.Position = header.PrintFileOffset;
					long bytesWritten = 0;
					// Copies exactly PrintFileLength bytes from PrintFileOffset and stops early if
					// the image ends first.
					while (bytesWritten < header.PrintFileLength)
					{
						int num = imageStream.Read(buffer, 0, (int)Math.Min((long)buffer.Length, header.PrintFileLength - bytesWritten));
						if (num <= 0)
						{
							break;
						}
						printFileStream.Write(buffer, 0, num);
						bytesWritten += num;
					}
				}
			}
		}

		#endregion Private Methods
	}
}
