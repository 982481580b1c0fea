<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="admin_globalsetting_outboundrouteform.aspx.cs" Inherits="SelreLio.Admin.GlobalSetting.Admin_GlobalSetting_OutboundRouteForm" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Outbound routing rules</title>
</head>
<body>
    <form id="frmOBRoute" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                // Opens the routing rule form: an empty id creates a new rule.
                function showWin(id) {
                    var url = 'OBRouteRuleForm.aspx';
                    if (id) url += '?id=' + id;
                    var oWnd = $find('<%= winOBRoute.ClientID %>');
                    oWnd.setUrl(url);
                    oWnd.show();
                }
                function tlbMenu_ClientButtonClicking(sender, args) {
                    if (args.get_item().get_value() == '1') {
                        args.set_cancel(true);
                        showWin('');
                    }
                }
                // The form returns "notification;status;message"; closing it without a result still refreshes the list.
                function winOBRoute_ClientClose(sender, args) {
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
        <fx:FXGrid ID="grdOBRoute" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowMultiRowSelection="true"
            OnNeedDataSource="grdOBRoute_NeedDataSource" OnItemDataBound="grdOBRoute_ItemDataBound">
            <MasterTableView DataKeyNames="xOBRouteID">
                <Columns>
                    <telerik:GridClientSelectColumn UniqueName="select" />
                    <telerik:GridImageColumn UniqueName="edit" AlternateText="Edit" HeaderText="Edit" />
                    <telerik:GridBoundColumn UniqueName="xOBRouteID" DataField="xOBRouteID" HeaderText="ID" />
                    <telerik:GridBoundColumn UniqueName="xPriority" DataField="xPriority" HeaderText="Priority" />
                    <telerik:GridBoundColumn UniqueName="xRouteByString" DataField="xRouteByString" HeaderText="Condition" HtmlEncode="true" />
                    <telerik:GridBoundColumn UniqueName="xServerType" DataField="xServerType" HeaderText="Route to" />
                    <telerik:GridBoundColumn UniqueName="xAgentName" DataField="xAgentName" HeaderText="Fax agent" HtmlEncode="true" />
                    <telerik:GridBoundColumn UniqueName="xServerIP" DataField="xServerIP" HeaderText="Fax server" HtmlEncode="true" />
                    <telerik:GridBoundColumn UniqueName="xPortName" DataField="xPortName" HeaderText="Port" HtmlEncode="true" />
                    <telerik:GridCheckBoxColumn UniqueName="xIsActive" DataField="xIsActive" HeaderText="Active" />
                    <telerik:GridBoundColumn UniqueName="xAttemptCount" DataField="xAttemptCount" HeaderText="Alternative routes" />
                </Columns>
            </MasterTableView>
        </fx:FXGrid>
        <telerik:RadWindow ID="winOBRoute" runat="server" Modal="true" Width="750px" Height="650px"
            OnClientClose="winOBRoute_ClientClose" Title="Outbound routing rule" meta:resourcekey="winOBRouteResource1" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" OnAjaxRequest="ajxManager_AjaxRequest" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
