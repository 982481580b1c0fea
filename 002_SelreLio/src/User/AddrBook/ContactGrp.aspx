<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ContactGrp.aspx.cs" Inherits="SelreLio.User.AddrBook.ContactGrp" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<%@ Register TagPrefix="fx" Namespace="SelreLio.Common.UserControl" Assembly="SelreLio" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Contact group</title>
</head>
<body>
    <form id="frmUstCntGrp" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptBlock runat="server">
            <script type="text/javascript">
                function GetRadWindow() {
                    var oWindow = null;
                    if (window.radWindow) oWindow = window.radWindow;
                    else if (window.frameElement && window.frameElement.radWindow) oWindow = window.frameElement.radWindow;
                    return oWindow;
                }
                // "Save and close": the dialog closes and hands "notification;status;message" to the page that opened it.
                function closeWindow(msg, status) {
                    var oWnd = GetRadWindow();
                    if (oWnd) oWnd.close('notification;' + status + ';' + msg);
                }
                // "Save": the dialog stays open; the page that opened it lists the group when the dialog closes.
                function rebindGrd(msg, status) {
                    var oWnd = GetRadWindow();
                    if (oWnd) oWnd.set_argument('notification;' + status + ';' + msg);
                }
                // The rows of the new member's form and their validators follow the delivery kind
                // (1 e-mail, 2 fax, 3 HTTP, 4 FTP, 5 file, 6 printer, 7 mobile, 9 RAW fax, 10 phone).
                function setDelivery() {
                    var t = $find('<%= ddlDelivery.ClientID %>').get_value();
                    var show = {
                        '<%= rowAddress.ClientID %>': t == '1' || t == '3' || t == '4' || t == '9',
                        '<%= rowFile1.ClientID %>': t == '5', '<%= rowFile2.ClientID %>': t == '5',
                        '<%= rowFile3.ClientID %>': t == '3' || t == '4' || t == '5',
                        '<%= rowFile4.ClientID %>': t == '1' || t == '3' || t == '4' || t == '5',
                        '<%= rowFax.ClientID %>': t == '2' || t == '7' || t == '10',
                        '<%= rowPrinter.ClientID %>': t == '6'
                    };
                    for (var id in show) { var r = document.getElementById(id); if (r) r.style.display = show[id] ? '' : 'none'; }
                    if (typeof ValidatorEnable == 'function') {
                        ValidatorEnable(document.getElementById('<%= rfvAddr.ClientID %>'), show['<%= rowAddress.ClientID %>']);
                        ValidatorEnable(document.getElementById('<%= revEmlAddr.ClientID %>'), t == '1');
                        ValidatorEnable(document.getElementById('<%= rfvPath.ClientID %>'), t == '5');
                        ValidatorEnable(document.getElementById('<%= rfvFaxNum.ClientID %>'), t == '2');
                        ValidatorEnable(document.getElementById('<%= rfvMobileNum.ClientID %>'), t == '7');
                        ValidatorEnable(document.getElementById('<%= rfvPhoneNum.ClientID %>'), t == '10');
                    }
                }
                function ddlDelivery_ClientSelectedIndexChanged(sender, args) { setDelivery(); }
                // "From address book" opens the recipient picker; the members it returns ("cntinfo!!cntinfo...") are added.
                function tlbAddMenu_ClientButtonClicking(sender, args) {
                    if (args.get_item().get_value() == '2') {
                        args.set_cancel(true);
                        var oWnd = $find('<%= winCntGrp.ClientID %>');
                        oWnd.setUrl('../Messages/SendPageAddrBook.aspx?grp=1');
                        oWnd.show();
                    }
                }
                function winCntGrp_ClientClose(sender, args) {
                    if (args.get_argument()) $find('<%= ajxManager.ClientID %>').ajaxRequest(args.get_argument());
                }
                window.addEventListener('load', setDelivery);
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnSaveAsNew" runat="server" Value="0" Text="Save as new" ValidationGroup="grp" meta:resourcekey="tlbbtnSaveAsNewResource1" />
                <telerik:RadToolBarButton ID="tlbbtnSave" runat="server" Value="1" Text="Save" Visible="false" ValidationGroup="grp" meta:resourcekey="tlbbtnSaveResource1" />
                <telerik:RadToolBarButton ID="tlbSepSave" runat="server" IsSeparator="true" Visible="false" />
                <telerik:RadToolBarButton ID="tlbbtnSavenClose" runat="server" Value="2" Text="Save and close" ValidationGroup="grp" meta:resourcekey="tlbbtnSavenCloseResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRefresh" runat="server" Value="3" Text="Refresh" CausesValidation="false" meta:resourcekey="tlbbtnRefreshResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" ValidationGroup="grp" />
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Panel ID="pnlTop" runat="server">
            <table>
                <tr>
                    <td><asp:Image ID="imgUser" runat="server" Visible="false" /></td>
                    <td colspan="2"><asp:Label ID="lblGrpInfo" runat="server" Font-Bold="true" Text="Contact group" meta:resourcekey="lblGrpInfoResource1" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblGrpName" runat="server" Text="Group name:" meta:resourcekey="lblGrpNameResource1" /></td>
                    <td>
                        <telerik:RadTextBox ID="txtGrpName" runat="server" Width="250px" />
                        <asp:RequiredFieldValidator ID="rfvGrpName" runat="server" ControlToValidate="txtGrpName" Display="None" ValidationGroup="grp"
                            ErrorMessage="Group name is required." meta:resourcekey="rfvGrpNameResource1" />
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblDesc" runat="server" Text="Description:" meta:resourcekey="lblDescResource1" /></td>
                    <td><telerik:RadTextBox ID="txtDesc" runat="server" Width="250px" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblAddrBook" runat="server" Text="Address book:" meta:resourcekey="lblAddrBookResource1" /></td>
                    <td><telerik:RadComboBox ID="ddlAddrBook" runat="server" Width="250px" DataTextField="Value" DataValueField="Key" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:Label ID="lblVisibility" runat="server" Text="Visibility:" meta:resourcekey="lblVisibilityResource1" /></td>
                    <td><telerik:RadComboBox ID="ddlVisibility" runat="server" Width="250px" DataTextField="Value" DataValueField="Key" /></td>
                </tr>
            </table>
        </asp:Panel>
        <asp:Panel ID="pnlMain" runat="server">
            <table id="tblMain" runat="server">
                <tr id="tblRow" runat="server">
                    <td id="tblTd" runat="server">
                        <asp:Label ID="lblAddGenContact" runat="server" Font-Bold="true" Text="Add a member" meta:resourcekey="lblAddGenContactResource1" />
                        <asp:Label ID="lblContact" runat="server" Text="Type a new contact, or pick contacts from the address book." meta:resourcekey="lblContactResource1" />
                        <telerik:RadToolBar ID="tlbAddMenu" runat="server" OnButtonClick="tlbAddMenu_Click" OnClientButtonClicking="tlbAddMenu_ClientButtonClicking">
                            <Items>
                                <telerik:RadToolBarButton ID="tlbbtnAdd" runat="server" Value="1" Text="Add" ValidationGroup="add" meta:resourcekey="tlbbtnAddResource1" />
                                <telerik:RadToolBarButton ID="tlbbtnAddContact" runat="server" Value="2" Text="From address book" CausesValidation="false" meta:resourcekey="tlbbtnAddContactResource1" />
                            </Items>
                        </telerik:RadToolBar>
                        <asp:ValidationSummary ID="vsAddContact" runat="server" ForeColor="Red" ValidationGroup="add" />
                    </td>
                </tr>
            </table>
            <table id="tblMain2" runat="server">
                <tr>
                    <td><asp:Label ID="lblName" runat="server" Text="Name:" meta:resourcekey="lblNameResource1" /></td>
                    <td>
                        <telerik:RadTextBox ID="txtName" runat="server" Width="250px" />
                        <asp:RequiredFieldValidator ID="rfvName" runat="server" ControlToValidate="txtName" Display="None" ValidationGroup="add"
                            ErrorMessage="Name is required." meta:resourcekey="rfvNameResource1" />
                    </td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblComp" runat="server" Text="Company:" meta:resourcekey="lblCompResource1" /></td>
                    <td><telerik:RadTextBox ID="txtComp" runat="server" Width="250px" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblDelivery" runat="server" Text="Deliver by:" meta:resourcekey="lblDeliveryResource1" /></td>
                    <td><telerik:RadComboBox ID="ddlDelivery" runat="server" Width="250px" DataTextField="Value" DataValueField="Key"
                        OnClientSelectedIndexChanged="ddlDelivery_ClientSelectedIndexChanged" /></td>
                </tr>
                <tr id="rowFile1" runat="server">
                    <td><asp:Label ID="lblSvr" runat="server" Text="Server:" meta:resourcekey="lblSvrResource1" /></td>
                    <td><telerik:RadTextBox ID="txtSvr" runat="server" Width="250px" /></td>
                </tr>
                <tr id="rowFile2" runat="server">
                    <td><asp:Label ID="lblPath" runat="server" Text="Path:" meta:resourcekey="lblPathResource1" /></td>
                    <td>
                        <telerik:RadTextBox ID="txtPath" runat="server" Width="250px" />
                        <asp:RequiredFieldValidator ID="rfvPath" runat="server" ControlToValidate="txtPath" Display="None" ValidationGroup="add" Enabled="false"
                            ErrorMessage="Path is required." meta:resourcekey="rfvPathResource1" />
                    </td>
                </tr>
                <tr id="rowFile3" runat="server">
                    <td><asp:Label ID="lblLogon" runat="server" Text="Log on:" meta:resourcekey="lblLogonResource1" /></td>
                    <td>
                        <asp:Label ID="lblUID" runat="server" Text="User" meta:resourcekey="lblUIDResource1" />
                        <telerik:RadTextBox ID="txtUID" runat="server" Width="120px" />
                        <asp:Label ID="lblPwd" runat="server" Text="Password" meta:resourcekey="lblPwdResource1" />
                        <telerik:RadTextBox ID="txtPwd" runat="server" Width="120px" TextMode="Password" />
                    </td>
                </tr>
                <tr id="rowAddress" runat="server">
                    <td><asp:Label ID="lblAddr" runat="server" Text="Address:" meta:resourcekey="lblAddrResource1" /></td>
                    <td>
                        <telerik:RadTextBox ID="txtAddr" runat="server" Width="250px" />
                        <asp:RequiredFieldValidator ID="rfvAddr" runat="server" ControlToValidate="txtAddr" Display="None" ValidationGroup="add" Enabled="false"
                            ErrorMessage="Address is required." meta:resourcekey="rfvAddrResource1" />
                        <asp:RegularExpressionValidator ID="revEmlAddr" runat="server" ControlToValidate="txtAddr" Display="None" ValidationGroup="add" Enabled="false"
                            ValidationExpression="^[^@\s;]+@[^@\s;]+\.[^@\s;]+$" ErrorMessage="Enter an e-mail address such as name@example.com." meta:resourcekey="revEmlAddrResource1" />
                    </td>
                </tr>
                <tr id="rowFile4" runat="server">
                    <td><asp:Label ID="lblFormat" runat="server" Text="File format:" meta:resourcekey="lblFormatResource1" /></td>
                    <td><telerik:RadComboBox ID="ddlFormat" runat="server" Width="250px" /></td>
                </tr>
                <tr id="rowFax" runat="server">
                    <td><asp:Label ID="lblFaxNum" runat="server" Text="Number:" meta:resourcekey="lblFaxNumResource1" /></td>
                    <td>
                        <telerik:RadNumericTextBox ID="txtFaxNum" runat="server" Width="250px" NumberFormat-DecimalDigits="0" NumberFormat-GroupSeparator="" />
                        <asp:RequiredFieldValidator ID="rfvFaxNum" runat="server" ControlToValidate="txtFaxNum" Display="None" ValidationGroup="add" Enabled="false"
                            ErrorMessage="Fax number is required." meta:resourcekey="rfvFaxNumResource1" />
                        <asp:RequiredFieldValidator ID="rfvPhoneNum" runat="server" ControlToValidate="txtFaxNum" Display="None" ValidationGroup="add" Enabled="false"
                            ErrorMessage="Phone number is required." meta:resourcekey="rfvPhoneNumResource1" />
                        <asp:RequiredFieldValidator ID="rfvMobileNum" runat="server" ControlToValidate="txtFaxNum" Display="None" ValidationGroup="add" Enabled="false"
                            ErrorMessage="Mobile number is required." meta:resourcekey="rfvMobileNumResource1" />
                    </td>
                </tr>
                <tr id="rowPrinter" runat="server">
                    <td><asp:Label ID="lblPrinter" runat="server" Text="Printer:" meta:resourcekey="lblPrinterResource1" /></td>
                    <td><telerik:RadComboBox ID="ddlPrinter" runat="server" Width="250px" DataTextField="Value" DataValueField="Key" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="lblNotifyEml" runat="server" Text="Notification e-mail:" meta:resourcekey="lblNotifyEmlResource1" /></td>
                    <td>
                        <telerik:RadTextBox ID="txtNotifyEml" runat="server" Width="250px" />
                        <asp:RegularExpressionValidator ID="revNotifyEml" runat="server" ControlToValidate="txtNotifyEml" Display="None" ValidationGroup="add"
                            ValidationExpression="^[^@\s;]+@[^@\s;]+\.[^@\s;]+$" ErrorMessage="Enter an e-mail address such as name@example.com." meta:resourcekey="revNotifyEmlResource1" />
                    </td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:CheckBox ID="chkGrpContactView" runat="server" Text="Show this contact only in the group" meta:resourcekey="chkGrpContactViewResource1" /></td>
                </tr>
            </table>
        </asp:Panel>
        <fx:FXGrid ID="grdCntGrp" runat="server" AutoGenerateColumns="false" AllowSorting="true" OnNeedDataSource="grdCntGrp_NeedDataSource"
            OnItemDataBound="grdCntGrp_ItemDataBound" OnSortCommand="grdCntGrp_SortCommand" OnItemCommand="grdCntGrp_ItemCommand">
            <MasterTableView DataKeyNames="xSeq">
                <Columns>
                    <telerik:GridBoundColumn UniqueName="xSeq" DataField="xSeq" HeaderText="#" Display="false" />
                    <telerik:GridBoundColumn UniqueName="xDisplayName" DataField="xDisplayName" HeaderText="Name" SortExpression="xDisplayName" HtmlEncode="true" />
                    <telerik:GridBoundColumn UniqueName="xCompanyName" DataField="xCompanyName" HeaderText="Company" SortExpression="xCompanyName" HtmlEncode="true" />
                    <telerik:GridBoundColumn UniqueName="xDisplayAddress" DataField="xDisplayAddress" HeaderText="Address" SortExpression="xDisplayAddress" HtmlEncode="true" />
                    <telerik:GridBoundColumn UniqueName="xNotifyAddr" DataField="xNotifyAddr" HeaderText="Notification" HtmlEncode="true" />
                    <telerik:GridButtonColumn UniqueName="remove" CommandName="8" Text="Remove" ButtonType="LinkButton" />
                </Columns>
            </MasterTableView>
        </fx:FXGrid>
        <telerik:RadWindow ID="winCntGrp" runat="server" Modal="true" Width="750px" Height="550px" OnClientClose="winCntGrp_ClientClose" Title="Address book" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" OnAjaxRequest="ajxManager_AjaxRequest" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
        <telerik:RadAjaxLoadingPanel ID="alpNoImg" runat="server" />
    </form>
</body>
</html>
