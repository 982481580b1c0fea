<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="aResetPwd.aspx.cs" Inherits="SelreLio.Admin.DmnMgnt.aResetPwd" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Reset password</title>
</head>
<body>
    <form id="frmResetPwd" runat="server">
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
                // Save (1) returns the new password to the window's opener; Refresh (3) clears the fields.
                function tlbMenu_ClientButtonClicking(sender, args) {
                    args.set_cancel(true);
                    if (args.get_item().get_value() == '1') {
                        if (typeof Page_ClientValidate == 'function' && !Page_ClientValidate()) return;
                        var oWnd = GetRadWindow();
                        if (oWnd) oWnd.close($find('<%= txtNewPwd.ClientID %>').get_value());
                    }
                    else {
                        $find('<%= txtNewPwd.ClientID %>').set_value('');
                        $find('<%= txtNewPwdCfm.ClientID %>').set_value('');
                    }
                }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnClientButtonClicking="tlbMenu_ClientButtonClicking" Width="100%">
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
                    <td><asp:Image ID="imgMSvr" runat="server" Visible="false" /></td>
                    <td colspan="2"><asp:Label ID="lblResetPwdHdr" runat="server" Font-Bold="true" Text="Reset password" meta:resourcekey="lblResetPwdHdrResource1" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td>
                        <asp:Label ID="lblNewPwd" runat="server" Text="New password:" meta:resourcekey="lblNewPwdResource1" />
                        <asp:RequiredFieldValidator ID="rfvNewPwd" runat="server" ControlToValidate="txtNewPwd" Display="Dynamic"
                            ErrorMessage="New password is required." Text="*" meta:resourcekey="rfvNewPwdResource1" />
                    </td>
                    <td><telerik:RadTextBox ID="txtNewPwd" runat="server" Width="250px" TextMode="Password" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td>
                        <asp:Label ID="lblNewPwdCfm" runat="server" Text="Confirm password:" meta:resourcekey="lblNewPwdCfmResource1" />
                        <asp:RequiredFieldValidator ID="rfvNewPwdCfm" runat="server" ControlToValidate="txtNewPwdCfm" Display="Dynamic"
                            ErrorMessage="Password confirmation is required." Text="*" meta:resourcekey="rfvNewPwdCfmResource1" />
                        <asp:CompareValidator ID="cvNewPwd" runat="server" ControlToValidate="txtNewPwdCfm" ControlToCompare="txtNewPwd" Display="Dynamic"
                            ErrorMessage="The passwords do not match." Text="*" meta:resourcekey="cvNewPwdResource1" />
                    </td>
                    <td><telerik:RadTextBox ID="txtNewPwdCfm" runat="server" Width="250px" TextMode="Password" /></td>
                </tr>
            </table>
        </asp:Panel>
        <telerik:RadAjaxManager ID="ajxManager" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server" />
    </form>
</body>
</html>
