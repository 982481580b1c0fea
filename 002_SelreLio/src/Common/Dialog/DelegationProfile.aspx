<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DelegationProfile.aspx.cs" Inherits="SelreLio.Common.Dialog.DelegationProfile" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Delegation profile</title>
</head>
<body>
    <form id="frmDelgProfile" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadScriptBlock runat="server">
            <script type="text/javascript">
                function GetRadWindow() {
                    var oWindow = null;
                    if (window.radWindow) oWindow = window.radWindow;
                    else if (window.frameElement && window.frameElement.radWindow) oWindow = window.frameElement.radWindow;
                    return oWindow;
                }
                function queryValue(name) {
                    var m = new RegExp('[?&]' + name + '=([^&#]*)', 'i').exec(window.location.search);
                    return m ? decodeURIComponent(m[1]) : null;
                }
                // Called by the page after a save: shows the result here and reloads the delegate list.
                function rebindGrd(msg, status) {
                    $find('<%= ajxManager.ClientID %>').ajaxRequest('notification;' + status + ';' + msg);
                }
                // Called by the page after "Save and close": returns "notification;status;message" to the opener.
                function closeWin(msg, status) {
                    var oWnd = GetRadWindow();
                    if (oWnd) {
                        oWnd.close('notification;' + status + ';' + msg);
                    }
                    else {
                        // Opened as a browser popup rather than in a RadWindow.
                        if (window.opener && window.opener.rebindGrdDelg) window.opener.rebindGrdDelg(msg, status);
                        window.close();
                    }
                }
                // Opens the delegate picker for the saved profile (admin mode passes the profile owner on).
                function showDelegateeWin() {
                    var url = 'Delegatee.aspx?id=' + document.getElementById('<%= hfProfileID.ClientID %>').value;
                    if (queryValue('a') !== null) url += '&a=1&uid=' + encodeURIComponent(queryValue('uid') || '');
                    var oWnd = radopen(url, 'winDelegatee');
                    oWnd.setSize(650, 550);
                    oWnd.set_title('Delegates');
                    oWnd.remove_close(winDelegatee_ClientClose);
                    oWnd.add_close(winDelegatee_ClientClose);
                }
                // The picker returns "notification;status;message"; closing it without a result still reloads the list.
                function winDelegatee_ClientClose(sender, args) {
                    var arg = args.get_argument();
                    $find('<%= ajxManager.ClientID %>').ajaxRequest(arg ? arg : 'notification;ok;');
                }
                function tlbMenu_ClientButtonClicking(sender, args) {
                    if (args.get_item().get_value() == '4') {
                        args.set_cancel(true);
                        showDelegateeWin();
                    }
                }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" OnClientButtonClicking="tlbMenu_ClientButtonClicking" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnSave" Value="1" runat="server" Text="Save" meta:resourcekey="tlbbtnSaveResource1" />
                <telerik:RadToolBarButton ID="tlbbtnSaveNClose" Value="2" runat="server" Text="Save and close" Visible="false" meta:resourcekey="tlbbtnSaveNCloseResource1" />
                <telerik:RadToolBarButton ID="s1" runat="server" IsSeparator="true" Visible="false" />
                <telerik:RadToolBarButton ID="btnAddDelg" Value="4" runat="server" Text="Add delegatees" CausesValidation="false" PostBack="false" Visible="false" meta:resourcekey="btnAddDelgResource1" />
                <telerik:RadToolBarButton Value="3" runat="server" Text="Reset" CausesValidation="false" meta:resourcekey="tlbbtnResetResource1" />
            </Items>
        </telerik:RadToolBar>
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:HiddenField ID="hfProfileID" runat="server" />
        <table>
            <tr>
                <td><asp:Label runat="server" Text="Name:" meta:resourcekey="lblNameResource1" /></td>
                <td>
                    <telerik:RadTextBox ID="txtName" runat="server" Width="250px" MaxLength="128" />
                    <asp:RequiredFieldValidator runat="server" ControlToValidate="txtName" Display="Dynamic" ForeColor="Red"
                        ErrorMessage="Enter the profile name." meta:resourcekey="rfvNameResource1" />
                </td>
            </tr>
            <tr>
                <td><asp:Label runat="server" Text="Description:" meta:resourcekey="lblDescResource1" /></td>
                <td><telerik:RadTextBox ID="txtDesc" runat="server" Width="250px" MaxLength="512" /></td>
            </tr>
            <tr>
                <td colspan="2"><asp:Label runat="server" Font-Bold="true" Text="Permissions of the delegates" meta:resourcekey="lblPermResource1" /></td>
            </tr>
            <tr>
                <td><asp:Label runat="server" Text="Send:" meta:resourcekey="lblSendResource1" /></td>
                <td>
                    <telerik:RadComboBox ID="ddlSend" runat="server" Width="120px">
                        <Items>
                            <telerik:RadComboBoxItem Value="0" Text="No" />
                            <telerik:RadComboBoxItem Value="1" Text="Yes" />
                        </Items>
                    </telerik:RadComboBox>
                </td>
            </tr>
            <tr>
                <td><asp:Label runat="server" Text="Move to trash:" meta:resourcekey="lblMove2TrashResource1" /></td>
                <td>
                    <telerik:RadComboBox ID="ddlMove2Trash" runat="server" Width="120px">
                        <Items>
                            <telerik:RadComboBoxItem Value="0" Text="No" />
                            <telerik:RadComboBoxItem Value="1" Text="Yes" />
                        </Items>
                    </telerik:RadComboBox>
                </td>
            </tr>
            <tr>
                <td><asp:Label runat="server" Text="Forward to user:" meta:resourcekey="lblFwd2UsrResource1" /></td>
                <td>
                    <telerik:RadComboBox ID="ddlFwd2Usr" runat="server" Width="120px">
                        <Items>
                            <telerik:RadComboBoxItem Value="0" Text="No" />
                            <telerik:RadComboBoxItem Value="1" Text="Yes" />
                        </Items>
                    </telerik:RadComboBox>
                </td>
            </tr>
            <tr>
                <td><asp:Label runat="server" Text="Forward to fax:" meta:resourcekey="lblFwd2FaxResource1" /></td>
                <td>
                    <telerik:RadComboBox ID="ddlFwd2Fax" runat="server" Width="120px">
                        <Items>
                            <telerik:RadComboBoxItem Value="0" Text="No" />
                            <telerik:RadComboBoxItem Value="1" Text="Yes" />
                        </Items>
                    </telerik:RadComboBox>
                </td>
            </tr>
            <tr>
                <td><asp:Label runat="server" Text="Print:" meta:resourcekey="lblPrintResource1" /></td>
                <td>
                    <telerik:RadComboBox ID="ddlPrint" runat="server" Width="120px">
                        <Items>
                            <telerik:RadComboBoxItem Value="0" Text="No" />
                            <telerik:RadComboBoxItem Value="1" Text="Yes" />
                        </Items>
                    </telerik:RadComboBox>
                </td>
            </tr>
            <tr>
                <td><asp:Label runat="server" Text="Resend message:" meta:resourcekey="lblResendResource1" /></td>
                <td>
                    <telerik:RadComboBox ID="ddlResend" runat="server" Width="120px">
                        <Items>
                            <telerik:RadComboBoxItem Value="0" Text="No" />
                            <telerik:RadComboBoxItem Value="1" Text="Yes" />
                        </Items>
                    </telerik:RadComboBox>
                </td>
            </tr>
            <tr>
                <td><asp:Label runat="server" Text="Retry failed:" meta:resourcekey="lblRetryResource1" /></td>
                <td>
                    <telerik:RadComboBox ID="ddlRetry" runat="server" Width="120px">
                        <Items>
                            <telerik:RadComboBoxItem Value="0" Text="No" />
                            <telerik:RadComboBoxItem Value="1" Text="Yes" />
                        </Items>
                    </telerik:RadComboBox>
                </td>
            </tr>
            <tr>
                <td><asp:Label runat="server" Text="Assign:" meta:resourcekey="lblAssignResource1" /></td>
                <td>
                    <telerik:RadComboBox ID="ddlAssign" runat="server" Width="120px">
                        <Items>
                            <telerik:RadComboBoxItem Value="0" Text="No" />
                            <telerik:RadComboBoxItem Value="1" Text="Yes" />
                        </Items>
                    </telerik:RadComboBox>
                </td>
            </tr>
            <tr>
                <td><asp:Label runat="server" Text="Delete:" meta:resourcekey="lblDeleteResource1" /></td>
                <td>
                    <telerik:RadComboBox ID="ddlDelete" runat="server" Width="120px">
                        <Items>
                            <telerik:RadComboBoxItem Value="0" Text="No" />
                            <telerik:RadComboBoxItem Value="1" Text="Yes" />
                        </Items>
                    </telerik:RadComboBox>
                </td>
            </tr>
            <tr>
                <td><asp:Label runat="server" Text="Approval:" meta:resourcekey="lblApprovalResource1" /></td>
                <td>
                    <telerik:RadComboBox ID="ddlApproval" runat="server" Width="120px">
                        <Items>
                            <telerik:RadComboBoxItem Value="0" Text="No" />
                            <telerik:RadComboBoxItem Value="1" Text="Yes" />
                        </Items>
                    </telerik:RadComboBox>
                </td>
            </tr>
            <tr>
                <td><asp:Label runat="server" Text="Tracking:" meta:resourcekey="lblTrackingResource1" /></td>
                <td>
                    <telerik:RadComboBox ID="ddlTracking" runat="server" Width="120px">
                        <Items>
                            <telerik:RadComboBoxItem Value="0" Text="No" />
                            <telerik:RadComboBoxItem Value="1" Text="Yes" />
                        </Items>
                    </telerik:RadComboBox>
                </td>
            </tr>
            <tr>
                <td><asp:Label runat="server" Text="Personal folder:" meta:resourcekey="lblPFResource1" /></td>
                <td>
                    <telerik:RadComboBox ID="ddlPF" runat="server" Width="120px">
                        <Items>
                            <telerik:RadComboBoxItem Value="0" Text="None" />
                            <telerik:RadComboBoxItem Value="1" Text="Read" />
                            <telerik:RadComboBoxItem Value="2" Text="Full" />
                        </Items>
                    </telerik:RadComboBox>
                </td>
            </tr>
        </table>
        <asp:Label runat="server" Font-Bold="true" Text="Delegates" meta:resourcekey="lblDelegateesResource1" />
        <fx:FXGrid ID="grdDelegatee" runat="server" AutoGenerateColumns="false" AllowPaging="true"
            OnNeedDataSource="grdDelegatee_NeedDataSource" OnItemCommand="grdDelegatee_ItemCommand">
            <MasterTableView>
                <Columns>
                    <telerik:GridBoundColumn UniqueName="xAssignID" DataField="xAssignID" HeaderText="ID" Display="false" />
                    <telerik:GridBoundColumn UniqueName="xUserName" DataField="xUserName" HeaderText="User name" />
                    <telerik:GridBoundColumn UniqueName="xDisplayName" DataField="xDisplayName" HeaderText="Display name" />
                    <telerik:GridBoundColumn UniqueName="xDomainName" DataField="xDomainName" HeaderText="Domain" />
                    <telerik:GridButtonColumn UniqueName="del" CommandName="del" Text="Remove" />
                </Columns>
            </MasterTableView>
        </fx:FXGrid>
        <telerik:RadAjaxManager ID="ajxManager" runat="server" OnAjaxRequest="ajxManager_AjaxRequest" />
    </form>
</body>
</html>
