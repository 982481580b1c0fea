<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Admin_DmnSetting_RelayServerSetting.aspx.cs" Inherits="SelreLio.Admin.DmnSetting.Admin_DmnSetting_RelayServerSetting" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Relay server settings</title>
</head>
<body>
    <form id="frmRlySvrSett" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                function getDomainID() {
                    var node = $find('<%= ddlDomain.Items[0].FindControl("tvDomain").ClientID %>').get_selectedNode();
                    return node ? node.get_value() : '';
                }
                // "Send test e-mail" (4) opens the test dialog for the selected domain instead of posting back.
                function tlbMenu_ClientButtonClicking(sender, args) {
                    if (args.get_item().get_value() == '4') {
                        args.set_cancel(true);
                        radopen('aTestSendEmail.aspx?did=' + getDomainID(), '<%= winTestSend.ClientID %>');
                    }
                }
                // A password box does not show its value: when a password is stored, show the mask held in hfPwd,
                // which the page reads back as "keep the stored password".
                function setPwdMask() {
                    var hf = document.getElementById('<%= hfPwd.ClientID %>');
                    var pwd = document.getElementById('<%= txtLogonUsrPwd.ClientID %>');
                    if (hf && pwd && hf.value && !pwd.value) pwd.value = hf.value;
                }
                window.addEventListener('load', setPwdMask);
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" OnClientButtonClicking="tlbMenu_ClientButtonClicking" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnSave" Value="1" runat="server" Text="Save" meta:resourcekey="tlbbtnSaveResource1" />
                <telerik:RadToolBarButton ID="tlbbtnSaveAll" Value="2" runat="server" Text="Save for all domains" meta:resourcekey="tlbbtnSaveAllResource1" />
                <telerik:RadToolBarButton ID="tlbbtnTestSend" Value="4" runat="server" Text="Send test e-mail" CausesValidation="false" meta:resourcekey="tlbbtnTestSendResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRefresh" Value="3" runat="server" Text="Refresh" CausesValidation="false" meta:resourcekey="tlbbtnRefreshResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <table>
            <tr>
                <td><asp:Image ID="imgDmn" runat="server" Visible="false" /></td>
                <td><asp:Label ID="lblDomain" runat="server" Font-Bold="true" Text="Domain:" meta:resourcekey="lblDomainResource1" /></td>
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
        </table>
        <asp:Panel ID="pnlData" runat="server">
            <table>
                <tr>
                    <td><asp:Image ID="imgEmlSvr" runat="server" Visible="false" /></td>
                    <td colspan="2"><asp:Label ID="lblRlySvrSett" runat="server" Font-Bold="true" Text="Relay server" meta:resourcekey="lblRlySvrSettResource1" /></td>
                    <td>
                        <telerik:RadButton ID="btnKeepLocal" runat="server" ToggleType="CheckBox" Checked="true" Enabled="false" AutoPostBack="false"
                            Text="Checked: inherited from the parent domain" meta:resourcekey="btnKeepLocalResource1" />
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td>
                        <asp:Label ID="lblServer" runat="server" Text="Server:" meta:resourcekey="lblServerResource1" />
                        <asp:RequiredFieldValidator ID="rfvServer" runat="server" ControlToValidate="txtServer" Display="Dynamic"
                            ErrorMessage="Server is required." Text="*" meta:resourcekey="rfvServerResource1" />
                    </td>
                    <td><telerik:RadTextBox ID="txtServer" runat="server" Width="250px" MaxLength="255" /></td>
                    <td><asp:CheckBox ID="chkServer" runat="server" Text="Inherit from parent" meta:resourcekey="chkServerResource1" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblPort" runat="server" Text="Port:" meta:resourcekey="lblPortResource1" /></td>
                    <td><telerik:RadNumericTextBox ID="txtPort" runat="server" Width="100px" MinValue="0" MaxValue="65535" /></td>
                    <td><asp:CheckBox ID="chkPort" runat="server" Text="Inherit from parent" meta:resourcekey="chkPortResource1" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblDefaultCredential" runat="server" Text="Use default credentials:" meta:resourcekey="lblDefaultCredentialResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlDefaultCredential" runat="server" Width="100px">
                            <Items>
                                <telerik:RadComboBoxItem Value="True" Text="Yes" />
                                <telerik:RadComboBoxItem Value="False" Text="No" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                    <td><asp:CheckBox ID="chkDefaultCredential" runat="server" Text="Inherit from parent" meta:resourcekey="chkDefaultCredentialResource1" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td>
                        <asp:Label ID="lblLogonUsn" runat="server" Text="Logon user name:" meta:resourcekey="lblLogonUsnResource1" />
                        <asp:RequiredFieldValidator ID="rfvLogonUsn" runat="server" ControlToValidate="txtLogonUsn" Display="Dynamic" Enabled="false"
                            ErrorMessage="Logon user name is required." Text="*" meta:resourcekey="rfvLogonUsnResource1" />
                    </td>
                    <td><telerik:RadTextBox ID="txtLogonUsn" runat="server" Width="250px" MaxLength="255" /></td>
                    <td><asp:CheckBox ID="chkLogonUsn" runat="server" Text="Inherit from parent" meta:resourcekey="chkLogonUsnResource1" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td>
                        <asp:Label ID="lblLogonUsrPwd" runat="server" Text="Logon password:" meta:resourcekey="lblLogonUsrPwdResource1" />
                        <asp:RequiredFieldValidator ID="rfvLogonUsrPwd" runat="server" ControlToValidate="txtLogonUsrPwd" Display="Dynamic" Enabled="false"
                            ErrorMessage="Logon password is required." Text="*" meta:resourcekey="rfvLogonUsrPwdResource1" />
                        <asp:HiddenField ID="hfPwd" runat="server" />
                    </td>
                    <td><telerik:RadTextBox ID="txtLogonUsrPwd" runat="server" Width="250px" TextMode="Password" /></td>
                    <td><asp:CheckBox ID="chkLogonUsrPwd" runat="server" Text="Inherit from parent" meta:resourcekey="chkLogonUsrPwdResource1" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblSSL" runat="server" Text="Use SSL:" meta:resourcekey="lblSSLResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlSSL" runat="server" Width="100px">
                            <Items>
                                <telerik:RadComboBoxItem Value="True" Text="Yes" />
                                <telerik:RadComboBoxItem Value="False" Text="No" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                    <td><asp:CheckBox ID="chkSSL" runat="server" Text="Inherit from parent" meta:resourcekey="chkSSLResource1" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblTimeout" runat="server" Text="Timeout (seconds):" meta:resourcekey="lblTimeoutResource1" /></td>
                    <td><telerik:RadNumericTextBox ID="txtTimeout" runat="server" Width="100px" MinValue="0" /></td>
                    <td><asp:CheckBox ID="chkTimeout" runat="server" Text="Inherit from parent" meta:resourcekey="chkTimeoutResource1" /></td>
                </tr>
            </table>
        </asp:Panel>
        <telerik:RadWindow ID="winTestSend" runat="server" Modal="true" Width="600px" Height="480px" Title="Send test e-mail" meta:resourcekey="winTestSendResource1" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
