/*
 * Groups the files of one multi-file upload in a folder named after the upload id, and can pack
 * that folder into a disk image. Each member file is tracked as a single-file entry keyed by its
 * file index. Chunks go to the member whose index matches the chunk's current file. The upload
 * counts as complete when the number of finished members reaches the total announced by the first
 * chunk. Image creation and deletion share one static lock, so they run one at a time across all
 * multi-file uploads.
 */
using Publisher.Web;
using System;
using System.Collections.Generic;
using System.IO;

namespace Publisher.Web 
{
    class MultiFileUploadInfo : UploadStatusInfo
    {
        static private Object _padLock = new Object();  // Used for thread synchronization

        /// <summary>
        /// Member files; each member's UploadId holds its file index within this upload, not a
        /// global id.
        /// </summary>
        private List<SingleFileUploadInfo> m_singleFileUploads;
        private string m_serverFilePath;
        private string m_serverFileStorePath;
        private string m_imagePath;

        /// <summary>
        /// Total announced by the first chunk, and the count of members whose transfer has
        /// completed.
        /// </summary>
        private long m_totalFiles;
        private long m_filesCompleted;

        public MultiFileUploadInfo(long uploadId, string serverFilePath)
            : base(uploadId)
        {
            m_singleFileUploads = new List<SingleFileUploadInfo>();
            // Falls back to the default folder when the given path is empty or not writable; the
            // store folder below it is named after the upload id.
            m_serverFilePath = GetDefaultImagePath(serverFilePath);
            m_serverFileStorePath = Path.Combine(m_serverFilePath, UploadId.ToString());
            if (!Directory.Exists(m_serverFileStorePath))
            {
                Directory.CreateDirectory(m_serverFileStorePath);
            }
            m_filesCompleted = 0;
            m_totalFiles = 0;
        }

        public void AddFile(HttpPostedFileInfo httpPostedFileInfo)
        {
            // Only the first call sets the total, so later chunks cannot change it.
            if (m_totalFiles == 0)
            {
                m_totalFiles = httpPostedFileInfo.TotalFiles;
            }

            if (!IsFileInList(httpPostedFileInfo.CurrentFile))
            {
                // Members keep their original names, because each upload already has its own
                // folder.
                m_singleFileUploads.Add(new SingleFileUploadInfo(httpPostedFileInfo.FileName, httpPostedFileInfo.CurrentFile, m_serverFileStorePath, true));
            }
        }

        public void CreateImageFromFileList(ProductionJob job)
        {
            if (job == null)
            {
                throw new ArgumentNullException("job");
            }

            Publisher.Web.ImageBuilder builder = new ImageBuilder();
            builder.VolumeName = job.ImageOptions.VolumeName;
            // Example: for upload id 1234 with 1234_1.img already present, the image becomes
            // 1234_2.img in the base folder, next to the store folder rather than inside it.
            m_imagePath = GenerateImagePath();
            builder.ImagePath = m_imagePath;
            builder.MediaType = job.MediaType;
            builder.FileSystems = job.ImageOptions.FileSystems;

            lock (_padLock)
            {
                // The member files are removed once the image is built, so only the image remains
                // on disk.
                builder.CreateImage(m_serverFileStorePath);
                job.ImagePath = builder.ImagePath;
                DeleteUploadFolder();
            }
        }

        public override void DeleteFiles()
        {
            lock (_padLock)
            {
                DeleteUploadFolder();

                // m_imagePath is set only once an image has been requested, so before that only
                // the folder is removed.
                if (!string.IsNullOrEmpty(m_imagePath)
                    && File.Exists(m_imagePath))
                {
                    try
                    {
                        File.Delete(m_imagePath);
                    }
                    catch (Exception ex) { }
                }
            }
        }

        private void DeleteUploadFolder()
        {
            lock (_padLock)
            {
                if (!string.IsNullOrEmpty(m_serverFileStorePath)
                    && Directory.Exists(m_serverFileStorePath))
                {
                    try
                    {
                        Directory.Delete(m_serverFileStorePath, true);
                    }
                    catch (Exception ex) { }
                }
            }
        }

        private string GenerateImagePath()
        {
            string imagePath = string.Empty;

            if (!string.IsNullOrEmpty(m_serverFilePath))
            {
                string testPath = string.Empty;
                int iImage = 1;
                do
                {
                    testPath = Path.Combine(m_serverFilePath, string.Format("{0}_{1}.img", UploadId, iImage++));
                } while (File.Exists(testPath));
                imagePath = testPath;
            }

            return imagePath;
        }

        public override bool IsTransferComplete
        {
            // Before AddFile has set the total, both counts are zero, so this reads true.
            get { return (m_filesCompleted == m_totalFiles); }
        }

        public override bool IsUploadFile(string fileName)
        {
            bool bIsFile = false;
            if (!string.IsNullOrEmpty(fileName))
            {
                foreach (SingleFileUploadInfo statusInfo in m_singleFileUploads)
                {
                    // Matches when any member has this client name, ignoring case.
                    if (string.Compare(statusInfo.NameOnClient, fileName, true) == 0)
                    {
                        bIsFile = true;
                        break;
                    }
                }
            }

            return bIsFile;
        }

        public override string NameOnServer
        {
            // Null until CreateImageFromFileList has run.
            get { return m_imagePath; }
        }

        public override bool UploadSucceeded
        {
            get {
                // Starts true, so an entry with no members reports success.
                bool bSucceeded = true;
                foreach (SingleFileUploadInfo statusInfo in m_singleFileUploads)
                {
                    if (!statusInfo.UploadSucceeded)
                    {
                        bSucceeded = false;
                        break;
                    }
                }

                return bSucceeded;
            }
        }

        public override WriteStatus WriteFile(HttpPostedFileInfo httpPostedFileInfo)
        {
            WriteStatus writeStatus = WriteStatus.Unknown;
            if (httpPostedFileInfo != null)
            {
                // A chunk for a file index not seen yet adds a new member first.
                if (!IsFileInList(httpPostedFileInfo.CurrentFile))
                {
                    AddFile(httpPostedFileInfo);
                }

                foreach (SingleFileUploadInfo statusInfo in m_singleFileUploads)
                {
                    if (statusInfo.UploadId == httpPostedFileInfo.CurrentFile)
                    {
                        writeStatus = statusInfo.WriteFile(httpPostedFileInfo);
                        if (statusInfo.IsTransferComplete)
                        {
                            // Counts a member as finished when it reports complete after this
                            // write.
                            m_filesCompleted++;
                        }
                        break;
                    }
                }
            }

            return writeStatus;
        }

        public bool IsFileInList(long id)
        {
            bool bIsInList = false;

            foreach (SingleFileUploadInfo statusInfo in m_singleFileUploads)
            {
                if (statusInfo.UploadId == id)
                {
                    bIsInList = true;
                    break;
                }
            }

            return bIsInList;
        }
    }
}
