<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="uPrintMsg.aspx.cs" Inherits="SelreLio.User.Messages.uPrintMsg" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Print on a network printer</title>
</head>
<body>
    <form id="frmPrintMsg" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                function GetRadWindow() {
                    if (window.radWindow) return window.radWindow;
                    return window.frameElement && window.frameElement.radWindow ? window.frameElement.radWindow : null;
                }
                // Hands "notification;status;message" to the page that opened the dialog.
                function closeWindow(msg, status) { var w = GetRadWindow(); if (w) w.close('notification;' + status + ';' + msg); }
                // The messages to print ("messageID|userMsgID" each, separated by ","), as the opener gives them.
                window.addEventListener('load', function () {
                    var f = document.getElementById('<%= hfData.ClientID %>');
                    if (!f.value) f.value = (new URLSearchParams(window.location.search).get('ids') || '').split(',').join(';');
                });
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnPrint" runat="server" Value="0" Text="Print" meta:resourcekey="tlbbtnPrintResource1" />
            </Items>
        </telerik:RadToolBar>
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Panel ID="pnlData" runat="server">
            <table>
                <tr><td><asp:Label ID="lblNetPrinter" runat="server" Text="Printer" meta:resourcekey="lblNetPrinterResource1" /></td>
                    <td><telerik:RadComboBox ID="ddlNetPrinter" runat="server" DataTextField="Value" DataValueField="Key" AutoPostBack="true" OnSelectedIndexChanged="ddlNetPrinter_SelectedIndexChanged" /></td></tr>
                <tr><td><asp:Label ID="lblPaperSize" runat="server" Text="Paper" meta:resourcekey="lblPaperSizeResource1" /></td>
                    <td><telerik:RadComboBox ID="ddlPaperSize" runat="server" /></td></tr>
                <tr><td><asp:Label ID="lblBannerPg" runat="server" Text="Banner page" meta:resourcekey="lblBannerPgResource1" /></td>
                    <td><telerik:RadComboBox ID="ddlBannerPg" runat="server">
                        <Items>
                            <telerik:RadComboBoxItem Value="1" Text="Yes" />
                            <telerik:RadComboBoxItem Value="0" Text="No" />
                        </Items>
                    </telerik:RadComboBox></td></tr>
            </table>
        </asp:Panel>
        <asp:HiddenField ID="hfData" runat="server" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
