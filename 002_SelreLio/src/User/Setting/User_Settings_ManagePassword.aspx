<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="User_Settings_ManagePassword.aspx.cs" Inherits="SelreLio.User.Setting.User_Settings_ManagePassword" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Change password</title>
</head>
<body>
    <form id="frmUsrMngPwd" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnSave" Value="1" runat="server" Text="Save" meta:resourcekey="tlbbtnSaveResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Panel ID="pnlData" runat="server">
            <table>
                <tr>
                    <td><asp:Label ID="lblCurrentPwd" runat="server" Text="Current password:" meta:resourcekey="lblCurrentPwdResource1" /></td>
                    <td><telerik:RadTextBox ID="txtCurrentPwd" runat="server" TextMode="Password" Width="200px" />
                        <asp:RequiredFieldValidator ID="rfvCurrentPwd" runat="server" ControlToValidate="txtCurrentPwd" Text="*" ForeColor="Red"
                            ErrorMessage="Enter the current password." meta:resourcekey="rfvCurrentPwdResource1" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblNewPwd" runat="server" Text="New password:" meta:resourcekey="lblNewPwdResource1" /></td>
                    <td><telerik:RadTextBox ID="txtNewPwd" runat="server" TextMode="Password" Width="200px" />
                        <asp:RequiredFieldValidator ID="rfvNewPwd" runat="server" ControlToValidate="txtNewPwd" Text="*" ForeColor="Red"
                            ErrorMessage="Enter the new password." meta:resourcekey="rfvNewPwdResource1" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblConfirmNewPwd" runat="server" Text="Confirm the new password:" meta:resourcekey="lblConfirmNewPwdResource1" /></td>
                    <td><telerik:RadTextBox ID="txtConfirmNewPwd" runat="server" TextMode="Password" Width="200px" />
                        <asp:RequiredFieldValidator ID="rfvConfirmNewPwd" runat="server" ControlToValidate="txtConfirmNewPwd" Text="*" ForeColor="Red"
                            ErrorMessage="Confirm the new password." meta:resourcekey="rfvConfirmNewPwdResource1" />
                        <asp:CompareValidator ID="cvNewPwd" runat="server" ControlToValidate="txtConfirmNewPwd" ControlToCompare="txtNewPwd" Text="*" ForeColor="Red"
                            ErrorMessage="The new password and its confirmation differ." meta:resourcekey="cvNewPwdResource1" /></td>
                </tr>
            </table>
        </asp:Panel>
        <telerik:RadAjaxManager ID="ajxManager" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgAjax" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
