<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Admin_DmnMgnt_AddressBook.aspx.cs" Inherits="SelreLio.Admin.DmnMgnt.Admin_DmnMgnt_AddressBook" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Domain address books</title>
</head>
<body>
    <form id="frmAddrBook" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                function getDomainID() {
                    var node = $find('<%= ddlDomain.Items[0].FindControl("tvDomain").ClientID %>').get_selectedNode();
                    return node ? node.get_value() : '';
                }
                // Opens the address book editor: an empty id creates a new address book in the selected domain.
                function showWin(id) {
                    var url = 'aAddressBookEdit.aspx?a=1&did=' + getDomainID();
                    if (id) url += '&id=' + id;
                    var oWnd = $find('<%= winAddrBook.ClientID %>');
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
                function winAddrBook_ClientClose(sender, args) {
                    var arg = args.get_argument();
                    $find('<%= ajxManager.ClientID %>').ajaxRequest(arg ? arg : 'notification;ok;');
                }
            </script>
        </telerik:RadScriptBlock>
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
        <fx:FXGrid ID="grdAddrBook" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowMultiRowSelection="true"
            OnNeedDataSource="grdAddrBook_NeedDataSource" OnItemDataBound="grdAddrBook_ItemDataBound">
            <MasterTableView DataKeyNames="xAddrBookID">
                <Columns>
                    <telerik:GridClientSelectColumn UniqueName="select" />
                    <telerik:GridImageColumn UniqueName="edit" AlternateText="Edit" HeaderText="Edit" />
                    <telerik:GridBoundColumn UniqueName="xAddrBookID" DataField="xAddrBookID" HeaderText="ID" />
                    <telerik:GridBoundColumn UniqueName="xAddrBookName" DataField="xAddrBookName" HeaderText="Name" />
                    <telerik:GridBoundColumn UniqueName="xAddrBookDesc" DataField="xAddrBookDesc" HeaderText="Description" />
                    <telerik:GridBoundColumn UniqueName="xAddrBookConnTypeID" DataField="xAddrBookConnTypeID" HeaderText="Type" />
                    <telerik:GridBoundColumn UniqueName="xContactCount" DataField="xContactCount" HeaderText="Contacts" />
                </Columns>
            </MasterTableView>
        </fx:FXGrid>
        <telerik:RadWindow ID="winAddrBook" runat="server" Modal="true" Width="700px" Height="550px"
            OnClientClose="winAddrBook_ClientClose" Title="Address book" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" OnAjaxRequest="ajxManager_AjaxRequest" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server" />
    </form>
</body>
</html>
