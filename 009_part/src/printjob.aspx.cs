/*
 * Runs the page that creates a print production job. On load it requires a signed-in user whose
 * session has a live connection, and on the first load it fills the media type drop-down from that
 * connection. The record button validates every field, builds a ProductionJob from the same
 * controls, adds it to the session's job manager and redirects to the upload page with the new id.
 * The job builders call int.Parse and long.Parse directly because validation has already accepted
 * those fields. The print file's extension decides both whether the file is accepted and which
 * print type the job gets.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Publisher.Web;
using Resources;
using System.IO;

public partial class PrintJob : System.Web.UI.Page
{
    /// <summary>
    /// An unauthenticated user is sent to the login page, and Response.End stops the request there.
    /// A signed-in user whose session has no connection is signed out and redirected the same way.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (HttpContext.Current.User.Identity.IsAuthenticated == false)
        {
            FormsAuthentication.RedirectToLoginPage();
            Response.End();
        }

        CommunicationManager communicationManager = Application["CommunicationManager"] as CommunicationManager;
        if (!communicationManager.IsConnected(Session.SessionID))
        {
            FormsAuthentication.SignOut();
            FormsAuthentication.RedirectToLoginPage();
            Response.End();
        }

        if (communicationManager != null)
        {
            PoINT.Net.IConnection connection = communicationManager.GetConnectionForSession(Session.SessionID);
            if (connection != null && !IsPostBack)
            {
                // The media list is built on the first load only. On postbacks the list and the
                // user's selection are restored from view state.
                InitMediaTypeList(connection);    
            }
            

            // The startup script that calls initializeControls is registered on every request,
            // postbacks included.
            ClientScript.RegisterStartupScript(this.GetType(), "onLoad", "javascript: initializeControls ();", true);
        }

        this.LabelBadSerialNumber.Text += "<br />";
        this.LabelBadStartRecord.Text += "<br />";
    }

    /// <summary>
    /// Initializes the media type list.
    /// </summary>
    /// <param name="connection">The connection.</param>
    private void InitMediaTypeList(PoINT.Net.IConnection connection)
    {
        if (connection != null)
        {
            // The list is cleared and rebuilt from the connection each time this runs, so it does
            // not keep items from an earlier fill.
            SetMediaTypeList(DropDownListMediaTypes, connection);
        }
    }

    /// <summary>
    /// A job is created only when every validation check passes. If GenerateJob returns -1 because
    /// the session has no job manager, the page just re-renders with no message. A job id of 7
    /// redirects to "Upload.aspx?id=7".
    /// </summary>
    protected void RecordButton_Click(object sender, ImageClickEventArgs e)
    {
        if (ValidateForm())
        {
            int generatedJobId = GenerateJob();

            if (generatedJobId == -1)
            {
                return;
            }

            string redirectUrl = string.Format("Upload.aspx?id={0}", generatedJobId);
            Response.Redirect(redirectUrl);
        }
    }

    private bool ValidateForm()
    {
        bool isOk = true;

        // Warnings from an earlier postback are hidden first, so only the problems in this
        // submission are shown.
        ResetWarnings();

        // &= does not short-circuit, so all three validators run and every bad field shows its
        // label, not just the first one found.
        isOk &= ValidateImageSettings();
        isOk &= ValidatePrintSettings();
        isOk &= ValidateDataSettings();

        return isOk;
    }

    private bool ValidateImageSettings()
    {
        bool isValid = true;

        // At least a print file must be specified
        if (String.IsNullOrEmpty(TextBoxPrintFile.Text))
        {
            LabelBadPrintFile.Visible = true;
            isValid = false;
        }
        else
        {
            // isValid is still true here, so it takes the result of the extension check directly.
            isValid &= IsPrintExtensionSupported(TextBoxPrintFile.Text);
            if (!isValid)
            {
                LabelUnsupportedPrintFile.Visible = true;
            }
        }

        int numberOfCopies;
        // Copies must parse as an int from 1 to 99. "0", "100" and "abc" are all rejected.
        if (!int.TryParse(TextBoxNumberOfCopies.Text, out numberOfCopies) || numberOfCopies < 1 || numberOfCopies > 99)
        {
            LabelBadNumberOfJobs.Visible = true;
            isValid = false;
        }

        // -1 comes from the placeholder item SetMediaTypeList adds when no media type is
        // supported, or from a value that does not parse.
        if (GetSelectedMediaTypeId() == -1)
        {
            LabelBadMediaType.Visible = true;
            isValid = false;
        }

        return isValid;
    }

    private bool ValidatePrintSettings()
    {
        bool isValid = true;

        // Serial number is only valid if a print file is specified
        if (!String.IsNullOrEmpty(TextBoxPrintFile.Text) && CheckBoxSerialNumber.Checked)
        {
            long serialNumber;
            if (!long.TryParse(TextBoxSerialNumber.Text, out serialNumber) || serialNumber < 0)
            {
                LabelBadSerialNumber.Visible = true;
                isValid = false;
            }
        }

        return isValid;
    }

    /// <summary>
    /// Only the selected data source is checked. If neither radio button is selected, nothing here
    /// can fail.
    /// </summary>
    private bool ValidateDataSettings()
    {
        bool isValid = true;

        if (RadioButtonDataFile.Checked)
        {
            // Data file need only be specified if the Data file radio is checked
            if (String.IsNullOrEmpty(TextBoxDataFile.Text))
            {
                LabelBadDatFile.Visible = true;
                isValid = false;
            }

            int startRecord;
            // The start record must be an int of zero or more. SetLabelData parses it under the
            // same radio condition.
            if (!int.TryParse(TextBoxStartRecord.Text, out startRecord) || startRecord < 0)
            {
                LabelBadStartRecord.Visible = true;
                isValid = false;
            }
        }
        else if (RadioButtonOdbc.Checked)
        {
            // An empty query shows both ODBC warning labels.
            if (String.IsNullOrEmpty(TextBoxOdbcQuery.Text))
            {
                LabelBadOdbc.Visible = true;
                LabelBadOdbcQuery.Visible = true;
                isValid = false;
            }
        }

        return isValid;
    }

    private void ResetWarnings()
    {
        this.LabelBadPrintFile.Visible = false;
        this.LabelBadNumberOfJobs.Visible = false;
        this.LabelBadDatFile.Visible = false;
        this.LabelBadMediaType.Visible = false;
        this.LabelBadNumberOfJobs.Visible = false;
        this.LabelBadOdbc.Visible = false;
        this.LabelBadOdbcQuery.Visible = false;
        this.LabelBadSerialNumber.Visible = false;
        this.LabelBadStartRecord.Visible = false;
        this.LabelUnsupportedPrintFile.Visible = false;
    }

    /// <summary>
    /// SetPrintFile must run before SetLabelData, because SetLabelData reads the PrintType that
    /// SetPrintFile assigns. The method returns -1 when the session holds no SessionJobManager, and
    /// otherwise returns the id from AddJob.
    /// </summary>
    private int GenerateJob()
    {
        int id = -1;

        ProductionJob newProductionJob = new ProductionJob();

        if (newProductionJob != null)
        {
            newProductionJob.Type = ProductionJobType.Print;
            newProductionJob.User = Tools.GetUserNameWithoutDomain(System.Web.HttpContext.Current.User.Identity.Name);
            newProductionJob.MediaType = GetSelectedMediaType();
            // int.Parse can be used here because ValidateImageSettings has already accepted this
            // text as 1 to 99.
            newProductionJob.NumberOfCopies = int.Parse(TextBoxNumberOfCopies.Text);

            SetPrintFile(newProductionJob);
            SetLabelData(newProductionJob);

            SessionJobManager jobMgr = Session["JobManager"] as SessionJobManager;

            if (jobMgr != null)
            {
                id = jobMgr.AddJob(newProductionJob);
            }
        }

        return id;
    }

    private void SetLabelData(ProductionJob job)
    {
        // Data file and query settings are ignored for Raw and Custom jobs, and for jobs
        // whose print type is NotSet. For those jobs DataType is left unset.
        if (job != null && job.PrintType == ProductionJobPrintType.Advanced)
        {
            if (RadioButtonDataFile.Checked)
            {
                // The path, owner, start record and increment flag are copied straight from the
                // form. The owner is the current user name without its domain part.
                job.PrintDataOptions.DatFile.Path = TextBoxDataFile.Text;
                job.PrintDataOptions.DatFile.Owner = Tools.GetUserNameWithoutDomain(System.Web.HttpContext.Current.User.Identity.Name);
                job.PrintDataOptions.DatFile.StartRecord = int.Parse(TextBoxStartRecord.Text);
                job.PrintDataOptions.DatFile.IncrementRecordNumbers = CheckBoxIncrement.Checked;

                job.PrintDataOptions.DataType = PrintDataType.DatFile;
            }
            else if (RadioButtonOdbc.Checked)
            {
                // The query, user name and password are stored on the job exactly as typed.
                job.PrintDataOptions.Odbc.QueryString = TextBoxOdbcQuery.Text;
                job.PrintDataOptions.Odbc.UserName = TextBoxOdbcUserName.Text;
                job.PrintDataOptions.Odbc.Password = TextBoxOdbcPassword.Text;

                job.PrintDataOptions.DataType = PrintDataType.Odbc;
            }
            else
            {
                job.PrintDataOptions.DataType = PrintDataType.NotSet;
            }
        }
    }

    /// <summary>
    /// For an extension that maps to NotSet, the job keeps no print file or owner, and any serial
    /// number is ignored.
    /// </summary>
    private void SetPrintFile(ProductionJob job)
    {
        bool isPrintFileAvailable = false;

        if (job != null)
        {
            string printFile = TextBoxPrintFile.Text;

            if (!String.IsNullOrEmpty(printFile))
            {
                job.PrintType = GetTypeByExtension(printFile);
                if (job.PrintType != ProductionJobPrintType.NotSet)
                {
                    job.PrintFile = printFile;
                    job.PrintFileOwner = Tools.GetUserNameWithoutDomain(System.Web.HttpContext.Current.User.Identity.Name);
                    isPrintFileAvailable = true;
                }
            }

            if (isPrintFileAvailable && CheckBoxSerialNumber.Checked)
            {
                // The entered serial number is stored plus one, so entering 100 stores 101. The
                // value is only set when the print file maps to a print type other than NotSet.
                job.SerialNumber = long.Parse(TextBoxSerialNumber.Text) + 1;
            }
        }
    }

    /// <summary>
    /// The extension is compared case-insensitively and always carries a leading dot.
    /// Path.GetExtension returns "" for a name with no extension, which becomes "." and matches
    /// nothing. For example, "job.PRN" becomes ".PRN", matches ".prn" and is accepted without
    /// asking the server. Any other extension needs free advanced-printing licences before it is
    /// checked against ".btw" and the server's list.
    /// </summary>
    private bool IsPrintExtensionSupported(string printFile)
    {
        CommunicationManager communicationManager = Application["CommunicationManager"] as CommunicationManager;

        bool isSupported = false;
        bool isAdvancedPrintingPossible = false;
        PoINT.Net.IConnection connection = null;
        string ext = Path.GetExtension(printFile);

        if (!ext.StartsWith("."))
        {
            ext = "." + ext;
        }

        // Check for standard file types
        isSupported = (string.Compare(ext, ".plf", true) == 0 || string.Compare(ext, ".prn", true) == 0);

        // For the other fileFormats check if advanced printing is possible
        connection = communicationManager.GetConnectionForSession(Session.SessionID);
        if (!isSupported && connection != null && connection.ProductionUnits != null)
        {
            // Only the first production unit is examined. If its licence info is null, advanced
            // printing stays unavailable.
            foreach (PoINT.Net.IProductionUnit productionUnit in connection.ProductionUnits)
            {
                // Calculate the available advanced printing licensens
                PoINT.Net.LicenseInfo licenseInfo = productionUnit.LicenseInfo;
                if (licenseInfo == null)
                {
                    break;
                }
                // For example, 5 licences with 5 used gives 0, so advanced printing is not
                // possible; 5 with 3 used gives 2, so it is.
                isAdvancedPrintingPossible = (licenseInfo.AdvancedPrintingLicences - licenseInfo.UsedAdvancedPrintingLicences) != 0;

                // Quit the loop after the first production unit is checked.
                break;
            }
        }

        if (!isSupported)
        {
            if (isAdvancedPrintingPossible && connection != null)
            {
                // BTW file has ".btw" extension
                isSupported = (string.Compare(ext, ".btw", true) == 0);

                if (!isSupported)
                {
                    // Server entries match only if they include the leading dot, because ext
                    // always has one.
                    List<string> supportedExtensions = Tools.GetSupportedPrintExtensionsFromServer(connection);
                    foreach (string supportedExtension in supportedExtensions)
                    {
                        isSupported = (string.Compare(ext, supportedExtension, true) == 0);
                        if (isSupported)
                        {
                            break;
                        }
                    }
                }
            }
        }

        return isSupported;
    }

    /// <summary>
    /// Unlike the validation, this mapping does not look at licences. "label.BTW" becomes Advanced,
    /// ".prn" becomes Raw, an extension in the server's list becomes Custom, and anything else
    /// stays NotSet.
    /// </summary>
    private ProductionJobPrintType GetTypeByExtension(string printFile)
    {
        CommunicationManager communicationManager = Application["CommunicationManager"] as CommunicationManager;
        ProductionJobPrintType type = ProductionJobPrintType.NotSet;

        if (!String.IsNullOrEmpty(printFile))
        {
            string ext = Path.GetExtension(printFile);

            if (!ext.StartsWith("."))
            {
                ext = "." + ext;
            }

            // .plf and .btw both become Advanced jobs. Only Advanced jobs receive label data in
            // SetLabelData.
            if (String.Compare(ext, ".plf", true) == 0 || String.Compare(ext, ".btw", true) == 0)
            {
                type = ProductionJobPrintType.Advanced;
            }
            else if (String.Compare(ext, ".prn", true) == 0)
            {
                type = ProductionJobPrintType.Raw;
            }
            else
            {
                PoINT.Net.IConnection connection = communicationManager.GetConnectionForSession(Session.SessionID);
                if (connection != null)
                {
                    List<string> supportedExtensions = Tools.GetSupportedPrintExtensionsFromServer(connection);
                    foreach (string supportedExtension in supportedExtensions)
                    {
                        if (String.Compare(ext, supportedExtension, true) == 0)
                        {
                            type = ProductionJobPrintType.Custom;
                            break;
                        }
                    }
                }
            }
        }

        return type;
    }

    private static void SetMediaTypeList(DropDownList dropDownList, PoINT.Net.IConnection connection)
    {
        // Items are added in MediaItem.MediaItemList order, and only items the connection supports
        // are kept. The first supported item that appears in the server's default list is
        // selected; later default matches are skipped by the defaultSelected flag.
        dropDownList.Items.Clear();

        PoINT.Net.MediaType[] defaultMediaTypes = Tools.GetDefaultMediaTypeListFromServer(connection);

        bool defaultSelected = false;
        foreach (MediaItem mediaItem in MediaItem.MediaItemList)
        {
            if (Tools.IsMediaTypeSupported(mediaItem, connection))
            {
                ListItem listItem = new ListItem(GetMediaTypeName(mediaItem.GetMediaTypeName), mediaItem.Id.ToString());
                dropDownList.Items.Add(listItem);
                if (!defaultSelected && Tools.IsMediaTypeInDefaultList(mediaItem, defaultMediaTypes))
                {
                    listItem.Selected = true;
                    defaultSelected = true;
                }
            }
        }

        // When no media type is supported, a single placeholder with value "-1" is added.
        // ValidateImageSettings reads that value back as -1 and rejects the form.
        if (dropDownList.Items.Count == 0)
        {
            dropDownList.Items.Add(new ListItem(Resource.LabelNoMediaType, "-1"));
        }
    }

    /// <summary>
    /// An enum value not handled below returns an empty string, so its list item shows blank text.
    /// </summary>
    private static string GetMediaTypeName(MediaItem.MediaTypeName mediaTypeName)
    {
        string name = string.Empty;

        switch (mediaTypeName)
        {
            case MediaItem.MediaTypeName.CD74:
                name = Resource.MediaType_CD74;
                break;
            case MediaItem.MediaTypeName.CD80:
                name = Resource.MediaType_CD80;
                break;
            case MediaItem.MediaTypeName.DVD_R_4_7GB:
                name = Resource.MediaType_DVD_R_4_7GB;
                break;
            case MediaItem.MediaTypeName.DVD_R_8_5GB:
                name = Resource.MediaType_DVD_R_8_5GB;
                break;
            case MediaItem.MediaTypeName.DVD_PLUS_R_4_7GB:
                name = Resource.MediaType_DVD_PLUS_R_4_7GB;
                break;
            case MediaItem.MediaTypeName.DVD_PLUS_R_8_5GB:
                name = Resource.MediaType_DVD_PLUS_R_8_5GB;
                break;
            case MediaItem.MediaTypeName.BD_R_25GB:
                name = Resource.MediaType_BD_R_25GB;
                break;
            case MediaItem.MediaTypeName.BD_R_50GB:
                name = Resource.MediaType_BD_R_50GB;
                break;
            case MediaItem.MediaTypeName.BD_RE_25GB:
                name = Resource.MediaType_BD_RE_25GB;
                break;
            case MediaItem.MediaTypeName.BD_RE_50GB:
                name = Resource.MediaType_BD_RE_50GB;
                break;
        }

        return name;
    }

    private int GetSelectedMediaTypeId()
    {
        int id = -1;

        int mediaItemId;
        // An empty or non-numeric SelectedValue leaves the result at -1.
        if (int.TryParse(DropDownListMediaTypes.SelectedValue, out mediaItemId))
        {
            id = mediaItemId;
        }

        return id;
    }

    private MediaItem GetSelectedMediaType()
    {
        MediaItem item = null;

        int mediaItemId = GetSelectedMediaTypeId();

        // The loop does not stop at a match, so if several items share an id the last one is
        // returned. The result is null when the id is -1 or no item matches.
        if (mediaItemId > -1)
        {
            foreach (MediaItem itemType in MediaItem.MediaItemList)
            {
                if (itemType.Id == mediaItemId)
                {
                    item = itemType;
                }
            }
        }

        return item;
    }
}
