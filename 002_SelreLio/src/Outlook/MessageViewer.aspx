<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MessageViewer.aspx.cs" Inherits="SelreLio.Outlook.MessageViewer" %>
<%@ Register TagPrefix="uc" TagName="FXCLabel" Src="~/FXCLabel.ascx" %>
<%@ Register TagPrefix="uc" TagName="trackingKey" Src="~/WelsaRix/Web/Common/UserControl/trackingKey.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Message</title>
</head>
<body>
    <form id="frmMsgView" runat="server">
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                function query(name) { return new URLSearchParams(window.location.search).get(name) || ''; }
                function delegation() { return query('delg') ? '&delg=' + encodeURIComponent(query('delg')) + '&pro=' + encodeURIComponent(query('pro')) : ''; }
                function msg() { return query('ID') || query('id'); }
                function openWin(id, url) { var w = $find(id); w.setUrl(url); w.show(); }
                // After an action: the mailbox that opened the viewer reads its folder again (and the viewer closes).
                function GetRadWindow() { return window.frameElement && window.frameElement.radWindow ? window.frameElement.radWindow : null; }
                function rebindGrd(text) { if (window.parent !== window && window.parent.rebindGrd) window.parent.rebindGrd(text); }
                function closeWin(text) { var w = GetRadWindow(); if (w) w.close('notification;ok;' + text); }
                function output() { var s = document.querySelector('[name$="ddlOutputFile"]'); return s ? s.value : 'TIFF'; }
                // What the pages pane shows: the message or a delivery (its ID), and the pages left out there.
                function pages() {
                    var f = document.querySelector('iframe'), p = { id: msg(), msg: true, des: '' };
                    if (!f || f.src.indexOf('uImageViewer') < 0) return p;
                    var u = new URL(f.src), des = f.contentDocument && f.contentDocument.querySelector('[id$=hfDeselectedPages]');
                    if (u.searchParams.get('isXsact') == 'True') { p.id = u.searchParams.get('id'); p.msg = false; }
                    p.des = des ? des.value : '';
                    return p;
                }
                function tlbActions_ClientButtonClicking(sender, args) {
                    var ids = msg() + '|' + query('umid'), p = pages();
                    var sel = 'data=' + encodeURIComponent(p.id + '|' + query('umid')) + '&isMsg=' + (p.msg ? 1 : 0) + '&des=' + encodeURIComponent(p.des);
                    switch (args.get_item().get_value()) {
                        case '6': args.set_cancel(true); window.location = '../User/Messages/uDeliveryPages.aspx?' + sel + '&type=' + output() + delegation(); break;
                        case '109': args.set_cancel(true); openWin('<%= winPrint.ClientID %>', '../User/Messages/uPrintDelivery.aspx?' + sel + '&type=' + output() + delegation()); break;
                        case '110': args.set_cancel(true); openWin('<%= winPrintNet.ClientID %>', '../User/Messages/uPrintMsg.aspx?ids=' + encodeURIComponent(p.id + '|' + query('umid')) + '&isMsg=' + p.msg + '&des=' + encodeURIComponent(p.des) + delegation()); break;
                        case '103': args.set_cancel(true); openWin('<%= winAction.ClientID %>', '../User/Messages/MessageAction.aspx?at=2&ids=' + encodeURIComponent(ids) + delegation()); break;
                        case '111': args.set_cancel(true); openWin('<%= winAction.ClientID %>', '../User/Messages/MessageAction.aspx?at=1&ids=' + encodeURIComponent(ids) + delegation()); break;
                        case '115': args.set_cancel(true); openWin('<%= winSend.ClientID %>', '../User/Messages/fSendMessage.aspx?rf=f&mid=' + msg() + '&umid=' + query('umid') + delegation()); break;
                        case '116': args.set_cancel(true); openWin('<%= winSend.ClientID %>', '../User/Messages/fSendMessage.aspx?rf=r&mid=' + msg() + '&umid=' + query('umid') + delegation()); break;
                    }
                }
                function editTracking() {
                    openWin('<%= winTracking.ClientID %>', '../User/Messages/uTrackingInfoEdit.aspx?type=' + document.getElementById('<%= hfEditTrack.ClientID %>').value + '&msgid=' + msg() + delegation());
                }
                // The tracking dialog answers "notification;ok;message;count of keys".
                function winTracking_ClientClose(sender, args) {
                    var a = (args.get_argument() || '').split(';');
                    if (a.length > 3) $find('<%= AjaxManager.ClientID %>').ajaxRequest('Tracking' + a[3]);
                }
                function win_ClientClose(sender, args) { if (args.get_argument()) rebindGrd(args.get_argument().split(';')[2] || '', 'ok'); }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadSplitter ID="sptMain" runat="server" Width="100%" Height="600px">
            <telerik:RadPane ID="pnInfo" runat="server" Width="320px">
                <asp:Label ID="lblMsgViewerTitle" runat="server" Font-Bold="true" Text="Message" meta:resourcekey="lblMsgViewerTitleResource1" />
                <table>
                    <tr><td><asp:Label ID="lblMsgNo" runat="server" Text="Number" meta:resourcekey="lblMsgNoResource1" /></td><td><telerik:RadTextBox ID="txtMsgNo" runat="server" ReadOnly="true" /></td></tr>
                    <tr><td><asp:Label ID="lblCreateDate" runat="server" Text="Created" meta:resourcekey="lblCreateDateResource1" /></td><td><telerik:RadTextBox ID="txtCreateDate" runat="server" ReadOnly="true" /></td></tr>
                    <tr><td><asp:Label ID="lblStatus" runat="server" Text="Status" meta:resourcekey="lblStatusResource1" /></td><td><telerik:RadTextBox ID="txtStatus" runat="server" ReadOnly="true" /></td></tr>
                    <tr><td><asp:Label ID="lblNote" runat="server" Text="Notes" meta:resourcekey="lblNoteResource1" /></td><td><telerik:RadTextBox ID="txtNote" runat="server" ReadOnly="true" TextMode="MultiLine" /></td></tr>
                    <tr id="rowTracking" runat="server"><td><asp:Label ID="lblTrackingInfo" runat="server" Text="Tracking" meta:resourcekey="lblTrackingInfoResource1" /></td>
                        <td><telerik:RadButton ID="btnEditTracking" runat="server" Text="Edit" AutoPostBack="false" OnClientClicked="editTracking" /></td></tr>
                    <tr id="rowTracking2" runat="server"><td colspan="2"><asp:Panel ID="pnlTracking" runat="server"><uc:trackingKey ID="trackings" runat="server" /></asp:Panel></td></tr>
                </table>
                <asp:Panel ID="pnlApproval" runat="server">
                    <asp:Label ID="lblApprovalTitle" runat="server" Font-Bold="true" Text="Approval" meta:resourcekey="lblApprovalTitleResource1" />
                    <table>
                        <tr><td><asp:Label ID="lblRequestBy" runat="server" Text="Requested by" meta:resourcekey="lblRequestByResource1" /></td><td><telerik:RadTextBox ID="txtByUser" runat="server" ReadOnly="true" /></td></tr>
                        <tr><td><asp:Label ID="lblApproveBy" runat="server" Text="Approver" meta:resourcekey="lblApproveByResource1" /></td><td></td></tr>
                        <tr><td><asp:Label ID="lblApprovalStatus" runat="server" Text="Status" meta:resourcekey="lblApprovalStatusResource1" /></td><td><telerik:RadTextBox ID="txtApprovalStatus" runat="server" ReadOnly="true" /></td></tr>
                        <tr><td><asp:Label ID="lblApprovalReqDesc" runat="server" Text="Request" meta:resourcekey="lblApprovalReqDescResource1" /></td><td><telerik:RadTextBox ID="txtApprovalReqDesc" runat="server" ReadOnly="true" TextMode="MultiLine" /></td></tr>
                        <tr><td><asp:Label ID="lblApprovalReply" runat="server" Text="Reply" meta:resourcekey="lblApprovalReplyResource1" /></td><td><telerik:RadTextBox ID="txtApprovalReply" runat="server" TextMode="MultiLine" /></td></tr>
                    </table>
                </asp:Panel>
                <asp:Panel ID="pnlTvMsgDetail" runat="server">
                    <telerik:RadTreeView ID="tvMsgDetail" runat="server" OnNodeClick="tvMsgDetail_NodeClick" OnNodeExpand="tvMsgDetail_NodeExpand" />
                </asp:Panel>
            </telerik:RadPane>
            <telerik:RadSplitBar ID="sptBarDivideLeftRight" runat="server" />
            <telerik:RadPane ID="pnDetail" runat="server">
                <asp:Panel ID="panelContent" runat="server">
                    <telerik:RadSplitter ID="sptContent" runat="server" Orientation="Horizontal" Width="100%" Height="100%">
                        <telerik:RadPane ID="pnTools" runat="server" Height="40px">
                            <telerik:RadToolBar ID="tlbActions" runat="server" OnButtonClick="tlbActions_ButtonClick" OnClientButtonClicking="tlbActions_ClientButtonClicking" Width="100%">
                                <Items>
                                    <telerik:RadToolBarButton ID="tlbbtnViewImage" runat="server" Value="1" Group="View" CheckOnClick="true" Checked="true" Text="Pages" meta:resourcekey="tlbbtnViewImageResource1" />
                                    <telerik:RadToolBarButton ID="tlbbtnViewDetail" runat="server" Value="2" Group="View" CheckOnClick="true" Text="Details" meta:resourcekey="tlbbtnViewDetailResource1" />
                                    <telerik:RadToolBarButton ID="tlbbtnViewHistory" runat="server" Value="3" Group="View" CheckOnClick="true" Text="History" meta:resourcekey="tlbbtnViewHistoryResource1" />
                                    <telerik:RadToolBarButton ID="tlbBtnViewContent" runat="server" Value="4" Group="View" CheckOnClick="true" Text="Content" meta:resourcekey="tlbBtnViewContentResource1" />
                                    <telerik:RadToolBarButton ID="tlbbtnSaveAs" runat="server" Value="6" Text="Download" meta:resourcekey="tlbbtnSaveAsResource1">
                                        <ItemTemplate>
                                            <telerik:RadComboBox ID="ddlOutputFile" runat="server" Width="70px">
                                                <Items>
                                                    <telerik:RadComboBoxItem Value="TIFF" Text="TIFF" />
                                                    <telerik:RadComboBoxItem Value="PDF" Text="PDF" />
                                                </Items>
                                            </telerik:RadComboBox>
                                        </ItemTemplate>
                                    </telerik:RadToolBarButton>
                                    <telerik:RadToolBarDropDown ID="tlbbtnPrint" runat="server" Text="Print" meta:resourcekey="tlbbtnPrintResource1">
                                        <Buttons>
                                            <telerik:RadToolBarButton ID="tlbbtnPrintLocal" runat="server" Value="109" Text="Print here" meta:resourcekey="tlbbtnPrintLocalResource1" />
                                            <telerik:RadToolBarButton ID="tlbbtnPrintNet" runat="server" Value="110" Text="Print on a network printer" meta:resourcekey="tlbbtnPrintNetResource1" />
                                        </Buttons>
                                    </telerik:RadToolBarDropDown>
                                    <telerik:RadToolBarButton ID="tlbbtnPrintSep" runat="server" IsSeparator="true" />
                                    <telerik:RadToolBarButton ID="tlbbtnFwdToUsr" runat="server" Value="103" Text="Forward to a user" meta:resourcekey="tlbbtnFwdToUsrResource1" />
                                    <telerik:RadToolBarButton ID="tlbbtnFwd" runat="server" Value="115" Text="Forward" Visible="false" meta:resourcekey="tlbbtnFwdResource1" />
                                    <telerik:RadToolBarButton ID="tlbbtnAssign" runat="server" Value="111" Text="Assign" Visible="false" meta:resourcekey="tlbbtnAssignResource1" />
                                    <telerik:RadToolBarButton ID="tlbbtnResend" runat="server" Value="116" Text="Resend" Visible="false" meta:resourcekey="tlbbtnResendResource1" />
                                    <telerik:RadToolBarButton ID="tlbbtnRetry" runat="server" Value="105" Text="Retry" Visible="false" meta:resourcekey="tlbbtnRetryResource1" />
                                    <telerik:RadToolBarButton ID="tlbbtnPause" runat="server" Value="107" Text="Pause" Visible="false" meta:resourcekey="tlbbtnPauseResource1" />
                                    <telerik:RadToolBarButton ID="tlbbtnResume" runat="server" Value="108" Text="Resume" Visible="false" meta:resourcekey="tlbbtnResumeResource1" />
                                    <telerik:RadToolBarButton ID="tlbbtnCancel" runat="server" Value="106" Text="Cancel" Visible="false" meta:resourcekey="tlbbtnCancelResource1" />
                                    <telerik:RadToolBarButton ID="tlbbtnMoveToTrash" runat="server" Value="100" Text="Move to trash" Visible="false" meta:resourcekey="tlbbtnMoveToTrashResource1" />
                                    <telerik:RadToolBarButton ID="tlbbtnDelete" runat="server" Value="101" Text="Delete" Visible="false" meta:resourcekey="tlbbtnDeleteResource1" />
                                    <telerik:RadToolBarButton ID="tlbbtnDeletePerm" runat="server" Value="102" Text="Delete permanently" Visible="false" meta:resourcekey="tlbbtnDeletePermResource1" />
                                    <telerik:RadToolBarButton ID="tlbSep1" runat="server" IsSeparator="true" />
                                    <telerik:RadToolBarButton ID="tlbbtnApprove" runat="server" Value="112" Text="Approve" Visible="false" meta:resourcekey="tlbbtnApproveResource1" />
                                    <telerik:RadToolBarButton ID="tlbbtnDisapprove" runat="server" Value="113" Text="Disapprove" Visible="false" meta:resourcekey="tlbbtnDisapproveResource1" />
                                    <telerik:RadToolBarButton ID="tlbbtnMarkAsRead" runat="server" Value="121" Text="Mark as read" meta:resourcekey="tlbbtnMarkAsReadResource1" />
                                    <telerik:RadToolBarButton ID="tlbbtnMarkAsUnread" runat="server" Value="122" Text="Mark as unread" meta:resourcekey="tlbbtnMarkAsUnreadResource1" />
                                    <telerik:RadToolBarButton ID="tlbSepRetryNoti" runat="server" IsSeparator="true" />
                                    <telerik:RadToolBarButton ID="tlbbtnRetryFailNotification" runat="server" Value="123" Text="Retry failed notifications" meta:resourcekey="tlbbtnRetryFailNotificationResource1" />
                                    <telerik:RadToolBarButton ID="tlbbtnNotSpam" runat="server" Value="124" Text="Not spam" Visible="false" meta:resourcekey="tlbbtnNotSpamResource1" />
                                </Items>
                            </telerik:RadToolBar>
                            <uc:FXCLabel ID="labeling" runat="server" />
                        </telerik:RadPane>
                        <telerik:RadPane ID="pnViews" runat="server" />
                    </telerik:RadSplitter>
                </asp:Panel>
            </telerik:RadPane>
        </telerik:RadSplitter>
        <asp:HiddenField ID="hfSelectXsact" runat="server" />
        <asp:HiddenField ID="hfEditTrack" runat="server" />
        <asp:HiddenField ID="hfDeselectedPages" runat="server" />
        <asp:HiddenField ID="hfSelectAll" runat="server" />
        <asp:HiddenField ID="hfDelg" runat="server" />
        <asp:HiddenField ID="hfDelgPro" runat="server" />
        <asp:HiddenField ID="hfNoneSelected" runat="server" />
        <telerik:RadWindowManager ID="winMgr" runat="server" />
        <telerik:RadWindow ID="winAction" runat="server" Modal="true" Width="600px" Height="450px" OnClientClose="win_ClientClose" Title="Messages" />
        <telerik:RadWindow ID="winPrintNet" runat="server" Modal="true" Width="600px" Height="400px" OnClientClose="win_ClientClose" Title="Print" />
        <telerik:RadWindow ID="winSend" runat="server" Width="900px" Height="650px" Title="Send" />
        <telerik:RadWindow ID="winPrint" runat="server" Width="600px" Height="400px" Title="Print" />
        <telerik:RadWindow ID="winTracking" runat="server" Modal="true" Width="600px" Height="400px" OnClientClose="winTracking_ClientClose" Title="Tracking" />
        <telerik:RadAjaxManager ID="AjaxManager" runat="server" OnAjaxRequest="AjaxManager_OnAjaxRequest" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgAjax" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
