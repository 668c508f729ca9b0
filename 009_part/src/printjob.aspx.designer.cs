public partial class PrintJob
{
  protected global::System.Web.UI.WebControls.Label LabelBadPrintFile;

  protected global::System.Web.UI.WebControls.Label LabelUnsupportedPrintFile;

  protected global::System.Web.UI.WebControls.TextBox TextBoxPrintFile;

  protected global::System.Web.UI.WebControls.Label LabelBadMediaType;

  protected global::System.Web.UI.WebControls.DropDownList DropDownListMediaTypes;

  protected global::System.Web.UI.WebControls.Label LabelBadNumberOfJobs;

  protected global::System.Web.UI.WebControls.TextBox TextBoxNumberOfCopies;

  protected global::System.Web.UI.WebControls.RadioButton RadioButtonDataFile;

  protected global::System.Web.UI.WebControls.Label LabelBadDatFile;

  protected global::System.Web.UI.WebControls.TextBox TextBoxDataFile;

  protected global::System.Web.UI.WebControls.Label LabelBadStartRecord;

  protected global::System.Web.UI.WebControls.TextBox TextBoxStartRecord;

  protected global::System.Web.UI.WebControls.CheckBox CheckBoxIncrement;

  protected global::System.Web.UI.WebControls.RadioButton RadioButtonOdbc;

  protected global::System.Web.UI.WebControls.Label LabelBadOdbc;

  protected global::System.Web.UI.WebControls.Label LabelBadOdbcQuery;

  protected global::System.Web.UI.WebControls.TextBox TextBoxOdbcQuery;

  protected global::System.Web.UI.WebControls.TextBox TextBoxOdbcUserName;

  protected global::System.Web.UI.WebControls.TextBox TextBoxOdbcPassword;

  protected global::System.Web.UI.WebControls.Label LabelBadSerialNumber;

  protected global::System.Web.UI.WebControls.CheckBox CheckBoxSerialNumber;

  protected global::System.Web.UI.WebControls.TextBox TextBoxSerialNumber;
}
