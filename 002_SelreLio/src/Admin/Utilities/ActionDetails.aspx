<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ActionDetails.aspx.cs" Inherits="SelreLio.Admin.Utilities.ActionDetails" %>
<%@ Register TagPrefix="uc" TagName="FXCNotification" Src="~/FXCNotification.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Log entry</title>
</head>
<body>
    <form id="frmActDet" runat="server">
        <telerik:RadStyleSheetManager ID="StyleSheetManager" runat="server" />
        <telerik:RadScriptManager ID="ScriptManager" runat="server" />
        <telerik:RadScriptBlock ID="sb" runat="server">
            <script type="text/javascript">
                function GetRadWindow() { return window.frameElement && window.frameElement.radWindow ? window.frameElement.radWindow : null; }
                // Saved (1) keeps the window open; saved and closed (2) or deleted hands "notification;status;message" to the audit page.
                function closeWin(how, msg, status) { var w = GetRadWindow(); if (w && how == 2) w.close('notification;' + status + ';' + msg); }
            </script>
        </telerik:RadScriptBlock>
        <telerik:RadToolBar ID="tlbMenu" runat="server" OnButtonClick="tlbMenu_ButtonClick" Width="100%">
            <Items>
                <telerik:RadToolBarButton ID="tlbbtnSave" runat="server" Value="0" Text="Save" meta:resourcekey="tlbbtnSaveResource1" />
                <telerik:RadToolBarButton ID="tlbbtnSavenClose" runat="server" Value="1" Text="Save and close" meta:resourcekey="tlbbtnSavenCloseResource1" />
                <telerik:RadToolBarButton ID="tlbbtnRemove" runat="server" Value="8" Text="Delete" meta:resourcekey="tlbbtnRemoveResource1" />
                <telerik:RadToolBarButton ID="tlbbtnPrevious" runat="server" Value="10" Text="Previous" meta:resourcekey="tlbbtnPreviousResource1" />
                <telerik:RadToolBarButton ID="tlbbtnNext" runat="server" Value="11" Text="Next" meta:resourcekey="tlbbtnNextResource1" />
            </Items>
        </telerik:RadToolBar>
        <asp:ValidationSummary ID="vs" runat="server" ForeColor="Red" />
        <uc:FXCNotification ID="notification" runat="server" />
        <asp:Panel ID="pnlData" runat="server">
            <asp:Image ID="imgATDet" runat="server" Visible="false" />
            <asp:Label ID="lblATDet" runat="server" Font-Bold="true" Text="Log entry" meta:resourcekey="lblATDetResource1" />
            <table>
                <tr><td><asp:Label ID="lblActGrp" runat="server" Text="Group" meta:resourcekey="lblActGrpResource1" /></td><td><telerik:RadTextBox ID="txtActGrp" runat="server" ReadOnly="true" Width="300px" /></td></tr>
                <tr><td><asp:Label ID="lblActTitle" runat="server" Text="Action" meta:resourcekey="lblActTitleResource1" /></td><td><telerik:RadTextBox ID="txtActTitle" runat="server" ReadOnly="true" Width="300px" /></td></tr>
                <tr><td><asp:Label ID="lblActMsg" runat="server" Text="Message" meta:resourcekey="lblActMsgResource1" /></td><td><telerik:RadTextBox ID="txtActMsg" runat="server" ReadOnly="true" Width="300px" /></td></tr>
                <tr><td><asp:Label ID="lblSrc" runat="server" Text="Object" meta:resourcekey="lblSrcResource1" /></td><td><telerik:RadTextBox ID="txtSrc" runat="server" ReadOnly="true" Width="300px" /></td></tr>
                <tr><td><asp:Label ID="lblSrcID" runat="server" Text="Object ID" meta:resourcekey="lblSrcIDResource1" /></td><td><telerik:RadTextBox ID="txtSrcID" runat="server" ReadOnly="true" Width="300px" /></td></tr>
                <tr><td><asp:Label ID="lblPriUsr" runat="server" Text="User" meta:resourcekey="lblPriUsrResource1" /></td><td><telerik:RadTextBox ID="txtPriUsr" runat="server" ReadOnly="true" Width="300px" /></td></tr>
                <tr><td><asp:Label ID="lblSecUsr" runat="server" Text="For user" meta:resourcekey="lblSecUsrResource1" /></td><td><telerik:RadTextBox ID="txtSecUsr" runat="server" ReadOnly="true" Width="300px" /></td></tr>
                <tr><td><asp:Label ID="lblActDate" runat="server" Text="Date" meta:resourcekey="lblActDateResource1" /></td><td><telerik:RadTextBox ID="txtActDate" runat="server" ReadOnly="true" Width="300px" /></td></tr>
                <tr><td><asp:Label ID="lblIPAddr" runat="server" Text="IP address" meta:resourcekey="lblIPAddrResource1" /></td><td><telerik:RadTextBox ID="txtIPAddr" runat="server" ReadOnly="true" Width="300px" /></td></tr>
                <tr><td><asp:Label ID="lblIsErr" runat="server" Text="Error" meta:resourcekey="lblIsErrResource1" /></td><td><telerik:RadTextBox ID="txtIsErr" runat="server" ReadOnly="true" Width="300px" /></td></tr>
                <tr><td><asp:Label ID="lblDesc" runat="server" Text="Description" meta:resourcekey="lblDescResource1" /></td><td><telerik:RadTextBox ID="txtDesc" runat="server" ReadOnly="true" Width="300px" /></td></tr>
                <tr><td><asp:Label ID="lblXtraCmt" runat="server" Text="Comment" meta:resourcekey="lblXtraCmtResource1" /></td><td><telerik:RadTextBox ID="txtXtraCmt" runat="server" TextMode="MultiLine" Width="300px" /></td></tr>
            </table>
        </asp:Panel>
        <asp:HiddenField ID="hfLogID" runat="server" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
