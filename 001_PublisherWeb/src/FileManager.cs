/*
 * Tracks chunked HTTP uploads for each session and sends each posted chunk to the upload entry it
 * belongs to. WriteFile checks the chunk's signature. It then either creates a new entry (for a
 * first chunk with offset and block zero, and file index zero for multi-file uploads) or finds the
 * existing entry by the upload id the caller passes back, and lets that entry write the bytes. The
 * session map is the shared state; after construction every read and write of it happens under a
 * lock on the map itself. CreateSession must run before a session's first upload, because entry
 * creation indexes the map directly. Uncommitted entries have their files deleted when their
 * session, or the whole manager, is cleaned up.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.IO;
using System.Security;
using System.Text;
using System.Threading;

namespace Publisher.Web
{
    public class FileManager
    {
        /// <summary>
        /// Maps a session id to the uploads started in it; an upload id is unique across all
        /// sessions because GetNewUploadId checks every list before handing one out.
        /// </summary>
        private Dictionary<string, List<UploadStatusInfo>> m_sessionFileMap;

        /// <summary>
        /// Constructor
        /// </summary>
        public FileManager()
        {
            m_sessionFileMap = new Dictionary<string, List<UploadStatusInfo>>();
        }

        /// <summary>
        /// Clean up
        /// </summary>
        public void CleanUp()
        {
            // Deletes the files of each uncommitted upload in every session and then forgets all
            // sessions; committed uploads keep their files on disk.
            lock (m_sessionFileMap)
            {
                foreach (List<UploadStatusInfo> info in m_sessionFileMap.Values)
                {
                    foreach (UploadStatusInfo uploadInfo in info)
                    {
                        if (!uploadInfo.IsCommited)
                        {
                            uploadInfo.DeleteFiles();
                        }
                    }
                }

                m_sessionFileMap.Clear();
            }
        }

        /// <summary>
        /// CreateImageFromUpload
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="uploadId"></param>
        /// <param name="job"></param>
        public void CreateImageFromUpload(string sessionId, long uploadId, ProductionJob job)
        {
            if (string.IsNullOrEmpty(sessionId))
            {
                throw new ArgumentNullException("sessionId");
            }
            lock (m_sessionFileMap)
            {
                // Only multi-file entries can be built into an image; a single-file entry or an
                // unknown id makes the as-cast null and the call does nothing. The image is built
                // while the map lock is held, so other map operations wait for it.
                MultiFileUploadInfo fileInfo = GetUploadStatusInfoFromMap(sessionId, uploadId) as MultiFileUploadInfo;
                if (fileInfo != null)
                {
                    fileInfo.CreateImageFromFileList(job);
                }
            }
        }

        /// <summary>
        /// Create session, ie. create the list that stores the uploads of the session.
        /// </summary>
        /// <param name="sessionId"></param>
        public void CreateSession(string sessionId)
        {
            if (string.IsNullOrEmpty(sessionId))
            {
                throw new ArgumentNullException("sessionId");
            }
            lock (m_sessionFileMap)
            {
                // Calling again for an existing session keeps its list and the uploads already in
                // it.
                if (!m_sessionFileMap.ContainsKey(sessionId))
                {
                    m_sessionFileMap.Add(sessionId, new List<UploadStatusInfo>());
                }
            }
        }

        /// <summary>
        /// Builds the entry for the first chunk of an upload and registers it in the session's
        /// list. lock(this) makes id generation and registration one step, so two first chunks
        /// cannot get the same tick-based id. If the session was never created, the map indexer
        /// throws, the catch deletes any folder already made, and null is returned, which WriteFile
        /// reports as ErrorTargetFileMissing.
        /// </summary>
        private UploadStatusInfo CreateUploadStatusInfo(string sessionId, HttpPostedFileInfo httpPostedFileInfo,
            string serverTempFilePath)
        {
            UploadStatusInfo info = null;

            if (!string.IsNullOrEmpty(sessionId)
                && httpPostedFileInfo != null)
            {
                lock (this)
                {
                    long uploadId = GetNewUploadId();
                    try
                    {
                        if (httpPostedFileInfo.IsMultifileUpload)
                        {
                            // The multi-file entry records the first member file right away, which
                            // also fixes the total file count from this chunk.
                            info = new MultiFileUploadInfo(uploadId, serverTempFilePath);

                            if (info != null)
                            {
                                (info as MultiFileUploadInfo).AddFile(httpPostedFileInfo);
                            }
                        }
                        else
                        {
                            // Single-file entries are found again later by client file name as
                            // well as by id.
                            info = new SingleFileUploadInfo(httpPostedFileInfo.FileName, uploadId, serverTempFilePath);
                        }

                        if (info != null)
                        {
                            lock (m_sessionFileMap)
                            {
                                m_sessionFileMap[sessionId].Add(info);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        if (info != null)
                        {
                            info.DeleteFiles();
                            info = null;
                        }
                    }
                }
            }

            return info;
        }

        /// <summary>
        /// Delete files associated with the sessionId.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        public bool DeleteSession(string sessionId)
        {
            if (string.IsNullOrEmpty(sessionId))
            {
                throw new ArgumentNullException("sessionId");
            }

            // Stays true when the session is unknown, so the result is false only if Remove itself
            // fails.
            bool bSuccess = true;
            lock (m_sessionFileMap)
            {
                if (m_sessionFileMap.ContainsKey(sessionId))
                {
                    foreach (UploadStatusInfo info in m_sessionFileMap[sessionId])
                    {
                        // Delete files, if upload is yet to commited
                        if (!info.IsCommited)
                        {
                            info.DeleteFiles();
                        }
                    }
                    bSuccess = m_sessionFileMap.Remove(sessionId);
                }
            }

            return bSuccess;
        }

        /// <summary>
        /// Get the name of file on server - Used for downloading
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="uploadId"></param>
        /// <returns></returns>
        public string GetFileName(string sessionId, long uploadId)
        {
            // Returns a path only for a finished transfer; for a multi-file entry NameOnServer is
            // the image path, which stays null until CreateImageFromUpload has run.
            string fileName = null;

            if (!string.IsNullOrEmpty(sessionId))
            {
                UploadStatusInfo fileInfo;
                lock (m_sessionFileMap)
                {
                    fileInfo = GetUploadStatusInfoFromMap(sessionId, uploadId);

                    if (fileInfo != null && fileInfo.UploadId == uploadId)
                    {
                        if (fileInfo != null && fileInfo.IsTransferComplete)
                        {
                            fileName = fileInfo.NameOnServer;
                        }
                    }
                }
            }

            return fileName;
        }

        /// <summary>
        /// Get new upload id.
        /// </summary>
        /// <returns></returns>
        private long GetNewUploadId()
        {
            // Uses the current tick count as the id; if some entry already has it, waits one
            // second and tries again. Its only caller holds lock(this), so the check and the
            // registration that follows are not interleaved with another creation.
            long id = -1;

            while (true)
            {
                id = DateTime.Now.Ticks;
                if (!IsUploadIdInUse(id))
                {
                    break;
                }
                Thread.Sleep(1000);
            }

            return id;
        }

        /// <summary>
        /// Decides from the chunk position whether this is the start of a new upload or a
        /// continuation. Example: a single-file chunk with DataOffset 0 and CurrentBlock 0 creates
        /// a new entry with a fresh id; any later chunk must carry the id returned earlier and is
        /// looked up by that id and the client file name.
        /// </summary>
        private UploadStatusInfo GetUploadStatusInfo(string sessionId, HttpPostedFileInfo httpPostedFileInfo, long uploadId,
            string serverTempFilePath)
        {
            UploadStatusInfo info = null;

            if (!string.IsNullOrEmpty(sessionId)
                && httpPostedFileInfo != null)
            {
                bool bCreate = false;
                if (httpPostedFileInfo.IsMultifileUpload)
                {
                    bCreate = (httpPostedFileInfo.CurrentFile == 0
                        && httpPostedFileInfo.DataOffset == 0
                        && httpPostedFileInfo.CurrentBlock == 0);
                }
                else
                {
                    bCreate = (httpPostedFileInfo.DataOffset == 0
                        && httpPostedFileInfo.CurrentBlock == 0);
                }

                if (bCreate)
                {
                    info = CreateUploadStatusInfo(sessionId, httpPostedFileInfo, serverTempFilePath);
                }
                else
                {
                    info = GetUploadStatusInfo(sessionId, httpPostedFileInfo.FileName, uploadId);
                }
            }

            return info;
        }

        /// <summary>
        /// Finds an unfinished entry with the given id in the session; an id of -1 or less never
        /// matches. A single-file entry must also have the same client file name, compared ignoring
        /// case, while a multi-file entry matches on id alone. Finished entries are skipped, so a
        /// chunk arriving after completion gets null.
        /// </summary>
        private UploadStatusInfo GetUploadStatusInfo(string sessionId, string fileNameOnClient, long uploadId)
        {
            UploadStatusInfo info = null;

            if (!string.IsNullOrEmpty(sessionId)
                && !string.IsNullOrEmpty(fileNameOnClient))
            {
                List<UploadStatusInfo> uploadPackages;
                lock (m_sessionFileMap)
                {
                    if (m_sessionFileMap.ContainsKey(sessionId))
                    {
                        uploadPackages = m_sessionFileMap[sessionId];
                        foreach (UploadStatusInfo nextInfo in uploadPackages)
                        {
                            if (!nextInfo.IsTransferComplete)
                            {
                                if (uploadId > -1)
                                {
                                    if (nextInfo.UploadId == uploadId)
                                    {
                                        if (nextInfo.GetType() == typeof(SingleFileUploadInfo))
                                        {
                                            if (!nextInfo.IsUploadFile(fileNameOnClient))
                                            {
                                                continue;
                                            }
                                            else
                                            {
                                                info = nextInfo;
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            info = nextInfo;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return info;
        }

        /// <summary>
        /// Takes no lock; each caller already holds the map lock. Unlike the lookup by file name,
        /// this one also returns finished entries.
        /// </summary>
        private UploadStatusInfo GetUploadStatusInfoFromMap(string sessionId, long uploadId)
        {
            UploadStatusInfo info = null;

            if (!string.IsNullOrEmpty(sessionId)
                && m_sessionFileMap.ContainsKey(sessionId))
            {
                foreach (UploadStatusInfo fileInfo in m_sessionFileMap[sessionId])
                {
                    if (fileInfo.UploadId == uploadId)
                    {
                        info = fileInfo;
                        break;
                    }
                }
            }

            return info;
        }

        /// <summary>
        /// Is upload id in use?. 
        /// The value is considered to be in use if it matches an existing upload id.
        /// </summary>
        /// <param name="uploadId"></param>
        /// <returns>True if upload id is in use, false otherwise.</returns>
        private bool IsUploadIdInUse(long uploadId)
        {
            bool bInUse = false;

            lock (m_sessionFileMap)
            {
                // The break leaves only the inner loop; the outer loop keeps running, but the
                // result stays true.
                foreach (List<UploadStatusInfo> uploadPackages in m_sessionFileMap.Values)
                {
                    foreach (UploadStatusInfo info in uploadPackages)
                    {
                        if (info.UploadId == uploadId)
                        {
                            bInUse = true;
                            break;
                        }
                    }
                }
            }

            return bInUse;
        }

        /// <summary>
        /// Determine if the file has been successfully uploaded.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="uploadId"></param>
        /// <returns></returns>
        public bool IsFileSuccessfullyUploaded(string sessionId, long uploadId)
        {
            bool bIsSuccess = false;
            if (!string.IsNullOrEmpty(sessionId))
            {
                UploadStatusInfo fileInfo;
                lock (m_sessionFileMap)
                {
                    // Writes the whole map to the debug log on every check, under the same lock.
                    DumpSessionMap();
                    fileInfo = GetUploadStatusInfoFromMap(sessionId, uploadId);
                    if (fileInfo != null)
                    {
                        // A finished transfer can still have failed, for example when applying
                        // timestamps or attributes threw, so both flags are checked.
                        bIsSuccess = fileInfo.IsTransferComplete && fileInfo.UploadSucceeded;
                    }
                }
            }

            return bIsSuccess;
        }

        private void DumpSessionMap()
        {
            Reporting.DebugWriteLogEntry("FileManager", "SessionMap - Begin");
            foreach (KeyValuePair<string, List<UploadStatusInfo>> pair in m_sessionFileMap)
            {
                StringBuilder builder = new StringBuilder();
                builder.AppendFormat("SessionID: {0}", pair.Key);
                foreach (UploadStatusInfo info in pair.Value)
                {
                    builder.AppendFormat(", File (Name: {0}, ID: {1}, Complete: {2}, Succeeded: {3})",
                        info.NameOnServer, info.UploadId, info.IsTransferComplete, info.UploadSucceeded);
                }
                Reporting.DebugWriteLogEntry("FileManager", "\t - {0}", builder.ToString());
            }
            Reporting.DebugWriteLogEntry("FileManager", "SessionMap - End");
        }

        /// <summary>
        /// Sets a file to committed. This file will not be deleted
        /// by the file manager.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="uploadId"></param>
        public void SetFileToCommitted(string sessionId, long uploadId)
        {
            if (string.IsNullOrEmpty(sessionId))
            {
                throw new ArgumentNullException("sessionId");
            }

            UploadStatusInfo statusInfo;

            lock (m_sessionFileMap)
            {
                statusInfo = GetUploadStatusInfoFromMap(sessionId, uploadId);
                if (statusInfo != null)
                {
                    // Committed entries stay in the map, but CleanUp and DeleteSession no longer
                    // delete their files.
                    statusInfo.IsCommited = true;
                }
            }
        }

        /// <summary>
        /// Entry point for one posted chunk. uploadId goes in as the id the client got from an
        /// earlier chunk and comes out as the entry's id, so the caller of a first chunk learns the
        /// new id here. A chunk without the expected signature is rejected before any entry is
        /// created or looked up.
        /// </summary>
        public WriteStatus WriteFile(string sessionId, HttpPostedFile httpPostedFile,
            string serverTempFilePath, ref long uploadId)
        {
            if (string.IsNullOrEmpty(sessionId))
            {
                throw new ArgumentNullException("sessionId");
            }

            if (httpPostedFile == null)
            {
                throw new ArgumentNullException("httpPostedFile");
            }

            WriteStatus status = WriteStatus.Unknown;

            HttpPostedFileInfo httpPostedFileInfo = new HttpPostedFileInfo(httpPostedFile);
            if (!httpPostedFileInfo.IsPoINTSignature)
            {
                status = WriteStatus.ErrorUnknownFileSignature;
            }
            else
            {
                status = WriteFile(sessionId, httpPostedFileInfo, serverTempFilePath, ref uploadId);
            }

            return status;
        }

        private WriteStatus WriteFile(string sessionId, HttpPostedFileInfo httpPostedFileInfo,
            string serverTempFilePath, ref long uploadId)
        {
            WriteStatus status = WriteStatus.Unknown;

            if (!string.IsNullOrEmpty(sessionId)
                && httpPostedFileInfo != null)
            {
                UploadStatusInfo info = GetUploadStatusInfo(sessionId, httpPostedFileInfo,
                        uploadId, serverTempFilePath);
                if (info == null)
                {
                    status = WriteStatus.ErrorTargetFileMissing;
                }
                else
                {
                    status = WriteStatus.Success;
                    // Hands the id back so later chunks can find this entry.
                    uploadId = info.UploadId;
                }

                // Write the file if it is not a duplicate request
                if (status == WriteStatus.Success)
                {
                    try
                    {
                        // Access and IO failures are turned into statuses; other exceptions
                        // propagate to the caller.
                        status = info.WriteFile(httpPostedFileInfo);
                    }
                    catch (UnauthorizedAccessException)
                    {
                        status = WriteStatus.ErrorNoAccess;
                    }
                    catch (SecurityException)
                    {
                        status = WriteStatus.ErrorNoAccess;
                    }
                    catch (IOException)
                    {
                        status = WriteStatus.Error;
                    }
                }

                // If the write fails, we want to delete the files that have
                // been created
                if (status != WriteStatus.Success && info != null)
                {
                    // Any status other than Success, including FileExists and ErrorBadBlock,
                    // deletes all files of the entry, while the entry itself stays in the session
                    // list.
                    info.DeleteFiles();
                }
            }

            return status;
        }
    }
}
