<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="aTestExtConnection.aspx.cs" Inherits="SelreLio.Admin.DmnSetting.aTestExtConnection" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Test directory logon</title>
</head>
<body>
    <form id="frmTestExtConn" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnTestLgn" Value="0" runat="server" Text="Test logon" meta:resourcekey="tlbbtnTestLgnResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRefresh" Value="3" runat="server" Text="Reset" CausesValidation="false" meta:resourcekey="tlbbtnRefreshResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Panel ID="pnlData" runat="server">
            <table>
                <tr>
                    <td><asp:Image ID="imgDmn" runat="server" Visible="false" /></td>
                    <td colspan="2"><asp:Label ID="lblTestAuth" runat="server" Font-Bold="true" Text="Test directory logon" meta:resourcekey="lblTestAuthResource1" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblProvider" runat="server" Text="Provider:" meta:resourcekey="lblProviderResource1" /></td>
                    <td><telerik:RadComboBox ID="ddlProvider" runat="server" Width="250px" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td>
                        <asp:Label ID="lblServer" runat="server" Text="Server:" meta:resourcekey="lblServerResource1" />
                        <asp:RequiredFieldValidator ID="rfvServer" runat="server" ControlToValidate="txtServer" Display="Dynamic"
                            ErrorMessage="Server is required." Text="*" meta:resourcekey="rfvServerResource1" />
                    </td>
                    <td><telerik:RadTextBox ID="txtServer" runat="server" Width="250px" MaxLength="255" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td>
                        <asp:Label ID="lblUsrNm" runat="server" Text="User name:" meta:resourcekey="lblUsrNmResource1" />
                        <asp:RequiredFieldValidator ID="rfvUsrNm" runat="server" ControlToValidate="txtUsrNm" Display="Dynamic"
                            ErrorMessage="User name is required." Text="*" meta:resourcekey="rfvUsrNmResource1" />
                    </td>
                    <td><telerik:RadTextBox ID="txtUsrNm" runat="server" Width="250px" MaxLength="255" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td>
                        <asp:Label ID="lblPwd" runat="server" Text="Password:" meta:resourcekey="lblPwdResource1" />
                        <asp:RequiredFieldValidator ID="rfvPwd" runat="server" ControlToValidate="txtPwd" Display="Dynamic"
                            ErrorMessage="Password is required." Text="*" meta:resourcekey="rfvPwdResource1" />
                    </td>
                    <td><telerik:RadTextBox ID="txtPwd" runat="server" Width="250px" TextMode="Password" /></td>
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
