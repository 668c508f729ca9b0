/*
 * Receives one file in numbered blocks and writes each block at its place in a server-side file
 * whose path is derived from the client's file name. The constructor resolves and checks the
 * target path. WriteFile then reads the optional header on the first chunk to keep timestamps and
 * attributes, sizes the file, writes each block once, and marks the transfer complete when every
 * block has arrived. Entries whose header marks a directory only create that directory.
 * MultiFileUploadInfo uses the same class for each member file and keeps the client's original
 * name.
 */
using System;
using System.IO;

namespace Publisher.Web
{
    class SingleFileUploadInfo : UploadStatusInfo
    {
        private string m_fileNameOnClient;
        private string m_fileNameOnServer;
        private bool m_transferCompleted;
        private bool m_bUploadSucceeded;
        private bool m_bKeepOriginalName;
        /// <summary>
        /// One flag per block of the current file, allocated when the chunk at offset 0 arrives;
        /// used to reject repeated or out-of-range blocks.
        /// </summary>
        private bool[] m_submittedBlocksList;
        private int m_transferredBlocks;
        /// <summary>
        /// Header length taken from the first chunk; it is subtracted from later offsets and from
        /// the file size.
        /// </summary>
        private int m_headerSize;
        private FileAttributes m_fileAttributes;
        private DateTime m_modificationTime;
        private string m_logFileName;
        
        /// <summary>
        /// Constructor and packaging file upload.
        /// </summary>
        /// <param name="nameOnClient"></param>
        /// <param name="uploadId"></param>
        /// <param name="serverFilePath"></param>
        public SingleFileUploadInfo(string nameOnClient, long uploadId, string serverFilePath)
            : base(uploadId)
        {
            if (string.IsNullOrEmpty(nameOnClient))
            {
                throw new ArgumentNullException("nameOnClient");
            }
            // This constructor always makes the server name unique by adding a tick suffix.
            m_bKeepOriginalName = false;
            m_fileNameOnClient = nameOnClient;
            m_fileNameOnServer = GetFileNameOnServer(serverFilePath);
            // A null name means the path could not be built or lay outside the base folder, and
            // the entry is then refused.
            if (string.IsNullOrEmpty(m_fileNameOnServer))
            {
                throw new ArgumentException("fileNameOnServer");
            }

            m_transferCompleted = false;
            m_bUploadSucceeded = false;

            m_transferredBlocks = 0;
            m_headerSize = 0;
            m_fileAttributes = 0;
            m_modificationTime = DateTime.MinValue;
        }

        /// <summary>
        /// Constructor for packaging multi-file upload
        /// </summary>
        /// <param name="nameOnClient"></param>
        /// <param name="uploadId"></param>
        /// <param name="serverFilePath"></param>
        /// <param name="bKeepOriginalName"></param>
        public SingleFileUploadInfo(string nameOnClient, long uploadId, string serverFilePath, bool bKeepOriginalName)
            : base(uploadId)
        {
            if (string.IsNullOrEmpty(nameOnClient))
            {
                throw new ArgumentNullException("nameOnClient");
            }
            m_bKeepOriginalName = bKeepOriginalName;
            m_fileNameOnClient = nameOnClient;
            m_fileNameOnServer = GetFileNameOnServer(serverFilePath);
            if (string.IsNullOrEmpty(m_fileNameOnServer))
            {
                throw new ArgumentException("fileNameOnServer");
            }

            m_transferCompleted = false;
            m_bUploadSucceeded = false;

            m_transferredBlocks = 0;
            m_headerSize = 0;
            m_fileAttributes = 0;
            m_modificationTime = DateTime.MinValue;
        }

        public override string NameOnServer
        {
            get { return m_fileNameOnServer; }
        }

        public string NameOnClient
        {
            get { return m_fileNameOnClient; }
        }

        public override bool IsTransferComplete
        {
            get { return m_transferCompleted; }
        }

