<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OBRouteRuleForm.aspx.cs" Inherits="SelreLio.Admin.GlobalSetting.OBRouteRuleForm" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Outbound routing rule</title>
</head>
<body>
    <form id="frmOBRRFrm" runat="server">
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
                // Called by the page after a save: returns "notification;status;message" to the opener.
                function closeWin(msg, status) {
                    var oWnd = GetRadWindow();
                    if (oWnd) oWnd.close('notification;' + status + ';' + msg);
                }
                // The alternative routes of the rule being edited.
                function showAttempts() {
                    var oWnd = $find('<%= winOBRoute.ClientID %>');
                    oWnd.setUrl('OBRRAttempt.aspx?id=' + encodeURIComponent(document.getElementById('<%= hfRouteID.ClientID %>').value));
                    oWnd.show();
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
                // Shows the fields of the chosen condition types, route type (1 fax agent, 2 fax server), port assignment, time restriction and priority override.
                function setFields() {
                    var dmn = '$$USER.DOMAIN_ID$$';
                    var cond1 = $find('<%= ddlCondition1.ClientID %>').get_value();
                    var cond2 = $find('<%= ddlCondition2.ClientID %>').get_value();
                    var isAgent = $find('<%= ddlRouteType.ClientID %>').get_value() == '1';
                    var isPort = $find('<%= ddlAssignMethod.ClientID %>').get_value() == 'PORT';
                    show('spnCond1', cond1 != dmn);
                    show('spnDomain1', cond1 == dmn);
                    show('spnCond2', cond2 != dmn);
                    show('spnDomain2', cond2 == dmn);
                    setVal('<%= rfvCondition.ClientID %>', cond1 != dmn);
                    show('trFaxAgent', isAgent);
                    show('trAssignMethod', isAgent);
                    show('trPortNum', isAgent && isPort);
                    show('trGroup', isAgent && !isPort);
                    show('trFaxServer', !isAgent);
                    show('trRmtUsr', !isAgent);
                    show('trRmtPwd', !isAgent);
                    show('trRmtUsr2', !isAgent);
                    show('trRmtPwd2', !isAgent);
                    setVal('<%= rfvFaxServer.ClientID %>', !isAgent);
                    setVal('<%= rfvRmtUsr.ClientID %>', !isAgent);
                    setVal('<%= rfvRmtPwd.ClientID %>', !isAgent);
                    var restrict = $find('<%= ddlRouteTime.ClientID %>').get_value() == '1';
                    show('trDays', restrict);
                    show('trStartTime', restrict);
                    show('trEndTime', restrict);
                    show('trMsgPriority', $find('<%= ddlOvrMsgPrio.ClientID %>').get_value() == '1');
                }
                function ddl_ClientSelectedIndexChanged(sender, args) {
                    setFields();
                }
                function setDomainText(comboID, args) {
                    var combo = $find(comboID);
                    combo.set_text(args.get_node().get_text());
                    combo.hideDropDown();
                }
                function tvDomain1_ClientNodeClicking(sender, args) {
                    setDomainText('<%= ddlDomain1.ClientID %>', args);
                }
                function tvDomain2_ClientNodeClicking(sender, args) {
                    setDomainText('<%= ddlDomain2.ClientID %>', args);
                }
                // A user condition is entered as "name (user ID)"; the user ID goes to the hidden field the page reads.
                function setUser(txtID, hfID) {
                    var text = document.getElementById(txtID).value;
                    var m = /\(([^()]*)\)\s*$/.exec(text);
                    document.getElementById(hfID).value = m ? m[1].trim() : text.trim();
                }
                function btnSet_ClientClick() {
                    setUser('<%= txtCondition.ClientID %>', '<%= hfCondition.ClientID %>');
                    setUser('<%= txtCondition2.ClientID %>', '<%= hfCondition2.ClientID %>');
                }
                // The remote server passwords are kept in hidden fields, as a password box is sent back empty.
                function setPwd(txtID, hfID) {
                    var txt = document.getElementById(txtID), hf = document.getElementById(hfID);
                    if (!txt.value) txt.value = hf.value;
                    txt.onchange = function () { hf.value = txt.value; };
                }
                // Save checks the remote server fields (group "server") when the rule routes to a fax server.
                function tlbMenu_ClientButtonClicking(sender, args) {
                    if (args.get_item().get_value() == '1' && typeof Page_ClientValidate == 'function' && !Page_ClientValidate('server'))
                        args.set_cancel(true);
                }
                window.onload = function () {
                    setPwd('<%= txtRmtPwd.ClientID %>', '<%= hfPwd.ClientID %>');
                    setPwd('<%= txtRmtPwd2.ClientID %>', '<%= hfPwd2.ClientID %>');
                    setFields();
                };
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" OnClientButtonClicking="tlbMenu_ClientButtonClicking" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnSave" Value="1" runat="server" Text="Save" meta:resourcekey="tlbbtnSaveResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRefresh" Value="3" runat="server" Text="Reset" CausesValidation="false" meta:resourcekey="tlbbtnRefreshResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <asp:ValidationSummary ID="vs2" runat="server" ForeColor="Red" ValidationGroup="server" />
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Panel ID="pnlData" runat="server">
            <table>
                <tr>
                    <td><asp:Image ID="imgMSvr" runat="server" Visible="false" /></td>
                    <td colspan="2"><asp:Label ID="lblOBRRule" runat="server" Font-Bold="true" Text="Outbound routing rule" meta:resourcekey="lblOBRRuleResource1" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td>
                        <asp:Label ID="lblCondition" runat="server" Text="Condition:" meta:resourcekey="lblConditionResource1" />
                        <asp:RequiredFieldValidator ID="rfvCondition" runat="server" ControlToValidate="txtCondition" Display="Dynamic" ValidationGroup="cond"
                            ErrorMessage="Enter the value of the condition." Text="*" meta:resourcekey="rfvConditionResource1" />
                    </td>
                    <td>
                        <telerik:RadComboBox ID="ddlCondition1" runat="server" Width="200px" OnClientSelectedIndexChanged="ddl_ClientSelectedIndexChanged" />
                        <span id="spnCond1"><telerik:RadTextBox ID="txtCondition" runat="server" Width="200px" /></span>
                        <span id="spnDomain1">
                            <telerik:RadComboBox ID="ddlDomain1" runat="server" Width="200px">
                                <ItemTemplate>
                                    <telerik:RadTreeView ID="tvDomain1" runat="server" OnClientNodeClicking="tvDomain1_ClientNodeClicking" />
                                </ItemTemplate>
                                <Items>
                                    <telerik:RadComboBoxItem Text="" />
                                </Items>
                            </telerik:RadComboBox>
                        </span>
                        <asp:HiddenField ID="hfCondition" runat="server" />
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td></td>
                    <td>
                        <telerik:RadComboBox ID="ddlCondOp" runat="server" Width="80px">
                            <Items>
                                <telerik:RadComboBoxItem Value="AND" Text="AND" />
                                <telerik:RadComboBoxItem Value="OR" Text="OR" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td></td>
                    <td>
                        <telerik:RadComboBox ID="ddlCondition2" runat="server" Width="200px" OnClientSelectedIndexChanged="ddl_ClientSelectedIndexChanged" />
                        <span id="spnCond2"><telerik:RadTextBox ID="txtCondition2" runat="server" Width="200px" /></span>
                        <span id="spnDomain2">
                            <telerik:RadComboBox ID="ddlDomain2" runat="server" Width="200px">
                                <ItemTemplate>
                                    <telerik:RadTreeView ID="tvDomain2" runat="server" OnClientNodeClicking="tvDomain2_ClientNodeClicking" />
                                </ItemTemplate>
                                <Items>
                                    <telerik:RadComboBoxItem Text="" />
                                </Items>
                            </telerik:RadComboBox>
                        </span>
                        <asp:HiddenField ID="hfCondition2" runat="server" />
                        <telerik:RadButton ID="btnSet" runat="server" Text="Set" ValidationGroup="cond" OnClientClick="btnSet_ClientClick();"
                            OnClick="btnSet_Click" meta:resourcekey="btnSetResource1" />
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td>
                        <asp:Label ID="lblRouteStr" runat="server" Text="Routing condition:" meta:resourcekey="lblRouteStrResource1" />
                        <asp:RequiredFieldValidator ID="rfvRouteStr" runat="server" ControlToValidate="txtRouteStr" Display="Dynamic"
                            ErrorMessage="Set the routing condition." Text="*" meta:resourcekey="rfvRouteStrResource1" />
                    </td>
                    <td>
                        <telerik:RadTextBox ID="txtRouteStr" runat="server" Width="450px" ReadOnly="true" />
                        <asp:HiddenField ID="hfRouteStr" runat="server" />
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblRouteType" runat="server" Text="Route to:" meta:resourcekey="lblRouteTypeResource1" /></td>
                    <td><telerik:RadComboBox ID="ddlRouteType" runat="server" Width="200px" OnClientSelectedIndexChanged="ddl_ClientSelectedIndexChanged" /></td>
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
                <tr id="trGroup">
                    <td></td>
                    <td><asp:Label ID="lblGroup" runat="server" Text="Port group:" meta:resourcekey="lblGroupResource1" /></td>
                    <td><telerik:RadComboBox ID="ddlGroup" runat="server" Width="200px" /></td>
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
                <tr id="trRmtUsr">
                    <td></td>
                    <td>
                        <asp:Label ID="lblRmtUsr" runat="server" Text="User name:" meta:resourcekey="lblRmtUsrResource1" />
                        <asp:RequiredFieldValidator ID="rfvRmtUsr" runat="server" ControlToValidate="txtRmtUsrNm" Display="Dynamic" ValidationGroup="server"
                            ErrorMessage="Enter the user name for the fax server." Text="*" meta:resourcekey="rfvRmtUsrResource1" />
                    </td>
                    <td><telerik:RadTextBox ID="txtRmtUsrNm" runat="server" Width="250px" /></td>
                </tr>
                <tr id="trRmtPwd">
                    <td></td>
                    <td>
                        <asp:Label ID="lblRmtPwd" runat="server" Text="Password:" meta:resourcekey="lblRmtPwdResource1" />
                        <asp:RequiredFieldValidator ID="rfvRmtPwd" runat="server" ControlToValidate="txtRmtPwd" Display="Dynamic" ValidationGroup="server"
                            ErrorMessage="Enter the password for the fax server." Text="*" meta:resourcekey="rfvRmtPwdResource1" />
                    </td>
                    <td>
                        <telerik:RadTextBox ID="txtRmtPwd" runat="server" Width="250px" TextMode="Password" />
                        <asp:HiddenField ID="hfPwd" runat="server" />
                    </td>
                </tr>
                <tr id="trRmtUsr2">
                    <td></td>
                    <td><asp:Label ID="lblRmtUsrNm2" runat="server" Text="Second user name:" meta:resourcekey="lblRmtUsrNm2Resource1" /></td>
                    <td><telerik:RadTextBox ID="txtRmtUsrNm2" runat="server" Width="250px" /></td>
                </tr>
                <tr id="trRmtPwd2">
                    <td></td>
                    <td><asp:Label ID="lblRmtUsrPwd2" runat="server" Text="Second password:" meta:resourcekey="lblRmtUsrPwd2Resource1" /></td>
                    <td>
                        <telerik:RadTextBox ID="txtRmtPwd2" runat="server" Width="250px" TextMode="Password" />
                        <asp:HiddenField ID="hfPwd2" runat="server" />
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblActvRoute" runat="server" Text="Status:" meta:resourcekey="lblActvRouteResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlActvRoute" runat="server" Width="200px">
                            <Items>
                                <telerik:RadComboBoxItem Value="1" Text="Active" meta:resourcekey="RadComboBoxItemResource3" />
                                <telerik:RadComboBoxItem Value="0" Text="Inactive" meta:resourcekey="RadComboBoxItemResource4" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td>
                        <asp:Label ID="lblPriority" runat="server" Text="Priority:" meta:resourcekey="lblPriorityResource1" />
                        <asp:RequiredFieldValidator ID="rfvPriority" runat="server" ControlToValidate="txtPriority" Display="Dynamic"
                            ErrorMessage="Enter the priority." Text="*" meta:resourcekey="rfvPriorityResource1" />
                    </td>
                    <td>
                        <telerik:RadNumericTextBox ID="txtPriority" runat="server" Width="80px" Text="100" MinValue="0" MaxValue="99999" NumberFormat-DecimalDigits="0" />
                        <asp:Label ID="lblPriorityNote" runat="server" Text="(rules with a lower number are checked first)" meta:resourcekey="lblPriorityNoteResource1" />
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblRouteTime" runat="server" Text="Valid:" meta:resourcekey="lblRouteTimeResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlRouteTime" runat="server" Width="200px" OnClientSelectedIndexChanged="ddl_ClientSelectedIndexChanged">
                            <Items>
                                <telerik:RadComboBoxItem Value="0" Text="Any time" meta:resourcekey="RadComboBoxItemResource5" />
                                <telerik:RadComboBoxItem Value="1" Text="Restricted" meta:resourcekey="RadComboBoxItemResource6" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                </tr>
                <tr id="trDays">
                    <td></td>
                    <td><asp:Label ID="lblDays" runat="server" Text="Days:" meta:resourcekey="lblDaysResource1" /></td>
                    <td>
                        <asp:CheckBox ID="chkSun" runat="server" Text="Sun" meta:resourcekey="chkSunResource1" />
                        <asp:CheckBox ID="chkMon" runat="server" Text="Mon" meta:resourcekey="chkMonResource1" />
                        <asp:CheckBox ID="chkTues" runat="server" Text="Tue" meta:resourcekey="chkTuesResource1" />
                        <asp:CheckBox ID="chkWed" runat="server" Text="Wed" meta:resourcekey="chkWedResource1" />
                        <asp:CheckBox ID="chkThurs" runat="server" Text="Thu" meta:resourcekey="chkThursResource1" />
                        <asp:CheckBox ID="chkFri" runat="server" Text="Fri" meta:resourcekey="chkFriResource1" />
                        <asp:CheckBox ID="chkSat" runat="server" Text="Sat" meta:resourcekey="chkSatResource1" />
                    </td>
                </tr>
                <tr id="trStartTime">
                    <td></td>
                    <td><asp:Label ID="lblStartTime" runat="server" Text="Start time:" meta:resourcekey="lblStartTimeResource1" /></td>
                    <td><telerik:RadTimePicker ID="tpStartTime" runat="server" /></td>
                </tr>
                <tr id="trEndTime">
                    <td></td>
                    <td><asp:Label ID="lblEndTime" runat="server" Text="End time:" meta:resourcekey="lblEndTimeResource1" /></td>
                    <td><telerik:RadTimePicker ID="tpEndTime" runat="server" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblOvrMsgPrio" runat="server" Text="Override message priority:" meta:resourcekey="lblOvrMsgPrioResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlOvrMsgPrio" runat="server" Width="200px" OnClientSelectedIndexChanged="ddl_ClientSelectedIndexChanged">
                            <Items>
                                <telerik:RadComboBoxItem Value="0" Text="No" meta:resourcekey="RadComboBoxItemResource7" />
                                <telerik:RadComboBoxItem Value="1" Text="Yes" meta:resourcekey="RadComboBoxItemResource8" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                </tr>
                <tr id="trMsgPriority">
                    <td></td>
                    <td><asp:Label ID="lblMsgPriority" runat="server" Text="Message priority:" meta:resourcekey="lblMsgPriorityResource1" /></td>
                    <td><telerik:RadComboBox ID="ddlMsgPriority" runat="server" Width="200px" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td colspan="2">
                        <asp:HyperLink ID="hlShowWin" runat="server" NavigateUrl="javascript:showAttempts();" Text="Alternative routes" meta:resourcekey="hlShowWinResource1" />
                        <asp:HiddenField ID="hfRouteID" runat="server" />
                    </td>
                </tr>
            </table>
        </asp:Panel>
        <telerik:RadWindow ID="winOBRoute" runat="server" Modal="true" Width="700px" Height="500px"
            Title="Alternative routes" meta:resourcekey="winOBRouteResource1" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
