<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="uTrackingInfoEdit.aspx.cs" Inherits="SelreLio.User.Messages.uTrackingInfoEdit" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<%@ Register TagPrefix="uc" TagName="trackingKey" Src="~/WelsaRix/Web/Common/UserControl/trackingKey.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Tracking keys</title>
</head>
<body>
    <form id="frmTrackInfo" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                function GetRadWindow() {
                    var oWindow = null;
                    if (window.radWindow) oWindow = window.radWindow;
                    else if (window.frameElement && window.frameElement.radWindow) oWindow = window.frameElement.radWindow;
                    return oWindow;
                }
                // After a save: "notification;ok;message" (and the number of keys) to the page that opened it.
                function Close(msg, count) {
                    var oWnd = GetRadWindow();
                    if (oWnd) oWnd.close('notification;ok;' + msg + ';' + count);
                }
                window.addEventListener('load', function () {
                    var f = document.getElementById('<%= hfTrackingFocus.ClientID %>');
                    var t = f && f.value ? document.getElementById(f.value) : null;
                    if (t) t.focus();
                });
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnSave" runat="server" Value="0" Text="Save" ValidationGroup="save" meta:resourcekey="tlbbtnSaveResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" ValidationGroup="save" />
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Panel ID="pnlData" runat="server">
            <uc:trackingKey ID="tracking" runat="server" />
        </asp:Panel>
        <asp:HiddenField ID="hfTrackingFocus" runat="server" />
    </form>
</body>
</html>
