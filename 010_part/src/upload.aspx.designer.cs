public partial class Upload
{
  protected global::System.Web.UI.WebControls.Panel PanelImage;

  protected global::System.Web.UI.WebControls.TextBox TextBoxImageFile;

  protected global::System.Web.UI.WebControls.Label LabelImageProgress;

  protected global::System.Web.UI.WebControls.Label LabelImageFailed;

  protected global::System.Web.UI.WebControls.Panel PanelPrint;

  protected global::System.Web.UI.WebControls.TextBox TextBoxPrintFile;

  protected global::System.Web.UI.WebControls.Label LabelPrintProgress;

  protected global::System.Web.UI.WebControls.Label LabelPrintFailed;

  protected global::System.Web.UI.WebControls.Panel PanelData;

  protected global::System.Web.UI.WebControls.TextBox TextBoxDataFile;

  protected global::System.Web.UI.WebControls.Label LabelDataProgress;

  protected global::System.Web.UI.WebControls.Label LabelDataFailed;

  protected global::System.Web.UI.WebControls.Image ImageWarning;

  protected global::System.Web.UI.WebControls.Label LabelUploadInProgress;

  protected global::System.Web.UI.WebControls.Image ImageSuccess;

  protected global::System.Web.UI.WebControls.Label LabelSuccess;

  protected global::System.Web.UI.WebControls.Image ImageFailure;

  protected global::System.Web.UI.WebControls.Label LabelCommitJobFailed;

  protected global::System.Web.UI.WebControls.HiddenField HiddenFieldIsDataUpload;

  protected global::System.Web.UI.WebControls.HiddenField HiddenFieldUploadProgress;

  protected global::System.Web.UI.WebControls.HiddenField HiddenFieldImageUploadId;

  protected global::System.Web.UI.WebControls.HiddenField HiddenFieldImageProgress;

  protected global::System.Web.UI.WebControls.HiddenField HiddenFieldPrintUploadId;

  protected global::System.Web.UI.WebControls.HiddenField HiddenFieldPrintProgress;

  protected global::System.Web.UI.WebControls.HiddenField HiddenFieldDatUploadId;

  protected global::System.Web.UI.WebControls.HiddenField HiddenFieldDatProgress;
}
