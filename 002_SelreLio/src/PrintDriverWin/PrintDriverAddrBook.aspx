<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PrintDriverAddrBook.aspx.cs" Inherits="SelreLio.PrintDriverWin.PrintDriverAddrBook" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Address book</title>
</head>
<body>
    <form id="form1" runat="server">
        <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
        <telerik:RadStyleSheetManager ID="RadStyleSheetManager1" runat="server" />
        <telerik:RadScriptBlock ID="srcBlock" runat="server">
            <script type="text/javascript">
                function GetRadWindow() {
                    var oWindow = null;
                    if (window.radWindow) oWindow = window.radWindow;
                    else if (window.frameElement && window.frameElement.radWindow) oWindow = window.frameElement.radWindow;
                    return oWindow;
                }
                // The picked addresses go back to the send screen ("addrbook" + "member!!member...").
                function returnData(data) {
                    var oWnd = GetRadWindow();
                    if (oWnd) oWnd.close('addrbook' + data);
                }
                function grid() { return $find('<%= grdAddrBookContacts.ClientID %>'); }
                // Another book: its contacts are listed (the picks of the book left are kept).
                function tvAddrBooks_ClientNodeClicked(sender, args) {
                    document.getElementById('<%= hfSelectAll.ClientID %>').value = '';
                    grid().get_masterTableView().rebind();
                }
                function selectAll(on) {
                    document.getElementById('<%= hfSelectAll.ClientID %>').value = on ? '1' : '';
                    document.querySelectorAll('#<%= grdAddrBookContacts.ClientID %> input[type=checkbox]').forEach(function (c) { c.checked = on; });
                }
                function tlbMenu_ClientButtonClicking(sender, args) {
                    var v = args.get_item().get_value();
                    if (v == 'all' || v == 'none') { args.set_cancel(true); selectAll(v == 'all'); }
                }
                // A box unticked ends "select all".
                function chk_OnCheck() { document.getElementById('<%= hfSelectAll.ClientID %>').value = ''; }
                function chkHdr_OnCheck(chk) { selectAll(chk.checked); }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" OnClientButtonClicking="tlbMenu_ClientButtonClicking" Width="100%">
            <Items>
                <telerik:RadToolBarButton runat="server" Value="0" Text="Add recipients" CausesValidation="false" meta:resourcekey="tlbbtnAddRecptResource1" />
                <telerik:RadToolBarButton ID="tlbbtnSelectAll" runat="server" Value="all" Text="Select all" PostBack="false" meta:resourcekey="tlbbtnSelectAllResource1" />
                <telerik:RadToolBarButton ID="tlbbtnDeselectAll" runat="server" Value="none" Text="Clear selection" PostBack="false" meta:resourcekey="tlbbtnDeselectAllResource1" />
                <telerik:RadToolBarButton ID="tlbbtnSearch" runat="server" Value="search" PostBack="false">
                    <ItemTemplate>
                        <telerik:RadTextBox ID="txtSearch" runat="server" Width="180px" AutoPostBack="true" OnTextChanged="txtSearch_TextChanged"
                            EmptyMessage="Search" meta:resourcekey="txtSearchResource1" />
                    </ItemTemplate>
                </telerik:RadToolBarButton>
            </Items>
        </telerik:RadToolBar>
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Panel ID="pnlData" runat="server">
            <table style="width:100%">
                <tr>
                    <td style="width:30%;vertical-align:top">
                        <telerik:RadTreeView ID="tvAddrBooks" runat="server" OnNodeExpand="tvAddrBooks_NodeExpand" OnClientNodeClicked="tvAddrBooks_ClientNodeClicked" />
                    </td>
                    <td style="vertical-align:top">
                        <asp:Label ID="lblFilter" runat="server" Text="Filter:" meta:resourcekey="lblFilterResource1" />
                        <telerik:RadTextBox ID="txtFilter" runat="server" Width="180px" AutoPostBack="true" OnTextChanged="txtFilter_TextChanged" />
                        <fx:FXGrid ID="grdAddrBookContacts" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowMultiRowSelection="true"
                            OnNeedDataSource="grdAddrBookContacts_NeedDataSource" OnItemDataBound="grid_ItemDataBound" OnColumnCreated="grid_ColumnCreated">
                            <MasterTableView AllowCustomSorting="true">
                                <Columns>
                                    <telerik:GridClientSelectColumn UniqueName="select" />
                                    <telerik:GridBoundColumn UniqueName="xSelectableContact" DataField="xSelectableContact" HeaderText="Contact" SortExpression="xSelectableContact" HtmlEncode="true" />
                                    <telerik:GridBoundColumn UniqueName="xDisplayName" DataField="xDisplayName" HeaderText="Name" SortExpression="xDisplayName" HtmlEncode="true" />
                                    <telerik:GridBoundColumn UniqueName="xCompanyName" DataField="xCompanyName" HeaderText="Company" SortExpression="xCompanyName" HtmlEncode="true" />
                                    <telerik:GridBoundColumn UniqueName="xAddress" DataField="xAddress" HeaderText="Address" SortExpression="xAddress" HtmlEncode="true" />
                                    <telerik:GridBoundColumn UniqueName="xAddressID" DataField="xAddressID" Display="false" />
                                    <telerik:GridBoundColumn UniqueName="xSeq" DataField="xSeq" Display="false" />
                                    <telerik:GridBoundColumn UniqueName="xAddressTypeID" DataField="xAddressTypeID" Display="false" />
                                    <telerik:GridBoundColumn UniqueName="xCanonicalAddress" DataField="xCanonicalAddress" Display="false" />
                                    <telerik:GridBoundColumn UniqueName="xDisplayAddress" DataField="xDisplayAddress" Display="false" />
                                    <telerik:GridBoundColumn UniqueName="xIsRRSOn" DataField="xIsRRSOn" Display="false" />
                                    <telerik:GridBoundColumn UniqueName="xIsRRFOn" DataField="xIsRRFOn" Display="false" />
                                    <telerik:GridBoundColumn UniqueName="xContactTypeID" DataField="xContactTypeID" Display="false" />
                                    <telerik:GridBoundColumn UniqueName="xNotifyAddress" DataField="xNotifyAddress" Display="false" />
                                    <telerik:GridBoundColumn UniqueName="xContactID" DataField="xContactID" Display="false" />
                                </Columns>
                            </MasterTableView>
                        </fx:FXGrid>
                    </td>
                </tr>
            </table>
        </asp:Panel>
        <asp:HiddenField ID="hfSelectAll" runat="server" />
        <asp:HiddenField ID="hfSelectedNode" runat="server" />
        <telerik:RadAjaxManager ID="AjaxManager" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="AjaxLoadingPanel" runat="server" />
    </form>
</body>
</html>
