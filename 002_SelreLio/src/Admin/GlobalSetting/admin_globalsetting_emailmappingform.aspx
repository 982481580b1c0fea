<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="admin_globalsetting_emailmappingform.aspx.cs" Inherits="SelreLio.Admin.GlobalSetting.Admin_GlobalSetting_EmailMappingForm" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>E-mail domain mappings</title>
</head>
<body>
    <form id="frmEmlMap" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                // Opens the mapping editor: an empty id creates a new mapping.
                function showWin(id) {
                    var url = 'EmailMappingSetting.aspx';
                    if (id) url += '?id=' + id;
                    var oWnd = $find('<%= winEmlMap.ClientID %>');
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
                function winEmlMap_ClientClose(sender, args) {
                    var arg = args.get_argument();
                    $find('<%= ajxManager.ClientID %>').ajaxRequest(arg ? arg : 'notification;ok;');
                }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" OnClientButtonClicking="tlbMenu_ClientButtonClicking" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnNew" Value="1" runat="server" Text="New" CausesValidation="false" meta:resourcekey="tlbbtnNewResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRemove" Value="8" runat="server" Text="Delete" CausesValidation="false" meta:resourcekey="tlbbtnRemoveResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRefresh" Value="3" runat="server" Text="Refresh" CausesValidation="false" meta:resourcekey="tlbbtnRefreshResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <fx:FXGrid ID="grdEmlMap" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowMultiRowSelection="true"
            OnNeedDataSource="grdEmlMap_NeedDataSource" OnItemDataBound="grdEmlMap_ItemDataBound">
            <MasterTableView DataKeyNames="xMapID">
                <Columns>
                    <telerik:GridClientSelectColumn UniqueName="select" />
                    <telerik:GridImageColumn UniqueName="edit" AlternateText="Edit" HeaderText="Edit" />
                    <telerik:GridBoundColumn UniqueName="xMapID" DataField="xMapID" HeaderText="ID" />
                    <telerik:GridBoundColumn UniqueName="xExtDomain" DataField="xExtDomain" HeaderText="E-mail domain" />
                    <telerik:GridBoundColumn UniqueName="xDomainName" DataField="xDomainName" HeaderText="Mapped domain" />
                    <telerik:GridBoundColumn UniqueName="xIsAllowSubDomainSearch" DataField="xIsAllowSubDomainSearch" HeaderText="Search sub-domains" />
                    <telerik:GridBoundColumn UniqueName="xIsAllowAnonymousUser" DataField="xIsAllowAnonymousUser" HeaderText="Allow anonymous" />
                    <telerik:GridBoundColumn UniqueName="xAnonymousUser" DataField="xAnonymousUser" HeaderText="Anonymous user" />
                    <telerik:GridBoundColumn UniqueName="xIsActive" DataField="xIsActive" HeaderText="Active" />
                </Columns>
            </MasterTableView>
        </fx:FXGrid>
        <telerik:RadWindow ID="winEmlMap" runat="server" Modal="true" Width="600px" Height="450px"
            OnClientClose="winEmlMap_ClientClose" Title="E-mail domain mapping" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" OnAjaxRequest="ajxManager_AjaxRequest" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
