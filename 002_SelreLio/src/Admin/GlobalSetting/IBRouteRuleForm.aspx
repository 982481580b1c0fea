<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="IBRouteRuleForm.aspx.cs" Inherits="SelreLio.Admin.GlobalSetting.IBRouteRuleForm" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Inbound routing rule</title>
</head>
<body>
    <form id="frmIBRRFrm" runat="server">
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
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnSave" Value="1" runat="server" Text="Save" meta:resourcekey="tlbbtnSaveResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRefresh" Value="3" runat="server" Text="Refresh" CausesValidation="false" meta:resourcekey="tlbbtnRefreshResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <asp:ValidationSummary ID="vs2" runat="server" ForeColor="Red" ValidationGroup="cond" />
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Panel ID="pnlData" runat="server">
            <table>
                <tr>
                    <td><asp:Image ID="imgMSvr" runat="server" Visible="false" /></td>
                    <td colspan="2"><asp:Label ID="lblIBRRule" runat="server" Font-Bold="true" Text="Inbound routing rule" meta:resourcekey="lblIBRRuleResource1" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblFwdType" runat="server" Text="Forward to:" meta:resourcekey="lblFwdTypeResource1" /></td>
                    <td><telerik:RadComboBox ID="ddlFwdType" runat="server" Width="150px" DataTextField="Value" DataValueField="Key" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td>
                        <asp:Label ID="lblFwdAddr" runat="server" Text="Forward address:" meta:resourcekey="lblFwdAddrResource1" />
                        <asp:RequiredFieldValidator ID="rfvFwdAddr" runat="server" ControlToValidate="txtFwdAddr" Display="Dynamic"
                            ErrorMessage="Forward address is required." Text="*" meta:resourcekey="rfvFwdAddrResource1" />
                    </td>
                    <td>
                        <telerik:RadTextBox ID="txtFwdAddr" runat="server" Width="300px" ReadOnly="true" />
                        <asp:HiddenField ID="hfFwdAddrID" runat="server" />
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td>
                        <asp:Label ID="lblConditions" runat="server" Text="Conditions:" meta:resourcekey="lblConditionsResource1" />
                        <asp:RequiredFieldValidator ID="rfvConditions" runat="server" ControlToValidate="txtCondition1" Display="Dynamic" ValidationGroup="cond"
                            ErrorMessage="Enter the value of the first condition." Text="*" meta:resourcekey="rfvConditionsResource1" />
                    </td>
                    <td>
                        <telerik:RadComboBox ID="ddlCondition1" runat="server" Width="200px" DataTextField="Value" DataValueField="Key" />
                        =
                        <telerik:RadTextBox ID="txtCondition1" runat="server" Width="150px" />
                        <br />
                        <telerik:RadComboBox ID="ddlCondOp" runat="server" Width="80px">
                            <Items>
                                <telerik:RadComboBoxItem Value="AND" Text="And" />
                                <telerik:RadComboBoxItem Value="OR" Text="Or" />
                            </Items>
                        </telerik:RadComboBox>
                        <br />
                        <telerik:RadComboBox ID="ddlCondition2" runat="server" Width="200px" DataTextField="Value" DataValueField="Key" />
                        =
                        <telerik:RadTextBox ID="txtCondition2" runat="server" Width="150px" />
                        <telerik:RadButton ID="btnCondition" runat="server" Text="Set route string" ValidationGroup="cond" OnClick="btnCondition_Click" meta:resourcekey="btnConditionResource1" />
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td>
                        <asp:Label ID="lblRouteStr" runat="server" Text="Route string:" meta:resourcekey="lblRouteStrResource1" />
                        <asp:RequiredFieldValidator ID="rfvRouteStr" runat="server" ControlToValidate="txtRouteStr" Display="Dynamic"
                            ErrorMessage="Route string is required: set the conditions." Text="*" meta:resourcekey="rfvRouteStrResource1" />
                    </td>
                    <td>
                        <telerik:RadTextBox ID="txtRouteStr" runat="server" Width="400px" ReadOnly="true" />
                        <asp:HiddenField ID="hfRouteStr" runat="server" />
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblActvRoute" runat="server" Text="Status:" meta:resourcekey="lblActvRouteResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlActvRoute" runat="server" Width="150px">
                            <Items>
                                <telerik:RadComboBoxItem Value="1" Text="Active" />
                                <telerik:RadComboBoxItem Value="0" Text="Inactive" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td>
                        <asp:Label ID="lblPriority" runat="server" Text="Priority:" meta:resourcekey="lblPriorityResource1" />
                        <asp:RequiredFieldValidator ID="rfvPriority" runat="server" ControlToValidate="txtPriority" Display="Dynamic"
                            ErrorMessage="Priority is required." Text="*" meta:resourcekey="rfvPriorityResource1" />
                    </td>
                    <td>
                        <telerik:RadNumericTextBox ID="txtPriority" runat="server" Width="100px" MinValue="0" NumberFormat-DecimalDigits="0" Text="100" />
                        <asp:Label ID="lblPriorityInfo" runat="server" Text="Rules with a lower number are checked first." meta:resourcekey="lblPriorityInfoResource1" />
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblLoopbckChk" runat="server" Text="Allow loop-back:" meta:resourcekey="lblLoopbckChkResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlLoopbckChk" runat="server" Width="150px">
                            <Items>
                                <telerik:RadComboBoxItem Value="0" Text="No" />
                                <telerik:RadComboBoxItem Value="1" Text="Yes" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblRouteTime" runat="server" Text="Route:" meta:resourcekey="lblRouteTimeResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlRouteTime" runat="server" Width="300px">
                            <Items>
                                <telerik:RadComboBoxItem Value="0" Text="Any time" />
                                <telerik:RadComboBoxItem Value="1" Text="Only on these days and times" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                </tr>
                <tr>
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
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblStartTime" runat="server" Text="Start time:" meta:resourcekey="lblStartTimeResource1" /></td>
                    <td><telerik:RadTimePicker ID="tpStartTime" runat="server" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblEndTime" runat="server" Text="End time:" meta:resourcekey="lblEndTimeResource1" /></td>
                    <td><telerik:RadTimePicker ID="tpEndTime" runat="server" /></td>
                </tr>
            </table>
        </asp:Panel>
        <telerik:RadWindow ID="winIBRouteRF" runat="server" Modal="true" Width="600px" Height="500px" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
