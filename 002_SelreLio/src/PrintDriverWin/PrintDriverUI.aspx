<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PrintDriverUI.aspx.cs" Inherits="SelreLio.PrintDriverWin.PrintDriverUI" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<%@ Register TagPrefix="uc" TagName="FXCLabel" Src="~/FXCLabel.ascx" %>
<%@ Register TagPrefix="uc" TagName="trackingKey" Src="~/WelsaRix/Web/Common/UserControl/trackingKey.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Send a fax</title>
</head>
<body>
    <form id="form1" runat="server">
        <telerik:RadStyleSheetManager ID="styleSheetManager" runat="server" />
        <telerik:RadScriptManager ID="scriptmanager" runat="server" />
        <telerik:RadScriptBlock ID="srcBlock" runat="server">
            <script type="text/javascript">
                // The address book picker: its picks come back as "addrbook" + the picked addresses.
                function openAddrBook() {
                    var w = $find('<%= winAddrBook.ClientID %>');
                    w.setUrl('PrintDriverAddrBook.aspx?xuserid=' + document.getElementById('<%= xuserid.ClientID %>').value + '&lang=' + document.getElementById('<%= hfLang.ClientID %>').value);
                    w.show();
                    return false;
                }
                function winAddrBook_ClientClose(sender, args) { if (args.get_argument()) $find('<%= AjaxManager.ClientID %>').ajaxRequest(args.get_argument()); }
                function txtRecpFax_OnKeyUp() { }
            </script>
        </telerik:RadScriptBlock>
        <asp:Label ID="lblUser" runat="server" Text="User:" meta:resourcekey="lblUserResource1" /> <asp:Label ID="lblUserValue" runat="server" />
        <telerik:RadToolBar ID="toolbarMenu" runat="server" OnButtonClick="toolbarMenu_ButtonClick" Width="100%">
            <Items>
                <telerik:RadToolBarButton runat="server" Value="10" Text="Send" ValidationGroup="save" meta:resourcekey="tlbbtnSendResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vsSave" runat="server" ForeColor="Red" ValidationGroup="save" />
        <uc:FXCNotification ID="notification" runat="server" />
        <uc:FXCLabel ID="labeling" runat="server" />
        <asp:Panel ID="pnlData" runat="server">
            <table>
                <tr>
                    <td style="vertical-align:top">
                        <asp:Label ID="lblSenderHeader" runat="server" Text="Sender" meta:resourcekey="lblSenderHeaderResource1" />
                        <table>
                            <tr><td><asp:Label ID="lblSenderName" runat="server" Text="Name" meta:resourcekey="lblSenderNameResource1" /></td><td><telerik:RadTextBox ID="txtSenderName" runat="server" /></td></tr>
                            <tr><td><asp:Label ID="lblSenderComp" runat="server" Text="Company" meta:resourcekey="lblSenderCompResource1" /></td><td><telerik:RadTextBox ID="txtSenderComp" runat="server" /></td></tr>
                        </table>
                        <asp:Label ID="lblMessageHeader" runat="server" Text="Message" meta:resourcekey="lblMessageHeaderResource1" />
                        <table>
                            <tr><td><asp:Label ID="lblMsgSubject" runat="server" Text="Subject" meta:resourcekey="lblMsgSubjectResource1" /></td><td><telerik:RadTextBox ID="txtSubject" runat="server" /></td></tr>
                            <tr><td><asp:Label ID="lblMsgNote" runat="server" Text="Notes" meta:resourcekey="lblMsgNoteResource1" /></td><td><telerik:RadTextBox ID="txtNote" runat="server" TextMode="MultiLine" /></td></tr>
                            <tr><td><asp:Label ID="lblMsgBillingCode" runat="server" Text="Billing code" meta:resourcekey="lblMsgBillingCodeResource1" /></td><td><telerik:RadTextBox ID="txtBillingCode" runat="server" /></td></tr>
                            <tr><td><asp:Label ID="lblMsgDelivery" runat="server" Text="Delivery" meta:resourcekey="lblMsgDeliveryResource1" /></td><td><telerik:RadComboBox ID="ddlDelivery" runat="server"><Items><telerik:RadComboBoxItem Value="0" Text="Send now" /><telerik:RadComboBoxItem Value="1" Text="Hold for preview" /></Items></telerik:RadComboBox></td></tr>
                            <tr><td><asp:Label ID="lblMsgCoverPage" runat="server" Text="Cover page" meta:resourcekey="lblMsgCoverPageResource1" /></td><td><telerik:RadComboBox ID="ddlCoverPage" runat="server" DataTextField="Value" DataValueField="Key" /></td></tr>
                            <tr><td><asp:Label ID="lblMsgDocument" runat="server" Text="Page" meta:resourcekey="lblMsgDocumentResource1" /></td><td><telerik:RadComboBox ID="ddlDocument" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlDocument_SelectedIndexChanged" /></td></tr>
                        </table>
                        <asp:Panel ID="pnlApprovalDesc" runat="server">
                            <asp:Label ID="lblApprovalRqrd" runat="server" Text="The message needs an approval." meta:resourcekey="lblApprovalRqrdResource1" /><br />
                            <asp:Label ID="lblApprovalDesc" runat="server" Text="Request" meta:resourcekey="lblApprovalDescResource1" /> <telerik:RadTextBox ID="txtApprovalDesc" runat="server" TextMode="MultiLine" />
                        </asp:Panel>
                    </td>
                    <td style="vertical-align:top">
                        <asp:Label ID="lblImgPreview" runat="server" Text="Preview" meta:resourcekey="lblImgPreviewResource1" />
                        <telerik:RadAjaxPanel ID="rapImage" runat="server"><asp:Image ID="imgPreview" runat="server" /></telerik:RadAjaxPanel>
                    </td>
                </tr>
            </table>
            <asp:Label ID="lblRecipientHeader" runat="server" Text="Recipients" meta:resourcekey="lblRecipientHeaderResource1" />
            <telerik:RadTabStrip ID="tabRecipients" runat="server" MultiPageID="mpRecipients" SelectedIndex="0">
                <Tabs>
                    <telerik:RadTab Text="Recipient" meta:resourcekey="tabRecipientResource1" />
                    <telerik:RadTab Text="Recipients added" meta:resourcekey="tabAddedResource1" />
                </Tabs>
            </telerik:RadTabStrip>
            <telerik:RadMultiPage ID="mpRecipients" runat="server" SelectedIndex="0">
                <telerik:RadPageView ID="pvGeneric" runat="server">
                    <asp:Panel ID="pnlTab" runat="server" DefaultButton="btnAddRecp">
                        <table>
                            <tr><td><asp:Label ID="lblRecpName" runat="server" Text="Name" meta:resourcekey="lblRecpNameResource1" /></td><td><telerik:RadTextBox ID="txtRecpName" runat="server" /><asp:RequiredFieldValidator ID="rfValName" runat="server" ControlToValidate="txtRecpName" ValidationGroup="recp" Display="None" ErrorMessage="Enter the name." meta:resourcekey="rfValNameResource1" /></td><td><asp:Button ID="btnAddRecp" runat="server" Text="Add" ValidationGroup="recp" OnClick="btnAddRecp_Click" meta:resourcekey="btnAddRecpResource1" /></td></tr>
                            <tr><td><asp:Label ID="lblRecpComp" runat="server" Text="Company" meta:resourcekey="lblRecpCompResource1" /></td><td><telerik:RadTextBox ID="txtRecpComp" runat="server" /></td><td></td></tr>
                            <tr><td><asp:Label ID="lblRecpFax" runat="server" Text="Fax number" meta:resourcekey="lblRecpFaxResource1" /></td><td><telerik:RadTextBox ID="txtRecpFax" runat="server" /><asp:RequiredFieldValidator ID="rfValFax" runat="server" ControlToValidate="txtRecpFax" ValidationGroup="recp" Display="None" Enabled="false" ErrorMessage="Enter the fax number." meta:resourcekey="rfValFaxResource1" /></td><td></td></tr>
                            <tr><td><asp:Label ID="lblRecpNotify" runat="server" Text="Notify e-mail" meta:resourcekey="lblRecpNotifyResource1" /></td><td><telerik:RadTextBox ID="txtRecpNotify" runat="server" /><asp:RegularExpressionValidator ID="revEmail" runat="server" ControlToValidate="txtRecpNotify" ValidationGroup="recp" Display="None" ValidationExpression="[^@\s]+@[^@\s]+" ErrorMessage="Enter an e-mail address." meta:resourcekey="revEmailResource1" /></td><td><asp:Button ID="btnPOPAddrBook" runat="server" Text="Address book" OnClientClick="return openAddrBook();" meta:resourcekey="btnPOPAddrBookResource1" /></td></tr>
                        </table>
                        <asp:ValidationSummary ID="vsRecp" runat="server" ValidationGroup="recp" ForeColor="Red" />
                        <asp:Label ID="lblTrackTitle" runat="server" Text="Tracking" meta:resourcekey="lblTrackTitleResource1" />
                        <uc:trackingKey ID="tracking" runat="server" />
                    </asp:Panel>
                </telerik:RadPageView>
                <telerik:RadPageView ID="pvAddrBook" runat="server">
                    <fx:FXGrid ID="grdRecipients" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnNeedDataSource="grdRecipients_NeedDataSource" OnItemCommand="grdRecipients_ItemCommand">
                        <MasterTableView DataKeyNames="xSeq">
                            <Columns>
                                <telerik:GridBoundColumn UniqueName="xSeq" DataField="xSeq" Display="false" />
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
            </telerik:RadMultiPage>
        </asp:Panel>
        <asp:HiddenField ID="xuserid" runat="server" />
        <asp:HiddenField ID="hfWithPager" runat="server" />
        <asp:HiddenField ID="hfLang" runat="server" />
        <telerik:RadAjaxManager ID="AjaxManager" runat="server" OnAjaxRequest="AjaxManager_AjaxRequest" />
        <telerik:RadWindowManager ID="WindowManager" runat="server" />
        <telerik:RadWindow ID="winAddrBook" runat="server" Modal="true" Width="800px" Height="500px" OnClientClose="winAddrBook_ClientClose" Title="Address book" />
        <telerik:RadAjaxLoadingPanel ID="AjaxLoadingPanel" runat="server" />
    </form>
</body>
</html>
