<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Admin_DmnSetting_TrackCfgs.aspx.cs" Inherits="SelreLio.Admin.DmnSetting.Admin_DmnSetting_TrackCfgs" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Tracking keys</title>
</head>
<body>
    <form id="frmTrackCfgs" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                function getDomainID() {
                    var node = $find('<%= ddlDomain.Items[0].FindControl("tvDomain").ClientID %>').get_selectedNode();
                    return node ? node.get_value() : '';
                }
                // Set on the edit image of each row: an empty id creates a new tracking key in the selected domain.
                function showWin(id) {
                    var url = id ? 'TrackCfg.aspx?id=' + encodeURIComponent(id) : 'TrackCfg.aspx?did=' + encodeURIComponent(getDomainID());
                    var oWnd = $find('<%= winTrackConfig.ClientID %>');
                    oWnd.setUrl(url);
                    oWnd.show();
                }
                function tlbMenu_ClientButtonClicking(sender, args) {
                    if (args.get_item().get_value() == '1') {
                        args.set_cancel(true);
                        showWin('');
                    }
                }
                // The dialog returns "notification;status;message"; closing it without a result still refreshes the list.
                function winTrackConfig_ClientClose(sender, args) {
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
        <uc:FXCNotification ID="notification" runat="server" />
        <table>
            <tr>
                <td><asp:Image ID="imgDmn" runat="server" Visible="false" /></td>
                <td><asp:Label ID="lblDomain" runat="server" Font-Bold="true" Text="Domain:" meta:resourcekey="lblDomainResource1" /></td>
                <td>
                    <telerik:RadComboBox ID="ddlDomain" runat="server" Width="250px">
                        <ItemTemplate>
                            <telerik:RadTreeView ID="tvDomain" runat="server" OnNodeClick="tvDomain_NodeClick" />
                        </ItemTemplate>
                        <Items>
                            <telerik:RadComboBoxItem Text="" />
                        </Items>
                    </telerik:RadComboBox>
                </td>
            </tr>
        </table>
        <fx:FXGrid ID="grdTrackCfgs" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowMultiRowSelection="true"
            OnNeedDataSource="grdTrackCfgs_NeedDataSource" OnItemDataBound="grdTrackCfgs_ItemDataBound">
            <MasterTableView DataKeyNames="xTrackCfgID">
                <Columns>
                    <telerik:GridClientSelectColumn UniqueName="select" />
                    <telerik:GridImageColumn UniqueName="edit" AlternateText="Edit" HeaderText="Edit" />
                    <telerik:GridBoundColumn UniqueName="xTrackCfgID" DataField="xTrackCfgID" HeaderText="ID" />
                    <telerik:GridBoundColumn UniqueName="xDisplayLabel" DataField="xDisplayLabel" HeaderText="Display label" />
                    <telerik:GridBoundColumn UniqueName="xDataFormat" DataField="xDataFormat" HeaderText="Data format" />
                    <telerik:GridBoundColumn UniqueName="xMinLen" DataField="xMinLen" HeaderText="Min. length" />
                    <telerik:GridBoundColumn UniqueName="xMaxLen" DataField="xMaxLen" HeaderText="Max. length" />
                    <telerik:GridBoundColumn UniqueName="xIsRequired" DataField="xIsRequired" HeaderText="Required" />
                    <telerik:GridBoundColumn UniqueName="xIsActive" DataField="xIsActive" HeaderText="Active" />
                    <telerik:GridBoundColumn UniqueName="xDictName" DataField="xDictName" HeaderText="Value list" />
                    <telerik:GridBoundColumn UniqueName="xCrDate" DataField="xCrDate" HeaderText="Created" />
                </Columns>
            </MasterTableView>
        </fx:FXGrid>
        <telerik:RadWindow ID="winTrackConfig" runat="server" Modal="true" Width="600px" Height="450px"
            OnClientClose="winTrackConfig_ClientClose" Title="Tracking key" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" OnAjaxRequest="ajxManager_AjaxRequest" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
