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
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" Width="100%">
            <Items>
                <telerik:RadToolBarButton Value="1" runat="server" Text="Publish" meta:resourcekey="tlbbtnPublishResource1" />
                <telerik:RadToolBarButton Value="3" runat="server" Text="Reset" CausesValidation="false" meta:resourcekey="tlbbtnResetResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <telerik:RadEditor ID="editor" runat="server" Width="100%" Height="420px" />
        <telerik:RadAjaxManager ID="AjaxManager" runat="server" />
    </form>
</body>
</html>
