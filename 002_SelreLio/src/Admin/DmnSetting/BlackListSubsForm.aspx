<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BlackListSubsForm.aspx.cs" Inherits="SelreLio.Admin.DmnSetting.BlackListSubsForm" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Blacklist subscription</title>
</head>
<body>
    <form id="frmBLSubFrm" runat="server">
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                function GetRadWindow() {
                    var oWindow = null;
                    if (window.radWindow) oWindow = window.radWindow;
                    else if (window.frameElement && window.frameElement.radWindow) oWindow = window.frameElement.radWindow;
                    return oWindow;
                }
                // Called by the page after a save; "Save and close" (2) returns "notification;status;message" to the opener.
                function CloseWin(val, msg, status) {
                    var oWnd = GetRadWindow();
                    if (val == 2 && oWnd) oWnd.close('notification;' + status + ';' + msg);
                }
                // Category "1": the domain is subscribed already; "2": checked here, all its users get subscribed on save.
                function tvDomain_ClientNodeChecked(sender, args) {
                    var node = args.get_node();
                    if (node.get_checked()) {
                        if (node.get_category() != '1') node.set_category('2');
                    }
                    else if (node.get_category() == '2') node.set_category('');
                }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnSave" Value="1" runat="server" Text="Save" meta:resourcekey="tlbbtnSaveResource1" />
                <telerik:RadToolBarButton ID="tlbbtnSavenClose" Value="2" runat="server" Text="Save and close" meta:resourcekey="tlbbtnSavenCloseResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRefresh" Value="3" runat="server" Text="Refresh" CausesValidation="false" meta:resourcekey="tlbbtnRefreshResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Panel ID="pnlData" runat="server">
            <table>
                <tr>
                    <td><asp:Label ID="lblDomain" runat="server" Font-Bold="true" Text="Domains (check a domain to subscribe all its users):" meta:resourcekey="lblDomainResource1" /></td>
                    <td><asp:Label ID="lblUsers" runat="server" Font-Bold="true" Text="Users of the selected domain (select the users to subscribe):" meta:resourcekey="lblUsersResource1" /></td>
                </tr>
                <tr>
                    <td>
                        <telerik:RadTreeView ID="tvDomain" runat="server" CheckBoxes="true" OnNodeClick="tvDomain_NodeClick"
                            OnNodeCheck="tvDomain_NodeCheck" OnClientNodeChecked="tvDomain_ClientNodeChecked" />
                    </td>
                    <td>
                        <asp:Label ID="lblSrchUsr" runat="server" Text="Search user:" meta:resourcekey="lblSrchUsrResource1" />
                        <telerik:RadTextBox ID="txtSrchUsr" runat="server" Width="200px" />
                        <asp:ImageButton ID="btnSearchUsr" runat="server" AlternateText="Search" CausesValidation="false"
                            OnClick="btnSearchUsr_Click" meta:resourcekey="btnSearchUsrResource1" />
                        <fx:FXGrid ID="grdBLSub" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowMultiRowSelection="true"
                            OnNeedDataSource="grdBLSub_NeedDataSource" OnItemDataBound="grdBLSub_ItemDataBound">
                            <MasterTableView DataKeyNames="xUserID">
                                <Columns>
                                    <telerik:GridClientSelectColumn UniqueName="select" />
                                    <telerik:GridBoundColumn UniqueName="xUserID" DataField="xUserID" Display="false" />
                                    <telerik:GridBoundColumn UniqueName="xUserName" DataField="xUserName" HeaderText="User name" />
                                    <telerik:GridBoundColumn UniqueName="xDisplayName" DataField="xDisplayName" HeaderText="Display name" />
                                    <telerik:GridBoundColumn UniqueName="xIsBLSubscriber" DataField="xIsBLSubscriber" Display="false" />
                                    <telerik:GridBoundColumn UniqueName="xBLsID" DataField="xBLsID" Display="false" />
                                    <telerik:GridBoundColumn UniqueName="xSelect" DataField="xSelect" Display="false" />
                                </Columns>
                            </MasterTableView>
                        </fx:FXGrid>
                    </td>
                </tr>
            </table>
        </asp:Panel>
        <telerik:RadAjaxManager ID="ajxManager" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
