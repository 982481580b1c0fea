<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="uMessageHistory.aspx.cs" Inherits="SelreLio.User.Messages.uMessageHistory" %>
<%@ Register TagPrefix="uc" TagName="MessageHistory" Src="~/Common/UserControl/MessageHistory.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>MessageHistory</title>
</head>
<body>
    <form id="form1" runat="server">
        <telerik:RadStyleSheetManager ID="RadStyleSheetManager" runat="server" />
        <telerik:RadScriptManager ID="RadScriptManager" runat="server" />
        <uc:MessageHistory ID="MessageHistory" runat="server" />
        <telerik:RadAjaxManager ID="ajxManager" runat="server" />
        <telerik:RadAjaxLoadingPanel ID="alp" runat="server">
            <asp:Image ID="imgLoad" runat="server" AlternateText="Loading..." />
        </telerik:RadAjaxLoadingPanel>
    </form>
</body>
</html>