        public override bool UploadSucceeded
        {
            get { return m_bUploadSucceeded; }
        }

        public override void DeleteFiles()
        {
            DeleteFile();
        }

        private void DeleteFile()
        {
            if (File.Exists(m_fileNameOnServer))
            {
                try
                {
                    File.Delete(m_fileNameOnServer);
                }
                catch (Exception ex) { }
            }
        }
        private string GetFileNameOnServer(string serverFilePath)
        {
            string fileName = null;

            string imageRootPath = GetDefaultImagePath(serverFilePath);
            string baseFolder = imageRootPath;
            m_logFileName = Path.GetDirectoryName(imageRootPath);
            m_logFileName = Path.Combine(m_logFileName, "logfile.txt");
            if (!string.IsNullOrEmpty(imageRootPath)
                && !string.IsNullOrEmpty(m_fileNameOnClient))
            {
                // Append localized directory structure if present
                if (!Path.IsPathRooted(m_fileNameOnClient))
                {
                    string localizedFilePath = m_fileNameOnClient;
                    // All leading dots are removed, so ..\x.txt becomes \x.txt and then, after the
                    // separator trim, x.txt.
                    if (localizedFilePath.StartsWith("."))
                    {
                        localizedFilePath = localizedFilePath.TrimStart(new char[] { '.' });
                    }

                    if (localizedFilePath.StartsWith(Path.DirectorySeparatorChar.ToString()))
                    {
                        localizedFilePath = localizedFilePath.TrimStart(new char[] { Path.DirectorySeparatorChar });
                    }

                    // A name without an extension is treated as a folder path and becomes the
                    // whole directory.
                    if (Path.HasExtension(localizedFilePath))
                    {
                        imageRootPath = Path.Combine(imageRootPath, Path.GetDirectoryName(localizedFilePath));
                    }
                    else
                    {
                        imageRootPath = Path.Combine(imageRootPath, localizedFilePath);
                    }
                }

                // If the file name contains an extension, we want to work in the folder path
                // and build file based on the root of the extended filename
                if (Path.HasExtension(m_fileNameOnClient))
                {
                    if (m_bKeepOriginalName)
                    {
                        fileName = Path.Combine(imageRootPath, Path.GetFileName(m_fileNameOnClient));
                    }
                    else
                    {
                        // The tick suffix is regenerated until no file with that name exists.
                        do
                        {
                            fileName = Path.Combine(imageRootPath, string.Format("{0}_{1}{2}", 
                                Path.GetFileNameWithoutExtension(m_fileNameOnClient), DateTime.Now.Ticks, 
                                Path.GetExtension(m_fileNameOnClient)));
                        } while (File.Exists(fileName));
                    }
                }
                else
                {
                    // Without an extension the server name is the folder path built above.
                    fileName = imageRootPath;
                }

                // Any result that resolves outside the base folder, for example through ..
                // segments in the middle of the name such as docs\..\..\x.txt, is discarded.
                if (fileName != null && !IsWithinFolder(baseFolder, fileName))
                {
                    fileName = null;
                }
            }

            return fileName;
        }

        private static bool IsWithinFolder(string folder, string path)
        {
            char[] separators = new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            string root = Path.GetFullPath(folder).TrimEnd(separators);
            string full = Path.GetFullPath(path).TrimEnd(separators);
            return string.Equals(full, root, StringComparison.OrdinalIgnoreCase)
                || full.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }

        public override bool IsUploadFile(string fileName)
        {
            bool bIsFile = false;
            if (!string.IsNullOrEmpty(fileName))
            {
                bIsFile = (string.Compare(this.NameOnClient, fileName, true) == 0);
            }

            return bIsFile;
        }

