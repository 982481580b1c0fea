<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Delegatee.aspx.cs" Inherits="SelreLio.Common.Dialog.Delegatee" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Delegates</title>
</head>
<body>
    <form id="frmDelegatee" runat="server">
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
                // Called by the page after assigning: returns "notification;status;message" to the profile dialog.
                function rebindGrd(msg, status) {
                    var oWnd = GetRadWindow();
                    if (oWnd) oWnd.close('notification;' + status + ';' + msg);
                    else window.close();
                }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnAssign" Value="0" runat="server" Text="Assign" CausesValidation="false" meta:resourcekey="tlbbtnAssignResource1" />
                <telerik:RadToolBarButton ID="s1" runat="server" IsSeparator="true" />
                <telerik:RadToolBarButton ID="tlbbtnSearch" runat="server">
                    <ItemTemplate>
                        <asp:Label ID="lblSearch" runat="server" Text="Search:" meta:resourcekey="lblSearchResource1" />
                        <telerik:RadTextBox ID="txtSearch" runat="server" Width="200px" AutoPostBack="true" OnTextChanged="txtSearch_TextChanged" />
                    </ItemTemplate>
                </telerik:RadToolBarButton>
                <telerik:RadToolBarButton ID="tlbbtnReset" Value="3" runat="server" Text="Reset" CausesValidation="false" meta:resourcekey="tlbbtnResetResource1" />
            </Items>
        </telerik:RadToolBar>
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Panel ID="pnlData" runat="server">
            <table>
                <tr>
                    <td valign="top">
                        <asp:Panel ID="pnlDomain" runat="server">
                            <telerik:RadTreeView ID="tvDomain" runat="server" OnNodeClick="tvDomain_NodeClick" />
                        </asp:Panel>
                    </td>
                    <td valign="top">
                        <fx:FXGrid ID="grdUsr" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowMultiRowSelection="true"
                            OnNeedDataSource="grdUsr_NeedDataSource">
                            <MasterTableView>
                                <Columns>
                                    <telerik:GridClientSelectColumn UniqueName="select" />
                                    <telerik:GridBoundColumn UniqueName="xUserID" DataField="xUserID" HeaderText="ID" Display="false" />
                                    <telerik:GridBoundColumn UniqueName="xUserName" DataField="xUserName" HeaderText="User name" />
                                    <telerik:GridBoundColumn UniqueName="xDisplayName" DataField="xDisplayName" HeaderText="Display name" />
                                </Columns>
                            </MasterTableView>
                        </fx:FXGrid>
                    </td>
                </tr>
            </table>
        </asp:Panel>
        <telerik:RadAjaxManager ID="ajxManager" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server" />
    </form>
</body>
</html>
