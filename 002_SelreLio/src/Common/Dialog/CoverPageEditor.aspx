<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CoverPageEditor.aspx.cs" Inherits="SelreLio.Common.Dialog.CoverPageEditor" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Cover page editor</title>
</head>
<body>
    <form id="frmCvrPgEditor" runat="server">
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
                // "Publish" keeps the page in the session and closes the editor: in a window of the page
                // that opened it, closing the editor closes that window.
                if (GetRadWindow()) window.close = function () { GetRadWindow().close(); };
                // Tokens, barcodes and images are picked in their dialogs and inserted at the cursor.
                function openTool(page) {
                    var oWnd = $find('<%= winTool.ClientID %>');
                    oWnd.setUrl(page);
                    oWnd.show();
                }
                function winTool_ClientClose(sender, args) {
                    var html = args.get_argument(), ed = document.getElementById('<%= editor.ClientID %>');
                    if (!html || !ed) return;
                    var at = ed.selectionStart || ed.value.length;
                    ed.value = ed.value.substring(0, at) + html + ed.value.substring(at);
                }
                function tlbMenu_ClientButtonClicking(sender, args) {
                    var v = args.get_item().get_value();
                    if (v.indexOf('.aspx') > 0) { args.set_cancel(true); openTool(v); }
                }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" OnClientButtonClicking="tlbMenu_ClientButtonClicking" Width="100%">
            <Items>
                <telerik:RadToolBarButton Value="1" runat="server" Text="Publish" meta:resourcekey="tlbbtnPublishResource1" />
                <telerik:RadToolBarButton Value="3" runat="server" Text="Reset" CausesValidation="false" meta:resourcekey="tlbbtnResetResource1" />
                <telerik:RadToolBarButton Value="TokenManager.aspx" runat="server" Text="Token" PostBack="false" meta:resourcekey="tlbbtnTokenResource1" />
                <telerik:RadToolBarButton Value="BarCodeManager.aspx" runat="server" Text="Barcode" PostBack="false" meta:resourcekey="tlbbtnBarCodeResource1" />
                <telerik:RadToolBarButton Value="ImageManager.aspx" runat="server" Text="Image" PostBack="false" meta:resourcekey="tlbbtnImageResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <telerik:RadEditor ID="editor" runat="server" Width="100%" Height="420px" />
        <telerik:RadWindow ID="winTool" runat="server" Modal="true" Width="500px" Height="400px" OnClientClose="winTool_ClientClose" />
        <telerik:RadAjaxManager ID="AjaxManager" runat="server" />
    </form>
</body>
</html>
