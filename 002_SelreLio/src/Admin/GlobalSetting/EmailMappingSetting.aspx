<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="EmailMappingSetting.aspx.cs" Inherits="SelreLio.Admin.GlobalSetting.EmailMappingSetting" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>E-mail domain mapping</title>
</head>
<body>
    <form id="frmEmlMapSett" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadCodeBlock ID="CodeBlock" runat="server">
            <script type="text/javascript">
                function GetRadWindow() {
                    var oWindow = null;
                    if (window.radWindow) oWindow = window.radWindow;
                    else if (window.frameElement && window.frameElement.radWindow) oWindow = window.frameElement.radWindow;
                    return oWindow;
                }
                // Called by the page after a save: 0 = Save, 1 = Save and close (returns "notification;status;message" to the opener).
                function closeWin(val, msg, status) {
                    var oWnd = GetRadWindow();
                    if (val == '1' && oWnd) oWnd.close('notification;' + status + ';' + msg);
                }
                function tvDomain_ClientNodeClicking(sender, args) {
                    var combo = $find('<%= ddlDomain.ClientID %>');
                    combo.set_text(args.get_node().get_text());
                    combo.hideDropDown();
                }
                // Shows the domain selected on the server in the combo's text box.
                window.addEventListener('load', function () {
                    var node = $find('<%= ddlDomain.Items[0].FindControl("tvDomain").ClientID %>').get_selectedNode();
                    if (node) $find('<%= ddlDomain.ClientID %>').set_text(node.get_text());
                });
            </script>
        </telerik:RadCodeBlock>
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
                    <td><asp:Image ID="imgMSvr" runat="server" Visible="false" /></td>
                    <td colspan="2"><asp:Label ID="lblEmlIntgSet" runat="server" Font-Bold="true" Text="E-mail domain mapping" meta:resourcekey="lblEmlIntgSetResource1" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td>
                        <asp:Label ID="lblExtDomain" runat="server" Text="E-mail domain:" meta:resourcekey="lblExtDomainResource1" />
                        <asp:RequiredFieldValidator ID="rfvExtDomain" runat="server" ControlToValidate="txtExtDomain" Display="Dynamic"
                            ErrorMessage="E-mail domain is required." Text="*" meta:resourcekey="rfvExtDomainResource1" />
                    </td>
                    <td><telerik:RadTextBox ID="txtExtDomain" runat="server" Width="250px" EmptyMessage="example.com" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblDomain" runat="server" Text="Mapped to domain:" meta:resourcekey="lblDomainResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlDomain" runat="server" Width="250px">
                            <ItemTemplate>
                                <telerik:RadTreeView ID="tvDomain" runat="server" OnClientNodeClicking="tvDomain_ClientNodeClicking" />
                            </ItemTemplate>
                            <Items>
                                <telerik:RadComboBoxItem Text="" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblMapUsrSub" runat="server" Text="Search users in sub-domains:" meta:resourcekey="lblMapUsrSubResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlMapUsrSub" runat="server" Width="100px">
                            <Items>
                                <telerik:RadComboBoxItem Value="1" Text="Yes" />
                                <telerik:RadComboBoxItem Value="0" Text="No" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblAnon" runat="server" Text="Allow anonymous user:" meta:resourcekey="lblAnonResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlAnon" runat="server" Width="100px">
                            <Items>
                                <telerik:RadComboBoxItem Value="1" Text="Yes" />
                                <telerik:RadComboBoxItem Value="0" Text="No" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                </tr>
                <tr id="rowAnonymous" runat="server">
                    <td></td>
                    <td>
                        <asp:Label ID="lblAssignAnon" runat="server" Text="Anonymous user:" meta:resourcekey="lblAssignAnonResource1" />
                        <asp:RequiredFieldValidator ID="rfvAssignAnon" runat="server" ControlToValidate="txtAssignAnon" Display="Dynamic" Enabled="false"
                            ErrorMessage="Anonymous user is required." Text="*" meta:resourcekey="rfvAssignAnonResource1" />
                    </td>
                    <td>
                        <telerik:RadTextBox ID="txtAssignAnon" runat="server" Width="250px" ReadOnly="true" />
                        <asp:HiddenField ID="hfAssignAnonID" runat="server" />
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblActvMapping" runat="server" Text="Mapping active:" meta:resourcekey="lblActvMappingResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlActvMapping" runat="server" Width="100px">
                            <Items>
                                <telerik:RadComboBoxItem Value="1" Text="Yes" />
                                <telerik:RadComboBoxItem Value="0" Text="No" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                </tr>
            </table>
        </asp:Panel>
        <asp:HiddenField ID="hfMapID" runat="server" />
        <telerik:RadWindow ID="winEmlMapSet" runat="server" Modal="true" Width="500px" Height="400px" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server" />
    </form>
</body>
</html>
