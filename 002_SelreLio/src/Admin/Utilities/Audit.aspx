<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Audit.aspx.cs" Inherits="SelreLio.Admin.Utilities.Admin_Utilities_Audit" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Audit</title>
</head>
<body>
    <form id="frmAudit" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                function showWin(id) { var w = $find('<%= winAudit.ClientID %>'); w.setUrl('ActionDetails.aspx?id=' + id); w.show(); }
                // The entry's page reports "notification;status;message" when it closes.
                function winAudit_ClientClose(sender, args) { if (args.get_argument()) $find('<%= ajxManager.ClientID %>').ajaxRequest(args.get_argument()); }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnRefresh" runat="server" Value="3" Text="Refresh" meta:resourcekey="tlbbtnRefreshResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRemove" runat="server" Value="8" Text="Delete" meta:resourcekey="tlbbtnRemoveResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRemoveAll" runat="server" Value="9" Text="Delete all" meta:resourcekey="tlbbtnRemoveAllResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <table>
            <tr><td><asp:Label ID="lblStart" runat="server" Text="From" meta:resourcekey="lblStartResource1" /></td><td><telerik:RadDateTimePicker ID="dtpStart" runat="server" /></td>
                <td><asp:Label ID="lblEndDate" runat="server" Text="To" meta:resourcekey="lblEndDateResource1" /></td><td><telerik:RadDateTimePicker ID="dtpEnd" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lblActGrp" runat="server" Text="Group" meta:resourcekey="lblActGrpResource1" /></td>
                <td><telerik:RadComboBox ID="ddlActGrp" runat="server" DataTextField="Value" DataValueField="Key" AutoPostBack="true" OnSelectedIndexChanged="ddlActGrp_SelectedIndexChanged" /></td>
                <td><asp:Label ID="lblActTitle" runat="server" Text="Action" meta:resourcekey="lblActTitleResource1" /></td>
                <td><telerik:RadComboBox ID="ddlActTitle" runat="server" DataTextField="Value" DataValueField="Key" /></td></tr>
            <tr><td><asp:Label ID="lblPrimaryUsr" runat="server" Text="User" meta:resourcekey="lblPrimaryUsrResource1" /></td><td><telerik:RadTextBox ID="txtPrimaryUsr" runat="server" /></td>
                <td><asp:Label ID="lblSecondaryUsr" runat="server" Text="For user" meta:resourcekey="lblSecondaryUsrResource1" /></td><td><telerik:RadTextBox ID="txtSecondaryUsr" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lblIsError" runat="server" Text="Error" meta:resourcekey="lblIsErrorResource1" /></td>
                <td><telerik:RadComboBox ID="ddlIsError" runat="server">
                    <Items>
                        <telerik:RadComboBoxItem Value="-1" Text="Any" />
                        <telerik:RadComboBoxItem Value="1" Text="Yes" />
                        <telerik:RadComboBoxItem Value="0" Text="No" />
                    </Items>
                </telerik:RadComboBox></td>
                <td colspan="2"><asp:Button ID="btnFilter" runat="server" Text="Filter" OnClick="btnFilter_Click" meta:resourcekey="btnFilterResource1" /></td></tr>
        </table>
        <fx:FXGrid ID="grdAudit" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowCustomPaging="true" AllowSorting="true" AllowMultiRowSelection="true"
            OnNeedDataSource="grdAudit_NeedDataSource" OnItemDataBound="grdAudit_ItemDataBound" OnSortCommand="grdAudit_SortCommand">
            <MasterTableView DataKeyNames="xLogID" AllowCustomSorting="true">
                <Columns>
                    <telerik:GridClientSelectColumn UniqueName="select" />
                    <telerik:GridImageColumn UniqueName="view" ImageUrl="../../Images/check3.png" AlternateText="View" />
                    <telerik:GridBoundColumn UniqueName="xLogID" DataField="xLogID" Display="false" />
                    <telerik:GridBoundColumn UniqueName="xCrDate" DataField="xCrDate" SortExpression="xCrDate" HeaderText="Date" meta:resourcekey="xCrDateResource1" />
                    <telerik:GridBoundColumn UniqueName="xActionGrp" DataField="xActionGrp" SortExpression="xActionGrp" HeaderText="Group" meta:resourcekey="xActionGrpResource1" />
                    <telerik:GridBoundColumn UniqueName="xActionTitle" DataField="xActionTitle" SortExpression="xActionTitle" HeaderText="Action" meta:resourcekey="xActionTitleResource1" />
                    <telerik:GridBoundColumn UniqueName="xMessage" DataField="xMessage" SortExpression="xMessage" HeaderText="Message" meta:resourcekey="xMessageResource1" />
                    <telerik:GridBoundColumn UniqueName="xPriUser" DataField="xPriUser" SortExpression="xPriUser" HeaderText="User" meta:resourcekey="xPriUserResource1" />
                    <telerik:GridBoundColumn UniqueName="xSecUser" DataField="xSecUser" SortExpression="xSecUser" HeaderText="For user" meta:resourcekey="xSecUserResource1" />
                    <telerik:GridBoundColumn UniqueName="xIPAddress" DataField="xIPAddress" SortExpression="xIPAddress" HeaderText="IP address" meta:resourcekey="xIPAddressResource1" />
                    <telerik:GridBoundColumn UniqueName="xIsError" DataField="xIsError" SortExpression="xIsError" HeaderText="Error" meta:resourcekey="xIsErrorResource1" />
                </Columns>
            </MasterTableView>
        </fx:FXGrid>
        <telerik:RadWindow ID="winAudit" runat="server" Modal="true" Width="600px" Height="500px" OnClientClose="winAudit_ClientClose" Title="Log entry" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" OnAjaxRequest="ajxManager_AjaxRequest" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
