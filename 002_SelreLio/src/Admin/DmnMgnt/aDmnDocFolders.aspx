<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="aDmnDocFolders.aspx.cs" Inherits="SelreLio.Admin.DmnMgnt.aDmnDocFolders" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Domain document folders</title>
</head>
<body>
    <form id="frmDmnDocFolder" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptBlock ID="RadScriptBlock1" runat="server">
            <script type="text/javascript">
                function getDomainID() {
                    var node = $find('<%= ddlDomain.Items[0].FindControl("tvDomain").ClientID %>').get_selectedNode();
                    return node ? node.get_value() : '';
                }
                // Opens the domain document form to add a document to the folder.
                function showWin(id) {
                    var oWnd = $find('<%= winDoc.ClientID %>');
                    oWnd.setUrl('aDmnDocForm.aspx?did=' + getDomainID() + '&fid=' + id);
                    oWnd.show();
                }
                function tlbMenu_ClientButtonClicking(sender, args) {
                    if (args.get_item().get_value() == '1') {
                        args.set_cancel(true);
                        showWin('');
                    }
                }
                // The form returns "notification;status;message"; closing it without a result still refreshes the list.
                function winDoc_ClientClose(sender, args) {
                    var arg = args.get_argument();
                    $find('<%= ajxManager.ClientID %>').ajaxRequest(arg ? arg : 'notification;ok;');
                }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" OnClientButtonClicking="tlbMenu_ClientButtonClicking" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnNew" Value="1" runat="server" Text="New document" CausesValidation="false" meta:resourcekey="tlbbtnNewResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRemove" Value="8" runat="server" Text="Delete" CausesValidation="false" meta:resourcekey="tlbbtnRemoveResource1" />
                <telerik:RadToolBarButton ID="tlbbtnMove" Value="7" runat="server" CausesValidation="false">
                    <ItemTemplate>
                        <asp:Label ID="lblMove" runat="server" Text="Move to:" meta:resourcekey="lblMoveResource1" />
                        <telerik:RadComboBox ID="ddlMove" runat="server" Width="200px">
                            <ItemTemplate>
                                <telerik:RadTreeView ID="tvMove" runat="server" OnNodeClick="tvMove_NodeClick" />
                            </ItemTemplate>
                            <Items>
                                <telerik:RadComboBoxItem Text="" />
                            </Items>
                        </telerik:RadComboBox>
                    </ItemTemplate>
                </telerik:RadToolBarButton>
                <telerik:RadToolBarButton ID="tlbbtnRefresh" Value="3" runat="server" Text="Refresh" CausesValidation="false" meta:resourcekey="tlbbtnRefreshResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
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
        <fx:FXGrid ID="grdDmnDocFolder" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowMultiRowSelection="true"
            OnNeedDataSource="grdDmnDocFolder_NeedDataSource" OnItemDataBound="grdDmnDocFolder_ItemDataBound">
            <MasterTableView DataKeyNames="xFolderID">
                <Columns>
                    <telerik:GridClientSelectColumn UniqueName="select" />
                    <telerik:GridImageColumn UniqueName="edit" AlternateText="Add document" HeaderText="Add" />
                    <telerik:GridBoundColumn UniqueName="xFolderID" DataField="xFolderID" HeaderText="ID" />
                    <telerik:GridBoundColumn UniqueName="xFolderName" DataField="xFolderName" HeaderText="Folder" />
                    <telerik:GridBoundColumn UniqueName="xDescription" DataField="xDescription" HeaderText="Description" />
                    <telerik:GridBoundColumn UniqueName="xDocCount" DataField="xDocCount" HeaderText="Documents" />
                </Columns>
            </MasterTableView>
        </fx:FXGrid>
        <telerik:RadWindow ID="winDoc" runat="server" Modal="true" Width="600px" Height="450px"
            OnClientClose="winDoc_ClientClose" Title="Domain document" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" OnAjaxRequest="ajxManager_AjaxRequest" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
