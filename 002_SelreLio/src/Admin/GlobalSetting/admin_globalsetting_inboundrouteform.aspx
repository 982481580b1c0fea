<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="admin_globalsetting_inboundrouteform.aspx.cs" Inherits="SelreLio.Admin.GlobalSetting.Admin_GlobalSetting_InboundRouteForm" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Inbound routing rules</title>
</head>
<body>
    <form id="frmIBRoute" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                // Opens the inbound routing rule editor: an empty id creates a new rule.
                function showWin(id) {
                    var url = 'IBRouteRuleForm.aspx' + (id ? '?id=' + id : '');
                    var oWnd = $find('<%= winIBRoute.ClientID %>');
                    oWnd.setUrl(url);
                    oWnd.show();
                }
                function tlbMenu_ClientButtonClicking(sender, args) {
                    if (args.get_item().get_value() == '1') {
                        args.set_cancel(true);
                        showWin('');
                    }
                }
                // The editor returns "notification;status;message"; closing it without a result still refreshes the list.
                function winIBRoute_ClientClose(sender, args) {
                    var arg = args.get_argument();
                    $find('<%= ajxManager.ClientID %>').ajaxRequest(arg ? arg : 'notification;ok;');
                }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" OnClientButtonClicking="tlbMenu_ClientButtonClicking" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnNew" Value="1" runat="server" Text="New" CausesValidation="false" meta:resourcekey="tlbbtnNewResource1" />
                <telerik:RadToolBarButton ID="tlbbtnSearch" Value="2" runat="server" CausesValidation="false">
                    <ItemTemplate>
                        <asp:Label ID="lblSearch" runat="server" Text="Search:" meta:resourcekey="lblSearchResource1" />
                        <telerik:RadTextBox ID="txtSearch" runat="server" Width="200px" AutoPostBack="true" OnTextChanged="txtSearch_TextChanged" />
                    </ItemTemplate>
                </telerik:RadToolBarButton>
                <telerik:RadToolBarButton ID="tlbbtnRemove" Value="8" runat="server" Text="Delete" CausesValidation="false" meta:resourcekey="tlbbtnRemoveResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRefresh" Value="3" runat="server" Text="Refresh" CausesValidation="false" meta:resourcekey="tlbbtnRefreshResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <fx:FXGrid ID="grdIBRoute" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowMultiRowSelection="true"
            OnNeedDataSource="grdIBRoute_NeedDataSource" OnItemDataBound="grdIBRoute_ItemDataBound">
            <MasterTableView DataKeyNames="xIBRouteID">
                <Columns>
                    <telerik:GridClientSelectColumn UniqueName="select" />
                    <telerik:GridImageColumn UniqueName="edit" AlternateText="Edit" HeaderText="Edit" />
                    <telerik:GridBoundColumn UniqueName="xIBRouteID" DataField="xIBRouteID" HeaderText="ID" />
                    <telerik:GridBoundColumn UniqueName="xPriority" DataField="xPriority" HeaderText="Priority" />
                    <telerik:GridBoundColumn UniqueName="xRouteByString" DataField="xRouteByString" HeaderText="Route by" />
                    <telerik:GridBoundColumn UniqueName="xDestTypeID" DataField="xDestTypeID" HeaderText="Destination type" />
                    <telerik:GridBoundColumn UniqueName="xDestExpr" DataField="xDestExpr" HeaderText="Destination" />
                    <telerik:GridCheckBoxColumn UniqueName="xIsActive" DataField="xIsActive" HeaderText="Active" />
                </Columns>
            </MasterTableView>
        </fx:FXGrid>
        <telerik:RadWindow ID="winIBRoute" runat="server" Modal="true" Width="700px" Height="600px"
            OnClientClose="winIBRoute_ClientClose" Title="Inbound routing rule" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" OnAjaxRequest="ajxManager_AjaxRequest" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
