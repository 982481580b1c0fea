<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Admin_DmnMgnt_UserGroupsForm.aspx.cs" Inherits="SelreLio.Admin.DmnMgnt.Admin_DmnMgnt_UserGroupsForm" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>User groups</title>
</head>
<body>
    <form id="frmUsrGrp" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                function getDomainID() {
                    var node = $find('<%= ddlDomain.Items[0].FindControl("tvDomain").ClientID %>').get_selectedNode();
                    return node ? node.get_value() : '';
                }
                // Opens the user group editor: an empty id creates a new group in the selected domain.
                function showWin(id) {
                    var url = 'UserGrpEditForm.aspx?did=' + getDomainID();
                    if (id) url += '&id=' + id;
                    var oWnd = $find('<%= winUsrGrp.ClientID %>');
                    oWnd.setUrl(url);
                    oWnd.show();
                }
                function tlbMenu_ClientButtonClicking(sender, args) {
                    if (args.get_item().get_value() == '1') {
                        args.set_cancel(true);
                        showWin('');
                    }
                }
                // The editor returns "notification;status;message"; closing it without a result still refreshes the list.
                function winUsrGrp_ClientClose(sender, args) {
                    var arg = args.get_argument();
                    $find('<%= ajxManager.ClientID %>').ajaxRequest(arg ? arg : 'notification;ok;');
                }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadWindow ID="winUsrGrp" runat="server" Modal="true" Width="700px" Height="550px"
            OnClientClose="winUsrGrp_ClientClose" Title="User group" meta:resourcekey="winUsrGrpResource1" />
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" OnClientButtonClicking="tlbMenu_ClientButtonClicking" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnNew" Value="1" runat="server" Text="New" CausesValidation="false" meta:resourcekey="tlbbtnNewResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRemove" Value="8" runat="server" Text="Delete" CausesValidation="false" meta:resourcekey="tlbbtnRemoveResource1" />
                <telerik:RadToolBarButton ID="tlbbtnMove" Value="7" runat="server" CausesValidation="false">
                    <ItemTemplate>
                        <asp:Label ID="lblMove" runat="server" Text="Move to:" meta:resourcekey="lblMoveResource1" />
                        <telerik:RadComboBox ID="ddlMove" runat="server" Width="200px">
                            <ItemTemplate>
                                <telerik:RadTreeView ID="tvMove" runat="server" OnNodeClick="tvMove_NodeClick" />
                            </ItemTemplate>
                            <Items>
                                <telerik:RadComboBoxItem Text="" />
                            </Items>
                        </telerik:RadComboBox>
                    </ItemTemplate>
                </telerik:RadToolBarButton>
                <telerik:RadToolBarButton ID="tlbbtnRefresh" Value="3" runat="server" Text="Refresh" CausesValidation="false" meta:resourcekey="tlbbtnRefreshResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <table>
            <tr>
                <td><asp:Image ID="imgDmn" runat="server" Visible="false" /></td>
                <td><asp:Label ID="lblDomain" runat="server" Font-Bold="true" Text="Domain:" meta:resourcekey="lblDomainResource1" /></td>
                <td>
                    <telerik:RadComboBox ID="ddlDomain" runat="server" Width="250px">
                        <ItemTemplate>
                            <telerik:RadTreeView ID="tvDomain" runat="server" OnNodeClick="tvDomain_NodeClick" />
                        </ItemTemplate>
                        <Items>
                            <telerik:RadComboBoxItem Text="" />
                        </Items>
                    </telerik:RadComboBox>
                </td>
            </tr>
        </table>
        <fx:FXGrid ID="grdUsrGrp" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowMultiRowSelection="true"
            OnNeedDataSource="grdUsrGrp_NeedDataSource" OnItemDataBound="grdUsrGrp_ItemDataBound">
            <MasterTableView DataKeyNames="xUserID">
                <Columns>
                    <telerik:GridClientSelectColumn UniqueName="select" />
                    <telerik:GridImageColumn UniqueName="edit" AlternateText="Edit" HeaderText="Edit" />
                    <telerik:GridBoundColumn UniqueName="xUserID" DataField="xUserID" HeaderText="ID" />
                    <telerik:GridBoundColumn UniqueName="xUserName" DataField="xUserName" HeaderText="Name" />
                    <telerik:GridBoundColumn UniqueName="xDescription" DataField="xDescription" HeaderText="Description" />
                    <telerik:GridBoundColumn UniqueName="xMemberCount" DataField="xMemberCount" HeaderText="Members" />
                </Columns>
            </MasterTableView>
        </fx:FXGrid>
        <telerik:RadAjaxManager ID="ajxManager" runat="server" OnAjaxRequest="ajxManager_AjaxRequest" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
