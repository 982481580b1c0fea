<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="aImportAgentCustomRules.aspx.cs" Inherits="SelreLio.Admin.Services.aImportAgentCustomRules" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Import agent custom dialing rules</title>
</head>
<body>
    <form id="frmImptACR" runat="server">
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
                // Called by the page after an import: closes the dialog, and the opener reads the rules again.
                function closeWin() {
                    var oWnd = GetRadWindow();
                    if (oWnd) oWnd.close('imported');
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
                    <td><asp:Label ID="lblFxAgnt" runat="server" Text="Fax agent:" meta:resourcekey="lblFxAgntResource1" /></td>
                    <td><telerik:RadComboBox ID="ddlFxAgnt" runat="server" Width="250px" DataValueField="Key" DataTextField="Value" /></td>
                </tr>
                <tr>
                    <td>
                        <asp:Label ID="lblDR" runat="server" Text="Dialing rules:" meta:resourcekey="lblDRResource1" />
                        <asp:RequiredFieldValidator ID="rfvDR" runat="server" ControlToValidate="txtDR" Display="Dynamic"
                            ErrorMessage="Dialing rules are required." Text="*" meta:resourcekey="rfvDRResource1" />
                    </td>
                    <td><telerik:RadTextBox ID="txtDR" runat="server" TextMode="MultiLine" Rows="10" Width="400px" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblDRFormat" runat="server" Text="One rule per line: dial string;r;replace with, or dial string;a;digits to append; end a line with ;0 for an inactive rule." meta:resourcekey="lblDRFormatResource1" /></td>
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
