/*
 * Builds and renders the DataJob page, a form for a recording job: image path, volume name and
 * file systems, media type, copies, verification, output bin, print file, merge-data source and
 * serial numbers. FrameworkInitialize first points the page at the shared string resource, then
 * __BuildControlTree sets the master page and culture and registers __BuildControlContent1 as the
 * template for ContentPlaceHolder1. When that template is instantiated, each __BuildControl method
 * creates one control and stores it in the page field of the same name. At render time
 * __RenderContent1 writes the markup and client script, places the six top-level children by index
 * and splices control ClientIDs into the script.
 */
namespace ASP {
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;


    /// <summary>
    /// The page class for ~/DataJob.aspx. It inherits the page fields and RecordButton_Click from
    /// DataJob and adds only control construction, rendering and setup. IHttpHandler is listed so
    /// the runtime can hand requests straight to it, and ProcessRequest just forwards to the
    /// inherited page pipeline.
    /// </summary>
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class datajob_aspx : global::ASP.DataJob, System.Web.IHttpHandler {

        /// <summary>
        /// These three statics are shared by every instance and filled once, on the first
        /// construction. Requests after that reuse the string resource and the dependency list.
        /// </summary>
        private static bool @__initialized;

        /// <summary>
        /// Holds whatever ReadStringResource returned on the first construction.
        /// FrameworkInitialize passes it to SetStringResourcePointer on every request, and all four
        /// WriteUTF8ResourceString calls in __RenderContent1 read their script text from it by
        /// offset and length.
        /// </summary>
        private static object @__stringResource;

        /// <summary>
        /// The wrapped form of the four dependency paths, built once in the constructor.
        /// FrameworkInitialize attaches it to each new page instance through
        /// AddWrappedFileDependencies.
        /// </summary>
        private static object @__fileDependencies;

        /// <summary>
        /// Runs for every request, because each request gets a new page object. Only the first
        /// construction pays for reading the resource and wrapping the dependency list. Every
        /// construction sets the virtual path and the script timeout.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public datajob_aspx() {
            string[] dependencies;
            // The page's own app-relative path, the same string as the first entry of the
            // dependency list built below.
            this.AppRelativeVirtualPath = "~/DataJob.aspx";
            // The check and the set are not locked. Two first requests at the same time may both
            // fill the statics, and each writes an equivalent value.
            if ((datajob_aspx.@__initialized == false)) {
                // Read before the dependency list is built and before the flag is set, so the
                // resource is in place by the time any instance reaches FrameworkInitialize on
                // this thread.
                datajob_aspx.@__stringResource = this.ReadStringResource();
                // Four paths: the page markup, the master page, the master's code file and this
                // page's code file.
                dependencies = new string[] {
                        "~/DataJob.aspx",
                        "~/ContentPage.master",
                        "~/ContentPage.master.cs",
                        "~/DataJob.aspx.cs"};
                // The dependency list includes the master page and both code-behind files, so
                // changing any of them invalidates the compiled page.
                datajob_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                // Set only after both statics are assigned, so a construction that sees true on
                // the same thread finds the resource and the dependency list already filled.
                datajob_aspx.@__initialized = true;
            }
            // ScriptTimeout is in seconds, so 30000000 is roughly 347 days. It lets a long request
            // started by this page run without being cut off by the timeout.
            Server.ScriptTimeout = 30000000;
        }

