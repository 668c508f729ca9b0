<%@ Page Language="C#" MasterPageFile="~/ContentPage.master" AutoEventWireup="true" Inherits="JobList" Culture="auto:en-US" UICulture="auto:en-US" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" Runat="Server">

<div class="JobPageTitleSection">
    <h2><asp:Label ID="Label1" runat="server" Text="<%$ Resources:Resource, LabelJobListTitle %>"></asp:Label></h2>
    <h3><asp:Label ID="Label2" runat="server" Text="<%$ Resources:Resource, LabelJobListSubtitle %>"></asp:Label></h3>
</div>
    
<asp:Panel ID="Panel1" runat="server" CssClass="ListBody" ScrollBars="Auto">
    <asp:Label ID="LabelDeleteFailed" runat="server" Visible="False" ForeColor="Red" Text="<%$ Resources:Resource, ErrorJobListDeleteFailed %>"></asp:Label>
    
    <asp:GridView ID="GridView1" runat="server" DataSourceID="ObjectDataSource1" CssClass="ListView" AutoGenerateColumns="False" GridLines="None" DataKeyNames="JobId" OnRowDeleted="GridView1_RowDeleted">
        <Columns>
            <asp:BoundField DataField="JobId" HeaderText="JobId" ReadOnly="True" SortExpression="JobId" />
            <asp:BoundField DataField="SubmissionTime" HeaderText="SubmissionTime" ReadOnly="True" SortExpression="SubmissionTime" />
            <asp:BoundField DataField="Status" HeaderText="Status" ReadOnly="True" SortExpression="Status" />
            <asp:BoundField DataField="User" HeaderText="User" ReadOnly="True" SortExpression="User" />
            <asp:BoundField DataField="Message" HeaderText="Message" ReadOnly="True" SortExpression="Message" />
            <asp:CommandField ShowDeleteButton="True" />
        </Columns>
        <AlternatingRowStyle CssClass="ListViewAlternate" />
    </asp:GridView>
    <asp:CheckBox ID="CheckShowOwn" runat="server" CssClass="CheckShowOwn" Checked="True" AutoPostBack="True" Text="<%$ Resources:Resource, LabelDisplayOwnJobs %>" /> 
    <asp:Button ID="ButtonRefresh" runat="server" CssClass="ButtonRefresh" Text="<%$ Resources:Resource, LabelJobListRefresh %>" OnClick="ButtonRefresh_Click" />
    
    <asp:ObjectDataSource ID="ObjectDataSource1" runat="server" DeleteMethod="DeleteJob" SelectMethod="GetJobs" TypeName="Publisher.Web.DataSource.DataSource" OnObjectCreated="ObjectDataSource1_ObjectCreated">
        <DeleteParameters>
            <asp:Parameter Name="jobId" Type="Int32" />
        </DeleteParameters>
        <SelectParameters>
            <asp:ControlParameter ControlID="CheckShowOwn" DefaultValue="true" Name="showOnlyOwnJobs" PropertyName="Checked" Type="Boolean" />
        </SelectParameters>
    </asp:ObjectDataSource>
</asp:Panel>
</asp:Content>
