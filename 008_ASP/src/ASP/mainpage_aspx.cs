/*
 * Builds the main landing page's control tree in code. The page has a localized title and
 * subtitle, and links to the image job and print job pages; the data job link is wrapped in an
 * HTML comment. It also has a server status block that a timer refreshes by partial postback.
 * FrameworkInitialize starts everything by calling __BuildControlTree, which sets the master page
 * and culture and registers __BuildControlContent1 as the content for ContentPlaceHolder1. That
 * content method calls one small builder per control, and the UpdatePanel gets its own template
 * and trigger builders. Each builder stores its control in a field inherited from MainPage, so
 * page code can reach Label1, LabelStatus, ImageBinStatus1 and the others by name. The two static
 * fields hold the file dependency list: the first instance fills it and every later instance
 * reuses it.
 */
namespace ASP {
    using System;
    using System.Web;
    using System.Globalization;
    using System.Resources;
    using System.Web.Security;
    using System.Web.Profile;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;

    
    /// <summary>
    /// Acts as both the page and its HTTP handler; the factory method at the end creates a new
    /// instance on each call, while the two static fields below are shared by every instance of the
    /// type.
    /// </summary>
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class mainpage_aspx : MainPage, System.Web.IHttpHandler {
        
        /// <summary>
        /// Set to true only after the dependency list is stored, so only the first constructor run
        /// builds the list and later instances skip that block.
        /// </summary>
        private static bool @__initialized;
        
        /// <summary>
        /// Holds the wrapped form of the four virtual paths listed in the constructor;
        /// FrameworkInitialize passes it to each instance with AddWrappedFileDependencies.
        /// </summary>
        private static object @__fileDependencies;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public mainpage_aspx() {
            string[] dependencies;
            // The app-relative path is assigned on every construction, outside the one-time block,
            // because it belongs to this instance and not to the shared statics.
            this.AppRelativeVirtualPath = "~/MainPage.aspx";
            if ((global::ASP.mainpage_aspx.@__initialized == false)) {
                // The array size of 4 matches the four assignments below; adding a dependency
                // means growing the array too, or the extra index throws IndexOutOfRangeException.
                dependencies = new string[4];
                // The entries are the page markup, the master page and its code file, and this
                // page's code file, in that order.
                dependencies[0] = "~/MainPage.aspx";
                dependencies[1] = "~/ContentPage.master";
                dependencies[2] = "~/ContentPage.master.cs";
                dependencies[3] = "~/MainPage.aspx.cs";
                // The wrapped result is stored before the flag is set, so a later instance that
                // sees the flag as true also finds the list filled in.
                global::ASP.mainpage_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                global::ASP.mainpage_aspx.@__initialized = true;
            }
            // ScriptTimeout is measured in seconds, so 30000000 is about 347 days (30000000 /
            // 86400 ≈ 347.2). It is set on every construction rather than inside the one-time
            // block, because it belongs to the current request.
            this.Server.ScriptTimeout = 30000000;
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        private Label @__BuildControlLabel1() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.Label1 = @__ctrl;
            @__ctrl.TemplateControl = this;
            // The stylesheet skin is applied before ID and Text are set, so the values assigned
            // after it take precedence over any skin values for this control. The other builders
            // keep the same order for the same reason.
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "Label1";
            // Reads key LabelMainTitle from the global resource file named Resource for the
            // current UI culture. If the key is missing, the lookup yields null and
            // Convert.ToString turns that into an empty string, so the heading renders empty
            // rather than throwing.
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelMainTitle"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private Label @__BuildControlLabel2() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.Label2 = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "Label2";
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelMainSubtitle"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private Label @__BuildControlLabel5() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.Label5 = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "Label5";
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelMainChooseTask"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private Image @__BuildControlImage1() {
            System.Web.UI.WebControls.Image @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Image();
            this.Image1 = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "Image1";
            // The leading "~/" is resolved against the application root when the image URL is
            // rendered, so the icon path does not depend on where this page sits.
            @__ctrl.ImageUrl = "~/Images/LargeDataJob.png";
            @__ctrl.AlternateText = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelMainAltImageJob"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private LinkButton @__BuildControlLinkButton1() {
            System.Web.UI.WebControls.LinkButton @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.LinkButton();
            this.LinkButton1 = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "LinkButton1";
            // PostBackUrl turns a click into a cross-page postback: the form is posted to
            // DataJob.aspx instead of back to this page.
            @__ctrl.PostBackUrl = "~/DataJob.aspx";
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelMainDataJob"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private Image @__BuildControlImageButtonImage() {
            System.Web.UI.WebControls.Image @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Image();
            this.ImageButtonImage = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "ImageButtonImage";
            @__ctrl.ImageUrl = "~/Images/LargeImageJob.png";
            @__ctrl.AlternateText = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelMainAltImageJob"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private LinkButton @__BuildControlLabel3() {
            System.Web.UI.WebControls.LinkButton @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.LinkButton();
            this.Label3 = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "Label3";
            @__ctrl.PostBackUrl = "~/ImageJob.aspx";
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelMainImageJob"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private Image @__BuildControlImageButtonPrint() {
            System.Web.UI.WebControls.Image @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Image();
            this.ImageButtonPrint = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "ImageButtonPrint";
            @__ctrl.ImageUrl = "~/Images/LargePrintJob.png";
            @__ctrl.AlternateText = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelMainAltPrintJob"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private LinkButton @__BuildControlLabel4() {
            System.Web.UI.WebControls.LinkButton @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.LinkButton();
            this.Label4 = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "Label4";
            @__ctrl.PostBackUrl = "~/PrintJob.aspx";
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelMainPrintJob"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private Label @__BuildControlLabel6() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.Label6 = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "Label6";
            @__ctrl.Text = System.Convert.ToString(this.GetGlobalResourceObject("Resource", "LabelMainServerStatus"), System.Globalization.CultureInfo.CurrentCulture);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private Image @__BuildControlImageStatusIcon() {
            System.Web.UI.WebControls.Image @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Image();
            this.ImageStatusIcon = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "ImageStatusIcon";
            @__ctrl.CssClass = "MainSectionIconSmall";
            // Visible is false, so the image renders no markup at all until Visible is set to
            // true.
            @__ctrl.Visible = false;
            // LargeNoError.png is only the starting image; the ImageUrl can be swapped at the
            // moment the icon is made visible.
            @__ctrl.ImageUrl = "~/Images/LargeNoError.png";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private Label @__BuildControlLabelStatus() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.LabelStatus = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "LabelStatus";
            // The literal "Label" is shown as-is unless Text is replaced before rendering, and it
            // is not localized.
            @__ctrl.Text = "Label";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private Image @__BuildControlImageBinStatus1() {
            System.Web.UI.WebControls.Image @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Image();
            this.ImageBinStatus1 = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "ImageBinStatus1";
            @__ctrl.CssClass = "MainSectionIconSmall";
            // Every bin image and label starts hidden, so a bin row shows only after both its
            // image and its label are made visible; the br tags between rows still render.
            @__ctrl.Visible = false;
            // bin_ok.png is the default for all six bin images.
            @__ctrl.ImageUrl = "~/Images/bin_ok.png";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private Label @__BuildControlLabelBinStatus1() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.LabelBinStatus1 = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "LabelBinStatus1";
            @__ctrl.Visible = false;
            @__ctrl.Text = "Label";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private Image @__BuildControlImageBinStatus2() {
            System.Web.UI.WebControls.Image @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Image();
            this.ImageBinStatus2 = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "ImageBinStatus2";
            @__ctrl.CssClass = "MainSectionIconSmall";
            @__ctrl.Visible = false;
            @__ctrl.ImageUrl = "~/Images/bin_ok.png";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private Label @__BuildControlLabelBinStatus2() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.LabelBinStatus2 = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "LabelBinStatus2";
            @__ctrl.Visible = false;
            @__ctrl.Text = "Label";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private Image @__BuildControlImageBinStatus3() {
            System.Web.UI.WebControls.Image @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Image();
            this.ImageBinStatus3 = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "ImageBinStatus3";
            @__ctrl.CssClass = "MainSectionIconSmall";
            @__ctrl.Visible = false;
            @__ctrl.ImageUrl = "~/Images/bin_ok.png";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private Label @__BuildControlLabelBinStatus3() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.LabelBinStatus3 = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "LabelBinStatus3";
            @__ctrl.Visible = false;
            @__ctrl.Text = "Label";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private Image @__BuildControlImageBinStatus4() {
            System.Web.UI.WebControls.Image @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Image();
            this.ImageBinStatus4 = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "ImageBinStatus4";
            @__ctrl.CssClass = "MainSectionIconSmall";
            @__ctrl.Visible = false;
            @__ctrl.ImageUrl = "~/Images/bin_ok.png";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private Label @__BuildControlLabelBinStatus4() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.LabelBinStatus4 = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "LabelBinStatus4";
            @__ctrl.Visible = false;
            @__ctrl.Text = "Label";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private Image @__BuildControlImageBinStatus5() {
            System.Web.UI.WebControls.Image @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Image();
            this.ImageBinStatus5 = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "ImageBinStatus5";
            @__ctrl.CssClass = "MainSectionIconSmall";
            @__ctrl.Visible = false;
            @__ctrl.ImageUrl = "~/Images/bin_ok.png";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private Label @__BuildControlLabelBinStatus5() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.LabelBinStatus5 = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "LabelBinStatus5";
            @__ctrl.Visible = false;
            @__ctrl.Text = "Label";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private Image @__BuildControlImageBinStatus6() {
            System.Web.UI.WebControls.Image @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Image();
            this.ImageBinStatus6 = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "ImageBinStatus6";
            @__ctrl.CssClass = "MainSectionIconSmall";
            @__ctrl.Visible = false;
            @__ctrl.ImageUrl = "~/Images/bin_ok.png";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private Label @__BuildControlLabelBinStatus6() {
            System.Web.UI.WebControls.Label @__ctrl;
            @__ctrl = new System.Web.UI.WebControls.Label();
            this.LabelBinStatus6 = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ApplyStyleSheetSkin(this);
            @__ctrl.ID = "LabelBinStatus6";
            @__ctrl.Visible = false;
            @__ctrl.Text = "Label";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControl__control2(System.Web.UI.Control @__ctrl) {
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            // Literal controls carry the whitespace and br tags between server controls, so the
            // rendered HTML keeps the layout and spacing of the markup.
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n            "));
            global::System.Web.UI.WebControls.Image @__ctrl1 = this.@__BuildControlImageStatusIcon();
            @__parser.AddParsedSubObject(@__ctrl1);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n            "));
            global::System.Web.UI.WebControls.Label @__ctrl2 = this.@__BuildControlLabelStatus();
            @__parser.AddParsedSubObject(@__ctrl2);
            // The two br tags put a blank line between the overall status and the first bin row;
            // each later row ends with a single br.
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br /><br />\r\n    \r\n            "));
            global::System.Web.UI.WebControls.Image @__ctrl3 = this.@__BuildControlImageBinStatus1();
            @__parser.AddParsedSubObject(@__ctrl3);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n            "));
            global::System.Web.UI.WebControls.Label @__ctrl4 = this.@__BuildControlLabelBinStatus1();
            @__parser.AddParsedSubObject(@__ctrl4);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br />\r\n            "));
            global::System.Web.UI.WebControls.Image @__ctrl5 = this.@__BuildControlImageBinStatus2();
            @__parser.AddParsedSubObject(@__ctrl5);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n            "));
            global::System.Web.UI.WebControls.Label @__ctrl6 = this.@__BuildControlLabelBinStatus2();
            @__parser.AddParsedSubObject(@__ctrl6);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br />\r\n            "));
            global::System.Web.UI.WebControls.Image @__ctrl7 = this.@__BuildControlImageBinStatus3();
            @__parser.AddParsedSubObject(@__ctrl7);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n            "));
            global::System.Web.UI.WebControls.Label @__ctrl8 = this.@__BuildControlLabelBinStatus3();
            @__parser.AddParsedSubObject(@__ctrl8);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br />\r\n            "));
            global::System.Web.UI.WebControls.Image @__ctrl9 = this.@__BuildControlImageBinStatus4();
            @__parser.AddParsedSubObject(@__ctrl9);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n            "));
            global::System.Web.UI.WebControls.Label @__ctrl10 = this.@__BuildControlLabelBinStatus4();
            @__parser.AddParsedSubObject(@__ctrl10);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br />\r\n            "));
            global::System.Web.UI.WebControls.Image @__ctrl11 = this.@__BuildControlImageBinStatus5();
            @__parser.AddParsedSubObject(@__ctrl11);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n            "));
            global::System.Web.UI.WebControls.Label @__ctrl12 = this.@__BuildControlLabelBinStatus5();
            @__parser.AddParsedSubObject(@__ctrl12);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br />\r\n            "));
            global::System.Web.UI.WebControls.Image @__ctrl13 = this.@__BuildControlImageBinStatus6();
            @__parser.AddParsedSubObject(@__ctrl13);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n            "));
            global::System.Web.UI.WebControls.Label @__ctrl14 = this.@__BuildControlLabelBinStatus6();
            @__parser.AddParsedSubObject(@__ctrl14);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("<br />\r\n        "));
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.AsyncPostBackTrigger @__BuildControl__control4() {
            System.Web.UI.AsyncPostBackTrigger @__ctrl;
            @__ctrl = new System.Web.UI.AsyncPostBackTrigger();
            @__ctrl.ControlID = "TimerStatusUpdate";
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControl__control3(System.Web.UI.UpdatePanelTriggerCollection @__ctrl) {
            System.Web.UI.AsyncPostBackTrigger @__ctrl1 = this.@__BuildControl__control4();
            @__ctrl.Add(@__ctrl1);
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private UpdatePanel @__BuildControlUpdatePanel1() {
            System.Web.UI.UpdatePanel @__ctrl;
            @__ctrl = new System.Web.UI.UpdatePanel();
            this.UpdatePanel1 = @__ctrl;
            @__ctrl.TemplateControl = this;
            // The template is stored as a delegate to __BuildControl__control2, so the status
            // controls are created only when the panel instantiates its content, not at this
            // point.
            @__ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControl__control2));
            @__ctrl.ID = "UpdatePanel1";
            // The triggers are added after the ID is set, so the panel's configuration is complete
            // before __BuildControlContent1 places it in the tree.
            this.@__BuildControl__control3(@__ctrl.Triggers);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.Timer @__BuildControlTimerStatusUpdate() {
            System.Web.UI.Timer @__ctrl;
            @__ctrl = new System.Web.UI.Timer();
            this.TimerStatusUpdate = @__ctrl;
            @__ctrl.TemplateControl = this;
            @__ctrl.ID = "TimerStatusUpdate";
            // Interval is in milliseconds, so 20000 means a Tick postback every 20 seconds.
            @__ctrl.Interval = 20000;
            // The timer is enabled from the start, so it begins ticking after the page loads
            // without any page code switching it on.
            @__ctrl.Enabled = true;
            // Tick is handled by TimerStatusUpdate_Tick, reached through this. The timer sits
            // outside the UpdatePanel, so without the trigger above its postback would reload the
            // whole page instead of only the panel.
            @__ctrl.Tick += new global::System.EventHandler<global::System.EventArgs>(this.TimerStatusUpdate_Tick);
            return @__ctrl;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControlContent1(System.Web.UI.Control @__ctrl) {
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            // Markup and server controls alternate. Each literal ends where the next control's
            // tags begin, so the order of these calls sets the order of the rendered HTML.
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n\r\n<div class=\"MainTitle\">\r\n    <h1>"));
            global::System.Web.UI.WebControls.Label @__ctrl1 = this.@__BuildControlLabel1();
            @__parser.AddParsedSubObject(@__ctrl1);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("</h1>\r\n    <h2>"));
            global::System.Web.UI.WebControls.Label @__ctrl2 = this.@__BuildControlLabel2();
            @__parser.AddParsedSubObject(@__ctrl2);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("</h2>\r\n</div>\r\n\r\n<div class=\"MainSection\">\r\n    <h3>"));
            global::System.Web.UI.WebControls.Label @__ctrl3 = this.@__BuildControlLabel5();
            @__parser.AddParsedSubObject(@__ctrl3);
            // This literal opens an HTML comment that the literal after LinkButton1 closes. Image1
            // and LinkButton1 are still created and rendered, but browsers do not display them.
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("</h3>\r\n    <!--\r\n    <a href=\"DataJob.aspx\">\r\n        "));
            global::System.Web.UI.WebControls.Image @__ctrl4 = this.@__BuildControlImage1();
            @__parser.AddParsedSubObject(@__ctrl4);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n        "));
            global::System.Web.UI.WebControls.LinkButton @__ctrl5 = this.@__BuildControlLinkButton1();
            @__parser.AddParsedSubObject(@__ctrl5);
            // Closes the comment and opens the anchor to ImageJob.aspx around ImageButtonImage and
            // Label3.
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n    </a><br />-->\r\n    <a href=\"ImageJob.aspx\">\r\n        "));
            global::System.Web.UI.WebControls.Image @__ctrl6 = this.@__BuildControlImageButtonImage();
            @__parser.AddParsedSubObject(@__ctrl6);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n        "));
            global::System.Web.UI.WebControls.LinkButton @__ctrl7 = this.@__BuildControlLabel3();
            @__parser.AddParsedSubObject(@__ctrl7);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n    </a><br />\r\n    <a href=\"PrintJob.aspx\">\r\n        "));
            global::System.Web.UI.WebControls.Image @__ctrl8 = this.@__BuildControlImageButtonPrint();
            @__parser.AddParsedSubObject(@__ctrl8);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n        "));
            global::System.Web.UI.WebControls.LinkButton @__ctrl9 = this.@__BuildControlLabel4();
            @__parser.AddParsedSubObject(@__ctrl9);
            // Closes the task section and opens the status section.
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n    </a>\r\n</div>\r\n    \r\n<div class=\"MainSection\">\r\n    <h3>"));
            global::System.Web.UI.WebControls.Label @__ctrl10 = this.@__BuildControlLabel6();
            @__parser.AddParsedSubObject(@__ctrl10);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("</h3>\r\n    \r\n    "));
            // The panel is added before the timer, and both sit inside the same status div; the
            // trigger links them by ID, not by position.
            global::System.Web.UI.UpdatePanel @__ctrl11 = this.@__BuildControlUpdatePanel1();
            @__parser.AddParsedSubObject(@__ctrl11);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n    "));
            global::System.Web.UI.Timer @__ctrl12 = this.@__BuildControlTimerStatusUpdate();
            @__parser.AddParsedSubObject(@__ctrl12);
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n</div>\r\n\r\n"));
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        private void @__BuildControlTree(global::ASP.mainpage_aspx @__ctrl) {
            System.Web.UI.IParserAccessor @__parser = ((System.Web.UI.IParserAccessor)(@__ctrl));
            // The master page is set here, during FrameworkInitialize, before the framework
            // applies the master page to the control tree.
            @__ctrl.MasterPageFile = "~/ContentPage.master";
            // "auto:en-US" selects the culture from the browser's language preferences and falls
            // back to en-US when none can be used; UICulture, which drives the resource lookups,
            // follows the same rule.
            @__ctrl.Culture = "auto:en-US";
            @__ctrl.UICulture = "auto:en-US";
            // InitializeCulture runs right after both culture settings are assigned. The
            // GetGlobalResourceObject calls in the builders run later, when the template is
            // instantiated, so the text they read follows this culture.
            this.InitializeCulture();
            // "ContentPlaceHolder1" must match a ContentPlaceHolder ID in the master page, because
            // the content is matched to its placeholder by that name.
            this.AddContentTemplate("ContentPlaceHolder1", new System.Web.UI.CompiledTemplateBuilder(new System.Web.UI.BuildTemplateMethod(this.@__BuildControlContent1)));
            // Only whitespace is added directly to the page. With a master page, content outside
            // the Content controls may hold only whitespace.
            @__parser.AddParsedSubObject(new System.Web.UI.LiteralControl("\r\n\r\n"));
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void FrameworkInitialize() {
            // The base call runs first so that the page's own setup is done before this class adds
            // controls and settings.
            base.FrameworkInitialize();
            this.@__BuildControlTree(this);
            // Uses the static list the constructor filled. The constructor always finishes before
            // this method runs on the same instance, so the field has already been set.
            this.AddWrappedFileDependencies(global::ASP.mainpage_aspx.@__fileDependencies);
            // Turns on request validation: later reads of form, query string or cookie values that
            // contain markup-like input throw HttpRequestValidationException.
            this.Request.ValidateInput();
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        public override int GetTypeHashCode() {
            return -159727388;
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            base.ProcessRequest(context);
        }
    }
}

namespace __ASP {
    /// <summary>
    ///FastObjectFactory_app_web_mainpage_aspx_cdcab7d2 class.
    ///</summary>
    /// <internalonly/>
    /// <remarks>
    /// Used by System.Web.Compilation.FastObjectFactory. Do not modify.
    /// </remarks>
    internal class FastObjectFactory_app_web_mainpage_aspx_cdcab7d2 {
        
        /// <summary>
        /// The private constructor means this factory is never instantiated; only its static method
        /// is used.
        /// </summary>
        private FastObjectFactory_app_web_mainpage_aspx_cdcab7d2() {
        }
        
        /// <summary>
        ///Object construction method for ASP.mainpage_aspx.
        ///</summary>
        /// <internalonly/>
        /// <remarks>
        /// Used by System.Web.Compilation.FastObjectFactory. Do not modify.
        /// </remarks>
        private static object Create_ASP_mainpage_aspx() {
            // Each call returns a new page with its own control fields and tree, while the static
            // dependency list is shared across them.
            return new global::ASP.mainpage_aspx();
        }
    }
}
