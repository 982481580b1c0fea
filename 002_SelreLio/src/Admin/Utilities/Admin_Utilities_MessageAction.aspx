<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Admin_Utilities_MessageAction.aspx.cs" Inherits="SelreLio.Admin.Utilities.aMessageAction" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Messages</title>
</head>
<body>
    <form id="frmMsgAction" runat="server">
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
                // After forwarding or assigning: "notification;status;message" to the search page.
                function closeWindow(msg, status) {
                    var oWnd = GetRadWindow();
                    if (oWnd) oWnd.close('notification;' + status + ';' + msg);
                }
                function tvDomain_ClientNodeClicking(sender, args) {
                    var combo = $find('<%= ddlDomain.ClientID %>');
                    combo.set_text(args.get_node().get_text());
                    combo.hideDropDown();
                }
                // At least one user is chosen.
                function cvSelectUser_ClientValidate(source, args) {
                    args.IsValid = $find('<%= lbxSlctUsr.ClientID %>').get_items().get_count() > 0;
                }
                // The messages the search page picked ("messageID|userMsgID" each, query "ids").
                window.addEventListener('load', function () {
                    var f = document.getElementById('<%= hfData.ClientID %>');
                    if (f && !f.value) f.value = (new URLSearchParams(window.location.search).get('ids') || '').split(',').join(';');
                });
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnFwd" runat="server" Value="103" Text="Forward" Visible="false" meta:resourcekey="tlbbtnFwdResource1" />
                <telerik:RadToolBarButton ID="tlbbtnAssign" runat="server" Value="111" Text="Assign" Visible="false" meta:resourcekey="tlbbtnAssignResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRefresh" runat="server" Value="3" Text="Refresh" CausesValidation="false" meta:resourcekey="tlbbtnRefreshResource1" />
                <telerik:RadToolBarButton ID="tlbbtnSearch" runat="server" Value="search" PostBack="false">
                    <ItemTemplate>
                        <telerik:RadTextBox ID="txtSearch" runat="server" Width="150px" AutoPostBack="true" OnTextChanged="txtSearch_TextChanged"
                            EmptyMessage="Search" meta:resourcekey="txtSearchResource1" />
                    </ItemTemplate>
                </telerik:RadToolBarButton>
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Panel ID="pnlData" runat="server">
            <asp:Label ID="lblActionTitle" runat="server" Font-Bold="true" Text="Choose the users" meta:resourcekey="lblActionTitleResource1" />
            <table>
                <tr>
                    <td>
                        <asp:Label ID="lblUsrFrm" runat="server" Text="Users of:" meta:resourcekey="lblUsrFrmResource1" />
                        <telerik:RadComboBox ID="ddlDomain" runat="server" Width="250px">
                            <ItemTemplate>
                                <telerik:RadTreeView ID="tvDomain" runat="server" OnNodeClick="tvDomain_NodeClick" OnClientNodeClicking="tvDomain_ClientNodeClicking" />
                            </ItemTemplate>
                            <Items>
                                <telerik:RadComboBoxItem Text="" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                    <td>
                        <asp:Label ID="lblSlctUsr" runat="server" Text="Chosen users:" meta:resourcekey="lblSlctUsrResource1" />
                        <asp:CustomValidator ID="cvSelectUser" runat="server" ClientValidationFunction="cvSelectUser_ClientValidate" Display="None"
                            ErrorMessage="Choose at least one user." meta:resourcekey="cvSelectUserResource1" />
                    </td>
                </tr>
                <tr>
                    <td>
                        <telerik:RadListBox ID="lbxUsrFrom" runat="server" Width="250px" Height="250px" SelectionMode="Multiple"
                            DataTextField="Name" DataValueField="IDValue" AllowTransfer="true" TransferToID="lbxSlctUsr" AutoPostBackOnTransfer="true" />
                    </td>
                    <td>
                        <telerik:RadListBox ID="lbxSlctUsr" runat="server" Width="250px" Height="250px" SelectionMode="Multiple"
                            DataTextField="Name" DataValueField="IDValue" />
                    </td>
                </tr>
            </table>
        </asp:Panel>
        <asp:HiddenField ID="hfData" runat="server" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
