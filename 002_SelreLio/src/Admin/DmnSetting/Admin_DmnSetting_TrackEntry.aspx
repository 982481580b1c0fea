<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Admin_DmnSetting_TrackEntry.aspx.cs" Inherits="SelreLio.Admin.DmnSetting.Admin_DmnSetting_TrackEntry" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Dictionary entry</title>
</head>
<body>
    <form id="frmTrackEntry" runat="server">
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
                function CloseWin(msg, status) {
                    var oWnd = GetRadWindow();
                    if (oWnd) oWnd.close('notification;' + status + ';' + msg);
                }
                // Auto number and increment apply to the "Auto number" entry type (2) only.
                function setFields() {
                    var isAuto = $find('<%= ddlEntryType.ClientID %>').get_value() == '2';
                    document.getElementById('trAutoNum').style.display = isAuto ? '' : 'none';
                    document.getElementById('trIncrementBy').style.display = isAuto ? '' : 'none';
                }
                function ddlEntryType_ClientSelectedIndexChanged(sender, args) {
                    setFields();
                }
                window.onload = setFields;
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnSaveNClose" Value="2" runat="server" Text="Save" meta:resourcekey="tlbbtnSaveNCloseResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRefresh" Value="3" runat="server" Text="Refresh" CausesValidation="false" meta:resourcekey="tlbbtnRefreshResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Panel ID="pnlData" runat="server">
            <table>
                <tr>
                    <td><asp:Image ID="imgKey" runat="server" Visible="false" /></td>
                    <td colspan="2"><asp:Label ID="lblTrackDictEntry" runat="server" Font-Bold="true" Text="Dictionary entry" meta:resourcekey="lblTrackDictEntryResource1" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td>
                        <asp:Label ID="lblEntryNm" runat="server" Text="Name:" meta:resourcekey="lblEntryNmResource1" />
                        <asp:RequiredFieldValidator ID="rfvEntryNm" runat="server" ControlToValidate="txtEntryNm" Display="Dynamic"
                            ErrorMessage="Entry name is required." Text="*" meta:resourcekey="rfvEntryNmResource1" />
                    </td>
                    <td><telerik:RadTextBox ID="txtEntryNm" runat="server" Width="250px" MaxLength="128" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblEntryType" runat="server" Text="Type:" meta:resourcekey="lblEntryTypeResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlEntryType" runat="server" Width="250px" OnClientSelectedIndexChanged="ddlEntryType_ClientSelectedIndexChanged">
                            <Items>
                                <telerik:RadComboBoxItem Value="1" Text="Normal" />
                                <telerik:RadComboBoxItem Value="2" Text="Auto number" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblEntryVal" runat="server" Text="Value:" meta:resourcekey="lblEntryValResource1" /></td>
                    <td><telerik:RadTextBox ID="txtEntryVal" runat="server" Width="250px" /></td>
                </tr>
                <tr id="trAutoNum">
                    <td></td>
                    <td><asp:Label ID="lblAutoNum" runat="server" Text="Auto number:" meta:resourcekey="lblAutoNumResource1" /></td>
                    <td><telerik:RadNumericTextBox ID="txtAutoNum" runat="server" Width="120px" MinValue="0" NumberFormat-DecimalDigits="0" /></td>
                </tr>
                <tr id="trIncrementBy">
                    <td></td>
                    <td><asp:Label ID="lblIncrementBy" runat="server" Text="Increment by:" meta:resourcekey="lblIncrementByResource1" /></td>
                    <td><telerik:RadNumericTextBox ID="txtIncrementBy" runat="server" Width="120px" NumberFormat-DecimalDigits="0" /></td>
                </tr>
            </table>
        </asp:Panel>
        <asp:HiddenField ID="hfEntryID" runat="server" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
