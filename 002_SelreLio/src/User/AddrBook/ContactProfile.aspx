<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ContactProfile.aspx.cs" Inherits="SelreLio.User.AddrBook.ContactProfile" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Contact</title>
</head>
<body>
    <form id="frmUsrCntProf" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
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
                // "Save": the dialog stays open; the page that opened it lists the contact when the dialog closes.
                function rebindGrd(msg, status) {
                    var oWnd = GetRadWindow();
                    if (oWnd) oWnd.set_argument('notification;' + status + ';' + msg);
                }
                // The stored passwords are kept in hidden fields: the password boxes send them back unless retyped.
                window.addEventListener('load', function () {
                    [['<%= txtHttpPwd.ClientID %>', '<%= hfHttpPwd.ClientID %>'], ['<%= txtFtpPwd.ClientID %>', '<%= hfFtpPwd.ClientID %>'],
                     ['<%= txtFilePwd.ClientID %>', '<%= hfFilePwd.ClientID %>']].forEach(function (p) {
                        var t = document.getElementById(p[0]), h = document.getElementById(p[1]);
                        if (t && h && !t.value) t.value = h.value;
                    });
                });
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnSaveAsNew" runat="server" Value="0" Text="Save as new" meta:resourcekey="tlbbtnSaveAsNewResource1" />
                <telerik:RadToolBarButton ID="tlbbtnSave" runat="server" Value="1" Text="Save" meta:resourcekey="tlbbtnSaveResource1" />
                <telerik:RadToolBarButton ID="tlbbtnSep1" runat="server" IsSeparator="true" />
                <telerik:RadToolBarButton ID="tlbbtnSavenClose" runat="server" Value="2" Text="Save and close" meta:resourcekey="tlbbtnSavenCloseResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRefresh" runat="server" Value="3" Text="Refresh" CausesValidation="false" meta:resourcekey="tlbbtnRefreshResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Panel ID="pnlData" runat="server">
            <table>
                <tr>
                    <td><asp:Image ID="imgCntProf" runat="server" Visible="false" /></td>
                    <td><asp:Label ID="lblCntProf" runat="server" Font-Bold="true" Text="Contact" meta:resourcekey="lblCntProfResource1" /></td>
                </tr>
                    <tr>
                        <td><asp:Label ID="lblDispNm" runat="server" Text="Display name:" meta:resourcekey="lblDispNmResource1" /></td>
                        <td><telerik:RadTextBox ID="txtDispNm" runat="server" Width="250px" />
                            <asp:RequiredFieldValidator ID="rfvDispNm" runat="server" ControlToValidate="txtDispNm" Display="None"
                                ErrorMessage="Display name is required." meta:resourcekey="rfvDispNmResource1" /></td>
                    </tr>
                    <tr>
                        <td><asp:Label ID="lblFNm" runat="server" Text="First name:" meta:resourcekey="lblFNmResource1" /></td>
                        <td><telerik:RadTextBox ID="txtFNm" runat="server" Width="250px" /></td>
                    </tr>
                    <tr>
                        <td><asp:Label ID="lblMNm" runat="server" Text="Middle name:" meta:resourcekey="lblMNmResource1" /></td>
                        <td><telerik:RadTextBox ID="txtMNm" runat="server" Width="250px" /></td>
                    </tr>
                    <tr>
                        <td><asp:Label ID="lblLNm" runat="server" Text="Last name:" meta:resourcekey="lblLNmResource1" /></td>
                        <td><telerik:RadTextBox ID="txtLNm" runat="server" Width="250px" /></td>
                    </tr>
                    <tr>
                        <td><asp:Label ID="lblCompNm" runat="server" Text="Company:" meta:resourcekey="lblCompNmResource1" /></td>
                        <td><telerik:RadTextBox ID="txtCompNm" runat="server" Width="250px" /></td>
                    </tr>
                    <tr>
                        <td><asp:Label ID="lblDesc" runat="server" Text="Description:" meta:resourcekey="lblDescResource1" /></td>
                        <td><telerik:RadTextBox ID="txtDesc" runat="server" Width="250px" TextMode="MultiLine" /></td>
                    </tr>
                    <tr>
                        <td><asp:Label ID="lblAddrBk" runat="server" Text="Address book:" meta:resourcekey="lblAddrBkResource1" /></td>
                        <td><telerik:RadComboBox ID="ddlAddrBk" runat="server" Width="250px" DataTextField="Value" DataValueField="Key" /></td>
                    </tr>
                    <tr>
                        <td><asp:Label ID="lblPAType" runat="server" Text="Preferred address:" meta:resourcekey="lblPATypeResource1" /></td>
                        <td><telerik:RadComboBox ID="ddlPreferAddrType" runat="server" Width="250px" DataTextField="Value" DataValueField="Key" /></td>
                    </tr>
                    <tr>
                        <td><asp:Label ID="lblVisibility" runat="server" Text="Visibility:" meta:resourcekey="lblVisibilityResource1" /></td>
                        <td><telerik:RadComboBox ID="ddlVisibility" runat="server" Width="250px" DataTextField="Value" DataValueField="Key" /></td>
                    </tr>
                <tr>
                    <td></td>
                    <td>
                        <asp:CheckBox ID="chkNotiMF" runat="server" Text="Notify when a message to this contact fails" meta:resourcekey="chkNotiMFResource1" /><br />
                        <asp:CheckBox ID="chkNotiMS" runat="server" Text="Notify when a message to this contact is sent" meta:resourcekey="chkNotiMSResource1" />
                    </td>
                </tr>
                <tr>
                    <td><asp:Image ID="imgUsrPref" runat="server" Visible="false" /></td>
                    <td><asp:Label ID="lblDelInfo" runat="server" Font-Bold="true" Text="Addresses" meta:resourcekey="lblDelInfoResource1" /></td>
                </tr>
                    <tr>
                        <td><asp:Label ID="lblEml" runat="server" Text="E-mail:" meta:resourcekey="lblEmlResource1" /></td>
                        <td><telerik:RadTextBox ID="txtEml" runat="server" Width="250px" />
                            <asp:RegularExpressionValidator ID="revEml" runat="server" ControlToValidate="txtEml" Display="None"
                                ValidationExpression="^[^@\s;]+@[^@\s;]+\.[^@\s;]+$" ErrorMessage="Enter an e-mail address such as name@example.com." meta:resourcekey="revEmlResource1" />
                            <telerik:RadComboBox ID="ddlEml" runat="server" Width="90px">
                                <Items>
                                    <telerik:RadComboBoxItem Value="" Text="Default" />
                                    <telerik:RadComboBoxItem Value="TIFF" Text="TIFF" />
                                    <telerik:RadComboBoxItem Value="PDF" Text="PDF" />
                                </Items>
                            </telerik:RadComboBox></td>
                    </tr>
                    <tr>
                        <td><asp:Label ID="lblFxNum" runat="server" Text="Fax number:" meta:resourcekey="lblFxNumResource1" /></td>
                        <td><telerik:RadTextBox ID="txtFaxNo" runat="server" Width="250px" /></td>
                    </tr>
                    <tr>
                        <td><asp:Label ID="lblPNum" runat="server" Text="Phone number:" meta:resourcekey="lblPNumResource1" /></td>
                        <td><telerik:RadTextBox ID="txtPhone" runat="server" Width="250px" /></td>
                    </tr>
                    <tr>
                        <td><asp:Label ID="lblMobileNo" runat="server" Text="Mobile number:" meta:resourcekey="lblMobileNoResource1" /></td>
                        <td><telerik:RadTextBox ID="txtMobileNo" runat="server" Width="250px" /></td>
                    </tr>
                    <tr>
                        <td><asp:Label ID="lblHttp" runat="server" Text="HTTP (address, user, password):" meta:resourcekey="lblHttpResource1" /></td>
                        <td><telerik:RadTextBox ID="txtHttp1" runat="server" Width="250px" /> <telerik:RadTextBox ID="txtHttp2" runat="server" Width="120px" EmptyMessage="User" /> <telerik:RadTextBox ID="txtHttpPwd" runat="server" Width="120px" TextMode="Password" />
                            <telerik:RadComboBox ID="ddlHttp" runat="server" Width="90px">
                                <Items>
                                    <telerik:RadComboBoxItem Value="" Text="Default" />
                                    <telerik:RadComboBoxItem Value="TIFF" Text="TIFF" />
                                    <telerik:RadComboBoxItem Value="PDF" Text="PDF" />
                                </Items>
                            </telerik:RadComboBox></td>
                    </tr>
                    <tr>
                        <td><asp:Label ID="lblFtp" runat="server" Text="FTP (address, user, password):" meta:resourcekey="lblFtpResource1" /></td>
                        <td><telerik:RadTextBox ID="txtFtp1" runat="server" Width="250px" /> <telerik:RadTextBox ID="txtFtp2" runat="server" Width="120px" EmptyMessage="User" /> <telerik:RadTextBox ID="txtFtpPwd" runat="server" Width="120px" TextMode="Password" />
                            <telerik:RadComboBox ID="ddlFtp" runat="server" Width="90px">
                                <Items>
                                    <telerik:RadComboBoxItem Value="" Text="Default" />
                                    <telerik:RadComboBoxItem Value="TIFF" Text="TIFF" />
                                    <telerik:RadComboBoxItem Value="PDF" Text="PDF" />
                                </Items>
                            </telerik:RadComboBox></td>
                    </tr>
                    <tr>
                        <td><asp:Label ID="lblFile" runat="server" Text="File (server, path, user, password):" meta:resourcekey="lblFileResource1" /></td>
                        <td><telerik:RadTextBox ID="txtFile1" runat="server" Width="120px" EmptyMessage="Server" /> <telerik:RadTextBox ID="txtFile2" runat="server" Width="120px" EmptyMessage="Path" /> <telerik:RadTextBox ID="txtFile3" runat="server" Width="120px" EmptyMessage="User" /> <telerik:RadTextBox ID="txtFilePwd" runat="server" Width="120px" TextMode="Password" />
                            <telerik:RadComboBox ID="ddlFile" runat="server" Width="90px">
                                <Items>
                                    <telerik:RadComboBoxItem Value="" Text="Default" />
                                    <telerik:RadComboBoxItem Value="TIFF" Text="TIFF" />
                                    <telerik:RadComboBoxItem Value="PDF" Text="PDF" />
                                </Items>
                            </telerik:RadComboBox></td>
                    </tr>
                    <tr>
                        <td><asp:Label ID="lblNetPrinter" runat="server" Text="Network printer:" meta:resourcekey="lblNetPrinterResource1" /></td>
                        <td><telerik:RadComboBox ID="ddlNetPrinter" runat="server" Width="250px" DataTextField="Value" DataValueField="Key" /></td>
                    </tr>
                    <tr>
                        <td><asp:Label ID="lblRawFx" runat="server" Text="RAW fax:" meta:resourcekey="lblRawFxResource1" /></td>
                        <td><telerik:RadTextBox ID="txtRawFx" runat="server" Width="250px" /></td>
                    </tr>
                    <tr>
                        <td><asp:Label ID="lblCSID" runat="server" Text="CSID:" meta:resourcekey="lblCSIDResource1" /></td>
                        <td><telerik:RadTextBox ID="txtCSID" runat="server" Width="250px" /></td>
                    </tr>
            </table>
        </asp:Panel>
        <asp:HiddenField ID="hfContactID" runat="server" />
        <asp:HiddenField ID="hfFtpPwd" runat="server" />
        <asp:HiddenField ID="hfHttpPwd" runat="server" />
        <asp:HiddenField ID="hfFilePwd" runat="server" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
