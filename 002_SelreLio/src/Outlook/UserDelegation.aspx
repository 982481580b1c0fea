<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserDelegation.aspx.cs" Inherits="SelreLio.Outlook.User_Settings_Delegation" %>
<%@ Register TagPrefix="uc" TagName="FXCLabel" Src="~/FXCLabel.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Delegation</title>
</head>
<body>
    <form id="frmUsrDelg" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                // Opens the delegation profile dialog: an empty id creates a new profile, otherwise the profile is edited.
                function showDelgWin(id, type) {
                    var url = '../Common/Dialog/DelegationProfile.aspx';
                    if (id) url += '?id=' + id;
                    var oWnd = $find('<%= DelegationProfileDialog.ClientID %>');
                    oWnd.setUrl(url);
                    oWnd.show();
                }
                function tlbMenu_ClientButtonClicking(sender, args) {
                    if (args.get_item().get_value() == '1') {
                        args.set_cancel(true);
                        showDelgWin('', 0);
                    }
                }
                // This page has no ajax request handler: the list is refreshed through the Refresh button (value 3).
                function refreshGrdDelg() {
                    $find('<%= tlbMenu.ClientID %>').findItemByValue('3').click();
                }
                function DelegationProfileDialog_ClientClose(sender, args) {
                    refreshGrdDelg();
                }
                // Called by the profile dialog (window.opener.rebindGrdDelg) after a save.
                function rebindGrdDelg(msg, status) {
                    refreshGrdDelg();
                }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" OnClientButtonClicking="tlbMenu_ClientButtonClicking" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnNew" Value="1" runat="server" Text="New" CausesValidation="false" meta:resourcekey="tlbbtnNewResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRemove" Value="8" runat="server" Text="Delete" CausesValidation="false" meta:resourcekey="tlbbtnRemoveResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRefresh" Value="3" runat="server" Text="Refresh" CausesValidation="false" meta:resourcekey="tlbbtnRefreshResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCLabel ID="labeling" runat="server" />
        <fx:FXGrid ID="grdDelg" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowMultiRowSelection="true"
            OnNeedDataSource="grdDelg_NeedDataSource" OnItemDataBound="grdDelg_ItemDataBound">
            <MasterTableView DataKeyNames="xProfileID">
                <Columns>
                    <telerik:GridClientSelectColumn UniqueName="select" />
                    <telerik:GridImageColumn UniqueName="edit" AlternateText="Edit" HeaderText="Edit" />
                    <telerik:GridImageColumn UniqueName="remove" AlternateText="Remove" HeaderText="Remove" />
                    <telerik:GridBoundColumn UniqueName="xProfileID" DataField="xProfileID" HeaderText="ID" Display="false" />
                    <telerik:GridBoundColumn UniqueName="xProfileName" DataField="xProfileName" HeaderText="Name" />
                    <telerik:GridBoundColumn UniqueName="xDescription" DataField="xDescription" HeaderText="Description" />
                    <telerik:GridBoundColumn UniqueName="xDelegateeCount" DataField="xDelegateeCount" HeaderText="Delegates" />
                    <telerik:GridBoundColumn UniqueName="xSend" DataField="xSend" Display="false" />
                    <telerik:GridBoundColumn UniqueName="xMoveToTrash" DataField="xMoveToTrash" Display="false" />
                    <telerik:GridBoundColumn UniqueName="xForwardToUser" DataField="xForwardToUser" Display="false" />
                    <telerik:GridBoundColumn UniqueName="xForwardToFax" DataField="xForwardToFax" Display="false" />
                    <telerik:GridBoundColumn UniqueName="xPrint" DataField="xPrint" Display="false" />
                    <telerik:GridBoundColumn UniqueName="xResendMsg" DataField="xResendMsg" Display="false" />
                    <telerik:GridBoundColumn UniqueName="xRetryFailed" DataField="xRetryFailed" Display="false" />
                    <telerik:GridBoundColumn UniqueName="xAssign" DataField="xAssign" Display="false" />
                    <telerik:GridBoundColumn UniqueName="xDelete" DataField="xDelete" Display="false" />
                    <telerik:GridBoundColumn UniqueName="xApproval" DataField="xApproval" Display="false" />
                    <telerik:GridBoundColumn UniqueName="xTracking" DataField="xTracking" Display="false" />
                    <telerik:GridImageColumn UniqueName="colSend" AlternateText="Send" HeaderText="Send" />
                    <telerik:GridImageColumn UniqueName="colMtt" AlternateText="Move to trash" HeaderText="Move to trash" />
                    <telerik:GridImageColumn UniqueName="colFwdUsr" AlternateText="Forward to user" HeaderText="Forward to user" />
                    <telerik:GridImageColumn UniqueName="colFwdFx" AlternateText="Forward to fax" HeaderText="Forward to fax" />
                    <telerik:GridImageColumn UniqueName="colPrint" AlternateText="Print" HeaderText="Print" />
                    <telerik:GridImageColumn UniqueName="colResend" AlternateText="Resend" HeaderText="Resend" />
                    <telerik:GridImageColumn UniqueName="colRetry" AlternateText="Retry failed" HeaderText="Retry failed" />
                    <telerik:GridImageColumn UniqueName="colAssign" AlternateText="Assign" HeaderText="Assign" />
                    <telerik:GridImageColumn UniqueName="colDelete" AlternateText="Delete" HeaderText="Delete" />
                    <telerik:GridImageColumn UniqueName="colApproval" AlternateText="Approval" HeaderText="Approval" />
                    <telerik:GridImageColumn UniqueName="colTracking" AlternateText="Tracking" HeaderText="Tracking" />
                </Columns>
            </MasterTableView>
        </fx:FXGrid>
        <telerik:RadWindowManager ID="WindowManager" runat="server">
            <Windows>
                <telerik:RadWindow ID="DelegationProfileDialog" runat="server" Modal="true" Width="750px" Height="600px"
                    OnClientClose="DelegationProfileDialog_ClientClose" Title="Delegation profile" />
            </Windows>
        </telerik:RadWindowManager>
        <telerik:RadWindowManager ID="winMgr" runat="server">
            <Windows>
                <telerik:RadWindow ID="winDelg" runat="server" Modal="true" Width="750px" Height="600px"
                    OnClientClose="DelegationProfileDialog_ClientClose" Title="Delegation profile" />
            </Windows>
        </telerik:RadWindowManager>
        <telerik:RadAjaxManager ID="ajxManager" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
