<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AddressDialog.aspx.cs" Inherits="SelreLio.Common.Dialog.AddressDialog" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Address</title>
</head>
<body>
    <form id="frmAddrDialog" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                function GetRadWindow() {
                    var oWindow = null;
                    if (window.radWindow) oWindow = window.radWindow;
                    else if (window.frameElement && window.frameElement.radWindow) oWindow = window.frameElement.radWindow;
                    else if (window.opener) oWindow = { close: function () { window.close(); } }; // opened as a browser popup
                    // The page that opened the dialog (its addrWinCallBack receives the address).
                    if (oWindow && !oWindow.BrowserWindow) oWindow.BrowserWindow = window.opener || window.parent;
                    return oWindow;
                }
                // Called by the page after a save: "Add" (0) keeps the dialog open for another address;
                // "Add and close" (1) and "Save" (2) return "notification;status;message" to the opener.
                function closeWin(saveType, msg, status) {
                    if (saveType != 1 && saveType != 2) return;
                    var oWnd = GetRadWindow();
                    if (oWnd) oWnd.close('notification;' + status + ';' + msg);
                }

                // Rows shown for each address type (1 e-mail, 2/7/10 telephone, 3/4 http/ftp, 5 file, 6 printer, 9 raw fax).
                var addrRows = {
                    trAddr: ['1', '3', '4', '9'],
                    trTelco: ['2', '7', '10'],
                    trSvr: ['5'],
                    trPath: ['5'],
                    trLogon: ['3', '4', '5'],
                    trUid: ['3', '4', '5'],
                    trPwd: ['3', '4', '5'],
                    trFormat: ['1', '3', '4', '5'],
                    trPrinter: ['6']
                };
                // Each address type is checked by the validators of one validation group (none for other types);
                // the address pattern depends on the type (a raw fax number is not checked against one).
                var addrGroups = { '1': 'vgAddr', '3': 'vgAddr', '4': 'vgAddr', '9': 'vgAddr', '2': 'vgTelco', '7': 'vgTelco', '10': 'vgTelco', '5': 'vgFile', '6': 'vgPrinter' };
                var addrPatterns = {
                    '1': '^[^@\\s;]+@[^@\\s;]+\\.[^@\\s;]+$',
                    '3': '^https?://[^\\s;]+$',
                    '4': '^ftp://[^\\s;]+$'
                };
                function getAddrType() {
                    var combo = $find('<%= ddlAddrType.ClientID %>');
                    return combo ? String(combo.get_value()) : '';
                }
                function showAddrRows() {
                    var type = getAddrType();
                    for (var id in addrRows) {
                        var tr = document.getElementById(id);
                        if (tr) tr.style.display = addrRows[id].indexOf(type) >= 0 ? '' : 'none';
                    }
                    var rev = document.getElementById('<%= revAddr.ClientID %>');
                    if (rev) {
                        // Mono's validation script reads "enabled" when the page loads and "_enabled" when it validates.
                        rev.enabled = addrPatterns[type] ? 'True' : 'False';
                        rev._enabled = !!addrPatterns[type];
                        if (addrPatterns[type]) rev.validationexpression = addrPatterns[type];
                    }
                }
                // Add / Add and close / Save: check the fields of the chosen address type first.
                function tlbMenu_ClientButtonClicking(sender, args) {
                    var value = args.get_item().get_value();
                    var group = addrGroups[getAddrType()];
                    if ((value == '0' || value == '1' || value == '2') && group && typeof Page_ClientValidate === 'function') {
                        if (typeof Page_ValidationSummaries !== 'undefined')
                            for (var i = 0; i < Page_ValidationSummaries.length; i++) Page_ValidationSummaries[i].validationGroup = group;
                        if (!Page_ClientValidate(group)) args.set_cancel(true);
                    }
                }
                function ddlAddrType_ClientSelectedIndexChanged(sender, args) {
                    showAddrRows();
                }
                function ddlPrinter_ClientSelectedIndexChanged(sender, args) {
                    var printer = $find('<%= ddlPrinter.ClientID %>');
                    document.getElementById('<%= txtPrinterValue.ClientID %>').value = printer ? printer.get_value() : '';
                }
                Sys.Application.add_load(function () {
                    // A password box is sent back empty: show the stored password again.
                    var pwd = document.getElementById('<%= txtPwd.ClientID %>'), hf = document.getElementById('<%= hfPwd.ClientID %>');
                    if (pwd && hf && !pwd.value && hf.value) pwd.value = hf.value;
                    ddlPrinter_ClientSelectedIndexChanged();
                    showAddrRows();
                });
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" OnClientButtonClicking="tlbMenu_ClientButtonClicking" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnSaveNew" Value="0" runat="server" Text="Add" meta:resourcekey="tlbbtnSaveNewResource1" />
                <telerik:RadToolBarButton ID="s1" runat="server" IsSeparator="true" />
                <telerik:RadToolBarButton ID="tlbBtnSavenClose" Value="1" runat="server" Text="Add and close" meta:resourcekey="tlbBtnSavenCloseResource1" />
                <telerik:RadToolBarButton ID="s3" runat="server" IsSeparator="true" />
                <telerik:RadToolBarButton ID="tlbbtnSave" Value="2" runat="server" Text="Save" meta:resourcekey="tlbbtnSaveResource1" />
                <telerik:RadToolBarButton ID="s2" runat="server" IsSeparator="true" />
                <telerik:RadToolBarButton Value="3" runat="server" Text="Reset" CausesValidation="false" meta:resourcekey="tlbbtnResetResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Panel ID="pnlData" runat="server">
            <table>
                <tr>
                    <td colspan="2"><asp:Label ID="lblAddrHdr" runat="server" Font-Bold="true" Text="Address" meta:resourcekey="lblAddrHdrResource1" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblAddrType" runat="server" Text="Type:" meta:resourcekey="lblAddrTypeResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlAddrType" runat="server" Width="250px"
                            OnClientSelectedIndexChanged="ddlAddrType_ClientSelectedIndexChanged" />
                    </td>
                </tr>
                <tr id="trAddr">
                    <td><asp:Label ID="lblAddr" runat="server" Text="Address:" meta:resourcekey="lblAddrResource1" /></td>
                    <td>
                        <telerik:RadTextBox ID="txtAddr" runat="server" Width="250px" MaxLength="512" />
                        <asp:RequiredFieldValidator ID="rfvAddr" runat="server" ValidationGroup="vgAddr" ControlToValidate="txtAddr" Display="Dynamic" ForeColor="Red"
                            ErrorMessage="Enter the address." meta:resourcekey="rfvAddrResource1" />
                        <asp:RegularExpressionValidator ID="revAddr" runat="server" ValidationGroup="vgAddr" ControlToValidate="txtAddr" Display="Dynamic" ForeColor="Red"
                            ValidationExpression="^[^@\s;]+@[^@\s;]+\.[^@\s;]+$"
                            ErrorMessage="Enter a valid address (name@example.com, http://server/path or ftp://server/path)." meta:resourcekey="revAddrResource1" />
                    </td>
                </tr>
                <tr id="trTelco">
                    <td><asp:Label ID="lblNumber" runat="server" Text="Number:" meta:resourcekey="lblNumberResource1" /></td>
                    <td>
                        <telerik:RadTextBox ID="txtTelco" runat="server" Width="250px" MaxLength="64" />
                        <asp:RequiredFieldValidator ID="rfvTelco" runat="server" ValidationGroup="vgTelco" ControlToValidate="txtTelco" Display="Dynamic" ForeColor="Red"
                            ErrorMessage="Enter the number." meta:resourcekey="rfvTelcoResource1" />
                    </td>
                </tr>
                <tr id="trSvr">
                    <td><asp:Label ID="lblSvr" runat="server" Text="Server:" meta:resourcekey="lblSvrResource1" /></td>
                    <td><telerik:RadTextBox ID="txtSvr" runat="server" Width="250px" MaxLength="256" /></td>
                </tr>
                <tr id="trPath">
                    <td><asp:Label ID="lblPath" runat="server" Text="Path:" meta:resourcekey="lblPathResource1" /></td>
                    <td>
                        <telerik:RadTextBox ID="txtPath" runat="server" Width="250px" MaxLength="512" />
                        <asp:RequiredFieldValidator ID="rfvPath" runat="server" ValidationGroup="vgFile" ControlToValidate="txtPath" Display="Dynamic" ForeColor="Red"
                            ErrorMessage="Enter the path." meta:resourcekey="rfvPathResource1" />
                    </td>
                </tr>
                <tr id="trLogon">
                    <td colspan="2"><asp:Label ID="lblLogon" runat="server" Font-Bold="true" Text="Log on as" meta:resourcekey="lblLogonResource1" /></td>
                </tr>
                <tr id="trUid">
                    <td><asp:Label ID="lblUid" runat="server" Text="User name:" meta:resourcekey="lblUidResource1" /></td>
                    <td><telerik:RadTextBox ID="txtUid" runat="server" Width="250px" MaxLength="128" /></td>
                </tr>
                <tr id="trPwd">
                    <td><asp:Label ID="lblPwd" runat="server" Text="Password:" meta:resourcekey="lblPwdResource1" /></td>
                    <td>
                        <telerik:RadTextBox ID="txtPwd" runat="server" Width="250px" MaxLength="128" TextMode="Password" />
                        <asp:HiddenField ID="hfPwd" runat="server" />
                    </td>
                </tr>
                <tr id="trFormat">
                    <td><asp:Label ID="lblFormat" runat="server" Text="File format:" meta:resourcekey="lblFormatResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlFormat" runat="server" Width="250px">
                            <Items>
                                <telerik:RadComboBoxItem Value="" Text="Default" meta:resourcekey="ddlFormatDefaultResource1" />
                                <telerik:RadComboBoxItem Value="TIFF" Text="TIFF" />
                                <telerik:RadComboBoxItem Value="PDF" Text="PDF" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                </tr>
                <tr id="trPrinter">
                    <td><asp:Label ID="lblPrinter" runat="server" Text="Printer:" meta:resourcekey="lblPrinterResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlPrinter" runat="server" Width="250px"
                            OnClientSelectedIndexChanged="ddlPrinter_ClientSelectedIndexChanged" />
                        <%-- The stand-in RadComboBox cannot be a ControlToValidate (no ValidationProperty), nor can a HiddenField:
                             the validator checks this hidden copy of the selected printer. --%>
                        <asp:TextBox ID="txtPrinterValue" runat="server" style="display:none" />
                        <asp:RequiredFieldValidator ID="rfvPrinter" runat="server" ValidationGroup="vgPrinter" ControlToValidate="txtPrinterValue" Display="Dynamic" ForeColor="Red"
                            ErrorMessage="Select a printer." meta:resourcekey="rfvPrinterResource1" />
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:CheckBox ID="chkRecvNoti" runat="server" Text="Notify me when a message is received at this address" meta:resourcekey="chkRecvNotiResource1" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:CheckBox ID="chkSndNoti" runat="server" Text="Notify me when a message is sent from this address" meta:resourcekey="chkSndNotiResource1" /></td>
                </tr>
            </table>
            <asp:HiddenField ID="hfAddrID" runat="server" />
        </asp:Panel>
        <telerik:RadAjaxManager ID="ajxManager" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server" />
    </form>
</body>
</html>
