<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserGrpEditForm.aspx.cs" Inherits="SelreLio.Admin.DmnMgnt.UserGrpEditForm" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>User group</title>
</head>
<body>
    <form id="frmUsrGrpEdit" runat="server">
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
                // Called by the page after a save; "Save and close" (1) returns "notification;status;message" to the opener.
                function closeWin(val, msg, status) {
                    var oWnd = GetRadWindow();
                    if (val == '1' && oWnd) oWnd.close('notification;' + status + ';' + msg);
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
                <telerik:RadToolBarButton ID="tlbbtnSave" Value="0" runat="server" Text="Save" meta:resourcekey="tlbbtnSaveResource1" />
                <telerik:RadToolBarButton ID="tlbbtnSavenClose" Value="1" runat="server" Text="Save and close" meta:resourcekey="tlbbtnSavenCloseResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRefresh" Value="2" runat="server" Text="Refresh" CausesValidation="false" meta:resourcekey="tlbbtnRefreshResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Panel ID="pnlData" runat="server">
            <table>
                <tr>
                    <td><asp:Image ID="imgDmn" runat="server" Visible="false" /></td>
                    <td colspan="2"><asp:Label ID="lblGrpInfo" runat="server" Font-Bold="true" Text="User group" meta:resourcekey="lblGrpInfoResource1" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblDomain" runat="server" Text="Domain:" meta:resourcekey="lblDomainResource1" /></td>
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
                    <td>
                        <asp:Label ID="lblGrpNm" runat="server" Text="Group name:" meta:resourcekey="lblGrpNmResource1" />
                        <asp:RequiredFieldValidator ID="rfvGrpNm" runat="server" ControlToValidate="txtGrpNm" Display="Dynamic"
                            ErrorMessage="Group name is required." Text="*" meta:resourcekey="rfvGrpNmResource1" />
                    </td>
                    <td><telerik:RadTextBox ID="txtGrpNm" runat="server" Width="250px" MaxLength="128" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblDesc" runat="server" Text="Description:" meta:resourcekey="lblDescResource1" /></td>
                    <td><telerik:RadTextBox ID="txtDesc" runat="server" Width="250px" MaxLength="512" /></td>
                </tr>
            </table>
            <table>
                <tr>
                    <td>
                        <asp:Label ID="lblUsrFrom" runat="server" Text="Users from:" meta:resourcekey="lblUsrFromResource1" />
                        <telerik:RadComboBox ID="ddlUsrFrom" runat="server" Width="200px">
                            <ItemTemplate>
                                <telerik:RadTreeView ID="tvUsrFrom" runat="server" OnNodeClick="tvUsrFrom_NodeClick" />
                            </ItemTemplate>
                            <Items>
                                <telerik:RadComboBoxItem Text="" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                    <td><asp:Label ID="lblGrpMbr" runat="server" Text="Group members:" meta:resourcekey="lblGrpMbrResource1" /></td>
                </tr>
                <tr>
                    <td>
                        <telerik:RadListBox ID="lbxUsrFrom" runat="server" Width="250px" Height="250px" SelectionMode="Multiple"
                            DataTextField="Name" DataValueField="IDValue" />
                    </td>
                    <td>
                        <telerik:RadListBox ID="lbxGrpMbr" runat="server" Width="250px" Height="250px" SelectionMode="Multiple"
                            DataTextField="Name" DataValueField="IDValue" AllowTransfer="true" TransferToID="lbxUsrFrom" AutoPostBackOnTransfer="true"
                            OnTransferring="lbxGrpMbr_Transferring" OnTransferred="lbxGrpMbr_Transferred" />
                    </td>
                </tr>
            </table>
        </asp:Panel>
        <asp:HiddenField ID="hfUsrGrpID" runat="server" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
