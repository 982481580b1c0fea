<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="uMessageContent.aspx.cs" Inherits="SelreLio.User.Messages.uMessageContent" %>
<%@ Register TagPrefix="uc" TagName="MessageContent" Src="~/Common/UserControl/MessageContent.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>MessageContent</title>
</head>
<body>
    <form id="form1" runat="server">
        <telerik:RadStyleSheetManager ID="RadStyleSheetManager" runat="server" />
        <telerik:RadScriptManager ID="RadScriptManager" runat="server" />
        <uc:MessageContent ID="MsgContent" runat="server" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
