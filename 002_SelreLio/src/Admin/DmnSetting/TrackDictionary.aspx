<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="TrackDictionary.aspx.cs" Inherits="SelreLio.Admin.DmnSetting.TrackDictionary" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Tracking dictionary</title>
</head>
<body>
    <form id="frmTrackDict" runat="server">
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                function GetRadWindow() {
                    var oWindow = null;
                    if (window.radWindow) oWindow = window.radWindow;
                    else if (window.frameElement && window.frameElement.radWindow) oWindow = window.frameElement.radWindow;
                    return oWindow;
                }
                // Called by the page after a save; "Save and close" (2) returns "notification;status;message" to the opener,
                // "Save" (1) keeps the dialog open (the dictionary id is now in hfDictID).
                function CloseWindow(saveType, msg, status) {
                    var oWnd = GetRadWindow();
                    if (saveType == 2 && oWnd) oWnd.close('notification;' + status + ';' + msg);
                }
                // Opens the entry editor of this dictionary: an empty id creates a new entry.
                function showWin(id) {
                    var dictID = document.getElementById('<%= hfDictID.ClientID %>').value;
                    if (!dictID) {
                        radalert('Save the dictionary before adding entries.');
                        return;
                    }
                    var url = 'Admin_DmnSetting_TrackEntry.aspx?' + (id ? 'id=' + id + '&' : '') + 'dictID=' + dictID;
                    var oWnd = $find('<%= winEntry.ClientID %>');
                    oWnd.setUrl(url);
                    oWnd.show();
                }
                function tlbMenu_ClientButtonClicking(sender, args) {
                    if (args.get_item().get_value() == '5') {
                        args.set_cancel(true);
                        showWin('');
                    }
                }
                // The entry editor returns "notification;status;message"; closing it without a result still refreshes the entries.
                function winEntry_ClientClose(sender, args) {
                    var arg = args.get_argument();
                    $find('<%= ajxManager.ClientID %>').ajaxRequest(arg ? arg : 'notification;ok;');
                }
                function tvDomain_ClientNodeClicking(sender, args) {
                    var combo = $find('<%= ddlDomain.ClientID %>');
                    combo.set_text(args.get_node().get_text());
                    combo.hideDropDown();
                }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" OnClientButtonClicking="tlbMenu_ClientButtonClicking" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnSave" Value="1" runat="server" Text="Save" meta:resourcekey="tlbbtnSaveResource1" />
                <telerik:RadToolBarButton ID="tlbbtnSaveNClose" Value="2" runat="server" Text="Save and close" meta:resourcekey="tlbbtnSaveNCloseResource1" />
                <telerik:RadToolBarButton ID="tlbbtnNewEntry" Value="5" runat="server" Text="New entry" CausesValidation="false" meta:resourcekey="tlbbtnNewEntryResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRemove" Value="8" runat="server" Text="Delete entries" CausesValidation="false" meta:resourcekey="tlbbtnRemoveResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRefresh" Value="3" runat="server" Text="Refresh" CausesValidation="false" meta:resourcekey="tlbbtnRefreshResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Panel ID="pnlData" runat="server">
            <table>
                <tr>
                    <td><asp:Image ID="imgTrckDet" runat="server" Visible="false" /></td>
                    <td colspan="2"><asp:Label ID="lblTrackDetail" runat="server" Font-Bold="true" Text="Dictionary details" meta:resourcekey="lblTrackDetailResource1" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td>
                        <asp:Label ID="lblName" runat="server" Text="Name:" meta:resourcekey="lblNameResource1" />
                        <asp:RequiredFieldValidator ID="rfvName" runat="server" ControlToValidate="txtName" Display="Dynamic"
                            ErrorMessage="Dictionary name is required." Text="*" meta:resourcekey="rfvNameResource1" />
                    </td>
                    <td><telerik:RadTextBox ID="txtName" runat="server" Width="250px" MaxLength="128" /></td>
                </tr>
                <tr id="rowDomain" runat="server">
                    <td></td>
                    <td><asp:Label ID="lblDomain" runat="server" Text="Domain:" meta:resourcekey="lblDomainResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlDomain" runat="server" Width="250px">
                            <ItemTemplate>
                                <telerik:RadTreeView ID="tvDomain" runat="server" OnClientNodeClicking="tvDomain_ClientNodeClicking" />
                            </ItemTemplate>
                            <Items>
                                <telerik:RadComboBoxItem Text="" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblVisibility" runat="server" Text="Visibility:" meta:resourcekey="lblVisibilityResource1" /></td>
                    <td><telerik:RadComboBox ID="ddlVisibility" runat="server" Width="250px" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblActv" runat="server" Text="Status:" meta:resourcekey="lblActvResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlActv" runat="server" Width="250px">
                            <Items>
                                <telerik:RadComboBoxItem Value="1" Text="Active" />
                                <telerik:RadComboBoxItem Value="0" Text="Inactive" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                </tr>
                <tr>
                    <td><asp:Image ID="imgDictEntry" runat="server" Visible="false" /></td>
                    <td colspan="2">
                        <asp:Label ID="lblDictEntries" runat="server" Font-Bold="true" Text="Dictionary entries" meta:resourcekey="lblDictEntriesResource1" />
                        <asp:Button ID="btnAddEntry" runat="server" Text="Add entry" CausesValidation="false" UseSubmitBehavior="false"
                            OnClientClick="showWin(''); return false;" meta:resourcekey="btnAddEntryResource1" />
                    </td>
                </tr>
            </table>
        </asp:Panel>
        <fx:FXGrid ID="grdEntry" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowMultiRowSelection="true"
            OnNeedDataSource="grdEntry_NeedDataSource" OnItemDataBound="grdEntry_ItemDataBound">
            <MasterTableView DataKeyNames="xDictValueID">
                <Columns>
                    <telerik:GridClientSelectColumn UniqueName="select" />
                    <telerik:GridImageColumn UniqueName="edit" AlternateText="Edit" HeaderText="Edit" />
                    <telerik:GridBoundColumn UniqueName="xDictValueID" DataField="xDictValueID" HeaderText="ID" />
                    <telerik:GridBoundColumn UniqueName="xEntryName" DataField="xEntryName" HeaderText="Name" />
                    <telerik:GridBoundColumn UniqueName="xEntryValue" DataField="xEntryValue" HeaderText="Value" />
                    <telerik:GridBoundColumn UniqueName="xEntryTypeID" DataField="xEntryTypeID" HeaderText="Type" />
                    <telerik:GridBoundColumn UniqueName="xEntryAutoNumber" DataField="xEntryAutoNumber" HeaderText="Auto number" />
                    <telerik:GridBoundColumn UniqueName="xIncrementBy" DataField="xIncrementBy" HeaderText="Increment by" />
                </Columns>
            </MasterTableView>
        </fx:FXGrid>
        <telerik:RadWindow ID="winEntry" runat="server" Modal="true" Width="550px" Height="400px"
            OnClientClose="winEntry_ClientClose" Title="Dictionary entry" meta:resourcekey="winEntryResource1" />
        <asp:HiddenField ID="hfDictID" runat="server" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" OnAjaxRequest="ajxManager_AjaxRequest" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
