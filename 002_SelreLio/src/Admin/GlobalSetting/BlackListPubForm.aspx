<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BlackListPubForm.aspx.cs" Inherits="SelreLio.Admin.GlobalSetting.BlackListPubForm" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Blacklist publication</title>
</head>
<body>
    <form id="frmLBPubFrm" runat="server">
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
                // Called by the page after a save; "Save and close" (2) returns "notification;status;message" to the opener.
                function closeWin(val, msg, status) {
                    var oWnd = GetRadWindow();
                    if (val == 2 && oWnd) oWnd.close('notification;' + status + ';' + msg);
                }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnSave" Value="1" runat="server" Text="Save" meta:resourcekey="tlbbtnSaveResource1" />
                <telerik:RadToolBarButton ID="tlbbtnSavenClose" Value="2" runat="server" Text="Save and close" meta:resourcekey="tlbbtnSavenCloseResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRefresh" Value="3" runat="server" Text="Refresh" CausesValidation="false" meta:resourcekey="tlbbtnRefreshResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <asp:ValidationSummary ID="vsEntry" runat="server" ForeColor="Red" ValidationGroup="entry" />
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Panel ID="pnlData" runat="server">
            <table>
                <tr>
                    <td><asp:Image ID="imgBL" runat="server" Visible="false" /></td>
                    <td colspan="2"><asp:Label ID="lblBLPub" runat="server" Font-Bold="true" Text="Blacklist publication" meta:resourcekey="lblBLPubResource1" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td>
                        <asp:Label ID="lblName" runat="server" Text="Name:" meta:resourcekey="lblNameResource1" />
                        <asp:RequiredFieldValidator ID="rfvName" runat="server" ControlToValidate="txtName" Display="Dynamic"
                            ErrorMessage="Name is required." Text="*" meta:resourcekey="rfvNameResource1" />
                    </td>
                    <td><telerik:RadTextBox ID="txtName" runat="server" Width="300px" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblCreator" runat="server" Text="Creator:" meta:resourcekey="lblCreatorResource1" /></td>
                    <td><telerik:RadTextBox ID="txtCreator" runat="server" Width="300px" ReadOnly="true" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblDesc" runat="server" Text="Description:" meta:resourcekey="lblDescResource1" /></td>
                    <td><telerik:RadTextBox ID="txtDesc" runat="server" Width="300px" TextMode="MultiLine" Rows="3" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblActv" runat="server" Text="Status:" meta:resourcekey="lblActvResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlActv" runat="server" Width="150px">
                            <Items>
                                <telerik:RadComboBoxItem Value="1" Text="Active" />
                                <telerik:RadComboBoxItem Value="0" Text="Inactive" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblMsgType" runat="server" Text="Message type:" meta:resourcekey="lblMsgTypeResource1" /></td>
                    <td>
                        <telerik:RadComboBox ID="ddlMsgType" runat="server" Width="150px">
                            <Items>
                                <telerik:RadComboBoxItem Value="2" Text="Inbound" />
                                <telerik:RadComboBoxItem Value="1" Text="Outbound" />
                            </Items>
                        </telerik:RadComboBox>
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td colspan="2"><asp:Label ID="lblEntries" runat="server" Font-Bold="true" Text="Entries" meta:resourcekey="lblEntriesResource1" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td>
                        <asp:Label ID="lblDialStr" runat="server" Text="Dial string:" meta:resourcekey="lblDialStrResource1" />
                        <asp:RequiredFieldValidator ID="rfvDialStr" runat="server" ControlToValidate="txtDialStr" Display="Dynamic" ValidationGroup="entry"
                            ErrorMessage="Dial string is required." Text="*" meta:resourcekey="rfvDialStrResource1" />
                    </td>
                    <td>
                        <telerik:RadTextBox ID="txtDialStr" runat="server" Width="200px" />
                        <asp:CheckBox ID="chkDialStr" runat="server" Text="Active" Checked="true" meta:resourcekey="chkDialStrResource1" />
                        <telerik:RadButton ID="btnAdd" runat="server" Text="Add" ValidationGroup="entry" OnClick="btnAdd_Click" meta:resourcekey="btnAddResource1" />
                        <telerik:RadButton ID="btnUpd" runat="server" Text="Update" ValidationGroup="entry" Visible="false" OnClick="btnUpd_Click" meta:resourcekey="btnUpdResource1" />
                        <telerik:RadButton ID="btnDel" runat="server" Text="Delete" CausesValidation="false" OnClick="btnDel_Click" meta:resourcekey="btnDelResource1" />
                        <asp:HiddenField ID="hfBLpID" runat="server" />
                    </td>
                </tr>
            </table>
            <fx:FXGrid ID="grdBLPub" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowMultiRowSelection="true"
                OnNeedDataSource="grdBLPub_NeedDataSource" OnItemCommand="grdBLPub_ItemCommand">
                <MasterTableView>
                    <Columns>
                        <telerik:GridClientSelectColumn UniqueName="select" />
                        <telerik:GridBoundColumn UniqueName="BLeID" DataField="BLeID" Display="false" />
                        <telerik:GridBoundColumn UniqueName="BLpID" DataField="BLpID" Display="false" />
                        <telerik:GridBoundColumn UniqueName="Seq" DataField="Seq" Display="false" />
                        <telerik:GridBoundColumn UniqueName="DialString" DataField="DialString" HeaderText="Dial string" />
                        <telerik:GridCheckBoxColumn UniqueName="IsActive" DataField="IsActive" HeaderText="Active" />
                        <telerik:GridButtonColumn UniqueName="edit" CommandName="e" Text="Edit" HeaderText="Edit" />
                    </Columns>
                </MasterTableView>
            </fx:FXGrid>
            <asp:HiddenField ID="hfBLeID" runat="server" />
        </asp:Panel>
        <telerik:RadAjaxManager ID="ajxManager" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="alp2" runat="server" />
    </form>
</body>
</html>
