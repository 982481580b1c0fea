<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="search.aspx.cs" Inherits="SelreLio.Outlook.search" %>
<%@ Register TagPrefix="uc" TagName="FXCLabel" Src="~/FXCLabel.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Search messages</title>
</head>
<body>
    <%-- The criteria: the page reads them from its query string (dates in the user's culture). --%>
    <form id="frmCriteria" method="get" action="search.aspx">
        <table>
            <tr><td>User name</td><td><input type="text" name="usn" /></td><td><label><input type="checkbox" name="chkusn" value="true" />Exact</label></td></tr>
            <tr><td>Message number</td><td><input type="text" name="msgno" /></td><td><label><input type="checkbox" name="chkmsgno" value="true" />Exact</label></td></tr>
            <tr><td>Tracking value</td><td><input type="text" name="msgtrackvalue" /></td><td><label><input type="checkbox" name="chkmsgtrackvalue" value="true" />Exact</label></td></tr>
            <tr><td>Recipient name</td><td><input type="text" name="recpname" /></td><td><label><input type="checkbox" name="chkrecpname" value="true" />Exact</label></td></tr>
            <tr><td>Fax number</td><td><input type="text" name="faxno" /></td><td><label><input type="checkbox" name="chkfaxno" value="true" />Exact</label></td></tr>
            <tr><td>E-mail</td><td><input type="text" name="email" /></td><td><label><input type="checkbox" name="chkemail" value="true" />Exact</label></td></tr>
            <tr><td>Sender</td><td><input type="text" name="csid" /></td><td><label><input type="checkbox" name="chkcsid" value="true" />Exact</label></td></tr>
            <tr><td>Subject</td><td><input type="text" name="subj" /></td><td><label><input type="checkbox" name="chksubj" value="true" />Exact</label></td></tr>
            <tr><td>Routing information</td><td><input type="text" name="ri" /></td><td><label><input type="checkbox" name="chkri" value="true" />Exact</label></td></tr>
            <tr><td>From</td><td colspan="2"><input type="text" name="frmdate" /></td></tr>
            <tr><td>To</td><td colspan="2"><input type="text" name="todate" /></td></tr>
            <tr><td>Search in</td><td colspan="2"><select name="dmn"><option value="0">My messages</option><option value="1">My domains' messages</option></select></td></tr>
            <tr><td>Type</td><td colspan="2"><select name="type"><option value="NONE">Any</option><option value="OUTBOUND">Outbound</option><option value="INBOUND">Inbound</option></select></td></tr>
            <tr><td>Failed</td><td colspan="2"><select name="fail"><option value="BOTH">Any</option><option value="YES">Yes</option><option value="NO">No</option></select></td></tr>
            <tr><td>Held</td><td colspan="2"><select name="held"><option value="BOTH">Any</option><option value="YES">Yes</option><option value="NO">No</option></select></td></tr>
            <tr><td>Printed</td><td colspan="2"><select name="print"><option value="BOTH">Any</option><option value="YES">Yes</option><option value="NO">No</option></select></td></tr>
            <tr><td>Saved</td><td colspan="2"><select name="save"><option value="BOTH">Any</option><option value="YES">Yes</option><option value="NO">No</option></select></td></tr>
        </table>
        <input type="submit" value="Search" />
    </form>
    <script type="text/javascript">
        new URLSearchParams(window.location.search).forEach(function (v, k) {
            var f = document.forms.frmCriteria.elements[k];
            if (f) { if (f.type == 'checkbox') f.checked = v == 'true'; else f.value = v; }
        });
    </script>
    <form id="frmUsrSearch" runat="server">
        <asp:ScriptManager ID="AspScriptManager" runat="server" />
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                function ShowWin(msgID, userMsgID) { var w = $find('<%= winViewer.ClientID %>'); w.setUrl('MessageViewer.aspx?ID=' + msgID + '&umid=' + userMsgID); w.show(); }
                function selectedMsgs() {
                    var ids = [];
                    document.querySelectorAll('#<%= grdSearch.ClientID %> input.rgSelect:checked').forEach(function (c) {
                        var keys = JSON.parse(c.closest('tr').getAttribute('data-keys') || '{}');
                        ids.push(keys.xMessageID + '|' + keys.xUserMsgID);
                    });
                    return ids.join(',');
                }
                function tlbMenu_ClientButtonClicking(sender, args) {
                    var v = args.get_item().get_value();
                    if (v == 'fwd' || v == '110') {
                        args.set_cancel(true);
                        var oWnd = $find('<%= winAction.ClientID %>');
                        oWnd.setUrl('../User/Messages/MessageAction.aspx?at=' + (v == 'fwd' ? 2 : 1) + '&ids=' + encodeURIComponent(selectedMsgs()));
                        oWnd.show();
                    }
                }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadWindowManager ID="winMgr" runat="server" />
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" OnClientButtonClicking="tlbMenu_ClientButtonClicking" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="btnMoveToTrash" runat="server" Value="100" Text="Move to trash" meta:resourcekey="btnMoveToTrashResource1" />
                <telerik:RadToolBarButton ID="tlbbtnDelPerm" runat="server" Value="102" Text="Delete permanently" meta:resourcekey="tlbbtnDelPermResource1" />
                <telerik:RadToolBarButton ID="tlbSep1" runat="server" IsSeparator="true" />
                <telerik:RadToolBarButton ID="tlbbtnFwdToUsr" runat="server" Value="fwd" Text="Forward to a user" PostBack="false" meta:resourcekey="tlbbtnFwdToUsrResource1" />
                <telerik:RadToolBarButton ID="tlbbtnResendMsg" runat="server" Value="104" Text="Resend" meta:resourcekey="tlbbtnResendMsgResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRetryFailDelv" runat="server" Value="105" Text="Retry failed" meta:resourcekey="tlbbtnRetryFailDelvResource1" />
                <telerik:RadToolBarButton ID="tlbSep2" runat="server" IsSeparator="true" />
                <telerik:RadToolBarButton ID="tlbbtnCancelMsg" runat="server" Value="106" Text="Cancel" meta:resourcekey="tlbbtnCancelMsgResource1" />
                <telerik:RadToolBarButton ID="tlbbtnPauseMsg" runat="server" Value="107" Text="Pause" meta:resourcekey="tlbbtnPauseMsgResource1" />
                <telerik:RadToolBarButton ID="tlbbtnResumeMsg" runat="server" Value="108" Text="Resume" meta:resourcekey="tlbbtnResumeMsgResource1" />
                <telerik:RadToolBarButton ID="tlbSep3" runat="server" IsSeparator="true" />
                <telerik:RadToolBarButton ID="tlbbtnAssignMsg" runat="server" Value="110" Text="Assign" PostBack="false" meta:resourcekey="tlbbtnAssignMsgResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRefresh" runat="server" Value="3" Text="Refresh" meta:resourcekey="tlbbtnRefreshResource1" />
                <telerik:RadToolBarSplitButton ID="tlbbtnRefreshInt" runat="server" Text="Auto refresh" meta:resourcekey="tlbbtnRefreshIntResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCLabel ID="labeling" runat="server" />
        <fx:FXGrid ID="grdSearch" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowCustomPaging="true" AllowSorting="true" AllowMultiRowSelection="true"
            OnNeedDataSource="grdSearch_NeedDataSource" OnItemDataBound="grdSearch_ItemDataBound" OnSortCommand="grdSearch_SortCommand">
            <MasterTableView DataKeyNames="xMessageID,xUserMsgID" ClientDataKeyNames="xMessageID,xUserMsgID" AllowCustomSorting="true">
                <Columns>
                    <telerik:GridClientSelectColumn UniqueName="select" />
                    <telerik:GridImageColumn UniqueName="view" ImageUrl="../Images/check3.png" AlternateText="View" />
                    <telerik:GridBoundColumn UniqueName="xMessageID" DataField="xMessageID" Display="false" />
                    <telerik:GridBoundColumn UniqueName="xUserMsgID" DataField="xUserMsgID" Display="false" />
                    <telerik:GridBoundColumn UniqueName="xCrDate" DataField="xCrDate" SortExpression="xCrDate" HeaderText="Date" meta:resourcekey="xCrDateResource1" />
                    <telerik:GridBoundColumn UniqueName="xMsgNo" DataField="xMsgNo" SortExpression="xMsgNo" HeaderText="Number" meta:resourcekey="xMsgNoResource1" />
                    <telerik:GridBoundColumn UniqueName="xUserName" DataField="xUserName" HeaderText="User" meta:resourcekey="xUserNameResource1" />
                    <telerik:GridBoundColumn UniqueName="xMsgType" DataField="xMsgType" HeaderText="Type" meta:resourcekey="xMsgTypeResource1" />
                    <telerik:GridBoundColumn UniqueName="xSenderName" DataField="xSenderName" SortExpression="xSenderName" HeaderText="Sender" meta:resourcekey="xSenderNameResource1" />
                    <telerik:GridBoundColumn UniqueName="xRecpList" DataField="xRecpList" SortExpression="xRecpList" HeaderText="Recipients" meta:resourcekey="xRecpListResource1" />
                    <telerik:GridBoundColumn UniqueName="xSubject" DataField="xSubject" SortExpression="xSubject" HeaderText="Subject" meta:resourcekey="xSubjectResource1" />
                    <telerik:GridBoundColumn UniqueName="xPageCount" DataField="xPageCount" SortExpression="xPageCount" HeaderText="Pages" meta:resourcekey="xPageCountResource1" />
                    <telerik:GridBoundColumn UniqueName="xMsgStatus" DataField="xMsgStatus" SortExpression="xMsgStatus" HeaderText="Status" meta:resourcekey="xMsgStatusResource1" />
                </Columns>
            </MasterTableView>
        </fx:FXGrid>
        <asp:Panel ID="pnlTimer" runat="server">
            <asp:Timer ID="tmRefresh" runat="server" Enabled="false" OnTick="tmRefresh_Tick" />
        </asp:Panel>
        <telerik:RadWindow ID="winAction" runat="server" Modal="true" Width="600px" Height="450px" Title="Messages" />
        <telerik:RadWindow ID="winViewer" runat="server" Width="900px" Height="650px" Title="Message" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
