<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="aDmnInfo.aspx.cs" Inherits="SelreLio.Admin.DmnMgnt.Admin_DmnMgnt_DomainInfo" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Domains</title>
</head>
<body>
    <form id="frmDmnInfo" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                // Remembers the clicked domain, so the page keeps it selected after an AJAX request.
                function tvDomain_ClientNodeClicking(sender, args) {
                    document.getElementById('<%= hfDmnID.ClientID %>').value = args.get_node().get_value();
                }
                // Create and Move open a dialog, Rename edits the node in place; Delete posts back.
                function cmnTvDomain_ClientItemClicking(sender, args) {
                    var node = args.get_node();
                    switch (args.get_menuItem().get_value()) {
                        case '1':
                            args.set_cancel(true);
                            showWin('aNewDomain.aspx?id=' + node.get_value());
                            break;
                        case '3':
                            args.set_cancel(true);
                            node.startEdit();
                            break;
                        case '4':
                            args.set_cancel(true);
                            showWin('aMoveDomain.aspx?id=' + node.get_value());
                            break;
                    }
                }
                function showWin(url) {
                    var oWnd = $find('<%= winDmnInfo.ClientID %>');
                    oWnd.setUrl(url);
                    oWnd.show();
                }
                // The dialog returns "notification;status;message;domain id".
                function winDmnInfo_ClientClose(sender, args) {
                    var arg = args.get_argument();
                    if (arg) {
                        var parts = arg.split(';');
                        if (parts.length > 3) document.getElementById('<%= hfDmnID.ClientID %>').value = parts[3];
                        $find('<%= ajxManager.ClientID %>').ajaxRequest(arg);
                    }
                }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnSave" Value="1" runat="server" Text="Save" meta:resourcekey="tlbbtnSaveResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRefresh" Value="3" runat="server" Text="Refresh" CausesValidation="false" meta:resourcekey="tlbbtnRefreshResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Panel ID="pnlData" runat="server">
            <telerik:RadSplitter ID="spt" runat="server" Width="100%" Height="500px">
                <telerik:RadPane ID="pnTreeView" runat="server" Width="250px">
                    <telerik:RadTreeView ID="tvDomain" runat="server" AllowNodeEditing="true"
                        OnNodeClick="tvDomain_NodeClick" OnNodeEdit="tvDomain_NodeEdit" OnContextMenuItemClick="tvDomain_ContextMenuItemClick"
                        OnClientNodeClicking="tvDomain_ClientNodeClicking" OnClientContextMenuItemClicking="cmnTvDomain_ClientItemClicking">
                        <ContextMenus>
                            <telerik:RadTreeViewContextMenu ID="cmnTvDomain" runat="server">
                                <Items>
                                    <telerik:RadMenuItem ID="itmCreate" Value="1" runat="server" Text="Create sub-domain" meta:resourcekey="itmCreateResource1" />
                                    <telerik:RadMenuItem ID="itmDelete" Value="2" runat="server" Text="Delete" meta:resourcekey="itmDeleteResource1" />
                                    <telerik:RadMenuItem ID="itmRename" Value="3" runat="server" Text="Rename" meta:resourcekey="itmRenameResource1" />
                                    <telerik:RadMenuItem ID="itmMove" Value="4" runat="server" Text="Move" meta:resourcekey="itmMoveResource1" />
                                </Items>
                            </telerik:RadTreeViewContextMenu>
                        </ContextMenus>
                    </telerik:RadTreeView>
                </telerik:RadPane>
                <telerik:RadSplitBar ID="spb" runat="server" />
                <telerik:RadPane ID="pnDomainInfo" runat="server">
                    <asp:Panel ID="pnlDomain" runat="server">
                        <table>
                            <tr>
                                <td><asp:Image ID="imgDmnInfo" runat="server" Visible="false" /></td>
                                <td colspan="2"><asp:Label ID="lblDomainInfo" runat="server" Font-Bold="true" Text="Domain information" meta:resourcekey="lblDomainInfoResource1" /></td>
                            </tr>
                            <tr>
                                <td></td>
                                <td>
                                    <asp:Label ID="lblDmnNm" runat="server" Text="Domain name:" meta:resourcekey="lblDmnNmResource1" />
                                    <asp:RequiredFieldValidator ID="rfvDmnNm" runat="server" ControlToValidate="txtDmnNm" Display="Dynamic"
                                        ErrorMessage="Domain name is required." Text="*" meta:resourcekey="rfvDmnNmResource1" />
                                </td>
                                <td><telerik:RadTextBox ID="txtDmnNm" runat="server" Width="250px" MaxLength="128" /></td>
                            </tr>
                            <tr>
                                <td></td>
                                <td><asp:Label ID="lblDesc" runat="server" Text="Description:" meta:resourcekey="lblDescResource1" /></td>
                                <td><telerik:RadTextBox ID="txtDesc" runat="server" Width="250px" MaxLength="512" /></td>
                            </tr>
                            <tr>
                                <td></td>
                                <td><asp:Label ID="lblDateCreated" runat="server" Text="Date created:" meta:resourcekey="lblDateCreatedResource1" /></td>
                                <td><telerik:RadTextBox ID="txtDateCreated" runat="server" Width="250px" ReadOnly="true" /></td>
                            </tr>
                            <tr>
                                <td></td>
                                <td><asp:Label ID="lblActv" runat="server" Text="Active:" meta:resourcekey="lblActvResource1" /></td>
                                <td>
                                    <telerik:RadComboBox ID="ddlActv" runat="server" Width="100px">
                                        <Items>
                                            <telerik:RadComboBoxItem Value="1" Text="Yes" />
                                            <telerik:RadComboBoxItem Value="0" Text="No" />
                                        </Items>
                                    </telerik:RadComboBox>
                                </td>
                            </tr>
                            <tr>
                                <td><asp:Image ID="imgUsrSumm" runat="server" Visible="false" /></td>
                                <td colspan="2"><asp:Label ID="lblUsrSumry" runat="server" Font-Bold="true" Text="Users of this domain" meta:resourcekey="lblUsrSumryResource1" /></td>
                            </tr>
                            <tr>
                                <td></td>
                                <td><asp:Label ID="lblTtlUsr" runat="server" Text="Total users:" meta:resourcekey="lblTtlUsrResource1" /></td>
                                <td><telerik:RadTextBox ID="txtTtlUsr" runat="server" ReadOnly="true" /></td>
                            </tr>
                            <tr>
                                <td></td>
                                <td><asp:Label ID="lblSyncUsr" runat="server" Text="Synchronized users:" meta:resourcekey="lblSyncUsrResource1" /></td>
                                <td><telerik:RadTextBox ID="txtSyncUsr" runat="server" ReadOnly="true" /></td>
                            </tr>
                            <tr>
                                <td></td>
                                <td><asp:Label ID="lblNonSyncUsr" runat="server" Text="Other users:" meta:resourcekey="lblNonSyncUsrResource1" /></td>
                                <td><telerik:RadTextBox ID="txtNonSyncUsr" runat="server" ReadOnly="true" /></td>
                            </tr>
                            <tr>
                                <td><asp:Image ID="imgCDmn" runat="server" Visible="false" /></td>
                                <td colspan="2"><asp:Label ID="lblUsrSumryInclSub" runat="server" Font-Bold="true" Text="Users including sub-domains" meta:resourcekey="lblUsrSumryInclSubResource1" /></td>
                            </tr>
                            <tr>
                                <td></td>
                                <td><asp:Label ID="lblTtlUsrInclSub" runat="server" Text="Total users:" meta:resourcekey="lblTtlUsrInclSubResource1" /></td>
                                <td><telerik:RadTextBox ID="txtTtlUsrInclSub" runat="server" ReadOnly="true" /></td>
                            </tr>
                            <tr>
                                <td></td>
                                <td><asp:Label ID="lblSyncUsrInclSub" runat="server" Text="Synchronized users:" meta:resourcekey="lblSyncUsrInclSubResource1" /></td>
                                <td><telerik:RadTextBox ID="txtSyncUsrInclSub" runat="server" ReadOnly="true" /></td>
                            </tr>
                            <tr>
                                <td></td>
                                <td><asp:Label ID="lblNonSyncUsrInclSub" runat="server" Text="Other users:" meta:resourcekey="lblNonSyncUsrInclSubResource1" /></td>
                                <td><telerik:RadTextBox ID="txtNonSyncUsrInclSub" runat="server" ReadOnly="true" /></td>
                            </tr>
                        </table>
                    </asp:Panel>
                </telerik:RadPane>
            </telerik:RadSplitter>
        </asp:Panel>
        <asp:HiddenField ID="hfDmnID" runat="server" />
        <telerik:RadWindow ID="winDmnInfo" runat="server" Modal="true" Width="500px" Height="300px"
            OnClientClose="winDmnInfo_ClientClose" Title="Domain" meta:resourcekey="winDmnInfoResource1" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" OnAjaxRequest="ajxManager_AjaxRequest" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
        <telerik:RadAjaxLoadingPanel ID="alp2" runat="server" />
    </form>
</body>
</html>
