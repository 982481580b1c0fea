<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Admin_GlobalSetting_DocStoreForm.aspx.cs" Inherits="SelreLio.Admin.GlobalSetting.Admin_GlobalSetting_DocStoreForm" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Document stores</title>
</head>
<body>
    <form id="frmDocStore" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                // Opens the document store editor: an empty id creates a new store.
                function showWin(id) {
                    var url = 'DocStoreForm.aspx';
                    if (id) url += '?id=' + id;
                    var oWnd = $find('<%= winDocStore.ClientID %>');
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
                function winDocStore_ClientClose(sender, args) {
                    var arg = args.get_argument();
                    $find('<%= ajxManager.ClientID %>').ajaxRequest(arg ? arg : 'notification;ok;');
                }
                // Called by the page when some selected stores cannot be deleted.
                function alertUser(text) {
                    radalert(text);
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
        <fx:FXGrid ID="grdDocStore" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowMultiRowSelection="true"
            OnNeedDataSource="grdDocStore_NeedDataSource" OnItemDataBound="grdDocStore_ItemDataBound">
            <MasterTableView DataKeyNames="xStorageID">
                <Columns>
                    <telerik:GridClientSelectColumn UniqueName="select" />
                    <telerik:GridImageColumn UniqueName="edit" AlternateText="Edit" HeaderText="Edit" />
                    <telerik:GridBoundColumn UniqueName="xStorageID" DataField="xStorageID" HeaderText="ID" />
                    <telerik:GridBoundColumn UniqueName="xName" DataField="xName" HeaderText="Name" />
                    <telerik:GridBoundColumn UniqueName="xLabel" DataField="xLabel" HeaderText="Label" />
                    <telerik:GridBoundColumn UniqueName="xDescription" DataField="xDescription" HeaderText="Description" />
                    <telerik:GridBoundColumn UniqueName="xAddrRootPath" DataField="xAddrRootPath" HeaderText="Root path" />
                    <telerik:GridBoundColumn UniqueName="xIsEncrypted" DataField="xIsEncrypted" HeaderText="Encrypted" />
                </Columns>
            </MasterTableView>
        </fx:FXGrid>
        <telerik:RadWindow ID="winDocStore" runat="server" Modal="true" Width="600px" Height="450px"
            OnClientClose="winDocStore_ClientClose" Title="Document store" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" OnAjaxRequest="ajxManager_AjaxRequest" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
