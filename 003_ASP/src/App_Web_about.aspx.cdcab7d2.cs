public class About : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    protected System.Web.UI.WebControls.Label Label5;
    protected System.Web.UI.WebControls.Image Image1;
    protected System.Web.UI.WebControls.Label Label1;
    protected System.Web.UI.WebControls.Label Label2;
    protected System.Web.UI.WebControls.Label LabelVersion;
    protected System.Web.UI.WebControls.Label Label3;
    protected System.Web.UI.WebControls.Panel Panel1;
    protected void Page_Load(object sender, System.EventArgs e) {
        if (!System.Web.HttpContext.Current.User.Identity.IsAuthenticated) {
            System.Web.Security.FormsAuthentication.RedirectToLoginPage();
        }
        // The manager comes from Application state shared by every session, so it must already be
        // stored under this key before any About request arrives.
        Publisher.Web.CommunicationManager communicationManager = Application["CommunicationManager"] as Publisher.Web.CommunicationManager;
        if (!communicationManager.IsConnected(Session.SessionID)) {
            System.Web.Security.FormsAuthentication.SignOut();
            System.Web.Security.FormsAuthentication.RedirectToLoginPage();
        }
        string productVersion = Publisher.Web.Tools.ProductVersion;
        if (!string.IsNullOrEmpty(productVersion)) {
            System.Version version = new System.Version(productVersion);
            // When no version is available this line is skipped and the label keeps the "Label"
            // text set in its build method.
            LabelVersion.Text = string.Format("{0}.{1}.{2}", version.Major, version.Minor, version.Build);
        }
    }
    public About() {
    }
}
namespace ASP {
    [System.Runtime.CompilerServices.CompilerGlobalScope]
    public class about_aspx : global::About, System.Web.IHttpHandler {
        /// <summary>
        /// Static, so the dependency list is built once and reused by every later instance of the
        /// page.
        /// </summary>
        private static bool __initialized;
        private static object __fileDependencies;
        [System.Diagnostics.DebuggerNonUserCode]
        public about_aspx() {
            this.AppRelativeVirtualPath = "~/About.aspx";
            if (!__initialized) {
                // The page markup, its master page and both code files are listed so a change to
                // any of them is picked up for this page.
                string[] dependencies = new string[4];
                dependencies[0] = "~/About.aspx";
                dependencies[1] = "~/ContentPage.master";
                dependencies[2] = "~/ContentPage.master.cs";
                dependencies[3] = "~/About.aspx.cs";
                __fileDependencies = GetWrappedFileDependencies(dependencies);
                __initialized = true;
            }
            Server.ScriptTimeout = 30000000;
        }
        [System.Diagnostics.DebuggerNonUserCode]
        private System.Web.UI.WebControls.Label __BuildControlLabel5() {
            System.Web.UI.WebControls.Label label = new System.Web.UI.WebControls.Label();
            Label5 = label;
            label.TemplateControl = this;
            label.ApplyStyleSheetSkin(this);
            label.ID = "Label5";
            // The text is looked up in the global "Resource" file for the current UI culture; if
            // the key is missing, Convert.ToString turns the null into an empty string.
            label.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelAboutTitle"), System.Globalization.CultureInfo.CurrentCulture);
            return label;
        }
        [System.Diagnostics.DebuggerNonUserCode]
        private System.Web.UI.WebControls.Image __BuildControlImage1() {
            System.Web.UI.WebControls.Image image = new System.Web.UI.WebControls.Image();
            Image1 = image;
            image.ApplyStyleSheetSkin(this);
            image.ID = "Image1";
            image.ImageUrl = "~/Images/publisher.png";
            image.CssClass = "Watermark";
            return image;
        }
        [System.Diagnostics.DebuggerNonUserCode]
        private System.Web.UI.WebControls.Label __BuildControlLabel1() {
            System.Web.UI.WebControls.Label label = new System.Web.UI.WebControls.Label();
            Label1 = label;
            label.ApplyStyleSheetSkin(this);
            label.ID = "Label1";
            label.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelMainTitle"), System.Globalization.CultureInfo.CurrentCulture);
            return label;
        }
        [System.Diagnostics.DebuggerNonUserCode]
        private System.Web.UI.WebControls.Label __BuildControlLabel2() {
            System.Web.UI.WebControls.Label label = new System.Web.UI.WebControls.Label();
            Label2 = label;
            label.ApplyStyleSheetSkin(this);
            label.ID = "Label2";
            label.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelVersion"), System.Globalization.CultureInfo.CurrentCulture);
            return label;
        }
        [System.Diagnostics.DebuggerNonUserCode]
        private System.Web.UI.WebControls.Label __BuildControlLabelVersion() {
            System.Web.UI.WebControls.Label label = new System.Web.UI.WebControls.Label();
            LabelVersion = label;
            label.ApplyStyleSheetSkin(this);
            label.ID = "LabelVersion";
            label.Text = "Label";
            return label;
        }
        [System.Diagnostics.DebuggerNonUserCode]
        private System.Web.UI.WebControls.Label __BuildControlLabel3() {
            System.Web.UI.WebControls.Label label = new System.Web.UI.WebControls.Label();
            Label3 = label;
            label.ApplyStyleSheetSkin(this);
            label.ID = "Label3";
            label.CssClass = "CopyRights";
            label.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelCopyright"), System.Globalization.CultureInfo.CurrentCulture);
            return label;
        }
        [System.Diagnostics.DebuggerNonUserCode]
        private System.Web.UI.WebControls.Panel __BuildControlPanel1() {
            System.Web.UI.WebControls.Panel panel = new System.Web.UI.WebControls.Panel();
            Panel1 = panel;
            panel.TemplateControl = this;
            panel.ApplyStyleSheetSkin(this);
            panel.ID = "Panel1";
            panel.CssClass = "ImageBody";
            panel.ScrollBars = System.Web.UI.WebControls.ScrollBars.Auto;
            // The order of the AddParsedSubObject calls below is the render order, so the literals
            // must stay paired around the labels, such as the opening and closing h3 around
            // Label1.
            System.Web.UI.IParserAccessor parser = panel;
            parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n    "));
            System.Web.UI.WebControls.Image watermark = __BuildControlImage1();
            parser.AddParsedSubObject(watermark);
            parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n    <div class=\"JobPageSection\">\r\n        <h3>"));
            System.Web.UI.WebControls.Label mainTitle = __BuildControlLabel1();
            parser.AddParsedSubObject(mainTitle);
            parser.AddParsedSubObject(new System.Web.UI.LiteralControl("</h3>\r\n\r\n        "));
            System.Web.UI.WebControls.Label versionCaption = __BuildControlLabel2();
            parser.AddParsedSubObject(versionCaption);
            parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n        "));
            System.Web.UI.WebControls.Label versionValue = __BuildControlLabelVersion();
            parser.AddParsedSubObject(versionValue);
            parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br /><br />\r\n    \r\n        "));
            System.Web.UI.WebControls.Label copyright = __BuildControlLabel3();
            parser.AddParsedSubObject(copyright);
            parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n    </div>\r\n"));
            return panel;
        }
        [System.Diagnostics.DebuggerNonUserCode]
        private void __BuildControlContent1(System.Web.UI.Control container) {
            System.Web.UI.IParserAccessor parser = container;
            // This content becomes the children of ContentPlaceHolder1 on the master page: a
            // heading with the title label, then the scrolling panel.
            parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n\r\n<div class=\"JobPageTitleSection\">\r\n    <h2>"));
            System.Web.UI.WebControls.Label title = __BuildControlLabel5();
            parser.AddParsedSubObject(title);
            parser.AddParsedSubObject(new System.Web.UI.LiteralControl("</h2>\r\n</div>\r\n    \r\n"));
            System.Web.UI.WebControls.Panel body = __BuildControlPanel1();
            parser.AddParsedSubObject(body);
            parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n\r\n"));
        }
        [System.Diagnostics.DebuggerNonUserCode]
        private void __BuildControlTree(about_aspx page) {
            page.MasterPageFile = "~/ContentPage.master";
            // "auto:en-US" takes the culture from the browser's language header and falls back to
            // en-US; InitializeCulture applies it before any resource text is read.
            page.Culture = "auto:en-US";
            page.UICulture = "auto:en-US";
            InitializeCulture();
            // The builder defers __BuildControlContent1 until the master page creates its
            // placeholder content, so the labels exist only after that point.
            AddContentTemplate("ContentPlaceHolder1", new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(__BuildControlContent1)));
            System.Web.UI.IParserAccessor parser = page;
            parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n\r\n"));
        }
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            __BuildControlTree(this);
            // Registers the static list built in the constructor, so edits to any listed file are
            // picked up.
            AddWrappedFileDependencies(__fileDependencies);
            // Request validation is switched on here, so form, query string and cookie values are
            // checked when they are first read.
            Request.ValidateInput();
        }
        [System.Diagnostics.DebuggerNonUserCode]
        public override int GetTypeHashCode() {
            // A fixed per-page value that ASP.NET checks against incoming view state, so state
            // posted to a different page type is rejected.
            return -631959376;
        }
        [System.Diagnostics.DebuggerNonUserCode]
        public override void ProcessRequest(System.Web.HttpContext context) {
            // Runs the page lifecycle, which calls FrameworkInitialize to build the controls
            // before Page_Load fills in the version.
            base.ProcessRequest(context);
        }
    }
}
