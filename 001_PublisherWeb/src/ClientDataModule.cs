/*
 * Runs before each request's handler and, for multipart posts that carry files, passes each posted
 * file to the FileManager kept in application state, which writes it into the temporary path the
 * CommunicationManager reports. A failed write ends the response at once, with a status code
 * mapped from the write result. If every file succeeds, the client may be redirected to the same
 * URL carrying the upload ID that the write produced. The body of each such response is
 * suppressed, and the header hook then sends Content-Length 0. The two static maps translate
 * between write results and these status codes in both directions.
 */
using System;
using System.IO;
using System.Web;

namespace Publisher.Web
{
    public class ClientDataModule : IHttpModule
    {
        /// <summary>
        /// Static, so it is shared by every module instance the runtime creates. It holds the next
        /// number to try for a request dump file; it starts at 1 and only increases.
        /// </summary>
        private static int index = 1;
        /// <summary>
        /// Serialises picking a free file name and writing to it, so two requests cannot claim the
        /// same number.
        /// </summary>
        private static object padLock = new Object();

        public void Dispose()
        {
        }

        /// <summary>
        /// Runs once per HttpApplication instance. PreRequestHandlerExecute fires after session
        /// state is acquired, so app.Session is usable there, and before the page handler runs.
        /// </summary>
        public void Init(HttpApplication context)
        {
            context.PreRequestHandlerExecute += new EventHandler(context_PreRequestHandlerExecute);
            context.PreSendRequestHeaders += new EventHandler(context_PreSendRequestHeaders);
        }

        /// <summary>
        /// Mono announces the length of the buffered page even when its content is suppressed, so
        /// an upload response would claim a body it never sends: no content, no length.
        /// </summary>
        private void context_PreSendRequestHeaders(object sender, EventArgs e)
        {
            HttpResponse response = (sender as HttpApplication).Response;
            if (response.SuppressContent)
            {
                response.AppendHeader("Content-Length", "0");
            }
        }

