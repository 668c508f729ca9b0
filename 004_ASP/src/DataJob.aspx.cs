/*
 * Collects the settings for a data disc production job from web controls, checks them, and
 * registers the job with a job manager kept in session state. On a record-button click,
 * ValidateForm runs four validators that each reveal warning labels. Only when all of them pass
 * does GenerateJob build a ProductionJob from the control values and hand it to the
 * SessionJobManager, whose returned id drives a redirect to Upload.aspx. Print files are
 * classified by extension, and extensions beyond the fixed ones are checked against the session's
 * connection, taken from the application-wide CommunicationManager. Init helpers fill the media
 * list and set the verification and sorter controls from a connection, and Page_Load sends each
 * request on to MainPage.aspx.
 */
namespace ASP {
    using System;
    using System.Web;
    using System.Web.Caching;
    using System.Web.Profile;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    
    
    /// <summary>
    /// Implementing IRequiresSessionState gives the page read/write session access, which
    /// GenerateJob needs for the "JobManager" entry and the print-extension checks need for
    /// Session.SessionID.
    /// </summary>
    public class DataJob : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
        
        protected global::System.Web.UI.WebControls.Label Label11;
        
        protected global::System.Web.UI.WebControls.Label Label12;
        
        protected global::System.Web.UI.WebControls.Label Label4;
        
        protected global::System.Web.UI.WebControls.Label LabelBadImageFile;
        
        protected global::System.Web.UI.WebControls.Label LabelBadCapacity;
        
        protected global::System.Web.UI.WebControls.TextBox TextBoxImageFile;
        
        protected global::System.Web.UI.WebControls.Label Label1;
        
        protected global::System.Web.UI.WebControls.Label Label3;
        
        protected global::System.Web.UI.WebControls.TextBox TextBoxVolumeName;
        
        protected global::System.Web.UI.WebControls.Label LabelBadFileSystem;
        
        protected global::System.Web.UI.WebControls.Label Label2;
        
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxISO;
        
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxJoliet;
        
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxUDF;
        
        protected global::System.Web.UI.WebControls.Label Label5;
        
        protected global::System.Web.UI.WebControls.Label LabelBadMediaType;
        
        protected global::System.Web.UI.WebControls.Label Label16;
        
        protected global::System.Web.UI.WebControls.DropDownList DropDownListMediaTypes;
        
        protected global::System.Web.UI.WebControls.Label LabelBadNumberOfJobs;
        
        protected global::System.Web.UI.WebControls.Label Label15;
        
        protected global::System.Web.UI.WebControls.TextBox TextBoxNumberOfCopies;
        
        protected global::System.Web.UI.WebControls.Label LabelBadVerificationMode;
        
        protected global::System.Web.UI.WebControls.Label Label14;
        
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxVerification;
        
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxFastMediaCheck;
        
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxFullMediaCheck;
        
        protected global::System.Web.UI.WebControls.Label LabelUseSorter;
        
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxUseSorter;
        
        protected global::System.Web.UI.WebControls.Label Label6;
        
        protected global::System.Web.UI.WebControls.Label LabelUnsupportedPrintFile;
        
        protected global::System.Web.UI.WebControls.TextBox TextBoxPrintFile;
        
        protected global::System.Web.UI.WebControls.Label Label7;
        
        protected global::System.Web.UI.WebControls.RadioButton RadioButtonNoData;
        
        protected global::System.Web.UI.WebControls.RadioButton RadioButtonDataFile;
        
        protected global::System.Web.UI.WebControls.Label LabelBadDatFile;
        
        protected global::System.Web.UI.WebControls.TextBox TextBoxDataFile;
        
        protected global::System.Web.UI.WebControls.Label LabelRecordNumber;
        
        protected global::System.Web.UI.WebControls.Label LabelBadStartRecord;
        
        protected global::System.Web.UI.WebControls.Label LabelBadStartRecordNL;
        
        protected global::System.Web.UI.WebControls.TextBox TextBoxStartRecord;
        
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxIncrement;
        
