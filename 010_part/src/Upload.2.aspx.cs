/*
 * Manages an upload page: on init it reuses or issues an anti-XSRF GUID token, keeps it in a
 * cookie and binds it to view state. On postbacks it copies three hidden-field progress values
 * into percentage labels. On the first request it hides the status labels and images. The
 * completion button redirects according to the code returned by ValidateSettings.
 */
using System;
using System.Security;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Upload : GlobalPage
{
	protected void Page_Init (object sender, EventArgs e)
	{
		// The following code helps to protect against XSRF attacks
		var requestCookie = Request.Cookies [AntiXsrfTokenKey];
		Guid requestCookieGuidValue;
		// A cookie is reused only if its value parses as a GUID; a missing or malformed cookie
		// gets a new token.
		if (requestCookie != null && Guid.TryParse (requestCookie.Value, out requestCookieGuidValue)) {
			// Use the Anti-XSRF token from the cookie
			_antiXsrfTokenValue = requestCookie.Value;
			// Binding the token to ViewStateUserKey makes view state posted under a different
			// token fail validation.
			Page.ViewStateUserKey = _antiXsrfTokenValue;
		} else {
			// Generate a new Anti-XSRF token and save to the cookie
			_antiXsrfTokenValue = Guid.NewGuid().ToString("N");
			Page.ViewStateUserKey = _antiXsrfTokenValue;

			var responseCookie = new HttpCookie(AntiXsrfTokenKey) {
				HttpOnly = true,
				Value = _antiXsrfTokenValue
			};
			// The Secure flag is set only when forms authentication requires SSL and this request
			// is HTTPS.
			if (FormsAuthentication.RequireSSL && Request.IsSecureConnection) {
				responseCookie.Secure = true;
			}
			Response.Cookies.Set(responseCookie);
		}
	}

	protected void Page_Load (object sender, EventArgs e)
	{
		// initialize the page
		if (IsPostBack) {
			String textBoxValue;
			float progress;
			
			textBoxValue = HiddenFieldImageProgress.Value;
			// An empty field leaves the label as it is; for example "42.5" shows "42.5%" and "120"
			// is capped to "100%".
			if (textBoxValue.Length != 0) {
				progress = float.Parse (textBoxValue);
				if (progress >= 100) {
					LabelImageProgress.Text = "100%";
				} else {
					LabelImageProgress.Text = System.Convert.ToString (progress) + "%";
				}
			}
			
			textBoxValue = HiddenFieldPrintProgress.Value;
			if (textBoxValue.Length != 0) {
				progress = float.Parse (textBoxValue);
				if (progress >= 100) {
					LabelPrintProgress.Text = "100%";
				} else {
					LabelPrintProgress.Text = System.Convert.ToString (progress) + "%";
				}
			}
			
			textBoxValue = HiddenFieldDatProgress.Value;
			if (textBoxValue.Length != 0) {
				progress = float.Parse (textBoxValue);
				if (progress >= 100) {
					LabelDataProgress.Text = "100%";
				} else {
					LabelDataProgress.Text = System.Convert.ToString (progress) + "%";
				}
			}
		} else {
			resetCtrl ();
		}
   }

   protected void UploadCompleted_Click (object sender, System.EventArgs e)
   {
		int ret = this.ValidateSettings ();
		// Code 0 leads to the menu, 2 to the API connection error page, and any other value to the
		// reporter page.
		if (ret != 0) {
			if (ret == 2) {
				Response.Redirect ("apiconnectionerror.aspx");
			} else {
				Response.Redirect ("oxdreporter.aspx");
			}
		} else {
			Response.Redirect ("menu.aspx");			
		}        
   }

	/// <summary>
	/// Page_Load calls this on the first, non-postback request so no outcome is shown before an
	/// upload.
	/// </summary>
	protected void resetCtrl ()
   {
	    LabelUploadInProgress.Visible = false;
		LabelCommitJobFailed.Visible = false;
	   
        LabelSuccess.Visible = false;
        ImageSuccess.Visible = false;

		LabelCommitJobFailed.Visible = false;
		ImageFailure.Visible = false;
   }
}
