/*
 * Base for one tracked upload. It holds the upload id and the committed flag that FileManager
 * checks before deleting files, and declares what each kind of upload must report and do. It also
 * resolves the folder that uploads are stored in.
 */
using Publisher.Web;
using System;
using System.IO;

namespace Publisher.Web
{
    abstract class UploadStatusInfo
    {
        protected long m_uploadId;
        /// <summary>
        /// Set by SetFileToCommitted; CleanUp and DeleteSession skip file deletion for committed
        /// uploads.
        /// </summary>
        private bool m_bIsCommited;

        protected UploadStatusInfo(long uploadId)
        {
            m_uploadId = uploadId;
            m_bIsCommited = false;
        }

        public bool IsCommited
        {
            get { return m_bIsCommited; }
            set { m_bIsCommited = value; }
        }

        public long UploadId
        {
            get { return m_uploadId; }
        }

        public abstract bool IsTransferComplete { get; }

        public abstract string NameOnServer { get; }

        public abstract bool UploadSucceeded { get; }

        public abstract void DeleteFiles();

        public abstract bool IsUploadFile(string fileName);

        public abstract WriteStatus WriteFile(HttpPostedFileInfo httpPostedFileInfo);

        /// <summary>
        /// Returns serverFilePath if a uniquely named temporary file can be created and deleted
        /// there. If the path is empty or that probe throws, it returns a fixed folder chain under
        /// the current user's application-data folder. The lock is on this instance only, so it
        /// does not serialize probes from different entries. If building the fallback path throws,
        /// null is returned.
        /// </summary>
        protected string GetDefaultImagePath(string serverFilePath)
        {
            string path = null;
            try
            {
                bool bUseDefaultPath = string.IsNullOrEmpty(serverFilePath);
                if (!bUseDefaultPath)
                {
                    //Create Directories and temporary files
                    try
                    {
                        lock (this)
                        {
                            string tempPath = null;
                            do
                            {
                                // Tick-based names are retried until unused, so the probe never
                                // touches an existing file.
                                tempPath = Path.Combine(serverFilePath, string.Format("_test_pnt_{0}.tmp", DateTime.Now.Ticks));
                            } while (File.Exists(tempPath));
                            FileStream fs = File.Create(tempPath);
                            if (fs != null)
                            {
                                fs.Close();
                            }
                            File.Delete(tempPath);
                        }
                    }
                    catch (Exception ex)
                    {
                        bUseDefaultPath = true;
                    }
                }
                if (bUseDefaultPath)
                {
                    path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    path = Path.Combine(path, "Fabrikam");
                    path = Path.Combine(path, "Fabrikam Media Writer");
                    path = Path.Combine(path, "Images");
                }
                else
                {
                    path = serverFilePath;
                }
            }
            catch (Exception ex)
            {
            }

            return path;
        }
    }
}
