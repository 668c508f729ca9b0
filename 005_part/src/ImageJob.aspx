<%@ Page Language="C#" MasterPageFile="~/ContentPage.master" AutoEventWireup="true" Inherits="ImageJob" Culture="auto:en-US" UICulture="auto:en-US" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" Runat="Server">

<div class="TitleSection">
    <h2><asp:Label ID="Label11" runat="server" CssClass="BodyHeader" Text="<%$ Resources:Resource, LabelImageJobTitle %>"></asp:Label></h2>
    <h3><asp:Label ID="Label12" runat="server" CssClass="BodyHeader" Text="<%$ Resources:Resource, LabelImageJobSubtitle %>"></asp:Label></h3>
</div>

<asp:Panel ID="Panel1" runat="server" CssClass="ImageBody" ScrollBars="Auto">
    <div class="ImageSection">
        <asp:Label ID="Label4" runat="server" CssClass="BodyHeader" Text="<%$ Resources:Resource, LabelSectionImageFile %>"></asp:Label><br />
        <hr />
        <asp:Label ID="LabelBadImageFile" runat="server" CssClass="BadLabel" Visible="False" Text="<%$ Resources:Resource, ErrorInvalidImageFile %>"></asp:Label>
        <asp:TextBox ID="TextBoxImageFile" runat="server" CssClass="FileTextBox"></asp:TextBox><br />
        <asp:CheckBox ID="CheckBoxUseEmbedded" runat="server" Text="<%$ Resources:Resource, LabelUseEmbedded %>" />
    </div>

    <div class="RecordingOptionsSection">
        <asp:Label ID="Label5" runat="server" CssClass="BodyHeader" Text="<%$ Resources:Resource, LabelSectionRecordingOptions %>"></asp:Label><br />
        <hr />
        <table class="RecordingOptionsTable">
        <tr>
            <td colspan="2"><asp:Label ID="LabelBadMediaType" runat="server" ForeColor="Red" Visible="False" Text="<%$ Resources:Resource, ErrorBadMediaType %>"></asp:Label></td>
        </tr>
        <tr>
            <td><asp:Label ID="Label16" runat="server" Text="<%$ Resources:Resource, LabelMediaType %>"></asp:Label></td>
            <td><asp:DropDownList ID="DropDownListMediaTypes" runat="server"></asp:DropDownList></td>
        </tr>
        <tr>
            <td colspan="2"><asp:Label ID="LabelBadNumberOfJobs" runat="server" ForeColor="Red" Visible="False" Text="<%$ Resources:Resource, ErrorBadNumberOfJobs %>"></asp:Label></td>
        </tr>
        <tr>
            <td><asp:Label ID="Label15" runat="server" Text="<%$ Resources:Resource, LabelNumberOfCopies %>"></asp:Label></td>
            <td><asp:TextBox ID="TextBoxNumberOfCopies" runat="server" Text="1"></asp:TextBox></td>
        </tr>
        <tr>
            <td colspan="2"><asp:Label ID="LabelBadVerificationMode" runat="server" ForeColor="Red" Visible="False" Text="<%$ Resources:Resource, ErrorBadVerificationMode %>"></asp:Label></td>
        </tr>
        <tr>
            <td class="VerificationLabel"><asp:Label ID="Label14" runat="server" Text="<%$ Resources:Resource, LabelVerification %>"></asp:Label></td>
            <td>
                <asp:CheckBox ID="CheckBoxVerification" runat="server" Text="<%$ Resources:Resource, LabelCompareDisc %>" /><br />
                <asp:CheckBox ID="CheckBoxFastMediaCheck" runat="server" Text="<%$ Resources:Resource, LabelFastMediaCheck %>" /><br />
                <asp:CheckBox ID="CheckBoxFullMediaCheck" runat="server" Text="<%$ Resources:Resource, LabelFullMediaCheck %>" />
            </td>
        </tr>
        <tr>
            <td><asp:Label ID="LabelUseSorter" runat="server" Text="<%$ Resources:Resource, LabelOutputBin %>"></asp:Label></td>
            <td><asp:CheckBox ID="CheckBoxUseSorter" runat="server" Text="<%$ Resources:Resource, LabelUseSorter %>" /></td>
        </tr>
        </table>
    </div>

    <div class="PrintSection">
        <asp:Label ID="Label6" runat="server" CssClass="BodyHeader" Text="<%$ Resources:Resource, LabelSectionPrintFile %>"></asp:Label><br />
        <hr />
        <asp:Label ID="LabelUnsupportedPrintFile" runat="server" CssClass="BadLabel" Visible="False" Text="<%$ Resources:Resource, ErrorUnsupportedPrintExtension %>"></asp:Label>
        <asp:TextBox ID="TextBoxPrintFile" runat="server" CssClass="FileTextBox"></asp:TextBox>
    </div>

    <div class="DataSourceSection">
        <asp:Label ID="Label7" runat="server" CssClass="BodyHeader" Text="<%$ Resources:Resource, LabelSectionDataSource %>"></asp:Label><br />
        <hr />
        <asp:RadioButton ID="RadioButtonNoData" runat="server" GroupName="DataSource" Checked="True" OnClick="updateDataRadioControls ()" Text="<%$ Resources:Resource, LabelDataChoiseNoDataSource %>" /><br />
        <asp:RadioButton ID="RadioButtonDataFile" runat="server" GroupName="DataSource" OnClick="updateDataRadioControls ()" Text="<%$ Resources:Resource, LabelDataChoiseDataFile %>" /><br />
        <asp:Label ID="LabelBadDatFile" runat="server" CssClass="BadLabel" Visible="False" Text="<%$ Resources:Resource, ErrorInvalidDataFile %>"></asp:Label>
        <asp:TextBox ID="TextBoxDataFile" runat="server" CssClass="FileTextBox"></asp:TextBox><br />
        <div class="DataOptionsContent">
            <asp:Label ID="LabelRecordNumber" runat="server" Text="<%$ Resources:Resource, LabelDataSelectStartRecord %>"></asp:Label><br />
            <asp:Label ID="LabelBadStartRecord" runat="server" ForeColor="Red" Visible="False" Text="<%$ Resources:Resource, ErrorBadNumber %>"></asp:Label>
            <asp:TextBox ID="TextBoxStartRecord" runat="server" CssClass="TextBoxStartRecord" Text="0"></asp:TextBox><br />
            <asp:CheckBox ID="CheckBoxIncrement" runat="server" CssClass="CheckBoxIncrement" Text="<%$ Resources:Resource, LabelDataIncrementRecordNumbers %>" /><br /><br />
        </div>
        <asp:RadioButton ID="RadioButtonOdbc" runat="server" GroupName="DataSource" OnClick="updateDataRadioControls ()" Text="<%$ Resources:Resource, LabelDataChoiseDatabase %>" />
        <asp:Label ID="LabelBadOdbc" runat="server" ForeColor="Red" Visible="False" Text="<%$ Resources:Resource, ErrorDataSourceBadODBC %>"></asp:Label>
        <table class="DatabaseTable">
        <tr>
            <td colspan="2"><asp:Label ID="LabelBadOdbcQuery" runat="server" ForeColor="Red" Visible="False" Text="<%$ Resources:Resource, ErrorDataSourceBadQuery %>"></asp:Label></td>
        </tr>
        <tr>
            <td><asp:Label ID="LabelOdbcQuery" runat="server" Text="<%$ Resources:Resource, LabelDataSourceQuery %>"></asp:Label></td>
            <td><asp:TextBox ID="TextBoxOdbcQuery" runat="server"></asp:TextBox></td>
        </tr>
        <tr>
            <td><asp:Label ID="LabelOdbcUserName" runat="server" Text="<%$ Resources:Resource, LabelUsername %>"></asp:Label></td>
            <td><asp:TextBox ID="TextBoxOdbcUserName" runat="server"></asp:TextBox></td>
        </tr>
        <tr>
            <td><asp:Label ID="LabelOdbcPassword" runat="server" Text="<%$ Resources:Resource, LabelPassword %>"></asp:Label></td>
            <td><asp:TextBox ID="TextBoxOdbcPassword" runat="server" TextMode="Password"></asp:TextBox></td>
        </tr>
        </table>
    </div>

    <div class="DataOptionsSection">
        <asp:Label ID="Label8" runat="server" CssClass="BodyHeader" Text="<%$ Resources:Resource, LabelSectionDataOptions %>"></asp:Label><br />
        <hr />
        <div class="DataOptionsContent">
            <asp:CheckBox ID="CheckBoxSerialNumber" runat="server" CssClass="CheckBoxSerialNumber" Text="<%$ Resources:Resource, LabelDataSerialNumber %>" /><br />
            <asp:Label ID="LabelBadSerialNumber" runat="server" ForeColor="Red" Visible="False" Text="<%$ Resources:Resource, ErrorBadSerialNumber %>"></asp:Label>
            <asp:TextBox ID="TextBoxSerialNumber" runat="server" CssClass="TextBoxSerialNumber" Text="0"></asp:TextBox>
            <asp:Label ID="Label13" runat="server" Text="<%$ Resources:Resource, LabelDataSerialNumberStartValue %>"></asp:Label>
        </div>
    </div>