        protected global::System.Web.UI.WebControls.RadioButton RadioButtonOdbc;
        
        protected global::System.Web.UI.WebControls.Label LabelBadOdbc;
        
        protected global::System.Web.UI.WebControls.Label LabelBadOdbcQuery;
        
        protected global::System.Web.UI.WebControls.Label LabelOdbcQuery;
        
        protected global::System.Web.UI.WebControls.TextBox TextBoxOdbcQuery;
        
        protected global::System.Web.UI.WebControls.Label LabelOdbcUserName;
        
        protected global::System.Web.UI.WebControls.TextBox TextBoxOdbcUserName;
        
        protected global::System.Web.UI.WebControls.Label LabelOdbcPassword;
        
        protected global::System.Web.UI.WebControls.TextBox TextBoxOdbcPassword;
        
        protected global::System.Web.UI.WebControls.Label Label8;
        
        protected global::System.Web.UI.WebControls.CheckBox CheckBoxSerialNumber;
        
        protected global::System.Web.UI.WebControls.Label LabelBadSerialNumber;
        
        protected global::System.Web.UI.WebControls.Label LabelBadSerialNumberNL;
        
        protected global::System.Web.UI.WebControls.TextBox TextBoxSerialNumber;
        
        protected global::System.Web.UI.WebControls.Label Label13;
        
        protected global::System.Web.UI.WebControls.Panel Panel1;
        
        protected global::System.Web.UI.WebControls.Label Label9;
        
        protected global::System.Web.UI.WebControls.ImageButton RecordButton;
        
        /// <summary>
        /// ValidateImageOptions parses its Value as a long and compares it with the selected
        /// media's capacity; an empty or non-numeric value skips that check.
        /// </summary>
        protected global::System.Web.UI.WebControls.HiddenField HiddenFieldMediaCapacity;
        
