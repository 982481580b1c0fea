<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="aImportDR.aspx.cs" Inherits="SelreLio.Admin.DmnSetting.aImportDR" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Export custom dialing rules</title>
</head>
<body>
    <form id="frmImportDR" runat="server">
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <script type="text/javascript">
            function GetRadWindow() {
                var oWindow = null;
                if (window.radWindow) oWindow = window.radWindow;
                else if (window.frameElement && window.frameElement.radWindow) oWindow = window.frameElement.radWindow;
                return oWindow;
            }
            // Called by the page after the export: closes the dialog, if the page is shown in one.
            function closeWin() {
                var oWnd = GetRadWindow();
                if (oWnd) oWnd.close();
            }
        </script>
        <uc:FXCNotification ID="notification" runat="server" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" />
    </form>
</body>
</html>
