<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="uaddrbook.aspx.cs" Inherits="SelreLio.User.AddrBook.uaddrbook" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Address book</title>
</head>
<body>
    <form id="frmUsrAddrBook" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                function query(name) { return new URLSearchParams(window.location.search).get(name) || ''; }
                function openWin(url) {
                    var oWnd = $find('winContact');
                    oWnd.setUrl(url);
                    oWnd.show();
                }
                // A contact (type 1) or contact group (type 2) of this address book (query string id); no id: a new one.
                function ShowWin(id, typeID) {
                    var url = (typeID == '2' ? 'ContactGrp.aspx' : 'ContactProfile.aspx') + '?abid=' + encodeURIComponent(query('id'));
                    if (id) url += '&id=' + encodeURIComponent(id);
                    openWin(url);
                }
                function ShowWinDbl(sender, args) {
                    ShowWin(args.getDataKeyValue('xContactID'), args.getDataKeyValue('xContactTypeID'));
                }
                function tlbMenu_ClientButtonClicking(sender, args) {
                    switch (args.get_item().get_value()) {
                        case 'contact': args.set_cancel(true); ShowWin('', '1'); break;
                        case 'group': args.set_cancel(true); ShowWin('', '2'); break;
                        case 'import': args.set_cancel(true); openWin('../../Admin/Utilities/Admin_Utilities_ImportContacts.aspx?abid=' + encodeURIComponent(query('id'))); break;
                        case 'edit': args.set_cancel(true); openWin('../../Admin/DmnMgnt/aAddressBookEdit.aspx?id=' + encodeURIComponent(query('id'))); break;
                    }
                }
                // The dialogs return "notification;status;message"; the page shows it and reloads the list.
                function winContact_ClientClose(sender, args) {
                    var arg = args.get_argument();
                    $find('<%= ajxManager.ClientID %>').ajaxRequest(arg ? arg : 'notification;ok;');
                }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" OnClientButtonClicking="tlbMenu_ClientButtonClicking" Width="100%">
            <Items>
                <telerik:RadToolBarButton runat="server" Value="0" PostBack="false">
                    <ItemTemplate>
                        <asp:Label ID="lblAddrBk" runat="server" Font-Bold="true" />
                    </ItemTemplate>
                </telerik:RadToolBarButton>
                <telerik:RadToolBarDropDown ID="tlbddlNew" runat="server" Text="New" meta:resourcekey="tlbddlNewResource1">
                    <Buttons>
                        <telerik:RadToolBarButton ID="tlbbtnContact" runat="server" Value="contact" Text="Contact" meta:resourcekey="tlbbtnContactResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnGroup" runat="server" Value="group" Text="Contact group" meta:resourcekey="tlbbtnGroupResource1" />
                    </Buttons>
                </telerik:RadToolBarDropDown>
                <telerik:RadToolBarButton ID="tlbddlNewSep" runat="server" IsSeparator="true" />
                <telerik:RadToolBarButton ID="tlbbtnImport" runat="server" Value="import" Text="Import" meta:resourcekey="tlbbtnImportResource1" />
                <telerik:RadToolBarButton ID="tlbbtnImportSep" runat="server" IsSeparator="true" />
                <telerik:RadToolBarButton ID="tlbbtnEdit" runat="server" Value="edit" Text="Edit address book" Visible="false" meta:resourcekey="tlbbtnEditResource1" />
                <telerik:RadToolBarButton ID="tlbbtnEditSep" runat="server" IsSeparator="true" Visible="false" />
                <telerik:RadToolBarButton ID="tlbbtnDelete" runat="server" Value="8" Text="Delete" CausesValidation="false" meta:resourcekey="tlbbtnDeleteResource1" />
                <telerik:RadToolBarButton ID="tlbbtnDeleteSep" runat="server" IsSeparator="true" />
                <telerik:RadToolBarDropDown ID="tlbbtnMove" runat="server" Text="Move to" meta:resourcekey="tlbbtnMoveResource1" />
                <telerik:RadToolBarButton ID="tlbbtnMoveSep" runat="server" IsSeparator="true" />
                <telerik:RadToolBarButton ID="tlbbtnRefresh" runat="server" Value="3" Text="Refresh" CausesValidation="false" meta:resourcekey="tlbbtnRefreshResource1" />
                <telerik:RadToolBarButton ID="tlbbtnSearch" runat="server" Value="0" PostBack="false">
                    <ItemTemplate>
                        <telerik:RadTextBox ID="txtSearch" runat="server" Width="200px" AutoPostBack="true" OnTextChanged="txtSearch_TextChanged"
                            EmptyMessage="Search" meta:resourcekey="txtSearchResource1" />
                    </ItemTemplate>
                </telerik:RadToolBarButton>
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Label ID="lblFilter" runat="server" Text="Filter:" meta:resourcekey="lblFilterResource1" />
        <telerik:RadTextBox ID="txtFilter" runat="server" Width="200px" AutoPostBack="true" OnTextChanged="txtFilter_TextChanged" />
        <fx:FXGrid ID="grdAddrBk" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowCustomPaging="true" AllowSorting="true"
            AllowMultiRowSelection="true" OnNeedDataSource="grdAddrBk_NeedDataSource" OnItemDataBound="grdAddrBk_ItemDataBound" OnSortCommand="grdAddrBk_SortCommand">
            <MasterTableView DataKeyNames="xContactID">
                <Columns>
                    <telerik:GridClientSelectColumn UniqueName="select" />
                    <telerik:GridImageColumn UniqueName="edit" AlternateText="Edit" HeaderText="Edit" />
                    <telerik:GridBoundColumn UniqueName="xContactID" DataField="xContactID" HeaderText="ID" SortExpression="xContactID" Display="false" />
                    <telerik:GridBoundColumn UniqueName="xContactTypeID" DataField="xContactTypeID" HeaderText="Type ID" Display="false" />
                    <telerik:GridBoundColumn UniqueName="xContactType" DataField="xContactType" HeaderText="Type" SortExpression="xContactTypeID" />
                    <telerik:GridBoundColumn UniqueName="xDisplayName" DataField="xDisplayName" HeaderText="Display name" SortExpression="xDisplayName" HtmlEncode="true" />
                    <telerik:GridBoundColumn UniqueName="xFirstName" DataField="xFirstName" HeaderText="First name" SortExpression="xFirstName" HtmlEncode="true" />
                    <telerik:GridBoundColumn UniqueName="xLastName" DataField="xLastName" HeaderText="Last name" SortExpression="xLastName" HtmlEncode="true" />
                    <telerik:GridBoundColumn UniqueName="xCompanyName" DataField="xCompanyName" HeaderText="Company" SortExpression="xCompanyName" HtmlEncode="true" />
                    <telerik:GridBoundColumn UniqueName="xPreferAddress" DataField="xPreferAddress" HeaderText="Preferred address" SortExpression="xAddress" HtmlEncode="true" />
                    <telerik:GridBoundColumn UniqueName="xAddress" DataField="xAddress" HeaderText="Address" SortExpression="xAddress" HtmlEncode="true" Visible="false" />
                    <telerik:GridBoundColumn UniqueName="xAddressTypeID" DataField="xAddressTypeID" HeaderText="Address type" Visible="false" />
                    <telerik:GridBoundColumn UniqueName="xNotifyAddress" DataField="xNotifyAddress" HeaderText="Notification address" HtmlEncode="true" Visible="false" />
                    <telerik:GridBoundColumn UniqueName="xVisibilityID" DataField="xVisibilityID" HeaderText="Visibility" SortExpression="xVisibilityID" />
                    <telerik:GridBoundColumn UniqueName="xOwnerUserName" DataField="xOwnerUserName" HeaderText="Owner" HtmlEncode="true" Visible="false" />
                </Columns>
            </MasterTableView>
        </fx:FXGrid>
        <telerik:RadWindowManager ID="winMgr" runat="server" />
        <telerik:RadWindow ID="winContact" runat="server" ClientIDMode="Static" Modal="true" Width="750px" Height="600px"
            OnClientClose="winContact_ClientClose" Title="Address book" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" OnAjaxRequest="ajxManager_AjaxRequest" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
