<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="TrackCfg.aspx.cs" Inherits="SelreLio.Admin.DmnSetting.TrackCfg" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Tracking key</title>
</head>
<body>
    <form id="frmTrackCfg" runat="server">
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
                // The mask row is shown only for "Custom mask" (7) and "Regular expression" (8).
                function setMaskRow() {
                    var v = $find('<%= ddlDataFormat.ClientID %>').get_value();
                    document.getElementById('<%= rowMask.ClientID %>').style.display = (v == '7' || v == '8') ? '' : 'none';
                }
                function ddlDataFormat_ClientSelectedIndexChanged(sender, args) {
                    setMaskRow();
                }
                window.addEventListener('load', setMaskRow);
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnSave" Value="1" runat="server" Text="Save" meta:resourcekey="tlbbtnSaveResource1" />
                <telerik:RadToolBarButton ID="tlbbtnSavenClose" Value="2" runat="server" Text="Save and close" meta:resourcekey="tlbbtnSavenCloseResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRefresh" Value="3" runat="server" Text="Reset" CausesValidation="false" meta:resourcekey="tlbbtnRefreshResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Panel ID="pnlData" runat="server">
            <table>
                <tr>
                    <td><asp:Image ID="imgTrack" runat="server" Visible="false" /></td>
                    <td colspan="2"><asp:Label ID="lblTrackKey" runat="server" Font-Bold="true" Text="Tracking key" meta:resourcekey="lblTrackKeyResource1" /></td>
                </tr>
                <tr style="<%= Request.QueryString["id"] != null ? "display:none" : "" %>">
                    <td></td>
                    <td><asp:Label ID="lblDomain" runat="server" Text="Domain:" meta:resourcekey="lblDomainResource1" /></td>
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
                <tr>
                    <td></td>
                    <td>
                        <asp:Label ID="lblDispLbl" runat="server" Text="Display label:" meta:resourcekey="lblDispLblResource1" />
                        <asp:RequiredFieldValidator ID="rfvDispLbl" runat="server" ControlToValidate="txtDispLbl" Display="Dynamic"
                            ErrorMessage="Display label is required." Text="*" meta:resourcekey="rfvDispLblResource1" />
                    </td>
                    <td><telerik:RadTextBox ID="txtDispLbl" runat="server" Width="250px" MaxLength="128" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblDataFormat" runat="server" Text="Data format:" meta:resourcekey="lblDataFormatResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlDataFormat" runat="server" Width="250px" OnClientSelectedIndexChanged="ddlDataFormat_ClientSelectedIndexChanged">
                            <Items>
                                <telerik:RadComboBoxItem Value="1" Text="Freeform text" meta:resourcekey="RadComboBoxItemResource1" />
                                <telerik:RadComboBoxItem Value="2" Text="Alphabetic" meta:resourcekey="RadComboBoxItemResource2" />
                                <telerik:RadComboBoxItem Value="3" Text="Alphanumeric" meta:resourcekey="RadComboBoxItemResource3" />
                                <telerik:RadComboBoxItem Value="4" Text="Numeric" meta:resourcekey="RadComboBoxItemResource4" />
                                <telerik:RadComboBoxItem Value="5" Text="Integer number" meta:resourcekey="RadComboBoxItemResource5" />
                                <telerik:RadComboBoxItem Value="6" Text="Decimal number" meta:resourcekey="RadComboBoxItemResource6" />
                                <telerik:RadComboBoxItem Value="7" Text="Custom mask" meta:resourcekey="RadComboBoxItemResource7" />
                                <telerik:RadComboBoxItem Value="8" Text="Regular expression" meta:resourcekey="RadComboBoxItemResource8" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                </tr>
                <tr id="rowMask" runat="server" style="display:none">
                    <td></td>
                    <td><asp:Label ID="lblMask" runat="server" Text="Mask:" meta:resourcekey="lblMaskResource1" /></td>
                    <td><telerik:RadTextBox ID="txtMask" runat="server" Width="250px" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td>
                        <asp:Label ID="lblMinLength" runat="server" Text="Minimum length:" meta:resourcekey="lblMinLengthResource1" />
                        <asp:CompareValidator ID="covMinLength" runat="server" ControlToValidate="txtMinLength" ControlToCompare="txtMaxLength"
                            Operator="LessThanEqual" Type="Integer" Display="Dynamic"
                            ErrorMessage="Minimum length must not be greater than maximum length." Text="*" meta:resourcekey="covMinLengthResource1" />
                    </td>
                    <td>
                        <telerik:RadNumericTextBox ID="txtMinLength" runat="server" Width="100px" MinValue="0" Text="0">
                            <NumberFormat DecimalDigits="0" />
                        </telerik:RadNumericTextBox>
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblMaxLength" runat="server" Text="Maximum length:" meta:resourcekey="lblMaxLengthResource1" /></td>
                    <td>
                        <telerik:RadNumericTextBox ID="txtMaxLength" runat="server" Width="100px" MinValue="0" Text="255">
                            <NumberFormat DecimalDigits="0" />
                        </telerik:RadNumericTextBox>
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblIsRequired" runat="server" Text="Required:" meta:resourcekey="lblIsRequiredResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlIsRequired" runat="server" Width="100px">
                            <Items>
                                <telerik:RadComboBoxItem Value="1" Text="Yes" meta:resourcekey="RadComboBoxItemResource9" />
                                <telerik:RadComboBoxItem Value="0" Text="No" Selected="true" meta:resourcekey="RadComboBoxItemResource10" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblActv" runat="server" Text="Active:" meta:resourcekey="lblActvResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlActv" runat="server" Width="100px">
                            <Items>
                                <telerik:RadComboBoxItem Value="1" Text="Yes" meta:resourcekey="RadComboBoxItemResource11" />
                                <telerik:RadComboBoxItem Value="0" Text="No" meta:resourcekey="RadComboBoxItemResource12" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblValDict" runat="server" Text="Value list:" meta:resourcekey="lblValDictResource1" /></td>
                    <td><telerik:RadComboBox ID="ddlValDict" runat="server" Width="250px" /></td>
                </tr>
            </table>
        </asp:Panel>
        <telerik:RadAjaxManager ID="ajxManager" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
