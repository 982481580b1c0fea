<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DocStoreForm.aspx.cs" Inherits="SelreLio.Admin.GlobalSetting.DocStoreForm" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Document store</title>
</head>
<body>
    <form id="frmDocStoreFrm" runat="server">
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
                    <td><asp:Image ID="imgServer" runat="server" Visible="false" /></td>
                    <td colspan="2"><asp:Label ID="lblDocStoreSett" runat="server" Font-Bold="true" Text="Document store settings" meta:resourcekey="lblDocStoreSettResource1" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td>
                        <asp:Label ID="lblName" runat="server" Text="Name:" meta:resourcekey="lblNameResource1" />
                        <asp:RequiredFieldValidator ID="rfvName" runat="server" ControlToValidate="txtName" Display="Dynamic"
                            ErrorMessage="Name is required." Text="*" meta:resourcekey="rfvNameResource1" />
                    </td>
                    <td><telerik:RadTextBox ID="txtName" runat="server" Width="300px" MaxLength="128" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td>
                        <asp:Label ID="lblLabel" runat="server" Text="Label:" meta:resourcekey="lblLabelResource1" />
                        <asp:RequiredFieldValidator ID="rfvLabel" runat="server" ControlToValidate="txtLabel" Display="Dynamic"
                            ErrorMessage="Label is required." Text="*" meta:resourcekey="rfvLabelResource1" />
                    </td>
                    <td><telerik:RadTextBox ID="txtLabel" runat="server" Width="300px" MaxLength="128" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblDesc" runat="server" Text="Description:" meta:resourcekey="lblDescResource1" /></td>
                    <td><telerik:RadTextBox ID="txtDesc" runat="server" Width="300px" TextMode="MultiLine" Rows="3" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td>
                        <asp:Label ID="lblRootPath" runat="server" Text="Root path:" meta:resourcekey="lblRootPathResource1" />
                        <asp:RequiredFieldValidator ID="rfvRootPath" runat="server" ControlToValidate="txtRootPath" Display="Dynamic"
                            ErrorMessage="Root path is required." Text="*" meta:resourcekey="rfvRootPathResource1" />
                    </td>
                    <td><telerik:RadTextBox ID="txtRootPath" runat="server" Width="300px" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblAddrMask" runat="server" Text="Address mask path:" meta:resourcekey="lblAddrMaskResource1" /></td>
                    <td><telerik:RadTextBox ID="txtAddrMask" runat="server" Width="300px" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblUsrName" runat="server" Text="Login name:" meta:resourcekey="lblUsrNameResource1" /></td>
                    <td><telerik:RadTextBox ID="txtUsrName" runat="server" Width="300px" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td>
                        <asp:Label ID="lblPwd" runat="server" Text="Password:" meta:resourcekey="lblPwdResource1" />
                        <asp:HiddenField ID="hfPwd" runat="server" />
                    </td>
                    <td><telerik:RadTextBox ID="txtPwd" runat="server" Width="300px" TextMode="Password" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblEncrypt" runat="server" Text="Encrypt documents:" meta:resourcekey="lblEncryptResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlEncrypt" runat="server" Width="100px">
                            <Items>
                                <telerik:RadComboBoxItem Value="1" Text="Yes" />
                                <telerik:RadComboBoxItem Value="0" Text="No" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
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
