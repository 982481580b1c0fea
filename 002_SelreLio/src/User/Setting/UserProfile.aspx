<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserProfile.aspx.cs" Inherits="SelreLio.User.Setting.User_Settings_UserProfile" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Profile</title>
</head>
<body>
    <form id="frmUsrProf" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptBlock runat="server">
            <script type="text/javascript">
                var addrDialogUrl = '../../Common/Dialog/AddressDialog.aspx';
                // With appCode "fax87" several fax addresses (type 2) may be primary at once.
                var multiFaxPrimary = '<%= AppCode.ToLowerInvariant() %>' == 'fax87';

                function openAddrWin(url) {
                    var oWnd = $find('<%= winAddress.ClientID %>');
                    oWnd.setUrl(url);
                    oWnd.show();
                }
                // "Add address": a new address, of the preferred type by default.
                function addAddress() {
                    var pat = $find('<%= ddlPrefAddrType.ClientID %>').get_value();
                    openAddrWin(addrDialogUrl + (pat ? '?pat=' + encodeURIComponent(pat) : ''));
                }
                // Edit icon of a row: the dialog gets the row's address and its current notification boxes.
                function showAddrWin(args, index) {
                    var url = addrDialogUrl + '?arg=' + encodeURIComponent(args);
                    var row = getAddrRow(index);
                    if (row) {
                        var nor = row.querySelector('input[id$="chkNOR"]'), nos = row.querySelector('input[id$="chkNOS"]');
                        if (nor) url += '&nor=' + nor.checked;
                        if (nos) url += '&nos=' + nos.checked;
                    }
                    openAddrWin(url);
                }
                // Called by the address dialog after a save: the page adds or updates the address ("addr<data>&&<message>").
                function addrWinCallBack(data, msg) {
                    $find('<%= ajxManager.ClientID %>').ajaxRequest('addr' + data + '&&' + (msg || ''));
                }
                function getAddrRow(index) {
                    return document.querySelector('#<%= grdAddr.ClientID %> tr[data-idx="' + index + '"]');
                }
                function getAddrTypeID(row) {
                    var cell = row ? row.querySelector('td.colAddrTypeID') : null;
                    return cell ? cell.textContent.replace(/\u00a0/g, ' ').trim() : '';
                }
                // A primary box ticked: the other addresses of the same type stop being primary.
                function TogglePrimaryCheck(chk, index) {
                    if (chk && chk.tagName != 'INPUT') chk = chk.querySelector('input');
                    if (!chk || !chk.checked) return;
                    var type = getAddrTypeID(getAddrRow(index));
                    if (type === '' || (multiFaxPrimary && type == '2')) return;
                    var rows = document.querySelectorAll('#<%= grdAddr.ClientID %> tr[data-idx]');
                    for (var i = 0; i < rows.length; i++) {
                        if (rows[i].getAttribute('data-idx') == String(index) || getAddrTypeID(rows[i]) != type) continue;
                        var other = rows[i].querySelector('input[id$="chkPrimary"]');
                        if (other) other.checked = false;
                    }
                }
                // The type column holds the type number: show the name the preferred type list gives it.
                function showAddrTypeNames() {
                    var combo = $find('<%= ddlPrefAddrType.ClientID %>');
                    var cells = document.querySelectorAll('#<%= grdAddr.ClientID %> td.colAddrType');
                    for (var i = 0; i < cells.length; i++) {
                        var item = combo ? combo.findItemByValue(cells[i].textContent.trim()) : null;
                        if (item) cells[i].textContent = item.get_text();
                    }
                }
                Sys.Application.add_load(showAddrTypeNames);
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
            <table>
                <tr>
                    <td><asp:Label ID="lblUsrNm" runat="server" Text="User name:" meta:resourcekey="lblUsrNmResource1" /></td>
                    <td>
                        <telerik:RadTextBox ID="txtUsrNm" runat="server" Width="250px" ReadOnly="true" />
                        <asp:RequiredFieldValidator ID="rfvUsrNm" runat="server" ControlToValidate="txtUsrNm" Display="Dynamic" ForeColor="Red"
                            ErrorMessage="The user name is missing." meta:resourcekey="rfvUsrNmResource1">*</asp:RequiredFieldValidator>
                    </td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblDispNm" runat="server" Text="Display name:" meta:resourcekey="lblDispNmResource1" /></td>
                    <td><telerik:RadTextBox ID="txtDispNm" runat="server" Width="250px" MaxLength="256" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblFirstNm" runat="server" Text="First name:" meta:resourcekey="lblFirstNmResource1" /></td>
                    <td><telerik:RadTextBox ID="txtFirstNm" runat="server" Width="250px" MaxLength="128" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblMidNm" runat="server" Text="Middle name:" meta:resourcekey="lblMidNmResource1" /></td>
                    <td><telerik:RadTextBox ID="txtMidNm" runat="server" Width="250px" MaxLength="128" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblLastNm" runat="server" Text="Last name:" meta:resourcekey="lblLastNmResource1" /></td>
                    <td><telerik:RadTextBox ID="txtLastNm" runat="server" Width="250px" MaxLength="128" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblPrefAddrType" runat="server" Text="Preferred address type:" meta:resourcekey="lblPrefAddrTypeResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlPrefAddrType" runat="server" Width="250px" />
                        <asp:Image ID="imgUsrPref" runat="server" Visible="false" AlternateText="Messages are delivered to the primary address of this type."
                            meta:resourcekey="imgUsrPrefResource1" />
                    </td>
                </tr>
            </table>
            <p>
                <asp:Label ID="lblAddr" runat="server" Font-Bold="true" Text="Addresses" meta:resourcekey="lblAddrResource1" />
                <asp:Button ID="btnAddAddress" runat="server" Text="Add address" CausesValidation="false" UseSubmitBehavior="false"
                    OnClientClick="addAddress(); return false;" meta:resourcekey="btnAddAddressResource1" />
            </p>
            <fx:FXGrid ID="grdAddr" runat="server" AutoGenerateColumns="false" AllowPaging="true"
                OnNeedDataSource="grdAddr_NeedDataSource" OnItemDataBound="grdAddr_ItemDataBound"
                OnItemCreated="grdAddr_ItemCreated" OnItemCommand="grdAddr_ItemCommand">
                <MasterTableView DataKeyNames="xSeq" NoMasterRecordsText="No addresses.">
                    <NoRecordsTemplate>
                        <asp:Label ID="lblNoRecords" runat="server" Text="No addresses." meta:resourcekey="lblNoRecordsResource1" />
                    </NoRecordsTemplate>
                    <Columns>
                        <telerik:GridImageColumn UniqueName="edit" AlternateText="Edit" HeaderText="Edit" />
                        <telerik:GridTemplateColumn UniqueName="xPrimary" HeaderText="Primary">
                            <ItemTemplate>
                                <asp:CheckBox ID="chkPrimary" runat="server" Checked='<%# Convert.ToBoolean(Eval("xPrimary")) %>' />
                            </ItemTemplate>
                        </telerik:GridTemplateColumn>
                        <telerik:GridBoundColumn UniqueName="xAddrType" DataField="xAddrType" HeaderText="Type" ItemStyle-CssClass="colAddrType" />
                        <telerik:GridBoundColumn UniqueName="xDisplayAddress" DataField="xDisplayAddress" HeaderText="Address" HtmlEncode="true" />
                        <telerik:GridTemplateColumn UniqueName="xNOR" HeaderText="Notify on receive">
                            <ItemTemplate>
                                <asp:CheckBox ID="chkNOR" runat="server" Checked='<%# Convert.ToBoolean(Eval("xNOR")) %>' />
                            </ItemTemplate>
                        </telerik:GridTemplateColumn>
                        <telerik:GridTemplateColumn UniqueName="xNOS" HeaderText="Notify on send">
                            <ItemTemplate>
                                <asp:CheckBox ID="chkNOS" runat="server" Checked='<%# Convert.ToBoolean(Eval("xNOS")) %>' />
                            </ItemTemplate>
                        </telerik:GridTemplateColumn>
                        <telerik:GridBoundColumn UniqueName="xSeq" DataField="xSeq" HeaderText="Seq" Display="false" />
                        <telerik:GridBoundColumn UniqueName="xAddrTypeID" DataField="xAddrTypeID" HeaderText="Type ID" Display="false" ItemStyle-CssClass="colAddrTypeID" />
                        <telerik:GridBoundColumn UniqueName="xArgs" DataField="xArgs" HeaderText="Args" Display="false" />
                        <telerik:GridButtonColumn UniqueName="del" CommandName="del" Text="Remove" />
                    </Columns>
                </MasterTableView>
            </fx:FXGrid>
        </asp:Panel>
        <telerik:RadWindow ID="winAddress" runat="server" Modal="true" Width="600px" Height="480px" Title="Address" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" OnAjaxRequest="ajxManager_AjaxRequest" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
        <telerik:RadAjaxLoadingPanel ID="alp2" runat="server" />
    </form>
</body>
</html>
