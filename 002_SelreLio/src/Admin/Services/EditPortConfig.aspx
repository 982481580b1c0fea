<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="EditPortConfig.aspx.cs" Inherits="SelreLio.Admin.Services.EditPortConfig" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Port configuration</title>
</head>
<body>
    <form id="frmEditPortConfig" runat="server">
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
                // Called by the page after a save: closes the dialog, and the opener reads the ports again.
                function closeWin() {
                    var oWnd = GetRadWindow();
                    if (oWnd) oWnd.close('saved');
                }
            </script>
        </telerik:RadScriptBlock>
        <asp:HiddenField ID="hideModule" runat="server" />
        <asp:HiddenField ID="hideAgent" runat="server" />
        <asp:HiddenField ID="hidePort" runat="server" />
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnSave" runat="server" Value="0" Text="Save" meta:resourcekey="tlbbtnSaveResource1" />
                <telerik:RadToolBarButton ID="tlbbtnSaveAll" runat="server" Value="1" Text="Apply to all ports" meta:resourcekey="tlbbtnSaveAllResource1" />
            </Items>
        </telerik:RadToolBar>
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <asp:Panel ID="pnlData" runat="server">
            <asp:Label ID="lblPortConfig" runat="server" Font-Bold="true" />
            <table>
                <tr>
                    <td><asp:Label ID="lblAnsRing" runat="server" Text="Answer after rings:" meta:resourcekey="lblAnsRingResource1" /></td>
                    <td><telerik:RadNumericTextBox ID="txtAnsRing" runat="server" MinValue="0" NumberFormat-DecimalDigits="0" />
                        <asp:RequiredFieldValidator ID="rfvAnsRing" runat="server" ControlToValidate="txtAnsRing" Text="*" ErrorMessage="Enter the rings to answer after." meta:resourcekey="rfvAnsRingResource1" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblDialTmOut" runat="server" Text="Dial timeout (seconds):" meta:resourcekey="lblDialTmOutResource1" /></td>
                    <td><telerik:RadNumericTextBox ID="txtDialTmOut" runat="server" MinValue="0" NumberFormat-DecimalDigits="0" />
                        <asp:RequiredFieldValidator ID="rfvDialTmOut" runat="server" ControlToValidate="txtDialTmOut" Text="*" ErrorMessage="Enter the dial timeout." meta:resourcekey="rfvDialTmOutResource1" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblLclCSID" runat="server" Text="Local CSID:" meta:resourcekey="lblLclCSIDResource1" /></td>
                    <td><telerik:RadTextBox ID="txtLclCSID" runat="server" MaxLength="20" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblTDDigit" runat="server" Text="Tone detect digits:" meta:resourcekey="lblTDDigitResource1" /></td>
                    <td><telerik:RadNumericTextBox ID="txtTDDigit" runat="server" MinValue="0" NumberFormat-DecimalDigits="0" />
                        <asp:RequiredFieldValidator ID="rfvTDDigit" runat="server" ControlToValidate="txtTDDigit" Text="*" ErrorMessage="Enter the tone detect digits." meta:resourcekey="rfvTDDigitResource1" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblTWTmout" runat="server" Text="Tone wait timeout (seconds):" meta:resourcekey="lblTWTmoutResource1" /></td>
                    <td><telerik:RadNumericTextBox ID="txtTWTmout" runat="server" MinValue="0" NumberFormat-DecimalDigits="0" />
                        <asp:RequiredFieldValidator ID="rfvTWTmout" runat="server" ControlToValidate="txtTWTmout" Text="*" ErrorMessage="Enter the tone wait timeout." meta:resourcekey="rfvTWTmoutResource1" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblGType" runat="server" Text="Greeting:" meta:resourcekey="lblGTypeResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlGType" runat="server">
                            <Items>
                                <telerik:RadComboBoxItem Value="" Text="None" meta:resourcekey="ddlGTypeNoneResource1" />
                                <telerik:RadComboBoxItem Value="Tone" Text="Tone" meta:resourcekey="ddlGTypeToneResource1" />
                                <telerik:RadComboBoxItem Value="WavFile" Text="WAV file" meta:resourcekey="ddlGTypeWavResource1" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblGWavFile" runat="server" Text="WAV file:" meta:resourcekey="lblGWavFileResource1" /></td>
                    <td><telerik:RadTextBox ID="txtGWavFile" runat="server" Width="300px" Enabled="false" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblHdrStyle" runat="server" Text="Fax header:" meta:resourcekey="lblHdrStyleResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlHdrStyle" runat="server">
                            <Items>
                                <telerik:RadComboBoxItem Value="" Text="None" meta:resourcekey="ddlHdrStyleNoneResource1" />
                                <telerik:RadComboBoxItem Value="Standard" Text="Standard" meta:resourcekey="ddlHdrStyleStandardResource1" />
                                <telerik:RadComboBoxItem Value="Custom" Text="Custom" meta:resourcekey="ddlHdrStyleCustomResource1" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblCustFxHdr" runat="server" Text="Custom header:" meta:resourcekey="lblCustFxHdrResource1" /></td>
                    <td><telerik:RadTextBox ID="txtCustFxHdr" runat="server" Width="300px" /></td>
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
