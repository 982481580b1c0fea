<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="aMoveDomain.aspx.cs" Inherits="SelreLio.Admin.DmnMgnt.aMoveDomain" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Move domain</title>
</head>
<body>
    <form id="frmNewDmn" runat="server">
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
                // Called by the page after a move: returns "notification;status;message;domain id" to the opener.
                function closeWin(id, msg, status) {
                    var oWnd = GetRadWindow();
                    if (oWnd) oWnd.close('notification;' + status + ';' + msg + ';' + id);
                }
                function tvNPDmn_ClientNodeClicking(sender, args) {
                    var combo = $find('<%= ddlNPDmn.ClientID %>');
                    combo.set_text(args.get_node().get_text());
                    combo.hideDropDown();
                }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnSave" Value="1" runat="server" Text="Move" meta:resourcekey="tlbbtnSaveResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRestore" Value="3" runat="server" Text="Restore" CausesValidation="false" meta:resourcekey="tlbbtnRestoreResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Panel ID="pnlData" runat="server">
            <table>
                <tr>
                    <td><asp:Image ID="imgDmn" runat="server" Visible="false" /></td>
                    <td colspan="2"><asp:Label ID="lblMvDmn" runat="server" Font-Bold="true" Text="Move domain" meta:resourcekey="lblMvDmnResource1" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblDmnNm" runat="server" Text="Domain name:" meta:resourcekey="lblDmnNmResource1" /></td>
                    <td><telerik:RadTextBox ID="txtDmnNm" runat="server" Width="250px" ReadOnly="true" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblCPDmn" runat="server" Text="Current parent domain:" meta:resourcekey="lblCPDmnResource1" /></td>
                    <td><telerik:RadTextBox ID="txtCPDmn" runat="server" Width="250px" ReadOnly="true" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblNPDmn" runat="server" Text="New parent domain:" meta:resourcekey="lblNPDmnResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlNPDmn" runat="server" Width="250px">
                            <ItemTemplate>
                                <telerik:RadTreeView ID="tvNPDmn" runat="server" OnClientNodeClicking="tvNPDmn_ClientNodeClicking" />
                            </ItemTemplate>
                            <Items>
                                <telerik:RadComboBoxItem Text="" />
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
