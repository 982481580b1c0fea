<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="uMsg.aspx.cs" Inherits="SelreLio.User.Messages.umsg" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Messages</title>
</head>
<body>
    <form id="frmUsrMsg" runat="server">
        <asp:ScriptManager ID="AspScriptManager" runat="server" />
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                function query(name) { return new URLSearchParams(window.location.search).get(name) || ''; }
                function delegation() { return query('delg') ? 'delg=' + encodeURIComponent(query('delg')) + '&pro=' + encodeURIComponent(query('pro')) : ''; }
                function ajax(arg) { $find('<%= ajxManager.ClientID %>').ajaxRequest(arg); }
                // The selected messages ("messageID|userMsgID" each) for the dialogs that act on them.
                function selectedMsgs() {
                    var g = $find('<%= grdMsg.ClientID %>'), ids = [];
                    document.querySelectorAll('#<%= grdMsg.ClientID %> input.rgSelect:checked').forEach(function (c) {
                        var row = c.closest('tr'), keys = JSON.parse(row.getAttribute('data-keys') || '{}');
                        ids.push(keys.xMessageID + '|' + keys.xUserMsgID);
                    });
                    return ids.join(',');
                }
                function openAction(type) {
                    var oWnd = $find('<%= winAction.ClientID %>');
                    oWnd.setUrl('MessageAction.aspx?at=' + (type == 'assign' ? 1 : 2) + '&ids=' + encodeURIComponent(selectedMsgs()) + (delegation() ? '&' + delegation() : ''));
                    oWnd.show();
                }
                function tlbMenu_ClientButtonClicking(sender, args) {
                    switch (args.get_item().get_value()) {
                        case 'new': args.set_cancel(true); window.location = 'fSendMessage.aspx' + (delegation() ? '?' + delegation() : ''); break;
                        case 'bc': args.set_cancel(true); window.open('SendBroadcast.aspx' + (delegation() ? '?' + delegation() : ''), 'broadcast'); break;
                        case 'fwd': args.set_cancel(true); openAction('fwd'); break;
                        case 'assign': args.set_cancel(true); openAction('assign'); break;
                        case 'printnet':
                            args.set_cancel(true);
                            var oWnd = $find('<%= winPrintNet.ClientID %>');
                            oWnd.setUrl('uPrintMsg.aspx?ids=' + encodeURIComponent(selectedMsgs()));
                            oWnd.show();
                            break;
                    }
                }
                // Opening a message marks it read ("1:messageID|userMsgID") and shows it in the viewer.
                function ShowMsgViewer(msgID, index, userMsgID, approvalReqID) {
                    if (userMsgID) ajax('1:' + msgID + '|' + userMsgID);
                    window.open('MessageViewer.aspx?id=' + msgID + '&folder=' + query('id') + (userMsgID ? '&umid=' + userMsgID : '') + (approvalReqID ? '&arid=' + approvalReqID : '')
                        + (delegation() ? '&' + delegation() : ''), 'viewer');
                }
                // A dialog or a page opened from here reports "notification;status;message"; the list is read again.
                function win_ClientClose(sender, args) { if (args.get_argument()) ajax(args.get_argument()); }
                function rebindGrd(msg, status) { ajax('notification;' + (status || 'ok') + ';' + msg); }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" OnClientButtonClicking="tlbMenu_ClientButtonClicking" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnFolderName" runat="server" Value="0" PostBack="false">
                    <ItemTemplate><asp:Label ID="lblFolder" runat="server" Font-Bold="true" /></ItemTemplate>
                </telerik:RadToolBarButton>
                <telerik:RadToolBarSplitButton ID="tlbbtnNew" runat="server" Text="New" Visible="false" EnableDefaultButton="false" meta:resourcekey="tlbbtnNewResource1">
                    <Buttons>
                        <telerik:RadToolBarButton runat="server" Value="new" Text="Message" PostBack="false" meta:resourcekey="tlbbtnNewMsgResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnBC" runat="server" Value="bc" Text="Broadcast" PostBack="false" Visible="false" meta:resourcekey="tlbbtnBCResource1" />
                    </Buttons>
                </telerik:RadToolBarSplitButton>
                <telerik:RadToolBarButton ID="tlbbtnNewSep" runat="server" IsSeparator="true" Visible="false" />
                <telerik:RadToolBarDropDown ID="tlbddlAction" runat="server" Text="Actions" meta:resourcekey="tlbddlActionResource1">
                    <Buttons>
                        <telerik:RadToolBarButton ID="tlbbtnMarkRead" runat="server" Value="121" Text="Mark as read" meta:resourcekey="tlbbtnMarkReadResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnMarkUnread" runat="server" Value="122" Text="Mark as unread" meta:resourcekey="tlbbtnMarkUnreadResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnSep0" runat="server" IsSeparator="true" />
                        <telerik:RadToolBarButton ID="tlbbtnMoveToTrash" runat="server" Value="100" Text="Move to trash" Visible="false" meta:resourcekey="tlbbtnMoveToTrashResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnDeleteMsg" runat="server" Value="101" Text="Delete" Visible="false" meta:resourcekey="tlbbtnDeleteMsgResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnDeletePermanent" runat="server" Value="102" Text="Delete permanently" Visible="false" meta:resourcekey="tlbbtnDeletePermanentResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnSep1" runat="server" IsSeparator="true" />
                        <telerik:RadToolBarButton ID="tlbbtnFwdUsr" runat="server" Value="fwd" Text="Forward to a user" PostBack="false" Visible="false" meta:resourcekey="tlbbtnFwdUsrResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnSep2" runat="server" IsSeparator="true" />
                        <telerik:RadToolBarButton ID="tlbbtnResendMsg" runat="server" Value="104" Text="Resend" Visible="false" meta:resourcekey="tlbbtnResendMsgResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnRetryFailDelivery" runat="server" Value="105" Text="Retry failed" Visible="false" meta:resourcekey="tlbbtnRetryFailDeliveryResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnCancelMsg" runat="server" Value="106" Text="Cancel" Visible="false" meta:resourcekey="tlbbtnCancelMsgResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnPauseMsg" runat="server" Value="107" Text="Pause" Visible="false" meta:resourcekey="tlbbtnPauseMsgResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnResumeMsg" runat="server" Value="108" Text="Resume" Visible="false" meta:resourcekey="tlbbtnResumeMsgResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnSep3" runat="server" IsSeparator="true" />
                        <telerik:RadToolBarButton ID="tlbbtnPrintLocal" runat="server" Value="109" Text="Print (download)" meta:resourcekey="tlbbtnPrintLocalResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnPrintNetwork" runat="server" Value="printnet" Text="Print on a network printer" PostBack="false" meta:resourcekey="tlbbtnPrintNetworkResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnSep4" runat="server" IsSeparator="true" />
                        <telerik:RadToolBarButton ID="tlbbtnAssignMsg" runat="server" Value="assign" Text="Assign" PostBack="false" Visible="false" meta:resourcekey="tlbbtnAssignMsgResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnApproveMsg" runat="server" Value="112" Text="Approve" Visible="false" meta:resourcekey="tlbbtnApproveMsgResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnDisapproveMsg" runat="server" Value="113" Text="Disapprove" Visible="false" meta:resourcekey="tlbbtnDisapproveMsgResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnSep5" runat="server" IsSeparator="true" />
                        <telerik:RadToolBarButton ID="tlbbtnRetryFailedNoti" runat="server" Value="114" Text="Retry failed notifications" meta:resourcekey="tlbbtnRetryFailedNotiResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnNotSpam" runat="server" Value="115" Text="Not spam" Visible="false" meta:resourcekey="tlbbtnNotSpamResource1" />
                    </Buttons>
                </telerik:RadToolBarDropDown>
                <telerik:RadToolBarDropDown ID="tlbbtnMove" runat="server" Text="Move to" meta:resourcekey="tlbbtnMoveResource1" />
                <telerik:RadToolBarButton ID="tlbbtnMoveSep" runat="server" IsSeparator="true" />
                <telerik:RadToolBarButton ID="tlbbtnRefresh" runat="server" Value="3" Text="Refresh" CausesValidation="false" meta:resourcekey="tlbbtnRefreshResource1" />
                <telerik:RadToolBarSplitButton ID="tlbbtnRefreshInt" runat="server" Text="Auto refresh" meta:resourcekey="tlbbtnRefreshIntResource1" />
                <telerik:RadToolBarButton ID="tlbbtnSearch" runat="server" Value="search" PostBack="false">
                    <ItemTemplate>
                        <telerik:RadTextBox ID="txtQSearch" runat="server" Width="180px" AutoPostBack="true" OnTextChanged="txtQSearch_TextChanged"
                            EmptyMessage="Search" meta:resourcekey="txtQSearchResource1" />
                    </ItemTemplate>
                </telerik:RadToolBarButton>
                <telerik:RadToolBarButton ID="tlbbtnFilter" runat="server" IsSeparator="true" Visible="false" />
                <telerik:RadToolBarSplitButton ID="tlbddlFilter" runat="server" Text="Show" Visible="false" EnableDefaultButton="false" meta:resourcekey="tlbddlFilterResource1">
                    <Buttons>
                        <telerik:RadToolBarButton ID="tlbbtnAwaitApproval" runat="server" Value="200" Text="Awaiting approval" meta:resourcekey="tlbbtnAwaitApprovalResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnAll" runat="server" Value="204" Text="All" meta:resourcekey="tlbbtnAllResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnApproved" runat="server" Value="201" Text="Approved" meta:resourcekey="tlbbtnApprovedResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnDisapproved" runat="server" Value="202" Text="Disapproved" meta:resourcekey="tlbbtnDisapprovedResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnCancel" runat="server" Value="203" Text="Cancelled" meta:resourcekey="tlbbtnCancelResource1" />
                    </Buttons>
                </telerik:RadToolBarSplitButton>
                <telerik:RadToolBarButton ID="tlbbtnFilterSep" runat="server" IsSeparator="true" Visible="false" />
                <telerik:RadToolBarButton ID="tlbbtnToMsgView" runat="server" Value="msgView" Text="Message view" PostBack="false" meta:resourcekey="tlbbtnToMsgViewResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <fx:FXGrid ID="grdMsg" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowCustomPaging="true" AllowSorting="true" AllowMultiRowSelection="true"
            OnNeedDataSource="grdMsg_NeedDataSource" OnItemDataBound="grdMsg_ItemDataBound" OnSortCommand="grdMsg_SortCommand">
            <MasterTableView DataKeyNames="xMessageID" AllowCustomSorting="true">
                <Columns>
                    <telerik:GridClientSelectColumn UniqueName="select" />
                    <telerik:GridImageColumn UniqueName="view" ImageUrl="../../Images/check3.png" AlternateText="View" />
                    <telerik:GridImageColumn UniqueName="print" ImageUrl="../../Images/check3.png" AlternateText="Printed" />
                    <telerik:GridImageColumn UniqueName="save" ImageUrl="../../Images/check3.png" AlternateText="Saved" />
                    <telerik:GridImageColumn UniqueName="notify" ImageUrl="../../Images/check3.png" AlternateText="Notified" />
                    <telerik:GridImageColumn UniqueName="forward" ImageUrl="../../Images/check3.png" AlternateText="Forwarded" />
                    <telerik:GridBoundColumn UniqueName="xMessageID" DataField="xMessageID" Display="false" />
                    <telerik:GridBoundColumn UniqueName="xUserMsgID" DataField="xUserMsgID" Display="false" />
                    <telerik:GridBoundColumn UniqueName="xApprovalReqID" DataField="xApprovalReqID" Display="false" />
                    <telerik:GridBoundColumn UniqueName="xIsRead" DataField="xIsRead" Display="false" />
                    <telerik:GridBoundColumn UniqueName="xIsPrinted" DataField="xIsPrinted" Display="false" />
                    <telerik:GridBoundColumn UniqueName="xIsSave" DataField="xIsSave" Display="false" />
                    <telerik:GridBoundColumn UniqueName="xIsForwarded" DataField="xIsForwarded" Display="false" />
                    <telerik:GridBoundColumn UniqueName="xWithNotification" DataField="xWithNotification" Display="false" />
                </Columns>
            </MasterTableView>
        </fx:FXGrid>
        <asp:Label ID="lblNoRecords" runat="server" Visible="false" />
        <asp:Panel ID="pnlTimer" runat="server">
            <asp:Timer ID="tmRefresh" runat="server" Enabled="false" OnTick="tmRefresh_Tick" />
        </asp:Panel>
        <telerik:RadWindowManager ID="winMgr" runat="server" />
        <telerik:RadWindow ID="winAction" runat="server" Modal="true" Width="600px" Height="450px" OnClientClose="win_ClientClose" Title="Messages" />
        <telerik:RadWindow ID="winPrintNet" runat="server" Modal="true" Width="600px" Height="400px" OnClientClose="win_ClientClose" Title="Print" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" OnAjaxRequest="ajxManager_AjaxRequest" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
