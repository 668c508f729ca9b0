public partial class MainPage
{
    protected global::System.Web.UI.WebControls.Label Label1;
    protected global::System.Web.UI.WebControls.Label Label2;
    protected global::System.Web.UI.WebControls.Label Label5;
    protected global::System.Web.UI.WebControls.Image Image1;
    protected global::System.Web.UI.WebControls.LinkButton LinkButton1;
    protected global::System.Web.UI.WebControls.Image ImageButtonImage;
    protected global::System.Web.UI.WebControls.LinkButton Label3;
    protected global::System.Web.UI.WebControls.Image ImageButtonPrint;
    protected global::System.Web.UI.WebControls.LinkButton Label4;
    protected global::System.Web.UI.WebControls.Label Label6;
    protected global::System.Web.UI.WebControls.Image ImageStatusIcon;
    protected global::System.Web.UI.WebControls.Label LabelStatus;
    protected global::System.Web.UI.WebControls.Image ImageBinStatus1;
    protected global::System.Web.UI.WebControls.Label LabelBinStatus1;
    protected global::System.Web.UI.WebControls.Image ImageBinStatus2;
    protected global::System.Web.UI.WebControls.Label LabelBinStatus2;
    protected global::System.Web.UI.WebControls.Image ImageBinStatus3;
    protected global::System.Web.UI.WebControls.Label LabelBinStatus3;
    protected global::System.Web.UI.WebControls.Image ImageBinStatus4;
    protected global::System.Web.UI.WebControls.Label LabelBinStatus4;
    protected global::System.Web.UI.WebControls.Image ImageBinStatus5;
    protected global::System.Web.UI.WebControls.Label LabelBinStatus5;
    protected global::System.Web.UI.WebControls.Image ImageBinStatus6;
    protected global::System.Web.UI.WebControls.Label LabelBinStatus6;
    protected global::System.Web.UI.UpdatePanel UpdatePanel1;
    protected global::System.Web.UI.Timer TimerStatusUpdate;
}