        /// <summary>
        /// Reads HeaderSize bytes from the start of the chunk stream; a short read or a header that
        /// fails to parse gives null, which WriteFile reports as ErrorBadHeader.
        /// </summary>
        private HttpPostedFileHeader ReadHeader(HttpPostedFileInfo httpPostedFileInfo)
        {
            HttpPostedFileHeader header = null;

            if (httpPostedFileInfo != null)
            {
                Stream stm = httpPostedFileInfo.InputStream; // upload file stream in the request
                byte[] data = new byte[httpPostedFileInfo.HeaderSize];
                stm.Seek(0, SeekOrigin.Begin);
                int readBytes = stm.Read(data, 0, data.Length);
                if (readBytes == data.Length)
                {
                    try
                    {
                        header = new HttpPostedFileHeader(data);
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }

            return header;
        }

        public static bool IsDirectory(HttpPostedFileHeader header)
        {
            bool fIsDirectory = false;
            if (header != null)
            {
                // A null header counts as not a directory.
                fIsDirectory = ((header.Attributes & FileAttributes.Directory) > 0);
            }

            return fIsDirectory;
        }

        public override WriteStatus WriteFile(HttpPostedFileInfo httpPostedFileInfo)
        {
            if (httpPostedFileInfo == null)
            {
                throw new ArgumentNullException("httpPostedFileInfo");
            }

            // writeStatus stays Unknown while every check passes; any step that sets it stops the
            // write below.
            WriteStatus writeStatus = WriteStatus.Unknown;
            HttpPostedFileHeader header = null;

            // Read header and store it
            if (httpPostedFileInfo.HeaderSize > 0 && httpPostedFileInfo.DataOffset == 0)
            {
                // The header is only read on the chunk at offset 0, so on later chunks header
                // stays null and the entry is handled as a file.
                header = ReadHeader(httpPostedFileInfo);
                if (header != null)
                {
                    m_headerSize = httpPostedFileInfo.HeaderSize;
                    m_modificationTime = header.ModificationTime;
                    m_fileAttributes = header.Attributes;
                }
                else
                {
                    writeStatus = WriteStatus.ErrorBadHeader;
                }
            }

            // Check if the base directory exists
            try
            {
                string dirName = null;
                if (IsDirectory(header))
                {
                    // A directory entry's server name is the directory itself; for files only the
                    // parent folder is ensured.
                    dirName = m_fileNameOnServer;
                }
                else
                {
                    dirName = Path.GetDirectoryName(m_fileNameOnServer);
                }
                if (!Directory.Exists(dirName))
                {
                    Directory.CreateDirectory(dirName);
                }
            }
            catch (Exception ex)
            {
                writeStatus = WriteStatus.ErrorDirectoryNotFound;
            }

            // Check if the file already exists
            if (httpPostedFileInfo.DataOffset == 0
                && httpPostedFileInfo.CurrentBlock == 0
                && File.Exists(m_fileNameOnServer))
            {
                // An existing file at the target path stops the first chunk with FileExists.
                writeStatus = WriteStatus.FileExists;
            }

            // If we're OK at this point
            if (writeStatus == WriteStatus.Unknown)
            {
                // We're starting a new file, reset the block list
                if (httpPostedFileInfo.DataOffset == 0)
                {
                    // Sized by the block count announced in this chunk; a chunk at offset 0 clears
                    // any earlier progress.
                    m_submittedBlocksList = new bool[httpPostedFileInfo.BlockCount];
                    m_transferredBlocks = 0;
                }

                // We're writing a directory
                if (IsDirectory(header))
                {
                    writeStatus = WriteStatus.Success;
                    // A directory entry counts its block as written without touching any file.
                    m_submittedBlocksList[httpPostedFileInfo.CurrentBlock] = true;
                    m_transferredBlocks++;
                }
                else
                {
                    // Open the file
                    using (FileStream fwrt = new FileStream(m_fileNameOnServer, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                    {
                        // Set the file size if we are the first block
                        if (httpPostedFileInfo.DataOffset == 0)
                        {
                            try
                            {
                                // Header bytes are not stored, so the file length is the posted
                                // size minus the header; failure to set that length is reported as
                                // ErrorNoSpace.
                                fwrt.SetLength(httpPostedFileInfo.FileSize - m_headerSize);
                            }
                            catch (IOException ex)
                            {
                                writeStatus = WriteStatus.ErrorNoSpace;
                            }
                        }

                        // Check for bad block
                        if (m_submittedBlocksList == null
                            || (httpPostedFileInfo.CurrentBlock >= m_submittedBlocksList.Length)
                            || m_submittedBlocksList[httpPostedFileInfo.CurrentBlock])
                        {
                            // Rejects a block index past the list, or one already written, so a
                            // repeated chunk is never written twice.
                            writeStatus = WriteStatus.ErrorBadBlock;
                        }

                        // If we are OK so far, we'll write the block
                        if (writeStatus == WriteStatus.Unknown)
                        {
                            if (httpPostedFileInfo.DataOffset == 0)
                            {
                                fwrt.Seek(httpPostedFileInfo.DataOffset, SeekOrigin.Begin);
                            }
                            else
                            {
                                // Later offsets include the first chunk's header, so it is
                                // subtracted. Example: with a 64-byte header and a first chunk
                                // 65600 bytes long, the second chunk has DataOffset 65600 and is
                                // written at file position 65536.
                                fwrt.Seek(httpPostedFileInfo.DataOffset - m_headerSize, SeekOrigin.Begin);
                            }

                            try
                            {
                                using (BufferedStream stm = new BufferedStream(httpPostedFileInfo.InputStream))
                                {
                                    // The block body is the posted data after this chunk's header;
                                    // the read must return the full length, or the block is not
                                    // marked.
                                    byte[] myData = new byte[httpPostedFileInfo.DataLength - httpPostedFileInfo.HeaderSize];
                                    stm.Seek(httpPostedFileInfo.HeaderSize, SeekOrigin.Begin);
                                    int readBytes = stm.Read(myData, 0, myData.Length);
                                    if (readBytes == myData.Length)
                                    {
                                        fwrt.Write(myData, 0, myData.Length);
                                        m_submittedBlocksList[httpPostedFileInfo.CurrentBlock] = true;
                                        m_transferredBlocks++;
                                        writeStatus = WriteStatus.Success;
                                    }
                                    else
                                    {
                                        writeStatus = WriteStatus.Error;
                                    }
                                }
                            }
                            catch (IOException ex)
                            {
                                writeStatus = WriteStatus.Error;
                            }
                        }
                    }
                }
            }

            if (writeStatus == WriteStatus.Success)
            {
                // Completion compares written blocks with the block count of the current chunk.
                m_transferCompleted = (m_transferredBlocks == httpPostedFileInfo.BlockCount);

                if (m_transferCompleted)
                {
                    try
                    {
                        if ((m_fileAttributes & FileAttributes.Directory) != FileAttributes.Directory)
                        {
                            if (m_modificationTime != DateTime.MinValue)
                            {
                                // The header time is applied as UTC to both the last-write and the
                                // creation time.
                                File.SetLastWriteTimeUtc(m_fileNameOnServer, m_modificationTime);
                                File.SetCreationTimeUtc(m_fileNameOnServer, m_modificationTime);
                            }
                        }
                        if (m_fileAttributes != 0)
                        {
                            File.SetAttributes(m_fileNameOnServer, m_fileAttributes);
                        }
                    }
                    catch (Exception ex)
                    {
                        writeStatus = WriteStatus.Error;
                        // A failure here leaves the transfer marked complete but not succeeded.
                        m_bUploadSucceeded = false;
                    }
                }
            }
            if (writeStatus == WriteStatus.Success && m_transferCompleted)
            {
                m_bUploadSucceeded = true;
                // Success also requires every block flag to be set.
                foreach (bool submitted in m_submittedBlocksList)
                {
                    if (!submitted)
                    {
                        m_bUploadSucceeded = false;
                        break;
                    }
                }
            }

            return writeStatus;
        }
    }
}
