/*
 * Extends TOCHeader so that a print file and a DAT file can be stored inside an image file.
 * SetPrintfile and SetDATFile only record paths. Write then appends each recorded file to the end
 * of the image, the print file first. It records each file's offset and length through
 * SetPrintFile and SetDataFile, and finally lets base.Write store the header. TOCPrintFile later
 * reads the print file back from the recorded offset and length. Failures surface as
 * TOCHeaderException carrying a message ID for the part that failed.
 */
using System;
using System.IO;
using PoINT.DORRODOR;
using PoINT.Tools;

namespace Publisher.Tools
{
    /// <summary>
    /// <para>This class encapsulates the special header of image files.</para>
    /// </summary>
    internal class TOCImage : TOCHeader
    {
        /// <summary>
        /// Pending print file path, null until SetPrintfile is called; Write reads it.
        /// </summary>
        private string _printFilePath;
        private string _DATFilePath;
        /// <summary>
        /// Type handed to the header together with the print file's offset and length.
        /// </summary>
        private PrintFileType m_printFileType;

        /// <summary>
        /// <para>Initializes the TOCImage instance.</para>
        /// </summary>
        /// <param name="imageFilePath">
        /// <para>The path of the image file.</para>
        /// </param>
        /// <exception cref="PoINT.DORRODOR.TOCHeaderException">
        /// <para>If failed to lock header buffer.</para>
        /// </exception>
        public TOCImage(string imageFilePath)
            : base(imageFilePath)
        {
        }

        /// <summary>
        /// The image must already exist (FileMode.Open). Example: for a 1,000,000-byte image and a
        /// 20,000-byte print file, the print file is recorded at offset 1,000,000 with length
        /// 20,000, and a DAT file would then start at 1,020,000.
        /// </summary>
        public override void Write()
        {
            try
            {
                // The image stream is closed when this block ends, before base.Write updates the
                // header.
                using (FileStream fileStream = new FileStream(this.FileName, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
                {
                    if (this._printFilePath != null)
                    {
                        try
                        {
                            // append print file at the end of the image file
                            long printFileOffset = 0;
                            long printFileLength = 0;
                            // Seeking to the end returns the new position, which is where the
                            // appended bytes begin.
                            printFileOffset = fileStream.Seek(0, SeekOrigin.End);
                            using (FileStream input = new FileStream(this._printFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                            {
                                printFileLength = input.Length;

                                // Copies in 64 KiB chunks until Read returns 0.
                                int blockSize = 65536;
                                int bytesRead = 0;
                                byte[] buffer = new byte[blockSize];
                                while ((bytesRead = input.Read(buffer, 0, blockSize)) > 0)
                                {
                                    fileStream.Write(buffer, 0, bytesRead);
                                }
                            }
                            // An empty print file adds no bytes and is not recorded in the header.
                            if (printFileLength > 0)
                            {
                                this.SetPrintFile(this._printFilePath, printFileOffset, printFileLength, this.m_printFileType);
                            }
                        }
                        catch (Exception e)
                        {
                            // Any failure while appending the print file is reported with the
                            // print-label message ID and the original exception attached.
                            TOCHeaderException e2 = new TOCHeaderException(MessageID.ErrorWritePrintLabelFailed, e);
                            throw e2;
                        }
                    }
                    if (this._DATFilePath != null)
                    {
                        try
                        {
                            // append dat file at the end of the image file
                            long dataFileOffset = 0;
                            long dataFileLength = 0;
                            // Taken after the print file, if any, has been appended, so the DAT
                            // bytes follow it.
                            dataFileOffset = fileStream.Seek(0, SeekOrigin.End);
                            using (FileStream input = new FileStream(this._DATFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                            {
                                dataFileLength = input.Length;

                                int blockSize = 65536;
                                int bytesRead = 0;
                                byte[] buffer = new byte[blockSize];
                                while ((bytesRead = input.Read(buffer, 0, blockSize)) > 0)
                                {
                                    fileStream.Write(buffer, 0, bytesRead);
                                }
                                // As with the print file, an empty DAT file is not recorded.
                                if (dataFileLength > 0)
                                {
                                    this.SetDataFile(this._DATFilePath, dataFileOffset, dataFileLength);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            TOCHeaderException e2 = new TOCHeaderException(MessageID.ErrorWriteDATFailed, e);
                            throw e2;
                        }
                    }
                }
                // update ToC header
                base.Write();
            }
            catch (TOCHeaderException)
            {
                // simply pass it
                throw;
            }
            catch (Exception e)
            {
                // Other failures, such as opening the image, are wrapped with a general message
                // ID, while TOCHeaderExceptions pass through above and keep their more specific
                // IDs.
                TOCHeaderException e2 = new TOCHeaderException(MessageID.ErrorWritePrintInfoFailed, e);
                throw e2;
            }
        }

        /// <summary>
        /// Only records the path and type; nothing is written until Write. An empty path also
        /// raises ArgumentNullException. The duplicate check reads the header's stored PrintFile,
        /// not the pending field.
        /// </summary>
        public void SetPrintfile(string printFile, PrintFileType printFileType)
        {
            if (String.IsNullOrEmpty(printFile))
            {
                throw new ArgumentNullException("printFile");
            }
            if (!String.IsNullOrEmpty(this.PrintFile))
            {
                throw new InvalidOperationException(Publisher.Properties.Resources.IDS_EXCEPTION_WRITE_IMAGE_TO_TOC_NOT_ALLOWED);
            }

            this.m_printFileType = printFileType;
            this._printFilePath = printFile;
        }

        /// <summary>
        /// Only records the path for Write. Empty input raises ArgumentNullException, and a header
        /// that already names a data file raises InvalidOperationException.
        /// </summary>
        public void SetDATFile(string dataFile)
        {
            if (String.IsNullOrEmpty(dataFile))
            {
                throw new ArgumentNullException("dataFile");
            }
            if (!String.IsNullOrEmpty(this.DataFile))
            {
                throw new InvalidOperationException(Publisher.Properties.Resources.IDS_EXCEPTION_WRITE_PRINTFILE_TO_TOC_NOT_ALLOWED);
            }
            this._DATFilePath = dataFile;
        }
    }
}
