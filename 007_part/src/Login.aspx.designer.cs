public partial class Login
{
  protected global::System.Web.UI.WebControls.Label LabelLogin;

  protected global::System.Web.UI.WebControls.Label Label3;

  protected global::System.Web.UI.WebControls.TextBox TextBoxUserName;

  protected global::System.Web.UI.WebControls.Label Label2;

  protected global::System.Web.UI.WebControls.TextBox TextBoxPassword;

  protected global::System.Web.UI.WebControls.Button ButtonLogin;

  protected global::System.Web.UI.WebControls.Label LabelBadCredentials;

  protected global::System.Web.UI.WebControls.Panel Panel1;

  protected global::System.Web.UI.WebControls.Image ImageBadVersion;

  protected global::System.Web.UI.WebControls.Label LabelBadVersion;

  protected global::System.Web.UI.WebControls.Panel Panel2;
}
