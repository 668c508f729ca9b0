<%@ Page Language="C#" MasterPageFile="~/ContentPage.master" AutoEventWireup="true" Inherits="Login" Culture="auto:en-US" UICulture="auto:en-US" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" Runat="Server">

<div class="JobPageTitleSection">
    <h2><asp:Label ID="LabelLogin" runat="server" Text="<%$ Resources:Resource, LabelLogin %>"></asp:Label></h2>
</div>

<asp:Panel ID="Panel1" runat="server" CssClass="ImageBody" DefaultButton="ButtonLogin">
    <asp:Label ID="Label3" runat="server" AssociatedControlID="TextBoxUserName" Text="<%$ Resources:Resource, LabelUsername %>"></asp:Label><br />
    <asp:TextBox ID="TextBoxUserName" runat="server"></asp:TextBox><br />
    <asp:Label ID="Label2" runat="server" AssociatedControlID="TextBoxPassword" Text="<%$ Resources:Resource, LabelPassword %>"></asp:Label><br />
    <asp:TextBox ID="TextBoxPassword" runat="server" TextMode="Password"></asp:TextBox><br />
    <asp:Button ID="ButtonLogin" runat="server" Text="<%$ Resources:Resource, ButtonLogin %>" OnClick="ButtonLogin_Click" /><br />
    <asp:Label ID="LabelBadCredentials" runat="server" CssClass="BadLabel" Visible="False"></asp:Label>
</asp:Panel>

<asp:Panel ID="Panel2" runat="server" Visible="False">
    <asp:Image ID="ImageBadVersion" runat="server" ImageUrl="~/Images/LargeWarning.png" />
    <asp:Label ID="LabelBadVersion" runat="server" CssClass="BadLabel" Text="<%$ Resources:Resource, WarningJavaMissing %>"></asp:Label>
</asp:Panel>
</asp:Content>
