<%@ Page Language="C#" MasterPageFile="~/ContentPage.master" AutoEventWireup="true" Inherits="Upload" Culture="auto:en-US" UICulture="auto:en-US" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" Runat="Server">

<div class="TitleSection">
    <h2><asp:Label ID="Label11" runat="server" CssClass="BodyHeader" Text="<%$ Resources:Resource, LabelUpdateTitle %>"></asp:Label></h2>
    <h3><asp:Label ID="Label12" runat="server" CssClass="BodyHeader" Text="<%$ Resources:Resource, LabelUpdateSubtitle %>"></asp:Label></h3>
</div>

<asp:Panel ID="Panel1" runat="server" CssClass="ImageBody" ScrollBars="Auto">
    <asp:Panel ID="PanelImage" runat="server" CssClass="ImageSection" Visible="False">
        <asp:Label ID="Label1" runat="server" CssClass="BodyHeader" Text="<%$ Resources:Resource, LabelSectionImageFile %>"></asp:Label><br />
        <hr />
        <asp:TextBox ID="TextBoxImageFile" runat="server" CssClass="FileTextBox" ReadOnly="True"></asp:TextBox><br />
        <asp:Label ID="Label2" runat="server" Text="<%$ Resources:Resource, LabelProgress %>"></asp:Label>
        <asp:Label ID="LabelImageProgress" runat="server"></asp:Label><br />
        <asp:Label ID="LabelImageFailed" runat="server" CssClass="BadLabel" Visible="False" Text="<%$ Resources:Resource, ErrorImageUploadFailed %>"></asp:Label>
    </asp:Panel>

    <asp:Panel ID="PanelPrint" runat="server" CssClass="PrintSection" Visible="False">
        <asp:Label ID="Label3" runat="server" CssClass="BodyHeader" Text="<%$ Resources:Resource, LabelSectionPrintFile %>"></asp:Label><br />
        <hr />
        <asp:TextBox ID="TextBoxPrintFile" runat="server" CssClass="FileTextBox" ReadOnly="True"></asp:TextBox><br />
        <asp:Label ID="Label4" runat="server" Text="<%$ Resources:Resource, LabelProgress %>"></asp:Label>
        <asp:Label ID="LabelPrintProgress" runat="server"></asp:Label><br />
        <asp:Label ID="LabelPrintFailed" runat="server" CssClass="BadLabel" Visible="False" Text="<%$ Resources:Resource, ErrorPrintUploadFailed %>"></asp:Label>
    </asp:Panel>

    <asp:Panel ID="PanelData" runat="server" CssClass="DataSourceSection" Visible="False">
        <asp:Label ID="Label5" runat="server" CssClass="BodyHeader" Text="<%$ Resources:Resource, LabelDataFile %>"></asp:Label><br />
        <hr />
        <asp:TextBox ID="TextBoxDataFile" runat="server" CssClass="FileTextBox" ReadOnly="True"></asp:TextBox><br />
        <asp:Label ID="Label6" runat="server" Text="<%$ Resources:Resource, LabelProgress %>"></asp:Label>
        <asp:Label ID="LabelDataProgress" runat="server"></asp:Label><br />
        <asp:Label ID="LabelDataFailed" runat="server" CssClass="BadLabel" Visible="False" Text="<%$ Resources:Resource, ErrorDataUploadFailed %>"></asp:Label>
    </asp:Panel>

    <div class="UploadStatusSection">
        <asp:Label ID="Label7" runat="server" CssClass="BodyHeader" Text="<%$ Resources:Resource, LabelUploadStatus %>"></asp:Label><br />
        <hr />
        <asp:Image ID="ImageWarning" runat="server" ImageUrl="~/Images/LargeWarning.png" />
        <asp:Label ID="LabelUploadInProgress" runat="server" Text="<%$ Resources:Resource, WarningUploadInProgress %>"></asp:Label>
        <asp:Image ID="ImageSuccess" runat="server" ImageUrl="~/Images/LargeNoError.png" Visible="False" />
        <asp:Label ID="LabelSuccess" runat="server" Text="<%$ Resources:Resource, LabelCommitJobSuccess %>" Visible="False"></asp:Label>
        <asp:Image ID="ImageFailure" runat="server" ImageUrl="~/Images/LargeErrorIcon.png" Visible="False" />
        <asp:Label ID="LabelCommitJobFailed" runat="server" CssClass="BadLabel" Text="<%$ Resources:Resource, ErrorCommitJobFailed %>" Visible="False"></asp:Label><br />
        <input type="button" id="ButtonUpload" value="<%= Resources.Resource.LabelUpdateTitle %>" style="display: none;" onclick="UploadControl.upload ()" />
    </div>
</asp:Panel>

<asp:HiddenField ID="HiddenFieldIsDataUpload" runat="server" />
<asp:HiddenField ID="HiddenFieldUploadProgress" runat="server" />
<asp:HiddenField ID="HiddenFieldImageUploadId" runat="server" />
<asp:HiddenField ID="HiddenFieldImageProgress" runat="server" />
<asp:HiddenField ID="HiddenFieldPrintUploadId" runat="server" />
<asp:HiddenField ID="HiddenFieldPrintProgress" runat="server" />
<asp:HiddenField ID="HiddenFieldDatUploadId" runat="server" />
<asp:HiddenField ID="HiddenFieldDatProgress" runat="server" />
<asp:Button ID="UploadCompleted" runat="server" OnClick="UploadCompleted_Click" style="display: none;" />

<%-- The upload applet's stand-in (stubs/UploadApplet): it sends the files and then clicks UploadCompleted. --%>
<script type="text/javascript" src="UploadControl.js"></script>
<script type="text/javascript">
UploadControl.initialize ({
    start: "ButtonUpload",
    commit: "<%= UploadCompleted.ClientID %>",
    progress: "<%= HiddenFieldUploadProgress.ClientID %>",
    isDataUpload: "<%= HiddenFieldIsDataUpload.ClientID %>",
    files: [
        { textBox: "<%= TextBoxImageFile.ClientID %>", label: "<%= LabelImageProgress.ClientID %>", uploadId: "<%= HiddenFieldImageUploadId.ClientID %>", percent: "<%= HiddenFieldImageProgress.ClientID %>", folder: true },
        { textBox: "<%= TextBoxPrintFile.ClientID %>", label: "<%= LabelPrintProgress.ClientID %>", uploadId: "<%= HiddenFieldPrintUploadId.ClientID %>", percent: "<%= HiddenFieldPrintProgress.ClientID %>" },
        { textBox: "<%= TextBoxDataFile.ClientID %>", label: "<%= LabelDataProgress.ClientID %>", uploadId: "<%= HiddenFieldDatUploadId.ClientID %>", percent: "<%= HiddenFieldDatProgress.ClientID %>" }
    ]
});
</script>
</asp:Content>
