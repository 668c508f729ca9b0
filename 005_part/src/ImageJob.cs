/*
 * Builds an image production job from a web form, covering the image path, media type, copy count,
 * verification checks, sorter bin, an optional print file and a label data source, and queues it
 * for the signed-in user. On first load it gets this session's server connection from the
 * application-wide communication manager and uses it to fill the media list, verification boxes
 * and sorter option. When the record button is clicked, ValidateForm runs three validators that
 * show error labels. If all three pass, GenerateJob fills a ProductionJob and adds it to the
 * session's job manager, and the page redirects to the upload page with the returned id.
 * Application["CommunicationManager"] and Session["JobManager"] are the shared state this page
 * reads.
 */
using System.Web;
using System.Web.UI.WebControls;

/// <summary>
/// IRequiresSessionState gives the page read/write session state, which it needs for the session ID
/// used to find the server connection and for the job manager kept in Session.
/// </summary>
public class ImageJob : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    protected System.Web.UI.WebControls.Label Label11;
    
    protected System.Web.UI.WebControls.Label Label12;
    
    protected System.Web.UI.WebControls.Label Label4;
    
    protected System.Web.UI.WebControls.Label LabelBadImageFile;
    
    protected System.Web.UI.WebControls.TextBox TextBoxImageFile;
    
    /// <summary>
    /// When checked, the print file box is skipped in both validation and job building, and no data
    /// file path is required or copied, though start record, increment and ODBC fields still apply.
    /// </summary>
    protected System.Web.UI.WebControls.CheckBox CheckBoxUseEmbedded;
    
    protected System.Web.UI.WebControls.Label Label5;

    protected System.Web.UI.WebControls.Label LabelBadMediaType;
    
    protected System.Web.UI.WebControls.Label Label16;
    
    protected System.Web.UI.WebControls.DropDownList DropDownListMediaTypes;
    
    protected System.Web.UI.WebControls.Label LabelBadNumberOfJobs;
    
    protected System.Web.UI.WebControls.Label Label15;
    
    protected System.Web.UI.WebControls.TextBox TextBoxNumberOfCopies;
    
    protected System.Web.UI.WebControls.Label LabelBadVerificationMode;
    
    protected System.Web.UI.WebControls.Label Label14;
    
    protected System.Web.UI.WebControls.CheckBox CheckBoxVerification;
    
    protected System.Web.UI.WebControls.CheckBox CheckBoxFastMediaCheck;

    protected System.Web.UI.WebControls.CheckBox CheckBoxFullMediaCheck;

    protected System.Web.UI.WebControls.Label LabelUseSorter;

    protected System.Web.UI.WebControls.CheckBox CheckBoxUseSorter;

    protected System.Web.UI.WebControls.Label Label6;
    
    protected System.Web.UI.WebControls.Label LabelUnsupportedPrintFile;
    
    protected System.Web.UI.WebControls.TextBox TextBoxPrintFile;
    
    protected System.Web.UI.WebControls.Label Label7;
    
    protected System.Web.UI.WebControls.RadioButton RadioButtonNoData;
    
    protected System.Web.UI.WebControls.RadioButton RadioButtonDataFile;
    
    protected System.Web.UI.WebControls.Label LabelBadDatFile;
    
    protected System.Web.UI.WebControls.TextBox TextBoxDataFile;
    
    protected System.Web.UI.WebControls.Label LabelBadStartRecord;
    
    protected System.Web.UI.WebControls.Label LabelRecordNumber;
    
    protected System.Web.UI.WebControls.TextBox TextBoxStartRecord;
    
    protected System.Web.UI.WebControls.CheckBox CheckBoxIncrement;
    
    protected System.Web.UI.WebControls.RadioButton RadioButtonOdbc;
    
    protected System.Web.UI.WebControls.Label LabelBadOdbc;
    
    protected System.Web.UI.WebControls.Label LabelBadOdbcQuery;
    
    protected System.Web.UI.WebControls.Label LabelOdbcQuery;
    
    protected System.Web.UI.WebControls.TextBox TextBoxOdbcQuery;
    
    protected System.Web.UI.WebControls.Label LabelOdbcUserName;
    
    protected System.Web.UI.WebControls.TextBox TextBoxOdbcUserName;
    
    protected System.Web.UI.WebControls.Label LabelOdbcPassword;
    
    protected System.Web.UI.WebControls.TextBox TextBoxOdbcPassword;
    
    protected System.Web.UI.WebControls.Label Label8;
    
    protected System.Web.UI.WebControls.Label LabelBadSerialNumber;
    
    protected System.Web.UI.WebControls.CheckBox CheckBoxSerialNumber;
    
    protected System.Web.UI.WebControls.TextBox TextBoxSerialNumber;
    
    protected System.Web.UI.WebControls.Label Label13;

    protected System.Web.UI.WebControls.Panel Panel1;

    protected System.Web.UI.WebControls.Label Label9;

    protected System.Web.UI.WebControls.ImageButton RecordButton;

    /// <summary>
    /// The cast is a direct cast, so a request profile of another type throws InvalidCastException
    /// rather than returning null.
    /// </summary>
    protected global::System.Web.Profile.DefaultProfile Profile {
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    protected ASP.global_asax ApplicationInstance {
        get {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

    /// <summary>
    /// The connection-driven setup runs only on the first GET; on postbacks the controls keep their
    /// posted and view-state values.
    /// </summary>
    protected void Page_Load(object sender, global::System.EventArgs e) {
        if (!IsPostBack) {
            if (!global::System.Web.HttpContext.Current.User.Identity.IsAuthenticated) {
                global::System.Web.Security.FormsAuthentication.RedirectToLoginPage();
            }
            Publisher.Web.CommunicationManager manager = Application["CommunicationManager"] as Publisher.Web.CommunicationManager;
            // A session the manager does not report as connected has its forms ticket removed and
            // is sent back to the login page.
            if (!manager.IsConnected(Session.SessionID)) {
                System.Web.Security.FormsAuthentication.SignOut();
                System.Web.Security.FormsAuthentication.RedirectToLoginPage();
            }
            if (manager != null) {
                // Each session has its own connection; when none is found, the media list,
                // verification boxes and sorter option keep their markup defaults.
                PoINT.Net.IConnection connection = manager.GetConnectionForSession(Session.SessionID);
                if (connection != null) {
                    InitMediaTypeList(connection);
                    InitVerificationList(connection);
                    InitSorterOption(connection);
                }
            }
            // Asks the browser to call initializeControls once the page has loaded, only on the
            // first view.
            ClientScript.RegisterStartupScript(this.GetType(), "onLoad", "javascript: initializeControls ();", true);
        }
        // This runs on every request, postbacks included, and appends a line break to the text of
        // these two error labels.
        LabelBadSerialNumber.Text += "<br />";
        LabelBadStartRecord.Text += "<br />";
    }

    /// <summary>
    /// Nothing happens if validation fails, and the error labels stay visible. A -1 from
    /// GenerateJob means no job manager was in the session, so the page re-renders. Otherwise job
    /// id 7, for example, redirects to "Upload.aspx?id=7".
    /// </summary>
    protected void RecordButton_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
        if (ValidateForm()) {
            int jobId = GenerateJob();
            if (jobId == -1) {
                return;
            }
            string strUrl = string.Format("Upload.aspx?id={0}", jobId);
            Response.Redirect(strUrl);
        }
    }

    /// <summary>
    /// SetPrintFile must run before SetLabelData, because SetLabelData decides whether to attach
    /// data by reading the PrintType that SetPrintFile sets. The result is the id from AddJob, or
    /// -1 when the session holds no job manager.
    /// </summary>
    private int GenerateJob() {
        int jobId = -1;
        Publisher.Web.ProductionJob job = new Publisher.Web.ProductionJob();
        if (job != null) {
            job.Type = Publisher.Web.ProductionJobType.Image;
            job.User = Publisher.Web.Tools.GetUserNameWithoutDomain(HttpContext.Current.User.Identity.Name);
            job.ImagePath = TextBoxImageFile.Text;
            job.MediaType = GetSelectedMediaType();
            job.VerificationMode = GetSelectedVerificationMode();
            job.OutputBin = (CheckBoxUseSorter.Checked) ? Publisher.Web.ProductionJobBinType.Sorter : Publisher.Web.ProductionJobBinType.Default;
            // int.Parse does not throw here because ValidateImageSettings has already required a
            // whole number from 1 to 99.
            job.NumberOfCopies = int.Parse(TextBoxNumberOfCopies.Text);
            job.UseEmbeddedData = CheckBoxUseEmbedded.Checked;
            SetPrintFile(job);
            SetLabelData(job);
            Publisher.Web.SessionJobManager jobManager = Session["JobManager"] as Publisher.Web.SessionJobManager;
            if (jobManager != null) {
                jobId = jobManager.AddJob(job);
            }
        }
        return jobId;
    }

    /// <summary>
    /// Each listed enum value maps to its localized resource text. A value the switch does not list
    /// returns an empty string, so its drop-down item would show no text.
    /// </summary>
    private static string GetMediaTypeName(Publisher.Web.MediaItem.MediaTypeName mediaTypeName) {
        string mediaTypeNameString = string.Empty;
        switch (mediaTypeName) {
            case Publisher.Web.MediaItem.MediaTypeName.CD74:
                mediaTypeNameString = Resources.Resource.MediaType_CD74;
                break;
            case Publisher.Web.MediaItem.MediaTypeName.CD80:
                mediaTypeNameString = Resources.Resource.MediaType_CD80;
                break;
            case Publisher.Web.MediaItem.MediaTypeName.DVD_R_4_7GB:
                mediaTypeNameString = Resources.Resource.MediaType_DVD_R_4_7GB;
                break;
            case Publisher.Web.MediaItem.MediaTypeName.DVD_R_8_5GB:
                mediaTypeNameString = Resources.Resource.MediaType_DVD_R_8_5GB;
                break;
            case Publisher.Web.MediaItem.MediaTypeName.DVD_PLUS_R_4_7GB:
                mediaTypeNameString = Resources.Resource.MediaType_DVD_PLUS_R_4_7GB;
                break;
            case Publisher.Web.MediaItem.MediaTypeName.DVD_PLUS_R_8_5GB:
                mediaTypeNameString = Resources.Resource.MediaType_DVD_PLUS_R_8_5GB;
                break;
            case Publisher.Web.MediaItem.MediaTypeName.BD_R_25GB:
                mediaTypeNameString = Resources.Resource.MediaType_BD_R_25GB;
                break;
            case Publisher.Web.MediaItem.MediaTypeName.BD_R_50GB:
                mediaTypeNameString = Resources.Resource.MediaType_BD_R_50GB;
                break;
            case Publisher.Web.MediaItem.MediaTypeName.BD_RE_25GB:
                mediaTypeNameString = Resources.Resource.MediaType_BD_RE_25GB;
                break;
            case Publisher.Web.MediaItem.MediaTypeName.BD_RE_50GB:
                mediaTypeNameString = Resources.Resource.MediaType_BD_RE_50GB;
                break;
        }
        return mediaTypeNameString;
    }

    /// <summary>
    /// Returns -1 when the selected value is not an integer. The placeholder item from
    /// SetMediaTypeList also has the value "-1", so both cases count as no selection, and
    /// ValidateImageSettings rejects that.
    /// </summary>
    private int GetSelectedMediaTypeId() {
        int selectedId = -1;
        int currentItemId;
        if (int.TryParse(DropDownListMediaTypes.SelectedValue, out currentItemId)) {
            selectedId = currentItemId;
        }
        return selectedId;
    }

    /// <summary>
    /// Searches the static MediaItemList in order and returns the first item whose Id matches. It
    /// returns null when the id is -1 or matches nothing.
    /// </summary>
    private Publisher.Web.MediaItem GetSelectedMediaType() {
        Publisher.Web.MediaItem selectedMediaType = null;
        int selectedId = GetSelectedMediaTypeId();
        if (selectedId > -1) {
            foreach (Publisher.Web.MediaItem currentItem in Publisher.Web.MediaItem.MediaItemList) {
                if (currentItem.Id == selectedId) {
                    selectedMediaType = currentItem;
                    break;
                }
            }
        }
        return selectedMediaType;
    }

    private Publisher.Web.ProductionJobVerificationMode GetSelectedVerificationMode() {
        // The options are flags, so each checked box ORs its bit onto NotSet. For example,
        // file verification plus fast check yields both bits together.
        Publisher.Web.ProductionJobVerificationMode mode = Publisher.Web.ProductionJobVerificationMode.NotSet;
        if (CheckBoxVerification.Checked) {
            mode |= Publisher.Web.ProductionJobVerificationMode.Complete;
        }
        // The media-check boxes count only while visible and enabled. InitVerificationList
        // disables both when the server lacks advanced verification, and then any checked state
        // they carry is ignored.
        if (CheckBoxFastMediaCheck.Visible && CheckBoxFastMediaCheck.Enabled) {
            if (CheckBoxFastMediaCheck.Checked) {
                mode |= Publisher.Web.ProductionJobVerificationMode.Fast;
            }
        }
        if (CheckBoxFullMediaCheck.Visible && CheckBoxFullMediaCheck.Enabled) {
            if (CheckBoxFullMediaCheck.Checked) {
                mode |= Publisher.Web.ProductionJobVerificationMode.Advanced;
            }
        }
        return mode;
    }

    private Publisher.Web.ProductionJobPrintType GetTypeByExtension(string printFile) {
        Publisher.Web.CommunicationManager manager = Application["CommunicationManager"] as Publisher.Web.CommunicationManager;
        Publisher.Web.ProductionJobPrintType type = Publisher.Web.ProductionJobPrintType.NotSet;
        if (!string.IsNullOrEmpty(printFile)) {
            // Path.GetExtension returns the extension with its dot, or an empty string when there
            // is none. In that case the prefix makes it ".", which matches no fixed type. For
            // example, "label.PLF" gives ".PLF", and the case-insensitive compare makes it
            // Advanced.
            string extension = System.IO.Path.GetExtension(printFile);
            if (!extension.StartsWith(".")) {
                extension = "." + extension;
            }
            // Maps extensions to print types: .plf and .btw give Advanced, .prn gives Raw,
            // and any extension the server lists gives Custom. Anything else stays NotSet, and
            // SetPrintFile then drops the print file.
            if ((string.Compare(extension, ".plf", true) == 0) || (string.Compare(extension, ".btw", true) == 0)) {
                type = Publisher.Web.ProductionJobPrintType.Advanced;
            } else if (string.Compare(extension, ".prn", true) == 0) {
                type = Publisher.Web.ProductionJobPrintType.Raw;
            } else {
                // The Custom check asks the server for its extension list on every call, and
                // without a connection the type stays NotSet.
                PoINT.Net.IConnection connection = manager.GetConnectionForSession(Session.SessionID);
                if (connection != null) {
                    System.Collections.Generic.List<string> advancedList =
                    Publisher.Web.Tools.GetSupportedPrintExtensionsFromServer(connection);
                    foreach (string currentType in advancedList) {
                        if (string.Compare(extension, currentType, true) == 0) {
                            type = Publisher.Web.ProductionJobPrintType.Custom;
                            break;
                        }
                    }
                }
            }
        }
        return type;
    }

    private void InitMediaTypeList(PoINT.Net.IConnection connection) {
        if (connection != null) {
            SetMediaTypeList(DropDownListMediaTypes, connection);
        }
    }

    /// <summary>
    /// Both media-check boxes get the same enabled state from the server's advanced-verification
    /// support. Each box's default tick comes from its own bit in the server's default JobFlags.
    /// For example, flags holding Verification and FastMediaCheck tick the first two boxes and
    /// leave full check clear, even when those boxes are disabled.
    /// </summary>
    private void InitVerificationList(PoINT.Net.IConnection connection) {
        if (connection != null) {
            bool enable = Publisher.Web.Tools.IsAdvancedVerificationSupported(connection);
            CheckBoxFastMediaCheck.Enabled = enable;
            CheckBoxFullMediaCheck.Enabled = enable;
            PoINT.Net.Flags.JobFlags flags = Publisher.Web.Tools.GetDefaultVerificationOptions(connection);
            CheckBoxVerification.Checked = ((flags & PoINT.Net.Flags.JobFlags.Verification) > 0);
            CheckBoxFastMediaCheck.Checked = ((flags & PoINT.Net.Flags.JobFlags.FastMediaCheck) > 0);
            CheckBoxFullMediaCheck.Checked = ((flags & PoINT.Net.Flags.JobFlags.FullMediaCheck) > 0);
        }
    }

    private void InitSorterOption(PoINT.Net.IConnection connection) {
        if (connection != null) {
            bool sorterBinAvailable = Publisher.Web.Tools.IsSorterBinAvailable(connection);
            LabelUseSorter.Visible = sorterBinAvailable;
            CheckBoxUseSorter.Visible = sorterBinAvailable;
            // A hidden sorter box is forced off, so GenerateJob always chooses Default when no
            // sorter bin exists.
            if (!sorterBinAvailable) {
                CheckBoxUseSorter.Checked = false;
            }
        }
    }

    /// <summary>
    /// This is the validation-side counterpart of GetTypeByExtension. It accepts .plf and .prn
    /// outright, and accepts .btw or a server-listed extension only when an advanced printing
    /// license is free. GetTypeByExtension maps those extensions without checking any license.
    /// </summary>
    private bool IsPrintExtensionSupported(string printFile) {
        Publisher.Web.CommunicationManager manager = Application["CommunicationManager"] as Publisher.Web.CommunicationManager;
        bool supported = false;
        bool advancedPrintingAvailable = false;
        PoINT.Net.IConnection connection = null;
        string extension = System.IO.Path.GetExtension(printFile);
        if (!extension.StartsWith(".")) {
            extension = "." + extension;
        }
        connection = manager.GetConnectionForSession(Session.SessionID);
        supported = (string.Compare(extension, ".plf", true) == 0) || 
                    (string.Compare(extension, ".prn", true) == 0);
        if (!supported && (connection != null) && (connection.ProductionUnits != null)) {
            // Only the first production unit is read, because both paths leave the loop after one
            // pass. A null LicenseInfo leaves advanced printing unavailable. For example, 5
            // licensed and 5 used gives 0, so it is unavailable; 5 licensed and 3 used gives 2, so
            // it is available.
            foreach (PoINT.Net.IProductionUnit currentUnit in connection.ProductionUnits) {
                PoINT.Net.LicenseInfo license = currentUnit.LicenseInfo;
                if (license == null) {
                    break;
                }
                advancedPrintingAvailable = (license.AdvancedPrintingLicences - license.UsedAdvancedPrintingLicences) != 0;
                break;
            }
        }
        if (!supported) {
            if (advancedPrintingAvailable && (connection != null)) {
                supported = (string.Compare(extension, ".btw", true) == 0);
                if (!supported) {
                    System.Collections.Generic.List<string> advancedList =
                        Publisher.Web.Tools.GetSupportedPrintExtensionsFromServer(connection);
                    // Each pass overwrites supported, and the loop stops at the first
                    // case-insensitive match, so the result is true only if some server extension
                    // equals this one.
                    foreach (string type in advancedList) {
                        supported = string.Compare(extension, type, true) == 0;
                        if (supported) {
                            break;
                        }
                    }
                }
            }
        }
        return supported;
    }

    /// <summary>
    /// Hides every error label before validation, so after a resubmit only the errors from that
    /// submit remain visible.
    /// </summary>
    private void ResetWarnings() {
        LabelBadNumberOfJobs.Visible = false;
        LabelBadDatFile.Visible = false;
        LabelBadImageFile.Visible = false;
        LabelBadMediaType.Visible = false;
        LabelBadNumberOfJobs.Visible = false;
        LabelBadOdbc.Visible = false;
        LabelBadOdbcQuery.Visible = false;
        LabelBadSerialNumber.Visible = false;
        LabelBadStartRecord.Visible = false;
        LabelUnsupportedPrintFile.Visible = false;
    }

    private void SetLabelData(Publisher.Web.ProductionJob job) {
        if (job != null) {
            // Label data is attached only for Advanced print files or embedded data. Raw and
            // Custom jobs keep whatever data options the job starts with.
            if ((job.PrintType == Publisher.Web.ProductionJobPrintType.Advanced) ||
                CheckBoxUseEmbedded.Checked) {
                // The data file choice always sets start record and increment. With embedded data,
                // the path and owner are left as the job had them. int.Parse is covered by
                // ValidateDataSettings, which requires a start record of zero or more whenever
                // this radio button is checked.
                if (RadioButtonDataFile.Checked) {
                    if (!CheckBoxUseEmbedded.Checked) {
                        job.PrintDataOptions.DatFile.Path = TextBoxDataFile.Text;
                        job.PrintDataOptions.DatFile.Owner = Publisher.Web.Tools.GetUserNameWithoutDomain(HttpContext.Current.User.Identity.Name);
                    }
                    job.PrintDataOptions.DatFile.StartRecord = int.Parse(TextBoxStartRecord.Text);
                    job.PrintDataOptions.DatFile.IncrementRecordNumbers = CheckBoxIncrement.Checked;
                    job.PrintDataOptions.DataType = Publisher.Web.PrintDataType.DatFile;
                } else if (RadioButtonOdbc.Checked) {
                    job.PrintDataOptions.Odbc.QueryString = TextBoxOdbcQuery.Text;
                    job.PrintDataOptions.Odbc.UserName = TextBoxOdbcUserName.Text;
                    job.PrintDataOptions.Odbc.Password = TextBoxOdbcPassword.Text;
                    job.PrintDataOptions.DataType = Publisher.Web.PrintDataType.Odbc;
                } else {
                    // Reached when neither data radio button is checked, for example with the
                    // no-data option, and it clears the data type.
                    job.PrintDataOptions.DataType = Publisher.Web.PrintDataType.NotSet;
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the list from the static MediaItemList, keeping only the media types the server
    /// supports and labelling each with its localized name and Id. The first kept item that also
    /// appears in the server's default list is preselected; later matches are not, because
    /// itemSelected blocks them. If no kept item is in the default list, no item is marked
    /// selected.
    /// </summary>
    private static void SetMediaTypeList(DropDownList dropDownList, PoINT.Net.IConnection connection) {
        dropDownList.Items.Clear();
        PoINT.Net.MediaType[] defaultList = Publisher.Web.Tools.GetDefaultMediaTypeListFromServer(connection);
        bool itemSelected = false;
        foreach (Publisher.Web.MediaItem currentItem in Publisher.Web.MediaItem.MediaItemList) {
            if (Publisher.Web.Tools.IsMediaTypeSupported(currentItem, connection)) {
                ListItem item = new ListItem(GetMediaTypeName(currentItem.GetMediaTypeName),
                                             currentItem.Id.ToString());
                dropDownList.Items.Add(item);
                if (!itemSelected && Publisher.Web.Tools.IsMediaTypeInDefaultList(currentItem, defaultList)) {
                    item.Selected = true;
                    itemSelected = true;
                }
            }
        }
        // An empty list gets one placeholder whose value "-1" makes GetSelectedMediaTypeId report
        // no selection, so validation blocks the job.
        if (dropDownList.Items.Count == 0) {
            dropDownList.Items.Add(new ListItem(Resources.Resource.LabelNoMediaType, "-1"));
        }
    }

    /// <summary>
    /// Print settings count as valid with embedded data, or when the print file's extension maps to
    /// a type other than NotSet. An unmapped extension leaves PrintType as NotSet, and the file and
    /// owner are not set.
    /// </summary>
    private void SetPrintFile(Publisher.Web.ProductionJob job) {
        bool printSettingsValid = false;
        if (job != null) {
            if (CheckBoxUseEmbedded.Checked) {
                printSettingsValid = true;
            } else {
                string printFile = TextBoxPrintFile.Text;
                if (!string.IsNullOrEmpty(printFile)) {
                    job.PrintType = GetTypeByExtension(printFile);
                    if (job.PrintType != Publisher.Web.ProductionJobPrintType.NotSet) {
                        job.PrintFile = printFile;
                        job.PrintFileOwner = Publisher.Web.Tools.GetUserNameWithoutDomain(HttpContext.Current.User.Identity.Name);
                        printSettingsValid = true;
                    }
                }
            }
            long serialNumber;
            // The serial number is applied only with valid print settings and text that parses as
            // a long, and it is stored one higher than entered. For example, 100 typed in gives a
            // job SerialNumber of 101.
            if (printSettingsValid && CheckBoxSerialNumber.Checked && long.TryParse(TextBoxSerialNumber.Text, out serialNumber)) {
                job.SerialNumber = serialNumber + 1;
            }
        }
    }

    /// <summary>
    /// The &amp;= operator does not short-circuit, so all three validators always run. Every
    /// invalid section shows its error label in a single submit, instead of stopping at the first
    /// failure.
    /// </summary>
    private bool ValidateForm() {
        bool valid = true;
        ResetWarnings();
        valid &= ValidateImageSettings();
        valid &= ValidatePrintSettings();
        valid &= ValidateDataSettings();
        return valid;
    }

    /// <summary>
    /// Requires an image path, a copy count parsing to 1 through 99 inclusive, and a real media
    /// selection. "0", "100" and "abc" all show the copy-count error.
    /// </summary>
    private bool ValidateImageSettings() {
        bool valid = true;
        if (string.IsNullOrEmpty(TextBoxImageFile.Text)) {
            LabelBadImageFile.Visible = true;
            valid = false;
        }
        int noOfCopies;
        if (!int.TryParse(TextBoxNumberOfCopies.Text, out noOfCopies) || (noOfCopies < 1) || (noOfCopies > 99)) {
            LabelBadNumberOfJobs.Visible = true;
            valid = false;
        }
        if (GetSelectedMediaTypeId() == -1) {
            LabelBadMediaType.Visible = true;
            valid = false;
        }
        return valid;
    }

    /// <summary>
    /// Print file and serial number checks run only when a print file is entered and embedded data
    /// is off. The serial number, if its box is checked, must parse as a long of zero or more.
    /// Without a print file, neither is checked.
    /// </summary>
    private bool ValidatePrintSettings() {
        bool valid = true;
        if (!string.IsNullOrEmpty(TextBoxPrintFile.Text) && !CheckBoxUseEmbedded.Checked) {
            valid &= IsPrintExtensionSupported(TextBoxPrintFile.Text);
            if (!valid) {
                LabelUnsupportedPrintFile.Visible = true;
            }
            if (CheckBoxSerialNumber.Checked) {
                long serialNumber;
                if (!long.TryParse(TextBoxSerialNumber.Text, out serialNumber) || (serialNumber < 0)) {
                    LabelBadSerialNumber.Visible = true;
                    valid = false;
                }
            }
        }
        return valid;
    }

    /// <summary>
    /// The data file choice needs a path unless embedded data is on, and always needs a start
    /// record parsing to zero or more. The ODBC choice only needs a query and shows both ODBC error
    /// labels when it is empty. With neither choice checked, nothing is validated. These checks run
    /// whatever the print type is, even though SetLabelData applies data only for Advanced print
    /// files or embedded data.
    /// </summary>
    private bool ValidateDataSettings() {
        bool valid = true;
        if (RadioButtonDataFile.Checked) {
            if (string.IsNullOrEmpty(TextBoxDataFile.Text) && !CheckBoxUseEmbedded.Checked) {
                LabelBadDatFile.Visible = true;
                valid = false;
            }
            int startRecord;
            if (!int.TryParse(TextBoxStartRecord.Text, out startRecord) || (startRecord < 0)) {
                LabelBadStartRecord.Visible = true;
                valid = false;
            }
        } else if (RadioButtonOdbc.Checked) {
            if (string.IsNullOrEmpty(TextBoxOdbcQuery.Text)) {
                LabelBadOdbc.Visible = true;
                LabelBadOdbcQuery.Visible = true;
                valid = false;
            }
        }
        return valid;
    }
}
