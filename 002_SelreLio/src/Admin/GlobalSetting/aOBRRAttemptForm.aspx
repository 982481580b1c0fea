<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="aOBRRAttemptForm.aspx.cs" Inherits="SelreLio.Admin.GlobalSetting.aOBRRAttemptForm" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Alternative route</title>
</head>
<body>
    <form id="frmOBAttmptFrm" runat="server">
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
                // Called by the page after a save: returns "notification;status;message" to the opener.
                function closeWin(msg, status) {
                    var oWnd = GetRadWindow();
                    if (oWnd) oWnd.close('notification;' + status + ';' + msg);
                }
                function show(id, on) {
                    document.getElementById(id).style.display = on ? '' : 'none';
                }
                // A validator of a hidden field is switched off and its mark hidden; switching it on does not validate yet.
                // (enabled/isvalid are read by ASP.NET's validation script, _enabled/_isvalid by Mono's.)
                function setVal(id, on) {
                    var v = document.getElementById(id);
                    if (!v) return;
                    v.enabled = v._enabled = on;
                    if (!on) {
                        v.isvalid = v._isvalid = true;
                        v.style.display = 'none';
                    }
                }
                // Shows the fields of the chosen server type (1 fax agent, 2 fax server) and port assignment.
                function setFields() {
                    var isAgent = $find('<%= ddlServerType.ClientID %>').get_value() == '1';
                    var isPort = $find('<%= ddlAssignMethod.ClientID %>').get_value() == 'PORT';
                    show('trFaxAgent', isAgent);
                    show('trAssignMethod', isAgent);
                    show('trPortNum', isAgent && isPort);
                    show('trPortGrp', isAgent && !isPort);
                    show('trFaxServer', !isAgent);
                    show('trRmtUsrNm', !isAgent);
                    show('trRmtUsrPwd', !isAgent);
                    show('trRmtUsrNm2', !isAgent);
                    show('trRmtUsrPwd2', !isAgent);
                    setVal('<%= rfvFaxServer.ClientID %>', !isAgent);
                    setVal('<%= rfvRmtUsrNm.ClientID %>', !isAgent);
                    setVal('<%= rfvRmtUsrPwd.ClientID %>', !isAgent);
                }
                function ddl_ClientSelectedIndexChanged(sender, args) {
                    setFields();
                }
                // The remote server passwords are kept in hidden fields, as a password box is sent back empty.
                function setPwd(txtID, hfID) {
                    var txt = document.getElementById(txtID), hf = document.getElementById(hfID);
                    if (!txt.value) txt.value = hf.value;
                    txt.onchange = function () { hf.value = txt.value; };
                }
                // Save checks the remote server fields (group "server") when the route goes to a fax server.
                function tlbMenu_ClientButtonClicking(sender, args) {
                    if (args.get_item().get_value() == '1' && typeof Page_ClientValidate == 'function' && !Page_ClientValidate('server'))
                        args.set_cancel(true);
                }
                window.onload = function () {
                    setPwd('<%= txtRmtUsrPwd.ClientID %>', '<%= hfPwd1.ClientID %>');
                    setPwd('<%= txtRmtUsrPwd2.ClientID %>', '<%= hfPwd2.ClientID %>');
                    setFields();
                };
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" OnClientButtonClicking="tlbMenu_ClientButtonClicking" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnSave" Value="1" runat="server" Text="Save" CausesValidation="false" meta:resourcekey="tlbbtnSaveResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRefresh" Value="3" runat="server" Text="Reset" CausesValidation="false" meta:resourcekey="tlbbtnRefreshResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" ValidationGroup="server" />
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Panel ID="pnlData" runat="server">
            <table>
                <tr>
                    <td><asp:Image ID="imgMSvr" runat="server" Visible="false" /></td>
                    <td colspan="2"><asp:Label ID="lblAltNRS" runat="server" Font-Bold="true" Text="Alternative route" meta:resourcekey="lblAltNRSResource1" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblServerType" runat="server" Text="Route to:" meta:resourcekey="lblServerTypeResource1" /></td>
                    <td><telerik:RadComboBox ID="ddlServerType" runat="server" Width="200px" OnClientSelectedIndexChanged="ddl_ClientSelectedIndexChanged" /></td>
                </tr>
                <tr id="trFaxAgent">
                    <td></td>
                    <td><asp:Label ID="lblFaxAgent" runat="server" Text="Fax agent:" meta:resourcekey="lblFaxAgentResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlFaxAgent" runat="server" Width="200px" AutoPostBack="true"
                            OnSelectedIndexChanged="ddlFaxAgent_SelectedIndexChanged" />
                    </td>
                </tr>
                <tr id="trAssignMethod">
                    <td></td>
                    <td><asp:Label ID="lblAssignMethod" runat="server" Text="Send through:" meta:resourcekey="lblAssignMethodResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlAssignMethod" runat="server" Width="200px" OnClientSelectedIndexChanged="ddl_ClientSelectedIndexChanged">
                            <Items>
                                <telerik:RadComboBoxItem Value="PORT" Text="Port" meta:resourcekey="RadComboBoxItemResource1" />
                                <telerik:RadComboBoxItem Value="GROUP" Text="Port group" meta:resourcekey="RadComboBoxItemResource2" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                </tr>
                <tr id="trPortNum">
                    <td></td>
                    <td><asp:Label ID="lblPortNum" runat="server" Text="Port:" meta:resourcekey="lblPortNumResource1" /></td>
                    <td><telerik:RadComboBox ID="ddlPortNum" runat="server" Width="200px" /></td>
                </tr>
                <tr id="trPortGrp">
                    <td></td>
                    <td><asp:Label ID="lblPortGrp" runat="server" Text="Port group:" meta:resourcekey="lblPortGrpResource1" /></td>
                    <td><telerik:RadComboBox ID="ddlPortGrp" runat="server" Width="200px" /></td>
                </tr>
                <tr id="trFaxServer">
                    <td></td>
                    <td>
                        <asp:Label ID="lblFaxServer" runat="server" Text="Fax server:" meta:resourcekey="lblFaxServerResource1" />
                        <asp:RequiredFieldValidator ID="rfvFaxServer" runat="server" ControlToValidate="txtFaxServer" Display="Dynamic" ValidationGroup="server"
                            ErrorMessage="Enter the fax server's address." Text="*" meta:resourcekey="rfvFaxServerResource1" />
                    </td>
                    <td><telerik:RadTextBox ID="txtFaxServer" runat="server" Width="250px" /></td>
                </tr>
                <tr id="trRmtUsrNm">
                    <td></td>
                    <td>
                        <asp:Label ID="lblRmtUsrNm" runat="server" Text="User name:" meta:resourcekey="lblRmtUsrNmResource1" />
                        <asp:RequiredFieldValidator ID="rfvRmtUsrNm" runat="server" ControlToValidate="txtRmtUsrNm" Display="Dynamic" ValidationGroup="server"
                            ErrorMessage="Enter the user name for the fax server." Text="*" meta:resourcekey="rfvRmtUsrNmResource1" />
                    </td>
                    <td><telerik:RadTextBox ID="txtRmtUsrNm" runat="server" Width="250px" /></td>
                </tr>
                <tr id="trRmtUsrPwd">
                    <td></td>
                    <td>
                        <asp:Label ID="lblRmtUsrPwd" runat="server" Text="Password:" meta:resourcekey="lblRmtUsrPwdResource1" />
                        <asp:RequiredFieldValidator ID="rfvRmtUsrPwd" runat="server" ControlToValidate="txtRmtUsrPwd" Display="Dynamic" ValidationGroup="server"
                            ErrorMessage="Enter the password for the fax server." Text="*" meta:resourcekey="rfvRmtUsrPwdResource1" />
                    </td>
                    <td>
                        <telerik:RadTextBox ID="txtRmtUsrPwd" runat="server" Width="250px" TextMode="Password" />
                        <asp:HiddenField ID="hfPwd1" runat="server" />
                    </td>
                </tr>
                <tr id="trRmtUsrNm2">
                    <td></td>
                    <td><asp:Label ID="lblRmtUsrNm2" runat="server" Text="Second user name:" meta:resourcekey="lblRmtUsrNm2Resource1" /></td>
                    <td><telerik:RadTextBox ID="txtRmtUsrNm2" runat="server" Width="250px" /></td>
                </tr>
                <tr id="trRmtUsrPwd2">
                    <td></td>
                    <td><asp:Label ID="lblRmtUsrPwd2" runat="server" Text="Second password:" meta:resourcekey="lblRmtUsrPwd2Resource1" /></td>
                    <td>
                        <telerik:RadTextBox ID="txtRmtUsrPwd2" runat="server" Width="250px" TextMode="Password" />
                        <asp:HiddenField ID="hfPwd2" runat="server" />
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblActv" runat="server" Text="Status:" meta:resourcekey="lblActvResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlActv" runat="server" Width="200px">
                            <Items>
                                <telerik:RadComboBoxItem Value="1" Text="Active" meta:resourcekey="RadComboBoxItemResource3" />
                                <telerik:RadComboBoxItem Value="0" Text="Inactive" meta:resourcekey="RadComboBoxItemResource4" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                </tr>
            </table>
            <asp:HiddenField ID="hfOBRRAttemptFrm" runat="server" />
        </asp:Panel>
        <telerik:RadAjaxManager ID="ajxManager" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
