<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ProductInfo.aspx.cs" Inherits="SelreLio.Admin.Support.ProductInfo" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Product information</title>
</head>
<body>
    <form id="frmProdInfo" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadScriptBlock ID="radScriptBlock" runat="server">
            <script type="text/javascript">
                // Copies the versions (one "part:version" a line) to the clipboard.
                function tlbMenu_ClientButtonClicking(sender, args) {
                    args.set_cancel(true);
                    var text = document.getElementById('<%= hfClipboard.ClientID %>').value;
                    if (navigator.clipboard) navigator.clipboard.writeText(text);
                }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnClientButtonClicking="tlbMenu_ClientButtonClicking" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbBtnClipboard" runat="server" Value="1" Text="Copy to the clipboard" PostBack="false" meta:resourcekey="tlbBtnClipboardResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Panel ID="pnlData" runat="server">
            <asp:Image ID="imgProdInfo" runat="server" Visible="false" /> <asp:Label ID="lblProdInfo" runat="server" Text="Versions" Font-Bold="true" meta:resourcekey="lblProdInfoResource1" />
            <table>
                <tr><td><asp:Label ID="lblFxcWebClient" runat="server" Text="Portal" meta:resourcekey="lblFxcWebClientResource1" /></td><td><telerik:RadTextBox ID="txtFxcWebClient" runat="server" ReadOnly="true" Width="250px" /></td></tr>
                <tr><td><asp:Label ID="lblDBVersion" runat="server" Text="Database" meta:resourcekey="lblDBVersionResource1" /></td><td><telerik:RadTextBox ID="txtDBVersion" runat="server" ReadOnly="true" Width="250px" /></td></tr>
                <tr><td><asp:Label ID="lblFXCBPVersion" runat="server" Text="Business processes" meta:resourcekey="lblFXCBPVersionResource1" /></td><td><telerik:RadTextBox ID="txtFXCBPVersion" runat="server" ReadOnly="true" Width="250px" /></td></tr>
                <tr><td><asp:Label ID="lblFXCBLVersion" runat="server" Text="Business logic" meta:resourcekey="lblFXCBLVersionResource1" /></td><td><telerik:RadTextBox ID="txtFXCBLVersion" runat="server" ReadOnly="true" Width="250px" /></td></tr>
                <tr><td><asp:Label ID="lblDBAVersion" runat="server" Text="Data access" meta:resourcekey="lblDBAVersionResource1" /></td><td><telerik:RadTextBox ID="txtDBAVersion" runat="server" ReadOnly="true" Width="250px" /></td></tr>
                <tr><td><asp:Label ID="lblImgVersion" runat="server" Text="Imaging" meta:resourcekey="lblImgVersionResource1" /></td><td><telerik:RadTextBox ID="txtImgVersion" runat="server" ReadOnly="true" Width="250px" /></td></tr>
                <tr><td><asp:Label ID="lblDocFacVersion" runat="server" Text="Document factory" meta:resourcekey="lblDocFacVersionResource1" /></td><td><telerik:RadTextBox ID="txtDocFacVersion" runat="server" ReadOnly="true" Width="250px" /></td></tr>
            </table>
        </asp:Panel>
        <asp:HiddenField ID="hfClipboard" runat="server" />
    </form>
</body>
</html>