        /// <summary>
        /// Builds the page title label, child 0 of the content template, which __RenderContent1
        /// writes inside the h2. Like every builder here, it stores the new control in the matching
        /// page field first, so the inherited page code and the render method reach it by name and
        /// not through the control tree.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label @__BuildControlLabel11() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.Label11 = @__ctrl;
            // TemplateControl is set only on the six direct children of the content template:
            // Label11, Label12, Panel1, Label9, RecordButton and HiddenFieldMediaCapacity. The
            // controls nested inside Panel1 do not set it.
            @__ctrl.TemplateControl = this;
            // ApplyStyleSheetSkin applies any stylesheet-theme skin before the explicit properties
            // below, so the ID, CSS class and text set after it take precedence over skin values.
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "Label11";
            @__ctrl.CssClass = "BodyHeader";
            // The text is looked up in the global "Resource" resources for the current UI culture.
            // Convert.ToString turns a null result, such as a missing key, into an empty string,
            // so a missing entry shows a blank label and does not throw.
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelDataJobTitle"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// Builds the subtitle label, child 1 of the content template, which __RenderContent1
        /// writes inside the h3 below the title.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label @__BuildControlLabel12() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.Label12 = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "Label12";
            @__ctrl.CssClass = "BodyHeader";
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelDataJobSubtitle"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// Heading of the recording path section, the first control inside Panel1. Because it is
        /// nested in the panel and not a direct template child, it gets no TemplateControl.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label @__BuildControlLabel4() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.Label4 = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "Label4";
            @__ctrl.CssClass = "BodyHeader";
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelSectionRecordingPath"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// Error label for a bad image path. It sits directly above TextBoxImageFile together with
        /// LabelBadCapacity, so both path-related errors appear in the same spot.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label @__BuildControlLabelBadImageFile() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.LabelBadImageFile = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            // BadLabel is used by four error labels: bad image file, bad capacity, unsupported
            // print file and bad data file. The other error labels use a red ForeColor.
            @__ctrl.ID = "LabelBadImageFile";
            @__ctrl.CssClass = "BadLabel";
            // Error labels start hidden, and the base class shows the one that matches a failed
            // check. Their text is set when they are built, so it follows the request culture.
            @__ctrl.Visible = false;
            System.Web.UI.IParserAccessor @__parser;
            @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            // The <br /> child puts a line break before the label's text when the label is shown.
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br />"));
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "ErrorInvalidImagePath"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// Error label with the ErrorImageDataTooLarge text, placed between LabelBadImageFile and
        /// the image path box. It starts hidden and has the same BadLabel class and leading &lt;br
        /// /&gt; as the other path errors.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label @__BuildControlLabelBadCapacity() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.LabelBadCapacity = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "LabelBadCapacity";
            @__ctrl.CssClass = "BadLabel";
            @__ctrl.Visible = false;
            System.Web.UI.IParserAccessor @__parser;
            @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br />"));
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "ErrorImageDataTooLarge"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// Text box for the recording path. The client script reads its value by ClientID both in
        /// the Browse handler and in the folder-size lookup that is compared against the media
        /// capacity.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.TextBox @__BuildControlTextBoxImageFile() {
            System.Web.UI.WebControls.TextBox @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.TextBox();
            this.TextBoxImageFile = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TextBoxImageFile";
            @__ctrl.CssClass = "FileTextBox";
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("onchange", "javascript: TextBox_OnTextChanged ()");
            return @__ctrl;
        }

        /// <summary>
        /// Heading of the image options section, the second div in Panel1, which holds the volume
        /// name and file system choices.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label @__BuildControlLabel1() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.Label1 = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "Label1";
            @__ctrl.CssClass = "BodyHeader";
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelSectionImageOptions"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// Caption for the volume name box. It uses the ImageOptions class, as LabelBadFileSystem
        /// does.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label @__BuildControlLabel3() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.Label3 = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "Label3";
            @__ctrl.CssClass = "ImageOptions";
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelVolumeName"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// Volume name input. No default text is set here, so a fresh form posts an empty volume
        /// name unless the user types one.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.TextBox @__BuildControlTextBoxVolumeName() {
            System.Web.UI.WebControls.TextBox @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.TextBox();
            this.TextBoxVolumeName = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TextBoxVolumeName";
            @__ctrl.CssClass = "FileTextBox";
            return @__ctrl;
        }

        /// <summary>
        /// Error label for the file system choice. Unlike the BadLabel labels it has no leading
        /// &lt;br /&gt; child. Panel1 writes a literal &lt;br /&gt; after it, and that break is
        /// rendered even while the label is hidden.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label @__BuildControlLabelBadFileSystem() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.LabelBadFileSystem = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "LabelBadFileSystem";
            @__ctrl.CssClass = "ImageOptions";
            @__ctrl.ForeColor = System.Drawing.Color.Red;
            @__ctrl.Visible = false;
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "ErrorInvalidFileSystemSelection"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// Caption above the three file system check boxes. It uses its own ImageOptionsFS class.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label @__BuildControlLabel2() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.Label2 = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "Label2";
            @__ctrl.CssClass = "ImageOptionsFS";
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelFileSystems"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// First of three independent file system check boxes. Since they are not grouped, any
        /// combination can be posted, including none, which is the kind of choice
        /// LabelBadFileSystem is there to report. FileSystems is a [Flags] enum with three bits, so
        /// a combination such as ISO plus UDF could be held as 0x1 | 0x4 = 5.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.CheckBox @__BuildControlCheckBoxISO() {
            System.Web.UI.WebControls.CheckBox @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.CheckBox();
            this.CheckBoxISO = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "CheckBoxISO";
            @__ctrl.CssClass = "ImageOptionsCheck";
            // The label text of the three file-system check boxes is fixed and not localized. UDF
            // starts checked, so a fresh form always has at least one file system selected.
            @__ctrl.Text = "ISO1996";
            return @__ctrl;
        }

        /// <summary>
        /// Joliet check box. It starts unchecked, like the ISO one.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.CheckBox @__BuildControlCheckBoxJoliet() {
            System.Web.UI.WebControls.CheckBox @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.CheckBox();
            this.CheckBoxJoliet = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "CheckBoxJoliet";
            @__ctrl.CssClass = "ImageOptionsCheck";
            @__ctrl.Text = "Joliet";
            return @__ctrl;
        }

        /// <summary>
        /// UDF check box. It is the only file system box with a default check.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.CheckBox @__BuildControlCheckBoxUDF() {
            System.Web.UI.WebControls.CheckBox @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.CheckBox();
            this.CheckBoxUDF = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "CheckBoxUDF";
            @__ctrl.CssClass = "ImageOptionsCheck";
            @__ctrl.Text = "UDF";
            @__ctrl.Checked = true;
            return @__ctrl;
        }

        /// <summary>
        /// Heading of the recording options table, covering media type, copies, verification and
        /// output bin.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label @__BuildControlLabel5() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.Label5 = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "Label5";
            @__ctrl.CssClass = "BodyHeader";
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelSectionRecordingOptions"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// Error label for the media type, placed in a two-column row of its own above the media
        /// row. Its text is the ErrorBadMediaType resource.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label @__BuildControlLabelBadMediaType() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.LabelBadMediaType = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "LabelBadMediaType";
            @__ctrl.ForeColor = System.Drawing.Color.Red;
            @__ctrl.Visible = false;
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "ErrorBadMediaType"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// Caption cell for the media type drop-down list.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label @__BuildControlLabel16() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.Label16 = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "Label16";
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelMediaType"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// The builder adds no list items, so the choices the drop-down list shows must be filled
        /// in at run time. MediaItem.MediaItemList holds ten media, each with an Id equal to its
        /// index, for example Id 2 for DVD_R_4_7GB with 2298496 sectors.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.DropDownList @__BuildControlDropDownListMediaTypes() {
            System.Web.UI.WebControls.DropDownList @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.DropDownList();
            this.DropDownListMediaTypes = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "DropDownListMediaTypes";
            // Changing the media type posts the page back. The base class can then refresh the
            // media capacity before the next render.
            @__ctrl.AutoPostBack = true;
            return @__ctrl;
        }

        /// <summary>
        /// Error label for the copy count, in its own two-column row above the copies row.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label @__BuildControlLabelBadNumberOfJobs() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.LabelBadNumberOfJobs = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "LabelBadNumberOfJobs";
            @__ctrl.ForeColor = System.Drawing.Color.Red;
            @__ctrl.Visible = false;
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "ErrorBadNumberOfJobs"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// Caption cell for the number of copies.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label @__BuildControlLabel15() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.Label15 = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "Label15";
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelNumberOfCopies"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// Plain single-line text box. No numeric mode or range is set here, so any text can be
        /// posted and has to be checked by code that reads it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.TextBox @__BuildControlTextBoxNumberOfCopies() {
            System.Web.UI.WebControls.TextBox @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.TextBox();
            this.TextBoxNumberOfCopies = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TextBoxNumberOfCopies";
            // Default copy count 1. The base class rejects bad values using LabelBadNumberOfJobs.
            @__ctrl.Text = "1";
            return @__ctrl;
        }

        /// <summary>
        /// Error label for the verification options, in a two-column row above the verification
        /// check boxes.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label @__BuildControlLabelBadVerificationMode() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.LabelBadVerificationMode = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "LabelBadVerificationMode";
            @__ctrl.ForeColor = System.Drawing.Color.Red;
            @__ctrl.Visible = false;
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "ErrorBadVerificationMode"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// Caption for the verification row. Its cell uses the VerificationLabel class from the
        /// table markup in Panel1.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label @__BuildControlLabel14() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.Label14 = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "Label14";
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelVerification"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// First of three independent verification check boxes, with the LabelCompareDisc text.
        /// Together they allow eight on/off combinations. ProductionJobVerificationMode is a
        /// [Flags] enum with three bits, so all three checked could be held as 0x1 | 0x2 | 0x4 = 7.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.CheckBox @__BuildControlCheckBoxVerification() {
            System.Web.UI.WebControls.CheckBox @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.CheckBox();
            this.CheckBoxVerification = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "CheckBoxVerification";
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelCompareDisc"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// Fast media check box. It starts unchecked, like the other two verification boxes.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.CheckBox @__BuildControlCheckBoxFastMediaCheck() {
            System.Web.UI.WebControls.CheckBox @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.CheckBox();
            this.CheckBoxFastMediaCheck = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "CheckBoxFastMediaCheck";
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelFastMediaCheck"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// Full media check box. Nothing on this page stops it being checked together with the fast
        /// check.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.CheckBox @__BuildControlCheckBoxFullMediaCheck() {
            System.Web.UI.WebControls.CheckBox @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.CheckBox();
            this.CheckBoxFullMediaCheck = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "CheckBoxFullMediaCheck";
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelFullMediaCheck"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// Caption for the output bin row. Its text comes from the LabelOutputBin key, although the
        /// field is named LabelUseSorter.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label @__BuildControlLabelUseSorter() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.LabelUseSorter = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "LabelUseSorter";
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelOutputBin"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// Unchecked by default. ProductionJobBinType has exactly two values, Default and Sorter,
        /// which matches the two states of this box.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.CheckBox @__BuildControlCheckBoxUseSorter() {
            System.Web.UI.WebControls.CheckBox @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.CheckBox();
            this.CheckBoxUseSorter = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "CheckBoxUseSorter";
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelUseSorter"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// Heading of the print file section, the fourth div in Panel1.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label @__BuildControlLabel6() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.Label6 = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "Label6";
            @__ctrl.CssClass = "BodyHeader";
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelSectionPrintFile"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// Error label for the print file, shown above TextBoxPrintFile. Its text key is
        /// ErrorUnsupportedPrintExtension.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label @__BuildControlLabelUnsupportedPrintFile() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.LabelUnsupportedPrintFile = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "LabelUnsupportedPrintFile";
            @__ctrl.CssClass = "BadLabel";
            @__ctrl.Visible = false;
            System.Web.UI.IParserAccessor @__parser;
            @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br />"));
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "ErrorUnsupportedPrintExtension"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// Print file path box. Unlike TextBoxImageFile it has no onchange attribute, so editing it
        /// runs no script until the page is posted.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.TextBox @__BuildControlTextBoxPrintFile() {
            System.Web.UI.WebControls.TextBox @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.TextBox();
            this.TextBoxPrintFile = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TextBoxPrintFile";
            @__ctrl.CssClass = "FileTextBox";
            return @__ctrl;
        }

        /// <summary>
        /// Heading of the data source section, which holds the three data-source radio buttons and
        /// their input groups.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label @__BuildControlLabel7() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.Label7 = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "Label7";
            @__ctrl.CssClass = "BodyHeader";
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelSectionDataSource"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.RadioButton @__BuildControlRadioButtonNoData() {
            System.Web.UI.WebControls.RadioButton @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.RadioButton();
            this.RadioButtonNoData = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            // The three data-source radios share GroupName "DataSource", so only one can be
            // checked. NoData starts checked, so the first render matches the DM_NONE state in the
            // script.
            @__ctrl.GroupName = "DataSource";
            @__ctrl.Checked = true;
            @__ctrl.ID = "RadioButtonNoData";
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("OnClick", "RadioButtonNoData_CheckedChanged ()");
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelDataChoiseNoDataSource"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// Radio button for merge data from a data file. When it is checked, the script enables the
        /// data file box, its browse button and the start-record controls.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.RadioButton @__BuildControlRadioButtonDataFile() {
            System.Web.UI.WebControls.RadioButton @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.RadioButton();
            this.RadioButtonDataFile = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.GroupName = "DataSource";
            @__ctrl.ID = "RadioButtonDataFile";
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("OnClick", "RadioButtonDataFile_CheckedChanged ()");
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelDataChoiseDataFile"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// Error label for the data file, placed between the DataFile radio button and
        /// TextBoxDataFile. It has the same BadLabel class and leading &lt;br /&gt; as the path
        /// errors.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label @__BuildControlLabelBadDatFile() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.LabelBadDatFile = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "LabelBadDatFile";
            @__ctrl.CssClass = "BadLabel";
            @__ctrl.Visible = false;
            System.Web.UI.IParserAccessor @__parser;
            @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br />"));
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "ErrorInvalidDataFile"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// Data file path box. The Browse handler fills it for case 3, and the script enables it
        /// only in DM_DAT mode.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.TextBox @__BuildControlTextBoxDataFile() {
            System.Web.UI.WebControls.TextBox @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.TextBox();
            this.TextBoxDataFile = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TextBoxDataFile";
            @__ctrl.CssClass = "FileTextBox";
            return @__ctrl;
        }

        /// <summary>
        /// Caption for the start record box. The script toggles it by ClientID together with the
        /// box, so the caption greys out with its input.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label @__BuildControlLabelRecordNumber() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.LabelRecordNumber = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "LabelRecordNumber";
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelDataSelectStartRecord"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// Error text for the start record. It has no leading break; its line break comes from the
        /// separate LabelBadStartRecordNL below it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label @__BuildControlLabelBadStartRecord() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.LabelBadStartRecord = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "LabelBadStartRecord";
            @__ctrl.ForeColor = System.Drawing.Color.Red;
            @__ctrl.Visible = false;
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "ErrorBadNumber"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// Has only the &lt;br /&gt; literal and no text of its own, so when it is made visible it
        /// adds just a line break after LabelBadStartRecord. Both labels start hidden and have to
        /// be shown together.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label @__BuildControlLabelBadStartRecordNL() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.LabelBadStartRecordNL = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "LabelBadStartRecordNL";
            @__ctrl.Visible = false;
            System.Web.UI.IParserAccessor @__parser;
            @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br />"));
            return @__ctrl;
        }

        /// <summary>
        /// Start record input for the data file source. It is enabled only in DM_DAT mode.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.TextBox @__BuildControlTextBoxStartRecord() {
            System.Web.UI.WebControls.TextBox @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.TextBox();
            this.TextBoxStartRecord = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TextBoxStartRecord";
            @__ctrl.CssClass = "TextBoxStartRecord";
            // The start record and serial number boxes both start at "0". Each has its own error
            // label for input it cannot take.
            @__ctrl.Text = "0";
            return @__ctrl;
        }

        /// <summary>
        /// Starts unchecked. The script enables it only in DM_DAT mode, together with the start
        /// record box.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.CheckBox @__BuildControlCheckBoxIncrement() {
            System.Web.UI.WebControls.CheckBox @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.CheckBox();
            this.CheckBoxIncrement = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "CheckBoxIncrement";
            @__ctrl.CssClass = "CheckBoxIncrement";
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelDataIncrementRecordNumbers"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// Radio button for merge data from an ODBC source. It enables the query, user name and
        /// password rows.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.RadioButton @__BuildControlRadioButtonOdbc() {
            System.Web.UI.WebControls.RadioButton @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.RadioButton();
            this.RadioButtonOdbc = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.GroupName = "DataSource";
            @__ctrl.ID = "RadioButtonOdbc";
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("OnClick", "RadioButtonOdbc_CheckedChanged ()");
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelDataChoiseDatabase"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// Error label for the ODBC source, written right after the Odbc radio button. It uses a
        /// red ForeColor and also carries the &lt;br /&gt; literal.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label @__BuildControlLabelBadOdbc() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.LabelBadOdbc = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "LabelBadOdbc";
            @__ctrl.ForeColor = System.Drawing.Color.Red;
            @__ctrl.Visible = false;
            System.Web.UI.IParserAccessor @__parser;
            @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br />"));
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "ErrorDataSourceBadODBC"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// Error label for the query, in the first row of the DatabaseTable, spanning both columns.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label @__BuildControlLabelBadOdbcQuery() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.LabelBadOdbcQuery = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "LabelBadOdbcQuery";
            @__ctrl.ForeColor = System.Drawing.Color.Red;
            @__ctrl.Visible = false;
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "ErrorDataSourceBadQuery"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// Caption for the query box. The script toggles it by ClientID in DM_ODBC mode.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label @__BuildControlLabelOdbcQuery() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.LabelOdbcQuery = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "LabelOdbcQuery";
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelDataSourceQuery"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// Query input. It is a single-line box, since no TextMode is set, so the query has to fit
        /// on one line.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.TextBox @__BuildControlTextBoxOdbcQuery() {
            System.Web.UI.WebControls.TextBox @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.TextBox();
            this.TextBoxOdbcQuery = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TextBoxOdbcQuery";
            return @__ctrl;
        }

        /// <summary>
        /// Caption for the ODBC user name, toggled with its box in DM_ODBC mode.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label @__BuildControlLabelOdbcUserName() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.LabelOdbcUserName = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "LabelOdbcUserName";
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelUsername"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// User name input. Unlike the password box it keeps its value across postbacks through
        /// normal post data.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.TextBox @__BuildControlTextBoxOdbcUserName() {
            System.Web.UI.WebControls.TextBox @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.TextBox();
            this.TextBoxOdbcUserName = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TextBoxOdbcUserName";
            return @__ctrl;
        }

        /// <summary>
        /// Caption for the ODBC password, toggled with its box in DM_ODBC mode.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label @__BuildControlLabelOdbcPassword() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.LabelOdbcPassword = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "LabelOdbcPassword";
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelPassword"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.TextBox @__BuildControlTextBoxOdbcPassword() {
            System.Web.UI.WebControls.TextBox @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.TextBox();
            this.TextBoxOdbcPassword = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TextBoxOdbcPassword";
            // Password mode does not echo the value back after a postback, so the password has to
            // be entered again after every round-trip, including a media type change.
            @__ctrl.TextMode = System.Web.UI.WebControls.TextBoxMode.Password;
            return @__ctrl;
        }

        /// <summary>
        /// Heading of the data options section, the last div in Panel1, which holds the serial
        /// number controls.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label @__BuildControlLabel8() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.Label8 = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "Label8";
            @__ctrl.CssClass = "BodyHeader";
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelSectionDataOptions"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// Serial number switch. The script enables it for any data mode except DM_NONE, so with
        /// the default NoData choice it starts disabled.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.CheckBox @__BuildControlCheckBoxSerialNumber() {
            System.Web.UI.WebControls.CheckBox @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.CheckBox();
            this.CheckBoxSerialNumber = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "CheckBoxSerialNumber";
            @__ctrl.CssClass = "CheckBoxSerialNumber";
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelDataSerialNumber"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// Error text for the serial number. Like the start record error, it gets its line break
        /// from a separate NL label.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label @__BuildControlLabelBadSerialNumber() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.LabelBadSerialNumber = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "LabelBadSerialNumber";
            @__ctrl.ForeColor = System.Drawing.Color.Red;
            @__ctrl.Visible = false;
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "ErrorBadSerialNumber"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// Line-break companion to LabelBadSerialNumber, with no text of its own. It has to be
        /// shown along with that label to keep the layout.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label @__BuildControlLabelBadSerialNumberNL() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.LabelBadSerialNumberNL = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "LabelBadSerialNumberNL";
            @__ctrl.Visible = false;
            System.Web.UI.IParserAccessor @__parser;
            @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br />"));
            return @__ctrl;
        }

        /// <summary>
        /// Serial number start value. It defaults to "0" and is enabled only outside DM_NONE.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.TextBox @__BuildControlTextBoxSerialNumber() {
            System.Web.UI.WebControls.TextBox @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.TextBox();
            this.TextBoxSerialNumber = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "TextBoxSerialNumber";
            @__ctrl.CssClass = "TextBoxSerialNumber";
            @__ctrl.Text = "0";
            return @__ctrl;
        }

        /// <summary>
        /// Caption written after the serial number box. Its ClientID is the last EnableControl
        /// target in the script, so it greys out with the serial controls.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label @__BuildControlLabel13() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.Label13 = @__ctrl;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "Label13";
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelDataSerialNumberStartValue"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// Builds the scrolling option panel, child 2 of the content template. The panel has no
        /// render delegate, so its children render in the order added here, and the literal markup
        /// between them forms six div sections: recording path, image options, recording options,
        /// print file, data source and data options.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Panel @__BuildControlPanel1() {
            System.Web.UI.WebControls.Panel @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Panel();
            this.Panel1 = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.CssClass = "ImageBody";
            @__ctrl.ID = "Panel1";
            // Scroll bars are set to Auto, so the option panel scrolls inside its fixed area
            // rather than making the page longer.
            @__ctrl.ScrollBars = System.Web.UI.WebControls.ScrollBars.Auto;
            System.Web.UI.IParserAccessor @__parser;
            @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n    <div class=\"ImageSection\">\r\n        "));
            System.Web.UI.WebControls.Label @__ctrl1;
            // Recording path section: heading, the two hidden path errors, the path box and its
            // browse button.
            @__ctrl1 = this.__BuildControlLabel4();
            @__parser.AddParsedSubObject(@__ctrl1);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br />\r\n        <hr />\r\n        \r\n        "));
            System.Web.UI.WebControls.Label @__ctrl2;
            @__ctrl2 = this.__BuildControlLabelBadImageFile();
            @__parser.AddParsedSubObject(@__ctrl2);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n        "));
            System.Web.UI.WebControls.Label @__ctrl3;
            @__ctrl3 = this.__BuildControlLabelBadCapacity();
            @__parser.AddParsedSubObject(@__ctrl3);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n        "));
            System.Web.UI.WebControls.TextBox @__ctrl4;
            @__ctrl4 = this.__BuildControlTextBoxImageFile();
            @__parser.AddParsedSubObject(@__ctrl4);
            // The "..." browse buttons are plain HTML inputs and not server controls. Their ids
            // are the fixed strings the script passes to EnableControl.
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n        <input type=\"button\" value=\"...\" id=\"ButtonImageFile\" onclick=\"Browse(1)\" /><br />\r\n    </div>\r\n    \r\n    <div class=\"RecordingOptionsSection\">\r\n        "));
            // Image options section: heading, volume name, the file system error and the three
            // file system check boxes, each followed by a literal line break.
            System.Web.UI.WebControls.Label @__ctrl5;
            @__ctrl5 = this.__BuildControlLabel1();
            @__parser.AddParsedSubObject(@__ctrl5);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br />\r\n        <hr /> \r\n        \r\n        "));
            System.Web.UI.WebControls.Label @__ctrl6;
            @__ctrl6 = this.__BuildControlLabel3();
            @__parser.AddParsedSubObject(@__ctrl6);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br />\r\n        "));
            System.Web.UI.WebControls.TextBox @__ctrl7;
            @__ctrl7 = this.__BuildControlTextBoxVolumeName();
            @__parser.AddParsedSubObject(@__ctrl7);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br />\r\n        \r\n        "));
            System.Web.UI.WebControls.Label @__ctrl8;
            @__ctrl8 = this.__BuildControlLabelBadFileSystem();
            @__parser.AddParsedSubObject(@__ctrl8);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br />\r\n        "));
            System.Web.UI.WebControls.Label @__ctrl9;
            @__ctrl9 = this.__BuildControlLabel2();
            @__parser.AddParsedSubObject(@__ctrl9);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br />\r\n        "));
            System.Web.UI.WebControls.CheckBox @__ctrl10;
            @__ctrl10 = this.__BuildControlCheckBoxISO();
            @__parser.AddParsedSubObject(@__ctrl10);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br />\r\n        "));
            System.Web.UI.WebControls.CheckBox @__ctrl11;
            @__ctrl11 = this.__BuildControlCheckBoxJoliet();
            @__parser.AddParsedSubObject(@__ctrl11);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br />\r\n        "));
            System.Web.UI.WebControls.CheckBox @__ctrl12;
            @__ctrl12 = this.__BuildControlCheckBoxUDF();
            @__parser.AddParsedSubObject(@__ctrl12);
            // Recording options section. From here the controls are laid out in the
            // RecordingOptionsTable, with each error label in its own two-column row above the row
            // it reports on.
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n    </div>\r\n    \r\n    <div class=\"RecordingOptionsSection\">\r\n        "));
            System.Web.UI.WebControls.Label @__ctrl13;
            @__ctrl13 = this.__BuildControlLabel5();
            @__parser.AddParsedSubObject(@__ctrl13);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br />\r\n        <hr />\r\n        <table class=\"RecordingOptionsTable\">\r\n        <tr>\r\n            <td colspan=\"2\">\r\n                "));
            System.Web.UI.WebControls.Label @__ctrl14;
            @__ctrl14 = this.__BuildControlLabelBadMediaType();
            @__parser.AddParsedSubObject(@__ctrl14);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n            </td>\r\n        </tr>\r\n        <tr>\r\n            <td>"));
            System.Web.UI.WebControls.Label @__ctrl15;
            @__ctrl15 = this.__BuildControlLabel16();
            @__parser.AddParsedSubObject(@__ctrl15);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("</td>\r\n            <td>"));
            System.Web.UI.WebControls.DropDownList @__ctrl16;
            @__ctrl16 = this.__BuildControlDropDownListMediaTypes();
            @__parser.AddParsedSubObject(@__ctrl16);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("</td>\r\n        </tr>\r\n        <tr>\r\n            <td colspan=\"2\">\r\n                "));
            System.Web.UI.WebControls.Label @__ctrl17;
            @__ctrl17 = this.__BuildControlLabelBadNumberOfJobs();
            @__parser.AddParsedSubObject(@__ctrl17);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n            </td>\r\n        </tr>\r\n        <tr>\r\n            <td>"));
            System.Web.UI.WebControls.Label @__ctrl18;
            @__ctrl18 = this.__BuildControlLabel15();
            @__parser.AddParsedSubObject(@__ctrl18);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("</td>\r\n            <td>"));
            System.Web.UI.WebControls.TextBox @__ctrl19;
            @__ctrl19 = this.__BuildControlTextBoxNumberOfCopies();
            @__parser.AddParsedSubObject(@__ctrl19);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("</td>\r\n        </tr>\r\n        <tr>\r\n            <td colspan=\"2\">\r\n                "));
            System.Web.UI.WebControls.Label @__ctrl20;
            @__ctrl20 = this.__BuildControlLabelBadVerificationMode();
            @__parser.AddParsedSubObject(@__ctrl20);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n            </td>\r\n        </tr>\r\n        <tr>\r\n            <td class=\"VerificationLabel\">"));
            System.Web.UI.WebControls.Label @__ctrl21;
            @__ctrl21 = this.__BuildControlLabel14();
            @__parser.AddParsedSubObject(@__ctrl21);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("</td>\r\n            <td> \r\n                "));
            System.Web.UI.WebControls.CheckBox @__ctrl22;
            @__ctrl22 = this.__BuildControlCheckBoxVerification();
            @__parser.AddParsedSubObject(@__ctrl22);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br />\r\n                "));
            System.Web.UI.WebControls.CheckBox @__ctrl23;
            @__ctrl23 = this.__BuildControlCheckBoxFastMediaCheck();
            @__parser.AddParsedSubObject(@__ctrl23);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br />\r\n                "));
            System.Web.UI.WebControls.CheckBox @__ctrl24;
            @__ctrl24 = this.__BuildControlCheckBoxFullMediaCheck();
            @__parser.AddParsedSubObject(@__ctrl24);
            // After the verification row comes the output bin row, which closes the table and the
            // recording options section.
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n            </td>\r\n        </tr>   \r\n        <tr>\r\n            <td>"));
            System.Web.UI.WebControls.Label @__ctrl25;
            @__ctrl25 = this.__BuildControlLabelUseSorter();
            @__parser.AddParsedSubObject(@__ctrl25);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("</td>\r\n            <td> \r\n                "));
            System.Web.UI.WebControls.CheckBox @__ctrl26;
            @__ctrl26 = this.__BuildControlCheckBoxUseSorter();
            @__parser.AddParsedSubObject(@__ctrl26);
            // Print file section: heading, unsupported file error, the path box and a browse
            // button that calls Browse(2).
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br /> \r\n            </td>\r\n        </tr>       \r\n        </table>\r\n    </div>\r\n    \r\n    <div class=\"PrintSection\">\r\n        "));
            System.Web.UI.WebControls.Label @__ctrl27;
            @__ctrl27 = this.__BuildControlLabel6();
            @__parser.AddParsedSubObject(@__ctrl27);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br />\r\n        <hr />\r\n        "));
            System.Web.UI.WebControls.Label @__ctrl28;
            @__ctrl28 = this.__BuildControlLabelUnsupportedPrintFile();
            @__parser.AddParsedSubObject(@__ctrl28);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n        "));
            System.Web.UI.WebControls.TextBox @__ctrl29;
            @__ctrl29 = this.__BuildControlTextBoxPrintFile();
            @__parser.AddParsedSubObject(@__ctrl29);
            // The data source section opens here. Its three radio buttons each precede the inputs
            // they control in the script.
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n        <input type=\"button\" value=\"...\" id=\"ButtonPrintFile\" onclick=\"Browse(2)\" />\r\n    </div>\r\n    \r\n    <div class=\"DataSourceSection\">\r\n        "));
            System.Web.UI.WebControls.Label @__ctrl30;
            @__ctrl30 = this.__BuildControlLabel7();
            @__parser.AddParsedSubObject(@__ctrl30);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br />\r\n        <hr />\r\n        \r\n        "));
            System.Web.UI.WebControls.RadioButton @__ctrl31;
            @__ctrl31 = this.__BuildControlRadioButtonNoData();
            @__parser.AddParsedSubObject(@__ctrl31);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br />\r\n        "));
            System.Web.UI.WebControls.RadioButton @__ctrl32;
            @__ctrl32 = this.__BuildControlRadioButtonDataFile();
            @__parser.AddParsedSubObject(@__ctrl32);
            // The DataFile group: error label, path box, a browse button that calls Browse(3),
            // then a DataOptionsContent div with the start record controls.
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n        \r\n            <br />"));
            System.Web.UI.WebControls.Label @__ctrl33;
            @__ctrl33 = this.__BuildControlLabelBadDatFile();
            @__parser.AddParsedSubObject(@__ctrl33);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n            "));
            System.Web.UI.WebControls.TextBox @__ctrl34;
            @__ctrl34 = this.__BuildControlTextBoxDataFile();
            @__parser.AddParsedSubObject(@__ctrl34);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n            <input type=\"button\" value=\"...\" id=\"ButtonDataFile\" onclick=\"Browse(3)\" /><br /><br />\r\n            \r\n            <div class=\"DataOptionsContent\">\r\n                "));
            System.Web.UI.WebControls.Label @__ctrl35;
            @__ctrl35 = this.__BuildControlLabelRecordNumber();
            @__parser.AddParsedSubObject(@__ctrl35);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br />\r\n                "));
            System.Web.UI.WebControls.Label @__ctrl36;
            @__ctrl36 = this.__BuildControlLabelBadStartRecord();
            @__parser.AddParsedSubObject(@__ctrl36);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n                "));
            System.Web.UI.WebControls.Label @__ctrl37;
            @__ctrl37 = this.__BuildControlLabelBadStartRecordNL();
            @__parser.AddParsedSubObject(@__ctrl37);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n                "));
            System.Web.UI.WebControls.TextBox @__ctrl38;
            @__ctrl38 = this.__BuildControlTextBoxStartRecord();
            @__parser.AddParsedSubObject(@__ctrl38);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br />\r\n                "));
            System.Web.UI.WebControls.CheckBox @__ctrl39;
            @__ctrl39 = this.__BuildControlCheckBoxIncrement();
            @__parser.AddParsedSubObject(@__ctrl39);
            // The ODBC group: radio button, error label, then the DatabaseTable with query, user
            // name and password rows.
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br /><br />\r\n            </div>\r\n        \r\n        "));
            System.Web.UI.WebControls.RadioButton @__ctrl40;
            @__ctrl40 = this.__BuildControlRadioButtonOdbc();
            @__parser.AddParsedSubObject(@__ctrl40);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n        \r\n            "));
            System.Web.UI.WebControls.Label @__ctrl41;
            @__ctrl41 = this.__BuildControlLabelBadOdbc();
            @__parser.AddParsedSubObject(@__ctrl41);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n    \r\n            <table class=\"DatabaseTable\">\r\n            <tr>\r\n                <td colspan=\"2\">\r\n                    "));
            System.Web.UI.WebControls.Label @__ctrl42;
            @__ctrl42 = this.__BuildControlLabelBadOdbcQuery();
            @__parser.AddParsedSubObject(@__ctrl42);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n                </td>\r\n            </tr>\r\n            <tr>\r\n                <td>"));
            System.Web.UI.WebControls.Label @__ctrl43;
            @__ctrl43 = this.__BuildControlLabelOdbcQuery();
            @__parser.AddParsedSubObject(@__ctrl43);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("</td>\r\n                <td>"));
            System.Web.UI.WebControls.TextBox @__ctrl44;
            @__ctrl44 = this.__BuildControlTextBoxOdbcQuery();
            @__parser.AddParsedSubObject(@__ctrl44);
            // The empty rows between the query, user name and password rows hold only HTML
            // comments and no controls.
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("</td>\r\n            </tr>\r\n            <tr>\r\n                <td colspan=\"2\">\r\n                    <!-- empty place holder -->\r\n                </td>\r\n            </tr>\r\n            <tr>\r\n                <td>"));
            System.Web.UI.WebControls.Label @__ctrl45;
            @__ctrl45 = this.__BuildControlLabelOdbcUserName();
            @__parser.AddParsedSubObject(@__ctrl45);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("</td>\r\n                <td>"));
            System.Web.UI.WebControls.TextBox @__ctrl46;
            @__ctrl46 = this.__BuildControlTextBoxOdbcUserName();
            @__parser.AddParsedSubObject(@__ctrl46);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("</td>\r\n            </tr>\r\n            <tr>\r\n                <td colspan=\"2\">\r\n                    <!-- empty place holder -->\r\n                </td>\r\n            </tr>\r\n            <tr>\r\n                <td>"));
            System.Web.UI.WebControls.Label @__ctrl47;
            @__ctrl47 = this.__BuildControlLabelOdbcPassword();
            @__parser.AddParsedSubObject(@__ctrl47);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("</td>\r\n                <td>"));
            System.Web.UI.WebControls.TextBox @__ctrl48;
            @__ctrl48 = this.__BuildControlTextBoxOdbcPassword();
            @__parser.AddParsedSubObject(@__ctrl48);
            // Data options section: heading, then a DataOptionsContent div with the serial number
            // switch, its two error labels, the value box and its caption.
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("</td>\r\n            </tr>\r\n            </table>\r\n    </div>\r\n        \r\n    <div class=\"DataOptionsSection\">\r\n        "));
            System.Web.UI.WebControls.Label @__ctrl49;
            @__ctrl49 = this.__BuildControlLabel8();
            @__parser.AddParsedSubObject(@__ctrl49);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br />\r\n        <hr />\r\n        <div class=\"DataOptionsContent\">\r\n            "));
            System.Web.UI.WebControls.CheckBox @__ctrl50;
            @__ctrl50 = this.__BuildControlCheckBoxSerialNumber();
            @__parser.AddParsedSubObject(@__ctrl50);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br />\r\n            "));
            System.Web.UI.WebControls.Label @__ctrl51;
            @__ctrl51 = this.__BuildControlLabelBadSerialNumber();
            @__parser.AddParsedSubObject(@__ctrl51);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n            "));
            System.Web.UI.WebControls.Label @__ctrl52;
            @__ctrl52 = this.__BuildControlLabelBadSerialNumberNL();
            @__parser.AddParsedSubObject(@__ctrl52);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n            "));
            System.Web.UI.WebControls.TextBox @__ctrl53;
            @__ctrl53 = this.__BuildControlTextBoxSerialNumber();
            @__parser.AddParsedSubObject(@__ctrl53);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n            "));
            System.Web.UI.WebControls.Label @__ctrl54;
            @__ctrl54 = this.__BuildControlLabel13();
            @__parser.AddParsedSubObject(@__ctrl54);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl(" \r\n        </div>\r\n    </div>\r\n"));
            return @__ctrl;
        }

        /// <summary>
        /// Text beside the record button, child 3 of the content template, rendered inside the
        /// RecordSection div.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Label @__BuildControlLabel9() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.Label9 = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.ID = "Label9";
            @__ctrl.CssClass = "RecordText";
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelStartRecording"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }

        /// <summary>
        /// The record button, child 4 of the content template. It is an image button, so a click
        /// posts the page with the click coordinates and raises Click on the server.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.ImageButton @__BuildControlRecordButton() {
            System.Web.UI.WebControls.ImageButton @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.ImageButton();
            this.RecordButton = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this.Page);
            @__ctrl.CssClass = "RecordButton";
            @__ctrl.ID = "RecordButton";
            // The starting image path is relative to the page. The script's setRecordButton later
            // replaces src through the button's ClientID with an image path chosen by state 1 or
            // 2.
            @__ctrl.ImageUrl = "Images/MetallicFrameButtonActive.png";
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("onmousedown", "setRecordButton (1);");
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("onmouseup", "setRecordButton (2);");
            ((System.Web.UI.IAttributeAccessor)(@__ctrl)).SetAttribute("onmouseout", "setRecordButton (2);");
            @__ctrl.AlternateText = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelStartRecordingAlt"), System.Globalization.CultureInfo.CurrentCulture);
            // The only server-side action wired on this page is RecordButton_Click in the base
            // class. The setRecordButton mouse handlers only change how the button looks.
            @__ctrl.Click += new System.Web.UI.ImageClickEventHandler(this.RecordButton_Click);
            return @__ctrl;
        }

        /// <summary>
        /// Hidden capacity field, child 5 of the content template. It is the only builder here that
        /// does not call ApplyStyleSheetSkin, and it sets no starting Value, so it holds nothing
        /// until code assigns one.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.HiddenField @__BuildControlHiddenFieldMediaCapacity() {
            System.Web.UI.WebControls.HiddenField @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.HiddenField();
            this.HiddenFieldMediaCapacity = @__ctrl;
            @__ctrl.TemplateControl = this;
            // View state is on, so the capacity value set on the server is kept across postbacks.
            @__ctrl.EnableViewState = true;
            @__ctrl.ID = "HiddenFieldMediaCapacity";
            return @__ctrl;
        }

        /// <summary>
        /// Runs when the ContentPlaceHolder1 template is instantiated and receives the container
        /// those children go into. It adds only server controls, with no literal controls between
        /// them.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControlContent1(System.Web.UI.Control @__ctrl) {
            // The order these six controls are added fixes their indexes in
            // parameterContainer.Controls, and __RenderContent1 depends on those indexes.
            System.Web.UI.WebControls.Label @__ctrl1;
            @__ctrl1 = this.__BuildControlLabel11();
            System.Web.UI.IParserAccessor @__parser;
            @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            @__parser.AddParsedSubObject(@__ctrl1);
            System.Web.UI.WebControls.Label @__ctrl2;
            @__ctrl2 = this.__BuildControlLabel12();
            @__parser.AddParsedSubObject(@__ctrl2);
            System.Web.UI.WebControls.Panel @__ctrl3;
            @__ctrl3 = this.__BuildControlPanel1();
            @__parser.AddParsedSubObject(@__ctrl3);
            System.Web.UI.WebControls.Label @__ctrl4;
            @__ctrl4 = this.__BuildControlLabel9();
            @__parser.AddParsedSubObject(@__ctrl4);
            System.Web.UI.WebControls.ImageButton @__ctrl5;
            @__ctrl5 = this.__BuildControlRecordButton();
            @__parser.AddParsedSubObject(@__ctrl5);
            System.Web.UI.WebControls.HiddenField @__ctrl6;
            @__ctrl6 = this.__BuildControlHiddenFieldMediaCapacity();
            @__parser.AddParsedSubObject(@__ctrl6);
            // Rendering goes through __RenderContent1 and not through the default child render, so
            // the literal markup between controls lives there and not in the Controls collection.
            @__ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.@__RenderContent1));
        }

        /// <summary>
        /// Writes the content region: title block, the option panel, the record button, a hidden
        /// applet used for file browsing and size lookups, the capacity field and the inline
        /// script. The script finds controls by their rendered ClientID, so every server control it
        /// touches must be written in here and not hard-coded.
        /// </summary>
        private void @__RenderContent1(System.Web.UI.HtmlTextWriter @__w, System.Web.UI.Control parameterContainer) {
            // Opens the TitleSection div. The title and subtitle labels go inside h2 and h3.
            @__w.Write("\r\n\r\n<div class=\"TitleSection\">\r\n    <h2>");
            // The content template's children are rendered by index, in the order
            // __BuildControlContent1 added them: 0 title, 1 subtitle, 2 Panel1, 3 Label9, 4
            // RecordButton, 5 HiddenFieldMediaCapacity. Adding, removing or reordering a child
            // there without changing these indexes renders the wrong control in each slot.
            parameterContainer.Controls[0].RenderControl(@__w);
            @__w.Write("</h2>\r\n    <h3>");
            parameterContainer.Controls[1].RenderControl(@__w);
            // Panel1 is written between the title block and the RecordSection div, so the
            // scrolling options sit above the record button.
            @__w.Write("</h3>\r\n</div>\r\n\r\n");
            parameterContainer.Controls[2].RenderControl(@__w);
            @__w.Write("\r\n        \r\n<div class=\"RecordSection\">\r\n    ");
            parameterContainer.Controls[3].RenderControl(@__w);
            @__w.Write("\r\n    ");
            parameterContainer.Controls[4].RenderControl(@__w);
            // The applet is kept at 1 pixel and hidden but still loaded, because the script calls
            // into it by its id through document.applets["BrowserControl"]. The mayscript
            // parameter lets the applet and the page script call each other. Renaming the id
            // breaks both the browse and the size lookup.
            @__w.Write("\r\n</div> \r\n\r\n<applet id=\"BrowserControl\" code=\"UploadControl.class\" archive=\"ClientUploadControl.jar\" width=\"10\" height=\"10\" style=\"width: 1px; height: 1px; float: left; visibility: hidden;\">\r\n    <param name=\"mayscript\" value=\"true\" />\r\n</applet> \r\n\r\n");
            // The hidden capacity field is rendered after the applet and just before the script,
            // so its element exists when the script is parsed.
            parameterContainer.Controls[5].RenderControl(@__w);
            // The client script is written in pieces: fixed runs come from the page's string
            // resource by byte offset and length, and control ClientIDs are written between them.
            // The offsets chain (0+418=418, 418+366=784, 784+355=1139), so any change to the
            // script text in the markup moves every later offset and must come from regenerating
            // this class.
            this.WriteUTF8ResourceString(@__w, 0, 418, true);
            // Browse(1), Browse(2) and Browse(3) pick the target text box by these case numbers.
            // They must stay in step with the onclick handlers on ButtonImageFile, ButtonPrintFile
            // and ButtonDataFile written in Panel1.
            @__w.Write(this.TextBoxImageFile.ClientID);
            // Case 1 ends with the image path box. Case 2 targets the print file box, and case 3
            // follows with the data file box.
            @__w.Write("\");\r\n        break;\r\n    case 2: // print\r\n        control = document.getElementById (\"");
            @__w.Write(this.TextBoxPrintFile.ClientID);
            @__w.Write("\");\r\n        break;\r\n    case 3: // data\r\n        control = document.getElementById (\"");
            @__w.Write(this.TextBoxDataFile.ClientID);
            // Second fixed run of the script, 366 bytes from offset 418. It sits between the
            // Browse function's last ClientID and the start of the folder-size code.
            this.WriteUTF8ResourceString(@__w, 418, 366, true);
            @__w.Write(this.TextBoxImageFile.ClientID);
            // The client works out the size of the chosen file or folder through the applet and
            // then reads the media capacity from the hidden field. If the field's ClientID is not
            // written here, that capacity lookup finds no element.
            @__w.Write("\");\r\n    var applet = \r\n        document.applets[\"BrowserControl\"];\r\n    \r\n    if (control != null)\r\n    {\r\n        var folderSize = applet.GetFileOrFolderSize (control.value); \r\n        \r\n        control = \r\n            document.getElementById (\"");
            // HiddenFieldMediaCapacity is the only channel shown that carries the media capacity
            // to the client script.
            @__w.Write(this.HiddenFieldMediaCapacity.ClientID);
            // Third fixed run, 355 bytes from offset 784. It leads into the data-mode code, whose
            // first EnableControl target is the data file box written next.
            this.WriteUTF8ResourceString(@__w, 784, 355, true);
            @__w.Write(this.TextBoxDataFile.ClientID);
            // From here on, each data-source control is enabled only for its own mode: DAT for the
            // data file group and ODBC for the query, user name and password. Serial-number
            // controls are enabled for any mode except DM_NONE.
            @__w.Write("\", (dataMode == DM_DAT));\r\n    EnableControl (\"ButtonDataFile\", (dataMode == DM_DAT));\r\n    EnableControl (\"");
            // Start-record caption, box and increment check box all follow the same DM_DAT test as
            // the data file box and its browse button.
            @__w.Write(this.LabelRecordNumber.ClientID);
            @__w.Write("\", (dataMode == DM_DAT));\r\n    EnableControl (\"");
            @__w.Write(this.TextBoxStartRecord.ClientID);
            @__w.Write("\", (dataMode == DM_DAT));\r\n    EnableControl (\"");
            @__w.Write(this.CheckBoxIncrement.ClientID);
            @__w.Write("\", (dataMode == DM_DAT));\r\n    \r\n    EnableControl (\"");
            // Query, user name and password captions and boxes are each enabled only when dataMode
            // equals DM_ODBC.
            @__w.Write(this.LabelOdbcQuery.ClientID);
            @__w.Write("\", (dataMode == DM_ODBC));\r\n    EnableControl (\"");
            @__w.Write(this.TextBoxOdbcQuery.ClientID);
            @__w.Write("\", (dataMode == DM_ODBC));\r\n    EnableControl (\"");
            @__w.Write(this.LabelOdbcUserName.ClientID);
            @__w.Write("\", (dataMode == DM_ODBC));\r\n    EnableControl (\"");
            @__w.Write(this.TextBoxOdbcUserName.ClientID);
            @__w.Write("\", (dataMode == DM_ODBC));\r\n    EnableControl (\"");
            @__w.Write(this.LabelOdbcPassword.ClientID);
            @__w.Write("\", (dataMode == DM_ODBC));\r\n    EnableControl (\"");
            @__w.Write(this.TextBoxOdbcPassword.ClientID);
            @__w.Write("\", (dataMode == DM_ODBC));\r\n    \r\n    EnableControl (\"");
            // Serial number switch, value box and Label13 use dataMode != DM_NONE, so they are
            // enabled for both the DAT and the ODBC modes.
            @__w.Write(this.CheckBoxSerialNumber.ClientID);
            @__w.Write("\", (dataMode != DM_NONE));\r\n    EnableControl (\"");
            @__w.Write(this.TextBoxSerialNumber.ClientID);
            @__w.Write("\", (dataMode != DM_NONE));\r\n    EnableControl (\"");
            @__w.Write(this.Label13.ClientID);
            // initializeControls only calls updateDataRadioControls, so the enabled state on first
            // load follows whichever data-source radio button is checked, which is
            // RadioButtonNoData by default.
            @__w.Write("\", (dataMode != DM_NONE));\r\n}\r\n\r\nfunction initializeControls ()\r\n{\r\n    updateDataRadioControls ();\r\n}\r\n\r\nfunction updateDataRadioControls ()\r\n{\r\n    var radioButton_NoData = document.getElementById (\"");
            // updateDataRadioControls looks up all three radio buttons by ClientID to work out the
            // current data mode.
            @__w.Write(this.RadioButtonNoData.ClientID);
            @__w.Write("\");\r\n    var radioButton_DatFile = document.getElementById (\"");
            @__w.Write(this.RadioButtonDataFile.ClientID);
            @__w.Write("\");\r\n    var radioButton_Odbc = document.getElementById (\"");
            @__w.Write(this.RadioButtonOdbc.ClientID);
            // Last fixed run, 1047 bytes from offset 1139, ending at byte 2186. It is followed by
            // the record button's ClientID for the image swap.
            this.WriteUTF8ResourceString(@__w, 1139, 1047, true);
            @__w.Write(this.RecordButton.ClientID);
            // The record button's image swap sets src on the element with this ClientID.
            // setRecordButton is wired to onmousedown, onmouseup and onmouseout in
            // __BuildControlRecordButton.
            @__w.Write("\").src = imagePath;\r\n}\r\n\r\n</script>\r\n\r\n");
        }

        /// <summary>
        /// Sets up the page object itself: master page, culture, and the content template for the
        /// master's placeholder. Children are built later when that template is instantiated, not
        /// here.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControlTree(datajob_aspx @__ctrl) {
            // The master page has to be set before the PreInit stage ends. Setting it here, during
            // FrameworkInitialize, is early enough.
            @__ctrl.MasterPageFile = "~/ContentPage.master";
            // "auto:en-US" takes the culture from the browser's Accept-Language and falls back to
            // en-US. Every GetGlobalResourceObject call below resolves its text against that
            // culture.
            @__ctrl.Culture = "auto:en-US";
            // UICulture uses the same auto setting as Culture. Resource text and formatting
            // therefore follow the same browser language, falling back to en-US for both.
            @__ctrl.UICulture = "auto:en-US";
            // InitializeCulture has to run before any control is built, because the control
            // builders read localized resource text.
            this.InitializeCulture();
            // All page content goes into the master's ContentPlaceHolder1. If the master renames
            // that placeholder, this page's content has nowhere to go.
            this.AddContentTemplate("ContentPlaceHolder1", new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControlContent1)));
            System.Web.UI.IParserAccessor @__parser1;
            @__parser1 = ((System.Web.UI.IParserAccessor)(@__ctrl));
            // The only direct child added to the page is this whitespace literal. All visible
            // content comes through the content template.
            @__parser1.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n\r\n"));
        }

        /// <summary>
        /// Runs once per page instance before the lifecycle events. The steps run in order:
        /// framework setup, string resource pointer, control tree, file dependencies, then request
        /// validation.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            // Points the page at the shared string resource before any render;
            // WriteUTF8ResourceString reads its offsets from it.
            this.SetStringResourcePointer(datajob_aspx.@__stringResource, 0);
            // Builds the page-level tree only after the string resource pointer is set, so
            // anything that renders later can already read the script text.
            this.@__BuildControlTree(this);
            // Attaches the shared dependency list built in the constructor to this page instance.
            this.AddWrappedFileDependencies(datajob_aspx.@__fileDependencies);
            // Request validation runs while the page is initialized, before any posted value is
            // read. Values like markup-looking text in the query or path fields are rejected
            // before the base class sees them.
            this.Request.ValidateInput();
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        public override int GetTypeHashCode() {
            // The type hash is fixed so view state posted by an earlier render of this page still
            // matches this type on postback.
            return -885774100;
        }

        /// <summary>
        /// Entry point for IHttpHandler. It only forwards to the inherited page processing, which
        /// runs the full page lifecycle for this request.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
    }
}
