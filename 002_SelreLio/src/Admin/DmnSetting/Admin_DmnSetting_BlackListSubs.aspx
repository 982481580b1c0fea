<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Admin_DmnSetting_BlackListSubs.aspx.cs" Inherits="SelreLio.Admin.DmnSetting.Admin_DmnSetting_BlackListSubs" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Blacklist subscriptions</title>
</head>
<body>
    <form id="frmBLSub" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                // Opens the subscription form of the blacklist publication.
                function showWin(id) {
                    var oWnd = $find('<%= winBLSub.ClientID %>');
                    oWnd.setUrl('BlackListSubsForm.aspx?id=' + id);
                    oWnd.show();
                }
                // The form returns "notification;status;message"; closing it without a result still refreshes the list.
                function winBLSub_ClientClose(sender, args) {
                    var arg = args.get_argument();
                    $find('<%= ajxManager.ClientID %>').ajaxRequest(arg ? arg : 'notification;ok;');
                }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnSearch" runat="server" CausesValidation="false">
                    <ItemTemplate>
                        <asp:Label ID="lblSearch" runat="server" Text="Search:" meta:resourcekey="lblSearchResource1" />
                        <telerik:RadTextBox ID="txtSearch" runat="server" Width="200px" AutoPostBack="true" OnTextChanged="txtSearch_TextChanged" />
                    </ItemTemplate>
                </telerik:RadToolBarButton>
                <telerik:RadToolBarButton ID="tlbbtnRefresh" Value="3" runat="server" Text="Refresh" CausesValidation="false" meta:resourcekey="tlbbtnRefreshResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <fx:FXGrid ID="grdBLSub" runat="server" AutoGenerateColumns="false" AllowPaging="true"
            OnNeedDataSource="grdBLSub_NeedDataSource" OnItemDataBound="grdBLSub_ItemDataBound">
            <MasterTableView DataKeyNames="xBLpID">
                <Columns>
                    <telerik:GridImageColumn UniqueName="edit" AlternateText="Subscribe" HeaderText="Subscribe" />
                    <telerik:GridBoundColumn UniqueName="xBLpID" DataField="xBLpID" HeaderText="ID" />
                    <telerik:GridBoundColumn UniqueName="xBLpName" DataField="xBLpName" HeaderText="Name" />
                    <telerik:GridBoundColumn UniqueName="xDescription" DataField="xDescription" HeaderText="Description" />
                    <telerik:GridBoundColumn UniqueName="xMsgTypeID" DataField="xMsgTypeID" HeaderText="Message type" />
                    <telerik:GridBoundColumn UniqueName="xCreator" DataField="xCreator" HeaderText="Creator" />
                    <telerik:GridBoundColumn UniqueName="xSubsCount" DataField="xSubsCount" HeaderText="Subscribers" />
                </Columns>
            </MasterTableView>
        </fx:FXGrid>
        <telerik:RadWindow ID="winBLSub" runat="server" Modal="true" Width="800px" Height="600px"
            OnClientClose="winBLSub_ClientClose" Title="Blacklist subscription" meta:resourcekey="winBLSubResource1" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" OnAjaxRequest="ajxManager_AjaxRequest" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
