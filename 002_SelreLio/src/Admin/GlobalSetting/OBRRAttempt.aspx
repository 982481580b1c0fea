<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OBRRAttempt.aspx.cs" Inherits="SelreLio.Admin.GlobalSetting.OBRRAttempt" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Alternative routes</title>
</head>
<body>
    <form id="frmOBRAttmpt" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                // The routing rule whose alternative routes are listed (?id=).
                function getRouteID() {
                    var m = /[?&]id=([^&]*)/.exec(window.location.search);
                    return m ? m[1] : '';
                }
                // Opens the alternative route form: an empty id adds a route to the rule.
                function showWin(id) {
                    var url = 'aOBRRAttemptForm.aspx?';
                    if (id) url += 'id=' + id + '&';
                    url += 'obid=' + getRouteID();
                    var oWnd = $find('<%= winOBAttempt.ClientID %>');
                    oWnd.setUrl(url);
                    oWnd.show();
                }
                function tlbMenu_ClientButtonClicking(sender, args) {
                    if (args.get_item().get_value() == '0') {
                        args.set_cancel(true);
                        showWin('');
                    }
                }
                // The form returns "notification;status;message"; closing it without a result still refreshes the list.
                function winOBAttempt_ClientClose(sender, args) {
                    var arg = args.get_argument();
                    $find('<%= ajxManager.ClientID %>').ajaxRequest(arg ? arg : 'notification;ok;');
                }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" OnClientButtonClicking="tlbMenu_ClientButtonClicking" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnNew" Value="0" runat="server" Text="New" CausesValidation="false" meta:resourcekey="tlbbtnNewResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRemove" Value="8" runat="server" Text="Delete" CausesValidation="false" meta:resourcekey="tlbbtnRemoveResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRefresh" Value="3" runat="server" Text="Refresh" CausesValidation="false" meta:resourcekey="tlbbtnRefreshResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <fx:FXGrid ID="grdOBRRAttempt" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowMultiRowSelection="true"
            OnNeedDataSource="grdOBRRAttempt_NeedDataSource" OnItemDataBound="grdOBRRAttempt_ItemDataBound" OnItemCommand="grdOBRRAttempt_ItemCommand">
            <MasterTableView DataKeyNames="xAttemptID">
                <Columns>
                    <telerik:GridClientSelectColumn UniqueName="select" />
                    <telerik:GridImageColumn UniqueName="edit" AlternateText="Edit" HeaderText="Edit" />
                    <telerik:GridBoundColumn UniqueName="xAttemptID" DataField="xAttemptID" HeaderText="ID" />
                    <telerik:GridBoundColumn UniqueName="xSeq" DataField="xSeq" HeaderText="Order" />
                    <telerik:GridBoundColumn UniqueName="xServerType" DataField="xServerType" HeaderText="Route to" />
                    <telerik:GridBoundColumn UniqueName="xAgentName" DataField="xAgentName" HeaderText="Fax agent" HtmlEncode="true" />
                    <telerik:GridBoundColumn UniqueName="xServerIP" DataField="xServerIP" HeaderText="Fax server" HtmlEncode="true" />
                    <telerik:GridBoundColumn UniqueName="xPortName" DataField="xPortName" HeaderText="Port" HtmlEncode="true" />
                    <telerik:GridCheckBoxColumn UniqueName="xIsActive" DataField="xIsActive" HeaderText="Active" />
                    <telerik:GridTemplateColumn UniqueName="move" HeaderText="Move">
                        <ItemTemplate>
                            <%-- The argument is the attempt this row trades places with (0 when there is none). --%>
                            <asp:LinkButton ID="lbtnUp" runat="server" CommandName="Swap" CausesValidation="false" Text="Up" meta:resourcekey="lbtnUpResource1"
                                CommandArgument='<%# Eval("xPrevAttemptID") %>' Visible='<%# Convert.ToInt32(Eval("xPrevAttemptID")) > 0 %>' />
                            <asp:LinkButton ID="lbtnDown" runat="server" CommandName="Swap" CausesValidation="false" Text="Down" meta:resourcekey="lbtnDownResource1"
                                CommandArgument='<%# Eval("xNextAttemptID") %>' Visible='<%# Convert.ToInt32(Eval("xNextAttemptID")) > 0 %>' />
                        </ItemTemplate>
                    </telerik:GridTemplateColumn>
                </Columns>
            </MasterTableView>
        </fx:FXGrid>
        <asp:HiddenField ID="routeID" runat="server" />
        <telerik:RadWindow ID="winOBAttempt" runat="server" Modal="true" Width="650px" Height="500px"
            OnClientClose="winOBAttempt_ClientClose" Title="Alternative route" meta:resourcekey="winOBAttemptResource1" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" OnAjaxRequest="ajxManager_AjaxRequest" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
