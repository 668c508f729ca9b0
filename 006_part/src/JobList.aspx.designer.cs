public partial class JobList
{
  protected global::System.Web.UI.WebControls.Label Label1;

  protected global::System.Web.UI.WebControls.Label Label2;

  protected global::System.Web.UI.WebControls.Panel Panel1;

  protected global::System.Web.UI.WebControls.Label LabelDeleteFailed;

  protected global::System.Web.UI.WebControls.GridView GridView1;

  protected global::System.Web.UI.WebControls.CheckBox CheckShowOwn;

  protected global::System.Web.UI.WebControls.Button ButtonRefresh;

  protected global::System.Web.UI.WebControls.ObjectDataSource ObjectDataSource1;
}
