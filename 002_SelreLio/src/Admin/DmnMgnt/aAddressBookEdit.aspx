<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="aAddressBookEdit.aspx.cs" Inherits="SelreLio.Admin.DmnMgnt.aAddressBookEdit" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Address book</title>
</head>
<body>
    <form id="frmABEdit" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                function GetRadWindow() {
                    var oWindow = null;
                    if (window.radWindow) oWindow = window.radWindow;
                    else if (window.frameElement && window.frameElement.radWindow) oWindow = window.frameElement.radWindow;
                    return oWindow;
                }
                // Called by the page after a save; "Save and close" (2) returns "notification;status;message" to the opener.
                function closeWin(val, msg, status) {
                    var oWnd = GetRadWindow();
                    if (val == '2' && oWnd) oWnd.close('notification;' + status + ';' + msg);
                }
                // Called by the page after "Read data": shows the rows read from the external source.
                function showWinRead() {
                    var oWnd = $find('<%= winRead.ClientID %>');
                    oWnd.setUrl('aReadExtSource.aspx');
                    oWnd.show();
                }
                // The rows read are kept in the session until the window is closed.
                function winRead_ClientClose(sender, args) {
                    $find('<%= ajxManager.ClientID %>').ajaxRequest('CR');
                }
                // Contact (type 1) or contact group of this address book.
                function showEditWin(id, typeID) {
                    var page = (typeID == '1') ? 'ContactProfile.aspx' : 'ContactGrp.aspx';
                    var url = '../../User/AddrBook/' + page + '?abid=' + document.getElementById('<%= hfAddrBookID.ClientID %>').value;
                    if (id) url += '&id=' + id;
                    var oWnd = $find('<%= winEdit.ClientID %>');
                    oWnd.setUrl(url);
                    oWnd.show();
                }
                function tlbMenu2_ClientButtonClicking(sender, args) {
                    switch (args.get_item().get_value()) {
                        case 'contact':
                            args.set_cancel(true);
                            showEditWin('', '1');
                            break;
                        case 'group':
                            args.set_cancel(true);
                            showEditWin('', '2');
                            break;
                        case 'import':
                            args.set_cancel(true);
                            var oWnd = $find('<%= winEdit.ClientID %>');
                            oWnd.setUrl('../Utilities/Admin_Utilities_ImportContacts.aspx?abid=' + document.getElementById('<%= hfAddrBookID.ClientID %>').value
                                + '&int=1&did=' + $find('<%= ddlDomain.Items[0].FindControl("tvDomain").ClientID %>').get_selectedNode().get_value());
                            oWnd.show();
                            break;
                        case 'new':
                        case 'search':
                            args.set_cancel(true);
                            break;
                    }
                }
                // The connection fields depend on the address book type (1 external, 0 internal) and the connection type (1, 2 database; 3 and above Exchange).
                function setFields() {
                    var isExt = $find('<%= ddlAddrBookType.ClientID %>').get_value() == '1';
                    var conType = parseInt($find('<%= ddlConType.ClientID %>').get_value(), 10);
                    var isDb = isExt && conType < 3;
                    var isExch = isExt && conType >= 3;
                    document.getElementById('trConType').style.display = isExt ? '' : 'none';
                    document.getElementById('tblDb').style.display = isDb ? '' : 'none';
                    document.getElementById('tblExch').style.display = isExch ? '' : 'none';
                    if (typeof ValidatorEnable == 'function') {
                        ValidatorEnable(document.getElementById('<%= rfvConnStr.ClientID %>'), isDb);
                        ValidatorEnable(document.getElementById('<%= rfvQryExpr.ClientID %>'), isDb);
                        ValidatorEnable(document.getElementById('<%= rfvSvrAddr.ClientID %>'), isExch);
                        ValidatorEnable(document.getElementById('<%= rfvUID.ClientID %>'), isExch);
                        ValidatorEnable(document.getElementById('<%= rfvPwd.ClientID %>'), isExch);
                    }
                }
                function ddl_ClientSelectedIndexChanged(sender, args) {
                    setFields();
                }
                function tvDomain_ClientNodeClicking(sender, args) {
                    var combo = $find('<%= ddlDomain.ClientID %>');
                    combo.set_text(args.get_node().get_text());
                    combo.hideDropDown();
                }
                window.onload = setFields;
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnSave" Value="1" runat="server" Text="Save" meta:resourcekey="tlbbtnSaveResource1" />
                <telerik:RadToolBarButton ID="tlbbtnSavenClose" Value="2" runat="server" Text="Save and close" meta:resourcekey="tlbbtnSavenCloseResource1" />
                <telerik:RadToolBarButton ID="tlbbtnTestConn" Value="4" runat="server" Text="Test connection" meta:resourcekey="tlbbtnTestConnResource1" />
                <telerik:RadToolBarButton ID="tlbbtnReadData" Value="5" runat="server" Text="Read data" meta:resourcekey="tlbbtnReadDataResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRefresh" Value="3" runat="server" Text="Refresh" CausesValidation="false" meta:resourcekey="tlbbtnRefreshResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Panel ID="pnlData" runat="server">
            <table>
                <tr>
                    <td><asp:Image ID="imgDomain" runat="server" Visible="false" /></td>
                    <td colspan="2"><asp:Label ID="lblSlctDomain" runat="server" Font-Bold="true" Text="Select domain" meta:resourcekey="lblSlctDomainResource1" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblDomain" runat="server" Text="Domain:" meta:resourcekey="lblDomainResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlDomain" runat="server" Width="250px">
                            <ItemTemplate>
                                <telerik:RadTreeView ID="tvDomain" runat="server" OnClientNodeClicking="tvDomain_ClientNodeClicking" />
                            </ItemTemplate>
                            <Items>
                                <telerik:RadComboBoxItem Text="" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                </tr>
                <tr>
                    <td><asp:Image ID="imgDomain2" runat="server" Visible="false" /></td>
                    <td colspan="2"><asp:Label ID="lblABEdit" runat="server" Font-Bold="true" Text="Address book" meta:resourcekey="lblABEditResource1" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td>
                        <asp:Label ID="lblABName" runat="server" Text="Name:" meta:resourcekey="lblABNameResource1" />
                        <asp:RequiredFieldValidator ID="rfvABName" runat="server" ControlToValidate="txtABName" Display="Dynamic"
                            ErrorMessage="Address book name is required." Text="*" meta:resourcekey="rfvABNameResource1" />
                    </td>
                    <td><telerik:RadTextBox ID="txtABName" runat="server" Width="250px" MaxLength="128" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblDesc" runat="server" Text="Description:" meta:resourcekey="lblDescResource1" /></td>
                    <td><telerik:RadTextBox ID="txtDesc" runat="server" Width="250px" MaxLength="512" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblVisibility" runat="server" Text="Visibility:" meta:resourcekey="lblVisibilityResource1" /></td>
                    <td><telerik:RadComboBox ID="ddlVisibility" runat="server" Width="250px" DataTextField="Value" DataValueField="Key" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblAddrBookType" runat="server" Text="Type:" meta:resourcekey="lblAddrBookTypeResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlAddrBookType" runat="server" Width="250px" OnClientSelectedIndexChanged="ddl_ClientSelectedIndexChanged">
                            <Items>
                                <telerik:RadComboBoxItem Value="1" Text="External" />
                                <telerik:RadComboBoxItem Value="0" Text="Internal" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                </tr>
                <tr id="trConType">
                    <td></td>
                    <td><asp:Label ID="lblConType" runat="server" Text="Connection type:" meta:resourcekey="lblConTypeResource1" /></td>
                    <td><telerik:RadComboBox ID="ddlConType" runat="server" Width="250px" DataTextField="Value" DataValueField="Key" OnClientSelectedIndexChanged="ddl_ClientSelectedIndexChanged" /></td>
                </tr>
            </table>
            <table id="tblDb">
                <tr>
                    <td>
                        <asp:Label ID="lblConnStr" runat="server" Text="Connection string:" meta:resourcekey="lblConnStrResource1" />
                        <asp:RequiredFieldValidator ID="rfvConnStr" runat="server" ControlToValidate="txtConnStr" Display="Dynamic"
                            ErrorMessage="Connection string is required." Text="*" meta:resourcekey="rfvConnStrResource1" />
                    </td>
                    <td><telerik:RadTextBox ID="txtConnStr" runat="server" Width="400px" TextMode="MultiLine" Rows="3" /></td>
                </tr>
                <tr>
                    <td>
                        <asp:Label ID="lblQryExpr" runat="server" Text="Query:" meta:resourcekey="lblQryExprResource1" />
                        <asp:RequiredFieldValidator ID="rfvQryExpr" runat="server" ControlToValidate="txtQryExpr" Display="Dynamic"
                            ErrorMessage="Query is required." Text="*" meta:resourcekey="rfvQryExprResource1" />
                    </td>
                    <td><telerik:RadTextBox ID="txtQryExpr" runat="server" Width="400px" TextMode="MultiLine" Rows="3" /></td>
                </tr>
                <tr>
                    <td colspan="2"><asp:Label ID="lblNote" runat="server" Text="To read data, give a user name and a filter for the query." meta:resourcekey="lblNoteResource1" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblUsrNm" runat="server" Text="User name:" meta:resourcekey="lblUsrNmResource1" /></td>
                    <td><telerik:RadTextBox ID="txtUsrNm" runat="server" Width="250px" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblFilter" runat="server" Text="Filter:" meta:resourcekey="lblFilterResource1" /></td>
                    <td><telerik:RadTextBox ID="txtFilter" runat="server" Width="250px" /></td>
                </tr>
            </table>
            <table id="tblExch">
                <tr>
                    <td colspan="2"><asp:Label ID="lblABNote" runat="server" Text="Exchange server settings" meta:resourcekey="lblABNoteResource1" /></td>
                </tr>
                <tr>
                    <td>
                        <asp:Label ID="lblSvrAddr" runat="server" Text="Server address:" meta:resourcekey="lblSvrAddrResource1" />
                        <asp:RequiredFieldValidator ID="rfvSvrAddr" runat="server" ControlToValidate="txtSvrAddr" Display="Dynamic"
                            ErrorMessage="Server address is required." Text="*" meta:resourcekey="rfvSvrAddrResource1" />
                    </td>
                    <td><telerik:RadTextBox ID="txtSvrAddr" runat="server" Width="250px" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblFrmAuth" runat="server" Text="Forms-based authentication:" meta:resourcekey="lblFrmAuthResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlFrmAuth" runat="server" Width="100px">
                            <Items>
                                <telerik:RadComboBoxItem Value="0" Text="No" />
                                <telerik:RadComboBoxItem Value="1" Text="Yes" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblDmn" runat="server" Text="Login domain:" meta:resourcekey="lblDmnResource1" /></td>
                    <td><telerik:RadTextBox ID="txtDmn" runat="server" Width="250px" /></td>
                </tr>
                <tr>
                    <td>
                        <asp:Label ID="lblUID" runat="server" Text="Login user:" meta:resourcekey="lblUIDResource1" />
                        <asp:RequiredFieldValidator ID="rfvUID" runat="server" ControlToValidate="txtUID" Display="Dynamic"
                            ErrorMessage="Login user is required." Text="*" meta:resourcekey="rfvUIDResource1" />
                    </td>
                    <td><telerik:RadTextBox ID="txtUID" runat="server" Width="250px" /></td>
                </tr>
                <tr>
                    <td>
                        <asp:Label ID="lblPwd" runat="server" Text="Password:" meta:resourcekey="lblPwdResource1" />
                        <asp:RequiredFieldValidator ID="rfvPwd" runat="server" ControlToValidate="txtPwd" Display="Dynamic"
                            ErrorMessage="Password is required." Text="*" meta:resourcekey="rfvPwdResource1" />
                        <asp:HiddenField ID="hfPwd" runat="server" />
                    </td>
                    <td><telerik:RadTextBox ID="txtPwd" runat="server" Width="250px" TextMode="Password" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblPublicAB" runat="server" Text="Public address book:" meta:resourcekey="lblPublicABResource1" /></td>
                    <td><telerik:RadTextBox ID="txtPublicAB" runat="server" Width="250px" /></td>
                </tr>
            </table>
        </asp:Panel>
        <telerik:RadToolBar ID="tlbMenu2" runat="server" OnButtonClick="tlbMenu2_ButtonClick" OnClientButtonClicking="tlbMenu2_ClientButtonClicking" Width="100%">
            <Items>
                <telerik:RadToolBarDropDown ID="tlbddlNew" runat="server" Text="New" meta:resourcekey="tlbddlNewResource1">
                    <Buttons>
                        <telerik:RadToolBarButton ID="tlbbtnContact" Value="contact" runat="server" Text="Contact" CausesValidation="false" meta:resourcekey="tlbbtnContactResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnGroup" Value="group" runat="server" Text="Contact group" CausesValidation="false" meta:resourcekey="tlbbtnGroupResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnImport" Value="import" runat="server" Text="Import" CausesValidation="false" meta:resourcekey="tlbbtnImportResource1" />
                    </Buttons>
                </telerik:RadToolBarDropDown>
                <telerik:RadToolBarButton ID="tlbbtnRefresh2" Value="refresh" CommandName="3" runat="server" Text="Refresh" CausesValidation="false" meta:resourcekey="tlbbtnRefresh2Resource1" />
                <telerik:RadToolBarButton ID="tlbbtnRemove" Value="remove" CommandName="8" runat="server" Text="Delete" CausesValidation="false" meta:resourcekey="tlbbtnRemoveResource1" />
                <telerik:RadToolBarButton ID="tlbbtnSearch" Value="search" runat="server" CausesValidation="false">
                    <ItemTemplate>
                        <telerik:RadTextBox ID="txtSearch" runat="server" Width="150px" AutoPostBack="true" OnTextChanged="txtSearch_TextChanged" EmptyMessage="Search" />
                    </ItemTemplate>
                </telerik:RadToolBarButton>
                <telerik:RadToolBarDropDown ID="tlbbtnMove" runat="server" Text="Move to" meta:resourcekey="tlbbtnMoveResource1" />
            </Items>
        </telerik:RadToolBar>
        <fx:FXGrid ID="grdABEdit" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowCustomPaging="true" AllowSorting="true"
            AllowMultiRowSelection="true" OnNeedDataSource="grdABEdit_NeedDataSource" OnItemDataBound="grdABEdit_ItemDataBound" OnSortCommand="grdABEdit_SortCommand">
            <MasterTableView DataKeyNames="xContactID">
                <Columns>
                    <telerik:GridClientSelectColumn UniqueName="select" />
                    <telerik:GridImageColumn UniqueName="edit" AlternateText="Edit" HeaderText="Edit" />
                    <telerik:GridBoundColumn UniqueName="xContactID" DataField="xContactID" HeaderText="ID" SortExpression="xContactID" />
                    <telerik:GridBoundColumn UniqueName="xContactTypeID" DataField="xContactTypeID" Display="false" />
                    <telerik:GridBoundColumn UniqueName="xContactType" DataField="xContactType" HeaderText="Type" SortExpression="xContactType" />
                    <telerik:GridBoundColumn UniqueName="xFirstName" DataField="xFirstName" HeaderText="First name" SortExpression="xFirstName" />
                    <telerik:GridBoundColumn UniqueName="xLastName" DataField="xLastName" HeaderText="Last name" SortExpression="xLastName" />
                    <telerik:GridBoundColumn UniqueName="xAddress" DataField="xAddress" HeaderText="Address" SortExpression="xAddress" />
                </Columns>
            </MasterTableView>
        </fx:FXGrid>
        <asp:HiddenField ID="hfShowGrid" runat="server" />
        <asp:HiddenField ID="hfAddrBookID" runat="server" />
        <telerik:RadWindow ID="winRead" runat="server" Modal="true" Width="700px" Height="500px"
            OnClientClose="winRead_ClientClose" Title="Data read" meta:resourcekey="winReadResource1" />
        <telerik:RadWindow ID="winEdit" runat="server" Modal="true" Width="700px" Height="550px" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" OnAjaxRequest="ajxManager_AjaxRequest" />
        <telerik:RadAjaxLoadingPanel ID="alp2" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