        /// <summary>
        /// Casts Context.Profile to DefaultProfile, so a differently typed profile would throw
        /// InvalidCastException on access.
        /// </summary>
        protected new System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        /// <summary>
        /// Casts the running HttpApplication to the global_asax type; any other application type
        /// throws InvalidCastException.
        /// </summary>
        protected ASP.global_asax ApplicationInstance {
            get {
                return ((ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        /// <summary>
        /// Every request to this page is sent on to MainPage.aspx.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e) {
            Response.Redirect("MainPage.aspx");
        }
        
        /// <summary>
        /// When validation fails, the page renders again with the warning labels that the
        /// validators made visible. A -1 from GenerateJob (no job manager in session) leaves the
        /// user on the page with no message. Otherwise an id of 7, for example, redirects to
        /// "Upload.aspx?id=7".
        /// </summary>
        protected void RecordButton_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
            if (this.ValidateForm()) {
                int num = this.GenerateJob();
                if ((num == -1)) {
                    return;
                }
                string str = string.Format("Upload.aspx?id={0}", num);
                Response.Redirect(str);
            }
        }
        
        /// <summary>
        /// Copies the control values into a new ProductionJob and returns the id that the session's
        /// job manager assigns, or -1 when no manager is stored. It relies on ValidateForm having
        /// passed, because the int.Parse calls here and in SetLabelData throw on text the
        /// validators would reject.
        /// </summary>
        private int GenerateJob() {
            int result = -1;
            Publisher.Web.ProductionJob job = new Publisher.Web.ProductionJob();
            if ((job != null)) {
                job.Type = Publisher.Web.ProductionJobType.Data;
                job.User = Publisher.Web.Tools.GetUserNameWithoutDomain(System.Web.HttpContext.Current.User.Identity.Name);
                job.ImagePath = this.TextBoxImageFile.Text;
                // Null when the drop-down value matches no MediaItem id, for example the "-1"
                // placeholder.
                job.MediaType = this.GetSelectedMediaType();
                job.VerificationMode = this.GetSelectedVerificationMode();
                // Reads Checked alone, not Visible, so InitSorterOption clears the box when no
                // sorter exists to keep the Default bin in that case.
                job.OutputBin = (this.CheckBoxUseSorter.Checked ? Publisher.Web.ProductionJobBinType.Sorter : Publisher.Web.ProductionJobBinType.Default);
                // ValidateRecordingSettings has already ensured this text is an integer from 1 to
                // 99.
                job.NumberOfCopies = int.Parse(this.TextBoxNumberOfCopies.Text);
                // SetPrintFile must run before SetLabelData. SetLabelData only fills merge data
                // when PrintType is Advanced, and only SetPrintFile sets PrintType.
                this.SetImageOptions(job);
                this.SetPrintFile(job);
                this.SetLabelData(job);
                // The "as" cast yields null both when the session key is missing and when it holds
                // another type; either way the job is dropped and -1 is returned.
                Publisher.Web.SessionJobManager jobManager = (Session["JobManager"] as Publisher.Web.SessionJobManager);
                if ((jobManager != null)) {
                    result = jobManager.AddJob(job);
                }
            }
            return result;
        }
        
        /// <summary>
        /// The volume name is set only when text was entered. Each checked box ORs its flag into
        /// the file-system set, so ISO and UDF together give ISO9660_1 | UDF.
        /// </summary>
        private void SetImageOptions(Publisher.Web.ProductionJob job) {
            if (!string.IsNullOrEmpty(this.TextBoxVolumeName.Text)) {
                job.ImageOptions.VolumeName = this.TextBoxVolumeName.Text;
            }
            Publisher.Web.FileSystems fileSystems = Publisher.Web.FileSystems.Default;
            if (this.CheckBoxISO.Checked) {
                fileSystems = (fileSystems | Publisher.Web.FileSystems.ISO9660_1);
            }
            if (this.CheckBoxJoliet.Checked) {
                fileSystems = (fileSystems | Publisher.Web.FileSystems.ISO9660_2);
            }
            if (this.CheckBoxUDF.Checked) {
                fileSystems = (fileSystems | Publisher.Web.FileSystems.UDF);
            }
            // If no box added a flag, the value is still Default and is replaced with UDF alone.
            // ValidateImageOptions normally rejects this case, so this only matters when the
            // method is reached without validation.
            if ((fileSystems == Publisher.Web.FileSystems.Default)) {
                fileSystems = Publisher.Web.FileSystems.UDF;
            }
            job.ImageOptions.FileSystems = fileSystems;
        }
        
        /// <summary>
        /// Maps a media type enum value to its localized display text from the resource file; any
        /// value without a case returns an empty string.
        /// </summary>
        private static string GetMediaTypeName(Publisher.Web.MediaItem.MediaTypeName mediaTypeName) {
            string result = string.Empty;
            switch (mediaTypeName) {
                    case Publisher.Web.MediaItem.MediaTypeName.CD74:
                    result = Resources.Resource.MediaType_CD74;
                    break;
                case Publisher.Web.MediaItem.MediaTypeName.CD80:
                    result = Resources.Resource.MediaType_CD80;
                    break;
                case Publisher.Web.MediaItem.MediaTypeName.DVD_R_4_7GB:
                    result = Resources.Resource.MediaType_DVD_R_4_7GB;
                    break;
                case Publisher.Web.MediaItem.MediaTypeName.DVD_R_8_5GB:
                    result = Resources.Resource.MediaType_DVD_R_8_5GB;
                    break;
                case Publisher.Web.MediaItem.MediaTypeName.DVD_PLUS_R_4_7GB:
                    result = Resources.Resource.MediaType_DVD_PLUS_R_4_7GB;
                    break;
                case Publisher.Web.MediaItem.MediaTypeName.DVD_PLUS_R_8_5GB:
                    result = Resources.Resource.MediaType_DVD_PLUS_R_8_5GB;
                    break;
                case Publisher.Web.MediaItem.MediaTypeName.BD_R_25GB:
                    result = Resources.Resource.MediaType_BD_R_25GB;
                    break;
                case Publisher.Web.MediaItem.MediaTypeName.BD_R_50GB:
                    result = Resources.Resource.MediaType_BD_R_50GB;
                    break;
                case Publisher.Web.MediaItem.MediaTypeName.BD_RE_25GB:
                    result = Resources.Resource.MediaType_BD_RE_25GB;
                    break;
                case Publisher.Web.MediaItem.MediaTypeName.BD_RE_50GB:
                    result = Resources.Resource.MediaType_BD_RE_50GB;
                    break;
            }
            return result;
        }
        
        /// <summary>
        /// Returns the parsed drop-down value, or -1 when it is empty or not an integer. The "no
        /// media" placeholder also carries "-1", so both cases look the same to the validators.
        /// </summary>
        private int GetSelectedMediaTypeId() {
            int result = -1;
            int id;
            if (int.TryParse(this.DropDownListMediaTypes.SelectedValue, out id)) {
                result = id;
            }
            return result;
        }
        
        /// <summary>
        /// Linear search of the static MediaItemList for the first item whose Id equals the
        /// selected id. It returns null for any id below 0 or one that is not in the list.
        /// </summary>
        private Publisher.Web.MediaItem GetSelectedMediaType() {
            Publisher.Web.MediaItem result = null;
            int mediaId = this.GetSelectedMediaTypeId();
            if ((mediaId > -1)) {
                foreach (Publisher.Web.MediaItem item in Publisher.Web.MediaItem.MediaItemList) {
                    if ((item.Id == mediaId)) {
                        result = item;
                        break;
                    }
                }
            }
            return result;
        }
        
        /// <summary>
        /// Starts at NotSet and ORs in one flag per option. Complete follows the verification box
        /// alone. Fast and Advanced also require their boxes to be visible and enabled, so boxes
        /// that InitVerificationList disabled contribute nothing even while checked.
        /// </summary>
        private Publisher.Web.ProductionJobVerificationMode GetSelectedVerificationMode() {
            Publisher.Web.ProductionJobVerificationMode mode = Publisher.Web.ProductionJobVerificationMode.NotSet;
            if (this.CheckBoxVerification.Checked) {
                mode = (mode | Publisher.Web.ProductionJobVerificationMode.Complete);
            }
            if ((this.CheckBoxFastMediaCheck.Visible && (this.CheckBoxFastMediaCheck.Enabled && this.CheckBoxFastMediaCheck.Checked))) {
                mode = (mode | Publisher.Web.ProductionJobVerificationMode.Fast);
            }
            if ((this.CheckBoxFullMediaCheck.Visible && (this.CheckBoxFullMediaCheck.Enabled && this.CheckBoxFullMediaCheck.Checked))) {
                mode = (mode | Publisher.Web.ProductionJobVerificationMode.Advanced);
            }
            return mode;
        }
        
        /// <summary>
        /// Classifies a print file by extension, ignoring case. .plf and .btw map to Advanced and
        /// .prn to Raw. An extension in the server's supported list maps to Custom, and anything
        /// else, or an empty path, stays NotSet. Unlike IsPrintExtensionSupported, no licence count
        /// is checked here.
        /// </summary>
        private Publisher.Web.ProductionJobPrintType GetTypeByExtension(string printFile) {
            Publisher.Web.CommunicationManager communicationManager = (Application["CommunicationManager"] as Publisher.Web.CommunicationManager);
            Publisher.Web.ProductionJobPrintType result = Publisher.Web.ProductionJobPrintType.NotSet;
            if (!string.IsNullOrEmpty(printFile)) {
                string extension = System.IO.Path.GetExtension(printFile);
                // Path.GetExtension returns "" for a name without an extension, which becomes "."
                // and so matches none of the fixed extensions.
                if (!extension.StartsWith(".")) {
                    extension = ("." + extension);
                }
                // The third argument of string.Compare makes the comparison case-insensitive, so
                // "LABEL.PLF" is Advanced too.
                if (((string.Compare(extension, ".plf", true) == 0) 
                            || (string.Compare(extension, ".btw", true) == 0))) {
                    result = Publisher.Web.ProductionJobPrintType.Advanced;
                }
                else {
                    if ((string.Compare(extension, ".prn", true) == 0)) {
                        result = Publisher.Web.ProductionJobPrintType.Raw;
                    }
                    else {
                        // Without a session connection or production units, unknown extensions
                        // stay NotSet.
                        PoINT.Net.IConnection connection = communicationManager.GetConnectionForSession(Session.SessionID);
                        if (((connection != null) 
                                    && (connection.ProductionUnits != null))) {
                            // The first server extension that matches makes the type Custom; the
                            // loop stops there.
                            System.Collections.Generic.List<string> suppPrExtensions = Publisher.Web.Tools.GetSupportedPrintExtensionsFromServer(connection);
                            foreach (string ext in suppPrExtensions) {
                                if ((string.Compare(extension, ext, true) == 0)) {
                                    result = Publisher.Web.ProductionJobPrintType.Custom;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }
        
        /// <summary>
        /// Fills the media drop-down only when a connection exists; with null the list keeps
        /// whatever items it already had.
        /// </summary>
        private void InitMediaTypeList(PoINT.Net.IConnection connection) {
            if ((connection != null)) {
                SetMediaTypeList(this.DropDownListMediaTypes, connection);
            }
        }
        
        /// <summary>
        /// Enables the fast and full media-check boxes only if the connection supports advanced
        /// verification. It then sets the three boxes from the server's default job flags.
        /// </summary>
        private void InitVerificationList(PoINT.Net.IConnection connection) {
            if ((connection != null)) {
                bool isVerificationAvailable = Publisher.Web.Tools.IsAdvancedVerificationSupported(connection);
                this.CheckBoxFastMediaCheck.Enabled = isVerificationAvailable;
                this.CheckBoxFullMediaCheck.Enabled = isVerificationAvailable;
                PoINT.Net.Flags.JobFlags mode = Publisher.Web.Tools.GetDefaultVerificationOptions(connection);
                // Bit 1 drives the verification box, bit 8 the fast check and bit 16 the full
                // check. For example, flags of 9 check verification and fast but not full.
                this.CheckBoxVerification.Checked = ((((int)(mode)) 
                            & 1) 
                            > 0);
                this.CheckBoxFastMediaCheck.Checked = ((((int)(mode)) 
                            & 8) 
                            > 0);
                this.CheckBoxFullMediaCheck.Checked = ((((int)(mode)) 
                            & 16) 
                            > 0);
            }
        }
        
        /// <summary>
        /// Shows the sorter label and box only when the connection reports a sorter bin. It also
        /// clears the box when there is none, because GenerateJob reads only Checked.
        /// </summary>
        private void InitSorterOption(PoINT.Net.IConnection connection) {
            if ((connection != null)) {
                bool isSorter = Publisher.Web.Tools.IsSorterBinAvailable(connection);
                this.LabelUseSorter.Visible = isSorter;
                this.CheckBoxUseSorter.Visible = isSorter;
                if ((isSorter == false)) {
                    this.CheckBoxUseSorter.Checked = false;
                }
            }
        }
        
        /// <summary>
        /// Decides whether a print file can be accepted. .plf and .prn are always accepted. .btw
        /// and the server-listed extensions are accepted only when the first production unit still
        /// has a free advanced-printing licence.
        /// </summary>
        private bool IsPrintExtensionSupported(string printFile) {
            Publisher.Web.CommunicationManager communicationManager = (Application["CommunicationManager"] as Publisher.Web.CommunicationManager);
            bool extensionDefaultSupported = false;
            bool printUnitSupported = false;
            PoINT.Net.IConnection connection = null;
            string extension = System.IO.Path.GetExtension(printFile);
            if (!extension.StartsWith(".")) {
                extension = ("." + extension);
            }
            connection = communicationManager.GetConnectionForSession(Session.SessionID);
            // The case-insensitive check runs before any connection lookup, so these two
            // extensions pass even without a session connection.
            extensionDefaultSupported = ((string.Compare(extension, ".plf", true) == 0) 
                        || (string.Compare(extension, ".prn", true) == 0));
            if (((extensionDefaultSupported == false) 
                        && (connection != null))) {
                // Only the first production unit is examined, since both paths through the loop
                // body break after one pass. A missing LicenseInfo leaves printUnitSupported
                // false.
                PoINT.Net.IProductionUnit[] prodUnitLst = connection.ProductionUnits;
                for (int i = 0; (i < prodUnitLst.Length); i = (i + 1)) {
                    PoINT.Net.IProductionUnit prodUnit = prodUnitLst[i];
                    PoINT.Net.LicenseInfo licenseInfo = prodUnit.LicenseInfo;
                    if ((licenseInfo == null)) {
                        break;
                    }
                    // A free licence means licences minus used licences is above zero; for
                    // example, 3 licences with 3 in use gives 0, so the unit does not count.
                    printUnitSupported = ((licenseInfo.AdvancedPrintingLicences - licenseInfo.UsedAdvancedPrintingLicences) 
                                > 0);
                    break;
                }
            }
            // This second stage runs only when a free licence was found. It accepts .btw first and
            // then any extension from the server list.
            if (((extensionDefaultSupported == false) 
                        && (printUnitSupported && (connection != null)))) {
                extensionDefaultSupported = (string.Compare(extension, ".btw", true) == 0);
                if ((extensionDefaultSupported == false)) {
                    System.Collections.Generic.List<string> suppExtensions = Publisher.Web.Tools.GetSupportedPrintExtensionsFromServer(connection);
                    foreach (string ext in suppExtensions) {
                        extensionDefaultSupported = (string.Compare(extension, ext, true) == 0);
                        if (extensionDefaultSupported) {
                            break;
                        }
                    }
                }
            }
            return extensionDefaultSupported;
        }
        
        /// <summary>
        /// Called at the start of ValidateForm, so a warning from an earlier post stays visible
        /// only if its check fails again.
        /// </summary>
        private void ResetWarnings() {
            this.LabelBadFileSystem.Visible = false;
            this.LabelBadNumberOfJobs.Visible = false;
            this.LabelBadDatFile.Visible = false;
            this.LabelBadImageFile.Visible = false;
            this.LabelBadMediaType.Visible = false;
            this.LabelBadNumberOfJobs.Visible = false;
            this.LabelBadOdbc.Visible = false;
            this.LabelBadOdbcQuery.Visible = false;
            this.LabelBadSerialNumber.Visible = false;
            this.LabelBadSerialNumberNL.Visible = false;
            this.LabelBadStartRecord.Visible = false;
            this.LabelBadStartRecordNL.Visible = false;
            this.LabelUnsupportedPrintFile.Visible = false;
        }
        
        /// <summary>
        /// Fills the merge-data source only for Advanced print jobs. The checked radio button picks
        /// between a data file and an ODBC query, and with neither checked the data type is NotSet.
        /// </summary>
        private void SetLabelData(Publisher.Web.ProductionJob job) {
            if (((job != null) 
                        && (job.PrintType == Publisher.Web.ProductionJobPrintType.Advanced))) {
                if (this.RadioButtonDataFile.Checked) {
                    job.PrintDataOptions.DatFile.Path = this.TextBoxDataFile.Text;
                    job.PrintDataOptions.DatFile.Owner = Publisher.Web.Tools.GetUserNameWithoutDomain(System.Web.HttpContext.Current.User.Identity.Name);
                    // ValidateDataSettings has already ensured this is a non-negative integer when
                    // the data-file option is checked.
                    job.PrintDataOptions.DatFile.StartRecord = int.Parse(this.TextBoxStartRecord.Text);
                    job.PrintDataOptions.DatFile.IncrementRecordNumbers = this.CheckBoxIncrement.Checked;
                    job.PrintDataOptions.DataType = Publisher.Web.PrintDataType.DatFile;
                }
                else {
                    // The ODBC query, user name and password are copied exactly as entered; only
                    // the query was checked for being non-empty.
                    if (this.RadioButtonOdbc.Checked) {
                        job.PrintDataOptions.Odbc.QueryString = this.TextBoxOdbcQuery.Text;
                        job.PrintDataOptions.Odbc.UserName = this.TextBoxOdbcUserName.Text;
                        job.PrintDataOptions.Odbc.Password = this.TextBoxOdbcPassword.Text;
                        job.PrintDataOptions.DataType = Publisher.Web.PrintDataType.Odbc;
                    }
                    else {
                        job.PrintDataOptions.DataType = Publisher.Web.PrintDataType.NotSet;
                    }
                }
            }
        }
        
        /// <summary>
        /// Rebuilds the list from scratch, adding each MediaItem the connection supports, with its
        /// localized name as text and its Id as value. The first item also found in the server's
        /// default media list is preselected.
        /// </summary>
        private static void SetMediaTypeList(System.Web.UI.WebControls.DropDownList dropDownList, PoINT.Net.IConnection connection) {
            dropDownList.Items.Clear();
            PoINT.Net.MediaType[] defaultMediaList = Publisher.Web.Tools.GetDefaultMediaTypeListFromServer(connection);
            bool defSel = false;
            foreach (Publisher.Web.MediaItem mi in Publisher.Web.MediaItem.MediaItemList) {
                if (Publisher.Web.Tools.IsMediaTypeSupported(mi, connection)) {
                    System.Web.UI.WebControls.ListItem listItem = new System.Web.UI.WebControls.ListItem(DataJob.GetMediaTypeName(mi.GetMediaTypeName), mi.Id.ToString());
                    dropDownList.Items.Add(listItem);
                    // defSel ensures that at most one item is preselected, even when several
                    // supported items appear in the default list.
                    if (((defSel == false) 
                                && Publisher.Web.Tools.IsMediaTypeInDefaultList(mi, defaultMediaList))) {
                        listItem.Selected = true;
                        defSel = true;
                    }
                }
            }
            // When nothing is supported, the single placeholder item carries value "-1", which
            // GetSelectedMediaTypeId returns and ValidateRecordingSettings rejects.
            if ((dropDownList.Items.Count == 0)) {
                dropDownList.Items.Add(new System.Web.UI.WebControls.ListItem(Resources.Resource.LabelNoMediaType, "-1"));
            }
        }
        
        /// <summary>
        /// Sets PrintType from the file's extension whenever a print file was entered, even when
        /// the result is NotSet. The path, owner and serial number are stored only when a type was
        /// recognized.
        /// </summary>
        private void SetPrintFile(Publisher.Web.ProductionJob job) {
            if ((job != null)) {
                bool printOk = false;
                string printFile = this.TextBoxPrintFile.Text;
                if (!string.IsNullOrEmpty(printFile)) {
                    job.PrintType = this.GetTypeByExtension(printFile);
                    if ((job.PrintType != Publisher.Web.ProductionJobPrintType.NotSet)) {
                        job.PrintFile = printFile;
                        job.PrintFileOwner = Publisher.Web.Tools.GetUserNameWithoutDomain(System.Web.HttpContext.Current.User.Identity.Name);
                        printOk = true;
                    }
                }
                if ((printOk 
                            && this.CheckBoxSerialNumber.Checked)) {
                    // The job receives the entered value plus one; for example, an entry of 41
                    // gives a serial number of 42.
                    job.SerialNumber = (long.Parse(this.TextBoxSerialNumber.Text) + 1);
                }
            }
        }
        
        /// <summary>
        /// The non-short-circuit &amp;= calls all four validators even after one fails, so every
        /// problem on the form is flagged in a single post.
        /// </summary>
        private bool ValidateForm() {
            bool result = true;
            this.ResetWarnings();
            result &= this.ValidateImageOptions();
            result &= this.ValidateRecordingSettings();
            result &= this.ValidatePrintSettings();
            result &= this.ValidateDataSettings();
            return result;
        }
        
        private bool ValidateImageOptions() {
            bool result = true;
            long mSize;
            // The capacity check needs an image file, plus a hidden-field value that parses as a
            // long.
            if (((!string.IsNullOrEmpty(this.TextBoxImageFile.Text) 
                        && !string.IsNullOrEmpty(this.HiddenFieldMediaCapacity.Value)) 
                        && long.TryParse(this.HiddenFieldMediaCapacity.Value, out mSize))) {
                Publisher.Web.MediaItem selectedMediaType = this.GetSelectedMediaType();
                // The limit is Capacity times 2048. For example, a Capacity of 1000 gives
                // 2,048,000, and any value at or above that fails. A null media type skips the
                // check.
                if (((selectedMediaType != null) 
                            && (mSize >= ((long)((selectedMediaType.Capacity * 2048UL)))))) {
                    this.LabelBadCapacity.Visible = true;
                    result = false;
                }
            }
            // The file-system check only runs if the capacity check passed, so at most one of the
            // two warnings appears per post.
            if ((result 
                        && ((this.CheckBoxISO.Checked == false) 
                        && ((this.CheckBoxJoliet.Checked == false) 
                        && (this.CheckBoxUDF.Checked == false))))) {
                this.LabelBadFileSystem.Visible = true;
                result = false;
            }
            return result;
        }
        
        /// <summary>
        /// Requires a non-empty image path, a copy count, and a real media selection; each failure
        /// shows its own label.
        /// </summary>
        private bool ValidateRecordingSettings() {
            bool result = true;
            if (string.IsNullOrEmpty(this.TextBoxImageFile.Text)) {
                this.LabelBadImageFile.Visible = true;
                result = false;
            }
            int num;
            // Accepts only integers from 1 to 99, so "0", "100" and "abc" are all rejected.
            if (((int.TryParse(this.TextBoxNumberOfCopies.Text, out num) == false) 
                        || ((num < 1) 
                        || (num > 99)))) {
                this.LabelBadNumberOfJobs.Visible = true;
                result = false;
            }
            // Catches both an unparsable selection and the "-1" placeholder that SetMediaTypeList
            // adds when no media is supported.
            if ((this.GetSelectedMediaTypeId() == -1)) {
                this.LabelBadMediaType.Visible = true;
                result = false;
            }
            return result;
        }
        
        /// <summary>
        /// Runs only when a print file was entered; an empty print file is valid and means no
        /// printing.
        /// </summary>
        private bool ValidatePrintSettings() {
            bool result = true;
            if (!string.IsNullOrEmpty(this.TextBoxPrintFile.Text)) {
                // result is still true here, so the extension check always runs.
                result = (result && this.IsPrintExtensionSupported(this.TextBoxPrintFile.Text));
                if ((result == false)) {
                    this.LabelUnsupportedPrintFile.Visible = true;
                }
                if (this.CheckBoxSerialNumber.Checked) {
                    long num;
                    // The serial number must be a non-negative long; SetPrintFile later parses it
                    // again and adds one.
                    if ((long.TryParse(this.TextBoxSerialNumber.Text, out num) == false) 
                                || (num < 0)) {
                        this.LabelBadSerialNumber.Visible = true;
                        this.LabelBadSerialNumberNL.Visible = true;
                        result = false;
                    }
                }
            }
            return result;
        }
        
        /// <summary>
        /// Checks only the data source that is selected. A data file needs a path and a start
        /// record of 0 or more, ODBC needs a query, and with neither selected nothing is checked.
        /// </summary>
        private bool ValidateDataSettings() {
            bool result = true;
            if (this.RadioButtonDataFile.Checked) {
                if (string.IsNullOrEmpty(this.TextBoxDataFile.Text)) {
                    this.LabelBadDatFile.Visible = true;
                    result = false;
                }
                int num;
                if (((int.TryParse(this.TextBoxStartRecord.Text, out num) == false) 
                            || (num < 0))) {
                    this.LabelBadStartRecord.Visible = true;
                    this.LabelBadStartRecordNL.Visible = true;
                    result = false;
                }
            }
            else {
                if (this.RadioButtonOdbc.Checked) {
                    if (string.IsNullOrEmpty(this.TextBoxOdbcQuery.Text)) {
                        this.LabelBadOdbc.Visible = true;
                        this.LabelBadOdbcQuery.Visible = true;
                        result = false;
                    }
                }
            }
            return result;
        }
    }
}
