<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WELSARIX_Web_Admin_Utilities_SearchForm.aspx.cs" Inherits="SelreLio.Admin.Utilities.Admin_Utilities_SearchForm" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Message search</title>
</head>
<body>
    <form id="frmSrchFrm" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                function showWin(msgID, userMsgID) { window.open('../../User/Messages/MessageViewer.aspx?ID=' + msgID + '&umid=' + userMsgID, 'viewer'); }
                // hfBasic: 1 the basic criteria only, 0 with the advanced ones.
                function advanced(show) {
                    document.getElementById('<%= hfBasic.ClientID %>').value = show ? '0' : '1';
                    document.getElementById('advanced').style.display = show ? '' : 'none';
                }
                function btnAdvSrchShow_Clicked() { advanced(true); }
                function btnAdvSrchHide_Clicked() { advanced(false); }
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
                    if (v == '613' || v == '621') {
                        args.set_cancel(true);
                        var oWnd = $find('<%= winAction.ClientID %>');
                        oWnd.setUrl('Admin_Utilities_MessageAction.aspx?at=' + (v == '621' ? 1 : 2) + '&ids=' + encodeURIComponent(selectedMsgs()));
                        oWnd.show();
                    }
                }
                // The action dialog reports "notification;status;message" when it closes.
                function winAction_ClientClose(sender, args) { if (args.get_argument()) $find('<%= ajxManager.ClientID %>').ajaxRequest(args.get_argument()); }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" OnClientButtonClicking="tlbMenu_ClientButtonClicking" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnSearch" runat="server" Value="3" Text="New search" meta:resourcekey="tlbbtnSearchResource1" />
                <telerik:RadToolBarDropDown ID="tlbddlActions" runat="server" Text="Actions" meta:resourcekey="tlbddlActionsResource1">
                    <Buttons>
                        <telerik:RadToolBarButton ID="tlbbtnRemove" runat="server" Value="611" Text="Move to trash" meta:resourcekey="tlbbtnRemoveResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnRemovePmt" runat="server" Value="612" Text="Delete permanently" meta:resourcekey="tlbbtnRemovePmtResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnFwdUsr" runat="server" Value="613" Text="Forward to a user" PostBack="false" meta:resourcekey="tlbbtnFwdUsrResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnCnlMsg" runat="server" Value="616" Text="Cancel" meta:resourcekey="tlbbtnCnlMsgResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnPsMsg" runat="server" Value="617" Text="Pause" meta:resourcekey="tlbbtnPsMsgResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnRsmMsg" runat="server" Value="618" Text="Resume" meta:resourcekey="tlbbtnRsmMsgResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnReSndMsg" runat="server" Value="614" Text="Resend" meta:resourcekey="tlbbtnReSndMsgResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnRtryFDel" runat="server" Value="615" Text="Retry failed" meta:resourcekey="tlbbtnRtryFDelResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnRetryFailedNoti" runat="server" Value="619" Text="Retry failed notifications" meta:resourcekey="tlbbtnRetryFailedNotiResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnApprvMsg" runat="server" Value="0" Text="Approve" Visible="false" meta:resourcekey="tlbbtnApprvMsgResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnDisApprvMsg" runat="server" Value="0" Text="Disapprove" Visible="false" meta:resourcekey="tlbbtnDisApprvMsgResource1" />
                        <telerik:RadToolBarButton ID="tlbbtnAssgnMsg" runat="server" Value="621" Text="Assign" PostBack="false" meta:resourcekey="tlbbtnAssgnMsgResource1" />
                    </Buttons>
                </telerik:RadToolBarDropDown>
                <telerik:RadToolBarButton ID="tlbbtnRefresh" runat="server" Value="0" Text="Search" meta:resourcekey="tlbbtnRefreshResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Panel ID="pnlSearch" runat="server">
            <table>
                <tr><td><asp:Label ID="lblContent" runat="server" Text="Text of the pages" meta:resourcekey="lblContentResource1" /></td><td colspan="2"><telerik:RadTextBox ID="txtContent" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblMsgUser" runat="server" Text="User" meta:resourcekey="lblMsgUserResource1" /></td><td><telerik:RadTextBox ID="txtMsgUser" runat="server" /></td><td><asp:CheckBox ID="chkMsgUser" runat="server" Text="Exact" meta:resourcekey="chkMsgUserResource1" /></td></tr>
                <tr><td><asp:Label ID="lblMsgNum" runat="server" Text="Message number" meta:resourcekey="lblMsgNumResource1" /></td><td><telerik:RadTextBox ID="txtMsgNum" runat="server" /></td><td><asp:CheckBox ID="chkMsgNum" runat="server" Text="Exact" meta:resourcekey="chkMsgNumResource1" /></td></tr>
                <tr><td><asp:Label ID="lblMsgTrack" runat="server" Text="Tracking value" meta:resourcekey="lblMsgTrackResource1" /></td><td><telerik:RadTextBox ID="txtMsgTrack" runat="server" /></td><td><asp:CheckBox ID="chkMsgTrack" runat="server" Text="Exact" meta:resourcekey="chkMsgTrackResource1" /></td></tr>
                <tr><td><asp:Label ID="lblMsgFaxNum" runat="server" Text="Fax number" meta:resourcekey="lblMsgFaxNumResource1" /></td><td><telerik:RadTextBox ID="txtMsgFaxNum" runat="server" /></td><td><asp:CheckBox ID="chkMsgFaxNum" runat="server" Text="Exact" meta:resourcekey="chkMsgFaxNumResource1" /></td></tr>
                <tr><td><asp:Label ID="lblMsgSub" runat="server" Text="Subject" meta:resourcekey="lblMsgSubResource1" /></td><td><telerik:RadTextBox ID="txtMsgSub" runat="server" /></td><td><asp:CheckBox ID="chkMsgSub" runat="server" Text="Exact" meta:resourcekey="chkMsgSubResource1" /></td></tr>
            </table>
            <telerik:RadButton ID="btnAdvSrchShow" runat="server" Text="Advanced search" AutoPostBack="false" OnClientClicked="btnAdvSrchShow_Clicked" meta:resourcekey="btnAdvSrchShowResource1" />
            <telerik:RadButton ID="btnAdvSrchHide" runat="server" Text="Basic search" AutoPostBack="false" OnClientClicked="btnAdvSrchHide_Clicked" meta:resourcekey="btnAdvSrchHideResource1" />
            <asp:Label ID="lblAdvSrch" runat="server" Font-Bold="true" Text="Advanced search" meta:resourcekey="lblAdvSrchResource1" />
            <table id="advanced" style="display: none">
                <tr><td><asp:Label ID="lblMsgDmn" runat="server" Text="Domain" meta:resourcekey="lblMsgDmnResource1" /></td><td colspan="2">
                    <telerik:RadComboBox ID="ddlDomain" runat="server" Width="250px">
                        <ItemTemplate><telerik:RadTreeView ID="tvDomain" runat="server" /></ItemTemplate>
                        <Items><telerik:RadComboBoxItem Text="" /></Items>
                    </telerik:RadComboBox></td></tr>
                <tr><td><asp:Label ID="lblMsgSubDmn" runat="server" Text="Sub-domains" meta:resourcekey="lblMsgSubDmnResource1" /></td><td colspan="2"><telerik:RadComboBox ID="ddlMsgSubDmn" runat="server"><Items><telerik:RadComboBoxItem Value="1" Text="Included" /><telerik:RadComboBoxItem Value="0" Text="Not included" /></Items></telerik:RadComboBox></td></tr>
                <tr><td><asp:Label ID="lblFrom" runat="server" Text="From" meta:resourcekey="lblFromResource1" /></td><td colspan="2"><telerik:RadDateTimePicker ID="dtpFrom" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblTo" runat="server" Text="To" meta:resourcekey="lblToResource1" /></td><td colspan="2"><telerik:RadDateTimePicker ID="dtpTo" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblMsgDeliveredTo" runat="server" Text="Recipient name" meta:resourcekey="lblMsgDeliveredToResource1" /></td><td><telerik:RadTextBox ID="txtMsgRecp" runat="server" /></td><td><asp:CheckBox ID="chkMsgRecp" runat="server" Text="Exact" meta:resourcekey="chkMsgRecpResource1" /></td></tr>
                <tr><td><asp:Label ID="lblMsgEml" runat="server" Text="E-mail" meta:resourcekey="lblMsgEmlResource1" /></td><td><telerik:RadTextBox ID="txtMsgEml" runat="server" /></td><td><asp:CheckBox ID="chkMsgEml" runat="server" Text="Exact" meta:resourcekey="chkMsgEmlResource1" /></td></tr>
                <tr><td><asp:Label ID="lblMsgCsid" runat="server" Text="Sender" meta:resourcekey="lblMsgCsidResource1" /></td><td><telerik:RadTextBox ID="txtMsgCsid" runat="server" /></td><td><asp:CheckBox ID="chkMsgCsid" runat="server" Text="Exact" meta:resourcekey="chkMsgCsidResource1" /></td></tr>
                <tr><td><asp:Label ID="lblMsgRoutingInfo" runat="server" Text="Routing information" meta:resourcekey="lblMsgRoutingInfoResource1" /></td><td><telerik:RadTextBox ID="txtMsgRoutingInfo" runat="server" /></td><td><asp:CheckBox ID="chkMsgRoutingInfo" runat="server" Text="Exact" meta:resourcekey="chkMsgRoutingInfoResource1" /></td></tr>
                <tr><td><asp:Label ID="lblMsgState" runat="server" Text="Status" meta:resourcekey="lblMsgStateResource1" /></td><td colspan="2"><telerik:RadComboBox ID="ddlMsgState" runat="server"><Items><telerik:RadComboBoxItem Value="" Text="Any" /><telerik:RadComboBoxItem Value="0" Text="Completed" /><telerik:RadComboBoxItem Value="1" Text="Failed" /><telerik:RadComboBoxItem Value="5" Text="In queue" /><telerik:RadComboBoxItem Value="6" Text="In schedule" /><telerik:RadComboBoxItem Value="7" Text="Sending" /><telerik:RadComboBoxItem Value="10" Text="Awaiting approval" /><telerik:RadComboBoxItem Value="12" Text="Disapproved" /><telerik:RadComboBoxItem Value="15" Text="Cancelled" /><telerik:RadComboBoxItem Value="19" Text="On hold" /><telerik:RadComboBoxItem Value="23" Text="Paused" /></Items></telerik:RadComboBox></td></tr>
                <tr><td><asp:Label ID="lblMsgType" runat="server" Text="Type" meta:resourcekey="lblMsgTypeResource1" /></td><td colspan="2"><telerik:RadComboBox ID="ddlMsgType" runat="server"><Items><telerik:RadComboBoxItem Value="NONE" Text="Any" /><telerik:RadComboBoxItem Value="OUTBOUND" Text="Outbound" /><telerik:RadComboBoxItem Value="INBOUND" Text="Inbound" /></Items></telerik:RadComboBox></td></tr>
                <tr><td><asp:Label ID="lblMsgFailed" runat="server" Text="Failed" meta:resourcekey="lblMsgFailedResource1" /></td><td colspan="2"><telerik:RadComboBox ID="ddlMsgFailed" runat="server"><Items><telerik:RadComboBoxItem Value="BOTH" Text="Any" /><telerik:RadComboBoxItem Value="YES" Text="Yes" /><telerik:RadComboBoxItem Value="NO" Text="No" /></Items></telerik:RadComboBox></td></tr>
                <tr><td><asp:Label ID="lblMsgHeld" runat="server" Text="Held" meta:resourcekey="lblMsgHeldResource1" /></td><td colspan="2"><telerik:RadComboBox ID="ddlMsgHeld" runat="server"><Items><telerik:RadComboBoxItem Value="BOTH" Text="Any" /><telerik:RadComboBoxItem Value="YES" Text="Yes" /><telerik:RadComboBoxItem Value="NO" Text="No" /></Items></telerik:RadComboBox></td></tr>
                <tr><td><asp:Label ID="lblSave" runat="server" Text="Saved" meta:resourcekey="lblSaveResource1" /></td><td colspan="2"><telerik:RadComboBox ID="ddlMsgSave" runat="server"><Items><telerik:RadComboBoxItem Value="BOTH" Text="Any" /><telerik:RadComboBoxItem Value="YES" Text="Yes" /><telerik:RadComboBoxItem Value="NO" Text="No" /></Items></telerik:RadComboBox></td></tr>
                <tr><td><asp:Label ID="lblPrint" runat="server" Text="Printed" meta:resourcekey="lblPrintResource1" /></td><td colspan="2"><telerik:RadComboBox ID="ddlMsgPrint" runat="server"><Items><telerik:RadComboBoxItem Value="BOTH" Text="Any" /><telerik:RadComboBoxItem Value="YES" Text="Yes" /><telerik:RadComboBoxItem Value="NO" Text="No" /></Items></telerik:RadComboBox></td></tr>
            </table>
        </asp:Panel>
        <fx:FXGrid ID="grdSearch" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowCustomPaging="true" AllowSorting="true" AllowMultiRowSelection="true"
            OnNeedDataSource="grdSearch_NeedDataSource" OnItemDataBound="grdSearch_ItemDataBound" OnSortCommand="grdSearch_SortCommand">
            <MasterTableView DataKeyNames="xMessageID,xUserMsgID" ClientDataKeyNames="xMessageID,xUserMsgID" AllowCustomSorting="true">
                <Columns>
                    <telerik:GridClientSelectColumn UniqueName="select" />
                    <telerik:GridImageColumn UniqueName="view" ImageUrl="../../Images/check3.png" AlternateText="View" />
                    <telerik:GridBoundColumn UniqueName="xMessageID" DataField="xMessageID" Display="false" />
                    <telerik:GridBoundColumn UniqueName="xUserMsgID" DataField="xUserMsgID" Display="false" />
                    <telerik:GridBoundColumn UniqueName="xCrDate" DataField="xCrDate" SortExpression="xCrDate" HeaderText="Date" meta:resourcekey="xCrDateResource1" />
                    <telerik:GridBoundColumn UniqueName="xMsgNo" DataField="xMsgNo" SortExpression="xMsgNo" HeaderText="Number" meta:resourcekey="xMsgNoResource1" />
                    <telerik:GridBoundColumn UniqueName="xUserName" DataField="xUserName" SortExpression="xUserName" HeaderText="User" meta:resourcekey="xUserNameResource1" />
                    <telerik:GridBoundColumn UniqueName="xMsgType" DataField="xMsgType" SortExpression="xMsgType" HeaderText="Type" meta:resourcekey="xMsgTypeResource1" />
                    <telerik:GridBoundColumn UniqueName="xSenderName" DataField="xSenderName" SortExpression="xSenderName" HeaderText="Sender" meta:resourcekey="xSenderNameResource1" />
                    <telerik:GridBoundColumn UniqueName="xRecpList" DataField="xRecpList" SortExpression="xRecpList" HeaderText="Recipients" meta:resourcekey="xRecpListResource1" />
                    <telerik:GridBoundColumn UniqueName="xSubject" DataField="xSubject" SortExpression="xSubject" HeaderText="Subject" meta:resourcekey="xSubjectResource1" />
                    <telerik:GridBoundColumn UniqueName="xPageCount" DataField="xPageCount" SortExpression="xPageCount" HeaderText="Pages" meta:resourcekey="xPageCountResource1" />
                    <telerik:GridBoundColumn UniqueName="xMsgStatus" DataField="xMsgStatus" SortExpression="xMsgStatus" HeaderText="Status" meta:resourcekey="xMsgStatusResource1" />
                </Columns>
            </MasterTableView>
        </fx:FXGrid>
        <asp:HiddenField ID="hfBasic" runat="server" Value="1" />
        <telerik:RadWindow ID="winAction" runat="server" Modal="true" Width="600px" Height="450px" OnClientClose="winAction_ClientClose" Title="Messages" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" OnAjaxRequest="ajxManager_AjaxRequest" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server" />
    </form>
    <script type="text/javascript">if (document.getElementById('<%= hfBasic.ClientID %>').value == '0') advanced(true);</script>
</body>
</html>
