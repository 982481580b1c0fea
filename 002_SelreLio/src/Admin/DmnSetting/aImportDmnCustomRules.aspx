<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="aImportDmnCustomRules.aspx.cs" Inherits="SelreLio.Admin.DmnSetting.aImportDmnCustomRules" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Import custom dialing rules</title>
</head>
<body>
    <form id="frmImptDmnCR" runat="server">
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
                // Called by the page after an import: returns "notification;status;message" to the opener.
                function closeWin(msg, status) {
                    var oWnd = GetRadWindow();
                    if (oWnd) oWnd.close('notification;' + status + ';' + msg);
                }
                function tvDomain_ClientNodeClicking(sender, args) {
                    var combo = $find('<%= ddlDomain.ClientID %>');
                    combo.set_text(args.get_node().get_text());
                    combo.hideDropDown();
                }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnImport" Value="4" runat="server" Text="Import" meta:resourcekey="tlbbtnImportResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Panel ID="pnlData" runat="server">
            <table>
                <tr>
                    <td><asp:Label ID="lblDmn" runat="server" Text="Domain:" meta:resourcekey="lblDmnResource1" /></td>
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
                    <td>
                        <asp:Label ID="lblDialRule" runat="server" Text="Dialing rules:" meta:resourcekey="lblDialRuleResource1" />
                        <asp:RequiredFieldValidator ID="rfvDialRule" runat="server" ControlToValidate="txtDialRule" Display="Dynamic"
                            ErrorMessage="Dialing rules are required." Text="*" meta:resourcekey="rfvDialRuleResource1" />
                    </td>
                    <td><telerik:RadTextBox ID="txtDialRule" runat="server" TextMode="MultiLine" Rows="10" Width="400px" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td>
                        <asp:Label ID="lblDialRuleFormat" runat="server" Text="One rule per line. End a line with ;0 to import the rule as inactive, or with ;1 (the default) as active." meta:resourcekey="lblDialRuleFormatResource1" /><br />
                        <asp:Label ID="lblDialRuleReplace" runat="server" Text="Replace: dial string;r;replace with (e.g. 0044;r;+44)" meta:resourcekey="lblDialRuleReplaceResource1" /><br />
                        <asp:Label ID="lblDialRuleAppend" runat="server" Text="Append: dial string;a;digits to append" meta:resourcekey="lblDialRuleAppendResource1" />
                    </td>
                </tr>
            </table>
        </asp:Panel>
        <telerik:RadAjaxManager ID="ajxManager" runat="server" />
    </form>
</body>
</html>
