<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="fSendMessage.aspx.cs" Inherits="SelreLio.User.Messages.fSendMessage" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<%@ Register TagPrefix="uc" TagName="trackingKey" Src="~/WelsaRix/Web/Common/UserControl/trackingKey.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Send a message</title>
</head>
<body>
    <form id="form1" runat="server">
        <telerik:RadScriptManager ID="scriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptBlock ID="radScriptBlock" runat="server">
            <script type="text/javascript">
                function GetRadWindow() {
                    var oWindow = null;
                    if (window.radWindow) oWindow = window.radWindow;
                    else if (window.frameElement && window.frameElement.radWindow) oWindow = window.frameElement.radWindow;
                    return oWindow;
                }
                function query(name) { return new URLSearchParams(window.location.search).get(name) || ''; }
                function ajax(arg) { $find('<%= ajxManager.ClientID %>').ajaxRequest(arg); }
                // After a send: a send page in a window closes and hands "notification;status;message" to its opener.
                function rebindGrd(msg, status) {
                    var oWnd = GetRadWindow();
                    if (oWnd) oWnd.close('notification;' + status + ';' + msg);
                }
                // The toolbar's Send posts the page's send button.
                function tlbMenu_ClientButtonClicking(sender, args) {
                    if (args.get_item().get_value() == 'send') {
                        args.set_cancel(true);
                        document.getElementById('<%= btnSend.ClientID %>').click();
                    }
                }
                // The recipient picker returns the picked addresses ("AC:" contacts, "AU:" internal users).
                function openAddrBook() {
                    var oWnd = $find('<%= winAddrBook.ClientID %>');
                    oWnd.setUrl('SendPageAddrBook.aspx' + (query('delg') ? '?delg=' + encodeURIComponent(query('delg')) : ''));
                    oWnd.show();
                    return false;
                }
                // The users of the domains ("AU:id,id,") from the user picker.
                function openUsers() {
                    var oWnd = $find('<%= winAddrBook.ClientID %>');
                    oWnd.setUrl('MessageAction.aspx?at=3' + (query('delg') ? '&delg=' + encodeURIComponent(query('delg')) + '&pro=' + encodeURIComponent(query('pro')) : ''));
                    oWnd.show();
                    return false;
                }
                function winAddrBook_ClientClose(sender, args) {
                    var arg = args.get_argument();
                    if (arg) ajax(/^A[CU]:/.test(arg) ? arg : 'AC:' + arg);
                }
                // Uploaded files are kept in the session by the attach dialog; "AD:" adds them.
                function openAttach() {
                    var oWnd = $find('<%= winAttachDoc.ClientID %>');
                    oWnd.setUrl('fAttachDoc.aspx');
                    oWnd.show();
                    return false;
                }
                function winAttachDoc_ClientClose(sender, args) { ajax('AD:'); }
                // A server document picked in the tree: "SD:id|name|type|merge".
                function tvDoc_ClientNodeClicked(sender, args) {
                    var node = args.get_node();
                    if (node.get_category() != '<%= (int)FXC3.Entity.Doc.DocCategory.DOCUMENT %>') return;
                    var a = node.get_attributes();
                    ajax('SD:' + node.get_value() + '|' + node.get_text() + '|' + a.getAttribute('DocTypeID') + '|' + a.getAttribute('IsMerge'));
                }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" OnClientButtonClicking="tlbMenu_ClientButtonClicking" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnSend" runat="server" Value="send" Text="Send" meta:resourcekey="tlbbtnSendResource1" />
            </Items>
        </telerik:RadToolBar>
        <uc:FXCNotification ID="notification" runat="server" />
        <telerik:RadTabStrip ID="tabSelect" runat="server" MultiPageID="mpContent" SelectedIndex="0">
            <Tabs>
                <telerik:RadTab Text="Recipients" meta:resourcekey="tabRecipientResource1" />
                <telerik:RadTab Text="Documents" meta:resourcekey="tabAttachmentResource1" />
            </Tabs>
        </telerik:RadTabStrip>
        <asp:Panel ID="pnlData" runat="server">
            <telerik:RadMultiPage ID="mpContent" runat="server" SelectedIndex="0">
                <telerik:RadPageView ID="pvRecipient" runat="server">
                    <table>
                        <tr>
                            <td><asp:Label ID="lblRecipientName" runat="server" Text="Name:" meta:resourcekey="lblRecipientNameResource1" /></td>
                            <td><telerik:RadTextBox ID="txtRecipientName" runat="server" Width="200px" /></td>
                            <td><asp:Label ID="lblFaxNo" runat="server" Text="Fax number:" meta:resourcekey="lblFaxNoResource1" /></td>
                            <td><telerik:RadTextBox ID="txtFaxNo" runat="server" Width="200px" /></td>
                            <td>
                                <telerik:RadButton ID="btnAddRecp" runat="server" Text="Add" OnClick="btnAddRecp_Clicked" CausesValidation="false" meta:resourcekey="btnAddRecpResource1" />
                                <telerik:RadButton ID="btnAddressBook" runat="server" Text="Address book" AutoPostBack="false" OnClientClick="return openAddrBook();" CausesValidation="false" meta:resourcekey="btnAddressBookResource1" />
                                <input type="button" value="Users" onclick="return openUsers();" />
                            </td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblCompany" runat="server" Text="Company:" meta:resourcekey="lblCompanyResource1" /></td>
                            <td><telerik:RadTextBox ID="txtCompany" runat="server" Width="200px" /></td>
                            <td colspan="3">
                                <asp:CheckBox ID="chkAddToAddrBk" runat="server" Text="Add to" meta:resourcekey="chkAddToAddrBkResource1" />
                                <asp:Label ID="lblAddToAddrBk" runat="server" Text="address book:" meta:resourcekey="lblAddToAddrBkResource1" />
                                <telerik:RadComboBox ID="ddlAddToAddrBk" runat="server" Width="200px" DataTextField="Value" DataValueField="Key" />
                            </td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblSubject" runat="server" Text="Subject:" meta:resourcekey="lblSubjectResource1" /></td>
                            <td colspan="4"><telerik:RadTextBox ID="txtSubject" runat="server" Width="500px" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblNote" runat="server" Text="Notes:" meta:resourcekey="lblNoteResource1" /></td>
                            <td colspan="4"><telerik:RadTextBox ID="txtNote" runat="server" Width="500px" TextMode="MultiLine" Rows="3" /></td>
                        </tr>
                        <tr>
                            <td><asp:Label ID="lblBillingCode" runat="server" Text="Billing code:" meta:resourcekey="lblBillingCodeResource1" /></td>
                            <td><telerik:RadTextBox ID="txtBillingCode" runat="server" Width="200px" /></td>
                            <td colspan="3">
                                <asp:CheckBox ID="chkHold" runat="server" Text="Hold for preview" meta:resourcekey="chkHoldResource1" />
                                <asp:CheckBox ID="chkDelay" runat="server" Text="Send at" meta:resourcekey="chkDelayResource1" />
                                <telerik:RadDateTimePicker ID="dtpDelay" runat="server" />
                            </td>
                        </tr>
                        <tr>
                            <td colspan="5"><uc:trackingKey ID="tracking" runat="server" /></td>
                        </tr>
                    </table>
                    <fx:FXGrid ID="grdRecp" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnNeedDataSource="grdRecp_NeedDataSource" OnItemCommand="grdRecp_ItemCommand">
                        <MasterTableView DataKeyNames="xSeq">
                            <Columns>
                                <telerik:GridBoundColumn UniqueName="xSeq" DataField="xSeq" HeaderText="#" Display="false" />
                                <telerik:GridBoundColumn UniqueName="xName" DataField="xName" HeaderText="Name" HtmlEncode="true" />
                                <telerik:GridBoundColumn UniqueName="xCompanyName" DataField="xCompanyName" HeaderText="Company" HtmlEncode="true" />
                                <telerik:GridBoundColumn UniqueName="xDisplayAddress" DataField="xDisplayAddress" HeaderText="Address" HtmlEncode="true" />
                                <telerik:GridBoundColumn UniqueName="xNotify" DataField="xNotify" HeaderText="Notify" HtmlEncode="true" />
                                <telerik:GridTemplateColumn UniqueName="xIsRRSOn" HeaderText="Notify sent">
                                    <ItemTemplate><asp:CheckBox ID="chkIsRRSOn" runat="server" Checked='<%# Eval("xIsRRSOn") %>' /></ItemTemplate>
                                </telerik:GridTemplateColumn>
                                <telerik:GridTemplateColumn UniqueName="xIsRRFOn" HeaderText="Notify failed">
                                    <ItemTemplate><asp:CheckBox ID="chkIsRRFOn" runat="server" Checked='<%# Eval("xIsRRFOn") %>' /></ItemTemplate>
                                </telerik:GridTemplateColumn>
                                <telerik:GridButtonColumn UniqueName="delete" CommandName="8" Text="Remove" ButtonType="LinkButton" />
                            </Columns>
                        </MasterTableView>
                    </fx:FXGrid>
                </telerik:RadPageView>
                <telerik:RadPageView ID="pvAttachment" runat="server">
                    <asp:Panel ID="pnlTvDoc" runat="server">
                        <telerik:RadTreeView ID="tvDoc" runat="server" OnNodeExpand="tvDoc_NodeExpand" OnClientNodeClicked="tvDoc_ClientNodeClicked" />
                        <telerik:RadToolTipManager ID="ttmDoc" runat="server" />
                    </asp:Panel>
                    <telerik:RadButton ID="btnAttachDoc" runat="server" Text="Attach a file" AutoPostBack="false" OnClientClick="return openAttach();" CausesValidation="false" meta:resourcekey="btnAttachDocResource1" />
                    <fx:FXGrid ID="grdDoc" runat="server" AutoGenerateColumns="false" OnNeedDataSource="grdDoc_NeedDataSource" OnItemCommand="grdDoc_ItemCommand">
                        <MasterTableView DataKeyNames="xSeq">
                            <Columns>
                                <telerik:GridBoundColumn UniqueName="xSeq" DataField="xSeq" HeaderText="#" />
                                <telerik:GridBoundColumn UniqueName="xDocument" DataField="xDocument" HeaderText="Document" HtmlEncode="true" />
                                <telerik:GridButtonColumn UniqueName="up" CommandName="9" Text="Up" ButtonType="LinkButton" />
                                <telerik:GridButtonColumn UniqueName="down" CommandName="10" Text="Down" ButtonType="LinkButton" />
                                <telerik:GridButtonColumn UniqueName="delete" CommandName="8" Text="Remove" ButtonType="LinkButton" />
                            </Columns>
                        </MasterTableView>
                    </fx:FXGrid>
                </telerik:RadPageView>
            </telerik:RadMultiPage>
        </asp:Panel>
        <telerik:RadButton ID="btnSend" runat="server" Text="Send" OnClick="btnSend_OnClick" ValidationGroup="save" meta:resourcekey="btnSendResource1" />
        <asp:HiddenField ID="hfMSS" runat="server" />
        <asp:HiddenField ID="hfMSF" runat="server" />
        <asp:HiddenField ID="hfMSB" runat="server" />
        <asp:HiddenField ID="hfRF" runat="server" />
        <telerik:RadWindowManager ID="winMgr" runat="server" />
        <telerik:RadWindow ID="winAddrBook" runat="server" Modal="true" Width="800px" Height="600px" OnClientClose="winAddrBook_ClientClose" Title="Address book" />
        <telerik:RadWindow ID="winAttachDoc" runat="server" Modal="true" Width="500px" Height="300px" OnClientClose="winAttachDoc_ClientClose" Title="Attach a file" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" OnAjaxRequest="ajxManager_AjaxRequest" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgAjax" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
