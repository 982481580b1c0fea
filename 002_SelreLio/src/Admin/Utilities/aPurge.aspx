<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="aPurge.aspx.cs" Inherits="SelreLio.Admin.Utilities.aPurge" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Auto-purge</title>
</head>
<body>
    <form id="frmPurge" runat="server">
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnSave" runat="server" Value="1" Text="Save" meta:resourcekey="tlbbtnSaveResource1" />
                <telerik:RadToolBarButton ID="tlbbtnSaveAll" runat="server" Value="2" Text="Apply to all domains" meta:resourcekey="tlbbtnSaveAllResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Image ID="imgDmn" runat="server" Visible="false" />
        <asp:Label ID="lblDomain" runat="server" Text="Domain" meta:resourcekey="lblDomainResource1" />
        <telerik:RadComboBox ID="ddlDomain" runat="server" Width="250px">
            <ItemTemplate><telerik:RadTreeView ID="tvDomain" runat="server" OnNodeClick="tvDomain_NodeClick" /></ItemTemplate>
            <Items><telerik:RadComboBoxItem Text="" /></Items>
        </telerik:RadComboBox>
        <asp:Panel ID="pnlData" runat="server">
            <asp:Image ID="imgIndex" runat="server" Visible="false" />
            <asp:Label ID="lblPurgeSett" runat="server" Text="Auto-purge" meta:resourcekey="lblPurgeSettResource1" />
            <table>
                <tr><td><asp:Label ID="lblPrgAction" runat="server" Text="Action" meta:resourcekey="lblPrgActionResource1" /></td><td><telerik:RadComboBox ID="ddlPrgAction" runat="server"><Items><telerik:RadComboBoxItem Value="TRASH" Text="Move to the trash" /><telerik:RadComboBoxItem Value="DELETE" Text="Delete" /></Items></telerik:RadComboBox></td></tr>
                <tr><td><asp:Label ID="lblStartPrg" runat="server" Text="Daily at (UTC)" meta:resourcekey="lblStartPrgResource1" /></td><td><telerik:RadTimePicker ID="tpStartPrg" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblPrgOlder" runat="server" Text="Messages older than (days)" meta:resourcekey="lblPrgOlderResource1" /></td><td><telerik:RadNumericTextBox ID="txtPrgOlder" runat="server" NumberFormat-DecimalDigits="0" /></td></tr>
                <tr><td><asp:Label ID="lblEnable" runat="server" Text="Active" meta:resourcekey="lblEnableResource1" /></td><td><telerik:RadComboBox ID="ddlEnable" runat="server"><Items><telerik:RadComboBoxItem Value="0" Text="No" /><telerik:RadComboBoxItem Value="1" Text="Yes" /></Items></telerik:RadComboBox></td></tr>
                <tr><td><asp:Label ID="lblPrgExtDwlOpt" runat="server" Text="Export before purging" meta:resourcekey="lblPrgExtDwlOptResource1" /></td><td><telerik:RadComboBox ID="ddlPrgExtDwlOpt" runat="server"><Items><telerik:RadComboBoxItem Value="0" Text="None" /></Items></telerik:RadComboBox></td></tr>
                <tr><td><asp:Label ID="lblLastPrg" runat="server" Text="Last purge" meta:resourcekey="lblLastPrgResource1" /></td><td><asp:Label ID="lblLastPrgVal" runat="server" /></td></tr>
            </table>
        </asp:Panel>
        <asp:HiddenField ID="hfPurgeID" runat="server" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