        /// <summary>
        /// Saves the raw request to the next unused Request_#n.txt in a fixed folder under common
        /// application data. It then appends a blank line, the response status line and one line
        /// per response header.
        /// </summary>
        private void context_EndRequest(object sender, EventArgs e)
        {
            HttpApplication app = sender as HttpApplication;
            HttpRequest request = app.Request;
            HttpResponse response = app.Response;

            string logDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            logDir = Path.Combine(logDir, "PoINT");
            logDir = Path.Combine(logDir, "PoINT Publisher");
            logDir = Path.Combine(logDir, "Requests");

            // CreateDirectory also creates any missing parent folders.
            if (!Directory.Exists(logDir))
            {
                Directory.CreateDirectory(logDir);
            }

            string fileName;
            string filePath;
            
            lock (padLock)
            {
                // Skips numbers whose files already exist, for example from an earlier process
                // where index restarted at 1. With #1 and #2 present, the loop tries 1 and 2,
                // settles on 3 and leaves index at 4.
                do
                {
                    fileName = string.Format("Request_#{0}.txt", index++);
                }
                while (File.Exists(Path.Combine(logDir, fileName)));
                filePath = Path.Combine(logDir, fileName);
                // true writes the request headers into the file ahead of the body.
                request.SaveAs(filePath, true);

                // Append mode places the response lines after what SaveAs wrote.
                using (FileStream stream = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.Read))
                {
                    try
                    {
                        using (StreamWriter writer = new StreamWriter(stream))
                        {
                            writer.WriteLine();
                            writer.WriteLine("HTTP/1.1 " + response.Status);
                            foreach (string key in response.Headers)
                            {
                                writer.WriteLine("{0}: {1}", key, response.Headers[key]);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        using (StreamWriter writer = new StreamWriter(stream))
                        {
                            writer.WriteLine(ex.Message);
                        }
                    }
                }
            }
        }

        private void context_PreRequestHandlerExecute(object sender, EventArgs e)
        {
            HttpApplication app = sender as HttpApplication;
            HttpRequest request = app.Request;
            HttpResponse response = app.Response;

            // Media-type names are case-insensitive, so the header is lowered before the prefix
            // test.
            string contentType = request.ContentType.ToLower();
            if (contentType.StartsWith("multipart/form-data") && request.Files.Count > 0)
            {
                // Both managers are read from application state under these keys; a missing entry
                // makes the as-cast yield null.
                FileManager fileManager = app.Application.Get("FileManager") as FileManager;
                CommunicationManager communicationManager = app.Application.Get("CommunicationManager") as CommunicationManager;
                // WriteFile receives uploadID by ref and may assign a new ID, which is what can
                // trigger the redirect below.
                WriteStatus state = WriteStatus.Unknown;
                string redirectUrl = null;
                long uploadID = 0;
                for (int i = 0; i < request.Files.Count; i++)
                {
                    HttpPostedFile file = request.Files[i];

                    // A client-supplied uploadId is reparsed for every file; invalid text gives
                    // zero. Without one, a later file keeps the ID the file before it was given.
                    string uploadQuery = request.QueryString["uploadId"];
                    if (!string.IsNullOrEmpty(uploadQuery))
                    {
                        long.TryParse(uploadQuery, out uploadID);
                    }

                    Reporting.DebugWriteLogEntry("ClientDataModule", "Beginning data transfer for file: '{0}' (UploadID: {1}, SessionID: {2})",
                        file.FileName, uploadID, app.Session.SessionID);
                    try
                    {
                        // The session ID ties the write to the caller's session, and the temporary
                        // path is fetched from the server again for each file.
                        state = fileManager.WriteFile(app.Session.SessionID, file, communicationManager.GetTemporaryFilePath(), ref uploadID);
                    }
                    catch (Exception ex)
                    {
                        Reporting.WriteLogEntry("ClientDataModule", "Failed to write file: '{0}'. {1})", file.FileName, ex.Message);
                        // Any exception counts as the generic failure, which maps to status 570.
                        state = WriteStatus.Error;
                    }

                    // Set for every file, whether it succeeds or not, so the page handler's output
                    // never reaches the client.
                    response.SuppressContent = true;
                    if (state != WriteStatus.Success)
                    {
                        // ErrorNoSpace, for example, gives 574. Because End stops the request,
                        // files after the failing one are not written and no redirect is sent.
                        response.StatusCode = MapWriteStatusToStatusCode(state);
                        Reporting.WriteLogEntry("ClientDataModule", "Data transfer of file '{0}' failed. Html Status: {1}", file.FileName, response.StatusCode);
                        response.End();
                        return;
                    }
                    else
                    {
                        Reporting.DebugWriteLogEntry("ClientDataModule", "Data transfer of file '{0}' succeeded. (Http Status: {1})", 
                            file.FileName, response.StatusCode);
                        // A redirect is chosen when the ID text differs from the query value. With
                        // no uploadId in the query, string.Compare(null, ...) is nonzero, so a
                        // redirect is always set. With uploadId=007, the parsed 7 gives "7", which
                        // differs from "007", so the client is sent a URL ending in uploadId=7.
                        if ((string.IsNullOrEmpty(uploadQuery) && uploadID > 0) || string.Compare(uploadQuery, uploadID.ToString()) != 0)
                        {
                            string newUrl = null;
                            // request.Url keeps its query, so a URL with a query gets &uploadId
                            // appended, for example /up.aspx?a=1 becomes /up.aspx?a=1&uploadId=5.
                            // Otherwise ?uploadId starts a new query.
                            if (request.QueryString.Count > 0)
                            {
                                newUrl = string.Format("{0}&uploadId={1}", request.Url, uploadID);
                            }
                            else
                            {
                                newUrl = string.Format("{0}?uploadId={1}", request.Url, uploadID);
                            }
                            Reporting.DebugWriteLogEntry("ClientDataModule", "Redirecting request to '{0}'", newUrl);
                            // Only remembered here. Later files overwrite it, and the redirect
                            // happens once, after the loop.
                            redirectUrl = newUrl;
                        }
                    }
                }
                if (redirectUrl != null)
                {
                    // Reached only when every file succeeded, since a failed file returns earlier.
                    response.Redirect(redirectUrl);
                }
            }
        }

        /// <summary>
        /// Turns a status code back into a write result. Codes 570 to 578 give the error states in
        /// the same order MapWriteStatusToStatusCode uses, 200 gives Success, and any other code
        /// gives Unknown.
        /// </summary>
        public static WriteStatus MapStatusCodeToWriteStatus(int statusCode)
        {
            WriteStatus state = WriteStatus.Unknown;
            switch (statusCode)
            {
                case 570:
                    state = WriteStatus.Error;
                    break;
                case 571:
                    state = WriteStatus.ErrorBadBlock;
                    break;
                case 572:
                    state = WriteStatus.ErrorDirectoryNotFound;
                    break;
                case 573:
                    state = WriteStatus.ErrorNoAccess;
                    break;
                case 574:
                    state = WriteStatus.ErrorNoSpace;
                    break;
                case 575:
                    state = WriteStatus.ErrorTargetFileMissing;
                    break;
                case 576:
                    state = WriteStatus.ErrorUnknownFileSignature;
                    break;
                case 577:
                    state = WriteStatus.FileExists;
                    break;
                case 578:
                    state = WriteStatus.ErrorBadHeader;
                    break;
                case 200:
                    state = WriteStatus.Success;
                    break;
            }
            return state;
        }

        /// <summary>
        /// Inverse of MapStatusCodeToWriteStatus for the nine states listed. Success, Unknown and
        /// any other value keep the default 200. As a round trip, ErrorBadHeader gives 578, and 578
        /// maps back to ErrorBadHeader.
        /// </summary>
        public static int MapWriteStatusToStatusCode(WriteStatus writeStatus)
        {
            int statusCode = 200;
            switch (writeStatus)
            {
                case WriteStatus.Error:
                    statusCode = 570;
                    break;
                case WriteStatus.ErrorBadBlock:
                    statusCode = 571;
                    break;
                case WriteStatus.ErrorDirectoryNotFound:
                    statusCode = 572;
                    break;
                case WriteStatus.ErrorNoAccess:
                    statusCode = 573;
                    break;
                case WriteStatus.ErrorNoSpace:
                    statusCode = 574;
                    break;
                case WriteStatus.ErrorTargetFileMissing:
                    statusCode = 575;
                    break;
                case WriteStatus.ErrorUnknownFileSignature:
                    statusCode = 576;
                    break;
                case WriteStatus.FileExists:
                    statusCode = 577;
                    break;
                case WriteStatus.ErrorBadHeader:
                    statusCode = 578;
                    break;
            }
            return statusCode;
        }
    }
}
