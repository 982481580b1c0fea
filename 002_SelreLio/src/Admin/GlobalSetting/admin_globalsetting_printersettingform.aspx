<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="admin_globalsetting_printersettingform.aspx.cs" Inherits="SelreLio.Admin.GlobalSetting.Admin_GlobalSetting_PrinterSettingForm" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Network printers</title>
</head>
<body>
    <form id="frmPrinterSett" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                // Opens the printer form: an empty id creates a new network printer.
                function showWin(id) {
                    var url = 'PrinterSetting.aspx';
                    if (id) url += '?id=' + id;
                    var oWnd = $find('<%= winPrinter.ClientID %>');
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
                function winPrinter_ClientClose(sender, args) {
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
        <fx:FXGrid ID="grdPrinter" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowMultiRowSelection="true"
            OnNeedDataSource="grdPrinter_NeedDataSource" OnItemDataBound="grdPrntrSett_ItemDataBound">
            <MasterTableView DataKeyNames="xPrinterID">
                <Columns>
                    <telerik:GridClientSelectColumn UniqueName="select" />
                    <telerik:GridImageColumn UniqueName="edit" AlternateText="Edit" HeaderText="Edit" />
                    <telerik:GridBoundColumn UniqueName="xPrinterID" DataField="xPrinterID" HeaderText="ID" />
                    <telerik:GridBoundColumn UniqueName="xLabel" DataField="xLabel" HeaderText="Label" />
                    <telerik:GridBoundColumn UniqueName="xName" DataField="xName" HeaderText="Printer name" />
                    <telerik:GridBoundColumn UniqueName="xServerName" DataField="xServerName" HeaderText="Server" />
                    <telerik:GridBoundColumn UniqueName="xDomainName" DataField="xDomainName" HeaderText="Domain" />
                    <telerik:GridBoundColumn UniqueName="xVisibilityID" DataField="xVisibilityID" HeaderText="Visibility" />
                    <telerik:GridCheckBoxColumn UniqueName="xIsActive" DataField="xIsActive" HeaderText="Active" />
                </Columns>
            </MasterTableView>
        </fx:FXGrid>
        <telerik:RadWindow ID="winPrinter" runat="server" Modal="true" Width="700px" Height="650px"
            OnClientClose="winPrinter_ClientClose" Title="Network printer" meta:resourcekey="winPrinterResource1" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" OnAjaxRequest="ajxManager_AjaxRequest" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