</asp:Panel>

<div class="RecordSection">
    <asp:Label ID="Label9" runat="server" CssClass="RecordText" Text="<%$ Resources:Resource, LabelStartRecording %>"></asp:Label>
    <asp:ImageButton ID="RecordButton" runat="server" CssClass="RecordButton" ImageUrl="Images/MetallicFrameButtonActive.png" AlternateText="<%$ Resources:Resource, LabelStartRecordingAlt %>" OnClick="RecordButton_Click" />
</div>

<script type="text/javascript">

// Data source modes of the radio buttons.
var DM_NONE = 0;
var DM_DAT = 1;
var DM_ODBC = 2;

function initializeControls ()
{
    updateDataRadioControls ();
}

function updateDataRadioControls ()
{
    var dataMode = DM_NONE;

    if (document.getElementById ("<%= RadioButtonDataFile.ClientID %>").checked)
    {
        dataMode = DM_DAT;
    }
    else if (document.getElementById ("<%= RadioButtonOdbc.ClientID %>").checked)
    {
        dataMode = DM_ODBC;
    }

    updateDataControls (dataMode);
}

// Enables the controls of the chosen data source only.
function updateDataControls (dataMode)
{
    EnableControl ("<%= TextBoxDataFile.ClientID %>", (dataMode == DM_DAT));
    EnableControl ("<%= TextBoxStartRecord.ClientID %>", (dataMode == DM_DAT));
    EnableControl ("<%= CheckBoxIncrement.ClientID %>", (dataMode == DM_DAT));
    EnableControl ("<%= TextBoxOdbcQuery.ClientID %>", (dataMode == DM_ODBC));
    EnableControl ("<%= TextBoxOdbcUserName.ClientID %>", (dataMode == DM_ODBC));
    EnableControl ("<%= TextBoxOdbcPassword.ClientID %>", (dataMode == DM_ODBC));
}

function EnableControl (id, enable)
{
    var control = document.getElementById (id);

    if (control != null)
    {
        control.disabled = !enable;
    }
}

</script>
</asp:Content>
