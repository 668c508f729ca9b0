/*
 * Handles a page that uploads the image, print and DAT files for a production job and then submits
 * that job. On ordinary requests, Page_Load checks login and connection state, fills the form from
 * the job named by the "id" query value, and refreshes the progress labels from hidden fields that
 * the client page fills in. When the upload finishes, UploadCompleted_Click reads the overall
 * result code from a hidden field and checks each upload id with the application's FileManager. If
 * that passes, CommitJob resolves the server-side file paths into the job, hands the job to the
 * CommunicationManager and marks the uploaded files as committed. If it fails, the matching
 * failure label is shown instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using PoINT.AVSDK;
using PoINT.AVSDK.Base;
using PoINT.Net;
using PoINT.Net.Enums;
using Publisher.Web;
using System.Diagnostics;

public partial class Upload : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Integer codes the client writes into HiddenFieldUploadProgress. Default numbering gives
    /// Success=0, ImageFailed=1, PrintFailed=2 and DataFailed=3. TestFilesOnServer writes the same
    /// numbers back into that field.
    /// </summary>
    private enum UploadResult
    {
        Success,
        ImageFailed,
        PrintFailed,
        DataFailed,
    }

    /// <summary>
    /// Page_Load compares the request content type with this exact string, boundary included,
    /// ignoring case. Only a request whose content type matches it completely skips the login
    /// checks and form setup.
    /// </summary>
    private const string UPLOAD_STRING = "multipart/form-data; boundary=AaB03x";

#region New Event Handlers
    /// <summary>
    /// ASP.NET runs Page_Load before this postback handler, so the form fields are already filled
    /// and the progress labels already updated when this runs.
    /// </summary>
    protected void UploadCompleted_Click(object sender, EventArgs e)
    {
        // Resets the labels to the in-progress state first. A later ToggleSuccessMessageVisibility
        // call, or a failure label, then replaces that state.
        ClearAllWarnings();
        // UploadSuceeded may rewrite HiddenFieldUploadProgress to the code of the first file that
        // fails the server check. DisplayUploadWarning then reads that rewritten code to choose
        // its label.
        if (UploadSuceeded())
        {
            CommitJob();
        }
        else
        {
            DisplayUploadWarning();
        }
    }

    /// <summary>
    /// On a multipart upload request none of the session checks run, and only
    /// UpdateProgressFromHiddenField is applied.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        HttpRequest request = this.Request;
        bool isUploadPage = (String.Compare(request.ContentType, UPLOAD_STRING, true) == 0);

        if (!isUploadPage)
        {
            Publisher.Web.CommunicationManager pubComm = (Application["CommunicationManager"] as Publisher.Web.CommunicationManager);

            // Response.Redirect(string) ends the response by default, so a request that is not
            // logged in does not go on to the connection check.
            if (!HttpContext.Current.User.Identity.IsAuthenticated)
            {
                Reporting.WriteLogEntry("UploadPage", "User is not authenticated. Redirecting to login page.");
                Response.Redirect(@"Login.aspx");
            }

            // A logged-in user whose session id is not connected to the CommunicationManager is
            // signed out of forms authentication before being redirected.
            if (!pubComm.IsConnected(Session.SessionID))
            {
                Reporting.WriteLogEntry("UploadPage", "Session is not connected. Signing out and redirecting to login page.");
                FormsAuthentication.SignOut();
                Response.Redirect(@"Login.aspx");
            }

            this.SetUploadValues();

            // An empty progress field means the client has not yet reported any upload result, so
            // this marks the first load of the upload form.
            if ((String.IsNullOrEmpty(this.HiddenFieldUploadProgress.Value)))
            {
                Reporting.WriteLogEntry("UploadPage", "Beginning file upload for session {0}.", Session.SessionID);
            }
        }
        this.UpdateProgressFromHiddenField();
    }

#endregion
#region Private Helpers

    /// <summary>
    /// Appends a localized reason for a failed write to the label's existing text. Success and
    /// InProgress leave the label unchanged.
    /// </summary>
    private void AddErrorMessageToLabel(Label label, Publisher.Web.WriteStatus writeStatus)
    {
        // This guard makes the Success and InProgress cases in the switch unreachable; they remain
        // only as explicit no-ops.
        if ((writeStatus != Publisher.Web.WriteStatus.Success) && 
            (writeStatus != Publisher.Web.WriteStatus.InProgress))
        {
            string errorMessage = null;

            switch (writeStatus)
            {
                case Publisher.Web.WriteStatus.ErrorBadBlock:
                    errorMessage = Resources.Resource.ErrorUploadBadBlock;
                    break;

                case Publisher.Web.WriteStatus.ErrorDirectoryNotFound:
                    errorMessage = Resources.Resource.ErrorUploadDirectoryNotFound;
                    break;

                case Publisher.Web.WriteStatus.ErrorNoAccess:
                    errorMessage = Resources.Resource.ErrorUploadAccessDenied;
                    break;

                case Publisher.Web.WriteStatus.ErrorNoSpace:
                    errorMessage = Resources.Resource.ErrorUploadNoSpace;
                    break;

                case Publisher.Web.WriteStatus.ErrorTargetFileMissing:
                    errorMessage = Resources.Resource.ErrorUploadTargetFileMissing;
                    break;

                case Publisher.Web.WriteStatus.ErrorUnknownFileSignature:
                    errorMessage = Resources.Resource.ErrorUploadInvalidFileSignature;
                    break;

                case Publisher.Web.WriteStatus.FileExists:
                    errorMessage = Resources.Resource.ErrorUploadFileExists;
                    break;
				
                case Publisher.Web.WriteStatus.Success:
                    break;

                case Publisher.Web.WriteStatus.InProgress:
                    break;

                // A generic Error, or any status not listed, leaves errorMessage null, so nothing
                // is appended.
                case Publisher.Web.WriteStatus.Error:
                default:
                    break;
            }
            if (!String.IsNullOrEmpty(errorMessage))
            {
                // Joins the old and new text with a space. For example, a label reading "Upload
                // failed." with ErrorNoSpace becomes "Upload failed. " followed by that resource
                // text.
                label.Text = String.Format("{0} {1}", label.Text, errorMessage);
            }
        }
    }

    /// <summary>
    /// Shows the warning icon and the in-progress text and hides every result label.
    /// LabelCommitJobFailed is not touched here; ToggleSuccessMessageVisibility sets it.
    /// </summary>
    private void ClearAllWarnings()
    {
    	this.LabelImageFailed.Visible = false;
        this.LabelPrintFailed.Visible = false;
        this.LabelDataFailed.Visible = false;
        this.LabelSuccess.Visible = false;
        this.ImageFailure.Visible = false;
        this.ImageSuccess.Visible = false;
        this.ImageWarning.Visible = true;
        this.LabelUploadInProgress.Visible = true;
    }

    /// <summary>
    /// Finishes a job whose files have passed the server check. It puts the server file paths into
    /// the job, submits it, and then marks the files committed. Errors from each step are added to
    /// LabelCommitJobFailed.
    /// </summary>
    private void CommitJob()
    {
        bool success = false;
    	
        Publisher.Web.SessionJobManager pubJobManager = (Session["JobManager"] as Publisher.Web.SessionJobManager);
        Publisher.Web.CommunicationManager pubComm = (Application["CommunicationManager"] as Publisher.Web.CommunicationManager);
        // Returns -1 when the "id" query value is missing or not an integer.
        int jobId = this.GetJobIdFromQueryString();

        if (jobId == -1)
        {
            Reporting.WriteLogEntry("UploadPage", "Failed to extract job id from query string!");
            // This return and the one for a missing job skip ToggleSuccessMessageVisibility. The
            // page therefore keeps the in-progress warning set by ClearAllWarnings.
            return;
        }
        else
        {
            Publisher.Web.ProductionJob job = pubJobManager.GetJob(jobId);
            if (job == null)
            {
                Reporting.WriteLogEntry("UploadPage", "Failed to find job for id '{0}' in list.", jobId);
                return;
            }
            else
            {
                success = true;
                // Data jobs have their image built on the server from the uploaded data through
                // CreateImage. Other job types take the uploaded image file itself through
                // GetUploadedImageFile.
                if (job.Type == Publisher.Web.ProductionJobType.Data)
                {
                    try
                    {
                        this.CreateImage(job);
                    }
                    catch (AvException ex)
                    {
                        string existingMessage = this.LabelCommitJobFailed.Text;
                        // Maps the AV SDK error code to a localized message appended to any text
                        // already on the label.
                        string labelText = this.GetErrorMessageFromExceptionCode(ex.ErrorCode, existingMessage); 
                        this.LabelCommitJobFailed.Text = labelText;
                        success = false;
                    }
                }
                else
                {
                    success = this.GetUploadedImageFile(job);
                }

                if (success)
                {
                    // With embedded data, the print and DAT settings are read from the image
                    // header. That call returns nothing, so success stays true whatever it finds.
                    // Otherwise the print file and then the DAT file are resolved, and the DAT
                    // step runs only if the print step succeeded.
                    if (job.UseEmbeddedData)
                    {
                        this.GetEmbeddedDataFromImageFile(job);
                    }
                    else
                    {
                        success = this.GetUploadedPrintFile(job);
                        if (success)
                        {
                            success = this.GetUploadedDataFile(job);
                        }
                    }
                }

                if (success)
                {
                    try
                    {
                        // The job is submitted before its files are marked committed. If AddJob
                        // throws, the files are left in their uploaded state.
                        pubComm.AddJob(job, Session.SessionID);
                        this.UpdateFileUploadStatus(job);
                        Reporting.WriteLogEntry("UploadPage", "Created job for session {0}.", Session.SessionID);
                    }
                    catch (PublisherException ex)
                    {
                        Reporting.WriteLogEntry("UploadPage", "Failed to create job for session {0}. {1}", 
                                                Session.SessionID, ex.Message);
                        // The stack trace is passed as a format argument after a format string
                        // with no placeholder.
                        Reporting.DebugWriteLogEntry("UploadPage", "Stack Trace:\r\n", ex.StackTrace);
                        string existingMessage = this.LabelCommitJobFailed.Text;
                        string labelText = this.GetErrorMessageFromExceptionCode(ex.ErrorCode, existingMessage);
                        this.LabelCommitJobFailed.Text = labelText;
                        success = false;
                    }
                    catch (Exception ex)
                    {
                        Reporting.WriteLogEntry("UploadPage", "Failed to create job for session {0}. {1} ({2})", 
                                                Session.SessionID, ex.Message, ex.GetType());
                        Reporting.DebugWriteLogEntry("UploadPage", "Stack Trace:\r\n", ex.StackTrace);
                        string existingMessage = this.LabelCommitJobFailed.Text;
                        this.LabelCommitJobFailed.Text = String.Format("{0} {1}", existingMessage, ex.Message);
                        success = false;
                    }
                }
            }
        }

        // Shows either the success or the failure label and icon, based on the combined result of
        // all the steps above.
        this.ToggleSuccessMessageVisibility(success);
    }

    /// <summary>
    /// Asks the FileManager to build the job's image from the upload whose id is in
    /// HiddenFieldImageUploadId. If the FileManager is missing or the id is not numeric, nothing
    /// happens and no exception is raised, so CommitJob still counts the step as a success.
    /// </summary>
    private void CreateImage(Publisher.Web.ProductionJob job)
    {
        if (job.Type == Publisher.Web.ProductionJobType.Data)
        {
            Publisher.Web.FileManager pubFileManager = (Application.Get("FileManager") as Publisher.Web.FileManager);
            long fileId;
            if ((pubFileManager != null) && (long.TryParse(this.HiddenFieldImageUploadId.Value, out fileId)))
            {
                pubFileManager.CreateImageFromUpload(Session.SessionID, fileId, job);
            }
        }
    }

    /// <summary>
    /// Fills the job's print and DAT settings from the table-of-contents header stored in the image
    /// file. Both files then point back into the image itself, as offset and length ranges.
    /// </summary>
    private void GetEmbeddedDataFromImageFile(Publisher.Web.ProductionJob job)
    {
        if ((job != null) && (!String.IsNullOrEmpty(job.ImagePath)))
        {
            try
            {
                PoINT.Tools.TOCHeader header = new PoINT.Tools.TOCHeader(job.ImagePath);

                // Header types without a case here leave job.PrintType as it was.
                switch (header.PrintFileType)
                {
                    case PoINT.Tools.PrintFileType.Unknown:
                        job.PrintType = Publisher.Web.ProductionJobPrintType.NotSet;
                        break;
                    case PoINT.Tools.PrintFileType.BarTender:
                        job.PrintType = Publisher.Web.ProductionJobPrintType.Advanced;
                        break;
                    case PoINT.Tools.PrintFileType.CommandLine:
                        job.PrintType = Publisher.Web.ProductionJobPrintType.Custom;
                        break;
                    case PoINT.Tools.PrintFileType.Raw:
                        job.PrintType = Publisher.Web.ProductionJobPrintType.Raw;
                        break;
                }
                
                if (job.PrintType != Publisher.Web.ProductionJobPrintType.NotSet)
                {
                    // The print data lives inside the image. For example, PrintFileOffset 4096
                    // with PrintFileLength 2048 marks those bytes of job.ImagePath as the print
                    // file.
                    job.PrintFile = job.ImagePath;
                    job.PrintFileOffset = header.PrintFileOffset;
                    job.PrintFileLength = header.PrintFileLength;
                    job.PrintFileOwner = Publisher.Web.Tools.GetUserNameWithoutDomain(HttpContext.Current.User.Identity.Name);

                    // Only a BarTender header, mapped to Advanced, can also carry a DAT file, and
                    // only when the header names one.
                    if ((job.PrintType == Publisher.Web.ProductionJobPrintType.Advanced) && 
                        (!String.IsNullOrEmpty(header.DataFile)))
                    {
                        job.PrintDataOptions.DataType = Publisher.Web.PrintDataType.DatFile;
                        job.PrintDataOptions.DatFile.Path = job.ImagePath;
                        job.PrintDataOptions.DatFile.Offset = header.DataFileOffset;
                        job.PrintDataOptions.DatFile.Length = header.DataFileLength;
                        job.PrintDataOptions.DatFile.Owner = Publisher.Web.Tools.GetUserNameWithoutDomain(HttpContext.Current.User.Identity.Name);
                    }
                }
            }
            catch (ArgumentException) { }
        }
    }

    /// <summary>
    /// Adds the localized text for an AV SDK error after the existing message. A space is always
    /// put in front, so a null or empty message gives text that starts with a space.
    /// </summary>
    private string GetErrorMessageFromExceptionCode(avErr errorCode, string message)
    {
        StringBuilder outputBuilder = new StringBuilder();
        if (!String.IsNullOrEmpty(message)) { outputBuilder.Append(message); }

        switch (errorCode)
        {
            case avErr.AVE_NO_UID:
                outputBuilder.AppendFormat(" {0}", Resources.Resource.ErrorNoUid);
                break;
            case avErr.AVE_ILL_LICENSE_KEY: 
                outputBuilder.AppendFormat(" {0}", Resources.Resource.ErrorInvalidLicenseKey);
                break;
            case avErr.AVE_DISC_NO_SPACE: 
                outputBuilder.AppendFormat(" {0}", Resources.Resource.ErrorDiscNoSpace);
                break;
            default:
                // Codes without their own resource text get the generic image-creation message
                // plus the enum name in parentheses, for example " <text> (AVE_...)".
                outputBuilder.AppendFormat(" {0} ({1})", Resources.Resource.ErrorCreateImageFailed, errorCode.ToString()); 
                break;
        }

        return outputBuilder.ToString();
    }

    /// <summary>
    /// Adds the text for a publisher error code after the existing message, with a space only when
    /// there is already text. Codes without a case add nothing, so the result is the message
    /// unchanged, or an empty string when the message was null or empty.
    /// </summary>
    private string GetErrorMessageFromExceptionCode(ErrorCodes errorCodes, string message)
    {
        StringBuilder outputBuilder = new StringBuilder();
        if (!String.IsNullOrEmpty(message)) { outputBuilder.Append(message); }

        switch (errorCodes)
        {
            // These three codes have no resource text, so the enum name itself, such as
            // "BadParam", is shown.
            case ErrorCodes.FileTransferFailed: 
            case ErrorCodes.BadParam:
            case ErrorCodes.Internal:
                if (outputBuilder.Length > 0) { outputBuilder.Append(" "); }
                outputBuilder.Append(errorCodes.ToString()); 
                break;
            case ErrorCodes.JobBusy:
                if (outputBuilder.Length > 0) { outputBuilder.Append(" "); }
                outputBuilder.Append(Resources.Resource.ErrorPubJobBusy);
                break;
            case ErrorCodes.Failure:
                if (outputBuilder.Length > 0) { outputBuilder.Append(" "); }
                outputBuilder.Append(Resources.Resource.ErrorPubFailure);
                break;
            case ErrorCodes.NotReady:
                if (outputBuilder.Length > 0) { outputBuilder.Append(" "); }
                outputBuilder.Append(Resources.Resource.ErrorPubDeleteNotReady);
                break;
            case ErrorCodes.NoSuitableServer:
                if (outputBuilder.Length > 0) { outputBuilder.Append(" "); }
                outputBuilder.Append(Resources.Resource.ErrorPubNoServer);
                break;
            case ErrorCodes.IncompatibleProtocol:
                if (outputBuilder.Length > 0) { outputBuilder.Append(" "); }
                outputBuilder.Append(Resources.Resource.ErrorPubIncompatibleProtocol);
                break;
            case ErrorCodes.Rejected:
                if (outputBuilder.Length > 0) { outputBuilder.Append(" "); }
                outputBuilder.Append(Resources.Resource.ErrorPubRejected);
                break;
            case ErrorCodes.NoLicense:
                if (outputBuilder.Length > 0) { outputBuilder.Append(" "); }
                outputBuilder.Append(Resources.Resource.ErrorPubNoLicense);
                break;
            case ErrorCodes.NoPermission:
                if (outputBuilder.Length > 0) { outputBuilder.Append(" "); }
                outputBuilder.Append(Resources.Resource.ErrorPubNoPermission);
                break;
        }

        return outputBuilder.ToString();
    }

    /// <summary>
    /// Shows the failure label for the result code in HiddenFieldUploadProgress, with a detailed
    /// reason added when one can be mapped. An empty or non-numeric field, or a number outside the
    /// enum, shows nothing.
    /// </summary>
    private void DisplayUploadWarning()
    {
        int result;

        if ((!String.IsNullOrEmpty(this.HiddenFieldUploadProgress.Value)) && 
            (Int32.TryParse(this.HiddenFieldUploadProgress.Value, out result)))
        {
            switch ((UploadResult)result)
            {
                case UploadResult.Success:
                    // File has been upload successfully --> continue
                    break;

                case UploadResult.ImageFailed:
                    // The upload-id field for the failed file is what gets mapped to a write
                    // status. An empty or non-numeric value maps to Success, so no reason text is
                    // appended.
                    Publisher.Web.WriteStatus statusCodeImage = 
                        GetStatusCodeFromHiddenField(this.HiddenFieldImageUploadId.Value);
                    this.AddErrorMessageToLabel(this.LabelImageFailed, statusCodeImage);
                    this.LabelImageFailed.Visible = true;
                    ToggleSuccessMessageVisibility(false);
                    break;

                case UploadResult.PrintFailed:
                    Publisher.Web.WriteStatus statusCodePrint = 
                        GetStatusCodeFromHiddenField(this.HiddenFieldPrintUploadId.Value);
                    this.AddErrorMessageToLabel(this.LabelPrintFailed, statusCodePrint);
                    this.LabelPrintFailed.Visible = true;
                    ToggleSuccessMessageVisibility(false);
                    break;

                case UploadResult.DataFailed:
                    Publisher.Web.WriteStatus statusCodeDAT = 
                        GetStatusCodeFromHiddenField(this.HiddenFieldDatUploadId.Value);
                    this.AddErrorMessageToLabel(this.LabelDataFailed, statusCodeDAT);
                    this.LabelDataFailed.Visible = true;
                    ToggleSuccessMessageVisibility(false);
                    break;

            }
        }
    }

    /// <summary>
    /// Defaults to Success, so a missing or unparseable value produces no error text in
    /// AddErrorMessageToLabel. Otherwise the integer is mapped through
    /// ClientDataModule.MapStatusCodeToWriteStatus.
    /// </summary>
    private Publisher.Web.WriteStatus GetStatusCodeFromHiddenField(string value)
    {
        Publisher.Web.WriteStatus outputStatus = Publisher.Web.WriteStatus.Success;
        Int32 outputValue;

        if ((!String.IsNullOrEmpty(value)) && (Int32.TryParse(value, out outputValue)))
        {
            outputStatus = Publisher.Web.ClientDataModule.MapStatusCodeToWriteStatus(outputValue);
        }

        return outputStatus;
    }

    /// <summary>
    /// Returns the server-side file name the FileManager holds for this session and upload id. It
    /// returns null when the id is not a 64-bit integer.
    /// </summary>
    private string GetFileFromFileManager(string sessionId, string uploadId)
    {
        string fileName = null;
        long fileId;
        
        if (long.TryParse(uploadId, out fileId))
        {
            Publisher.Web.FileManager pubFileManager = (Application.Get("FileManager") as Publisher.Web.FileManager);
            fileName = pubFileManager.GetFileName(sessionId, fileId);
        }

        return fileName;
    }

    /// <summary>
    /// Looks up a query-string key ignoring case and returns the first value of the first match.
    /// For "?ID=7&amp;id=9", the key "id" gives "7". It returns null when the key is absent.
    /// </summary>
    private string GetQueryStringValue(string key)
    {
        string output = null;

        for (int i = 0; i < this.Request.QueryString.Count; i++)
        {
            string queryKey = this.Request.QueryString.GetKey(i);
            if (String.Compare(queryKey, key, true) == 0)
            {
                string[] queryValues = Request.QueryString.GetValues(i);
                if (queryValues.Length > 0)
                {
                    output = queryValues[0];
                }
                break;
            } 
        }

        return output;
    }

    /// <summary>
    /// Returns -1 as the "no job id" value. For example, "?id=42" gives 42, while a missing id or
    /// "?id=abc" gives -1.
    /// </summary>
    private int GetJobIdFromQueryString()
    {
        int output = -1;
        string jobId = this.GetQueryStringValue("id");
        int jobIdValue;

        if ((!String.IsNullOrEmpty(jobId)) && (Int32.TryParse(jobId, out jobIdValue)))
        {
            output = jobIdValue;
        }
    
        return output;
    }

    /// <summary>
    /// Replaces the client-side DAT path in an Advanced job with the path the FileManager stored
    /// for HiddenFieldDatUploadId. Jobs with no DAT file return true without any lookup.
    /// </summary>
    private bool GetUploadedDataFile(Publisher.Web.ProductionJob job)
    {
        bool success = true;
        
        if (job == null)
        {
            success = false;
        }
        else if (job.PrintType == Publisher.Web.ProductionJobPrintType.Advanced)
        {
            if ((job.PrintDataOptions.DataType == Publisher.Web.PrintDataType.DatFile) &&
                (!String.IsNullOrEmpty(job.PrintDataOptions.DatFile.Path)))
            {
                string filePath = GetFileFromFileManager(Session.SessionID, this.HiddenFieldDatUploadId.Value);
                if (String.IsNullOrEmpty(filePath))
                {
                    success = false;
                    Reporting.WriteLogEntry("UploadPage", 
                        "Failed to determine 'DAT' file name for job. The file for id '{0}' is not registered with the file manager.",
                        this.HiddenFieldDatUploadId.Value);
                }
                else
                {
                    job.PrintDataOptions.DatFile.Path = filePath;
                }
            }
        }

        return success;
    }

    /// <summary>
    /// Swaps the job's image path for the stored upload path. An empty ImagePath means the job has
    /// no image, so it returns true and leaves the path as it is.
    /// </summary>
    private bool GetUploadedImageFile(Publisher.Web.ProductionJob job)
    {
        bool success = true;

        if (job == null)
        {
            success = false;
        }
        else if (!String.IsNullOrEmpty(job.ImagePath))
        {
            string filePath = GetFileFromFileManager(Session.SessionID, this.HiddenFieldImageUploadId.Value);
            if (String.IsNullOrEmpty(filePath))
            {
                success = false;
                Reporting.WriteLogEntry("UploadPage", 
                        "Failed to determine image file name for job. The file for id '{0}' is not registered with the file manager.",
                        this.HiddenFieldImageUploadId.Value);
            }
            else
            {
                job.ImagePath = filePath;
            }
        }

        return success;
    }

    /// <summary>
    /// Same rule for the print file: no lookup and a result of true when the print type is NotSet
    /// or PrintFile is empty. A failed lookup is logged and returns false.
    /// </summary>
    private bool GetUploadedPrintFile(Publisher.Web.ProductionJob job)
    {
        bool success = true;

        if (job == null)
        {
            success = false;
        }
        else if (job.PrintType != Publisher.Web.ProductionJobPrintType.NotSet)
        {
            if (!String.IsNullOrEmpty(job.PrintFile))
            {
                string filePath = GetFileFromFileManager(Session.SessionID, this.HiddenFieldPrintUploadId.Value);
                if (String.IsNullOrEmpty(filePath))
                {
                    success = false;
                    Reporting.WriteLogEntry("UploadPage", 
                        "Failed to determine print file name for job. The file for id '{0}' is not registered with the file manager.",
                        this.HiddenFieldPrintUploadId.Value);
                }
                else
                {
                    job.PrintFile = filePath;
                }
            }
        }

        return success;
    }

    /// <summary>
    /// Fills the file text boxes from the job named in the query string. It also shows only the
    /// panels for files that the job actually refers to.
    /// </summary>
    private void SetUploadValues()
    {
        Publisher.Web.SessionJobManager pubJobManager = (Session["JobManager"] as Publisher.Web.SessionJobManager);
        int jobId = this.GetJobIdFromQueryString();
        // A missing id passes -1 here. The null check below then leaves the form in its markup
        // defaults.
        Publisher.Web.ProductionJob job = pubJobManager.GetJob(jobId);

        if (job != null)
        {
            if (job.Type == Publisher.Web.ProductionJobType.Data)
            {
                // Tells the client script whether this is a Data job, using "1" for yes and an
                // empty value for no.
                this.HiddenFieldIsDataUpload.Value = "1";
            }
            else
            {
                this.HiddenFieldIsDataUpload.Value = String.Empty;
            }
   
            if (!String.IsNullOrEmpty(job.ImagePath))
            {
                this.TextBoxImageFile.Text = job.ImagePath;
                this.PanelImage.Visible = true;
            }

            if (job.PrintType != Publisher.Web.ProductionJobPrintType.NotSet)
            {
                if (!String.IsNullOrEmpty(job.PrintFile))
                {
                    this.TextBoxPrintFile.Text = job.PrintFile;
                    this.PanelPrint.Visible = true;
                }
                // The DAT panel appears only for Advanced print jobs whose data source is a DAT
                // file with a path set. This matches the condition GetUploadedDataFile uses.
                if ((job.PrintType == Publisher.Web.ProductionJobPrintType.Advanced) && 
                    (job.PrintDataOptions.DataType == Publisher.Web.PrintDataType.DatFile) &&
                    (!String.IsNullOrEmpty(job.PrintDataOptions.DatFile.Path)))
                {
                    this.TextBoxDataFile.Text = job.PrintDataOptions.DatFile.Path;
                    this.PanelData.Visible = true;
                }
            }
        }
    }

    /// <summary>
    /// Ends the in-progress state and shows the success pair or the failure pair. Exactly one of
    /// the two pairs is visible afterwards.
    /// </summary>
    private void ToggleSuccessMessageVisibility(bool bUploadSucceeded)
    {
        this.ImageWarning.Visible = false;
        this.LabelUploadInProgress.Visible = false;
        this.LabelCommitJobFailed.Visible = !bUploadSucceeded;
        this.ImageFailure.Visible = !bUploadSucceeded;
        this.LabelSuccess.Visible = bUploadSucceeded;
        this.ImageSuccess.Visible = bUploadSucceeded;
    }

    /// <summary>
    /// Marks each uploaded file the job uses as committed in the FileManager. Each file needs both
    /// a path in the job and an upload id on the form.
    /// </summary>
    private void UpdateFileUploadStatus(Publisher.Web.ProductionJob job)
    {
        if (job != null)
        {
            if ((!String.IsNullOrEmpty(job.ImagePath)) && (!String.IsNullOrEmpty(this.HiddenFieldImageUploadId.Value)))
            {
                SetFileStatusToCommitted(Session.SessionID, HiddenFieldImageUploadId.Value);
            }
            // The print file is committed for the Advanced, Custom and Raw types. The DAT file is
            // committed only for Advanced jobs with a DAT data source. A job with print type
            // NotSet commits only its image.
            if (job.PrintType == Publisher.Web.ProductionJobPrintType.Advanced)
            {
                if ((!String.IsNullOrEmpty(job.PrintFile)) && (!String.IsNullOrEmpty(this.HiddenFieldPrintUploadId.Value)))
                {
                    SetFileStatusToCommitted(Session.SessionID, HiddenFieldPrintUploadId.Value);
                }
                if ((job.PrintDataOptions.DataType == Publisher.Web.PrintDataType.DatFile) && 
                    (!String.IsNullOrEmpty(job.PrintDataOptions.DatFile.Path)) && 
                    (!String.IsNullOrEmpty(this.HiddenFieldDatUploadId.Value)))
                {
                    SetFileStatusToCommitted(Session.SessionID, HiddenFieldDatUploadId.Value);
                }
            }
            else if (job.PrintType == Publisher.Web.ProductionJobPrintType.Custom)
            {
                if ((!String.IsNullOrEmpty(job.PrintFile)) && (!String.IsNullOrEmpty(this.HiddenFieldPrintUploadId.Value)))
                {
                    SetFileStatusToCommitted(Session.SessionID, HiddenFieldPrintUploadId.Value);
                }
            }
            else if (job.PrintType == Publisher.Web.ProductionJobPrintType.Raw)
            {
                if ((!String.IsNullOrEmpty(job.PrintFile)) && (!String.IsNullOrEmpty(this.HiddenFieldPrintUploadId.Value)))
                {
                    SetFileStatusToCommitted(Session.SessionID, HiddenFieldPrintUploadId.Value);
                }
            }
        }
    }

    /// <summary>
    /// Copies the client-reported percentages into the progress labels, HTML-encoded and followed
    /// by "%". Empty fields leave a label unchanged.
    /// </summary>
    private void UpdateProgressFromHiddenField()
    {
        if (!String.IsNullOrEmpty(this.HiddenFieldImageProgress.Value))
        {
            this.LabelImageProgress.Text = HttpUtility.HtmlEncode(this.HiddenFieldImageProgress.Value) + "%";
        }
        if (!String.IsNullOrEmpty(this.HiddenFieldPrintProgress.Value))
        {
            this.LabelPrintProgress.Text = HttpUtility.HtmlEncode(this.HiddenFieldPrintProgress.Value) + "%";
        }
        if (!String.IsNullOrEmpty(this.HiddenFieldDatProgress.Value))
        {
            this.LabelDataProgress.Text = HttpUtility.HtmlEncode(this.HiddenFieldDatProgress.Value) + "%";
        }
    }

    /// <summary>
    /// Silently does nothing when the upload id is not a 64-bit integer.
    /// </summary>
    private void SetFileStatusToCommitted(string sessionId, string uploadId)
    {
        long fileId;

        if (long.TryParse(uploadId, out fileId))
        {
            Publisher.Web.FileManager pubFileManager = (Application.Get("FileManager") as Publisher.Web.FileManager);
            pubFileManager.SetFileToCommitted(sessionId, fileId);
        }
    }

    /// <summary>
    /// True only when the client reported Success (0) and every uploaded file then passes the
    /// FileManager check. An empty or non-numeric field is logged and counts as failure.
    /// </summary>
    private bool UploadSuceeded()
    {
        bool success = false;
    
        string progress = this.HiddenFieldUploadProgress.Value;
        if (String.IsNullOrEmpty(progress))
        {
            Reporting.WriteLogEntry("UploadPage", "UploadVerification: Upload progress field is not set!");
        }
        else
        {
            int uploadStatus;

            if (!Int32.TryParse(progress, out uploadStatus))
            {
                Reporting.WriteLogEntry("UploadPage", "UploadVerification: Upload progress field contains an invalid value! '{0}'", progress);
            }
            else
            {
                switch ((UploadResult)uploadStatus)
                {
                    case UploadResult.Success:
                        // File has been upload successfully --> Test with server if file is available
                        success = TestFilesOnServer();
                        break;

                    case UploadResult.ImageFailed:
                    case UploadResult.PrintFailed:
                    case UploadResult.DataFailed:
                    // Numbers outside the enum also fall through here and count as failure.
                    default:
                        // Upload failed --> stop process
                        break;
                }
            }
        }
        
        return success;
    }

    /// <summary>
    /// Checks the image, print and DAT uploads in that order and stops at the first failure. It
    /// stores that file's failure code in HiddenFieldUploadProgress. For example, if the image
    /// passes and the print check fails, the field becomes "2" and DisplayUploadWarning shows
    /// LabelPrintFailed.
    /// </summary>
    private bool TestFilesOnServer()
    {
        bool success = true;

        if (success)
        {
            success = TestFileOnServer(this.HiddenFieldImageUploadId.Value);
            if (!success)
            {
                this.HiddenFieldUploadProgress.Value = ((Int32)UploadResult.ImageFailed).ToString();
            }
        }
        if (success)
        {
            success = TestFileOnServer(this.HiddenFieldPrintUploadId.Value);
            if (!success)
            {
                this.HiddenFieldUploadProgress.Value = ((Int32)UploadResult.PrintFailed).ToString();
            }
        }
        if (success)
        {
            success = TestFileOnServer(this.HiddenFieldDatUploadId.Value);
            if (!success)
            {
                this.HiddenFieldUploadProgress.Value = ((Int32)UploadResult.DataFailed).ToString();
            }
        }

        return success;
    }

    /// <summary>
    /// An empty upload id counts as success, because that file is not part of the upload. A
    /// non-numeric id fails, as does any id the FileManager does not report as fully uploaded for
    /// this session.
    /// </summary>
    private bool TestFileOnServer(string uploadIDValue)
    {
        bool success = true;
        Publisher.Web.FileManager pubFileManager = (Application.Get("FileManager") as Publisher.Web.FileManager);

        if (!String.IsNullOrEmpty(uploadIDValue))
        {
            long uploadId;
            if (!Int64.TryParse(uploadIDValue, out uploadId))
            {
                Reporting.WriteLogEntry("UploadPage", "Upload ID value is not a valid number: '{0}'!", uploadIDValue);
                success = false;
            }
            else
            {
                success = pubFileManager.IsFileSuccessfullyUploaded(Session.SessionID, uploadId);
                if (!success)
                {
                    Reporting.WriteLogEntry("UploadPage", "File has not been uploaded successfully! (SessionID: {0})", base.Session.SessionID);
                }
            }
        }

        return success;
    }
#endregion

}
